/*
 * A pickup that reacts when an object tagged Player enters its trigger: it hides itself, lowers
 * the game time offset, plays a sound loaded in Start and plays a UI effect aimed at the skill
 * button.
 */
using UnityEngine;

public class TimeItem : SceneItemBase
{
    public SceneItemCollider siCollider;
    public float reduce = 10;

    private AudioClip audioClip;

    private void Start()
    {
        siCollider.SetTriggerEnterEvent(TouchPlayer);
        audioClip=AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath,"");
    }

    private void Update()
    {
    }

    private void TouchPlayer(GameObject player)
    {
        if (player.CompareTag("Player"))
        {
            gameObject.SetActive(false);
            // Lowers the offset by reduce, or by only gameTime when gameTime is smaller. For
            // example, with gameTime 4 and reduce 10 the offset drops by 4.
            InitGame.Instance.gameTimeOffset = (InitGame.Instance.gameTime - reduce) < 0 ? InitGame.Instance.gameTimeOffset - InitGame.Instance.gameTime : InitGame.Instance.gameTimeOffset - reduce;
            AudioManager.Instance.PlayAudioClip(audioClip);
            UIEffectManager.Instacne.MoveEffect(HWindowManager.Instance.GetWindow<UIControlWindow>().button_skill.GetComponent<RectTransform>());
        }
    }
}
