/*
 * Measures and shows frames per second, and in the editor can slow frames down on purpose. Update
 * counts frames and recomputes the rate once per updateInterval of real time. While fpslimit is
 * on, each frame also runs an empty loop whose length the V and B keys adjust.
 */
using System;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour {
	public float updateInterval = 1f;
	private double lastInterval;
	private int frames = 0;
	private float fps;
	public bool fpslimit = true;
	
	protected int emptyLoopCount = 70000000;
	
	// Use this for initialization
	public virtual void Start() {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	public virtual void OnGUI() {
		GUI.color = Color.white;
		GUI.Label(new Rect(100, 0, 100, 20), string.Empty + fps.ToString("f2"));
	}
	
	public virtual void Update() {
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) {
			// Elapsed real time may exceed the interval: 58 frames over 1.02 seconds gives about
			// 56.86.
			fps = (float)(frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
		}
		if (Application.isEditor && fpslimit) {
			UpdateEmptyLoopCount();
			LimitFPS();
		}
	}
	
	public virtual void UpdateEmptyLoopCount() {
		if (Input.GetKeyDown(KeyCode.V)) {
			// Keys change the loop length by a fifth: V turns 70,000,000 into 84,000,000, and B
			// turns it into 56,000,000.
			emptyLoopCount += emptyLoopCount / 5;
		}
		if (Input.GetKeyDown(KeyCode.B)) {
			emptyLoopCount -= emptyLoopCount / 5;
		}
	}
	
	public virtual void LimitFPS() {
		for (int i = 0; i < emptyLoopCount; ++i) {
			;
		}
	}
}
