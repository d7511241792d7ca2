/*
 * Runs one fighter of a two-fighter match as a Unity component. Each frame, GameUpdate refreshes
 * the 2D position, distance, animation and controller input, then runs the attack-follow, lock and
 * life-bar checks. Movement, defense, hurt and attack methods switch the CharacterState and pass
 * method names with delays to TimerManager, which later brings control back into DoIdle,
 * UpdateCharacterMove, FinishOneAttackAction and the zone setters. Attacks pass through
 * attackActionQueue, indexed by curAttackID, with DoNextAttack and FinishOneAttackAction stepping
 * through it in turn. Each fighter reads and writes its opponent's fields, such as its queue,
 * state and lock flag. Init must run before the rest, because it sets characterData, opponent,
 * controller and lifeBar.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

[Serializable]
public class Character : MonoBehaviour
{
    /// <summary>
    /// Object that UpdateStaticForcusPos places at the transform position shifted by
    /// staticForcusPos along the forward and right axes.
    /// </summary>
    public GameObject staticForcus;
	public GameObject forcusObj;
	/// <summary>
	/// Offset in which x is taken along forward and z along right, both subtracted. Init sets it
	/// for No2, No5 and No7; other characters keep their Inspector value.
	/// </summary>
	public Vector3 staticForcusPos;
	/// <summary>
	/// Radius from maxDisWithBCs for the current stage. It is read only on stage S2, as the allowed
	/// distance from the battlefield center.
	/// </summary>
	protected float maxDisWithBC;
	/// <summary>
	/// Half width (x) and half depth (y, applied to world z) of the rectangular stage area, taken
	/// from stageFrontiers by stage ID.
	/// </summary>
	protected Vector2 stageFrontier;
	
	/// <summary>
	/// Records which texture set UseOriginalTex, UseInjuredTex, UseInjuredTex2 or UseUndeadTex
	/// applied last.
	/// </summary>
	public enum TexState
	{
		Original,
		Injured,
		Injured2,
		Undead,
	
		Count
	}
	
	public static float dodgeTapLimit = 2.0f;
	
	protected static float attackFlagKeepTime = 0.4f;
	
	public CharacterAnim characterAnim;
	
	/// <summary>
	/// Closest and farthest distances that UpdateMoveLimit keeps between the two fighters. The
	/// minimum grows by minDisModifier while the opponent is knocked down.
	/// </summary>
	public static float minDis = 8;
	public static float maxDis = 60;
	
	/// <summary>
	/// Indexed by the int value of the stage ID. With four entries, the stage ID must cast to 0..3.
	/// </summary>
	protected static float[] maxDisWithBCs = {60, 60, 70, 45};
	/// <summary>
	/// Half-extents of the stage rectangle for each stage ID, centered on the battlefield center
	/// plus frontierCenterOff.
	/// </summary>
	protected static Vector2[] stageFrontiers = { new Vector2(170, 170), Vector2.zero, new Vector2(60, 155), new Vector2(80, 160) };
	
	/// <summary>
	/// Worked case for stage ID 0: half-extents (170,170) with offset (-110,40) span x from
	/// center-280 to center+60 and z from center-130 to center+210.
	/// </summary>
	protected static Vector2[] frontierCenterOff = { new Vector2(-110, 40), Vector2.zero, new Vector2(0, -60), new Vector2(10, 40) };
	
	protected static float lockDis = 20;
	
	protected ControlSystem controller;
	
	protected PlayerID playerID;
	
	protected bool isCPU;
	
	protected CharacterID characterID = CharacterID.No6;
	
	protected Character opponent;
	
	protected CharacterData characterData;
	
	public ADZone[] adZones;
	
	protected Hashtable characterAttackSound = new Hashtable();
	
	protected AudioClip[] characterHurtSound = new AudioClip[3];
	
	public Transform forcusPoint;
	
	protected int characterHP;

	protected CharacterState state = CharacterState.CS_Idle;
	
	protected GameKey curMoveDir = GameKey.GK_None;
	
	protected GameKey curFaceDir = GameKey.GK_Right;
	
	protected bool needUpdatePos = false;
	
	protected CharacterPos characterPos = new CharacterPos();
	
	protected bool isDefenseStart = false;
	
	/// <summary>
	/// Holds boxed AttackActions for the current combo. curAttackID is the index of the step
	/// playing, or -1 when none is.
	/// </summary>
	protected Array attackActionQueue = new Array();
	
	protected int curAttackID = -1;
	
	protected AttackActionData curAttackAction = null;
	
	protected float idleTime = 0;
	
	protected bool sideMoveDown = false;
	
	protected int freezeid = 0;
	
	protected int unfreezeid = 0;
	
	protected CharacterPos oldCharacterPos = new CharacterPos();
	
	/// <summary>
	/// Distance from CharacterPos.DistanceS, refreshed on each GameUpdate. It stays -1 until the
	/// first update after a reset.
	/// </summary>
	protected float disWithOpponent = -1;
	
	protected float dis;
	
	protected Vector3 lockMovePos = Vector3.zero;
	
	protected bool inLockMoveState = false;
	
	protected bool justFinishAttack = false;
	
	protected bool justFinishOneAttack = false;
	
	protected Vector3 prePos = Vector3.zero;
	
	/// <summary>
	/// Transform position minus forcusPoint, captured once in Init. UpdatePosAfterAction adds it
	/// back to place the transform relative to the current forcus point.
	/// </summary>
	protected Vector3 forcusOffset = Vector3.zero;
	
	protected bool moveToLeft = false;
	
	protected bool readyForDodging = false;
	
	protected bool defenseSuccess = false;
	
	protected bool dodgeSuccess = false;
	
	protected bool haveADZoneActive = false;
	
	protected int curActionADZonePeriod = 0;
	
	/// <summary>
	/// Set by DoHurt and cleared by Unlocked or by the checks at the end of GameUpdate. While it is
	/// set, GameUpdate skips controller input and AINextCommand does nothing.
	/// </summary>
	protected bool lockedByOpponent = false;
	
	protected LifeBar lifeBar;
	
	/// <summary>
	/// Set by UpdateFinalKickFlag when the current step is AA_P4. While it is set, CheckAttack
	/// refuses a fifth queue entry; Attack clears it when a new combo starts.
	/// </summary>
	protected bool finalKickTooLate = false;
	
	public CharacterVoice characterVoice;
	
	public AudioSource characterSoundEffect;
	
	public AudioSource pkSoundEffect;
	
	protected bool flagForNo7MF = false;
	
	protected bool flagForNo7SK = false;
	
	protected Vector3 specialOffset = new Vector3(0, 0, 0);
	public Vector3 specialOffsetSK = new Vector3(0.4f, 0, -2.6f);
	
	/// <summary>
	/// Set by DoPowerAttack once an SSK step starts. While it is set, P and K steps pick random
	/// actions, and CheckAttack allows steps until sskComboLimit reaches 10.
	/// </summary>
	protected bool sskInQueue = false;
	
	protected int sskComboLimit = 0;
	
	/// <summary>
	/// Extra minimum distance, indexed by the opponent's character ID and added only while the
	/// opponent is knocked down. For example, index 2 gives 8 + 5.2 = 13.2.
	/// </summary>
	protected float[] minDisModifier = { 4.0f, 1, 5.2f, 1, 5.7f, 4.8f, 3.7f, 1 };
	
	protected bool justFinishMove = false;
	
	protected bool justGetHurt = false;
	
	protected bool enableInput = false;
	
	protected AudioClip[] defenseSounds;
	
	protected AudioClip[] dodgeSounds;
	
	protected AudioClip[] hitSounds;
	
	/// <summary>
	/// Set by UpdateCharacterMove and cleared by ClearUpdatePosFlag. DoIdle and DoSmashAttack skip
	/// their own position update while it is set.
	/// </summary>
	protected bool updatedPosInThisFrame = false;
	
	/// <summary>
	/// Set whenever UpdatePosAfterAction applies a pending move. The opponent's DoNextAttack waits
	/// one frame when it sees this flag.
	/// </summary>
	protected bool flagForChangeSideBug = false;
	
	/// <summary>
	/// Sign of the last penetration test in UpdateMoveLimit: true while this fighter is in front of
	/// the opponent's facing.
	/// </summary>
	protected bool lastPenetrateMark = true;
	
	protected bool penetrateMark = true;
	
	/// <summary>
	/// Tells the opponent that this fighter's position was resynced this frame. The opponent's move
	/// methods, FaceToOpponent and this fighter's UpdateMoveLimit all check it.
	/// </summary>
	protected bool updateFlagForLimit = false;
	
	protected BattleLine battleLine = new BattleLine();
	
	protected bool inAttackFollowMode = false;
	/// <summary>
	/// 8 × 1.5 = 12: while following a staggered opponent, UpdateMoveLimit closes any gap beyond
	/// this.
	/// </summary>
	protected float attackFollowDis = minDis * 1.5f;
	
	protected bool inSmashAttack = false;
	/// <summary>
	/// Frame countdown set to 10 after a smash step, read through HaveMadeSmash.
	/// </summary>
	protected int madeSmashAttack = 0;
	
	/// <summary>
	/// One-shot skip of the distance rules in UpdateMoveLimit, armed by DoSmashAttack.
	/// </summary>
	protected bool skipLimitThisFrame = false;
	
	protected AttackActions curAttackType = AttackActions.AA_Count;
	
	protected bool isBLSynchronization = false;
	
	protected bool outOfBorder = false;
	
	protected bool skFinish = false;
	
	protected Array trajectory = new Array();
	
	/// <summary>
	/// Parallel to oriTexForInjured: the Nth non-null material takes the Nth texture.
	/// </summary>
	public Material[] matsForInjured;
	public Texture[] oriTexForInjured;

	public Material[] matsForZombie;
	public Texture[] oriTexForZombie;
	
	protected Texture[] originalTex;
	
	protected TexState texState = TexState.Original;
	
	protected bool usePowerSystem = true;
	
	protected PowerSystem powerSystem = new PowerSystem();
	
	protected bool inPowerUpState = false;
	
	public GameObject powerUpEffect;
	
	protected bool usedSSKToKnockDown = false;
	
	/// <summary>
	/// Power gain per hit, indexed by GainPowerType and multiplied by the current hit count in
	/// UpdatePower.
	/// </summary>
	protected static int[] gainPowerValues = { 20, 10, 0 };
	
	public virtual void Awake()
	{
		enabled = false;		//Disable the MonoBehaviour until Init() is invoked.
		// Turning off useGUILayout skips Unity's GUILayout pass for this component's OnGUI calls.
		useGUILayout = false;
	}
	
	/// <summary>
	/// Keeps two helper objects in step with the body. staticForcus is placed by staticForcusPos,
	/// and forcusObj takes forcusPoint's x and z while keeping its own y.
	/// </summary>
	public virtual void UpdateStaticForcusPos()
	{
        if (staticForcus)
		        staticForcus.transform.position = transform.position - staticForcusPos.x * transform.forward - staticForcusPos.z * transform.right;
		
		if (forcusObj)
		{
			// Transform.position returns a copy, so each axis is edited on the copy and then
			// assigned back.
			Vector3 forcusObjPos = forcusObj.transform.position;
			forcusObjPos.x = forcusPoint.position.x;
			forcusObj.transform.position = forcusObjPos;

			forcusObjPos = forcusObj.transform.position;
			forcusObjPos.z = forcusPoint.position.z;
			forcusObj.transform.position = forcusObjPos;
		}
	}
	
	public virtual void Init(CharacterID chid, PlayerID id, bool cpu, Character op)
	{
		float now = Time.realtimeSinceStartup;
		
		sskInQueue = false;
		sskComboLimit = 0;
		
		characterID = chid;
		
		playerID = id;		
		isCPU = cpu;
		opponent = op;
		
		// Check for zombie
		if ((playerID == PlayerID.PID_P1 && Global.instance.IsP1Zombie()) || 
		    (playerID == PlayerID.PID_P2 && Global.instance.IsP2Zombie()))
			UseUndeadTex();
		else
			StoreOriginalTex();
		
		// Use reference just like C
		characterData = AllChData.alldata[(int)characterID];
		
		// The controller type follows isCPU: AISystem for a CPU fighter, ActionCommandSystem
		// otherwise. SetAILevel and AINextCommand later cast it back to AISystem.
		if (isCPU)
			controller = new AISystem(this);
		else
			controller = new ActionCommandSystem(this);
		
		// Input stays off until StartMove or StartFight turns the controller on.
		controller.EnableSystem(false);
		
		characterAnim.InitAnim();
		
		InitADZones();
		
		HUD.Instance().SetPortrait(id, characterData.portraitPath);
		
		// For example, a transform at (0,0,0) with forcusPoint at (1,0,2) gives (-1,0,-2).
		forcusOffset = GetPos() - forcusPoint.position;
		
		// Assign lifebar
		if (playerID == PlayerID.PID_P1)
			lifeBar = HUD.Instance().lifebar1;
		else
			lifeBar = HUD.Instance().lifebar2;
		
		// The stage limits are filled only when Global.instance exists; otherwise both keep their
		// zero defaults.
		if (Global.instance != null)
		{
		    maxDisWithBC = maxDisWithBCs[(int)Global.instance.GetStageID()];
		    stageFrontier = stageFrontiers[(int)Global.instance.GetStageID()];
		}
	
		// Only these three characters get a coded staticForcusPos; GetStaticForcusPos uses it for
		// the same three.
		if (characterID == CharacterID.No2)
			staticForcusPos = new Vector3(0, 0, -0.3f);
		else if (characterID == CharacterID.No5)
			staticForcusPos = new Vector3(0, 0, 0.2f);
		else if (characterID == CharacterID.No7)
			staticForcusPos = new Vector3(-2.6f, 0, 0.4f);
		
		GameObject go = null;
		
		if (playerID == PlayerID.PID_P1)
			go = GameObject.Find("P1Voice") ;
		else
			go = GameObject.Find("P2Voice") ;
		
		// Expects a scene object named P1Voice or P2Voice that carries a CharacterVoice. Both
		// AudioSources are taken from that component.
		characterVoice = (CharacterVoice)go.GetComponent(typeof(CharacterVoice));
		characterSoundEffect =	characterVoice.characterSoundEffect;
		pkSoundEffect = characterVoice.pkSoundEffect;
		
		inPowerUpState = false;
		HidePowerUpEffect();
	}
	
	/// <summary>
	/// While idle, No2, No5 and No7 report the same shifted point as UpdateStaticForcusPos. For
	/// example, No7 with (-2.6,0,0.4) gives position + 2.6·forward − 0.4·right. Every other case
	/// returns forcusPoint.
	/// </summary>
	public virtual Vector3 GetStaticForcusPos()
	{
	    if (state == CharacterState.CS_Idle &&
            (characterID == CharacterID.No2 || characterID == CharacterID.No5 ||
	        characterID == CharacterID.No7))
	    {
	        return transform.position - staticForcusPos.x * transform.forward - staticForcusPos.z * transform.right;
	    }
	    else
	        return forcusPoint.position;
	}
	
	public virtual void LoadSound()
	{
	    // Caches one clip for each distinct non-null attack sfxName, then loads the three hurt
	    // clips.
	    foreach (AttackActionData actionData in characterData.attackActionsData.actionsData)
	    {
	        if (actionData != null) 
			    LoadAttackSound(actionData.sfxName);
	    }

		LoadHurtSound();
	}
	
	public virtual void ResetCharacteState()
	{
        // Returns the fighter to round-start values. After that it turns the controller off,
        // reapplies textures and stance, registers the power system with the HUD, and ends in
        // DoIdle.
        characterHP = characterData.initHP;
		state = CharacterState.CS_Idle;
		curMoveDir = GameKey.GK_None;
		curFaceDir = GameKey.GK_Right;
		needUpdatePos = false;
		characterPos = new CharacterPos();
		isDefenseStart = false;
		attackActionQueue.clear();
		curAttackID = -1;
		curAttackAction = null;
		idleTime = 0;
		sideMoveDown = false;
		freezeid = 0;
		unfreezeid = 0;
		oldCharacterPos = new CharacterPos();
		disWithOpponent = -1;
		dis = 0;
		lockMovePos = Vector3.zero;
		inLockMoveState = false;
		justFinishAttack = false;
		justFinishOneAttack = false;
		prePos = Vector3.zero;
		
		readyForDodging = false;
		moveToLeft = false;
		
		defenseSuccess = false;
		dodgeSuccess = false;
		haveADZoneActive = false;
		
		inSmashAttack = false;
		
		lastPenetrateMark = true;
		penetrateMark = true;
		
		// Refreshes characterPos from forcusPoint so the next distance checks start from the
		// current spot.
		UpdateCharacterPos();

		// Disable controller
		StopFight();

		// Undead textures survive a reset. Otherwise, a P1 in survival mode with a recorded injury
		// returns to the injured set.
		if (texState != TexState.Undead)
		{
			UseOriginalTex();
			if ((playerID == PlayerID.PID_P1 && 
				Global.instance.GetCurMode() == GameMode.GM_Survival && 
				Profile.Instance().IsPlayerInjured() != 0)) UseInjuredTex();
			else
				UseOriginalTex();
		}
		
		if ((playerID == PlayerID.PID_P1 && Global.instance.IsP1Zombie()) || 
			(playerID == PlayerID.PID_P2 && Global.instance.IsP2Zombie()))
			characterAnim.SetExhaustedStand(true);
		else
			characterAnim.SetExhaustedStand(false);
			
		
		// Compares HP with 40% of initHP: with initHP 100, an HP of 40 counts as low and 41 does
		// not.
		if (playerID == PlayerID.PID_P1 && 
			Global.instance.GetCurMode() == GameMode.GM_Survival && 
			Profile.Instance().IsPlayerInjured() != 0 && 
			!(characterHP > characterData.initHP * 0.4f))	
			characterAnim.SetExhaustedStand(true);
		

		if (usePowerSystem)
		{
			// Registered by player index so the HUD reads this fighter's power system.
			powerSystem.Init(this, playerID == PlayerID.PID_P1);		
			HUD.Instance().powerSystems[(int)playerID] = powerSystem;
		}
		HUD.Instance().showPowerBar = usePowerSystem;
		inPowerUpState = false;
		
		DoIdle();
	}
	
	public virtual void StartMove()
	{
		// Lets the fighter move while its attacks stay disabled.
		controller.EnableSystem(true);
		controller.EnableAttack(false);
	}
	
	public virtual void StartFight()
	{
		// Enable player control
		controller.EnableSystem(true);
		
		// Both StartFight and StopFight also empty attackActionQueue.
		attackActionQueue.clear();
	}
	
	public virtual void StopFight()
	{
		controller.EnableSystem(false);
		
		attackActionQueue.clear();
	}
	
	public virtual void InitADZones()
	{		
		// Gives each zone a reference to this fighter. Every entry of adZones is expected to be
		// non-null.
		foreach (ADZone zone in adZones)
		{
		    zone.InitADZone(this);
		}
	}
	
	public virtual PlayerID GetPlayerID()
	{
		return playerID;
	}
	
	// Character game update, called each frame
	public virtual void GameUpdate()
	{
		// Cleared every frame and set again only by UpdateMoveLimitByBattleScene, so IsOutOfBorder
		// reports the current frame only.
		outOfBorder = false;
		
        if(usePowerSystem && powerSystem != null)
		    powerSystem.UpdatePowrSystem();
		
		// characterPos must be current before CalcDisWithOpponent reads it. The opponent's value
		// is whatever its own latest GameUpdate left.
		UpdateCharacterPos();
		
		CalcDisWithOpponent();
		
		characterAnim.GameUpdate();
		
		// A fighter that is being hit takes no controller input until it is unlocked, here or by
		// the opponent.
		if (!lockedByOpponent)	
			controller.GameUpdate();
		
		CheckAttackFollow();
		
		UpdateCharacter();
		
		UpdateLockState();
		
		FixStuckBug();
		
		FixLifebarBug();
		
		UpdateTrajectory();
	}

	// General character update for specific situation, called each frame
	public virtual void UpdateCharacter()
	{
		// Counts the smash window down once per call, so the 10 set in FinishOneAttackAction lasts
		// ten calls.
		if (madeSmashAttack > 0)
			madeSmashAttack = madeSmashAttack - 1;

		Vector3 diff = (opponent.forcusPoint.position - forcusPoint.position);
		diff.Normalize();
		
		switch (state)
		{
		// Only the idle state adds to idleTime. SetState zeroes it on entering a move, side-move,
		// attack, defense or avoid state.
		case CharacterState.CS_Idle:
			idleTime = idleTime + Time.deltaTime;
			break;
		
		case CharacterState.CS_MoveForward:
			break;
		
		case CharacterState.CS_MoveBackward:
			break;
		
		case CharacterState.CS_Run:
			break;
		
		case CharacterState.CS_SideMove:
			return;
			
		case CharacterState.CS_Attack:
			// AttackMove is empty in this class and is called every frame while attacking.
			AttackMove();
			break;
			
		case CharacterState.CS_Hurt:
			break;
		
		default:			
			break;
		}
	}

	public virtual void DoIdle()
	{
		SetState(CharacterState.CS_Idle);
		// Set relative animation
		characterAnim.DoIdle();
		
		// Each time return to idle is the second start for character
		
		UnlockMove();
		
		dodgeSuccess = false;
		
		// Update the ad zones to be the next action
		if (!updatedPosInThisFrame) UpdatePosAfterAction("DoIdle");
	}

	public virtual void DoMoveForward()
	{
		// Don't do anything for updating move pos (Or no matter what)
		// since these updatting forward / backward pos moves are for 
		// attack only
		if (justFinishAttack || justGetHurt || justFinishMove || opponent.updateFlagForLimit)
		{
			justFinishAttack = false;
			justFinishMove = false;
			justGetHurt = false;
		}
		else
		{
			// Update left or right side of battle scene
			UpdateBattleLine();
		
			// The battle line is refreshed before turning, so FaceToOpponent reads the angle after
			// UpdateBL.
			StartCoroutine_Auto(FaceToOpponent());
			
			SetState(CharacterState.CS_MoveForward);
			RecordCharacterPos();
			
			// UpdateCharacterMove repeats at the length of the BA_MF clip, resyncing the transform
			// to the forcus point once per clip length.
			TimerManager.Instance().RepeatFunction(gameObject, "UpdateCharacterMove", 
				characterAnim.GetAnimLength(BasicAnimation.BA_MF));
			
		    characterAnim.DoMoveForward();
		    
		    justGetHurt = false;
		    
		    // Makes UpdatePosAfterAction use specialOffset for No7 until StopMove clears the flag.
		    if (CharacterID.No7 == characterID)
				flagForNo7MF = true;
		}
	}

	public virtual void UpdateCharacterMove()
	{
		// Order matters: the pending offset is applied first, then the new spot is recorded and
		// needUpdatePos is armed again for the next cycle or for DoIdle.
		updatedPosInThisFrame = true;
		UpdatePosAfterAction("UpdateCharacterMove: "+Time.time);
		RecordCharacterPos();

	}

	public virtual void DoRun()
	{
		if (justFinishAttack || justGetHurt || justFinishMove || 
		    opponent.updateFlagForLimit)
		{
			justFinishAttack = justGetHurt = justFinishMove = false;
		}
		else
		{
			// Update left or right side of battle scene
			UpdateBattleLine();
		
			StartCoroutine_Auto(FaceToOpponent());
			
			SetState(CharacterState.CS_Run);
			RecordCharacterPos();
			
			// Cancels any walk repetition so that only the run clip's period drives
			// UpdateCharacterMove.
			TimerManager.Instance().CancleInvoke(gameObject, "UpdateCharacterMove");
			
			TimerManager.Instance().RepeatFunction(gameObject, "UpdateCharacterMove", 
				characterAnim.GetAnimLength(BasicAnimation.BA_Run));
			
			
		    characterAnim.DoRun();	
		    
		    justGetHurt = false;
		}
	}

	public virtual void DoMoveBackward()
	{
		if (justFinishAttack || justGetHurt || justFinishMove || 
		    opponent.updateFlagForLimit)
		{
			justFinishAttack = false;
			justFinishMove = false;
			justGetHurt = false;
		}
		else
		{
			// Update left or right side of battle scene
			UpdateBattleLine();
		
			StartCoroutine_Auto(FaceToOpponent());
			
			SetState(CharacterState.CS_MoveBackward);
			RecordCharacterPos();
			
			characterAnim.DoMoveBackward();
			
			TimerManager.Instance().RepeatFunction(gameObject, "UpdateCharacterMove", 
				characterAnim.GetAnimLength(BasicAnimation.BA_MB));
		}
	}

	public virtual void DoMoveDown()
	{
		if (justFinishAttack || justGetHurt || justFinishMove || 
		    opponent.updateFlagForLimit)
		{
			justFinishAttack = false;
			justFinishMove = false;
			justGetHurt = false;
		}
		else
		{
			// Update left or right side of battle scene
			UpdateBattleLine();
		
			StartCoroutine_Auto(FaceToOpponent());
			
			SetState(CharacterState.CS_SideMove);
			sideMoveDown = true;
			
			// Down depends on facing: facing right plays the move-right clip with moveToLeft
			// false, and otherwise the move-left clip.
			if (curFaceDir == GameKey.GK_Right)
			{
			    characterAnim.DoMoveRight();
				
				TimerManager.Instance().RepeatFunction(gameObject, "UpdateCharacterMove", 
				characterAnim.GetAnimLength(BasicAnimation.BA_MR));
				
				moveToLeft = false;
		    }
			else
		    {
			    characterAnim.DoMoveLeft();
				
				TimerManager.Instance().RepeatFunction(gameObject, "UpdateCharacterMove", 
				characterAnim.GetAnimLength(BasicAnimation.BA_ML));
				
				moveToLeft = true;
		    }
		    
		    RecordCharacterPos();
		    justGetHurt = false;
		}
	}

	public virtual void DoMoveUp()
	{
		if (justFinishAttack || justGetHurt || justFinishMove || 
		    opponent.updateFlagForLimit)
		{
			justFinishAttack = false;
			justFinishMove = false;
			justGetHurt = false;
		}
		else
		{
			// Update left or right side of battle scene
			UpdateBattleLine();
		
			StartCoroutine_Auto(FaceToOpponent());
			
			SetState(CharacterState.CS_SideMove);
			sideMoveDown = false;
			justGetHurt = false;
		    
		    // The reverse of DoMoveDown: facing right moves left.
		    if (curFaceDir != GameKey.GK_Right)
		    {
		        characterAnim.DoMoveRight();
				
				TimerManager.Instance().RepeatFunction(gameObject, "UpdateCharacterMove", 
				characterAnim.GetAnimLength(BasicAnimation.BA_MR));
				
				moveToLeft = false;
		    }
			else
		    {
			    characterAnim.DoMoveLeft();
				
				TimerManager.Instance().RepeatFunction(gameObject, "UpdateCharacterMove", 
				characterAnim.GetAnimLength(BasicAnimation.BA_ML));
				
				moveToLeft = true;
		    }
		    
		    RecordCharacterPos();
		}
	}

	public virtual void StopMove()
	{
		flagForNo7MF = false;
		
		// Sets justFinishMove, so the next DoMoveForward, DoRun, DoMoveBackward, DoMoveDown or
		// DoMoveUp call only clears the flags.
		justFinishMove = true;
		
		SetState(CharacterState.CS_Idle);
		
		TimerManager.Instance().CancleInvoke(gameObject, "UpdateCharacterMove");
		
		DoIdle();
	}
	
	public virtual void DoDefenseStart()
	{
		StartCoroutine_Auto(FaceToOpponent());
		SetState(CharacterState.CS_Defense);
		
		// The guard counts only after characterData.defenseStartTime, when DefenseTakeEffect sets
		// isDefenseStart. StartDefense plays the same clip without this delay.
		TimerManager.Instance().InvokeFunction(gameObject, "DefenseTakeEffect", 
			characterData.defenseStartTime);	
			
		characterAnim.DoDefenseStart();
	}
	
	public virtual bool DoAvoid()
	{
		StartCoroutine_Auto(FaceToOpponent());
		// The dodge is recorded and its sound played before the outcome is chosen, so
		// IsDodgeSuccess is true even when false is returned.
		DodgeSuccess();
		animation.Stop();
		SetState(CharacterState.CS_Avoid);
		
		bool avoidSuccess = false;
		
		// For these opponent character and attack pairs the defense-start clip plays and true is
		// returned. No8 appears twice, once with AA_K1 and once with AA_K4.
		if ((opponent.GetCharacterID() == CharacterID.No2 
				&& opponent.GetCurAttackType() == AttackActions.AA_K1 )
			|| (opponent.GetCharacterID() == CharacterID.No4
				&& opponent.GetCurAttackType() == AttackActions.AA_K3 )
			|| (opponent.GetCharacterID() == CharacterID.No5
				&& opponent.GetCurAttackType() == AttackActions.AA_K1 )
			|| (opponent.GetCharacterID() == CharacterID.No6
				&& opponent.GetCurAttackType() == AttackActions.AA_K4 )
			|| (opponent.GetCharacterID() == CharacterID.No8
				&& opponent.GetCurAttackType() == AttackActions.AA_K1 )
			|| (opponent.GetCharacterID() == CharacterID.No1
				&& opponent.GetCurAttackType() == AttackActions.AA_K3 )
			|| (opponent.GetCharacterID() == CharacterID.No8
				&& opponent.GetCurAttackType() == AttackActions.AA_K4 )
			)
		{
			//resist the attack
			TimerManager.Instance().CancleInvoke(gameObject, "DoIdle");
			characterAnim.DoDefenseStart();
			
			TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
				characterAnim.GetAnimLength(BasicAnimation.BA_DefenseStart));
			
			avoidSuccess = true;
		}
		else
		{
			// Otherwise one of two avoid clips is picked with equal odds, since the integer
			// Random.Range(0,2) yields 0 or 1, and false is returned.
			if(Random.Range(0,2) == 1)
			{
				TimerManager.Instance().CancleInvoke(gameObject, "DoIdle");
				characterAnim.DoAvoid1();
				
				TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
					characterAnim.GetAnimLength(BasicAnimation.BA_Avoid1));
			}
			else
			{
				TimerManager.Instance().CancleInvoke(gameObject, "DoIdle");
				characterAnim.DoAvoid2();
				
				TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
					characterAnim.GetAnimLength(BasicAnimation.BA_Avoid2));
			}
			
			avoidSuccess = false;	
		}
		
		return avoidSuccess;
	}
	
	public virtual void HitEachOther()
	{
		// Both fighters hit at once: a hurt reaction, release from the lock, and a reset of the
		// shared hit count.
		DoHurt();
		Unlocked();
		
		GameManager.instance.ClearHitCount();
	}

	public virtual void DoHurt()
	{
		// Outside sparring, an original-textured fighter whose characterID is below
		// CharacterID.Count may switch textures. In survival, any non-undead fighter may.
		// UpdateForInjured itself switches only at or below 40% HP.
		if (Global.instance.GetCurMode() != GameMode.GM_Sparring && 
		    texState == TexState.Original && (int)characterID < (int)CharacterID.Count)
		    UpdateForInjured();
		else if (Global.instance.GetCurMode() == GameMode.GM_Survival && 
		         texState != TexState.Undead)
			UpdateForInjured();
		
		GameManager.instance.ShowP1HitCount(playerID == PlayerID.PID_P1);
		GameManager.instance.UpdateHitCount();
		
		if (state != CharacterState.CS_Hurt)
			StartCoroutine_Auto(FaceToOpponent());
		
		// Locks this fighter, so its controller is skipped until it is unlocked or the opponent
		// stops attacking.
		Locked();
		
		opponent.lifeBar.StartDecrease();
		
		// A hit drops this fighter's own attack zones, pending step and move timers, and its
		// queue, cancelling its combo.
		ClearAttackZone();
	
		TimerManager.Instance().CancleInvoke(gameObject, "FinishOneAttackAction");
		TimerManager.Instance().CancleInvoke(gameObject, "UpdateCharacterMove");
		
		curAttackID = -1;
		attackActionQueue.clear();
		
		PlayHitSound();
		
		UpdatePosAfterAction("DoHurt");
		// DoIdle sets the idle state, so a guard held when the blow lands is read first.
		bool wasDefending = state == CharacterState.CS_Defense;
		DoIdle();
		
		// Doing hurt action only recover basic stand position
		RecordCharacterPos();
		
		// Picked in advance: 0..2 maps to GettingHit_1..3 in PlayHurtSound.
		int soundID = Random.Range(0, 3);
		// HP at or below zero leads to DoDie, except in sparring mode, where the fighter only
		// staggers.
		if (characterHP > 0 || Global.instance.IsSparringMode())
		{
			// When the opponent is not on a valid queue step, a plain stagger plays: Hurt1 or
			// Hurt2 with equal odds, DoIdle after that clip, and a hurt sound one time in three.
			if (opponent.curAttackID < 0 || opponent.curAttackID >= opponent.attackActionQueue.length)
			{
				TimerManager.Instance().CancleInvoke(gameObject, "DoIdle");
			    if (Random.Range(0, 2) == 1)
			    {
			    	characterAnim.StartCoroutine_Auto(characterAnim.DoHurt1(state == CharacterState.CS_Hurt));
			    	
			    	TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
			    		characterAnim.GetAnimLength(BasicAnimation.BA_Hurt1));
			    }
				else
				{
					characterAnim.StartCoroutine_Auto(characterAnim.DoHurt2(state == CharacterState.CS_Hurt));
					
					TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
						characterAnim.GetAnimLength(BasicAnimation.BA_Hurt2));
				}
			    
			    SetState(CharacterState.CS_Hurt);
			    
			    if (Random.Range(0, 3) < 1)
			    	PlayHurtSound(soundID);
			}
			else
			{
				// The opponent's current step decides whether this hit knocks down. It does for a
				// step at index 4 that is AA_K5 or a finished SK, for AA_P4 in a four-step queue,
				// for a smash, or on the tenth counted hit. A P1 P2 P3 P4 combo therefore knocks
				// down on its fourth hit.
				AttackActions oppAttack = (AttackActions)opponent.attackActionQueue[opponent.curAttackID];
			
				if ((opponent.curAttackID == 4 && (oppAttack == AttackActions.AA_K5 || (oppAttack == AttackActions.AA_SK && opponent.skFinish))) || 
				    (oppAttack == AttackActions.AA_P4 && opponent.attackActionQueue.length == 4)
				    || opponent.IsSmashAttack() || GameManager.Instance().GetHitCount() == 10)
				{
					bool resistFinalAttack = false;
					// Guarding when the final blow lands turns the knockdown into an ordinary
					// stagger.
					if (wasDefending)
						resistFinalAttack = true;
						
					if (!resistFinalAttack)
					{
						// A knockdown always plays a hurt sound, and DoIdle follows after the
						// BA_Fall length.
						characterAnim.DoKnockDown();
			   			SetState(CharacterState.CS_KnockDown);
			    
			    		TimerManager.Instance().CancleInvoke(gameObject, "DoIdle");		    
						TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
							characterAnim.GetAnimLength(BasicAnimation.BA_Fall));
			    
			    		PlayHurtSound(soundID);
					}
					else	// Resist the knock down attack
					{
						TimerManager.Instance().CancleInvoke(gameObject, "DoIdle");
			    		if (Random.Range(0, 2) == 1)
			    		{
			    			characterAnim.StartCoroutine_Auto(characterAnim.DoHurt1(state == CharacterState.CS_Hurt));
			    			
			    			TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
			    				characterAnim.GetAnimLength(BasicAnimation.BA_Hurt1));
			    		}
						else
						{
							characterAnim.StartCoroutine_Auto(characterAnim.DoHurt2(state == CharacterState.CS_Hurt));
							
							TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
								characterAnim.GetAnimLength(BasicAnimation.BA_Hurt2));
						}
			    
			    		SetState(CharacterState.CS_Hurt);
			    
			    		if (Random.Range(0, 3) < 1)
			    			PlayHurtSound(soundID);
					}
				}
				else
				{
					TimerManager.Instance().CancleInvoke(gameObject, "DoIdle");
					if (Random.Range(0, 2) == 1)
			    	{
			    		characterAnim.StartCoroutine_Auto(characterAnim.DoHurt1(state == CharacterState.CS_Hurt));
			    		
			    		TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
			    			characterAnim.GetAnimLength(BasicAnimation.BA_Hurt1));
			    	}
					else
					{
						characterAnim.StartCoroutine_Auto(characterAnim.DoHurt2(state == CharacterState.CS_Hurt));
							
						TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
							characterAnim.GetAnimLength(BasicAnimation.BA_Hurt2));
					}
			    
			    	SetState(CharacterState.CS_Hurt);
			    
			    	if (Random.Range(0, 3) < 1)
			    		PlayHurtSound(soundID);
				}
			}
		}
		else
			DoDie();
	}
	
	public virtual void DoDie()
	{
		SetState(CharacterState.CS_Die);
		StartCoroutine_Auto(FaceToOpponent());
		
		// Cancels any pending DoIdle so that a hurt timer cannot pull a dead fighter back to idle.
		TimerManager.Instance().CancleInvoke(gameObject, "DoIdle");
		
		characterAnim.DoDie();
	}
	
	public virtual void DefenseTakeEffect()
	{
		isDefenseStart = true;
	}
	
	public virtual void DoDefenseStop()
	{
		// Clears both the block result and the active guard, then returns to idle once the
		// BA_DefenseStop clip has had time to play.
		defenseSuccess = false;
		isDefenseStart = false;
		
		characterAnim.DoDefenseStop();
		SetState(CharacterState.CS_StopDefense);
		TimerManager.Instance().InvokeFunction(gameObject, "DoIdle", 
				characterAnim.GetAnimLength(BasicAnimation.BA_DefenseStop));
	}
	
	public virtual CharacterID GetCharacterID()
	{
		return characterID;
	}
	
	public virtual void SetState(CharacterState newstate)
	{
		state = newstate;
		
		// Run, hurt, knockdown and the other states keep idleTime as it is.
		switch (newstate)
		{
		case CharacterState.CS_MoveForward:
		case CharacterState.CS_MoveBackward:
		case CharacterState.CS_SideMove:
		case CharacterState.CS_Attack:
		case CharacterState.CS_Defense:
		case CharacterState.CS_Avoid:
			idleTime = 0;
			break;
		
		default:
			break;
		}
	}
	
	public virtual CharacterState GetState()
	{
		return state;
	}
	
	public virtual GameKey GetFaceDir()
	{
		return curFaceDir;
	}
	
	public virtual GameKey GetMoveDir()
	{
		return curMoveDir;
	}
	
	// Move to start defense
	public virtual void StartDefense()
	{
		SetState(CharacterState.CS_Defense);
		
		StartCoroutine_Auto(FaceToOpponent());
		
		characterAnim.DoDefenseStart();
	}
	
	public virtual void ReadyToDefense()
	{
		SetState(CharacterState.CS_ReadyToDefense);
	}
	
	public virtual void SetADZone(ADZoneName zonename, ADZone zone)
	{
		// Names at or above ADZ_Count are ignored; a valid name overwrites that slot.
		if ((int)zonename < (int)ADZoneName.ADZ_Count)
			adZones[(int)zonename] = zone;
	}
	
	public virtual void UpdateCharacterHP(int damage, bool showdamage)
	{
		// Subtracts without clamping, so HP can go below zero. Outside sparring, DoHurt and
		// DefenseSuccess treat a value of zero or less as death.
		characterHP -= damage;
		
		HUD.Instance().SetPlayerDamage(playerID, damage, showdamage);
	}

	public virtual int GetMaxHP()
	{
		return characterData.initHP;
	}

	public virtual int GetHP()
	{
		return characterHP;
	}
	
	public virtual Character GetOpponent()
	{
		return opponent;
	}
	
	public virtual void RecoverHP(float hp)
	{
		// Sets HP rather than adding to it. The value is truncated to an int and capped at initHP:
		// 12.9 becomes 12, and 150 with initHP 100 becomes 100.
		characterHP = (int)hp;
		
		if (characterHP > characterData.initHP)
			characterHP = characterData.initHP;
	}
	
	public virtual void SetHPWithSurvivalCP(SurvivalCPType cp)
	{
		// Scales initHP by the survival table entry and truncates; a factor of 0.5 on 100 would
		// give 50.
		characterHP = (int)(characterData.initHP * SurvivalCPSelect.cpHPs[(int)cp]);
	}
	
	public virtual void StartAction()
	{
		enableInput = true;
	}
	
	public virtual void StopAction()
	{
		enableInput = false;
	}
	
	public virtual bool IsMoveDown()
	{
		return sideMoveDown;
	}
	
	public virtual void FreezeCharacter()
	{
		freezeid = freezeid + 1;
		// Only attacks are disabled. FinishOneAttackAction pairs this with a timed
		// UnfreezeCharacter.
		controller.EnableAttack(false);
	}
	
	public virtual void UnfreezeCharacter()
	{
		unfreezeid = unfreezeid + 1;
		controller.EnableAttack(true);
	}
	
	public virtual void SetController(ControlSystem c)
	{
		controller = c;
	}
	
	public virtual bool HasController()
	{
		return (controller != null);
	}
	
	public virtual ControlSystem GetController()
	{
		return controller;
	}
	
	public virtual bool IsJustFinishAttack()
	{
		return justFinishAttack;
	}
	
	public virtual bool IsJustFinishOneAttack()
	{
		return justFinishOneAttack;
	}
	
	public virtual void ClearJustFinishAttackFlag()
	{
		justFinishAttack = false;
	}
	
	public virtual void ClearJustFinishOneAttackFlag()
	{
		justFinishOneAttack = false;
	}
	
	public virtual void LoadAttackSound(string name)
	{
        // Caches clips by name, skipping empty names and names already present. The path is the
        // character name, an underscore and the sfx name.
        if (characterAttackSound != null && name.Length > 0 && 
            !characterAttackSound.Contains(name))
        {
            string path = string.Empty + characterData.name + "_" + name;
            characterAttackSound.Add(name, Loader.Load(path));
        }
	}
	
	public virtual void LoadHurtSound()
	{
		string path = string.Empty + characterData.name + "_";
		
		int index = 0;
		// Fills slots 0..2 with <name>_GettingHit_1 through _3.
		for (index = 0; index < 3; index = index + 1)
		{
			characterHurtSound[index] = (AudioClip)Loader.Load(path + "GettingHit_" + (index + 1));
		}
	}
	
	public virtual void PlayAttackSound()
	{
		// Plays only when the action has an sfx name. Undead fighters then play
		// <name>_Undead_Attack_01..03 instead, since integer Random.Range excludes its maximum.
		if (curAttackAction.sfxName != string.Empty)
		{
			string path = null;
			if ((playerID == PlayerID.PID_P1 && Global.instance.IsP1Zombie()) || 
			    (playerID == PlayerID.PID_P2 && Global.instance.IsP2Zombie()))
				path = characterData.name + "_Undead_Attack_0" + Random.Range(1, 4);
			else
				path = characterData.name + "_" + curAttackAction.sfxName;
			
			characterSoundEffect.clip = (AudioClip)Loader.Load(path);
			characterSoundEffect.Play();
		}
	}
	
	public virtual void PlayHurtSound(int id)
	{
		// Ids of 3 and above play nothing. Undead fighters use _Undead_GettingHit_01 or 02
		// whatever the id.
		if (id >= 3)
			return;

		string path = null;
		if ((playerID == PlayerID.PID_P1 && Global.instance.IsP1Zombie()) || 
			(playerID == PlayerID.PID_P2 && Global.instance.IsP2Zombie()))
			path = characterData.name + "_Undead_GettingHit_0" + Random.Range(1, 3);
		else
			path = characterData.name + "_" + "GettingHit_" + (id + 1);
		
		characterSoundEffect.clip = (AudioClip)Loader.Load(path);
		characterSoundEffect.Play();
	}
	
	public virtual float GetIdleTime()
	{
		return idleTime;
	}
	
	public virtual void PauseFight()
	{
		// Speed 0 freezes every animation state. ResumeFight sets all of them back to 1, which
		// replaces any other speed and therefore changes the speedScale that DoNextAttack
		// computes.
		foreach (AnimationState st in animation)
		{
			st.speed = 0;
		}
		controller.EnableSystem(false);
	}
	
	public virtual void ResumeFight()
	{
		foreach (AnimationState st in animation)
		{
			st.speed = 1;
		}
		controller.EnableSystem(true);
	}
	
	public virtual void SetReadyForDodging(bool ready)
	{
		readyForDodging = ready;
	}
	
	public virtual bool IsReadyForDodging()
	{
		return readyForDodging;
	}
	
	public virtual void OnDrawGizmos()
	{
		if (readyForDodging)
			Gizmos.DrawIcon(forcusPoint.position, "center.png");
	}
	
	// Only called when character start, difficulty is rarely changed
	public virtual void SetAILevel(GameDifficulty level)
	{
		if (isCPU)
		{
			// The cast expects controller to be an AISystem whenever isCPU is true, as Init sets
			// it. SetController can replace the controller.
			AISystem ai = (AISystem)controller;
			ai.SetAILevel(level);
		}
	}
	
	public virtual void DefenseSuccess()
	{
		// The block stays recorded for IsDefenseSuccess until ClearDefenseSuccessFlag or
		// DoDefenseStop.
		defenseSuccess = true;
		PlayDefenseSound();
		
		// Execute on it death so will directly execute player win
		if (characterHP <= 0 && 
			Global.instance.GetCurMode() != GameMode.GM_Sparring)
			DoDie();
	}
	
	public virtual void ClearDefenseSuccessFlag()
	{
		defenseSuccess = false;
	}
	
	public virtual bool IsDefenseSuccess()
	{
		return defenseSuccess;
	}
	
	public virtual void ClearDodgeSuccessFlag()
	{
		dodgeSuccess = false;
	}
	
	public virtual void DodgeSuccess()
	{
		dodgeSuccess = true;
		PlayDodgeSound();
	}
	
	public virtual bool IsDodgeSuccess()
	{
		return dodgeSuccess;
	}
	
	public virtual void AINextCommand()
	{
		if (isCPU && !lockedByOpponent)
		{	
			// Asks the AI for its next command only while it is free to act.
			AISystem ai = (AISystem)controller;
			ai.GenerateCommand();
		}
	}
	
	public virtual bool HaveEffectiveADZone()
	{
		return haveADZoneActive;
	}
	
	// The character's attack is attack immediately, in other word,
	// not an attack sequence
	public virtual bool IsSmashAttack()
	{	
		bool isSmashAttack = false;
		// True only during a smash, after SetAttackZone has run for every zone period of the
		// action, since each call advances curActionADZonePeriod. With two zone masks, that is
		// after the second call.
		if (curAttackAction != null && 
			curAttackAction.adZones != null && 
			curAttackAction.adZones.Length <= curActionADZonePeriod)
	  			isSmashAttack = true;
		
		return inSmashAttack && isSmashAttack;
	}
	
	public virtual void AttackMove()
	{
	}
	
	public virtual void Locked()
	{
		lockedByOpponent = true;
	}
	
	public virtual void Unlocked()
	{
		lockedByOpponent = false;
	}
	
	public virtual bool IsLocked()
	{
		return lockedByOpponent;
	}
	
	/// <summary>
	/// Empty in this class; GameUpdate calls it after UpdateCharacter.
	/// </summary>
	public virtual void UpdateLockState()
	{
	}
	
	public virtual void PlayDefenseSound()
	{
		// Random.Range(1,4) picks Defense1 to Defense3. The dodge and hit sounds follow the same
		// pattern.
		pkSoundEffect.clip = (AudioClip)Loader.Load("Defense" + Random.Range(1, 4));
		
		pkSoundEffect.Play();
	}
	
	public virtual void PlayDodgeSound()
	{
		pkSoundEffect.clip = (AudioClip)Loader.Load("Sibilance" + Random.Range(1, 4));
		
		pkSoundEffect.Play();
	}
	
	public virtual void PlayHitSound()
	{
		pkSoundEffect.clip = (AudioClip)Loader.Load("Hit" + Random.Range(1, 4));
		
		pkSoundEffect.Play();
	}
	
	public virtual void UpdateFinalKickFlag()
	{
		// Marks the combo once its current step is AA_P4, closing the fifth slot in CheckAttack.
		if (curAttackID >= 0 && 
			curAttackID < attackActionQueue.length)
		{
			AttackActions action = (AttackActions)attackActionQueue[curAttackID];
			if (action == AttackActions.AA_P4)
				finalKickTooLate = true;
		}
	}
	
	public virtual void FixStuckBug()
	{
		// When both fighters are locked, neither takes input, so both are released. A lock also
		// drops once the opponent is no longer attacking.
		if (lockedByOpponent && 
			opponent.lockedByOpponent)
		{
			lockedByOpponent = false;
			opponent.lockedByOpponent = false;
		}
		
		if (lockedByOpponent && 
			opponent.GetState() != CharacterState.CS_Attack)
			lockedByOpponent = false;
	}
	
	public virtual void FixLifebarBug()
	{	
		// Fix sometimes the lifebar should be decreased but didn't
		if (lifeBar.NeedDecrease() && 
			!lifeBar.IsInDecrease() && 
			opponent.GetState() != CharacterState.CS_Attack)
			lifeBar.StartDecrease();
	}
	
	public virtual Vector3 GetPos()
	{
		return transform.position;
	}
	
	public virtual void SetPos(Vector3 pos)
	{
		transform.position = pos;
	}
	
	/// <summary>
	/// The same copy-and-assign pattern is used, since Transform.position returns a copy.
	/// </summary>
	public virtual void SetPosX(float x)
	{
		Vector3 pos = transform.position;
		pos.x = x;
		transform.position = pos;
	}
	
	public virtual void SetPosY(float y)
	{
		Vector3 pos = transform.position;
		pos.y = y;
		transform.position = pos;
	}
	
	public virtual void SetPosZ(float z)
	{
		Vector3 pos = transform.position;
		pos.z = z;
		transform.position = pos;
	}
	
	public virtual void UpdateCharacterPos()
	{
		// Convert Vector3 positon to character position for calculating
		// in 2D map.
		characterPos.V3ToCP(forcusPoint.position);		
	}
	
	public virtual CharacterPos GetCharacterPos()
	{
		return characterPos;
	}
	
	public virtual void RecordCharacterPos()
	{
		// Takes a snapshot of characterPos and arms needUpdatePos. The next UpdatePosAfterAction
		// consumes the flag, and UpdateMoveLimit shifts the snapshot when it pushes the fighter.
		needUpdatePos = true;
		oldCharacterPos.x = characterPos.x;
		oldCharacterPos.y = characterPos.y;
	}
	
	public virtual void UpdatePosAfterAction(string reason)
	{
		// A dead fighter is never repositioned.
		if (state == CharacterState.CS_Die)
			return;
		
		UpdatePosAfterAction();
	}
	
	public virtual void ClearUpdatePosFlag()
	{
		// Resets the per-frame flags. justFinishAttack is cleared here too, so it lasts until this
		// call or ClearJustFinishAttackFlag, whichever comes first.
		updatedPosInThisFrame = false;
		
		justFinishAttack = false;
		
		updateFlagForLimit = false;
		
		flagForChangeSideBug = false;
	}

	public virtual void UpdatePosAfterAction()
	{
		// Does nothing unless RecordCharacterPos armed needUpdatePos. Outside side moves the
		// forcus point is first projected onto the battle line; the Init offset is then added
		// along forward and right. Only x and z are written, so height is kept.
		if (needUpdatePos)
		{
			// Both flags tell the opponent that this fighter moved this frame; ClearUpdatePosFlag
			// resets them.
			flagForChangeSideBug = true;
			
			updateFlagForLimit = true;
			
			Vector3 forcus = forcusPoint.position;
			
			if (state != CharacterState.CS_SideMove)
			{
				BattleLine bl = GameManager.Instance().GetBL();
				forcus = bl.GetProjectPoint(forcus);
			}
			
			// No3 takes the offset's x along forward (negated) and its z along right, the reverse
			// of the default axes.
			if (characterID == CharacterID.No3)
			{
				forcus -= transform.forward * forcusOffset.x;
				forcus += transform.right * forcusOffset.z;
			}
			else if (characterID == CharacterID.No7 && flagForNo7MF)
			{
				forcus += transform.forward * specialOffset.z;
				forcus += transform.right * specialOffset.x;
			}
			else if (characterID == CharacterID.No7 && flagForNo7SK)
			{
				forcus += transform.forward * specialOffsetSK.z;
				forcus += transform.right * specialOffsetSK.x;
				
				// The SK offset is used once per SK step, then dropped.
				flagForNo7SK = false;
			}
			else
			{
				forcus += transform.forward * forcusOffset.z;
				forcus += transform.right * forcusOffset.x;
			}
			//Move transform to right position
			SetPosX(forcus.x);
			SetPosZ(forcus.z);
			
			needUpdatePos = false;	
		}
	}
	
	public virtual void UpdatePosAfterForwardAction()
	{
		
		// Same offset step as UpdatePosAfterAction, but without the battle-line projection, the
		// No7 cases or the needUpdatePos check.
		Vector3 forcus = forcusPoint.position;
			
		if (characterID != CharacterID.No3)
		{
			forcus += transform.forward * forcusOffset.z;
			forcus += transform.right * forcusOffset.x;
		}
		else
		{
			forcus -= transform.forward * forcusOffset.x;
			forcus += transform.right * forcusOffset.z;
		}
		//Move transform to right position
		SetPosX(forcus.x);
		SetPosZ(forcus.z);
	}
	
	public virtual void UpdateForSideMove()
	{
		// During a side move the line and facing are updated for this fighter, and for the
		// opponent too unless it is idle.
		if (state == CharacterState.CS_SideMove)
		{
			UpdateBattleLine();
			
			StartCoroutine_Auto(FaceToOpponent());
			
			if (opponent.GetState() != CharacterState.CS_Idle)
			{
				opponent.UpdateBattleLine();
				opponent.StartCoroutine_Auto(opponent.FaceToOpponent());
			}
		}
	}
	
	public virtual void CalcDisWithOpponent()
	{
		CharacterPos oppPos = opponent.GetCharacterPos();

		// Distance in the CharacterPos 2D map. GetDistanceWithOpponent instead gives the
		// horizontal world distance between the forcus points.
		disWithOpponent = characterPos.DistanceS(oppPos);
	}
	
	public virtual float GetDistanceWithOpponent()
	{
		Vector3 diff = forcusPoint.position - opponent.forcusPoint.position;

		diff.y = 0;
		
		return diff.magnitude;
	}
	
	public virtual bool IsOutOfBattleScene()
	{
		bool isOutOfBorder = false;
	    // S2 uses a circle of radius maxDisWithBC around the battlefield center; other stages use
	    // the shifted rectangle. This method only reports; UpdateMoveLimitByBattleScene pushes the
	    // fighter back.
	    if(Global.instance.GetStageID() == StageID.S2)
		{
			float dis = Vector3.Distance(forcusPoint.position, GameManager.instance.GetBattleFieldCenterPos());
			isOutOfBorder = dis > maxDisWithBC;
		}
		else
		{
			Vector2 centerOff = frontierCenterOff[(int)Global.instance.GetStageID()];
			Rect frontierRect = new Rect(GameManager.instance.GetBattleFieldCenterPos().x - stageFrontier.x + centerOff.x, GameManager.instance.GetBattleFieldCenterPos().z - stageFrontier.y + centerOff.y, stageFrontier.x * 2, stageFrontier.y * 2);
			
			
			isOutOfBorder = (forcusPoint.position.x > frontierRect.x + frontierRect.width) ||
				(forcusPoint.position.x < frontierRect.x) ||
				(forcusPoint.position.z > frontierRect.y + frontierRect.height) ||
				(forcusPoint.position.z < frontierRect.y);
		}

        return isOutOfBorder;
	}
	
	public virtual void UpdateMoveLimitByBattleScene()
	{
		if (Global.instance.GetStageID() == StageID.S2)
		{
			float disToScene = 0;
			
			float dis = Vector3.Distance(forcusPoint.position, GameManager.instance.GetBattleFieldCenterPos());
			
			// A point 70 from the center with radius 60 moves the transform 10 units toward the
			// center in the horizontal plane.
			if (dis > maxDisWithBC)
			{
				Vector3 dir = GameManager.instance.GetBattleFieldCenterPos() - forcusPoint.position;
				dir.y = 0;
				dir.Normalize();
				
				disToScene = dis - maxDisWithBC;
				
				outOfBorder = true;
				
				if(outOfBorder)
                   SetPos(GetPos() + disToScene * dir);
			}
		}
		else
		{
			float xdis = 0;
			float zdis = 0;
			Vector2 centerOff = frontierCenterOff[(int)Global.instance.GetStageID()];
			
			Rect frontierRect = new Rect(GameManager.instance.GetBattleFieldCenterPos().x - stageFrontier.x + centerOff.x, GameManager.instance.GetBattleFieldCenterPos().z - stageFrontier.y + centerOff.y, stageFrontier.x * 2, stageFrontier.y * 2);

			BattleLine bl = GameManager.instance.GetBL();

			// xdis and zdis are signed pushes back inside: being 5 past the right edge gives xdis
			// = -5.
			if (forcusPoint.position.x > frontierRect.x + frontierRect.width)
				xdis = frontierRect.x + frontierRect.width - forcusPoint.position.x;
			else if (forcusPoint.position.x < frontierRect.x)
				xdis = frontierRect.x - forcusPoint.position.x;
			
			if (forcusPoint.position.z > frontierRect.y + frontierRect.height)
				zdis = frontierRect.y + frontierRect.height - forcusPoint.position.z;
			else if (forcusPoint.position.z < frontierRect.y)
				zdis = frontierRect.y - forcusPoint.position.z;
			
			outOfBorder = (xdis != 0) || (zdis != 0);
			
			if(outOfBorder) SetPos(GetPos() + xdis * Vector3.right + zdis * Vector3.forward);
		}
	}
	
	public virtual void UpdateMoveLimit()
	{
		// The border clamp runs first and again at the end, so the distance corrections cannot
		// leave the fighter outside the stage.
		UpdateMoveLimitByBattleScene();
		
		// Right after an attack, but not after a move, an idle, defending or avoiding fighter
		// skips the distance rules for this frame.
		if (!justFinishMove && 
			justFinishAttack)
			if (state == CharacterState.CS_Idle || 
				state == CharacterState.CS_Defense || 
				state == CharacterState.CS_Avoid)
		    	return;
		
		if (skipLimitThisFrame)
		{
			skipLimitThisFrame = false;
			return;
		}

		float correctionDis = 0;
		float dis = 0;
		
		BattleLine bl = GameManager.Instance().GetBL();
		Vector3 selfFoot;
		Vector3 oppFoot;
		// With a battle line, the distance is measured between the projections onto it; otherwise
		// the horizontal distance is used.
		if (bl != null)
		{
			selfFoot = bl.GetProjectPoint(forcusPoint.position);
			oppFoot = bl.GetProjectPoint(opponent.forcusPoint.position);
			
			selfFoot.y = 0;
			oppFoot.y = 0;
			
			dis = Vector3.Distance(selfFoot, oppFoot);
		}
		else
			dis = GetDistanceWithOpponent();
	
		float oppMinDis = minDis;
		if (opponent.state == CharacterState.CS_KnockDown)
			oppMinDis += minDisModifier[(int)opponent.characterID];

		// Track on distence with character pos
		if (state == CharacterState.CS_MoveForward || 
		    state == CharacterState.CS_Run ||
		    state == CharacterState.CS_Attack)
		{
			// Applies only in closing states, and is skipped in the frame this fighter's position
			// was resynced.
			if (!updateFlagForLimit)
			{
				bool beenPenetrated = (Vector3.Dot(forcusPoint.position - opponent.forcusPoint.position, opponent.transform.forward) < 0);
		
				// A negative dot means this fighter is behind the opponent's facing. If the
				// opponent is already behind this fighter's own facing, the next test locks it
				// minDis short of the opponent along its forward.
				penetrateMark = !beenPenetrated;
		
				// Reach the limit
				if (Vector3.Dot(opponent.forcusPoint.position - forcusPoint.position, transform.forward) < 0)
					LockMove(opponent.forcusPoint.position - minDis * transform.forward);
				else
				{
					// With oppMinDis 13.2 and dis 10, the lock point is 3.2 units back along this
					// fighter's facing.
					if (!(dis >= oppMinDis))
					{
						correctionDis = oppMinDis - dis;
				
						lastPenetrateMark = penetrateMark;
						
						LockMove(forcusPoint.position - correctionDis * transform.forward);
					}
					else
					{
						inLockMoveState = false;
						
						lastPenetrateMark = penetrateMark;
					}
				}
			}
		}
		else
		{
			// Back off
			if (!(dis <= maxDis))
			{
				// Other states enforce only maxDis: dis 65 gives correctionDis -5, so the lock
				// point is 5 units ahead along forward.
				correctionDis = maxDis - dis;
				
				LockMove(forcusPoint.position - correctionDis * transform.forward);
			}
			else
			{
				inLockMoveState = false;
			}
		}

		// Moves the transform by the horizontal gap between forcusPoint and lockMovePos, landing
		// the forcus point on it. When a resync is pending, oldCharacterPos.Sub receives the same
		// offset.
		if (inLockMoveState)
		{
			Vector3 diff = forcusPoint.position - lockMovePos;
			
			diff.y = 0;
			
			SetPos(GetPos() - diff);
			
			if (needUpdatePos)
			{
				CharacterPos posDiff = new CharacterPos(diff);
				oldCharacterPos.Sub(posDiff);
			}
		}
		
		prePos = forcusPoint.position;
		
		// While following a staggered opponent, any gap beyond 12 is closed at once: dis 20 moves
		// the fighter 8 forward.
		if (inAttackFollowMode)
		{
			if (!(dis < attackFollowDis))
			{
				float forwardDis = dis - attackFollowDis;
				SetPos(GetPos() + transform.forward * forwardDis);
			}
		}
		
		UpdateMoveLimitByBattleScene();
		
		lastPenetrateMark = penetrateMark;
	}
	
	public virtual void LockMove(Vector3 pos)
	{
		lockMovePos = pos;
		inLockMoveState = true;
	}
	
	public virtual void UnlockMove()
	{
		inLockMoveState = false;
	}
	
	public virtual void UpdateBattleLine()
	{
		GameManager.Instance().UpdateBL();	
	}
	
	public virtual IEnumerator FaceToOpponent()
	{
		// Waits one frame when the opponent resynced this frame.
		if (opponent.updateFlagForLimit)
			yield return null;

		// Face angle to turn forward to right
		
		Quaternion toRight = default(Quaternion);
		// toRight is the rotation from +x to the current forward, so its yaw is the current
		// heading measured from +x.
		toRight.SetFromToRotation(new Vector3(1, 0, 0), transform.forward);
			
		BattleLine bl = GameManager.Instance().GetBL();
		
		// P2 uses the reversed line, so the two fighters face opposite ways along it.
		if (playerID == PlayerID.PID_P2)
			bl = bl.Reverse();
	
		// Rotating about forcusPoint keeps that point fixed. A line angle of 30 with a heading of
		// 10 turns the fighter 20 degrees.
		transform.RotateAround(forcusPoint.position, transform.up, 
			bl.angle - toRight.eulerAngles.y);
	}
	
	public virtual void CheckAttackFollow()
	{
		// Following stays on only while this fighter attacks a staggered opponent.
		if (state != CharacterState.CS_Attack)
			inAttackFollowMode = false;
		else
			inAttackFollowMode = (opponent.state == CharacterState.CS_Hurt);
	}
	
	public virtual bool CheckAttack(AttackType attacktype)
	{
		bool checkValidAttack = false;
		
		if (inSmashAttack && attackActionQueue.length > 0)
			checkValidAttack = false;
		
		AttackActions lastAttack = default(AttackActions);
		if (attackActionQueue.length > 0)
			lastAttack = (AttackActions)attackActionQueue[attackActionQueue.length - 1];
			
		// During an SSK combo, SK is refused and other types are accepted until sskComboLimit
		// reaches 10.
		if (sskInQueue)
		{
			if (attacktype == AttackType.AT_SK)
				checkValidAttack = false;
			else
				checkValidAttack = sskComboLimit < 10;
		}
		else
		{
			// Otherwise SK cannot follow SK, and a queue of up to three steps accepts anything. At
			// four steps, P is refused and other types are refused too once finalKickTooLate is
			// set; at five, nothing fits. After P1 P2 P3 P4, a K is accepted unless the P4 step
			// already raised the flag.
			if ((lastAttack == AttackActions.AA_SK) && 
			   (attacktype == AttackType.AT_SK))
				checkValidAttack = false;
			// Number just in queue can allow add 1 attack more
			else if (attackActionQueue.length < 4)
				checkValidAttack = true;
			else if (attackActionQueue.length == 4)
			{
				if (attacktype == AttackType.AT_P)
					checkValidAttack = false;
				else
					checkValidAttack = !finalKickTooLate;
			}
			else
				checkValidAttack = false;
		}
		
		return checkValidAttack;
	}
	
	public virtual void SequenceAttack(AttackType[] attacks)
	{
		// Builds a whole queue at once, capped at five steps. A P when the queue already holds
		// four ends the loop, so [P,P,P,P,P,K] yields four steps and the K is dropped.
		curAttackID = -1;
		attackActionQueue.Clear();
		
		int themaxnum = 5; 
		
		foreach (AttackType attack in attacks)
		{
		    if (attackActionQueue.length >= themaxnum)
				break;
		
			if (attack == AttackType.AT_SK)
			{
				Debug.Log("Do SK");
				AddAttackAction(AttackActions.AA_SK);
			}
			else if (attack == AttackType.AT_P)
			{
				if (attackActionQueue.length >= 4)
					break;
				
				if (!sskInQueue)
				    AddAttackAction((AttackActions)attackActionQueue.length);
				else
					AddAttackAction((AttackActions)Random.Range(0, 3));
			}
			else if (attack == AttackType.AT_K)
			{
				if (!sskInQueue)
			    	AddAttackAction((AttackActions)((int)AttackActions.AA_K1 + attackActionQueue.length));
				else
					AddAttackAction((AttackActions)((int)AttackActions.AA_K1 + Random.Range(0, 4)));
			}
			else if (attack == AttackType.AT_SSK)
			{
				Debug.Log("Do SSK "+attackActionQueue.length);
				AddAttackAction(AttackActions.AA_SSK);
			}
		}
			
		// The coroutine runs up to its first yield before SetState, so DoNextAttack still sees the
		// old state and treats this as a fresh combo.
		StartCoroutine_Auto(DoNextAttack());
		
		SetState(CharacterState.CS_Attack);
	}
	
	public virtual bool HaveMadeSmash()
	{
		return madeSmashAttack > 0;
	}
	
	public virtual void DoSmashAttack(AttackType type)
	{
		// Replaces any queue with the character's single smash action and suppresses the next
		// UpdateMoveLimit distance rules.
		skipLimitThisFrame = true;
		TimerManager.Instance().CancleInvoke(gameObject, "UpdateCharacterMove");
		
		if (!updatedPosInThisFrame) UpdatePosAfterAction("DoSmashAttack");
		
		UnlockMove();
		dodgeSuccess = false;
		
		inSmashAttack = true;
		
		curAttackID = -1;
		attackActionQueue.Clear();
		
		AttackActions smashAttack;
		if (type == AttackType.AT_P)
			smashAttack = characterData.smashP;
		else
			smashAttack = characterData.smashK;
		
		Debug.Log("Do Smash");
		AddAttackAction(smashAttack);
			
		SetState(CharacterState.CS_Attack);
		
		// Unlike SequenceAttack, the state is already CS_Attack here, so DoNextAttack skips its
		// battle-line and facing step.
		StartCoroutine_Auto(DoNextAttack());
	}
	
	public virtual void Attack(AttackType attacktype)
	{
		if (CheckAttack(attacktype))
		{
			AttackActions action;
			action = default(AttackActions);
			
			// The first press starts a new combo: the flags reset, the queue restarts with P1, K1,
			// SSK or SK, and DoNextAttack plays it.
			if (state != CharacterState.CS_Attack)
			{
				usedSSKToKnockDown = false;
				curAttackID = -1;
				attackActionQueue.Clear();
				
				finalKickTooLate = false;
				
				if (attacktype == AttackType.AT_P)
					action = AttackActions.AA_P1;
				else if (attacktype == AttackType.AT_K)
					action = AttackActions.AA_K1;
				else if (attacktype == AttackType.AT_SSK)
					action = AttackActions.AA_SSK;
				else
					action = AttackActions.AA_SK;
				
				AddAttackAction(action);
				
				StartCoroutine_Auto(DoNextAttack());
			
				SetState(CharacterState.CS_Attack);
			}
			else
			{
				// Later presses only append. P picks the enum value equal to the current queue
				// length (a queue of 2 yields value 2), and K adds that length to AA_K1; during
				// SSK both are random. Taking the next command is paused until DoNextAttack turns
				// it back on.
				if (attacktype == AttackType.AT_P)
					if (!sskInQueue)
				    	action = (AttackActions)attackActionQueue.length;
					else
						action = (AttackActions)Random.Range(0, 3);
				else if (attacktype == AttackType.AT_K)
					if (!sskInQueue)
				    	action = (AttackActions)((int)AttackActions.AA_K1 + attackActionQueue.length);
					else
						action = (AttackActions)((int)AttackActions.AA_K1 + Random.Range(0, 3));
				else if (attacktype == AttackType.AT_SK)
					action = AttackActions.AA_SK;
				else
					action = AttackActions.AA_SSK;
				
				AddAttackAction(action);
				
				controller.EnableGetNextAttackCommand(false);
			}
		}
	}
	
	public virtual AttackActions GetCurAttackType()
	{
		return curAttackType;
	}
	
	public virtual IEnumerator DoNextAttack()
	{
		// Only when neither fighter is attacking does it wait a frame if the opponent moved, turn
		// toward it, and clear the hit count.
		if (state != CharacterState.CS_Attack && 
			opponent.state != CharacterState.CS_Attack)
		{
			if (opponent.flagForChangeSideBug)
			    yield return null;
			
			UpdateBattleLine();

			StartCoroutine_Auto(FaceToOpponent());
			
			GameManager.instance.ClearHitCount();
		}
		
		curActionADZonePeriod = 0;
		
		// Advances to the next step. Past the end the fighter returns to CS_Idle and the coroutine
		// stops.
		curAttackID = curAttackID + 1;
		
		if (curAttackID >= attackActionQueue.length)
		{
			SetState(CharacterState.CS_Idle);
		    yield break;
		}
		
		curAttackType = (AttackActions)attackActionQueue[curAttackID];
		curAttackAction = characterData.GetAttackData(curAttackType);
		
		if (curAttackAction.needUpdatePos) RecordCharacterPos();
		
		float speedScale = 1;
		
		// speedScale turns clip times into real delays: a clip at speed 2 gives 0.5, halving every
		// zone time.
		if (animation[curAttackAction.animName].speed != 0) speedScale = 1 / animation[curAttackAction.animName].speed;
		
		// No attack zones are armed against a knocked-down opponent, so the step cannot hit.
		if (opponent.GetState() != CharacterState.CS_KnockDown)
		{
			float aztime = 0;
			
			int azindex = 0;
	
			for ( ; azindex < curAttackAction.azCount; azindex = azindex + 1)
			{
				aztime = RuntimeServices.UnboxSingle(curAttackAction.azStartTimes[azindex]);
			
				if (aztime > 0)
			    		TimerManager.Instance().InvokeFunction(gameObject, "SetAttackZone", aztime * speedScale);
				else
				    	SetAttackZone();
				
				aztime = RuntimeServices.UnboxSingle(curAttackAction.azEndTimes[azindex]);
				
				// An end time of -1 keeps the zone active until the clip ends.
				if (aztime == -1) aztime = animation[curAttackAction.animName].length;
				
				TimerManager.Instance().InvokeFunction(gameObject, "ClearAttackZone", aztime * speedScale);
			}
		}
		
		if (curAttackType == AttackActions.AA_SK)
		{
			skFinish = false;
			// FinishSK is timed to the start of the last zone; after that, skFinish lets DoHurt
			// treat the SK as a final blow.
			TimerManager.Instance().InvokeFunction(gameObject, "FinishSK", RuntimeServices.UnboxSingle(curAttackAction.azStartTimes[curAttackAction.azCount - 1]) * speedScale);
			
			if (characterID == CharacterID.No7) flagForNo7SK = true;
		}
		else if (curAttackType == AttackActions.AA_SSK)
			StartCoroutine_Auto(DoPowerAttack());
		
		curAttackAction.StartAction(animation[curAttackAction.animName].length);
		
		PlayAttackSound();
		
		animation.Stop();
		animation.Play(curAttackAction.animName);
		
		// The step ends when its clip ends, scaled the same way as the zone times.
		TimerManager.Instance().InvokeFunction(gameObject, "FinishOneAttackAction", 
			animation[curAttackAction.animName].length * speedScale);
		
		controller.EnableGetNextAttackCommand(true);
			
		PlayDodgeSound();
	}
	
	public virtual void FinishOneAttackAction()
	{
		justFinishOneAttack = true;
		
		float waitTime = 0;
		
		waitTime = curAttackAction.FinishAction();
		
		if (curAttackAction.needUpdatePos) 
			UpdatePosAfterAction("FinishOneAttackAction");
		
		// While more steps are queued, the next one starts. Each non-SSK step in an SSK combo
		// raises sskComboLimit.
		if (curAttackID < attackActionQueue.length - 1)
		{
			StartCoroutine_Auto(DoNextAttack());
			
			if (sskInQueue && curAttackAction.animName != "SSK")
				sskComboLimit = sskComboLimit + 1;
		}
		else
		{
			// For power attack need recover time scale
			if (sskInQueue)
			{
				// The end of an SSK combo restores normal time scale and lighting.
				GameManager.Instance().StartCoroutine_Auto(GameManager.Instance().UpdateLightsForPowerUp(false));
				Time.timeScale = 1.0f;
			}
			
			curAttackID = -1;
			attackActionQueue.Clear();
			
			// Freezes attacks for freezeTime minus the wait that FinishAction returned, but only
			// when both values are positive. For example, 0.5 and 0.2 give a 0.3 freeze.
			if (!(curAttackAction.freezeTime <= 0) && 
				!(curAttackAction.freezeTime - waitTime <= 0))
			{
				FreezeCharacter();
				TimerManager.Instance().InvokeFunction(gameObject, "UnfreezeCharacter", curAttackAction.freezeTime - waitTime);
			}
		
			DoIdle();
			
			// justFinishAttack is set below and cleared after attackFlagKeepTime (0.4) or by
			// ClearUpdatePosFlag.
			TimerManager.Instance().InvokeFunction(gameObject, "ClearJustFinishAttackFlag", attackFlagKeepTime);
			
			controller.PrepareNextAttackSequence();
			
			// The opponent is released and its life bar starts dropping only once the whole combo
			// is over.
			opponent.lifeBar.StartDecrease();
			opponent.Unlocked();
			
			justFinishAttack = true;
			
			sskInQueue = false;
			sskComboLimit = 0;
			
			TimerManager.Instance().InvokeFunction(GameManager.instance.gameObject, "ClearHitCount", 1);
			
			curAttackType = AttackActions.AA_Count;
		}
		
		// Runs after every step, not only the last. A smash step opens the 10-call window that
		// HaveMadeSmash reports.
		madeSmashAttack = inSmashAttack ? 10 : 0;
		inSmashAttack = false;
		
		TimerManager.Instance().InvokeFunction(gameObject, "ClearJustFinishOneAttackFlag", 0.2f);
	}
	
	public virtual void SetAttackZone()
	{		
		int adzFlag;
		foreach (ADZone zone in adZones)
		{ 
		    adzFlag = ADZone.ADZoneFlag[(int)zone.curZoneName];

		    // Arms each zone whose flag bit is set in the mask for the current period. Power rises
		    // by a quarter in power-up state, so 40 becomes 50.
		    if ((adzFlag & curAttackAction.adZones[curActionADZonePeriod]) != 0)
		    {
			    zone.SetADCheckFlag();
			    zone.SetPower((int)(curAttackAction.power * (inPowerUpState ? 1.25f : 1)));
			
			    haveADZoneActive = true;
		    }
		}
		
		// Moves to the next period. curActionADZonePeriod must stay below the action's mask count
		// for the next call.
		curActionADZonePeriod = curActionADZonePeriod + 1;
	}
	
	public virtual void ClearAttackZone()
	{
		foreach (ADZone zone in adZones)
		{	
		    zone.ClearADCheckFlag();
		}
		
		// Disarms every zone at once, whichever period armed it.
		haveADZoneActive = false;
	}
	
	public virtual bool IsBLSynchronization()
	{
		return isBLSynchronization;
	}
	
	public virtual bool IsOutOfBorder()
	{
		return outOfBorder;
	}
	
	public virtual void FinishSK()
	{
		skFinish = true;
	}
	
	public virtual void UpdateTrajectory()
	{
	}
	
	public virtual Rect GetBFZone()
	{
		Vector2 centerOff = frontierCenterOff[(int)Global.instance.GetStageID()];
		// The same stage rectangle that IsOutOfBattleScene and UpdateMoveLimitByBattleScene build
		// for stages other than S2.
		return new Rect(GameManager.instance.GetBattleFieldCenterPos().x - stageFrontier.x + centerOff.x, 
		         GameManager.instance.GetBattleFieldCenterPos().z - stageFrontier.y + centerOff.y, 
		         stageFrontier.x * 2, stageFrontier.y * 2);
	}
	
	public virtual void UseOriginalTex()
	{
		int texindex = 0;
		
		foreach (Material mat in matsForInjured)
		{
		    // Null materials are skipped without advancing the index, so the Nth non-null material
		    // gets the Nth original texture.
		    if (mat)
		    {
		    	mat.mainTexture = oriTexForInjured[texindex];
		    	texindex = texindex + 1;
		    }
		}
		
		int texindex2 = 0;
		foreach (Material mat in matsForZombie)
		{
		    if (mat)
		    {
		    	mat.mainTexture = oriTexForZombie[texindex2];
		    	texindex2 = texindex2 + 1;
		    }
		}
		
		texState = TexState.Original;
	}
	
	public virtual void UseInjuredTex()
	{
		int texindex = 0;
		
		foreach (Material mat in matsForInjured)
		{
		    if (mat)
		    {
		    	// Loads <characterID>_<index>_Injured, where characterID is written as its enum
		    	// name.
		    	mat.mainTexture = (Texture)Loader.Load(string.Empty + characterID + "_" + texindex + "_Injured");
		    	texindex = texindex + 1;
		    }
		}
		
		texState = TexState.Injured;
		
		// At or below 40% HP the fighter switches to the exhausted stand and the low camera.
		if (!(characterHP > characterData.initHP * 0.4f))
		{
			characterAnim.SetExhaustedStand(true);
			
			CameraControl.instance.UseLowCamera();
		}
		
		// A survival-mode P1 records injury level 1 in the profile, which ResetCharacteState reads
		// on the next round.
		if (playerID == PlayerID.PID_P1 &&
			Global.instance.GetCurMode() == GameMode.GM_Survival)
			Profile.Instance().PlayerInjured(1);
	}
	
	// Edit for certain character's use original texture
	// as injured!!
	public virtual void UseInjuredTex2()
	{
		int texindex = 0;
		
		foreach (Material mat in matsForInjured)
		{
		    if (mat)
		    {
		    	// Like UseInjuredTex, but loads <characterID>_<index> through ResMgr, marks
		    	// Injured2 and records injury level 2. IsInjured stays false for this state.
		    	mat.mainTexture = (Texture)ResMgr.LoadRes(string.Empty + characterID + "_" + texindex);
		    	texindex = texindex + 1;
		    }
		}
		
		texState = TexState.Injured2;
		
		if (!(characterHP > characterData.initHP * 0.4f))
		{
			characterAnim.SetExhaustedStand(true);
			
			CameraControl.instance.UseLowCamera();
		}
		
		if (playerID == PlayerID.PID_P1 &&
			Global.instance.GetCurMode() == GameMode.GM_Survival)
			Profile.Instance().PlayerInjured(2);
	}
	
	public virtual void UseUndeadTex()
	{
		int texindex = 0;
		
		foreach (Material mat in matsForZombie)
		{
		    if (mat)
		    {
		    	mat.mainTexture = (Texture)Loader.Load(string.Empty + characterID + "_" + texindex + "_Zombie");
		    	texindex = texindex + 1;
		    }
		}
		
		texState = TexState.Undead;
		
		// Undead always uses the exhausted stand and the low camera, whatever the HP.
		characterAnim.SetExhaustedStand(true);
		CameraControl.instance.UseLowCamera();
	}
	
	public virtual void UpdateForInjured()
	{	
		// Switches to the injured textures only at or below 40% of initHP.
		if (!(characterHP > characterData.initHP * 0.4f))
		{
			UseInjuredTex();
		}
	}
	
	public virtual void StoreOriginalTex()
	{
		// One slot per material; null materials leave trailing slots null.
		originalTex = new Texture[matsForInjured.Length];
	
		int texindex = 0;
		
		foreach (Material mat in matsForInjured)
		{
		    if (mat)
		    {
		    	originalTex[texindex] = mat.mainTexture;
		    	texindex = texindex + 1;
		    }
		}
	}
	
	public virtual bool IsInjured()
	{
		return (texState == TexState.Injured);
	}
	
	public virtual bool IsZombie()
	{
		return (texState == TexState.Undead);
	}
	
	public virtual void UpdatePower(GainPowerType type)
	{	
		if (usePowerSystem && !sskInQueue)
		{
			// Gain scales with the current hit count: type index 0 at three hits adds 60, while
			// index 2 adds nothing. No power is gained during an SSK combo.
			int changedValue = Character.gainPowerValues[(int)type] * GameManager.Instance().GetHitCount();
			
			powerSystem.UpdatePowerValue(changedValue);
		}
	}
	
	public virtual void StartPowerUp()
	{	
		if (usePowerSystem)
		{
			Debug.Log("Start power up");
			
			// inPowerUpState raises zone power by a quarter in SetAttackZone and keeps
			// GetPowerState from reporting level 1.
			inPowerUpState = true;
			
			ShowPowerUpEffect();
			
			powerSystem.PowerUp1();
			
			GameManager.Instance().powerUpAudios[(int)playerID].Play();
			
			GameManager.Instance().StartCoroutine_Auto(GameManager.Instance().UpdateLightsForPowerUp(true));
		}
	}
	
	public virtual void StopPowerUp()
	{
		if (usePowerSystem)
		{
			inPowerUpState = false;
		
			HidePowerUpEffect();
			
			powerSystem.StopPowerUp();
			
			GameManager.Instance().StartCoroutine_Auto(GameManager.Instance().UpdateLightsForPowerUp(false));
			
			GameManager.Instance().powerUpAudios[(int)playerID].Stop();
		}
	}
	
	public virtual int GetPowerState()
	{
		if (usePowerSystem)
	    {
		    // Level 2 is reported even during power-up. Level 1 is reported only when not already
		    // powered up, and 0 when the power system is off.
		    if (powerSystem.IsLevel2Ready())
			    return 2;
		
		    if (powerSystem.IsLevel1Ready() && !inPowerUpState)
			    return 1;
	    }
		
		return 0;
	}
	
	public virtual void ShowPowerUpEffect()
	{
	}
	
	public virtual void HidePowerUpEffect()
	{
		if (powerUpEffect)
		{
			powerUpEffect.SetActiveRecursively(false);
			powerUpEffect.animation.Stop();
		}
	}
	
	public virtual IEnumerator DoPowerAttack()
	{
		if (usePowerSystem)
		{
			Debug.Log("Start SSK queue!");
			
			// Time slows to 0.6. WaitForSeconds counts scaled time, so the 0.5 wait lasts about
			// 0.83 real seconds before time speeds to 1.4. FinishOneAttackAction resets it to 1 at
			// the end of the combo.
			sskInQueue = true;
			
			Time.timeScale = 0.6f;
			
			powerSystem.PowerUp2();
			
			GameManager.Instance().StartCoroutine_Auto(GameManager.Instance().UpdateLightsForPowerUp(true));
			
			GameManager.Instance().powerUpAudios[(int)playerID].Play();
			
			yield return new WaitForSeconds(0.5f);
			
			Time.timeScale = 1.4f;
		}
	}
	
	public virtual bool InPowerUpState()
	{
		return inPowerUpState && usePowerSystem;
	}
	
	public virtual bool IsUseSSK()
	{
		return curAttackAction != null && curAttackAction.animName == "SSK";
	}
	
	public virtual void AddAttackAction(AttackActions action)
	{
		// Actions are boxed into the UnityScript Array, and readers cast them back to
		// AttackActions.
		attackActionQueue.Add(action);
	}
	
	public virtual bool IsUsedSSKInQueue()
	{
		// Reset to false by Attack whenever a new combo starts.
		return usedSSKToKnockDown;
	}
	
	public virtual int GetEnergy()
	{
	    // Reports 0 when the power system is off; SetEnergy likewise ignores writes then.
	    if(!usePowerSystem) return 0;
		return powerSystem.GetEnergy();
	}
	
	public virtual void SetEnergy(int energy)
	{
	    if(!usePowerSystem) return;
		powerSystem.SetEnergy(energy);
	}
}
