/*
 * Twin door item. Placing it by drag also creates its partner one cell to the left, links the two
 * through otherTwinItem, copies number and tip colour, and records the partner's cell in this
 * item's meta. Switching on or off plays the open or close animation together with the loaded
 * audio clip.
 */
using UnityEngine;

public class DodgeGate : TwinItem
{
    private Vector3 defaultScale;
    private Vector3 defaultPos;
    public SpriteRenderer doorTop;
    private bool isCastOpen = true;
    public Transform mdoorBody;
    public Transform startpos;
    public Animator anim_Door;
    public GameObject idleEffect;

    private AudioClip audioClip;
    protected override void Init()
    {
        base.Init();
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);
    }

    private Vector3 endPos;
    private bool isEffect;
    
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

    /// <summary>
    /// Only clears isTrigger, after every move and on HoldOff.
    /// </summary>
    private void ResetScale()
    {
        isTrigger = false;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        if (idleEffect != null)
        {
            idleEffect.SetActive(true);
        }
    }

    private void Update()
    {
    }
    protected override void SwitchON()
    { 
        base.SwitchON();
        PlayAudio();
        anim_Door.Play("shimenOpen");
        // Update(0) applies the new state's first frame at once instead of waiting for the next
        // animator tick.
        anim_Door.Update(0);
    }

    public void PlayAudio()
    {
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

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        Vector2 twinPos = mScenePos + Vector2.left;
        MeshItem meshItem = UIEditController.Instance.editMesh.FindMeshItem(twinPos);
        // The twin is created only on a free mesh cell; otherwise this item removes itself from
        // the mesh and returns false.
        if (meshItem != null && meshItem.status == MeshItemStatus.Free)
        {
            GameObject go = GameObject.Instantiate(AssetManager.Instance.LoadGameObject("1002"));
            TwinItem twinItem = go.GetComponent<TwinItem>();
            twinItem.number = number;
            this.otherTwinItem = twinItem;
            twinItem.otherTwinItem = this;
            twinItem.SetPos(twinPos);
            twinItem.tipColor = tipColor;
            twinItem.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(twinItem.ID);

            UIEditController.Instance.editMesh.PutSceneItem(twinItem);

            // Stores the twin's cell under metaKey as "x-y", so a twin at (3, 5) is stored as
            // "3-5".
            PutItemMeta(metaKey, twinPos.x + "-" + twinPos.y);
        }
        else
        {
            UIEditController.Instance.editMesh.RemoveSceneItem(this);
            return false;
        }
        return true;
    }
}
