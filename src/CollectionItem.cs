/*
 * Switches a collection entry between locked and unlocked: locking disables its Button, tints the
 * preview black and shows the lock overlay; unlocking undoes each step.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionItem : MonoBehaviour
{
    public string itenID;
    public Image preview;
    public GameObject hightline;
    public GameObject lockImage;
    public void LockItem()
    {
        GetComponent<Button>().interactable = false;
        preview.color = Color.black;
        lockImage.SetActive(true);
    }

    public void UnlockItem()
    {
        GetComponent<Button>().interactable = true;
        preview.color = Color.white;
        lockImage.SetActive(false);
    }
}
