/*
 * Unity component with empty Start and Update methods and no behaviour.
 */
using UnityEngine;

public class BrishTriangleItem : MonoBehaviour
{

    void Start()
    {
        
    }

	void Update()
    {
	}
}
