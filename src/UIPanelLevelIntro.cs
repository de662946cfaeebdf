/*
 * Fills the intro panel shown before a level. SetIntro shows the panel and sets the name and
 * author. It builds two numbered condition lines by looking up the current scene's set_Condition1
 * and set_Condition2 values in ChartManager's Condition1 and Condition2 maps. The start button
 * starts the game through InitGame and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelLevelIntro : MonoBehaviour {

    public Button btn_start;
    public Image img_head;
    public Text txt_levelName;
    public Text txt_levelauthor;
    public Text txt_PassCondition;
    public Text txt_PassCondition_GameView;
    private void Start()
    {
        btn_start.onClick.AddListener(() =>
         {
             InitGame.Instance.StartGame();
             gameObject.SetActive(false);
         });
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetIntro(string levelName, string author) {
        gameObject.SetActive(true);
        // Both tags must be present in setInfo, and their values must be keys in the maps, or the
        // lookups throw.
        string con1 = GameCenter.Instance.mEditSceneInfo.setInfo.Find(v1 => v1.tag == "set_Condition1").value;
        string con2 = GameCenter.Instance.mEditSceneInfo.setInfo.Find(v1 => v1.tag == "set_Condition2").value;
        txt_levelName.text = levelName;
        txt_levelauthor.text = author;
        txt_PassCondition.text = "  1."+ChartManager.Condition1[con1]+"\n  2."+ChartManager.Condition2[con2];

    }


}
