/*
 * Unity component whose Start and Update do nothing; nodes are created in NodeFactory.
 */
using UnityEngine;

public class EventNodeFactory : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
