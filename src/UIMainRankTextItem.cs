using UnityEngine;
using UnityEngine.UI;

public class UIMainRankTextItem : MonoBehaviour {
    /// <summary>
    /// texts is only declared here; this class never fills or reads it.
    /// </summary>
    public Text[] texts;

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

    }
}
