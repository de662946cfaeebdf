/*
 * Implements a hazard whose blocks, count on each side, stretch outward to unit spacing and
 * retract to the centre in a repeating cycle, killing a Player-tagged object on touch. CreateBlock
 * instantiates mirrored blocks at -(i+1) and +(i+1), and UpdateParameter destroys and rebuilds
 * them from the speed, interval and count values. HoldOff starts Play, which schedules PlayerInner
 * for every index. The last index's completion schedules the opposite direction after intavel, and
 * HoldOn stops all of this and resets the blocks to the extended layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class SretchBlockItem : SceneItemBase
{
    public List<GameObject> leftBlocks = new List<GameObject>();
    public List<GameObject> rightBlocks = new List<GameObject>();
    GameObject stretchObject;
    int count = 2;
    float intavel = 1f;
    float sertchSpeed = 2f;
    int directionMove;
    public bool ismoveEnd;
    public int startIndex;
    public int moveDireciton;

    public override void HoldOff()
    {
        base.HoldOff();
        Play();
    }

    public void PlayerInner(int i, int direction)
    {
        // When retracting (direction 1), a block starts after (Count-1-i)/sertchSpeed seconds, so
        // outer blocks start first; with count 2 and speed 2, i=1 starts at once and i=0 after 0.5
        // s. In the other direction every block starts immediately.
        StartCoroutine(HTimer.Timing(direction == 1 ? (leftBlocks.Count - 1 - i) / sertchSpeed : 0, () =>
        {
            // Each move lasts (i+1)/sertchSpeed seconds. When retracting, every block therefore
            // finishes at Count/sertchSpeed, and when extending, the last index finishes last.
            StartCoroutine(HTimer.InTiming((i + 1) / sertchSpeed, () =>
               {
                   var length = Vector3.Distance(leftBlocks[i].transform.localPosition, direction == 1 ? Vector3.zero : Vector3.left * (i + 1));
                   // Dividing the lerp factor by the remaining distance makes each frame's step
                   // about sertchSpeed*deltaTime units, which gives a constant speed. The right
                   // block reuses the left block's distance as its mirror.
                   leftBlocks[i].transform.localPosition = Vector3.Lerp(leftBlocks[i].transform.localPosition, direction == 1 ? Vector3.zero : Vector3.left * (i + 1), Time.deltaTime * sertchSpeed * 1 * (1 / length));
                   rightBlocks[i].transform.localPosition = Vector3.Lerp(rightBlocks[i].transform.localPosition, direction == 1 ? Vector3.zero : Vector3.right * (i + 1), Time.deltaTime * sertchSpeed * 1 * (1 / length));

               }, () =>
               {
                   // Only the last index triggers the reversal, and in both directions its move
                   // ends no earlier than any other block's.
                   if (i == leftBlocks.Count - 1)
                   {
                       StartCoroutine(HTimer.Timing(intavel, () =>
                           {
                               // directionMove alternates between 1 and -1, so each cycle flips
                               // between retracting and extending.
                               Play(-directionMove);
                           }));
                   }
               }));
        }));
    }

    public void Play(int direction = 1)
    {
        directionMove = direction;
        for (int i = leftBlocks.Count - 1; i >= 0; i--)
        {
            PlayerInner(i, direction);
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        StopAllCoroutines();
        for (int i = 0; i < leftBlocks.Count; i++)
        {
            leftBlocks[i].SetActive(true);
            // Blocks are restored to the same offsets CreateBlock used, -(i+1) on the left and i+1
            // on the right.
            leftBlocks[i].transform.localPosition = new Vector3(-(i + 1), 0);
        }
        for (int i = 0; i < rightBlocks.Count; i++)
        {
            rightBlocks[i].SetActive(true);
            rightBlocks[i].transform.localPosition = new Vector3((i + 1), 0);
        }
    }


    public override void OnCreate()
    {
        base.OnCreate();
    }
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        // Existing blocks are cleared first, so a changed count is rebuilt from scratch by
        // CreateBlock at the end.
        ClearBlock();
        MetaValue toggle_speed = values.Find((v) =>
        {
            return v.tag == "toggle_speed";
        });
        MetaValue slider_interval = values.Find((v) =>
        {
            return v.tag == "slider_interval";
        });
        MetaValue toggle_count = values.Find((v) =>
        {
            return v.tag == "toggle_count";
        });
        if (toggle_speed != null)
        {
            sertchSpeed = float.Parse(toggle_speed.value);
        }
        if (slider_interval != null)
        {
            intavel = float.Parse(slider_interval.value);
        }
        if (toggle_count != null)
        {
            count = int.Parse(toggle_count.value);
        }
        CreateBlock();
    }
    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        CreateBlock();
        return true;
    }
    void CreateBlock()
    {
        // The prefab is loaded again on every call.
        stretchObject = AssetManager.Instance.LoadGameObject("stretchBlock", "Effect/stretchBlock");
        for (int i = 0; i < count; i++)
        {
            GameObject g = GameObject.Instantiate(stretchObject);
            g.transform.SetParent(transform);
            g.transform.localPosition = new Vector3(-(i + 1), 0);
            g.GetComponent<SpriteRenderer>().flipX = false;
            // Sorting order -(i+1) draws outer blocks behind inner ones.
            g.GetComponent<SpriteRenderer>().sortingOrder = -(i + 1);
            g.GetComponentInChildren<SceneItemCollider>().SetTriggerEnterEvent(OnBlockTouchPlayer);
            leftBlocks.Add(g);
            Debug.Log(">>>>>" + i);
        }

        for (int i = 0; i < count; i++)
        {
            GameObject g = GameObject.Instantiate(stretchObject);
            g.transform.SetParent(transform);
            g.transform.localPosition = new Vector3((i + 1), 0);
            g.GetComponent<SpriteRenderer>().flipX = true;
            g.GetComponent<SpriteRenderer>().sortingOrder = -(i + 1);
            g.GetComponentInChildren<SceneItemCollider>().SetTriggerEnterEvent(OnBlockTouchPlayer);
            rightBlocks.Add(g);
        }
    }

    void ClearBlock()
    {
        for (int i = 0; i < leftBlocks.Count; i++)
        {
            GameObject.Destroy(leftBlocks[i]);
        }
        for (int i = 0; i < rightBlocks.Count; i++)
        {
            GameObject.Destroy(rightBlocks[i]);
        }
        // Destroy takes effect later in the frame, while the lists are emptied immediately so the
        // next CreateBlock starts from index 0.
        leftBlocks.Clear();
        rightBlocks.Clear();
    }

    void OnBlockTouchPlayer(GameObject g)
    {
        if (g.CompareTag("Player"))
        {
            g.GetComponent<CharacterBase>().PlayerDead();
            // 人物死亡
        }
    }
}
