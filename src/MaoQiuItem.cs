/*
 * Spawns a ring of lethal balls under root and spins root while isHold is false, so the ring
 * orbits and any player a ball hits dies. UpdateParameter rebuilds the ring from the edited
 * direction, speed and count, and OnDragCreate builds it for a freshly placed item. ClearMQ must
 * run before CreateMq so that gameObjects and originPos stay index-aligned. Update also pulls the
 * balls in toward radius 0.5 and back out to their spawn points.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaoQiuItem : SceneItemBase
{
    public int direction = -1;
    public float speed = 10;
    public int mqCount = 3;
    /// <summary>
    /// Spawned balls and their starting local positions; entry i of originPos belongs to entry i of
    /// gameObjects.
    /// </summary>
    List<GameObject> gameObjects = new List<GameObject>();
    List<Vector3> originPos = new List<Vector3>();
    private GameObject ball;
    public GameObject Center;
    public Transform root;
    protected override void Init()
    {
        base.Init();
       ball= AssetManager.Instance.LoadGameObject("Maoqiu", "Maoqiu");
    }
    public override void HoldOff()
    {
        base.HoldOff();
        Center.SetActive(false);
    }
    public override void HoldOn()
    {
        base.HoldOn();
        Center.SetActive(true);
    }
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        ClearMQ();
        MetaValue metaValue = values.Find(v1 => v1.tag == "toggle_direction");
        if (metaValue != null)
        {
            direction = int.Parse(metaValue.value);
        }
        MetaValue metaValue1 = values.Find(v1 => v1.tag == "toggle_speed");
        if (metaValue1 != null)
        {
            // The edited value is scaled to degrees per second, so "2" gives 20.
            speed = float.Parse(metaValue1.value) * 10;
        }
        MetaValue metaValue2 = values.Find(v1 => v1.tag == "toggle_count");
        if (metaValue2 != null)
        {
            mqCount = int.Parse(metaValue2.value);
        }
        CreateMq();
    }
    private bool isNextToCore = false;
    private void Update()
    {
        if (!isHold)
        {
            // Spins the whole ring; each ball then turns the opposite way in world space, which
            // cancels the spin it inherits from root while root's axis matches world z.
            root.Rotate(-direction* Vector3.back, speed * Time.deltaTime);
            for (int i = 0; i < gameObjects.Count; i++)
            {
                gameObjects[i].transform.Rotate(direction * Vector3.back * speed * Time.deltaTime, Space.World);
                // One flag is shared by all balls. Once any ball is within 0.6 of root's origin,
                // that ball and every later one take the return branch. This lasts until some ball
                // gets within 0.1 of its spawn point.
                if (Vector3.Distance(gameObjects[i].transform.localPosition, Vector3.zero) > 0.6f && !isNextToCore)
                {
                    gameObjects[i].transform.localPosition = Vector3.Lerp(gameObjects[i].transform.localPosition,
                        (gameObjects[i].transform.localPosition - Vector3.zero).normalized * 0.5f, Time.deltaTime * 1.2f);
                }
                else
                {
                    isNextToCore = true;
                }

                if (isNextToCore)
                {
                    if (Vector3.Distance(gameObjects[i].transform.localPosition, originPos[i]) > 0.1f)
                    {
                        gameObjects[i].transform.localPosition = Vector3.Lerp(gameObjects[i].transform.localPosition, originPos[i],
                            Time.deltaTime * 1.2f);
                    }
                    else
                    {
                        isNextToCore = false;
                    }
                }
            }
        }
    }

    public void ClearMQ()
    {
        if (gameObjects.Count <= 0)
        {
            return;
        }

        // Destroys mqCount entries, so it relies on mqCount still being the count used by the last
        // CreateMq; UpdateParameter calls it before reading the new count.
        for (int i = 0; i < mqCount; i++)
        {
            Destroy(gameObjects[i]);
        }

        originPos.Clear();
        gameObjects.Clear();
    }

    public void CreateMq()
    {
      ball= AssetManager.Instance.LoadGameObject("Maoqiu", "Maoqiu");
        for (int i = 0; i < mqCount; i++)
        {
            GameObject go = Instantiate(ball);
            go.transform.SetParent(root);
            // Each ball starts 2 units left of root's origin and is then swung around to its slot.
            go.transform.localPosition = Vector3.left * 2;
            go.transform.localRotation = Quaternion.identity;
            // Integer division spaces the balls: with mqCount 3 the angles are 120, 240 and 360;
            // with 7 they are 51, 102 up to 357. A count of 0 skips the loop, so no division by
            // zero happens.
            go.transform.RotateAround(transform.localPosition, Vector3.back, 360 / mqCount * (i + 1));
            go.GetComponent<SceneItemCollider>()
                .SetCollisonEnterEvent(g =>
                {
                    if (g.CompareTag("Player"))
                    {
                        g.GetComponent<CharacterBase>().PlayerDead();
                    }
                });
            originPos.Add(go.transform.localPosition);
            gameObjects.Add(go);
        }
    }
    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        CreateMq();
        return true;
    }
}
