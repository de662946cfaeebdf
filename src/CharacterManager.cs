/*
 * Keeps the roster of spawned characters and decides which one receives input: the active one is
 * unheld and followed by the camera, and all others are held. The E key cycles characters, and the
 * UI toggles select them by index. PlayerDead runs the death flow: it fires an event, checks a
 * rebirth listener, records dead UIDs, disables the toggle, and either switches to a free
 * character or shows the level-finish window.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other components may only use it after this object has awoken.
    /// </summary>
    public static CharacterManager Instance;

    public CharacterBase currentPlayer;
    /// <summary>
    /// Prefabs used for spawning, found by UID in CreatePlayerByID or by position in
    /// CreatePlayerByIndex.
    /// </summary>
    public List<CharacterBase> palyerPres;

    List<CharacterBase> characters = new List<CharacterBase>();

    #region 玩家死亡管理

    /// <summary>
    /// UIDs of characters that died for real; ClearPlayer and InitPlayer empty it.
    /// </summary>
    List<string> deadPlayers = new List<string>();

    #endregion
    int count;
    IPlayerLifeCycleListener playerLifeCycleListner;
    /// <summary>
    /// Created in Start, so PlayerDead can only be called after this manager has started.
    /// </summary>
    BerryEvent onPlayerDeadEvent;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        onPlayerDeadEvent = BerryEventSystem.CreateBerryEvent("playerDeadEvent");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            ChangePlayer();
        }
    }

    public void SetPlayerLifeCycleListner(IPlayerLifeCycleListener listener)
    {
        playerLifeCycleListner = listener;
    }

    public int GetPlayerCount()
    {
        return characters.Count;
    }

    //获取当前场景死亡人数
    public int GetDeadPlayerCount()
    {
        return deadPlayers.Count;
    }

    public void ChangePlayer()
    {
        // With fewer than two characters there is nothing to cycle to.
        if (characters.Count < 2)
            return;
        count = characters.IndexOf(currentPlayer);
        characters[count % characters.Count].mHContoller.isHold = true;
        count++;
        // The next character wraps around: with 3 characters and the current one at index 2, count
        // becomes 3, and 3 % 3 picks index 0.
        var next = characters[count % characters.Count];
        next.mHContoller.isHold = false;
        CameraController.Instacne.character = next.gameObject;
        currentPlayer = next;
    }

    public void ChangePlayer(int index)
    {
        // The character at index is unheld and followed, and every other one is held; an index
        // outside the roster holds all of them.
        for (int i = 0; i < characters.Count; i++)
        {
            if (i == index)
            {
                characters[i].mHContoller.isHold = false;
                CameraController.Instacne.character = characters[i].gameObject;
                currentPlayer = characters[i];
            }
            else
            {
                characters[i].mHContoller.isHold = true;
            }
        }
    }

    public CharacterBase CreatePlayerByID(string id)
    {
        CharacterBase target = palyerPres.Find(v1=> { return v1.UID == id; });

        return Instantiate(target.gameObject).GetComponent<CharacterBase>();
    }

    public CharacterBase CreatePlayerByIndex(int index)
    {
        return Instantiate(palyerPres[index].gameObject).GetComponent<CharacterBase>();
    }

    public void AddPlayer(CharacterBase character)
    {
        // Only the previously newest character is held; earlier ones were already held when their
        // successors were added.
        if (characters.Count > 0)
        {
            characters[characters.Count - 1].mHContoller.isHold = true;
        }
        characters.Add(character);
        currentPlayer = character;
        CameraController.Instacne.character = currentPlayer.gameObject;
        // Each added character gets 999 skill uses and a new UI toggle, which keeps toggle index
        // equal to roster index.
        character.mSkillUseCount = 999;
        HWindowManager.Instance.GetWindow<UIControlWindow>().AddToggleItem(null);
    }

    public int GetPlayerIndex(CharacterBase character)
    {
        return characters.IndexOf(character);
    }

    public void ClearPlayer()
    {
        characters.Clear();
        deadPlayers.Clear();
    }

    public void DestroyPlayers()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            Destroy(characters[i].gameObject);
        }
        ClearPlayer();
    }

  public bool CheckPlayerRebrith(CharacterBase role)
    {
        // Returns the listener's rebirth answer through a double negation, and returns false when
        // no listener is set.
        bool canDead = true;
        if (playerLifeCycleListner != null)
        {
            canDead = !playerLifeCycleListner.OnCheckPlayerRebirth(role);
        }
        return !canDead;
    }

    #region 玩家控制

    public void PlayerDead(CharacterBase role, bool isGray = true)
    {
        // The dead event fires before the rebirth check, so it also fires for characters that get
        // reborn.
        onPlayerDeadEvent.Invoke();
        int index= Instance.GetPlayerIndex(role);
        
        // A reborn character returns before any toggle change or deactivation, and its UID is not
        // recorded.
        if(isGray == true && CheckPlayerRebrith(role))
        {
            return;
        }
        if(isGray == true)
        {
            AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(23).Audiopath));
            deadPlayers.Add(role.UID);
        }
        // The dead character's toggle is disabled before a free one is looked up, so it cannot
        // pick itself.
        HWindowManager.Instance.GetWindow<UIControlWindow>().toggles_Content.m_Toggles[index].interactable = false;
        int newindex = HWindowManager.Instance.GetWindow<UIControlWindow>().toggles_Content.GetFreeToggleIndex();
        if (newindex != -1)
        {
            HWindowManager.Instance.GetWindow<UIControlWindow>().toggles_Content.SelectToggle(newindex);
            
          
            Instance.ChangePlayer(newindex);
            
        }else if(isGray == true)
        {
           
            // No free toggle after a real death shows the level-finish window; the win path with
            // isGray false skips this.
            HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Display(false);
            AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(29).Audiopath));

        }
      
        // The role is deactivated, not destroyed, so PlayerReset through InitPlayer can bring it
        // back.
        role.gameObject.SetActive(false);

    }

    public void InitPlayer()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].PlayerReset();
        }
        // Reset clears the dead list but keeps the roster and the toggles.
        Debug.Log(11111);
        deadPlayers.Clear();
    }

    public void SetPlayerPos(Vector2 center)
    {
        // More than one character are spread one unit apart starting left of center: center (5,0)
        // with 3 characters gives x 4, 5 and 6.
        if (characters.Count == 1)
        {
            characters[0].transform.position = center;
        }
        else
        {
            for (int i = 0; i < characters.Count; i++)
            {
                characters[i].transform.position = new Vector2(center.x - 1 + i, center.y);
            }

        }
    }

    #endregion
}
