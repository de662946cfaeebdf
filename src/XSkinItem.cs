/*
 * A skin button that, when pressed, rewrites one slot of the cabin's skin string and asks the
 * cabin to reload the skin. The string has four comma-separated parts: hat, clothes and accessory
 * paths, followed by the saved Role setting. A value of "-1" is first replaced by a default
 * outfit, so the split always yields at least the three slots used below.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class XSkinItem : MonoBehaviour
{

    public Image imageItem;

    public Button buttonItem;

    protected SkeletonAnimation skeletonAnimation;
    protected Skin mySkin;

    private XSkinTable xSkinTables = new XSkinTable();

    private void Start()
    {
        buttonItem.onClick.AddListener(ButtonItemListener);
    }



    public void SetInfo(SkeletonAnimation skeletonAnimation, XSkinTable xSkinTables)
    {
        // The animation reference is only stored here; the button handler works through
        // XUIPanelUserCabin instead.
        this.skeletonAnimation = skeletonAnimation;
        this.xSkinTables = xSkinTables;
        imageItem.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(xSkinTables.id));
    }

    private void ButtonItemListener()
    {
        if (XUIPanelUserCabin.Instance.playerSkin == "-1")
        {
            XUIPanelUserCabin.Instance.playerSkin = "hat/bucket-hat-orange,clothes/raincoat-orange,accessories/necklet-and-bell," + ChartManager.Instance.GetSetingValue("Role");
        }
        string[] parts = XUIPanelUserCabin.Instance.playerSkin.Split(',');
        // Type 1, 2 or 3 replaces part 0, 1 or 2 with this skin's path, keeps the other two, and
        // re-appends the current Role setting. For example, type 2 with path p turns "a,b,c,1"
        // into "a,p,c,1". Other types change nothing and skip the reload.
        switch (xSkinTables.type)
        {
            case 1:
                XUIPanelUserCabin.Instance.playerSkin = xSkinTables.path + "," + parts[1] + "," + parts[2] + "," + ChartManager.Instance.GetSetingValue("Role");
                XUIPanelUserCabin.Instance.ReloadingSkin();
                break;
            case 2:
                XUIPanelUserCabin.Instance.playerSkin = parts[0] + "," + xSkinTables.path + "," + parts[2] + "," + ChartManager.Instance.GetSetingValue("Role");
                XUIPanelUserCabin.Instance.ReloadingSkin();
                break;
            case 3:
                XUIPanelUserCabin.Instance.playerSkin = parts[0] + "," + parts[1] + "," + xSkinTables.path + "," + ChartManager.Instance.GetSetingValue("Role");
                XUIPanelUserCabin.Instance.ReloadingSkin();
                break;
        }
    }
}
