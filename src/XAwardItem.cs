/*
 * Shows one reward: the count as "X" plus the number, the sprite looked up from the item id, then
 * a refresh of the active window.
 */
using UnityEngine;
using UnityEngine.UI;

public class XAwardItem: MonoBehaviour
{
    public UnityEngine.UI.Image imageAward;
    public UIText uITextAward;

    public void SetInfo(AwardItem awardItem)
    {
        uITextAward.text = "X" + awardItem.number;
        imageAward.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(awardItem.id));
        HWindowManager.Instance.RefirshActiveWindow();
    }
}
