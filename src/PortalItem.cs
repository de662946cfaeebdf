/*
 * Teleports players between linked twin portals, with a pooled effect and a sound on each entry.
 * The departure portal records the player's UID, holds the player and moves them to the twin after
 * 0.5 seconds. The twin finds that UID in its partner's list, so it only releases the player
 * instead of sending them back. Each exit clears the UID from the partner's list, so it stays in
 * the departure list until the player leaves the arrival portal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps a pool fetched by the name "portals", switching effects on when taken and off when
/// recycled.
/// </summary>
internal class PortalEffectPool
{
    private HObjectPool<GameObject> pools;
    public PortalEffectPool()
    {
        pools = BerryObjectPool.GetAndCreateObjectPool<GameObject>("portals");
        pools.SetOnGetEvent(OnGetEffect);
        pools.SetOnRecycleEvent(OnRecyleEffect);
    }
    void OnGetEffect(GameObject obj)
    {
        obj.SetActive(true);
    }
    void OnRecyleEffect(GameObject obj)
    {
        obj.SetActive(false);
    }
    public HObjectPool<GameObject> GetPool()
    {
        return pools;
    }

}
public class PortalItem : TwinItem
{
    private List<string> playerIDs = new List<string>();
    public ItemCollider itemCollider;
    AudioClip portalClip;
    private PortalEffectPool pool=new PortalEffectPool();
    private GameObject effect;
    
    void Start()
    {
        itemCollider.onItemTriggerEnter += OnPlayerIn;
        itemCollider.onItemTriggerExit += OnPlayerOut;
        portalClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath, "");
    }

    public override void HoldOn()
    {
        base.HoldOn();
        playerIDs.Clear();
    }

    void OnPlayerIn(GameObject obj)
    {
        CharacterBase player = obj.GetComponent<CharacterBase>();
        AudioManager.Instance.PlayAudioClip(portalClip, mScenePos);
        // The UID is in the partner's list only when this entry is the arrival end of a teleport.
        if ((otherTwinItem as PortalItem).HasPlayerId(player.UID))
        {
            
            PlayEffect();
            StartCoroutine(HTimer.Timing(0.5f, () =>
            {
                player.mHContoller.HoldOff();
                if (CharacterManager.Instance.currentPlayer!=player)
                {
                    // Players other than the current one stay held after release.
                    player.mHContoller.isHold = true;
                }
            }));
            return;
        }
        AddPlayerID(player.UID);
        player.mHContoller.HoldON();
        player.transform.position = transform.position + Vector3.up * 0.5f;
        PlayEffect();

        StartCoroutine(HTimer.Timing(0.5f, () =>
        {
            // Reads the twin's position when the timer fires, not when the player entered.
            player.transform.position = otherTwinItem.transform.position + Vector3.up * 0.5f;
        }));
    }

    public void PlayEffect()
    {
        if (pool.GetPool().HasNext())
        {
            effect = pool.GetPool().GetObject();
        }
        else
        {
            effect = Instantiate(Resources.Load<GameObject>("Effect/CFXM2_PickupDiamond2"));            
        }
        effect.transform.position = transform.position + Vector3.up * 0.5f;
        // Captured separately because another PlayEffect call may replace effect before this timer
        // fires; effects made with Instantiate also join the pool when recycled.
        GameObject shown = effect;
        StartCoroutine(HTimer.Timing(1, ()=> { pool.GetPool().RecycleObject(shown); }));
    }

    private void OnPlayerOut(GameObject obj)
    {
        CharacterBase player = obj.GetComponent<CharacterBase>();
        (otherTwinItem as PortalItem).RemovePlayerID(player.UID);
    }

    public bool HasPlayerId(string id)
    {
        return playerIDs.Contains(id);
    }

    private void Update()
    {
    }

    public void AddPlayerID(string id)
    {
        if (!playerIDs.Contains(id))
        {
            
            playerIDs.Add(id);
        }
    }

    public void RemovePlayerID(string id)
    {
        if (playerIDs.Contains(id))
        {
           
            playerIDs.Remove(id);
        }
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        Vector2 originPos = mScenePos + Vector2.left;
        MeshItem meshItem = UIEditController.Instance.editMesh.FindMeshItem(originPos);
        if (meshItem != null && meshItem.status == MeshItemStatus.Free)
        {
            var selectSceneItems =
                UIEditController.Instance.editMesh.GetAllSceneItem().FindAll(v1 => v1.ID == ID);
            // Pairs share a number: with 4 items of this ID the new pair gets 4 / 2 + 1 = 3.
            int count = selectSceneItems == null ? 1 : selectSceneItems.Count / 2 + 1;
            GameObject go = GameObject.Instantiate(Resources.Load(ID) as GameObject);
            SceneItemBase sceneItemBase = go.GetComponent<SceneItemBase>();
            TwinItem twinItem = sceneItemBase as TwinItem;
            twinItem.number = count;
            number = count;
            otherTwinItem = twinItem;
            twinItem.otherTwinItem = this;
            sceneItemBase.SetPos(originPos);
            sceneItemBase.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(ID);
            UIEditController.Instance.editMesh.PutSceneItem(sceneItemBase);
            // Stores the twin's cell as "x-y", for example "3-5" for (3, 5).
            PutItemMeta(metaKey, originPos.x + "-" + originPos.y);
        }
        else
        {
            // With no free cell to the left, the portal removes itself and reports failure.
            UIEditController.Instance.editMesh.RemoveSceneItem(this);
            return false;
        }
        return true;
    }

    public override int UpdateCount()
    {
        // Integer division counts pairs: a base count of 1 or 2 gives 1, and 3 or 4 gives 2.
        number = (base.UpdateCount() - 1) / 2 + 1;
        return number;
    }
}
