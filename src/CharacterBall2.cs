/*
 * Once initialised, starts a coroutine that moves its scale toward ten times the original, with
 * the jump offset growing in proportion, while isScale is true. When its SceneItemCollider hits
 * something, the growth flag is cleared and the original scale comes back. Hitting anything not
 * tagged "Player" also opens a tips dialog. That dialog's button hides the "Canvas_LevelFinish"
 * window and puts the controller on hold.
 */
using DragonBones;
using Spine;
using Spine.Unity;
using UnityEngine;

public class CharacterBall2 : CharacterBase
{





    Vector3 defaultSize;
    float defaultjumpoffset;
    public SceneItemCollider sicollider;
    bool isScale;
    float scalespeed = 0.1f;
    void Start()
    {
        defaultSize = transform.localScale;
        defaultjumpoffset = mHContoller.jumpOffset;
        sicollider.SetCollisonEnterEvent((GameObject go) => {
            isScale = false;

            transform.localScale = defaultSize;
            if (!go.CompareTag("Player"))
            {
                UITipsWindow.Instance.ShowDialog("你被挤死了！", () => {
                    HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Display(false);
                    UITipsWindow.Instance.Shut();
                    mHContoller.isHold = true;

                });
            }
        });
      
 
      

      

    }

    /// <summary>
    /// 角色的重置回调
    /// </summary>
    protected override void OnCharacterReset()
    {
        base.OnCharacterReset();
        isScale = false;
        mHContoller.jumpOffset = defaultjumpoffset;//重置跳高




     
    }

    public override void PlayerInit()
    {
        base.PlayerInit();
        // isScale is the condition passed to the coroutine; the collision handler and
        // OnCharacterReset clear it.
        isScale = true;


      
        mHContoller.isHold = false;
        //开始变长
        StartCoroutine(HTimer.InTiming(() => {

            // Each step closes scalespeed * deltaTime of the remaining gap, for example 0.1 *
            // 0.016 = 0.0016, so growth is slow and slows further near the target.
            transform.localScale = Vector3.Lerp(transform.localScale, defaultSize * 10,scalespeed*Time.deltaTime);
            

            // The jump offset follows the scale ratio: at twice the original width, the jump
            // offset is doubled.
            mHContoller.jumpOffset = defaultjumpoffset * (transform.localScale.x / defaultSize.x);//重置跳高
        }, () => { return isScale; } ));
    }

    public void SetScaleSpeed(float speed)
    {
        scalespeed = speed;
    }






}
