/*
 * Declares a panel type that adds nothing beyond UIPanel.
 */
using UnityEngine;

public class UIPanelChangeUserIamge : UIPanel
{
}
