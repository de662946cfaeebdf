/*
 * Plays the skeleton's idle animation from frame 0 when the object starts; delayTime is not read
 * here.
 */
using UnityEngine;

public class PlantAnimatiom : MonoBehaviour
{
    public HSkeletonAnimation skeletonAnimation;
    public float delayTime=0.7f;

    private void Start()
    {
        skeletonAnimation.GotoAndPlayByFrame("idle", 0);
    }

    private void Update()
    {
    }
}
