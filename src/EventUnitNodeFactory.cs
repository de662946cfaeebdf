/*
 * Unity component with empty Start and Update methods.
 */
using UnityEngine;

public class EventUnitNodeFactory : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
