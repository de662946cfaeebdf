/*
 * A scene sprite that, when clicked through its collider, asks EditMesh to extend the grid at a
 * stored block position and passes itself along.
 */
using UnityEngine;

/// <summary>
/// 网格边上的扩展按钮（场景里的精灵，带碰撞体）：点击后在它指向的位置扩展一块网格
/// </summary>
public class SpriteButton : MonoBehaviour
{
    private Position2 nextPos;

    public DirectionType direction { get; set; }

    /// <summary>
    /// 设置点击后扩展的网格块位置，并登记到EditMesh按位置查找的按钮表
    /// </summary>
    public void SetNextPos(Position2 next)
    {
        nextPos = next;
        EditMesh.Instance.allSpriteButtons[next.x + "" + next.y] = this;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        // Until SetNextPos has run, nextPos is null and that null is what EnlargeMesh receives.
        EditMesh.Instance.EnlargeMesh(nextPos, this);
    }
}
