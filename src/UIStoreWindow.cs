using UnityEngine;
using UnityEngine.UI;

public class UIStoreWindow : HWindowBase {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Exposed for the inspector; no listener is attached here.
    /// </summary>
    public Button btn_back;
}
