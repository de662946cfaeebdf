/*
 * Holds the player's per-key states and records them for replay. Each key property uses 1 for the
 * press frame, 0 while held and -1 otherwise, and CheckKeyBoard writes these values from Unity's
 * Input. Every change to the skill, move and jump properties appends a FrameRecord stamped with
 * frames since InitGame's origin frame. SetRecord swaps in a saved list, and RecoverRecord feeds
 * it back by writing the backing fields, so replay adds no new records. FixedUpdate also polls
 * mouse clicks for the UIParry list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour
{
    /// <summary>
    /// keyAttack starts at 0 while the other keys start at -1, and its setter does not record.
    /// </summary>
    private int keyAttack;
    private int keySkill0 = -1;
    private int keySkill1 = -1;
    private int keySkill2 = -1;
    private int keyMoveLeft = -1;
    private int keyMoveRight = -1;
    private int keyJump = -1;
    public KeyCode attackKeyCode;
    public KeyCode Skill0KeyCode;
    public KeyCode Skill1KeyCode;
    public KeyCode Skill2KeyCode;
    public KeyCode MoveLeftKeyCode;
    public KeyCode MoveRightKeyCode;
    public KeyCode JumpkeyCode;
    public bool IsClick = true;
    public bool disablekeyBoard;
    public List<UIParry> parrys = new List<UIParry>();
    public bool isRecoverMode;
    [SerializeField] private List<FrameRecord> frameRecords = new List<FrameRecord>();
    public int clickCount;
    public UnityEngine.UI.Text tip;
    private static InputController instance;
    private int frameStep = 0;

    public static InputController Instance
    {
        get
        {
            return instance;
        }
    }

    public int KeyAttack
    {
        get
        {
            return keyAttack;
        }

        set
        {
            keyAttack = value;
        }
    }

    public int KeySkill0
    {
        get
        {
            return keySkill0;
        }

        set
        {
            // Records only real changes, so one press-hold-release adds three entries (-1 to 1, 1
            // to 0, 0 to -1) rather than one per frame.
            if (keySkill0 != value)
            {
                // A change at frame 1250 with an origin of 1000 is stamped 250.
                frameRecords.Add(FrameRecord.Create(Time.frameCount - InitGame.Instance.originFrameCount, "KeySkill0", value));
            }
            keySkill0 = value;
        }
    }

    public int KeySkill1
    {
        get
        {
            return keySkill1;
        }

        set
        {
            if (keySkill1 != value)
            {
                frameRecords.Add(FrameRecord.Create(Time.frameCount - InitGame.Instance.originFrameCount, "KeySkill1", value));
            }
            keySkill1 = value;
        }
    }

    public int KeySkill2
    {
        get
        {
            return keySkill2;
        }

        set
        {
            if (keySkill2 != value)
            {
                frameRecords.Add(FrameRecord.Create(Time.frameCount - InitGame.Instance.originFrameCount, "KeySkill2", value));
            }
            keySkill2 = value;
        }
    }

    public int KeyMoveLeft
    {
        get
        {
            return keyMoveLeft;
        }

        set
        {
            if (keyMoveLeft != value)
            {
                frameRecords.Add(FrameRecord.Create(Time.frameCount - InitGame.Instance.originFrameCount, "KeyMoveLeft", value));
            }
            keyMoveLeft = value;
        }
    }

    public int KeyMoveRight
    {
        get
        {
            return keyMoveRight;
        }

        set
        {
            if (keyMoveRight != value)
            {
                frameRecords.Add(FrameRecord.Create(Time.frameCount - InitGame.Instance.originFrameCount, "KeyMoveRight", value));
            }
            keyMoveRight = value;
        }
    }

    public int KeyJump
    {
        get
        {
            return keyJump;
        }

        set
        {
            if (keyJump != value)
            {
                frameRecords.Add(FrameRecord.Create(Time.frameCount - InitGame.Instance.originFrameCount, "KeyJump", value));
            }
            keyJump = value;
        }
    }

    void Awake()
    {
        // Instance stays null until Awake runs; with several instances the last to wake is used.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns the live list, not a copy, so callers see and can change later recordings.
    /// </summary>
    public List<FrameRecord> GetFrameRecords()
    {
        return frameRecords;
    }

    /// <summary>
    /// Resets frameStep so replay starts at the first record; later key changes append to this same
    /// list.
    /// </summary>
    public void SetRecord(List<FrameRecord> frameRecords)
    {
        frameStep = 0;
        this.frameRecords = frameRecords;
    }

    private void RecoverRecord()
    {
        // Applies at most one record per call, once the relative frame count reaches its stamp, so
        // several records due on the same frame are applied across successive calls.
        if (frameStep < frameRecords.Count && Time.frameCount - InitGame.Instance.originFrameCount >= frameRecords[frameStep].frame)
        {
            ExecuteRecordAction(frameRecords[frameStep]);
            Debug.Log(Time.frameCount - InitGame.Instance.originFrameCount + " " + frameRecords[frameStep].frame);
            frameStep++;
        }
    }

    private void ExecuteRecordAction(FrameRecord frameRecord)
    {
        // Position records (type 2) are skipped, and unknown key names fall through the switch
        // with no effect.
        if (frameRecord.type != 2)
        {
            switch (frameRecord.keyCode)
            {
                case "KeySkill0":
                    keySkill0 = frameRecord.value;
                    break;
                case "KeySkill1":
                    keySkill1 = frameRecord.value;
                    break;
                case "KeySkill2":
                    keySkill2 = frameRecord.value;
                    break;
                case "KeyMoveLeft":
                    keyMoveLeft = frameRecord.value;
                    break;
                case "KeyMoveRight":
                    keyMoveRight = frameRecord.value;
                    break;
                case "KeyJump":
                    keyJump = frameRecord.value;
                    break;
            }
        }
    }

    public void CheckParry()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // clickCount is reset before each UIParry checks the click.
            clickCount = 0;
            for (int i = 0; i < parrys.Count; i++)
            {
                parrys[i].CheckGuiRaycastObjects();
            }
        }
    }

    private void FixedUpdate()
    {
        CheckParry();
    }

    /// <summary>
    /// Each key is classified by checking press, then release, then held; attack checks held before
    /// release.
    /// </summary>
    public void CheckKeyBoard()
    {
        if (Input.GetKeyDown(attackKeyCode))
        {
            KeyAttack = 1;
        }
        else if (Input.GetKey(attackKeyCode))
        {
            KeyAttack = 0;
        }
        else if (Input.GetKeyUp(attackKeyCode))
        {
            KeyAttack = -1;
        }
        else
        {
            KeyAttack = -1;
        }

        if (Input.GetKeyDown(Skill0KeyCode))
        {
            KeySkill0 = 1;
        }
        else if (Input.GetKeyUp(Skill0KeyCode))
        {
            KeySkill0 = -1;
        }
        else if (Input.GetKey(Skill0KeyCode))
        {
            KeySkill0 = 0;
        }
        else
        {
            KeySkill0 = -1;
        }

        if (Input.GetKeyDown(Skill1KeyCode))
        {
            KeySkill1 = 1;
        }
        else if (Input.GetKeyUp(Skill1KeyCode))
        {
            KeySkill1 = -1;
        }
        else if (Input.GetKey(Skill1KeyCode))
        {
            KeySkill1 = 0;
        }
        else
        {
            KeySkill1 = -1;
        }

        if (Input.GetKeyDown(Skill2KeyCode))
        {
            KeySkill2 = 1;
        }
        else if (Input.GetKeyUp(Skill2KeyCode))
        {
            KeySkill2 = -1;
        }
        else if (Input.GetKey(Skill2KeyCode))
        {
            KeySkill2 = 0;
        }
        else
        {
            KeySkill2 = -1;
        }

        if (Input.GetKeyDown(MoveLeftKeyCode))
        {
            KeyMoveLeft = 1;
        }
        else if (Input.GetKeyUp(MoveLeftKeyCode))
        {
            KeyMoveLeft = -1;
        }
        else if (Input.GetKey(MoveLeftKeyCode))
        {
            KeyMoveLeft = 0;
        }
        else
        {
            KeyMoveLeft = -1;
        }

        if (Input.GetKeyDown(MoveRightKeyCode))
        {
            KeyMoveRight = 1;
        }
        else if (Input.GetKeyUp(MoveRightKeyCode))
        {
            KeyMoveRight = -1;
        }
        else if (Input.GetKey(MoveRightKeyCode))
        {
            KeyMoveRight = 0;
        }
        else
        {
            KeyMoveRight = -1;
        }

        if (Input.GetKeyDown(JumpkeyCode))
        {
            KeyJump = 1;
        }
        else if (Input.GetKeyUp(JumpkeyCode))
        {
            KeyJump = -1;
        }
        else if (Input.GetKey(JumpkeyCode))
        {
            KeyJump = 0;
        }
        else
        {
            KeyJump = -1;
        }
    }
}

[Serializable]
public class FrameRecord
{
    /// <summary>
    /// type 1 marks a key record and 2 a position record; the key overload of Create leaves it at
    /// 1.
    /// </summary>
    public int type = 1;
    /// <summary>
    /// Frames are counted from InitGame's origin frame count, the same base RecoverRecord compares
    /// against during replay.
    /// </summary>
    public float frame;
    public string keyCode;
    public int value;
    public Position position;

    public static FrameRecord Create(float frame, string keyCode, int value)
    {
        return new FrameRecord { frame = frame, keyCode = keyCode, value = value };
    }

    public static FrameRecord Create(float frame, Position position)
    {
        return new FrameRecord { type = 2, frame = frame, position = position };
    }
}
