/*
 * Holds two integers, speed and ammo, both starting at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class MyPlayer : MonoBehaviour {
	public int speed=0;
	public int ammo=0;
}
