/*
 * Controls the look of one role entry in a selection list. SetSprite puts the sprite on both the
 * background override and the checkmark. DeadColor greys the background, and WinColor shows the
 * hat and resets the checkmark scale. LockColor and UnLockColor show or hide the lock overlay and
 * set the HUIToggle's interactability, which needs an HUIToggle on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectPlayerItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public Image backGround;
    public Image checkMark;
    public GameObject kinghat;
    public Material gray;
    public GameObject LockBg;

    public void SetImage(RoleInfo info) {
        
    }

    public void SetSprite(Sprite sprite)
    {
        backGround.overrideSprite = sprite;
        checkMark.sprite = sprite;
       
    }

    public void DeadColor() {
        backGround.material = gray;
        LockBg.SetActive(false);
    }

    public void WinColor() {
        kinghat.SetActive(true);
        checkMark.transform.localScale = Vector3.one;
        
        LockBg.SetActive(false);
    }

    public void LockColor() {
        LockBg.SetActive(true);
        GetComponent<HUIToggle>().interactable = false;
        
    }

    public void UnLockColor()
    {
        LockBg.SetActive(false);
        GetComponent<HUIToggle>().interactable = true;

    }


}
