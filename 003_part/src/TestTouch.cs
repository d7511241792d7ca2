using UnityEngine;

public class TestTouch : MonoBehaviour
{
	// Use this for initialization
	public void Awake ()
	{
		// Turns on multi-touch for the scene this is placed in.
		Input.multiTouchEnabled = true;
	}
}
