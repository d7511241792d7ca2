/*
 * Every frame, walks this object's transform hierarchy depth-first and draws a green line of
 * length 5 along each vertex normal of every mesh found. It then logs how many lines were drawn.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowNormals : MonoBehaviour {
	protected int normalCount = 0;
	public virtual void Update() {
		// Reset each frame so the logged count covers only this pass.
		normalCount = 0;
		DrawAllNormals(transform);
		Debug.Log("normalCount:" + normalCount);
	}
	
	public virtual void DrawAllNormals(Transform tran) {
		DrawNormal(tran);
		for (int i = 0; i < tran.childCount; ++i) {
			Transform child = tran.GetChild(i);
			DrawAllNormals(child);
		}
	}
	
	public virtual void DrawNormal(Transform tran) {
		MeshFilter meshfilter = (MeshFilter)tran.gameObject.GetComponent(typeof(MeshFilter));
		if (meshfilter && meshfilter.mesh) {
			DrawNormal(meshfilter.mesh);
		}
	}
	
	public virtual void DrawNormal(Mesh mesh) {
		for (int i = 0 ;i < mesh.vertices.Length; ++i) {
			Debug.DrawLine(mesh.vertices[i], mesh.vertices[i] + mesh.normals[i] * 5, Color.green);
			normalCount++;
		}
	}
}
