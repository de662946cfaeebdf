/*
 * Runs the level-settings panel of the editor. Each time the panel is enabled, InitSceneInfo fills
 * the name and description fields and four toggle groups from the editor's list of tagged
 * MetaValue entries, and sets the edit status to LevelSet. The OK button runs SetSceneConfig,
 * which checks the name and builds six tagged string values from the fields and toggle indices. It
 * then stores them on the edit mesh, hides the panel, marks setup as done, switches the background
 * and saves the map. Disabling the panel resets the edit status to Default.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILevelSetBar : MonoBehaviour
{

    public EditMesh editMesh;
    public GameObject content;
    public UIToggleRoot selectRoleToggle;
    public UIToggleRoot passCondition1Toggle;
    public UIToggleRoot passCondition2Toggle;
    public InputField levelText;
    public Button button_Ok;
    public InputField levelDescribeText;
    public UIToggleRoot uIToggleRootDifficulty;
    public UIToggleRoot uIToggleRootType;

    void Start()
    {
        button_Ok.onClick.AddListener(SetSceneConfig);
        content.transform.localScale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {

    }


    void SetSceneConfig()
    {

        // Length counts UTF-16 characters: "ab" (2) is rejected, while "abc" (3) through a
        // 15-character name passes on to the StrCheck test.
        if (levelText.text.Length < 3 || levelText.text.Length > 15)
        {
            UITipsWindow.Instance.ShowDialog("关卡名字长度必须为3~15个字符", true);
            return;
        }

        if (!GameUtils.StrCheck(levelText.text))
        {
            UITipsWindow.Instance.ShowDialog("输入内容不合法", true);
            return;
        }

        if (levelText.text == "")
        {
            UITipsWindow.Instance.ShowDialog("你还没有输入关卡名",true);
            return;
        }
        // These tags are the keys InitSceneInfo later looks up, and every value is stored as a
        // string, so a toggle index of 2 becomes "2".
        List<MetaValue> metaValues = new List<MetaValue>();
        MetaValue levelName = new MetaValue("set_LevelName", levelText.text);
        metaValues.Add(levelName);

        MetaValue describe = new MetaValue("set_describe", levelDescribeText.text);
        metaValues.Add(describe);

        MetaValue levelDifficulty = new MetaValue("set_levelDifficulty", uIToggleRootDifficulty.GetSelectIndex() + "");
        metaValues.Add(levelDifficulty);

        MetaValue levelType = new MetaValue("set_levelType", uIToggleRootType.GetSelectIndex() + "");
        metaValues.Add(levelType);

        MetaValue jiangchiSet = new MetaValue("set_jiangchi", passCondition1Toggle.GetSelectIndex() + "");
        metaValues.Add(jiangchiSet);

        MetaValue zhutiSet = new MetaValue("set_zhuti", passCondition2Toggle.GetSelectIndex() + "");
        metaValues.Add(zhutiSet);

        // The settings go through UIEditController's edit mesh, while the save at the end uses
        // this component's own editMesh field.
        UIEditController.Instance.editMesh.SetSetInfo(metaValues);

        gameObject.SetActive(false);

        EditMesh.Instance.isInitSet = true;

        // The background is picked by the same index that was just stored under set_zhuti.
        BackGroundEffect.instance.ChangeBackground(passCondition2Toggle.GetSelectIndex());

        UITipsWindow.Instance.ShowDialog("关卡设置成功", true);

        editMesh.SaveMap();
    }

    void InitSceneInfo()
    {
        // Moves the panel one place later among its siblings, so it draws over the sibling that
        // followed it.
        transform.SetSiblingIndex(transform.GetSiblingIndex()+1);
        List<MetaValue> list = UIEditController.Instance.editMesh.m_setInfo;

        // set_zhuti, set_jiangchi and set_LevelName are read without a null check, so the list
        // must hold them, or Find returns null and reading value throws. The other three tags are
        // optional and fall back to empty text or index 0.
        passCondition2Toggle.SelectToggle(int.Parse(list.Find(v1 => v1.tag == "set_zhuti").value));
        passCondition1Toggle.SelectToggle(int.Parse(list.Find(v1 => v1.tag == "set_jiangchi").value));
        levelText.text = list.Find(v1 => v1.tag == "set_LevelName").value;
        if (list.Find(_ => _.tag == "set_describe") != null) {
            levelDescribeText.text = list.Find(_ => _.tag == "set_describe").value;
        }
        else {
            levelDescribeText.text = "";
        }

        if (list.Find(_ => _.tag == "set_levelDifficulty") != null) {
            uIToggleRootDifficulty.SelectToggle(int.Parse(list.Find(_ => _.tag == "set_levelDifficulty").value));
        }
        else {
            uIToggleRootDifficulty.SelectToggle(0);
        }
        if(list.Find(_ => _.tag == "set_levelType") != null) {
            uIToggleRootType.SelectToggle(int.Parse(list.Find(_ => _.tag == "set_levelType").value));
        }else {
            uIToggleRootType.SelectToggle(0); 
        }
        
    }

    /// <summary>
    /// In OnDisable, activeSelf is already false when the panel hid itself with SetActive(false).
    /// It is still true when the panel went inactive through a parent, and only in that case are
    /// the settings applied and saved here.
    /// </summary>
    private void OnDisable()
    {
        //确定按钮的SetSceneConfig关闭面板时不再保存一次
        if (gameObject.activeSelf)
        {
            SetSceneConfig();
        }
        SceneEditController.status = EditStatus.Default;
        
    }

    /// <summary>
    /// Refills the controls on every show, so they match the current stored settings rather than
    /// any edits left from the last visit.
    /// </summary>
    private void OnEnable()
    {
        InitSceneInfo();
        SceneEditController.status = EditStatus.LevelSet;
    }


}
