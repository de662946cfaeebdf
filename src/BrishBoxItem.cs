/*
 * BrishBallItem variant that adds only empty Start and Update methods.
 */
using UnityEngine;

public class BrishBoxItem : BrishBallItem
{

    void Start()
    {
        
    }

	void Update()
    {
	}
}
