/*
 * Exposes one button field to the Inspector and has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class XLevelParticulars: MonoBehaviour
{
    public UnityEngine.UI.Button buttonLevelBG;

}
