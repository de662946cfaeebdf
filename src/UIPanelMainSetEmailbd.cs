/*
 * Holds email and verify inputs and two buttons, adding no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainSetEmailbd : UIPanel
{
    public InputField input_email;
    public InputField input_verify;
    public Button btn_submit;
    public Button btn_getVerify;
}
