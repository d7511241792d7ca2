/*
 * Models a line on the ground (XZ) plane through startPos, stored as a yaw angle from +X. Init
 * derives that yaw with a from-to rotation and then rotates a scene object named "NT" around the
 * origin to get normal, which holds the unit direction along the line, not a perpendicular.
 * IsPointOnLine, GetProjectPoint and DebugDraw all rely on that pair, so Init must run before any
 * of them is used.
 */
using System;
using UnityEngine;


	[Serializable]
	public class BattleLine
	{
		public float angle;
		public Vector2 startPos;
		public Vector3 normal;

		protected Transform normalTrans;
		
		public virtual void UpdateBattleLine(Vector3 p1, Vector3 p2)
		{
			Vector2 pp1 = new Vector2(p1.x,p1.z);
			Vector2 pp2 = new Vector2(p2.x,p2.z);
			Init(pp1,pp2);
		}
		
		public virtual void UpdateBattleLine(Vector2 p1, Vector2 p2)
		{
			Init(p1,p2);
		}

		/* First time init, we need to determine the start pos and the angle */
		public virtual void Init(Vector2 p1, Vector2 p2)
		{
			startPos = p1;
			// For coincident points, angle keeps its earlier value, and normal below is still
			// rebuilt from it.
			if ( p1.x == p2.x && p1.y == p2.y )
			{
				Debug.LogError("Can't make a battleline with one point!");
			}
			else
			{
				Vector3 dir = new Vector3(p2.x-p1.x,0,p2.y-p1.y);
				Vector3 original = new Vector3(1,0,0);

				Quaternion rot = new Quaternion();

				rot.SetFromToRotation(original,dir);
				this.angle = rot.eulerAngles.y;
			}
			
			if ( !normalTrans )
			{
				GameObject obj = GameObject.Find("NT");
				if (!obj)	obj = new GameObject("NT");
				normalTrans = obj.transform;
			}
			// Position and yaw are reset before rotating, so the result never builds on the
			// previous call's rotation.
			normalTrans.position = new Vector3(1,0,0);
			Vector3 euler = normalTrans.eulerAngles;
			euler.y = 0;
			normalTrans.eulerAngles = euler;
			normalTrans.RotateAround(Vector3.zero,Vector3.up,angle);
			this.normal = normalTrans.position;
		}
		
		public override string ToString()
		{
			return ("BattleLine( Start = "+this.startPos+" Angle = "+this.angle ) +" ) ";
		}
		
		public virtual bool IsPointOnLine(Vector3 p)
		{
			Vector2 pv = new Vector2(p.x,p.z);
			return IsPointOnLine(pv);
		}

		public virtual bool IsPointOnLine(Vector2 p)
		{
			Vector3 dir = new Vector3(p.x-startPos.x,0,p.y-startPos.y);
			Vector3 original = new Vector3(1,0,0);

			Quaternion rot = new Quaternion();

			rot.SetFromToRotation(original,dir);

			// The yaw may differ from angle by rounding, or by half a turn for a point behind the
			// start point.
			float delta = Mathf.Abs(rot.eulerAngles.y - this.angle) % 180;
			// For example, with angle 90, a point behind the start has yaw 270, and 180 % 180
			// gives 0, so the point counts as on the line.
			return delta < 0.01f || delta > 179.99f;
		}
		
		public virtual BattleLine Reverse()
		{
			BattleLine battleLine = new BattleLine();

			// normalTrans is not copied, so the copy shares "NT" only if it is later given a new
			// line through Init.
			battleLine.angle = (angle+180) % 360;
			battleLine.startPos = startPos;
			battleLine.normal = -normal;
			
			return battleLine;
		}
		
		public virtual Vector3 GetProjectPoint(Vector3 p)
		{
			Vector3 point = new Vector3(startPos.x,0,startPos.y);
			Vector3 point2 = point + normal*100;
			Vector3 point3 = new Vector3();
			point3.y = p.y;
			
			// Rounding in the rotated normal leaves a tiny component where an axis line has none, so
			// near zero counts as zero.
			if ( Mathf.Abs(point2.x-point.x) < 0.01f )		// x co-line
			{
				point3.x = point.x;
				point3.z = p.z;
			}
			else if ( Mathf.Abs(point2.z-point.z) < 0.01f )	// z co-line
			{
				point3.x = p.x;
				point3.z = point.z;
			}
			else
			{
				// Projects p onto z = a·x + b. For a line through the origin at 45° (a = 1, b =
				// 0), p = (2, 0) gives tmp = 2, x = 2/2 = 1 and z = 1, and p's height is kept.
				float a = (point2.z-point.z)/(point2.x-point.x);
				float b	= point.z - a*point.x;
				float tmp = p.z + p.x/a;
				point3.x = a * (tmp-b) / (a*a+1);
				point3.z = a * point3.x + b;
			}
			
			return point3;
		}

		public virtual void DebugDraw()
		{
			Vector3 point = new Vector3(startPos.x,0,startPos.y);
			Vector3 point2 = point + normal*100;
			point -= normal*100;
			Debug.DrawLine(point,point2,Color.red);
		}
 
	}
