/*
 * Moves a 2D player body from InputController key states. Update checks for ground, sets animator
 * flags and eases velocityDelta toward the facing direction times moveSpeed; LateUpdate then picks
 * edge idling, runs Jump, Move and Skill, and clamps fall speed. Move writes the rigidbody
 * velocity as a tiny input term plus velocityDelta and velocityDeltaOutSide, so the eased
 * velocityDelta carries most horizontal speed. CheckIsGround restores jumpCount on landing, which
 * Jump spends on one air jump, and the isHold and isCrtl flags set by the On/Off methods decide
 * which steps run.
 */
using System;
using UnityEngine;

public class HCharacterController : MonoBehaviour
{
    public bool isCrtl = true;
    public bool isMove = true;
    public bool isPlayMoveAnimation = true;
    private Rigidbody2D mRigidbody;
    public CharacterBase character;
    public bool isHold;

    public Vector2 Velocity
    {
        get
        {
            velocity = mRigidbody.velocity;
            return velocity;
        }
    }

    public int jumpCount = 1;
    public float jumpOffset = 0.6f;
    public float widthOffset = 0.8f;
    public float speedOffset = 1;
    public float fallspeedlimit = -5f;

    public Vector2 velocityDelta = Vector2.zero;

    public Vector2 velocityDeltaOutSide = Vector2.zero;

    public SceneItemCollider siCollider;
    public bool isGround;
    public HSkeletonAnimation skeletonAnimation;

    private int currentJumpCount;
    private Vector2 velocity;
    private AudioClip jumpAudio;
    private AudioClip moveAudio;
    private float moveAudiotime = 0.313f;
    private float movetime = 0.313f;
    private Boolean isSpeedDown = false;
    private bool isMoveControl;
    public Animator animator;
    public Vector2 direction;
    public Transform foot;

    void Start()
    {
        // Components and clips are assigned only here, so Update and LateUpdate rely on Start
        // having run.
        mRigidbody = GetComponent<Rigidbody2D>();
        character = GetComponent<CharacterBase>();
        jumpAudio = AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(30).Audiopath, "");
        moveAudio = AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(33).Audiopath, "");
        animator = GetComponent<Animator>();
        siCollider = GetComponent<SceneItemCollider>();

        if (siCollider != null)
        {
            siCollider.SetCollisonEnterEvent((go) =>
            {
            });
        }
        direction = Vector3.right;
    }

    private void CheckIsGround()
    {
        // Probes a 0.2 by 0.1 box jumpOffset below the pivot along the body's down axis; only the
        // first collider is checked, and one tagged Player counts as no ground.
        Collider2D[] cols = Physics2D.OverlapBoxAll(transform.position + -transform.up * jumpOffset, new Vector2(0.2f, 0.1f), 0);
        if (cols.Length != 0 && !cols[0].CompareTag("Player"))
        {
            // Landing work runs once per touchdown, on the change from airborne to grounded.
            if (isGround == false)
            {
                character.OnFallDownGround();
                isGround = true;
                jumpCount = 1;
            }
        }
        else
        {
            isGround = false;
        }
        ChangeAnimatorState("down", !isGround);
    }

    void Update()
    {
        CheckIsGround();
        // If SpeedDown ran since the last Update the slowed speeds are kept, otherwise both reset
        // to moveSpeed; clearing the flag means the slow lasts only while SpeedDown keeps being
        // called.
        if (!isSpeedDown)
        {
            character.moveLeftSpeed = character.moveSpeed;
            character.moveRightSpeed = character.moveSpeed;
        }

        isSpeedDown = false;

        if (skeletonAnimation != null && direction == Vector2.left)
        {
            skeletonAnimation.FlipX = false;
        }
        else if (skeletonAnimation != null && direction == Vector2.right)
        {
            skeletonAnimation.FlipX = true;
        }

        // With isPlayMoveAnimation the walk flag follows real motion (horizontal speed at least
        // 0.4 while grounded); otherwise it follows whether velocityDelta is non-zero.
        ChangeAnimatorState("idle_move", isPlayMoveAnimation ? Mathf.Abs(mRigidbody.velocity.x) >= 0.4f && isGround : velocityDelta != Vector2.zero);
        if (isHold) return;
        if (isMoveControl)
        {
            // Closes a deltaTime times speedOffset share of the gap each frame: speedOffset 1 at
            // 0.02 s, going from 0 toward 4, gives 0.08 on the first frame.
            velocityDelta = Vector2.Lerp(velocityDelta, direction * character.moveSpeed, Time.deltaTime * speedOffset);
        }
        else
        {
            // Without input velocityDelta decays the same way and snaps to zero once within 0.1,
            // so it does not shrink forever.
            if (Vector2.Distance(velocityDelta, Vector2.zero) > 0.1f)
            {
                velocityDelta = Vector2.Lerp(velocityDelta, Vector2.zero, Time.deltaTime * speedOffset);
            }
            else
            {
                velocityDelta = Vector2.zero;
            }
        }
    }

    private void LateUpdate()
    {
        foot.localPosition = new Vector3(Mathf.Abs(foot.localPosition.x) * (direction.x == 0 ? 1 : direction.x), foot.localPosition.y);
        // A zero-length circle cast, with a mask that leaves out layer 11, whose hit point is
        // Vector2.zero is read as nothing under the foot; with zero velocity that selects the edge
        // idle.
        if (Physics2D.CircleCast(foot.position, 0.05f, Vector2.zero, 0f, ~(1 << 11)).point == Vector2.zero && Velocity == Vector2.zero)
        {
            ChangeAnimatorState("idle_edge", true);
            ChangeAnimatorState("idle", false);
        }
        else
        {
            ChangeAnimatorState("idle_edge", false);
            ChangeAnimatorState("idle", isGround);
        }

        if (isHold)
        {
            ChangeAnimatorState("idle_move", false);
            return;
        }
        if (isCrtl)
        {
            Jump();
            if (isMove) Move();
        }
        else
        {
            mRigidbody.velocity = mRigidbody.velocity.y * Vector2.up;
        }
        Skill();
        // Clamps only falling: with fallspeedlimit -5 a vertical speed of -7 becomes -5, while
        // upward speeds pass untouched.
        mRigidbody.velocity = new Vector2(mRigidbody.velocity.x, mRigidbody.velocity.y < fallspeedlimit ? fallspeedlimit : mRigidbody.velocity.y);
    }

    /// <summary>
    /// direc must equal Vector3.left or Vector3.right exactly. For left with speed 0.5 and
    /// moveSpeed 4, moveLeftSpeed becomes 2 and moveRightSpeed 6.
    /// </summary>
    public void SpeedDown(Vector3 direc, Vector3 start, float distance, float speed)
    {
        isSpeedDown = true;

        if (direc == Vector3.left)
        {
            character.moveLeftSpeed = (1 - speed) * character.moveSpeed;
            character.moveRightSpeed = speed * character.moveSpeed + character.moveSpeed;
            if (!isMoveControl)
            {
                Vector2 velocity = Vector2.zero;
                // When not steering, a push is written straight into velocityDelta that fades with
                // distance from start: 2 at start and 0 at distance units away, for the numbers
                // above.
                velocity.x = character.moveSpeed * speed * (1 - Vector3.Distance(start, transform.position) / distance);
                velocityDelta = velocity;
            }
        }
        else if (direc == Vector3.right)
        {
            character.moveRightSpeed = (1 - speed) * character.moveSpeed;
            character.moveLeftSpeed = speed * character.moveSpeed + character.moveSpeed;
            if (!isMoveControl)
            {
                Vector2 velocity = Vector2.zero;
                // Mirrored push whose measured distance is 0.5 shorter, so it fades out 0.5 units
                // further away.
                velocity.x = -character.moveSpeed * speed * (1 - (Vector3.Distance(start, transform.position) - 0.5f) / distance);
                velocityDelta = velocity;
            }
        }
    }
    void Jump()
    {
        // Acts only on the press frame (state 1); the 5380 layer mask limits which colliders count
        // as footing.
        if (InputController.Instance.KeyJump == 1)
        {
            Collider2D[] cols = Physics2D.OverlapBoxAll(transform.position + -transform.up * jumpOffset, new Vector2(0.2f, 0.1f), 0, 5380);
            if (cols.Length != 0)
            {
                CharacterBase cb = cols[0].GetComponent<CharacterBase>();
                if (cb != null && cb.UID == character.UID)
                {
                    return;
                }

                // Ground jumps re-arm the single air jump.
                jumpCount = 1;
                Debug.Log("++++++++一段跳" + mRigidbody.velocity.y);
                isGround = false;
                ChangeAnimatorState("jump");

                character.OnJump();
                AudioManager.Instance.PlayAudioClip(jumpAudio);
                // gravityScale 1 and jumpHeight 1 give sqrt(21), about 4.58, along transform.up.
                mRigidbody.velocity = transform.up.normalized * Mathf.Sqrt(Mathf.Abs(mRigidbody.gravityScale) * 2 * character.jumpHeight * 10.5f);
            }
            else
            {
                // The air jump is spent even when the body is still and gets no boost.
                if (jumpCount > 0)
                {
                    jumpCount = 0;
                    Debug.Log("++++++++二段跳" + mRigidbody.velocity.y);

                    if (mRigidbody.velocity != Vector2.zero)
                        mRigidbody.velocity = transform.up.normalized * Mathf.Sqrt(mRigidbody.gravityScale * 2 * character.jumpHeight * 20.5f);
                    ChangeAnimatorState("jump_jump");
                }
            }
        }
    }

    public void PlayMoveAudio()
    {
        if (movetime < moveAudiotime)
        {
            movetime += Time.deltaTime;
        }
        else
        {
            movetime = 0;
        }
    }

    public void ChangeAnimatorState(string state)
    {
        if (animator != null)
        {
            animator.SetTrigger(state);
        }
    }
    public void ChangeAnimatorState(string state, bool isTrue)
    {
        if (animator != null)
        {
            animator.SetBool(state, isTrue);
        }
    }
    public void ChangeAnimatorClip(string state)
    {
        if (animator != null)
        {
            animator.Play(state);
        }
    }

    public IAnimationState currentState;

    public void PlayAnimation(string name, int loop, uint frame = 0)
    {
        // Restarts only for a different name, stopping the old state first, so per-frame calls
        // with the same name do not reset playback.
        if (currentState == null || currentState.AnimationName != name)
        {
            if (currentState != null) currentState.Stop();
            currentState = skeletonAnimation.GotoAndPlayByFrame(name, loop, frame);
        }
    }

    public void StopAnimation(string name, uint frame)
    {
        if (currentState == null || currentState.AnimationName != name)
        {
            currentState = skeletonAnimation.GotoAndStopByFrame(name, frame);
        }
    }

    void Move()
    {

        isMoveControl = false;
        Vector2 velocity = mRigidbody.velocity;
        // Held keys read 0: left wins when both are held, and the press frame (1) adds no input
        // term.
        velocity.x = InputController.Instance.KeyMoveLeft == 0 ? -0.01f : InputController.Instance.KeyMoveRight == 0 ? 0.01f : 0;
        if (velocity.x != 0)
        {
            direction = velocity.x > 0 ? Vector2.right : Vector2.left;
            isMoveControl = true;
        }
        mRigidbody.velocity = velocity + velocityDelta + velocityDeltaOutSide;
        if (isMoveControl && isGround)
        {
            PlayMoveAudio();
            character.OnMove(direction);
        }
    }

    void Skill()
    {
        if (InputController.Instance.KeySkill0 == 1)
        {
            CharacterManager.Instance.currentPlayer.UseSkill();
        }
    }

    public void SetNullState(bool isNull)
    {
        ChangeAnimatorState("null", isNull);
    }

    public void ControlFrostON()
    {
        // ~FreezePosition sets every other constraint bit, so position is released while rotation
        // stays frozen.
        mRigidbody.constraints = ~RigidbodyConstraints2D.FreezePosition;
        isCrtl = true;
    }

    public void ControllFrostOFF()
    {
        isCrtl = false;
        mRigidbody.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
    }

    public void ControllON()
    {
        isCrtl = true;
    }

    public void ControllOFF()
    {
        isCrtl = false;
    }

    public void HoldON()
    {
        // Freezes the body; isHold makes Update and LateUpdate return before any movement.
        mRigidbody.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        isHold = true;
    }

    public void HoldOff()
    {
        mRigidbody.constraints = ~RigidbodyConstraints2D.FreezePosition;
        isHold = false;
    }

}
