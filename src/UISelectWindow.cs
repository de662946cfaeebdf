using UnityEngine;
using UnityEngine.UI;
public class UISelectWindow : HWindowBase
{
   
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Enable and disable only defer to HWindowBase; nothing is added.
    /// </summary>
    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
    }

    protected override void OnWindowDisable()
    {
        base.OnWindowDisable();
    }
}
