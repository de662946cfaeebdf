/*
 * Lever that flips its switch state whenever something enters its collider, then ignores further
 * entries for 0.6 seconds. It rotates its rod and swaps its sprite to match the new state.
 */
using UnityEngine;

public class SceneItemPullRodSingle : TriggerItemBase
{
    private bool isPlay = true;
    public Transform gan;

    public SceneItemCollider mCollider;
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;

    void Start()
    {
        mCollider.SetTriggerEnterEvent(OnTriggerOtherEnter);
    }

    private void OnTriggerOtherEnter(GameObject other)
    {
        if (isPlay)
        {
            isPlay = false;
            Switch(!isTrigger);
            StartCoroutine(HTimer.Timing(0.6f, () => { isPlay = true; }));
        }
    }

    private bool isSwitch = false;
    public override void HoldOff()
    {
        base.HoldOff();
        isSwitch = false;
        isPlay = true;
    }
    public override void HoldOn()
    {
        base.HoldOn();
        Switch(false);
        isPlay = true;
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        // Switching off turns the rod +90° about its own Z, and switching on turns it back by
        // -90°; because Switch acts only on changes, the two rotations stay paired.
        gan.transform.Rotate(Vector3.forward, 90f,Space.Self);
        spriteRenderer.sprite = sprites[0];
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        gan.transform.Rotate(Vector3.back, 90f, Space.Self);
        spriteRenderer.sprite = sprites[1];
    }
}
