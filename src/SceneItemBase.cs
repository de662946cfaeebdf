/*
 * Base behaviour for placeable scene items. It keeps an item's grid position, rotation and a list
 * of tag/value metas in sceneItemInfos, along with the isHold and isTrigger flags. Subclasses
 * react through virtual hooks: Init at Start, UpdateParameter when metas are loaded or changed,
 * SwitchON/SwitchOFF when Switch flips isTrigger, and HoldOn/HoldOff. Changes to position, metas,
 * rotation, drag-creation and destruction pass through OnReset, which flags the shared EditMesh as
 * needing a save.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneItemBase : MonoBehaviour
{
    protected bool isHold = true;
    public string ID;
    public Vector2 mScenePos;

    public Vector2[] mChildBlockPos;
    public Vector2[] demandSpace;
    public Vector2 center;
    
    public delegate void OnItemDestroy(SceneItemBase item);
    public event OnItemDestroy onItemDestroy;

    [SerializeField]
    private SceneItemChart sceneItemChart;
    public SceneItemChart SceneItemInfo
    {
        get { return sceneItemChart; }
        set { this.sceneItemChart = value; }
    }
    
    [SerializeField]
    public SceneItemInfo sceneItemInfos = new SceneItemInfo();

    public SceneItemTriggerType type;
    public SceneItemType itemtype;
    public int maxCreateCount;
    public int number;
    public bool isTrigger;

    /// <summary>
    /// Runs the subclass Init first, then copies ID into the stored info so that saved data carries
    /// it.
    /// </summary>
    void Start()
    {
        Init();
        sceneItemInfos.id = this.ID;
    }

    public void InitSceneItemInfo(SceneItemInfo infos)
    {
        sceneItemInfos = infos;
        ID = infos.id;
        UpdateParameter(infos.metas);
        SetPos(new Vector2(infos.pos.x, infos.pos.y), false);
        SetRotate(infos.rotate);
    }

    protected virtual void Init()
    {

    }

    /// <summary>
    /// Moves the transform and records the grid position, but marks the edit mesh unsaved only when
    /// isreset is true, which is why InitSceneItemInfo passes false.
    /// </summary>
    public virtual void SetPos(Vector2 pos, bool isreset = false)
    {
        this.transform.position = pos;
        mScenePos = pos;
        if (isreset)
        {
            OnReset();
        }
    }
    
    /// <summary>
    /// A one-argument call such as SetPos(p) binds to this overload rather than the one with the
    /// optional parameter, so it always triggers OnReset.
    /// </summary>
    public virtual void SetPos(Vector2 pos)
    {
        this.transform.position = pos;
        mScenePos = pos;
        OnReset();
    }

	/// <summary>
	/// Resets to identity before rotating about world Z, so angle is absolute rather than added to
	/// the current rotation.
	/// </summary>
	public virtual void SetRotate(float angle)
    {
        this.transform.rotation = Quaternion.identity;
        this.transform.Rotate(Vector3.forward, angle, Space.World);
    }

    public virtual void OnRotate()
    {
        OnReset();
    }

    /// <summary>
    /// The hooks fire only when the requested state differs from isTrigger, so repeating the same
    /// value does nothing; isTrigger is updated after the hook runs.
    /// </summary>
    public virtual void Switch(bool b)
    {
        if (b)
        {
            if (b != isTrigger)
            {
                SwitchON();
                isTrigger = b;
            }
        }
        else
        {
            if (b != isTrigger)
            {
                SwitchOFF();
                isTrigger = b;
            }
        }
    }

    protected virtual void SwitchON()
    {

    }

    protected virtual void SwitchOFF()
    {
       isTrigger = false;
    }

    public virtual void HoldOn()
    {
        this.gameObject.SetActive(true);
        isHold = true;
    }
    
    public virtual void HoldOff()
    {
        isHold = false;
    }

    /// <summary>
    /// Updates the first meta whose tag matches, or appends a new one, then marks the mesh unsaved
    /// and reruns UpdateParameter on the whole list.
    /// </summary>
    public void PutItemMeta(string meta, string value)
    {
        if (sceneItemInfos.metas == null)
        {
            sceneItemInfos.metas = new List<MetaValue>();
        }
        MetaValue v = sceneItemInfos.metas.Find((MetaValue v1) => { return v1.tag == meta; });
        if (v != null)
        {
            v.value = value;
        }
        else 
        {
            sceneItemInfos.metas.Add(new MetaValue(meta, value));
        }
        OnReset();
        UpdateParameter(sceneItemInfos.metas);
    }

    protected virtual void UpdateParameter(List<MetaValue> values) 
    {
        if (values == null || values.Count == 0)
        {
            return;
        }
    }
    
    /// <summary>
    /// Position is truncated to ints, so (2.7, -1.2) is stored as (2, -1); rotate comes from
    /// eulerAngles.z, so a -90 rotation is stored as 270.
    /// </summary>
    public SceneItemInfo GetSceneItemInfo()
    {
        SceneItemInfo infos = this.sceneItemInfos;

        infos.id = ID;
        infos.pos = new Position2((int)mScenePos.x, (int)mScenePos.y);
        infos.rotate = this.transform.rotation.eulerAngles.z;
        
        return infos;
    }

    public virtual void DestroyItem()
    {
        OnReset();
        EditMesh.Instance.RemoveSceneItem(this);
    }
 
    public void TriggerDestroyEvent()
    {
        if (onItemDestroy != null)
        {
            onItemDestroy(this);
        }
    }

    public virtual bool OnDragCreate() 
    {
        OnReset();
        return true;
    }

    public virtual void OnCreate()
    {
    }

    public virtual void OnCreateEndAll()
    {
    }

    protected virtual void OnReset() 
    {
        EditMesh.Instance.ChangeNeedSaveStatus(true);
    }
    
    public virtual void OnDestroy()
    {
    }

    public virtual void OnChanged()
    {
    }

   

}
