/*
 * Holds a position on the ground plane, taking a Vector3's x and z as x and y.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharacterPos {
	public float x, y;

	public CharacterPos() {
		x = 0; y = 0;
	}

	public CharacterPos(Vector2 p) {
		x = p.x; y = p.y;
	}

	public CharacterPos(Vector3 p) {
		x = p.x; y = p.z;
	}

	public CharacterPos(CharacterPos p) {
		x = p.x; y = p.y;
	}

	public virtual void V3ToCP(Vector3 p) { // x, y
		x = p.x;
		y = p.z;
	}

	// move by x, 0, y
	public virtual Vector3 MoveAsOffset(Vector3 p) {
		// Only x and z are shifted; the height is taken from p unchanged.
		return new Vector3(p.x + x, p.y, p.z + y);
	}

	public virtual void Sub(CharacterPos p) {
		x -= p.x;
		y -= p.y;
	}

	public virtual Vector3 ToVector3 () {
		return new Vector3(x, 0, y);
	}
	
	public virtual  float  DistanceS ( CharacterPos p ){
		// This is plain Euclidean distance, for example (0,0) to (3,4) gives 5.
		return Mathf.Sqrt(((p.x - x) * (p.x - x)) + ((p.y - y) * (p.y - y)));
	}
	
	
	public static CharacterPos ToCp(Vector3 p) {
		CharacterPos cp = new CharacterPos();
		cp.V3ToCP(p);
		return cp;
	}
	
	public override  string  ToString (){
		return "( " + x + ", " + y + " )";
	}
	
	public virtual  void  Main (){}
}
