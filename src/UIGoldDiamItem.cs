/*
 * Holds a button, a label and an isGold flag that defaults to true.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGoldDiamItem : MonoBehaviour {

    public Button btn;
    public bool isGold = true;
    public Text text;
}
