/*
 * Declares an empty MonoBehaviour and a serializable holder of four floats with no logic.
 */
using UnityEngine;

[System.Serializable]
public class AIProbabilityData : MonoBehaviour 
{
	
}

[System.Serializable]
public class ActionPatternParam
{
	public float distance;
	public float opHPPercentage;
	public float myHPPercentage;
	public float leftTime;
}
