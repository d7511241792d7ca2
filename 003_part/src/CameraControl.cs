/*
 * Frames a two-character fight with a camera that orbits a focus point. Init caches both players
 * and their focus transforms and places the camera through NormalShow, so it must run before
 * UpdateCamera, which reads ch1 and ch2. Each UpdateCamera call samples the W/S keys, runs the
 * branch for cameraState (distance tracking, intro orbit, yaw snap or end-of-round orbit), then
 * applies the player's turn. The branches share cameraForcusPos, cameraDisWithForcus and the zoom
 * start and end states, and every orbit pivots on cameraForcusPos, so whichever step last wrote it
 * decides the pivot.
 */
using UnityEngine;

[System.Serializable]
public class CameraControl : MonoBehaviour {
	protected Transform battleFieldForcus;
	protected Transform character1Forcus;
	protected Transform character2Forcus;
		
	protected Vector3 cameraForcusPos= Vector3.zero;
	protected float cameraDisWithForcus;
	public	float proportion;
	/// <summary>
	/// Spare transform, created in Awake, that PositionCameraAtStandardPos uses only to rotate a
	/// direction vector.
	/// </summary>
	protected Transform helper;
	protected Character ch1, ch2;
	
	protected static float cameraEndShowDis = 6f;
	protected CameraDisState curCameraDis= CameraDisState.Near;
	public static CameraControl instance;
	protected static float cameraCenterHeightLow = 11;
	protected static float cameraCenterHeight = 12;
	protected float cameraInitY;
	protected static float overlookingAngle = 8f;
	protected float angleWithBL;
	/// <summary>
	/// Camera distances indexed by casting a CameraDisState to int; GetCameraTargetDis and
	/// IsNeedZoom treat the entries as ascending band limits.
	/// </summary>
	protected static float[] cameraDis = {23, 27, 32, 42};
	
	protected CameraState cameraState= CameraState.CS_Normal;
	protected Vector3 cameraTargetPos;
	protected float introRotateAngle = 360;
	protected static float initRotateCameraDisWithForcus = 15;
	protected static float rotateSpeed = 90;
	/// <summary>
	/// Seconds into the current zoom blend: -1 while idle, set to 0 by StartZoom, and the blend
	/// ends once it reaches 1.
	/// </summary>
	protected float zoomTime = -1;
	/// <summary>
	/// Zoom counts as idle whenever start equals end; StopZoom restores this, and
	/// UpdateCameraDisState starts a new zoom only in that case.
	/// </summary>
	protected CameraDisState zoomStartState = CameraDisState.Near;
	protected CameraDisState zoomEndState= CameraDisState.Near;
	protected float camRotateSpeed = 50;
	protected bool needRotate;
	protected bool rotateClockwise;
	
	protected static float maxEndRotateAngle = 70f;
	protected float endAngle = 0;
	/// <summary>
	/// When true the end orbit stops after endAngle degrees; when false UpdateEndRotate orbits
	/// without limit.
	/// </summary>
	protected bool specialRotateForSurvival= false;
	protected bool useExhausted = false;
	
	protected int playerRotateCamera = 0;	// whether rotate actually, -1 : clockwise, 0 : no rotate, 1 : counterclock
	protected float myRotateSpeed = 60;		// how player's rotate speed .

	public virtual void Awake(){
		// A later Awake on another CameraControl replaces this static handle.
		instance = this;
		helper = new GameObject("Helper").transform;
	}
	
	// Use this for initialization
	public virtual void Init () {
		character1Forcus = GameManager.instance.GetPlayer(PlayerID.PID_P1).forcusPoint;
		character2Forcus = GameManager.instance.GetPlayer(PlayerID.PID_P2).forcusPoint;
		
		// Focus height is the battlefield centre plus a fixed offset, so in the tracking branches
		// the fighters' vertical movement never moves the camera.
		cameraInitY = GameManager.Instance().GetBattleFieldCenterPos().y + cameraCenterHeight;
		// NormalShow needs only the focus transforms set above; ch1 and ch2 are assigned
		// afterwards and are first read by UpdateCamera.
		NormalShow();
		StopZoom();
		
		ch1 = GameManager.instance.GetPlayer(PlayerID.PID_P1);
		ch2 = GameManager.instance.GetPlayer(PlayerID.PID_P2);
		useExhausted = false;
		UseNormalCamera();
	}

		
	public virtual void PositionCameraAtStandardPos(){
		cameraForcusPos = (character1Forcus.position + character2Forcus.position) / 2;
		cameraForcusPos.y = cameraInitY;
		cameraDisWithForcus = cameraDis[(int)CameraDisState.Near];
		// Horizontal P1-to-P2 direction, turned -90 degrees about up by parking it on helper at
		// the origin; e.g. (1,0,0) becomes (0,0,1), so the camera backs off along -z and sees both
		// fighters side-on with P1 on the left.
		Vector3 direction = character2Forcus.position - character1Forcus.position;
		direction.y = 0;
		direction = direction.normalized;
		helper.position = direction;
		helper.RotateAround(Vector3.zero, Vector3.up, -90);
		transform.position = cameraForcusPos - helper.position * cameraDisWithForcus;
		// Only the yaw of the turn toward the focus is applied, which keeps the pitch NormalShow
		// set.
		Quaternion q = Quaternion.FromToRotation(transform.forward, cameraForcusPos - transform.position);
		transform.RotateAround(transform.position, Vector3.up, q.eulerAngles.y);
		// Scale from fighter separation to wanted camera distance, used by UpdateCameraDisState.
		proportion = 0.8f;
	}
	
	public virtual void SetCameraForcusPos(Vector3 p) {
		cameraForcusPos = p;
	}
	
	public virtual void UpdateCamera () {
		// Input is sampled first but applied only by UpdateRotateByPlayer at the end, after the
		// state branch has placed the camera.
		UpdatePlayerRotateInput();
		switch (cameraState)
		{
		case CameraState.CS_Normal:
			UpdateCameraDisState();
			break;
		case CameraState.CS_IntroRotate:
			ForcusRotate();
			break;
		case CameraState.CS_FightingRotate:
			cameraForcusPos = (character1Forcus.position + character2Forcus.position) / 2;
			cameraForcusPos.y = cameraInitY;
			Vector3 dirction = character2Forcus.position - character1Forcus.position;
			dirction.y = 0;
			// The fighters' direction turned 90 degrees in the ground plane; e.g. (1,0,0) gives
			// (0,0,1), yaw 0, the same side-on view PositionCameraAtStandardPos produces.
			Vector3 rotationVec = new Vector3(-dirction.z, 0, dirction.x);
			Quaternion rotation = Quaternion.FromToRotation(new Vector3(0, 0, 1), rotationVec);
			float previousEy = transform.eulerAngles.y;
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotation.eulerAngles.y, transform.eulerAngles.z);
			UpdateCameraDisState();
			// Exact comparison: the state returns to normal on the first frame whose snapped yaw
			// equals the previous one, that is once the fighters' line has stopped turning.
			if (previousEy == transform.eulerAngles.y)
				cameraState = CameraState.CS_Normal;
			break;
		case CameraState.CS_EndShow:
			UpdateEndRotate();
			break;
		default:
			break;
		}
		// let UI sounds come from the camera position
		UISoundMgr.Instance().transform.position = transform.position;

		// These idle-aware positions feed only the debug lines below.
		Vector3 posA = ch1.GetState() != CharacterState.CS_Idle ? character1Forcus.position : ch1.GetStaticForcusPos();
		Vector3 posB = ch2.GetState() != CharacterState.CS_Idle ? character2Forcus.position : ch2.GetStaticForcusPos();
		
		Debug.DrawLine(posA, posB, Color.yellow);
		Debug.DrawLine(transform.position, cameraForcusPos, Color.yellow);
		
		UpdateRotateByPlayer();
	}
	
	public virtual void NormalShow(){
		//stage pos. camera new pos.
		cameraState = CameraState.CS_Normal;
		// Clearing rotation first means the pitch set below starts from zero yaw and roll.
		transform.position = Vector3.zero;
		transform.eulerAngles = Vector3.zero;
		cameraForcusPos = Vector3.zero;
		
		curCameraDis = CameraDisState.Near;
		zoomStartState = zoomEndState = curCameraDis;
		cameraDisWithForcus = cameraDis[(int)curCameraDis];
		Vector3 t = transform.eulerAngles;
		t.x = overlookingAngle;
		transform.eulerAngles = t;
		transform.position = cameraForcusPos;
		transform.position = transform.position - transform.forward * cameraDisWithForcus;
		
		PositionCameraAtStandardPos();
	}
	
	public virtual void StartFightingRotateShow()
	{
		cameraState = CameraState.CS_FightingRotate;
	}
	
	public virtual void RotateAroundCharacter(PlayerID pid)
	{
		cameraState = CameraState.CS_IntroRotate;
		// ForcusRotate counts this down; at rotateSpeed 90 a full turn takes about four seconds.
		introRotateAngle = 360;
		if( pid == PlayerID.PID_P1 )
		{
			Vector3 eularVec = -GameManager.instance.GetPlayer(PlayerID.PID_P1).transform.forward;
			eularVec.y = 0;
			// Vector3.Angle is unsigned (0 to 180), so characters facing mirror-image directions
			// get the same starting yaw.
			ForcusOn(character1Forcus.position, Vector3.Angle(new Vector3(0, 0, 1), eularVec), initRotateCameraDisWithForcus);
		
		}
		else
		{
			Vector3 eularVec = GameManager.instance.GetPlayer(PlayerID.PID_P2).transform.forward;
			eularVec.y = 0;
			ForcusOn(character2Forcus.position, Vector3.Angle(new Vector3(1, 0, 0), eularVec), initRotateCameraDisWithForcus);
		}
	}
	
	public virtual void ForcusOn(Vector3 pos, float eulery, float dis){
		cameraForcusPos = pos;
		cameraDisWithForcus = dis;
		Vector3 t = transform.eulerAngles;
		t.y = eulery;
		transform.eulerAngles = t;
		transform.position = cameraForcusPos;
		
		Vector3 t2 = transform.position;
		// The camera starts 4 units above the focus before backing off; ForcusRotate's LookAt then
		// aims it at the focus.
		t2.y = transform.position.y + 4;
		transform.position = t2;
		transform.position = transform.position - transform.forward * cameraDisWithForcus;
	}
	
	public virtual void ForcusRotate()
	{
		introRotateAngle -= rotateSpeed * Time.deltaTime;
		// Orbits about the camera's own up axis, then LookAt re-aims it; IsIntroRotateFinish
		// reports when the countdown passes zero, but nothing here leaves the state.
		transform.RotateAround(cameraForcusPos, transform.up, rotateSpeed * Time.deltaTime);
		transform.LookAt(cameraForcusPos);
	}
	
	public virtual bool IsIntroRotateFinish()
	{
		return introRotateAngle <= 0;
	}
	
	public virtual bool CheckNeedFightingRotate()
	{
		// Refreshes the focus midpoint as a side effect; the computed angle is not used and the
		// result is false in every case.
		cameraForcusPos = (character1Forcus.position + character2Forcus.position) / 2;
		cameraForcusPos.y = cameraInitY;
		Vector3 dir1 = character2Forcus.position - character1Forcus.position;
		dir1.y = 0;
		Vector3 dir2 = transform.forward;
		dir2.y = 0;
		float rotatedAngle = Mathf.Abs(Vector3.Angle(dir1, dir2)-90);
		return false;
	}

	public virtual CameraDisState GetCameraTargetDis(float dis)
	{
		CameraDisState ans;
		// Picks the smallest band whose table distance is at least dis; e.g. with Close, Near and
		// Mid at 23, 27 and 32, dis 30 gives Mid and anything over 32 gives Far.
		if( dis <= cameraDis[(int)CameraDisState.Close] )
			ans = CameraDisState.Close;
		else if( dis <= cameraDis[(int)CameraDisState.Near] )
			ans = CameraDisState.Near;
		else if( dis<= cameraDis[(int)CameraDisState.Mid])
			ans = CameraDisState.Mid;
		else
			ans = CameraDisState.Far;
		return ans;
	}
	
	public virtual void StartZoom(CameraDisState start, CameraDisState end)
	{
		zoomStartState = start;
		zoomEndState = end;
		zoomTime = 0;
		// The band switches to the target at once, so IsNeedZoom judges later frames against the
		// destination while the blend still runs.
		curCameraDis = zoomEndState;
	}
	
	public virtual void StopZoom()
	{
		zoomStartState = zoomEndState;
		zoomTime = -1;
	}
	
	public virtual float UpdateCameraZoom()
	{
		float t;
		// Idle: hold the current band's table distance.
		if (zoomStartState == zoomEndState)
			t = cameraDis[(int)zoomStartState];
		else
		{
			zoomTime += Time.deltaTime;
			// SmoothStep clamps its parameter, so the blend lasts one second; the frame reaching 1
			// still returns the blended value before StopZoom idles.
			float ans = Mathf.SmoothStep(cameraDis[(int)zoomStartState],cameraDis[(int)zoomEndState], zoomTime);
			if( zoomTime >= 1 )
				StopZoom();
			t = ans;
		}
		// The result is a table distance or a blend between two, never the measured distance
		// itself.
		return t;
	}
	
	public virtual void UpdateCameraDisState()
	{
		Vector3 posA = ch1.GetState() != CharacterState.CS_Idle ? character1Forcus.position : ch1.GetStaticForcusPos();
		Vector3 posB = ch2.GetState() != CharacterState.CS_Idle ? character2Forcus.position : ch2.GetStaticForcusPos();
		
		// An idle fighter's static focus point is used so idle animation does not shake the
		// framing; the separation below still uses the live points.
		cameraForcusPos = (posA + posB) / 2;
		cameraForcusPos.y = cameraInitY;
		Vector3 distance = character1Forcus.position - character2Forcus.position;
		distance.y = 0;
		// E.g. a horizontal separation of 35 with proportion 0.8 gives 28.
		cameraDisWithForcus = distance.magnitude * proportion;
		
		CameraDisState targetDis = GetCameraTargetDis(cameraDisWithForcus);
		// If the band lookup returns the current band, start equals end and no blend occurs.
		if( IsNeedZoom() && zoomStartState==zoomEndState )
			StartZoom(curCameraDis, targetDis);
		float dis = UpdateCameraZoom();
		// Orientation is kept; the camera only slides along its forward to the zoom distance from
		// the focus.
		transform.position = cameraForcusPos - transform.forward * dis;
		UpdateAngleWithBL();
	}
	
	public virtual void StartFightZoom()
	{
		StartZoom(CameraDisState.Near, CameraDisState.Mid);
	}
	
	public virtual bool IsNeedZoom()
	{
		bool needZoom = false;
		switch (curCameraDis)
		{
		case CameraDisState.Close:
			// Each band switches only after its limit is passed by a quarter of a gap between
			// table entries. With the table read as 23, 27, 32, 42 in Close to Far order: Close
			// leaves above 24, Near above 28.25 or below 22, Mid above 44.5 or below 25.75, Far
			// below 39.5.
			if( cameraDisWithForcus > cameraDis[(int)CameraDisState.Close] + (cameraDis[(int)CameraDisState.Near] - cameraDis[(int)CameraDisState.Close])/4 )
				needZoom = true;
			break;
		case CameraDisState.Near:
			if( cameraDisWithForcus > cameraDis[(int)CameraDisState.Near] + (cameraDis[(int)CameraDisState.Mid] - cameraDis[(int)CameraDisState.Near])/4 )
				needZoom = true;
			else if( cameraDisWithForcus < cameraDis[(int)CameraDisState.Close] - (cameraDis[(int)CameraDisState.Near] - cameraDis[(int)CameraDisState.Close])/4 )
				needZoom = true;
			break;
		case CameraDisState.Mid:
			if( cameraDisWithForcus > cameraDis[(int)CameraDisState.Far] + (cameraDis[(int)CameraDisState.Far] - cameraDis[(int)CameraDisState.Mid])/4 )
				needZoom = true;
			else if( cameraDisWithForcus < cameraDis[(int)CameraDisState.Near] - (cameraDis[(int)CameraDisState.Mid] - cameraDis[(int)CameraDisState.Near])/4 )
				needZoom = true;
			break;
		case CameraDisState.Far:
			if( cameraDisWithForcus < cameraDis[(int)CameraDisState.Far] - (cameraDis[(int)CameraDisState.Far] - cameraDis[(int)CameraDisState.Mid])/4 )
				needZoom = true;
			break;
		default:
			break;
		}
		return needZoom;
	}
	
	public virtual void UpdateAngleWithBL()
	{
		BattleLine battleLine = GameManager.Instance().GetBL();
		BattleLine d = new BattleLine();
		// A BattleLine from focus to camera gives the camera's heading, compared with the
		// fighters' current battle line.
		d.UpdateBattleLine(cameraForcusPos, transform.position);
		angleWithBL = d.angle - battleLine.angle;
		// Adding 720 keeps the remainder non-negative for differences down to -720, putting the
		// angle in 0 to 360; 90 means the camera sits square to the battle line.
		angleWithBL = (angleWithBL + 720) % 360;
		// A turn is requested only while the player is not rotating and the camera is 30 or more
		// degrees off square; once set, needRotate stays on until UpdateRotate completes the turn.
		if( playerRotateCamera==0 && (Mathf.Abs(angleWithBL - 90) >= 30 ))
		{
			needRotate = true;
			rotateClockwise = Mathf.Sign(angleWithBL - 90) > 0;
			if( Mathf.Abs(angleWithBL - 90) > 180 )
				rotateClockwise = !rotateClockwise;
		}
		UpdateRotate();
	}
	
	public virtual void UpdateRotate()
	{
		if( needRotate )
		{
			// Outside the fighting state the pending turn is held, not cancelled.
			if( GameManager.Instance().GetState() != GameMainState.Fighting )
				return;
			float degree = Mathf.Abs(angleWithBL-90);
			// At most camRotateSpeed (50) degrees per second; the gap is recomputed each frame
			// from angleWithBL, and the flag clears on the frame whose step covers the rest.
			if( camRotateSpeed * Time.deltaTime < degree )
				degree = camRotateSpeed * Time.deltaTime;
			else
				needRotate = false;
			if(rotateClockwise)
				degree = -degree;
			
			transform.RotateAround(cameraForcusPos, Vector3.up, degree);
		}
	}
	
	public virtual void EndShowForcus(PlayerID pid){
		// PID_Count names no player, so the call is ignored and the state is left unchanged.
		if(pid == PlayerID.PID_Count)
			return;
		cameraState = CameraState.CS_EndShow;
		// Outside survival mode, and for P1 in survival, the given player gets a close-up with a
		// limited orbit; otherwise the camera frames P1 and orbits without limit.
		if( Global.instance.GetCurMode() != GameMode.GM_Survival  
			|| pid == PlayerID.PID_P1)
		{
			// Only yaw is set in this branch, so pitch stays as it was before the call.
			if( GameManager.instance.GetPlayer(pid).IsInjured() || GameManager.instance.GetPlayer(pid).IsZombie()) {
				if( GameManager.instance.GetPlayer(pid).GetCharacterID() == CharacterID.No4)
					endAngle = 100;
				else
					endAngle = 50;
				cameraForcusPos = GameManager.instance.GetPlayer(pid).forcusPoint.position;
				cameraDisWithForcus = 10;
				transform.position = cameraForcusPos;
				Vector3 t = transform.position;
				t.y = transform.position.y + 4.5f;
				transform.position = t;
				//prevent enemy be clapped
				if (GameManager.instance.GetPlayer(pid).GetCharacterID() == CharacterID.No2 ||
					GameManager.instance.GetPlayer(pid).GetCharacterID() == CharacterID.No5){
					Vector3 r = transform.eulerAngles;
					r.y = GameManager.instance.GetPlayer(pid).transform.eulerAngles.y + 80;
					transform.eulerAngles = r;
					
				}else{
					Vector3 r = transform.eulerAngles;
					r.y = GameManager.instance.GetPlayer(pid).transform.eulerAngles.y + 115;
					transform.eulerAngles = r;
				}
				// if died, didn't rotate to transform.forward 
			}else{
				// set endAngle to classic
				if(GameManager.instance.GetPlayer(pid).GetCharacterID() == CharacterID.No4){
					endAngle = 90f;
					Vector3 t = transform.eulerAngles;
					t.y = GameManager.instance.GetPlayer(pid).transform.eulerAngles.y + 110;
					transform.eulerAngles = t;
				}
				else{ 
					endAngle = maxEndRotateAngle;
					Vector3 t = transform.eulerAngles;
					t.y = GameManager.instance.GetPlayer(pid).transform.eulerAngles.y + 90;
					transform.eulerAngles = t;
				}
				cameraForcusPos = GameManager.instance.GetPlayer(pid).forcusPoint.position;
				cameraDisWithForcus = 7.5f;
				transform.position = cameraForcusPos;
				Vector3 t2 = transform.position;
				t2.y = transform.position.y + 5.5f;
				transform.position = t2;
				// end of set endAngle to classic
			}
			specialRotateForSurvival = true;
		}else{
			specialRotateForSurvival = false;
			UnityEngine.Debug.Log("EndShowForcus2");
			cameraForcusPos = GameManager.instance.GetPlayer(PlayerID.PID_P1).forcusPoint.position;
			cameraDisWithForcus = 12;
			transform.position = cameraForcusPos;
			Vector3 t = transform.position;
			t.y = transform.position.y + 2;
			transform.position = t;
			Vector3 r = transform.eulerAngles;
			r.y = GameManager.instance.GetPlayer(PlayerID.PID_P1).transform.eulerAngles.y + 180;
			transform.eulerAngles = r;
			Vector3 r2 = transform.eulerAngles;
			// Facing against P1's heading with a 60-degree pitch, so after backing off the camera
			// looks down on P1 from the front.
			r2.x = 60;
			transform.eulerAngles = r2;
		}
		// Shared by all branches: back off along forward, then shift left so the focus sits right
		// of centre, 3.5 units when IsRightSideEndShow and 2 otherwise.
		transform.position = transform.position - transform.forward * cameraDisWithForcus;
		if (GameManager.instance.IsRightSideEndShow())
			transform.position = transform.position - transform.right * 3.5f;
		else
			transform.position = transform.position - transform.right * 2;
	}
	
	public virtual void UpdateEndRotate(){
		// Half of rotateSpeed, i.e. 45 degrees per second.
		float deltaDegree = rotateSpeed * Time.deltaTime / 2;
		if(specialRotateForSurvival){
			if(endAngle <= 0)
				return;
			// The last step is clamped so the total turned equals endAngle exactly.
			if(endAngle < deltaDegree)
				deltaDegree = endAngle;
			endAngle -= deltaDegree;
			transform.RotateAround(cameraForcusPos, new Vector3(0,1,0) , deltaDegree);
		}else
			transform.RotateAround(cameraForcusPos, new Vector3(0,1,0) , deltaDegree);
	}
	
	public virtual void SetToFinalRotate(){
		// Jumps through whatever end angle remains and zeroes it, so a limited orbit stops on the
		// next UpdateEndRotate.
		transform.RotateAround(cameraForcusPos, new Vector3(0,1,0), endAngle);
		endAngle = 0;
	}
	
	public virtual void UseLowCamera(){
		// Takes effect the next time a tracking branch copies cameraInitY into the focus height.
		cameraInitY = GameManager.Instance().GetBattleFieldCenterPos().y + cameraCenterHeightLow;
	}
	
	public virtual void UseNormalCamera(){
		cameraInitY = GameManager.Instance().GetBattleFieldCenterPos().y + cameraCenterHeight;
	}
	
	public virtual void UpdatePlayerRotateInput()
	{
		// W gives -1, S gives +1; both or neither give 0.
		playerRotateCamera = 0;
		if(Input.GetKey(KeyCode.W))
			playerRotateCamera -= 1;
		if(Input.GetKey(KeyCode.S))
			playerRotateCamera += 1;
	}
	
	public virtual void UpdateRotateByPlayer()
	{
		if (playerRotateCamera != 0 ){
			// E.g. holding W at 60 frames per second turns the camera -1 degree per frame around
			// the focus.
			float degree = myRotateSpeed * Time.deltaTime * playerRotateCamera;
			
			transform.RotateAround(cameraForcusPos, new Vector3(0,1,0), degree);
		}
	}

	public virtual void Main(){}
}
