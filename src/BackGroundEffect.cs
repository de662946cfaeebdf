/*
 * Keeps one background object active at a time and exposes that object and its matching scale,
 * which CameraController reads every frame; groundScales is indexed in step with backgrounds.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class BackGroundEffect : MonoBehaviour
{
    public static BackGroundEffect instance;

    public int currentIndex;
    public GameObject[] backgrounds;
    public float[] groundScales;


    private void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }
    /// <summary>
    /// 切换地面
    /// </summary>
    /// <param name="index"></param>
    public void ChangeBackground(int index)
    {
        currentIndex = index;
        // An index outside the array deactivates every background, and GetCurrentGround and
        // GetCurrentScale would then index past the end of their arrays.
        for (int i = 0; i < backgrounds.Length; i++)
        {

            if (i == index)
            {

                backgrounds[i].SetActive(true);
            }
            else
            {
                backgrounds[i].SetActive(false);
            }
        }
    }

    public GameObject GetCurrentGround()
    {
        return backgrounds[currentIndex];
    }

    public float GetCurrentScale()
    {
        return groundScales[currentIndex];
    }
}
