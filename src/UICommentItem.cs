/*
 * Shows one comment row; head is parsed as an index into UserInfoManager.avatars, and that name is
 * both the sprite key and the file under Texture/2019/UI/.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICommentItem : MonoBehaviour {

    public Image imagehead;
    public Text textName;
    public Text textComment;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetComment(string head,string name,string comment) {
        imagehead.sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(head)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(head)]);
        textName.text = name;
        textComment.text = comment;
    }
}
