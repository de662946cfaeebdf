/*
 * Acts as a level end point. When an object tagged Player enters its trigger and the item is not
 * held, the character is hidden and a star effect appears, taken from the pool or loaded from
 * Resources. After 0.8 seconds the effect is recycled, the character is told it won, and it is
 * passed to PlayerDead. Each character instance is counted only once, and Check compares that
 * count with the player and dead totals to open the level-finish window as a success or a failure.
 * HoldOn and HoldOff both reset the count and the recorded IDs.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndPointItem : SceneItemBase
{
    public SceneItemCollider itemCollider;

    int condition1;

    int count;

    AudioClip audioClip;

    HObjectPool<GameObject> effectPool;

    GameObject effect;

    // Use this for initialization
    void Start()
    {
        itemCollider.SetTriggerEnterEvent(OnTriggerPlayer);
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);

        effectPool = BerryObjectPool.CreateObjectPool<GameObject>("endpointeffect");
        effectPool.SetOnGetEvent(OnGetEffect);
        effectPool.SetOnRecycleEvent(OnRecyleEffect);
    }

    void OnGetEffect(GameObject obj)
    {
        obj.SetActive(true);
    }

    void OnRecyleEffect(GameObject obj)
    {
        obj.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void HoldOff()
    {
        base.HoldOff();
        count = 0;
        checkCharacterIDs.Clear();
    }

    public override void HoldOn()
    {
        base.HoldOn();
        count = 0;
        checkCharacterIDs.Clear();
    }

    void OnTriggerPlayer(GameObject player)
    {
        if (player.CompareTag("Player") && !isHold)
        {
            CharacterBase role = player.GetComponent<CharacterBase>();
            if (effectPool.HasNext())
            {
                effect = effectPool.GetObject();
            }
            else
            {
                effect = Instantiate<GameObject>(Resources.Load<GameObject>("Effect/CFXM2_PickupStar"));
            }

            // The effect sits 0.3 units above and 0.5 units left of the end point.
            effect.transform.position = transform.position + Vector3.up * 0.3f + Vector3.left * 0.5f;
            role.gameObject.SetActive(false);

            // The timer captures this local so it recycles the effect it spawned, even if a later
            // trigger reassigns the effect field within the 0.8 seconds.
            GameObject spawnedEffect = effect;
            StartCoroutine(HTimer.Timing(0.8f, () =>
            {
                effectPool.RecycleObject(spawnedEffect);
                role.OnPlayerWin(this);
                CharacterManager.Instance.PlayerDead(role, false);
            }));

            // Instance IDs are stored as strings, so a character that triggers again is not
            // counted twice, though the effect and sound still play.
            if (!checkCharacterIDs.Contains(role.GetInstanceID() + ""))
            {
                checkCharacterIDs.Add(role.GetInstanceID() + "");
                Check();
            }
            AudioManager.Instance.PlayAudioClip(audioClip);
        }

    }
    List<string> checkCharacterIDs = new List<string>();
    public void Check()
    {
        count++;
        Debug.Log(CharacterManager.Instance.GetDeadPlayerCount() + "--------------" + count);
        // In mode 0, success needs every player to arrive. If some players died and arrivals plus
        // deaths reach the total, it fails. For example, with 3 players, 1 dead and 2 arrived, 2 +
        // 1 >= 3 gives Finish(false).
        if (condition1 == 0)
        {
            if (count >= CharacterManager.Instance.GetPlayerCount())
            {
                Finish();
            }
            else if (CharacterManager.Instance.GetDeadPlayerCount() > 0 &&
                count + CharacterManager.Instance.GetDeadPlayerCount() >= CharacterManager.Instance.GetPlayerCount())
            {
                Finish(false);
            }
        }
        else if (condition1 == 1)
        {
            Finish();
        }
        else if (condition1 == 2)
        {
            // Mode 2 succeeds on exactly two arrivals. One arrival plus one death reaches 2 and
            // fails instead.
            if (count == 2)
            {
                Finish();
            }
            else if (CharacterManager.Instance.GetDeadPlayerCount() > 0 &&
                count + CharacterManager.Instance.GetDeadPlayerCount() >= 2)
            {
                Finish(false);
            }
        }
    }

    /// <summary>
    /// isfinish is passed to the window's Display after the same 0.8-second delay, along with a
    /// sound looked up by ID from ChartManager.
    /// </summary>
    void Finish(bool isfinish = true)
    {
        Debug.Log("完成！！condition1:" + condition1 + "--count:" + count);

        StartCoroutine(HTimer.Timing(0.8f, () =>
        {
            IWindow window = HWindowManager.Instance.GetWindow("Canvas_LevelFinish");
            window.Display(isfinish);
            AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(28).Audiopath));
        }));
    }
}
