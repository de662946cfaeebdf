/*
 * Pulses the sprite's alpha between 0.5 and 1, starting after dealyTime. PlayEffect fades out,
 * then fades in, then calls itself again.
 */
using UnityEngine;

public class ShieldEffect : MonoBehaviour
{

    public float time = 1;
    public float dealyTime = 0.5f;
    private SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Start ()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine(HTimer.Timing(dealyTime, () => {
            PlayEffect();
        }));
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void PlayEffect()
    {
        StartCoroutine(HTimer.InTimingPa(time, t => {
            // Lerping from the current color with t/time reaches the target when t reaches time.
            spriteRenderer.color = Color.Lerp(spriteRenderer.color, new Color(1, 1, 1, 0.5f), t / time);
        }, () => {
            StartCoroutine(HTimer.InTimingPa(time, t2 => {
                spriteRenderer.color = Color.Lerp(spriteRenderer.color, new Color(1, 1, 1, 1f), t2 / time);
            }, () => {
                PlayEffect();
            }));
        }));
    }
}
