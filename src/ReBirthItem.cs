/*
 * Acts as a checkpoint. The first player contact with an inactive one switches off every other
 * item with the same ID and registers this one as the player life-cycle listener. Through
 * OnCheckPlayerRebirth, that listener places a reviving player here. The two flag objects show the
 * inactive and active states, and HoldOn clears the item.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReBirthItem : SceneItemBase, IPlayerLifeCycleListener
{
    public GameObject[] flags;
    public SceneItemCollider itemcollider;
     bool isAcitve;
     public bool IsAcitve
     {
         get { return isAcitve;}
         set
         {
             // Activation and deactivation both replace the single listener, so the order of calls
             // in the trigger matters.
             if (value)
             {
                 CharacterManager.Instance.SetPlayerLifeCycleListner(this);
                 flags[1].SetActive(true);
                 flags[0].SetActive(false);
                 AudioManager.Instance.PlayAudioClip(audioClip);
             }
             else
             {
                 CharacterManager.Instance.SetPlayerLifeCycleListner(null);
                 flags[1].SetActive(false);
                 flags[0].SetActive(true);
             }
             isAcitve = value;
         }
     }

     private AudioClip audioClip;
    protected override void Init()
    {
        base.Init();
        itemcollider.SetTriggerEnterEvent(g =>
        {
            if (g.CompareTag("Player") && !isAcitve)
            {
                List<SceneItemBase> sceneItemBases = EditMesh.Instance.GetAllSceneItem()
                    .FindAll(v => v.ID == ID && v.mScenePos != mScenePos);
                // The others are switched off first, since each one sets the listener to null;
                // activating this item afterwards leaves it registered.
                for (int i = 0; i < sceneItemBases.Count; i++)
                {
                    (sceneItemBases[i] as ReBirthItem).IsAcitve = false;
                }
                IsAcitve = true;
            }
        });
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath, "");
    }

    public override void Switch(bool b)
    {
        base.Switch(b);
    }

    public override void HoldOff()
    {
        base.HoldOff();
    }

    public override void HoldOn()
    {
        base.HoldOn();
        IsAcitve = false;
    }

    public void OnPlayerDead()
    {
        
    }

    public bool OnCheckPlayerRebirth(CharacterBase character)
    {
        character.mHContoller.ControlFrostON();
        character.mHContoller.ChangeAnimatorClip("idle");
        character.transform.position = transform.position;
        UITipsWindow.Instance.Shut();
        character.PlayerReset();
        // Returning true reports that the player was revived at this point.
        return true;
    }
}
