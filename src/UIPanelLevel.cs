/*
 * Declares an empty UIPanel subclass whose behavior comes entirely from UIPanel.
 */
using UnityEngine;

public class UIPanelLevel: UIPanel
{
}
