/*
 * Implements a one-shot pickup that, when a Player-tagged object touches it, hides itself, adds
 * one to that character's mSkillUseCount, refreshes the skill count text in the control window and
 * plays its clip.
 */
using UnityEngine;

public class SkillPotionItem : SceneItemBase
{
    public SceneItemCollider siCollider;
    AudioClip audioClip;
    void Start()
    {
        siCollider.SetTriggerEnterEvent(TouchPlayer);
        audioClip = AssetManager.Instance.LoadAudioClip(this.SceneItemInfo.audioPath);
    }

    public override void HoldOff()
    {
        base.HoldOff();
    }

    public override void HoldOn()
    {
        base.HoldOn();
    }
    void TouchPlayer(GameObject player)
    {
        if (player.CompareTag("Player"))
        {
            // Deactivating the object keeps the pickup from being collected again unless something
            // reactivates it.
            gameObject.SetActive(false);
            player.GetComponent<CharacterBase>().mSkillUseCount++;
            HWindowManager.Instance.GetWindow<UIControlWindow>().Refresh_text_skillCount();
            AudioManager.Instance.PlayAudioClip(audioClip);
        }
    }
}
