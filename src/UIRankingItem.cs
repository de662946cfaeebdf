/*
 * Fills one leaderboard row from a GameUserVo. It highlights the local user's row and shows a cup
 * for the top three or a number for the rest. The caption depends on which board type is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingItem : MonoBehaviour {
    /// <summary>
    /// Indexed by rank index 0 to 2, so it needs at least three sprites.
    /// </summary>
    public Sprite[] cups;
    public Text textRank;
    public Image imgAvatar;
    public Image imgCup;
    public Image imgMask;
    public Text textName;
    public Text textDescript;
    /// <summary>
    /// index is zero-based, and type chooses the caption: 0 for coins, 1 for levels designed, 2 for
    /// play count.
    /// </summary>
    public void SetInfo(int index,int type,GameUserVo gameUser) {
        if (gameUser.id==UserInfoManager.userinfo.id)
        {
            // The mask marks the row belonging to the logged-in user.
            imgMask.gameObject.SetActive(true);
        }
        else
        {
            imgMask.gameObject.SetActive(false);
        }
        if (index<3)
        {
            imgCup.gameObject.SetActive(true);
            imgCup.sprite = cups[index];
            textRank.gameObject.SetActive(false);
        }
        else
        {
            imgCup.gameObject.SetActive(false);
            textRank.gameObject.SetActive(true);
            // Displayed rank is one-based: index 5 shows "6".
            textRank.text = (index + 1).ToString();
        }
        textName.text = gameUser.name;
        // heard is parsed as an index into UserInfoManager.avatars, and int.Parse throws if it is
        // not numeric. The avatar name is both the sprite key and the last part of its load path.
        imgAvatar.sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(gameUser.heard)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(gameUser.heard)]);
        // Any other type value leaves textDescript as it was.
        switch (type)
        {
            case 0:
                textDescript.text = "拥有的金币数：" + gameUser.num;
                break;
            case 1:
                textDescript.text = "设计关卡个数：" + gameUser.num;
                break;
            case 2:
                textDescript.text = "关卡游玩次数：" + gameUser.num;
                break;
        }

    }
}
