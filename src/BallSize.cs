/*
 * Adds no behaviour: Start and Update are both empty.
 */
using UnityEngine;

public class BallSize : MonoBehaviour
{

  
    void Start()
    {

    }

    void Update()
    {
     
    }
}
