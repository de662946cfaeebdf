/*
 * Implements a door receiver that plays its open or close animation state and its audio clip at
 * its scene position whenever the base switch logic turns it on or off. Init loads the clip from
 * chart info, and SetPos and HoldOff both call ResetScale, whose body is empty.
 */
using UnityEngine;

public class SingleReceiverDoorItem : ReceiverItemBase
{
    Vector3 defaultScale;
    Vector3 defaultPos;
    public Animator anim_Door;
    
    AudioClip audioClip;

    Vector3 endPos;

    bool isCastOpen = true;

    bool isEffect;


    protected override void Init()
    {
        base.Init();
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);
    }

    public override void OnCreate()
    {
        base.OnCreate();
    }
    public override void SetPos(Vector2 pos)
    {
        base.SetPos(pos);
        ResetScale();
    }

    public override void HoldOff()
    {
        base.HoldOff();
        ResetScale();
    }

    void ResetScale()
    {
    }

    public override void HoldOn()
    {
        base.HoldOn();
    }

    void Update()
    {

    }
    protected override void SwitchON()
    {
        base.SwitchON();
        PlayAudio();
        anim_Door.Play("shimenOpen");
        // Animator.Update(0) makes the newly played state take effect at once rather than on the
        // next animator evaluation.
        anim_Door.Update(0);
    }
    public void PlayAudio()
    {
        // The clip is played at mScenePos, so the same sound is used for both opening and closing.
        AudioManager.Instance.PlayAudioClip(audioClip, mScenePos);
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();

        anim_Door.Play("shimenClose");
        anim_Door.Update(0);
        Debug.Log("关门");
        PlayAudio();
    }

}
