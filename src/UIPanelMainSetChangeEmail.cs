/*
 * Holds Inspector references for an email change panel and adds no behavior to UIPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainSetChangeEmail : UIPanel
{
    public InputField input_verify;
    public Button btn_changeEmail;
    public Button btn_submit;
    public Button btn_getVerify;
    public Text text_currentEmail;
    public GameObject contentRoot;
}
