/*
 * Platform that reacts when the player collides with it. Once the disapearTime timer fires, it
 * hides its collider objects and shows an effect, and it brings them back after spacetime unless
 * spacetime is -1. isDisappearing blocks a second countdown while one is running. HoldOn cancels
 * pending timers and restores the platform.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisappearPlatformItem : SceneItemBase
{
    public SceneItemCollider collider;
    public GameObject[] m_collider;
    public GameObject effect;
    private float disapearTime = 1;
    /// <summary>
    /// Reappear delay; -1 means the platform stays hidden until HoldOn.
    /// </summary>
    private float spacetime = 1;
    private AudioClip audioClip;
    private bool isDisappearing;
    void Start()
    {
        collider.SetCollisonEnterEvent(OnPlayerIN);
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);

    }

    void Update()
    {

    }

    public void OnPlayerIN(GameObject player)
    {
        if (player.CompareTag("Player") && !isDisappearing)
        {
            isDisappearing = true;
            StartCoroutine(HTimer.Timing(disapearTime, () =>
            {

                // The reappearance is scheduled before Hide runs. Display clears isDisappearing so
                // the platform can be triggered again.
                if (spacetime != -1)
                {
                    StartCoroutine(HTimer.Timing(spacetime, () =>
                    {
                        Display();
                    }));
                }
                Hide();
            }));
        }
    }

    public void Hide()
    {
        for (int i = 0; i < m_collider.Length; i++)
        {
            m_collider[i].SetActive(false);
        }
        // The effect is enabled only if it is not already active.
        if (!effect.activeSelf)
        effect.SetActive(true);
       
        AudioManager.Instance.PlayAudioClip(audioClip, mScenePos);
    }

    public void Display()
    {
        isDisappearing = false;
        for (int i = 0; i < m_collider.Length; i++)
        {
            m_collider[i].SetActive(true);
        }
        if (effect.activeSelf)
            effect.SetActive(false);
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);

        MetaValue value = values.Find(v1 => v1.tag == "slider_disapeartime");
        if (value != null)
        {
            disapearTime = float.Parse(value.value);
        }
        MetaValue value_1 = values.Find(v1 => v1.tag == "toggle_spacetime");
        if (value_1 != null)
        {
            spacetime = float.Parse(value_1.value);
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        StopAllCoroutines();
        Display();
    }

    public override void HoldOff()
    {
        base.HoldOff();

    }
}
