/*
 * Base for playable characters: holds speed and skill settings and runs the skill cycle, death and
 * reset through the required HCharacterController. UseSkill and SkillEnd control when the virtual
 * ExecuteSkill and ExecuteSkillEnd hooks run. They check a use counter, a SwitchON/SwitchOFF
 * status and two cooldown flags that timers set back to true after skillcasttime. Subclasses
 * override those hooks along with the reset, init and event callbacks.
 */
using UnityEngine;

using Spine;
using Spine.Unity;
using DragonBones;


[RequireComponent(typeof(HCharacterController))]        //脚本自动添加依赖组件
public class CharacterBase : MonoBehaviour
{
 
    public string UID;

    public float moveSpeed;
    public float moveLeftSpeed;
    public float moveRightSpeed;
    public float jumpHeight;
    public SkillStatus skillStatus = SkillStatus.SwitchOFF ;
    public int mSkillUseCount;

    public HCharacterController mHContoller;


    public CharacterAnimationInfo animationInfo;


    public bool isCastOn = true;
    public bool isCastOff = true;
    public float skillcasttime;


    void Awake()
    {
        mHContoller = GetComponent<HCharacterController>();
        // Left and right speeds start equal to moveSpeed and are copied only here.
        moveLeftSpeed = moveSpeed;
        moveRightSpeed = moveSpeed;
        InitDragonBones();
    }

    public void InitDragonBones()
    {


    }

  


    public bool UseSkill()
    {

        // When a skill is already on, this check fails and the call falls through to SkillEnd, so
        // repeated calls toggle the skill.
        if (mSkillUseCount > 0 && skillStatus == SkillStatus.SwitchOFF && mHContoller.isCrtl)
        {
            // isCastOn blocks a new cast until skillcasttime after the last one. For example, with
            // 1 s, a skill cast at time 0 can be neither cast again nor ended before 1 s.
            if (isCastOn==true&&isCastOff==true&& ExecuteSkill())
            {

                isCastOn = false;
                mSkillUseCount--;
                skillStatus = SkillStatus.SwitchON;

                StartCoroutine(HTimer.Timing(skillcasttime, () => { isCastOn = true; }));

            }

            // Returns true whenever the first check passes, even if a cooldown or ExecuteSkill
            // stopped the cast.
            return true;
        }
        else
        {
            SkillEnd();
        }

        return false;
    }

    public void SkillEnd()
    {
        if (skillStatus == SkillStatus.SwitchON)
        {
            // The skill cannot end while the controller is on hold.
            if (!mHContoller.isHold)
            {

                if (isCastOn == true && isCastOff == true)
                {
                    if (ExecuteSkillEnd())
                    {
                        isCastOff = false;
                        skillStatus = SkillStatus.SwitchOFF;

                        StartCoroutine(HTimer.Timing(skillcasttime, () => { isCastOff = true; }));
                    }
                }
            }
        }
    }
    /// <summary>
    /// 执行技能
    /// </summary>
    protected virtual bool ExecuteSkill()
    {
        return true;
    }
    /// <summary>
    /// 执行技能的结束
    /// </summary>
    protected virtual bool ExecuteSkillEnd()
    {
        // Returning false keeps the skill in SwitchON, so a subclass that does not override this
        // leaves that state only through PlayerReset.
        return false;
    }

    /// <summary>
    /// 角色死亡的回调
    /// </summary>
    protected virtual void OnCharacterDead()
    {

    }
    /// <summary>
    /// 角色的重置回调
    /// </summary>
    protected virtual void OnCharacterReset()
    {
      
    }



    /// <summary>
    /// 在角色到达终点后的回调
    /// </summary>
    public virtual void OnPlayerWin(EndPointItem item) 
    {
        
    }


    /// <summary>
    /// player 死亡
    /// </summary>
    public void PlayerDead()
    {

        // Ignored while mHContoller.isCrtl is false.
        if(mHContoller.isCrtl==false)
        {
            return;
        }

        mHContoller.ControllFrostOFF();
        // CharacterManager is told 1.7 s later, while OnCharacterDead runs at once.
        StartCoroutine(HTimer.Timing(1.7f, ()=> { CharacterManager.Instance.PlayerDead(this,true); }));


        OnCharacterDead();

    }

    /// <summary>
    /// 重置角色
    /// </summary>
    public void PlayerReset()
    {

        gameObject.SetActive(true);
        
        // Sets the same speed values as OnFallDownGround, turns control back on, and detaches the
        // character from any parent it was attached to.
        mHContoller.speedOffset = 20;
        moveSpeed = 4.5f;
        mHContoller.ControlFrostON();
        mHContoller.ControllON();
        mHContoller.HoldOff();
        transform.SetParent(null);

        // The skill is switched off directly, without calling ExecuteSkillEnd, and the subclass
        // hook runs last.
        skillStatus = SkillStatus.SwitchOFF;
        OnCharacterReset();

    }
    /// <summary>
    /// 角色初始化
    /// </summary>
    public virtual void PlayerInit()
    {
        
    }

    /// <summary>
    /// 跳的回调
    /// </summary>
    public virtual void OnJump()
    {


    }
    /// <summary>
    /// 掉落地面的回调
    /// </summary>
    public virtual void OnFallDownGround()
    {
        
        mHContoller.speedOffset = 20;
        moveSpeed = 4.5f;

    }
    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="direction">Direction.</param>
    public virtual void OnMove(Vector2 direction)
    {
        
    }

    void OnDestroy()
    {

    }
}
