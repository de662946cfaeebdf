/*
 * Unity component with empty Start and Update; atom nodes can hold one in their command property.
 */
using UnityEngine;

public class EventCommand : MonoBehaviour
{
	void Start () {
	
	}
	
	void Update () {
	
	}
}
