using UnityEngine;
using HEditor;

public class BrishBoxItem : BrishBallItem
{

    void Start()
    {
        
    }

	void Update()
    {
	}
}
