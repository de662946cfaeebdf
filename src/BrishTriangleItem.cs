using UnityEngine;
using HEditor;

public class BrishTriangleItem : MonoBehaviour
{

    void Start()
    {
        
    }

	void Update()
    {
	}
}
