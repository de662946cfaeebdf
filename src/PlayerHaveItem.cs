/*
 * Holds a reference to a KeyItem; it has no behaviour of its own.
 */
using UnityEngine;

public class PlayerHaveItem : MonoBehaviour
{
    public KeyItem haveItem;
    void Start()
    {
       
    }

    void Update()
    {
        
    }
}
