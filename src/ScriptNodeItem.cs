/*
 * A list row button with alternating background colors and a separate color for the selected row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptNodeItem: MonoBehaviour 
{
    public Color darkColor;
    public Color lightColor;
    public Color selectColor;
    public int index;
    public Button button;
    public Text textDescript;
    public bool isSelect = false;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetColor(){
        // Even indexes use darkColor and odd ones use lightColor, so index 2 is dark and index 3
        // is light.
        button.GetComponent<Image>().color = index % 2 == 0? darkColor :lightColor;
    }
    public void SelectColor(){
        button.GetComponent<Image>().color = selectColor;
    }

    
}
