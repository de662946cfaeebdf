/*
 * Test behaviour that makes list items selectable: a clicked item takes the select color, and the
 * previously selected item gets its normal color back. The file also declares BELVORIXPanel, a
 * UIPanel subclass with no members.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class UITest : MonoBehaviour,IDisposable
{
    private int codeLines = 0;
    public UIListView uIListview;
    private ScriptNodeItem currentSelectButtons;
    private int i = 0;
    

    void Start()
    {
        
    }
    public void SetButtonEvent(ScriptNodeItem item){
        item.button.onClick.AddListener(()=>{
            // Items whose index exceeds codeLines ignore clicks; codeLines stays 0 here, so only
            // items with index 0 or below respond.
            if(codeLines < item.index){
                return;
            }
            if(currentSelectButtons!=null){ 
                currentSelectButtons.SetColor();
            }
            item.SelectColor();
            currentSelectButtons = item;
        });
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Counts i from 0 down to -999, logging tag plus i and sleeping one second each time, so it
    /// blocks its thread for about 1000 seconds.
    /// </summary>
    private void Clac(object tag){
        for(int i = 0 ; i > -1000;i--){
            Debug.Log(tag.ToString()+i);
            Thread.Sleep(1000);
        }
    }

    void OnDestroy()
    {
    }

    public void Dispose()
    {
    }
}

class BELVORIXPanel : UIPanel
{
    
}
