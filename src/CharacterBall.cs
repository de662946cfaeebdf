/*
 * Switches the character between two physical setups through its skill. CharacterBase.UseSkill and
 * SkillEnd call ExecuteSkill and ExecuteSkillEnd. Each one plays a pooled burst effect and makes
 * the body static for 0.5 s, then sets physics back in a timer callback. The start changes physics
 * material, foot collider, mass, tag and controller control, and the end undoes each of these
 * changes, so the two calls must alternate.
 */
using DragonBones;
using Spine;
using Spine.Unity;
using UnityEngine;

public class CharacterBall : CharacterBase
{
    SpriteRenderer spRender;
    Rigidbody2D ballRigidbody;
    public Color color;
    GameObject skillEffect;

    public Collider2D bodyCollider;
    public Collider2D footCollider;
    public GameObject child;
    /// <summary>
    /// Pool for the burst effect used by both skill start and skill end; recycled effects are
    /// deactivated and reused ones reactivated.
    /// </summary>
    HObjectPool<GameObject> skilleffectPool;

    public PhysicsMaterial2D[] ballmater;

    void Start()
    {
       
       
        spRender = GetComponent<SpriteRenderer>();
        ballRigidbody = GetComponent<Rigidbody2D>();
        skilleffectPool = BerryObjectPool.CreateObjectPool<GameObject>("ballskill");
        skilleffectPool.SetOnGetEvent(OnGetEffect);
        skilleffectPool.SetOnRecycleEvent(OnRecyleEffect);
    
    }

    void OnGetEffect(GameObject obj)
    {
        obj.SetActive(true);
    }

    void OnRecyleEffect(GameObject obj)
    {
        obj.SetActive(false);
    }

   

    void Update()

    {
        
     
            
        


    }

    protected override bool ExecuteSkill()
    {
        // Takes an idle effect from the pool, or instantiates the "Effect/CFXM2_CartoonFight"
        // prefab from Resources when the pool has none.
        if (skilleffectPool.HasNext())
        {
            skillEffect = skilleffectPool.GetObject();
        }
        else
        {
            skillEffect = GameObject.Instantiate(Resources.Load<GameObject>("Effect/CFXM2_CartoonFight"));

        }
        skillEffect.transform.position = transform.position;
        // Kept in a local because another skill call may replace skillEffect before the 0.5 s
        // timer recycles this effect.
        GameObject shown = skillEffect;
        // The body stays static for the length of the burst, with the foot collider off, material
        // ballmater[1] and the child object hidden.
        ballRigidbody.bodyType = RigidbodyType2D.Static;
        footCollider.enabled = false;
        bodyCollider.sharedMaterial = ballmater[1];
        child.SetActive(false);

        StartCoroutine(HTimer.Timing(0.5f, () =>
        {
            

            ballRigidbody.bodyType = RigidbodyType2D.Dynamic;
            skilleffectPool.RecycleObject(shown);
            spRender.enabled = true;
            // ~FreezeAll clears the position and rotation freeze flags, so the body can move and
            // spin freely.
            ballRigidbody.constraints = ~RigidbodyConstraints2D.FreezeAll;
        }));
                
        
                // Taking control away also makes the next UseSkill call fall through to SkillEnd,
                // since UseSkill requires isCrtl.
                mHContoller.isCrtl = false;
   
        // Multiplying the mass by 100 here is undone by the division in ExecuteSkillEnd; for
        // example, 1 becomes 100 and then 1 again.
        ballRigidbody.mass *= 100;
        // Without the "Player" tag, CompareTag("Player") checks such as FishBomb's ignore the ball
        // while the skill is on.
        gameObject.tag = "Untagged";

        // Plays the audio entry with ID 24 at both skill start and skill end.
        AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(24).Audiopath, ""));
    
        return true;
    }

    protected override bool  ExecuteSkillEnd()
    {



        if (skilleffectPool.HasNext())
        {
            skillEffect = skilleffectPool.GetObject();
        }
        else
        {
            skillEffect = GameObject.Instantiate(Resources.Load<GameObject>("Effect/CFXM2_CartoonFight"));

        }
        skillEffect.transform.position = transform.position;
        GameObject shown = skillEffect;
        ballRigidbody.bodyType = RigidbodyType2D.Static;
        footCollider.enabled = true;
        bodyCollider.sharedMaterial = ballmater[0];


        // The sprite is hidden here, and the child object comes back when the timer fires.
        spRender.enabled =false ;

        StartCoroutine(HTimer.Timing(0.5f, () =>
        {
            ballRigidbody.bodyType = RigidbodyType2D.Dynamic;
            skilleffectPool.RecycleObject(shown);
           
            mHContoller.isCrtl = true;
            child.SetActive(true);
            // Only rotation is frozen again, and the body is turned upright.
            ballRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
            transform.rotation = Quaternion.identity;
        }));
        spRender.color = Color.white;


        ballRigidbody.mass /= 100;
        // Puts back the tag that CompareTag("Player") checks depend on.
        gameObject.tag = "Player";

        AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(24).Audiopath, ""));
  
        return true;
    }



}
