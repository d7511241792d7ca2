/*
 * Spawns a sphere primitive on layer 10, named as given, at a transform's position and rotation,
 * and logs where it went.
 */
using System;
using UnityEngine;

[Serializable]
public class DebugTool : MonoBehaviour {
	static public void CreateMark(Transform tran, string name) {
		GameObject go;
		go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		go.layer = 10;
		go.name = name;
		go.transform.position = tran.position;
		go.transform.rotation = tran.rotation;
 		Debug.Log("CreateMark " + name + " at " + tran.position);       
	}
}
