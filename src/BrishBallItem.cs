/*
 * Spawn point for the player character. HoldOff creates the character if needed and places it
 * here; HoldOn hides and resets it. It registers itself as the player life-cycle listener and
 * answers each rebirth check by spending one of count lives and returning the player here,
 * refusing once the counter reaches zero. The rotateRoot children circle for decoration and are
 * drawn behind or in front according to their z position.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrishBallItem : SceneItemBase,IPlayerLifeCycleListener
{
    public string characterId;
    public Transform rotateRoot;
    public SpriteRenderer[] sprites;
    public SpriteRenderer spriteLight;
    private CharacterBase m_character;
    private AudioClip audioClip;
    int roleIndex;

    protected override void Init()
    {
        base.Init();
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);
        string roleSetting = ChartManager.Instance.GetSetingValue("Role");
        // An empty Role setting falls back to character index 0; a non-numeric value makes
        // int.Parse throw.
        roleIndex = int.Parse(roleSetting == "" ? "0" : roleSetting);
        sprites = rotateRoot.GetComponentsInChildren<SpriteRenderer>();
        CharacterManager.Instance.SetPlayerLifeCycleListner(this);
    }


    private int count = 3;
    /// <summary>
    /// Lives left in the current run; HoldOff in edit status refills it from count.
    /// </summary>
    private int currentCount = 3;
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);

        MetaValue rebirthcount = values.Find(v1 => v1.tag == "toggle_rebirthcount");
        if (rebirthcount != null)
        {
            count = int.Parse(rebirthcount.value);
            currentCount = count;
        }
    }
    public override void HoldOff()
    {
        base.HoldOff();

        // The character is created once and reused on every later HoldOff.
        if (m_character == null)
        {
            m_character = CharacterManager.Instance.CreatePlayerByIndex(roleIndex);
            CharacterManager.Instance.AddPlayer(m_character);
        }

        m_character.gameObject.SetActive(true);
        m_character.transform.position = transform.position;

        m_character.PlayerInit();

        CharacterManager.Instance.SetPlayerLifeCycleListner(this);
        if (GameCenter.Instance.GameStatus == GameStatus.Edit)
        {
            Debug.LogError(">>>>>>ss "+ count);
            currentCount = count;
        }
    }

    private void Update()
    {
        rotateRoot.Rotate(Vector3.forward, 30 * Time.deltaTime);

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].transform.Rotate(-rotateRoot.forward, 30 * Time.deltaTime);
            // Children with positive z draw at sorting order -2 and the rest at 2, which puts them
            // in front or behind as they circle.
            sprites[i].sortingOrder = sprites[i].transform.position.z > 0 ? -2 : 2;
        }
    }

    public virtual void PlayerAudio()
    {
    }

    public override void HoldOn()
    {
        base.HoldOn();
        if (m_character != null)
        {
            m_character.gameObject.SetActive(false);
            m_character.PlayerReset();
        }
    }

    public void OnPlayerDead()
    {
    }

    public bool OnCheckPlayerRebirth(CharacterBase character)
    {
        // With count 3, the first two deaths respawn here and show 2 and then 1 chances left; the
        // third death returns false.
        currentCount--;
        if(currentCount==0)
        {
            Debug.LogError(">>>>>>ee " + count);
            return false;
        }
        character.mHContoller.ControlFrostON();
        character.mHContoller.ChangeAnimatorClip("idle");
        character.transform.position = transform.position;
        character.PlayerReset();
        if (currentCount>0)
        {
            UserGuide.instance.ShowTips("你还有<color=#CF6946>" + currentCount + "</color>次机会");
        }

        return true;
    }
}
