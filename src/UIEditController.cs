/*
 * Exposes the last awakened instance as a static entry point for the editor grid and screen
 * capture, and shows or closes the selected-item bar by looking it up by name in HWindowManager.
 */
using System;
using UnityEngine;

/// <summary>
/// 编辑器界面的入口：当前编辑的网格、截取场景画面、选中物品的操作栏
/// </summary>
public class UIEditController : MonoBehaviour
{
    public static UIEditController Instance;

    public EditMesh editMesh;

    private void Awake()
    {
        // Any later instance replaces the static reference.
        Instance = this;
    }

    /// <summary>
    /// 截取当前场景的画面，帧末以PNG字节回调
    /// </summary>
    public void CaptureCurrentScene(Action<byte[]> onCapture)
    {
        GameUtils.CaptureScreenShot(this, onCapture);
    }

    /// <summary>
    /// 打开选中物品的操作栏 Canvas_SelectItemBar
    /// </summary>
    public void DisplayEditItemWindow(SceneItemBase item)
    {
        (HWindowManager.Instance.GetWindow("Canvas_SelectItemBar") as UISelectItemWindow).DisplayWindow(item);
    }

    /// <summary>
    /// Looks the bar up by name on each call, so it must already be registered.
    /// </summary>
    public void CloseEditItemWindow(SceneItemBase item)
    {
        (HWindowManager.Instance.GetWindow("Canvas_SelectItemBar") as UISelectItemWindow).CloseWindow(item);
    }
}
