/*
 * Displays one mail row: title and date are plain text, and the status flag swaps the sprite
 * between mail_read and mail_unread, showing the status object only when read.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMailItem : MonoBehaviour {
    public Text text_title;
    public Text text_date;
    public Image img_mail;
    public GameObject mailStaus;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Gives the same result as SetMailStatus(true); sprites are loaded by name with an empty path.
    /// </summary>
    public void SetRead() {
        img_mail.sprite = AssetManager.Instance.LoadSprite("mail_read", "");
        mailStaus.SetActive(true);
    }


    public void SetMailTile(string title) {
        text_title.text = title; 
    }

    public void SetMailDate(string date) {
        text_date.text = date;
    }

    public void SetMailStatus(bool status) {
        if (status)
        {
            img_mail.sprite = AssetManager.Instance.LoadSprite("mail_read", "");
            mailStaus.SetActive(true);
        }
        else
        {
            img_mail.sprite = AssetManager.Instance.LoadSprite("mail_unread", "");
            mailStaus.SetActive(false);
        }
    }
}
