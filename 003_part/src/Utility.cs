/*
 * Static helpers for transforms, strings and GUI styles. They sum local positions up to the root,
 * search for substrings by comparing every window of the right length, and collect components
 * across a hierarchy.
 */
using System;
using UnityEngine;

using Array = UnityScript.Lang.Array;

[Serializable]
public class Utility : MonoBehaviour {
	static public Vector3 GetLocalPosOfRoot(Transform tran) {
		Vector3 pos = tran.localPosition;
		Transform p = tran;
		// Adds only local positions, with no parent rotation or scale: a child at (1,0,0) under a
		// root at (0,2,0) gives (1,2,0).
		for (p = tran; p.parent; p = p.parent) {
			pos += p.parent.localPosition;
		}
		return pos;
	}
	
	static public bool StringContains(string str, string substr) {
		if (substr.Length > str.Length) {
			return false;
		} else {
			for (int i = 0; i <(str.Length - substr.Length + 1); ++i) {
				string sub = str.Substring(i, substr.Length);
				if (sub == substr) {
					return true;
				}
			}
			return false;
		}
	}
	
	static public void SetButtonTex(GUIStyle style, Texture tex0, Texture tex1) {
		style.normal.background = (Texture2D) tex0;
		style.active.background = (Texture2D) tex1;
	}
	
	static public int FindSubStr(string str0, string str1) {
		return FindSubStr(str0, str1, 0);
	} 
	
	static public int FindSubStr(string str0, string str1, int from) {
		if (from >= str0.Length || from > (str0.Length - str1.Length)) {
			return -1;
		}
		for (int i = from; i <= (str0.Length - str1.Length); ++i) {
			string sub = str0.Substring(i, str1.Length);
			if (sub == str1) {
				return i;
			}
		}
		return -1;
	}
	
	static public int FindLastSubStr(string str0, string str1) {
		int index = 0;
		int last = -1;
		index = FindSubStr(str0, str1, index);
		// Restarting one past each hit counts overlapping matches: "aa" in "aaa" is found at 0 and
		// then at 1, so 1 is returned.
		while (index != -1) {
			last = index;
			index = FindSubStr(str0, str1, index + 1);
		}
		return last;
	}
	
	static public Array FindComponentInChildred(Transform trans, Type type) {
		Array list = new Array();
		for (int i = 0; i < trans.childCount; ++i) {
			Transform child = trans.GetChild(i);
			// Children's results come first and this transform's own component is appended last,
			// so the list ends with the starting transform's component.
			list = list.Concat(FindComponentInChildred(child, type));
		}	
		if (trans.GetComponent(type)) {
			list.Add(trans.GetComponent(type));
		}
		return list;
	}
}
