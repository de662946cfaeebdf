/*
 * Arrow whose rigidbody velocity is set once at launch; on trigger contact it kills a
 * Player-tagged character, and it also stops on a non-trigger collider in layer 8.
 */
using UnityEngine;

/// <summary>
/// 箭塔的箭：水平飞出，射中角色则角色死亡，撞到实体物件则消失
/// </summary>
public class arrow1309 : MonoBehaviour
{
    public Rigidbody2D body;
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// 发射：direction为-1向左、1向右，speed为每秒移动的格数
    /// </summary>
    public void Launch(int direction, float speed)
    {
        spriteRenderer.flipX = direction < 0;
        body.velocity = Vector2.right * direction * speed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<CharacterBase>().PlayerDead();
            // Only deactivated, not destroyed.
            gameObject.SetActive(false);
        }
        else if (other.gameObject.layer == 8 && !other.isTrigger)
        {
            // Trigger colliders in layer 8 do not stop the arrow.
            gameObject.SetActive(false);
        }
    }
}
