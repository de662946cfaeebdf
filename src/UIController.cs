using UnityEngine;

public class UIController : MonoBehaviour
{
    public void OpenPanel(string panelName)
    {
        // Opens the named child panel inside whichever single window is currently active.
        HWindowManager.Instance.GetActiveSingleWindow().OpenChildPanel(panelName);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
