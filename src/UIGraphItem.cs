/*
 * A MonoBehaviour holding a name string, with empty Start and Update methods.
 */
using UnityEngine;

public class UIGraphItem : MonoBehaviour
{
    public string name;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
