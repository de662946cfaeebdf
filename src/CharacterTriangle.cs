/*
 * A character whose skill turns it into a fixed springboard, which launches any rigidbody touching
 * the board straight up at elastic speed. Ending the skill restores upright physics and control.
 */
using UnityEngine;

public class CharacterTriangle : CharacterBase {
    public GameObject board;
    private Rigidbody2D rigid2d;
    public float elastic;
    public SceneItemCollider boardCollider;
    public Collider2D selfCollider;
    void Start()
    {
       // The board collider calls OnBoardTrigger when something enters it, and it stays inactive
       // until ExecuteSkill.
       boardCollider.SetTriggerEnterEvent(OnBoardTrigger);
        rigid2d = GetComponent<Rigidbody2D>();
        selfCollider = GetComponent<Collider2D>();
        boardCollider.gameObject.SetActive(false);
    }

    void Update()
    {

    }

    protected override bool ExecuteSkill()
    {
        base.ExecuteSkill();
        //设置myrigidbody 

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // Kinematic body, null state and disabled self collider keep the board still while others
        // land on it.
        mHContoller.SetNullState(true);
        mHContoller.isCrtl=false;
        board.gameObject.SetActive(true);
        boardCollider.gameObject.SetActive(true);
        //关闭self_collider
        selfCollider.enabled = false;
        AudioManager.Instance.PlayAudioClip( ChartManager.Instance.FindAudioInfoByID(26).Audiopath);
        return true;
    }
    protected override bool ExecuteSkillEnd()
    {
        base.ExecuteSkillEnd();
    
        // Rotation is reset before going dynamic again, so the character stands upright after
        // being a board.
        transform.rotation = Quaternion.identity;
        GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Dynamic;
        mHContoller.isCrtl=true;
        board.gameObject.SetActive(false);
        selfCollider.enabled = true;
        boardCollider.gameObject.SetActive(false);
        AudioManager.Instance.PlayAudioClip(ChartManager.Instance.FindAudioInfoByID(26).Audiopath);
        mHContoller.PlayAnimation("fan",1);
        // The null state lasts 0.75 s, through the "fan" animation, after control is restored.
        StartCoroutine(HTimer.Timing(0.75f, () => {
             mHContoller.SetNullState(false);
        }));
        return true;  
    }


    private void OnBoardTrigger(GameObject obj)
    {
        var targetRidigbody = obj.GetComponent<Rigidbody2D>();
       
        if (targetRidigbody != null)
        {
            if(obj.CompareTag("Player"))
            {
                // A bounced player gets jumpCount 1 before launch, and the launch replaces any
                // vertical or horizontal velocity with straight up.
                obj.GetComponent<CharacterBase>().mHContoller.jumpCount=1;
            }

            targetRidigbody.velocity = Vector2.up*elastic;
            AudioManager.Instance.PlayAudioClip(ChartManager.Instance.FindAudioInfoByID(27).Audiopath);
            mHContoller.PlayAnimation("beicai", 1);
            // After 0.35 s the board animation switches to "dao" with the extra argument 17.
            StartCoroutine(HTimer.Timing(0.35f,()=> {
                mHContoller.PlayAnimation("dao", 1, 17);
            }));

        }
    }
}
