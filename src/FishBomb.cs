/*
 * Drives a fish's skeleton animation from two colliders. A player landing on it while falling
 * plays "fish_hit", and anything else that enters the bomb collider sends it back to "fish_idle"
 * after 0.5 s. When the player leaves the trigger, the player is unparented and "fish_appear"
 * plays from frame 10, followed by idle 0.5 s later. PlayBomb plays "fish_boom".
 */
using UnityEngine;

public class FishBomb : MonoBehaviour
{
    public SceneItemCollider itemCollider;
    public HSkeletonAnimation skeletonAnimation;
    public SceneItemCollider itemBombCollider;

    private void Start()
    {
        itemCollider.SetCollisonEnterEvent((GameObject g) =>
        {
            // Only a downward velocity counts as landing, and the player must have a Rigidbody2D.
            if (g.CompareTag("Player")&&g.GetComponent<Rigidbody2D>().velocity.y<0)
            {
                skeletonAnimation.GotoAndPlayByFrame("fish_hit", 0, 0);
                
            }


        });
        itemBombCollider.SetCollisonEnterEvent((GameObject g) =>
        {
            if (g.CompareTag("Player")&&g.GetComponent<Rigidbody2D>().velocity.y < 0)
            {
                return;
            }
             
                
            Debug.Log("play --- fish idle");


            StartCoroutine(HTimer.Timing(0.5f, () =>
            {

                skeletonAnimation.GotoAndPlayByFrame("fish_idle", 0, 0);
            }));


        });



            itemCollider.SetTriggerExitEvent((GameObject g) =>
        {
            if (g.CompareTag("Player"))
            {
                g.transform.SetParent(null);
                skeletonAnimation.GotoAndPlayByFrame("fish_appear", 0, 10);

                StartCoroutine(HTimer.Timing(0.5f, () =>
                {

                    skeletonAnimation.GotoAndPlayByFrame("fish_idle", 0, 0);
                }));

            }

        });
    }

    public void PlayBomb()
    {
        skeletonAnimation.GotoAndPlayByFrame("fish_boom", 1, 0);
    }

    void Update()
    {

    }
}
