/*
 * Draws debug lines every LateUpdate for two players: their focus points, positions and forward
 * directions, and a long red line through the battlefield centre. All lines are flattened to the
 * ground plane. Init must run first, once GameManager can supply both players; until then
 * LateUpdate returns at once.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveDebug : MonoBehaviour {
	protected Character p1;
	protected Character p2;
	protected bool inited = false;
	public virtual void Init() {
		p1 = GameManager.Instance().GetPlayer(PlayerID.PID_P1);
		p2 = GameManager.Instance().GetPlayer(PlayerID.PID_P2);
		
		inited = true;
	}
	
	public virtual void OnGUI() {
		;
	}
	
	public virtual void LateUpdate() {
		if (!inited) {
			return;
		}
		Draw2VLine(p1.forcusPoint.position, p1.transform.position, Color.green);
		Draw2VLine(p1.transform.position, p1.transform.position + p1.transform.forward * 5, Color.green);
		Draw2VLine(p2.forcusPoint.position, p2.transform.position, Color.red);
		Draw2VLine(p2.transform.position, p2.transform.position + p2.transform.forward * 5, Color.red);
		Draw2VLine(p1.forcusPoint.position, p2.forcusPoint.position, Color.yellow);
		Draw2VLine(p2.transform.position, p2.transform.position + p2.transform.forward * 5, Color.green);
		Draw2VLine(p2.forcusPoint.position, p1.forcusPoint.position, Color.green);
		Vector3 pos1 = GameManager.Instance().GetBattleFieldCenterPos();
		Vector3 pos2 = GameManager.Instance().GetBattleFieldCenterPos();
		// Both ends keep the centre's z, so this line runs along x from -1000 to 1000.
		pos1.x = -1000;
		pos2.x = 1000;
		Draw2VLine(pos1, pos2, Color.red);
	}
	
	public virtual void Draw2VLine(Vector3 _p1, Vector3 _p2, Color c) {
		// Zeroing y puts both ends on the y=0 plane, so height differences don't show.
		_p1.y = 0;
		_p2.y = 0;
		Debug.DrawLine(_p1, _p2, c);
	}
}
