/*
 * A carrying character that lifts a box item or another standing character from just in front of
 * it, hides it, and later sets it down one unit ahead. The child field is the shared state: null
 * means empty-handed, ExecuteSkill fills it and ExecuteSkillEnd or OnCharacterDead empty it. Both
 * skill calls need the character to be stationary and upright, and they lock control for 0.96 s
 * with timed callbacks. Each frame UpdateArraw shows an arrow whenever the current skillStatus has
 * a valid target. The carried character's UI toggle colour is locked while it is held.
 */
using UnityEngine;

public class CharacterBox : CharacterBase
{
    /// <summary>
    /// Rigidbody of the carried object. It stays set until the 0.96 s callback in ExecuteSkillEnd,
    /// or OnCharacterDead, clears it.
    /// </summary>
    private Rigidbody2D child;
    /// <summary>
    /// Arrow prefab. Start instantiates it once into m_arraw, which UpdateArraw shows, hides, turns
    /// and moves every frame.
    /// </summary>
    public GameObject m_ArrawSprite;
    private GameObject m_arraw;
    /// <summary>
    /// Distance of the arrow along the facing direction; facing right with 0.8 places it 0.8 units
    /// right of the character.
    /// </summary>
    public float m_ArrawOffset;
    void Start()
    {
        if(m_arraw == null)
        {
            m_arraw = Instantiate(m_ArrawSprite);
        }
    }
    
    void Update()
    {
        UpdateArraw();

    }

    /// <summary>
    /// Last facing applied to the arrow's rotation; starting at Vector2.one makes the first
    /// differing direction set the rotation.
    /// </summary>
    Vector2 direc = Vector2.one;
    public void UpdateArraw()
    {
        // && binds tighter than ||, so the arrow hides when not carrying with nothing liftable, or
        // when carrying with no free side; any other skillStatus falls through and shows it.
        if(skillStatus == SkillStatus.SwitchOFF && !HasFrontTarget() || skillStatus==SkillStatus.SwitchON && !HasFrontBackTarget())
        {
            m_arraw.SetActive(false);
            return;
        }
    
        
        m_arraw.SetActive(true);
        // The rotation is rewritten only when the facing changes: left gives 180° about Z, and
        // every other direction gives 0°.
        if(direc != mHContoller.direction)
        {
            direc = mHContoller.direction;
            if(direc == Vector2.left)
            {
                m_arraw.transform.rotation = Quaternion.AngleAxis(180,Vector3.forward);
            }else
            {
                m_arraw.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
            }
        }
       
        // The position is recomputed every frame from the live direction, so the arrow follows the
        // character.
        m_arraw.transform.position = transform.position + new Vector3(mHContoller.direction.x,mHContoller.direction.y)*m_ArrawOffset;
    }

    //检查是否有可以搬起来的目标
    private bool HasFrontTarget()
    {
        bool hasTarget =false;
        // Needs empty hands, zero velocity and an upright body: angle 0 gives 0.35 and passes, 90
        // gives 90.35 % 90 = 0.35 and passes, 45 gives 45.35 and fails.
        if(child == null && mHContoller.Velocity == Vector2.zero && (Mathf.Abs(Quaternion.Angle(transform.rotation,Quaternion.identity)+ 0.35f) %90f) <= 0.65f)
        {
             // The probe is a 0.2 by 0.6 box centred 1.1 units ahead along the facing direction,
             // the same box ExecuteSkill searches.
             Collider2D[] cols =  Physics2D.OverlapBoxAll(new Vector2(transform.position.x,transform.position.y) + mHContoller.direction * 1.1f,new Vector2(0.2f,0.6f),0);
            for (int i = 0; i < cols.Length; i++)
            {
                var targetItem = cols[i].transform.GetComponent<SceneItemBase>();
                var targetCharacter = cols[i].transform.GetComponent<CharacterBase>();
                // A box item with ID "1013", or a different character (UID differs) whose
                // controller is standing still, counts as liftable.
                if(targetItem!= null && targetItem.ID == "1013" )
                {
                    hasTarget = true;
                }else if(targetCharacter!= null && targetCharacter.UID != UID && targetCharacter.mHContoller.Velocity == Vector2.zero)
                {
                    hasTarget = true;
                }
            }
        }
        return hasTarget;
    }

     private bool HasFrontBackTarget()
    {
        bool hasTarget =false;
        // While carrying, stationary and upright, this is true if either the front probe or the
        // mirrored back probe is empty.
        if(child != null && mHContoller.Velocity == Vector2.zero && (Mathf.Abs(Quaternion.Angle(transform.rotation,Quaternion.identity)+ 0.35f) %90f) <= 0.65f)
        {
            Collider2D[] target = Physics2D.OverlapBoxAll(new Vector2(transform.position.x,transform.position.y) + mHContoller.direction * 1.1f,new Vector2(0.2f,0.6f),0);
            Collider2D[] back = Physics2D.OverlapBoxAll(new Vector2(transform.position.x,transform.position.y) - mHContoller.direction * 1.1f,new Vector2(0.2f,0.6f),0);
            if(back.Length < 1 || target.Length < 1)
                hasTarget =true;
        }
        return hasTarget;
    }

    protected override bool ExecuteSkill()
    {
        base.ExecuteSkill();
        // Same upright test as HasFrontTarget: the remainder must be at most 0.65, e.g. 0.2°
        // yields 0.55 and passes.
        float currAngle = (Mathf.Abs(Quaternion.Angle(transform.rotation,Quaternion.identity)+ 0.35f) %90f);
        if(child!= null || mHContoller.Velocity != Vector2.zero || currAngle > 0.65f)
        {
            return false;
        }

        //检测前方是否有箱子或角色
        Collider2D[] cols =  Physics2D.OverlapBoxAll(new Vector2(transform.position.x,transform.position.y) + mHContoller.direction * 1.1f,new Vector2(0.2f,0.6f),0);
        
     
            // Every qualifying collider overwrites child, so the last match in the overlap array
            // is the one lifted.
            for (int i = 0; i < cols.Length; i++)
            {
                var targetItem = cols[i].transform.GetComponent<SceneItemBase>();
                var targetCharacter = cols[i].transform.GetComponent<CharacterBase>();
                if(targetItem!= null && targetItem.ID == "1013" )
                {
                    child = cols[i].transform.GetComponent<Rigidbody2D>();
                }else if(targetCharacter!= null && targetCharacter.UID != UID && targetCharacter.mHContoller.Velocity == Vector2.zero)
                {
                    child = cols[i].transform.GetComponent<Rigidbody2D>();
                }
            }
    
        if(child!= null)
        {
           
            // Control is disabled and the carried colliders become triggers, so they collide with
            // nothing physically. Its body turns kinematic so gravity stops moving it.
            mHContoller.isCrtl = false;
            TriggerChildCollider(child.GetComponents<Collider2D>());
            child.bodyType = RigidbodyType2D.Kinematic;
            mHContoller.SetNullState(true);
            mHContoller.PlayAnimation("jineng", 1);
            // The object is hidden 0.33 s into the animation, and control returns at 0.96 s.
            StartCoroutine(HTimer.Timing(0.33f, () => {
                
                child.transform.gameObject.SetActive(false);
            }));
            StartCoroutine(HTimer.Timing(0.96f, () => {
                mHContoller.isCrtl = true;
                mHContoller.SetNullState(false);
            }));

            // If the lifted object is a character, its toggle in the control window is found by
            // roster index and its colour is locked.
            var character = child.GetComponent<CharacterBase>();
            if(character != null)
            {
                
               int index = CharacterManager.Instance.GetPlayerIndex(character);
               
               HWindowManager.Instance.GetWindow<UIControlWindow>().toggles_Content.m_Toggles[index].GetComponent<UISelectPlayerItem>().LockColor();
        
            }
            
            // Success plays the audio entry with ID 25, which ExecuteSkillEnd also plays.
            AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(25).Audiopath));
            return true;
        }else
        {
            
            // With nothing qualifying ahead, a tip is shown and the skill reports failure.
            HWindowManager.Instance.GetWindow<UIControlWindow>().SetTextTips("技能释放失败！当前位置没有目标。。");
            return false;
        }
  

     
    }

    /// <summary>
    /// Trigger colliders take no physical contacts; RecoverChildCollider restores solid collisions
    /// with the same array.
    /// </summary>
    void TriggerChildCollider(Collider2D[] cols)
    {
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].isTrigger = true;
        }
    }
    void RecoverChildCollider(Collider2D[] cols)
    {
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].isTrigger = false;
        }
    }

    protected override bool ExecuteSkillEnd()
    {
        Debug.Log("接触技能" + skillStatus);
        base.ExecuteSkillEnd();
        // Putting down needs something carried, zero velocity and the same upright tolerance used
        // for pickup.
        float currAngle = (Mathf.Abs(Quaternion.Angle(transform.rotation,Quaternion.identity)+ 0.35f) %90f);
        //设置一个检查符合操作的两个前提条件：第一种情况，没有释放成功&&速度为0&&立正站起来；
        //第二种情况，搬起来&&立正站起来
        if(child == null || mHContoller.Velocity != Vector2.zero || currAngle > 0.65f)
        {
            return false;
        }
        //检查当前位置前方是否有空位可以放下盒子
        Collider2D[] cols =  Physics2D.OverlapBoxAll(new Vector2(transform.position.x,transform.position.y) + mHContoller.direction * 1.1f,new Vector2(0.2f,0.6f),0f);
        Collider2D[] back =  Physics2D.OverlapBoxAll(new Vector2(transform.position.x,transform.position.y) - mHContoller.direction * 1.1f,new Vector2(0.2f,0.6f),0);
        // Only the front probe must be empty to put down; the back probe does not affect this
        // call.
        if(cols.Length < 1)
        {   
            mHContoller.isCrtl = false;
            mHContoller.SetNullState(true);
            mHContoller.PlayAnimation("jineng", 1);
           
            // At 0.33 s the object reappears one unit ahead of where the carrier is at that
            // moment, not where the skill began.
            StartCoroutine(HTimer.Timing(0.33f, () => {
                child.GetComponent<Rigidbody2D>().transform.gameObject.SetActive(true);
                child.transform.position = transform.position + new Vector3(mHContoller.direction.x,mHContoller.direction.y,0)*1f;
            }));
            // At 0.96 s physics and solid colliders return, a carried character's toggle colour is
            // unlocked, and child is cleared.
            StartCoroutine(HTimer.Timing(0.96f, () => {
                mHContoller.isCrtl = true;
                child.bodyType = RigidbodyType2D.Dynamic;
                RecoverChildCollider(child.GetComponents<Collider2D>());
                var character = child.GetComponent<CharacterBase>();
             
                if(character != null)
                {
           
                int index = CharacterManager.Instance.GetPlayerIndex(character);
               HWindowManager.Instance.GetWindow<UIControlWindow>().toggles_Content.m_Toggles[index].GetComponent<UISelectPlayerItem>().UnLockColor();
                }
                // child stays non-null until this runs, so the carrier counts as holding the
                // object throughout the animation.
                child = null;
                mHContoller.SetNullState(false);
                
                
            }));
         
          

            
            AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(25).Audiopath));
            return true;
        }else
        {
            HWindowManager.Instance.GetWindow<UIControlWindow>().SetTextTips("当前位置无法释放技能");
            return false;
        }

        
    }

    protected override void OnCharacterDead()
    {
        base.OnCharacterDead();
        // The arrow is hidden first so it does not stay visible after death, whether or not
        // something was carried.
        m_arraw.gameObject.SetActive(false);
        if(child == null)
            return;
        // The carried object gets back control, dynamic physics and solid colliders, and is
        // detached from any parent before being reported dead.
        mHContoller.isCrtl = true;
        child.bodyType = RigidbodyType2D.Dynamic;
        RecoverChildCollider(child.GetComponents<Collider2D>());
        child.transform.parent = null;
        
        // isGray true routes the carried object through the normal death path, including the
        // rebirth check and dead-player recording.
        CharacterManager.Instance.PlayerDead(child.GetComponent<CharacterBase>(),true);
        
        child = null;
    }

    protected override void OnCharacterReset()
    {
        base.OnCharacterReset();
        // The null check allows a reset before Start has created the arrow.
        if(m_arraw != null)
        {
            m_arraw.gameObject.SetActive(false);
        }
    }

    public override void OnPlayerWin(EndPointItem item) {
        // On reaching the end point, a carried character goes through PlayerDead with isGray
        // false, so it is not counted as dead, then the end point is rechecked.
        if(child != null)
        {

            var carried = child.GetComponent<CharacterBase>();
            if(carried != null)
            {
                 CharacterManager.Instance.PlayerDead(carried,false);
                item.Check();
            }
        }
       
    }

}
