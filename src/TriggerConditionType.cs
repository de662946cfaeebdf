/*
 * Unity component whose Start and Update methods are empty.
 */
using UnityEngine;

public class TriggerConditionType : MonoBehaviour
{
	void Start () {
	
	}
	
	void Update () {
	
	}
}
