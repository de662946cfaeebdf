/*
 * A MonoBehaviour with empty Start and Update methods.
 */
using UnityEngine;

public class SingleGraphBlock : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
