/*
 * Holds scene references to the stage lights and a root object for character lights.
 */
using UnityEngine;

[System.Serializable]
public class Stage : MonoBehaviour{
	public Light[] stageLights;
	public GameObject chLightsRootObj;
	
	public virtual void Main(){}
}
