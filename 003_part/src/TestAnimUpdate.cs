/*
 * Restarts this object's animation each time the MF clip's length elapses, then moves the object
 * to the root transform's position plus a fixed offset.
 */
using UnityEngine;

public class TestAnimUpdate : MonoBehaviour
{
	public Transform rootTrans;
	protected Vector3 offset;
	
	public void Awake()
	{
		offset = new Vector3(0.4f, -11.7f, -2.7f);	
	}
	
	public void Start()
	{
		InvokeRepeating("UpdatePos", animation["MF"].length, animation["MF"].length);
	}
	
	public void UpdatePos()
	{
		Debug.Log("UpdatePos");
		animation.Stop();
		animation.Play();
		transform.position = rootTrans.position + offset;
		
	}
}
