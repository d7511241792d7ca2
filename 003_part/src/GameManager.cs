/*
 * Runs one fight scene as a per-frame state machine over GameMainState. ModeInit asks the mode
 * logic for the next battle. Loading spreads resource loading over eleven frames. Intro1 and
 * Intro2 turn the camera around each fighter while a voice line plays. Fighting drives both
 * Character objects, the clock and the KO checks, and DeadShow, FightResult and UnlockNew cover
 * the end of a round. Update starts the GameUpdate coroutine each frame, LateUpdate then fixes
 * movement limits, the battle line and the camera, and OnGUI draws whatever the current state
 * needs. Order matters: the players must be loaded before Init, SetVolume and StartRound touch
 * them, and several coroutines set the next state before their first yield so that the next frame
 * does not repeat the transition.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
/// <summary>
/// Game main system.
/// This script is in control of everything.
/// </summary>
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Length of the current combo. It goes up in UpdateHitCount and is reset by ClearHitCount or
	/// by a side change in ShowP1HitCount; OnGUI draws it only while it is non-zero.
	/// </summary>
	protected int hitCount;
	/// <summary>
	/// Picks the screen side for the hit counter in OnGUI: false draws it on the left, true on the
	/// right.
	/// </summary>
	protected bool showP1HitCount;
	public virtual void ShowP1HitCount (bool p)
	{
		// A change of side starts the count again. Setting the same side twice keeps the running
		// count.
		if(p!=showP1HitCount)
			hitCount=0;
		showP1HitCount=p;
	}
	
	protected   InputManager inputManager;
	protected  TimerManager timerManager;
	
	protected GameObject p1Prefab;
	protected GameObject p2Prefab;
	
	protected GameObject	chLightRootObj;
	
	
	/// <summary>
	/// Filled at load step 5 from the stage's Stage component. The array stays parallel to
	/// stageLightsLuminance.
	/// </summary>
	protected Light[] stageLights;
	/// <summary>
	/// Each light's intensity as loaded. StartRound restores it, and the power-up fades scale it,
	/// so neither ends up compounding an earlier dim.
	/// </summary>
	protected float[] stageLightsLuminance;
	
	/// <summary>
	/// Index 0 is P1 and index 1 is P2, which matches (int)PlayerID throughout. Both slots stay
	/// null until load step 2 runs.
	/// </summary>
	protected Character[] players=new Character[2];
	protected Texture hitsMark;
	public GUIStyle hitCountStyle;
	public Texture2D loadingBG;
	public Texture2D powerUpLabel;
	protected Transform battleFieldCenter;
	public PauseMenu pauseMenu;
	public FightEndMenu endMenu;
	public GameObject hudObj;
	public GameObject loadingScreen;
	public HighScore highscore;
	/// <summary>
	/// Returned by CanResume. StartBattle and ShowRoundResult set it, and ShowUnlockScreen
	/// overwrites it.
	/// </summary>
	protected bool canResume=true;
	public virtual void Awake(){
		MyGUI.Instance().ClearElements();
		useGUILayout=false;
		// A 1x1 black texture that is stretched over the whole screen as the background for the
		// loading and unlock screens.
		loadingBG=new Texture2D(1,1);
		loadingBG.SetPixel(0,0,Color.black);
		loadingBG.Apply();
		// Must be set before GenerateGameModeLogic, in case the mode component's InitModeLogic
		// reaches back through GameManager.Instance().
		instance=this;
		GenerateGameModeLogic();
		
		// Make the mark in the middle of the screen.
		fightMarkObjs[(int)FightMark.WellDone].guiTexture.texture=ResMgr.LoadRes("ML/Training/TrainingWellDone");
		// Centres the WellDone mark horizontally by giving it an inset that starts half a texture
		// width left of its anchor. For example, a 256-pixel-wide texture gets x=-128 and
		// width=256.
		Rect inset=fightMarkObjs[(int)FightMark.WellDone].guiTexture.pixelInset;
		inset.x=-fightMarkObjs[(int)FightMark.WellDone].guiTexture.texture.width/2;
		fightMarkObjs[(int)FightMark.WellDone].guiTexture.pixelInset=inset;
		inset=fightMarkObjs[(int)FightMark.WellDone].guiTexture.pixelInset;
		inset.width=fightMarkObjs[(int)FightMark.WellDone].guiTexture.texture.width;
		fightMarkObjs[(int)FightMark.WellDone].guiTexture.pixelInset=inset;
		
		Input.multiTouchEnabled=true;

		hitsMark=ResMgr.LoadRes("ML/Fighting UI/HitCount");
		
		if(Global.IsBigScreen()){
			whiteLine=(Texture2D)Resources.Load("Tex/Arcade_LoadScreen_Line");
			whiteLine2=(Texture2D)Resources.Load("Tex/Arcade_LoadScreen_Line2");
		}
	}
	protected   GameModeLogic curGameModeLogic;
	/// <summary>
	/// The code compares this with &lt; and &gt; in several places, so it depends on the declared
	/// order of GameMainState: ModeInit and Loading come first, and Pause comes before DeadShow.
	/// </summary>
	public   GameMainState 	state=GameMainState.ModeInit;
	
	/// <summary>
	/// Round length in seconds. InitFight and StartRound copy it into countDownTimer.
	/// </summary>
	protected static float roundTime=60f;
	public virtual void Start(){
		UISoundMgr.Instance().StopAllSound();
	}
	public virtual Vector3 GetBattleFieldCenterPos(){
		return battleFieldCenter.position;
	}
	
	public GameObject[] fightMarkObjs;
	public AudioSource fightMarkSound;
	
	public static GameManager instance;
	
	public static GameManager Instance(){
		return instance;
	}
	public virtual void Init()
	{		
		// Both managers are cached here and used every frame afterwards. This runs from load step
		// 5, so Update only reaches them once state is past Loading.
		inputManager=InputManager.Instance();
		timerManager=TimerManager.Instance();
		
		inputManager.Init();
		// Without a BattleFieldCenter object, battleFieldCenter stays unset, and
		// GetBattleFieldCenterPos then has nothing to read.
		GameObject obj= GameObject.Find("BattleFieldCenter");
		if(obj)
			battleFieldCenter=obj.transform;
		
		SetVolume();
	}
	/// <summary>
	/// Seconds left in the round. UpdateCountDownTimer counts it down only after StartFight has set
	/// counterStart.
	/// </summary>
	protected   float countDownTimer;
	
	/// <summary>
	/// Distance between the fighters, refreshed at the end of every LateUpdate past Loading.
	/// </summary>
	protected   float 	chdis;
	
	protected bool isGameReady;
	
	/// <summary>
	/// Keeps survival music running across battles: once it is set, Loading no longer restarts the
	/// BGM.
	/// </summary>
	protected bool survivalBGMStarted;
	/// <summary>
	/// Guards the unlock screen so that a held key or touch only starts FinishUnlockScreen once.
	/// </summary>
	protected bool finishUnlock;
	public virtual void SetState(GameMainState newstate)
	{
		// The branch below still runs when the state is already Loading, so every
		// SetState(Loading) picks a new tip.
		if(state!=newstate){
			state=newstate;
		}
		if(newstate==GameMainState.Loading){
			// Random.Range with int arguments leaves out the upper bound, so the index runs from 0
			// to tips.Length-1. Only the length of tips is read; the tip shown is the texture
			// whose name ends in that index, for example "ML/Load Screens/LoadScreen_Tip3".
			curTipID=Random.Range(0,tips.Length);
			string path="ML/Load Screens/";
			string prefix=(Global.instance.GetCurMode()!=GameMode.GM_Arcade)?"LoadScreen_Tip":"Arcade_LoadScreen_Tip";
			path+=(prefix+curTipID);
			curTipTex=ResMgr.LoadRes(path);
		}
	}
	
	protected AudioClip bgmSound;
	
	public AudioSource bgmAudio;
	// The main loop of the game
	public virtual void Update () {
		// Input and timers only tick once loading is over. Input also stays frozen while paused
		// and through the end-of-round states.
		if(state>GameMainState.Loading){
			if(state!=GameMainState.Pause 
			  && state!=GameMainState.DeadShow
			  && state!=GameMainState.FightResult
			  && state!=GameMainState.UnlockNew
			  && state!=GameMainState.Loading)
				inputManager.GameUpdate();
			timerManager.GameUpdate();
		}
		// Starts a new coroutine every frame. Each one runs the switch once and returns, except
		// the Loading branch, which waits 0.2 seconds after starting the intro.
		StartCoroutine(GameUpdate());
	}
	
	protected bool pausedByInterrupt;
	
	public virtual void LateUpdate(){
		if(state<=GameMainState.Loading)return;
		if(state==GameMainState.Fighting){
			// Order matters: the move limits and side moves are applied first, then the per-frame
			// position flags are cleared, then the battle line is rebuilt if a fighter left the
			// border, and only after that are the static focus points taken.
			players[0].UpdateMoveLimit();
			players[1].UpdateMoveLimit();
			players[0].UpdateForSideMove();
			players[1].UpdateForSideMove();
			players[0].ClearUpdatePosFlag();
			players[1].ClearUpdatePosFlag();
				if(players[0].IsOutOfBorder()||players[1].IsOutOfBorder())
					UpdateBL();
			
			players[0].UpdateStaticForcusPos();
			players[1].UpdateStaticForcusPos();
		}else if(state==GameMainState.DeadShow)
		{
			// After a KO only the stage bounds limit movement; the opponent-based limits are not
			// applied.
			players[0].UpdateMoveLimitByBattleScene();
			players[1].UpdateMoveLimitByBattleScene();
		}
		CameraControl.instance.UpdateCamera();
		chdis=players[0].GetDistanceWithOpponent();
	}
	
	
	public virtual IEnumerator GameUpdate(){
		
		switch(state){
		case GameMainState.ModeInit:
			// ModeInit lasts a single frame. The mode logic sets up the next battle, and Loading
			// follows at once.
			if(curGameModeLogic)
				curGameModeLogic.StartNextBattle();
			SetState(GameMainState.Loading);
			break;
		case GameMainState.Loading:

			// Advances loading by one step per frame; see LoadStageRes.
			LoadStageRes();
			
			if(IsLoadFinish()){
				if(Global.instance.GetCurMode()!=GameMode.GM_Survival)
					PlayBGM(true);
				else if(!survivalBGMStarted){
					PlayBGM(true);
					survivalBGMStarted=true;
				}
				
				if(Global.instance.GetCurMode()!=GameMode.GM_Sparring){
					drawLoadingForIntro=true;
					// StartIntro1 runs up to its first yield right away, which includes
					// SetState(Intro1), so the following frames do not enter this branch again.
					// drawLoadingForIntro keeps the loading screen up for 0.2 seconds meanwhile.
					StartCoroutine(StartIntro1());
					yield return new WaitForSeconds(0.2f);
					drawLoadingForIntro=false;
				}else
				{
					// Sparring skips the intros and goes straight into a round.
					players[0].ResetCharacteState();
					players[1].ResetCharacteState();
					StartRound();
				}
			}
			break;
		case GameMainState.FightInit:
			StartRound();
			break;
			
		case GameMainState.Intro1:
			// introStarted stays false until StartIntro1 has begun the camera turn and the voice.
			// Until then this state neither advances nor accepts a skip.
			if(introStarted){
				if(CameraControl.instance.IsIntroRotateFinish() 
				   && !fightMarkSound.isPlaying)
					StartCoroutine(StartIntro2());
				if(introStarted && ((Application.isEditor && Input.GetKeyDown(KeyCode.P))
	  								||Input.touchCount>0 || InputManager.Instance().AnyKeyPressed()))
					StartRound();
			}
			break;
		case GameMainState.Intro2:
			if(CameraControl.instance.IsIntroRotateFinish() 
			   && !fightMarkSound.isPlaying)
				StartRound();
			// A touch, any mapped key, or P in the editor skips the rest of the intro.
			if((Application.isEditor && Input.GetKeyDown(KeyCode.P)) || Input.touchCount>0 
			   || InputManager.Instance().AnyKeyPressed())
				StartRound();
			break;
		case GameMainState.Ready:
			break;
		case GameMainState.Fighting:
			if(pausedByInterrupt)
			{
				PauseFight();
				break;
			}
			DrawBFBorder();
				
			// The clock runs only once StartFight has set counterStart, and never in sparring.
			if(!Global.instance.IsSparringMode() && counterStart)
				UpdateCountDownTimer();
			
			players[0].GameUpdate();
			players[1].GameUpdate();
			
			// Check if one of the player is dead.
			if(CheckCharacterHP()){
				GameOver(JudgeWinner());		
			}
			if(Application.isEditor){
				// In the editor only, 1, 2 and 3 end the fight as a P1 win, a P2 win or a draw.
				if(Input.GetKeyDown(KeyCode.Alpha1))
					GameOver(PlayerID.PID_P1);
				else if(Input.GetKeyDown(KeyCode.Alpha2))
					GameOver(PlayerID.PID_P2);
				else if(Input.GetKeyDown(KeyCode.Alpha3))
					GameOver(PlayerID.PID_Count);
			}
			
			if(InputManager.Instance().IsKeyReleased(GameKey.GK_Pause)){
		        PauseFight();
			}
			CheckBL();
			battleLine.DebugDraw();
			battleLine.IsPointOnLine(players[0].forcusPoint.position);
			break;
		case GameMainState.Pause:
			break;
		
		case GameMainState.DeadShow:
			
			// A skip is accepted only when all three hold: needSkip has been requested,
			// StartEndShow's 0.2-second delay is over, and nobody has skipped yet.
			if(needSkip 
			   && startSkipCheck 
			   && !endShowSkipped ){
				if(Input.touchCount>0 || Input.anyKey || InputManager.Instance().AnyKeyPressed()){
					if(Global.instance.GetCurMode()!=GameMode.GM_Survival){
						Debug.Log("Skip endShowWinner:"+startSkipCheck);
						endShowSkipped=true;
						StartRound();
					}else
					{
						Debug.Log("Skip endShowWinner:"+startSkipCheck);
						// In survival mode only a P1 win can be skipped; it then finishes the
						// round at once instead of waiting in GameOver.
						if(endShowWinner==PlayerID.PID_P1){
							endShowSkipped=true;
							curGameModeLogic.FinishRound(endShowWinner);
						}
					}
				}
			}
			break;
		case GameMainState.UnlockNew:
			if(Input.touchCount!=0 || InputManager.Instance().AnyKeyPressed() || Input.anyKey){
				if(!finishUnlock){
					finishUnlock=true;
					UISoundMgr.Instance().PlayButtonClicked();
					StartCoroutine(FinishUnlockScreen());
				}
			}
			break;
		default:
			break;
		}
		// Runs after every state's branch, Pause and DeadShow included. In the Loading intro path
		// it runs only after the 0.2-second wait.
		curGameModeLogic.UpdateModeLogic();
	}
	
	public virtual Character GetPlayer(PlayerID player){
		// PID_Count and any larger value return null instead of indexing past the two players.
		if(player>=PlayerID.PID_Count)
			return null;
		return players[(int)player];
	}
	
	public virtual float GetLeftTime(){
		return countDownTimer;
	}
	
	public virtual void UpdateCountDownTimer(){
			// Frame time is subtracted and the result clamped at zero. For example, 0.01 left
			// minus a 0.016 frame gives -0.006, which becomes 0. That shows TimeOut and ends the
			// round on remaining HP without a KO mark; state then leaves Fighting, so this runs
			// only once.
			countDownTimer-=Time.deltaTime;
			if(countDownTimer<=0){
				countDownTimer=0;
				ShowMark(FightMark.TimeOut);
				StartCoroutine(GameOver(JudgeWinner(),false));
			}
		HUD.Instance().SetCountDown(countDownTimer);
	}
	public virtual void	CharacterStartAction(){
		players[0].StartAction();
		players[1].StartAction();
	}
	public virtual void	CharacterStopAction(PlayerID player){
		if(player<PlayerID.PID_Count){
			players[(int)player].StopAction();
		}		
	}
	public virtual void LoadGameSoundRes(){
		// Stage S3 always uses Song4. Any other stage picks Song1 to Song3, because the int
		// Random.Range leaves out 4.
		if(Global.instance.GetStageID()==StageID.S3){
			bgmSound=(AudioClip)Loader.Load("Song4");
		}else{
			bgmSound=(AudioClip)Loader.Load("Song"+Random.Range(1,4));	
		}
	}
	
	public virtual void PlayBGM(bool l){
		
		// In survival mode a track that is already playing is left alone, so the music carries on
		// across rounds.
		if(Global.instance.GetCurMode()==GameMode.GM_Survival 
		   && bgmAudio.isPlaying)
			 return;
		bgmAudio.clip=bgmSound;
		bgmAudio.loop=l;
		bgmAudio.Play();
	}
	public virtual void PauseBGM(){
		Debug.Log ("PauseBGM");
		bgmAudio.Pause();
	}
	public virtual void ResumeBGM(){
		Debug.Log ("ResumeBGM");
		bgmAudio.Play();
	}
	
	public virtual bool CheckCharacterHP(){
		// Sparring never ends on HP. Otherwise the round is over as soon as either fighter is at
		// or below zero.
		if(Global.instance.IsSparringMode())
			return false;
		bool f=players[0].GetHP()<=0;
		if(!f){
			f=players[1].GetHP()<=0;
		}
		return f;
	}

	/// <summary>
	/// Returns the fighter with more HP, or PID_Count when both are at 0 or HP is equal. Example:
	/// P1 at 40 and P2 at 70 gives PID_P2.
	/// </summary>
	public virtual PlayerID JudgeWinner(){
		PlayerID winner=PlayerID.PID_Count;
		float p1HP=players[0].GetHP();
		float p2HP=players[1].GetHP();
		if((p1HP<=0 && p2HP<=0) || (p1HP==p2HP) ) 
			winner=PlayerID.PID_Count;
		else if(p1HP<p2HP)
			winner=PlayerID.PID_P2;
		 else if( p2HP<p1HP)
			winner=PlayerID.PID_P1;
		return winner;
	}

	public virtual void GameOver (PlayerID id)
	{
		StartCoroutine(GameOver(id,true));
	}

	public virtual IEnumerator GameOver (PlayerID id,bool showko){
		// Runs synchronously up to the first yield: input is cleared, both fighters stop and
		// DeadShow is set at once. The mode logic is told after 1.5 seconds.
		inputManager.ResetInput();
		endShowWinner=id;
		players[0].StopFight();
		players[1].StopFight();
		// No KO or Perfect mark is shown for a draw (PID_Count) or when showko is false, as after
		// a time out.
		if(id!=PlayerID.PID_Count){
			if(showko)
				ShowKOScreen(id);
		}
		endShowStarted=false;
		SetState(GameMainState.DeadShow);
		yield return new WaitForSeconds(1.5f);
		// The saved resume flag is cleared unless P1 won or the mode is arcade.
		if(!(id==PlayerID.PID_P1 || Global.instance.GetCurMode()==GameMode.GM_Arcade))
		{
			Profile.Instance().SetCanResume(false);
		}
		// A survival win plays the skippable end show first. If the player skips, the DeadShow
		// branch calls FinishRound itself and sets endShowSkipped, so the call here after 5.5
		// seconds is left out.
		if(Global.instance.GetCurMode()==GameMode.GM_Survival && id==PlayerID.PID_P1){
			needSkip=true;
			StartCoroutine(StartEndShow(id));
			yield return new WaitForSeconds(5.5f);
			if(!endShowSkipped)
				curGameModeLogic.FinishRound(id);
			
		}else{
			curGameModeLogic.FinishRound(id);
		}
	}

	public virtual void BattleFinished (bool finish)
	{
		// StartRoundEndShow reads this flag, so it only starts another round when the battle is
		// not finished.
		battleFinished=finish;
	}
	
	public virtual void PauseFight(){
		// EnablePauseMenu(false) blocks pausing, for example during the sparring WellDone
		// sequence.
		if(disablePause)
			return;
		
		UISoundMgr.Instance().PlayButtonClicked();
		// Assigned directly rather than through SetState, so nothing happens beyond the value
		// changing.
		state=GameMainState.Pause;
		players[0].PauseFight();
		players[1].PauseFight();
		timerManager.PauseAllTimer();
		pauseMenu.ShowPauseMenu();
		
		// Clears the key buffer so that the pause key press is not replayed when the fight
		// resumes.
		InputManager.Instance().ResetKeyBuffer();	
	}
	public virtual void ResumeFight(){
		pauseMenu.HidePauseMenu();
		pausedByInterrupt=false;
		state=GameMainState.Fighting;
		players[0].ResumeFight();
		players[1].ResumeFight();
		// In sparring, P2 stays passive while instructions are on. Otherwise its attack is stopped
		// and it fights only if the mode marks the computer as active.
		if(Global.instance.IsSparringMode()){
			SparringMode spar=(SparringMode)curGameModeLogic;
			if(spar.isInsructionOn)
				players[1].StopFight();
			else{
				spar.ComStopAttack();
				
				if(spar.isComActive)
					players[1].StartFight();
				else
					players[1].StopFight();
			}
		}
		
		timerManager.ResumeAllTimer();
	}
	public virtual void DisplayCurrentRound(){
		DisplayReadyFight();
	}
	public virtual void DisplayReadyFight(){
		// StartMove puts the state in Fighting and lets both fighters move during the Ready mark.
		// Attacks and the clock start only 1.5 seconds later, when StartFight runs.
		StartMove();
		HideRoundCount();
		ShowReady();
		// Schedules by method name, and the strings match HideReady, ShowFight, StartFight and
		// HideFight below. At 1.5 seconds Ready gives way to Fight and combat starts; at 2.5
		// seconds the mark is hidden. InitFight and StartRound clear these through RemoveAllTimer.
		TimerManager.Instance().InvokeFunction(gameObject,"HideReady",1.5f);
		TimerManager.Instance().InvokeFunction(gameObject,"ShowFight",1.5f);
		TimerManager.Instance().InvokeFunction(gameObject,"StartFight",1.5f);
		
		TimerManager.Instance().InvokeFunction(gameObject,"HideFight",2.5f);
		isGameReady=true;
	}
	public virtual void DisplayFight(){
		ShowMark(FightMark.Fight);
		TimerManager.Instance().InvokeFunction(gameObject,"HideFight",1);
	}
	public virtual void ShowMark(FightMark mark){
		HideAllMark();
		// Only one mark is visible at a time. fightMarkObjs is indexed by the FightMark value, so
		// its order must follow the enum.
		fightMarkObjs[(int)mark].active=true;
		PlayMarkSound(mark);
	}
	public virtual void PlayMarkSound(FightMark mark){
		// The Fight mark makes no sound in arcade and VS modes.
		if((Global.instance.GetCurMode()==GameMode.GM_Arcade ||
		   Global.instance.GetCurMode()==GameMode.GM_VS) && mark==FightMark.Fight)
			return;
		// The clip has the same name as the enum value, so FightMark.KO loads "KO". If no clip
		// loads, the mark shows in silence.
		string markName=""+mark;
		AudioClip s=(AudioClip)Loader.Load(markName);
		if(s){
			fightMarkSound.clip=s;
			fightMarkSound.loop=false;
			fightMarkSound.Play();
		}
	}
	public virtual void HideAllMark(){
		foreach(GameObject obj in fightMarkObjs)
			obj.active=false;
	}
	public virtual void ShowReady(){
		ShowMark(FightMark.Ready_Fight);
	}
	/// <summary>
	/// Empty. Still scheduled by DisplayReadyFight; the Fight mark that follows hides Ready through
	/// ShowMark.
	/// </summary>
	public virtual void HideReady(){
	}
	public virtual void ShowFight(){
		ShowMark(FightMark.Fight);
	}
	public virtual void HideFight(){
		HideAllMark();
	}
	public virtual void HideRoundCount(){
		HideAllMark();
	}
	
	public virtual void InitCharacterPos(){
		// Needs P1InitPos and P2InitPos objects in the loaded scene.
		GameObject initPos1=GameObject.Find("P1InitPos");
		players[0].transform.position=initPos1.transform.position;
		players[0].transform.rotation=initPos1.transform.rotation;
		GameObject initPos2=GameObject.Find("P2InitPos");
		players[1].transform.position=initPos2.transform.position;
		players[1].transform.rotation=initPos2.transform.rotation;
	}
		
	public virtual void HideLoseCharacter(PlayerID loser){
		players[(int)loser].gameObject.SetActiveRecursively(false);
	}
	public virtual void ShowHUD(){
		hudObj.SetActiveRecursively(true);
		drawHUD=true;
	}
	public virtual void HideHUD(){
		hudObj.SetActiveRecursively(false);
		drawHUD=false;
	}
	
	public virtual void StartMove(){
		SetState(GameMainState.Fighting);
		inputManager.Show();
		ShowHUD();
		
		players[0].StartMove();
		// In sparring, P2 does not move at the start of a round.
		if(!Global.instance.IsSparringMode())
			players[1].StartMove();
	}
	public virtual void StartFight(){
		// Any attack-finish timers left from before are removed before the fighters start.
		TimerManager.Instance().DestroyTimer(players[0].gameObject,"FinishOneAttackAction");
		TimerManager.Instance().DestroyTimer(players[1].gameObject,"FinishOneAttackAction");
		players[0].StartFight();
		if(!Global.instance.IsSparringMode())
			players[1].StartFight();
		// Starts the round clock in the Fighting branch of GameUpdate.
		counterStart=true;
	}
	
	protected bool drawHUD;
	protected bool counterStart;
	protected Texture loadingP1Tex;
	protected Texture loadingP2Tex;
	protected Texture survivalLoadingTex;
	
	public GUIStyle survivalWinStyle;
	
	public Texture dividor;
	
	public Texture2D whiteLine;
	public Texture2D whiteLine2;
	public Texture2D circleTex;
	
	/// <summary>
	/// Horizontal spacing between portraits and progress circles on the arcade loading screen.
	/// </summary>
	protected float beatenPortraitInterval=100;
	protected int curTipID=0;
	protected Texture2D curTipTex;
	/// <summary>
	/// Only the length of this array is used, to choose which tip texture SetState loads.
	/// </summary>
	protected string[] tips=new string[]{
		"The more characters you unlock, the tougher the Arcade-Mode gets. You have to fight against each character once.",
		"Go beyond your limits for the ultimate score in Survival-Mode - Rule the World!",
		"Playing the Survival-Mode, your highest score will be saved on your phone. You can upload it at any time.",
		"New characters and features can be unlocked in Arcade- & Survival-Mode.",
		"How to unlock Undead Warriors? Unlock all characters and complete the Arcade-Mode once more.",
		"Are you fast enough for a counter-attack? Launch a counter-attack which will knock out your opponent for sure!"
		};
	public GUIStyle tipStyle;

	public virtual void DrawLoadingScreen(){
		if(Global.instance.GetCurMode()==GameMode.GM_Arcade){
			ArcadeMode am=(ArcadeMode)curGameModeLogic;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadingBG);
			// The arcade loading screen shows a row of portraits for the opponents fought so far.
			// The current opponent is at full opacity and the earlier ones at 0.3 alpha; circles
			// stand for the opponents still to come.
			GUI.DrawTexture(new Rect(Screen.width-whiteLine.width,85,whiteLine.width,whiteLine.height),whiteLine);
			UnityScript.Lang.Array opList=am.GetOpList();
			int progress=am.GetGameProgress();
			int opID=0;
			CharacterID id;
			bool undead;
			Rect r=new Rect(100,30,0,0);
			Texture2D tex=null;
			string path=null;
			int opCount=opList.length;
			// Centres the row. With a width of 1024 and 8 opponents, 512-(800-20)/2 = 122, and the
			// two offsets then take it to x=109, y=11.
			r.x=Screen.width/2-(opCount*beatenPortraitInterval-20)/2;
			r.x-=13;
			r.y-=19;
			for(int i=0;i<=progress;i++){
				opID=(int)opList[i];
				// An opponent id above CharacterID.Count is an undead variant. The base id is
				// opID-Count-1, so Count+1 maps to id 0.
				undead=opID>(int)CharacterID.Count;
				id=(CharacterID)(undead?opID-(int)CharacterID.Count-1:opID);
				Color c=GUI.color;
				c.a=(i!=progress)?0.3f:1;
				GUI.color=c;
				path="Arcade_LoadScreen_"+id+(undead?"_Undead":"");
				tex=ResMgr.LoadRes(path);
				r.width=tex.width;
				r.height=tex.height;
				GUI.DrawTexture(r,tex);
				r.x+=beatenPortraitInterval;
			}
			Color col=GUI.color;
			col.a=1;
			GUI.color=col;
			r.x+=13;
			r.y+=10;
			// The pre-increment starts the count one past the current opponent. With 8 opponents
			// and progress 2, portraits 0 to 2 are drawn, followed by five circles.
			while(++progress<opList.length){
				GUI.DrawTexture(new Rect(r.x,r.y+10,circleTex.width,circleTex.height),circleTex);
				r.x+=beatenPortraitInterval;
			}
			GUI.Label(new Rect((Screen.width-curTipTex.width)/2+(Screen.width-800)/2+60,
			                   (Screen.height-curTipTex.height)/2,
			                   curTipTex.width,
			                   curTipTex.height),curTipTex,tipStyle);
			id=Global.instance.GetP1ID();
			undead=Global.instance.IsP1Zombie();
			tex=ResMgr.LoadRes("Highscore_"+id+(undead?"_Undead":""));
			// P1's portrait is drawn at three-quarter size in the bottom-left corner.
			Rect portraitRect=new Rect(0,Screen.height-tex.height*0.75f,tex.width*0.75f,tex.height*0.75f);
			GUI.DrawTexture(portraitRect,tex);
		}else if(Global.instance.GetCurMode()==GameMode.GM_Survival){
			if(Global.IsBigScreen())
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),survivalLoadingTex);
			else
				GUI.DrawTexture(new Rect((Screen.width-854)/2,0,854,480),survivalLoadingTex);
			SurvivalMode sm=(SurvivalMode)curGameModeLogic;
			// On small screens the survival art is an 854x480 box centred horizontally, and the
			// win text is shifted by the same offset. A 1024-wide screen gives offX=85.
			float offX=(Screen.width-854)/2;
			Rect winRect=new Rect(45+offX,280,2000,60);
			if(Global.IsBigScreen()){
				winRect=new Rect(600,340,305,70);
				survivalWinStyle.alignment=TextAnchor.UpperRight;
			}
			// Shows the number of the coming fight: winCount+1.
			GUI.Label(winRect,""+(sm.winCount+1),survivalWinStyle);
		}else{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadingBG);
			GUI.DrawTexture(new Rect(Screen.width-whiteLine.width,160,whiteLine.width,whiteLine.height),whiteLine);
			int offY=Global.IsBigScreen()?120:0;
			GUI.DrawTexture(new Rect(0,300+offY,whiteLine2.width,whiteLine2.height),whiteLine2);
			GUI.Label(new Rect((Screen.width-curTipTex.width)/2,
			                   (Screen.height-curTipTex.height)/2+15,
			                   curTipTex.width,
			                   curTipTex.height),curTipTex,tipStyle);
		}
	}

	public virtual void OnGUI(){
		
		if(state==GameMainState.Loading 
		   || state==GameMainState.FightInit
		   || drawLoadingForIntro)
		{
			DrawLoadingScreen();

			
			// curLoadStep is out of 11. Step 5 gives (5/11)*100 = 45.45, which is cut to 45%.
			int percent=(int)((1.0f*curLoadStep/maxLoadStep)*100);
			GUI.Label(new Rect(Screen.width/2-30,20,200,30),"Load..."+percent+"%");
		}
		else if(state==GameMainState.UnlockNew){
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadingBG);
			GUI.DrawTexture(new Rect((Screen.width-unlockedCharacterTex.width)/2,
			             (Screen.height-unlockedCharacterTex.height)/2,
			             unlockedCharacterTex.width,
			             unlockedCharacterTex.height),
			     unlockedCharacterTex);
			
			GUI.DrawTexture(new Rect((Screen.width-unlockedCharacterTextTex.width)/2,
			             (Screen.height-unlockedCharacterTextTex.height)/2-unlockOff,
			             unlockedCharacterTextTex.width,
			             unlockedCharacterTextTex.height),
			     unlockedCharacterTextTex);
		}
		else{
			if(state==GameMainState.FightResult)
				return;
			// HUD extras appear only from Intro1 onwards, with the end menu hidden and drawHUD set
			// by ShowHUD.
			if(state>=GameMainState.Intro1 && !endMenu.enabled && drawHUD)
			{
					HUD.Instance().DrawGUI();
					
					curGameModeLogic.Draw();
					// Measured against an 800-wide layout. The left hit mark's x is
					// width/2-390-(width-800)/2, which is 10 on any even width, and the right one
					// ends 10 pixels from the edge. With a width of 1024, centerStart=112 and the
					// right mark sits at 895.
					int centerStart=(Screen.width-800)/2;
					if(hitCount!=0){
						if(!showP1HitCount){
							GUI.Label(new Rect((Screen.width/2-390-centerStart),
							                       190,
						                          119,
						                           63),
					                     hitsMark);
						
							GUI.Label(new Rect(Screen.width/2-390+17-centerStart,
						                       202,
						                        80,
						                       40),""+hitCount,hitCountStyle);	
						}
						else{
							GUI.Label(new Rect((Screen.width/2+390-119+centerStart),
							                       190,
						                          119,
						                           63),
					                     hitsMark);
						
							GUI.Label(new Rect(Screen.width/2+390-119+17+centerStart,
						                       202,
						                        80,
						                       40),""+hitCount,hitCountStyle);	
						}
					}
				if(players[0].InPowerUpState()){
					// The power-up labels sit flush with the edges: the left one at
					// x=width/2-400-centerStart=0, the right one at width-200.
					GUI.Label(new Rect(Screen.width/2-400-centerStart,
							                       145,
						                          200,
						                           41),powerUpLabel);
				}
				if(players[1].InPowerUpState()){
						GUI.Label(new Rect(Screen.width/2+400-200+centerStart,
							                       145,
						                          200,
						                           41),powerUpLabel);
				}
			}
			if(pauseMenu.enabled)
				pauseMenu.DrawGUI();
		}
	}
	
	public virtual void UpdateHitCount(){
		// Cancels a pending ClearHitCount so that the combo keeps counting. The timer that clears
		// it is not set here.
		TimerManager.Instance().CancleInvoke(gameObject,"ClearHitCount");
		hitCount++;
	}
	public virtual void ClearHitCount(){
		hitCount=0;
	}
	public virtual void ShowRoundResult(PlayerID winner){
		SetState(GameMainState.FightResult);
		// Survival mode shows no Win or Lose mark.
		if(Global.instance.GetCurMode()!=GameMode.GM_Survival)
			ShowMark(winner==PlayerID.PID_P1?FightMark.Win:FightMark.Lose);
		else
			HideAllMark();
		// Arcade can always be resumed; the other modes only after a P1 win.
		if(Global.instance.GetCurMode()==GameMode.GM_Arcade)
			canResume=true;
		else
			canResume=(winner==PlayerID.PID_P1);
		endMenu.StartShow(winner);
		HideHUD();
		inputManager.Hide();
		StartCoroutine(StartEndShow(winner));
	}
	
	public virtual void SetVolume(){
		
   		// Reads both players' audio sources, so it must not run before load step 2 has filled
   		// players. Init calls it at step 5 and step 10 calls it again.
   		bgmAudio.volume=Profile.Instance().GetMusicVolume();
		fightMarkSound.volume=Profile.Instance().GetEffectVolume();
		players[0].characterSoundEffect.volume=Profile.Instance().GetEffectVolume();
		players[0].pkSoundEffect.volume=Profile.Instance().GetEffectVolume();
		players[1].characterSoundEffect.volume=Profile.Instance().GetEffectVolume();
		players[1].pkSoundEffect.volume=Profile.Instance().GetEffectVolume();
	}
	
	public virtual void UpdateGameModeLogic(){
		// Returns without doing anything for every mode.
		GameMode mode=Global.instance.GetCurMode();
		if(mode==GameMode.GM_Arcade){
			return;
		}
		if(mode==GameMode.GM_VS){
			return;
		}
		if(mode==GameMode.GM_Sparring){
			return;
		}
		if(mode==GameMode.GM_Survival){
			return;
		}
	}
	
	public virtual void UpdateArcadeMode(){
	}
		
	protected GameObject stagePrefab;
	protected GameObject stageObj;
	
	protected GameObject charactersObj;
	
	/// <summary>
	/// Loading has 11 single-frame steps, 0 to 10. Step 10 jumps straight to maxLoadStep, which
	/// makes IsLoadFinish true.
	/// </summary>
	protected int maxLoadStep=11;
	protected int curLoadStep;
	public virtual void LoadStageRes(){
		// One step runs per call, and GameUpdate calls this once per Loading frame. StartLoadRes
		// resets the counter to 0.
		if(curLoadStep==0){
			if(Global.instance.GetCurMode()!=GameMode.GM_Survival)
				bgmAudio.Stop();
			CharacterID id=Global.instance.GetP1ID();
			// Character ids above Count are undead variants that share the base character's
			// scene, 9 ids lower.
			if(id>CharacterID.Count)
				id-=9;
			// The P1 scene is named after the reduced id plus "_1", and P2's below uses "_2".
			Application.LoadLevelAdditive(id+"_1");
			curLoadStep++;
		}else if(curLoadStep==1){
			CharacterID id=Global.instance.GetP2ID();
			if(id>CharacterID.Count)
				id-=9;
			Application.LoadLevelAdditive(id+"_2");
			// Any Characters root left from an earlier battle is destroyed, and a fresh one is
			// made to hold both fighters.
			charactersObj=GameObject.Find("Characters");
			if(charactersObj)
				GameObject.Destroy(charactersObj);
			charactersObj=new GameObject("Characters");
			
			curLoadStep++;
		}else if(curLoadStep==2){
			GameObject p1Obj=null;
			GameObject p2Obj=null;
			// Runs a frame after the additive loads. The objects are looked up by the unreduced
			// id, so an undead P1 is found under its own id with "_1".
			p1Obj=GameObject.Find(Global.instance.GetP1ID()+"_1");
			p1Obj.transform.parent=charactersObj.transform;
			players[0]=(Character)p1Obj.GetComponent(typeof(Character));
			
			p2Obj=GameObject.Find(Global.instance.GetP2ID()+"_2");
			p2Obj.transform.parent=charactersObj.transform;
			players[1]=(Character)p2Obj.GetComponent(typeof(Character));
			curLoadStep++;
		}else if(curLoadStep==3){
			
			// Does no work; it only spends a frame.
			curLoadStep++;
		}else if(curLoadStep==4){
			// The stage prefab index is one above the enum value, so stage 0 loads
			// "Stages/Stage1".
			int id=(int)Global.instance.GetStageID()+1;
			stagePrefab=(GameObject)Resources.Load("Stages/Stage"+id);
			
			curLoadStep++;
		}else if(curLoadStep==5){
			stageObj=(GameObject)Instantiate(stagePrefab);
			Stage s=(Stage)stageObj.GetComponent(typeof(Stage));
			
			chLightRootObj=s.chLightsRootObj;
			
			stageLights=new Light[s.stageLights.Length];
			
			stageLightsLuminance=new float[stageLights.Length];
			
			for(int i=0;i<stageLights.Length;i++)
			{
				stageLights[i]=s.stageLights[i];
				stageLightsLuminance[i]=stageLights[i].intensity;
			}
			
			// Init reaches SetVolume, which needs players, so it has to come after step 2.
			Init();
			curLoadStep++;	
		}else if(curLoadStep==6){
			LoadGameSoundRes();
			curLoadStep++;	
		}else if(curLoadStep==8){
			players[0].Init(Global.instance.GetP1ID(),PlayerID.PID_P1,false,players[1]);
			curLoadStep++;		
		}else if(curLoadStep==9){
			players[0].LoadSound();
			curLoadStep++;		
		}else if(curLoadStep==7){
			players[1].Init(Global.instance.GetP2ID(),PlayerID.PID_P2,true,players[0]);
			curLoadStep++;		
		}else if(curLoadStep==10){
			SetVolume();
			players[1].LoadSound();
			// Needs players[1] and the mode logic's progress, which is why it runs last.
			SetCPUAI();
			curLoadStep=maxLoadStep;
		}
	}
	
	public virtual void InitLoadingTex(){
		if(Global.instance.GetCurMode()==GameMode.GM_Survival){
			// Survival uses one image per next opponent, with a "_Zombie" suffix for undead
			// opponents. Other modes load left and right portraits under the reduced ids.
			survivalLoadingTex=ResMgr.LoadRes("Survival_NextStage_"+Global.instance.GetP2ID()+
		                    (Global.instance.IsP2Zombie()?"_Zombie":""));
		}else{
			CharacterID id=Global.instance.GetP1ID();
			if(id>CharacterID.Count)
				id-=9;
			loadingP1Tex=(Texture)Loader.Load(""+id+"_Left");
			id=Global.instance.GetP2ID();
			if(id>CharacterID.Count)
				id-=9;
			loadingP2Tex=(Texture)Loader.Load(""+id+ "_Right");
		}
	}
	protected bool drawLoadingForIntro;
	protected bool loadNext=true;
	public GUIStyle loadingTexStyle;
	
	protected PlayerID endShowWinner=PlayerID.PID_P1;
	
	protected Texture unlockedCharacterTex;
	protected Texture unlockedCharacterTextTex;
	
	protected int unlockOff;
	
	public virtual bool IsLoadFinish(){
		return curLoadStep>=maxLoadStep;
	}
	
	public virtual void GenerateGameModeLogic(){
		GameMode mode=Global.instance.GetCurMode();
		// Any other mode leaves curGameModeLogic null, and InitModeLogic is skipped.
		if(mode==GameMode.GM_Arcade)
			curGameModeLogic=(ArcadeMode)gameObject.AddComponent(typeof(ArcadeMode));
		else if(mode==GameMode.GM_VS){
			curGameModeLogic=(VSMode)gameObject.AddComponent(typeof(VSMode));
		}else if(mode==GameMode.GM_Sparring){
			curGameModeLogic=(SparringMode)gameObject.AddComponent(typeof(SparringMode));
		}else if(mode==GameMode.GM_Survival){
			curGameModeLogic=(SurvivalMode)gameObject.AddComponent(typeof(SurvivalMode));
		}
		if(curGameModeLogic)
			curGameModeLogic.InitModeLogic();
	}
	public virtual void DeleteAllStageRes(){
		// The Unity object checks skip slots that are still null or already destroyed, so this is
		// harmless before the first load.
		if(players[0] && players[0].gameObject)
				Destroy(players[0].gameObject);
		if(players[1] && players[1].gameObject)
			Destroy(players[1].gameObject);
		if(stageObj)
			GameObject.Destroy(stageObj);
	}
	
	public virtual void BattleEndClear(){
		DeleteAllStageRes();
		HideAllMark();
		endMenu.Hide();
	}
	public virtual void StartLoadRes(){
		SetState(GameMainState.Loading);
		curLoadStep=0;
	}
	public virtual void ShowKOScreen(PlayerID winner){
		// The mark is Perfect only when the winner ends at full HP. A winner still walking,
		// sidestepping or running is stopped.
		if(players[(int)winner].GetHP()==players[(int)winner].GetMaxHP())
			ShowMark(FightMark.Perfect);
		else
			ShowMark(FightMark.KO);
		if(players[(int)winner].GetState()==CharacterState.CS_MoveForward ||
			players[(int)winner].GetState()==CharacterState.CS_MoveBackward ||
			players[(int)winner].GetState()==CharacterState.CS_SideMove ||
			players[(int)winner].GetState()==CharacterState.CS_Run)
			players[(int)winner].StopMove();
	}
	protected bool firstRound=true;
	protected bool newBattleStart;
	public virtual void StartBattle(){
		// Resets the menus and marks, then starts loading again from step 0. SetState(Loading)
		// also picks a new tip.
		canResume=true;
		newBattleStart=true;
		DeleteAllStageRes();
		HideAllMark();
		pauseMenu.HidePauseMenu();
		endMenu.Hide();
		StartLoadRes();
		firstRound=true;
	}
	
	public virtual void InitFight(){
		HideAllMark();
		
		isGameReady=false;
		// Resets the fight for the intro camera. The start positions are applied both before and
		// after the face-opponent coroutines start, and CameraControl is re-initialised
		// afterwards.
		countDownTimer=roundTime;
		timerManager.RemoveAllTimer();
		players[0].ResetCharacteState();
		players[1].ResetCharacteState();
		InitCharacterPos();
		firstRound=false;
		counterStart=false;
		UpdateBL();
		players[0].StartCoroutine(players[0].FaceToOpponent());
		players[1].StartCoroutine(players[1].FaceToOpponent());
		InitCharacterPos();
		CameraControl.instance.Init();
		inputManager.Hide();
		if(Global.instance.GetCurMode()==GameMode.GM_Survival){
			SurvivalMode sm=(SurvivalMode)curGameModeLogic;
			float newHp=sm.nextRoundInitHP;
			// Survival HP carry-over applies only after at least one win and when nextRoundInitHP
			// is non-zero.
			if(newHp!=0 && sm.winCount>0)
				players[0].RecoverHP(newHp);
			if(Global.instance.survivalCP!=SurvivalCPType.Count 
				&& Global.instance.survivalCP!=SurvivalCPType.CP2 
			&& !Global.instance.IsP1Zombie()){
				players[0].SetHPWithSurvivalCP(Global.instance.survivalCP);
				players[0].UseInjuredTex();
			}
			if((Global.instance.GetCurMode()==GameMode.GM_Survival) 
				&& Profile.Instance().IsPlayerInjured()!=0)
			{
				players[0].UseInjuredTex();		
				players[0].DoIdle();
			}
		}
	}
	
	protected AudioClip introSound;
	protected bool introStarted;
	
	public virtual IEnumerator StartIntro1(){
		InitFight();
		HideHUD();
		
		CharacterID id=players[1].GetCharacterID();
		string soundpath=null;
		if(!Global.instance.IsP2Zombie())
			soundpath=""+id+" OpeningWords "+Random.Range(1,4);
		else
			soundpath=""+id+" Undead OpeningWords "+1;
		introSound=(AudioClip)Loader.Load(soundpath);
		fightMarkSound.clip=introSound;
		fightMarkSound.loop=false;
		introStarted=false;
		// Set before the first yield so that the next Loading frame's coroutine no longer starts
		// the intro.
		SetState(GameMainState.Intro1);
			yield return null;
			CameraControl.instance.RotateAroundCharacter(PlayerID.PID_P2);
			yield return new WaitForSeconds(0.5f);
			fightMarkSound.Play();
			introStarted=true;
	}
	public virtual IEnumerator StartIntro2(){
		CharacterID id=players[0].GetCharacterID();
		string soundpath=null;
		if(!Global.instance.IsP1Zombie())
			soundpath=""+id+" OpeningWords "+Random.Range(1,4);
		else
			soundpath=""+id+" Undead OpeningWords "+1;
		introSound=(AudioClip)Loader.Load(soundpath);
		fightMarkSound.clip=introSound;
		fightMarkSound.loop=false;
		CameraControl.instance.RotateAroundCharacter(PlayerID.PID_P1);
		// Set before the yield, so the Intro1 branch starts this coroutine only once.
		SetState(GameMainState.Intro2);
		yield return new WaitForSeconds(0.5f);
		fightMarkSound.Play();
	}
	
	public virtual IEnumerator StartEndShow(PlayerID endid){
		// For 0.2 seconds the DeadShow branch ignores skip input. After another 1.5 seconds the
		// voice line plays, unless a skip happened or the state has dropped to Pause or below.
		startSkipCheck=false;
		HideHUD();
		inputManager.Hide();
		endShowSkipped=false;
		CameraControl.instance.EndShowForcus(endid);
		yield return new WaitForSeconds(0.2f);
		startSkipCheck=true;
		yield return new WaitForSeconds(1.5f);
		if(state<=GameMainState.Pause || endShowSkipped)
			yield break;
		// The speaker comes from endShowWinner, which GameOver sets, while endid decides the
		// branch. Survival with an undead P1 always uses P1's undead line, and a survival loss
		// uses P1's AfterLostBattle line.
		CharacterID id=players[(int)endShowWinner].GetCharacterID();
		string path=null;
		if(Global.instance.GetCurMode()==GameMode.GM_Survival){
			if(Global.instance.IsP1Zombie()){
				id=players[0].GetCharacterID();
				path=""+id+" Undead OpeningWords "+1;
			}else{
				if(endid!=PlayerID.PID_P1)
					path=""+players[0].GetCharacterID()+" AfterLostBattle";
				else
					path=""+id+" AfterWonBattle "+Random.Range(1,4);
			}
		}else{
			if((endid==PlayerID.PID_P1 && !Global.instance.IsP1Zombie())
			 ||(endid==PlayerID.PID_P2 && !Global.instance.IsP2Zombie()))	
				path=""+id+" AfterWonBattle "+Random.Range(1,4);
			else
				path=""+id+" Undead OpeningWords "+1;
		}
		fightMarkSound.clip=(AudioClip)Loader.Load(path);
		fightMarkSound.loop=false;
		fightMarkSound.Play();
		HideAllMark();
		// Lets IsEndWordFinish report true once this voice line has stopped.
		endShowStarted=true;
	}
	protected bool endShowStarted;
	protected bool endShowSkipped;
	protected bool startSkipCheck;
	protected bool battleFinished;
	protected bool needSkip;
	
	public virtual void EndShowNeedSkip(bool need)
	{
		needSkip=need;
	}
	
	public virtual IEnumerator StartRoundEndShow(PlayerID winner){
		StartCoroutine(StartEndShow(winner));
		yield return new WaitForSeconds(5.5f);
		// After 5.5 seconds the next round starts on its own, unless the player skipped or
		// BattleFinished(true) was set.
		if(!endShowSkipped && !battleFinished){
			StartRound();
		}
	}
	
	public virtual bool IsEndWordFinish(){
		if(endShowStarted){
			if(!fightMarkSound.isPlaying)
				return true;
			else
				return false;
		}else
			return false;
	}
	
	public virtual void StartRound(){
		// Restores each light to its loaded intensity, which undoes any power-up dimming left from
		// the last round.
		for(int i=0;i<stageLights.Length;i++)
		{
			stageLights[i].intensity=stageLightsLuminance[i];
		}
		inputManager.ResetInput();
		// Setting this tells the pending GameOver and StartRoundEndShow coroutines that they must
		// not act on their timers.
		endShowSkipped=true;
		needSkip=false;
		HideAllMark();
		fightMarkSound.Stop();
		
		isGameReady=false;
		countDownTimer=roundTime;
		// Also cancels any Ready/Fight invokes and hit-count timers still pending.
		timerManager.RemoveAllTimer();
		players[0].ResetCharacteState();
		players[1].ResetCharacteState();
		HUD.Instance().Init(players[0].GetMaxHP(),players[1].GetMaxHP());
		
		if(Global.instance.GetCurMode()==GameMode.GM_Survival){
			SurvivalMode sm=(SurvivalMode)curGameModeLogic;
			float newHp=sm.nextRoundInitHP;
			// The HUD bar and the fighter recover HP together, so both show the same value.
			if(newHp!=0 && sm.winCount>0){
				HUD.Instance().lifebar1.Recover(newHp);
				players[0].RecoverHP(newHp);
			}
			if(Global.instance.survivalCP!=SurvivalCPType.Count){
				players[0].SetHPWithSurvivalCP(Global.instance.survivalCP);
			}
			players[0].SetEnergy(Profile.Instance().GetCurSurvivalEnergy());
		}
		
		// The HUD shows damage taken, not HP. A fighter at 70 of 100 shows 30.
		HUD.Instance().SetPlayerDamage(PlayerID.PID_P1,players[0].GetMaxHP()-players[0].GetHP(),false);
		HUD.Instance().SetPlayerDamage(PlayerID.PID_P2,players[1].GetMaxHP()-players[1].GetHP(),false);
		InitCharacterPos();
		SetState(GameMainState.Ready);
		// Sparring skips the Ready countdown and starts fighting at once.
		if(!Global.instance.IsSparringMode())
			DisplayCurrentRound();
		else{
			DisplayFight();
			StartMove();
			StartFight();
		}
		ShowHUD();
		inputManager.Show();
		CameraControl.instance.Init();
		CameraControl.instance.NormalShow();
		CameraControl.instance.StartFightZoom();
		
		firstRound=false;
		counterStart=false;
		HUD.Instance().SetCountDown(countDownTimer);
		UpdateBL();
		players[0].StartCoroutine(players[0].FaceToOpponent());
		players[1].StartCoroutine(players[1].FaceToOpponent());
		System.GC.Collect();
	}
	public virtual void FinishIntro(){
		SetState(GameMainState.Ready);
		ShowHUD();
		inputManager.Show();
		CameraControl.instance.Init();
		firstRound=false;
		counterStart=false;
		HUD.Instance().SetCountDown(countDownTimer);
	}
	
	public virtual void OnApplicationPause(bool pause)
	{
		// Set for both pause and resume notifications. The Fighting branch then pauses on its next
		// frame.
		pausedByInterrupt=true;
	}
	
	public virtual void HandleEndMenuButton(EndMenuItemType type)
	{
		curGameModeLogic.HandleEndMenuButton(type);
	}

	public virtual void HideEndMenu()
	{
		endMenu.Hide();
	}

	public virtual void SetCPUAI(){
        GameDifficulty diffSetting=GameDifficulty.Normal;
		if(Global.instance.GetCurMode()==GameMode.GM_VS){
			diffSetting=Profile.Instance().GetDifficultySetting();
		}else if(Global.instance.GetCurMode()==GameMode.GM_Survival){
			SurvivalMode sm=(SurvivalMode)curGameModeLogic;
			// Survival difficulty goes Easy for 0 to 8 wins, Normal for 9 to 18 and Hard after
			// that, so 12 wins gives Normal. Arcade goes Easy before opponent 3, Normal before 6,
			// then Hard. Sparring stays Normal.
			if(sm.winCount<9)
				diffSetting=GameDifficulty.Easy;
			else if(sm.winCount<19)
				diffSetting=GameDifficulty.Normal;
			else
				diffSetting=GameDifficulty.Hard;
		}else if(Global.instance.GetCurMode()==GameMode.GM_Arcade){
			ArcadeMode am=(ArcadeMode)curGameModeLogic;
			int index=am.GetGameProgress();
			if(index<3)
				diffSetting=GameDifficulty.Easy;
			else if(index<6)
				diffSetting=GameDifficulty.Normal;
			else
				diffSetting=GameDifficulty.Hard;
		}
		players[1].SetAILevel(diffSetting);
	}

	public virtual GameModeLogic GetModeLogic()
	{
		return curGameModeLogic;
	}

	protected bool disablePause;
	
	public virtual void EnablePauseMenu (bool enable)
	{
		disablePause=!enable;
	}

	public virtual bool IsPauseMenuDisabled ()
	{
		return disablePause;
	}
	
	public virtual IEnumerator ShowWellDoneMark()
	{
		SparringMode spar =(SparringMode)curGameModeLogic;
		// Pausing stays blocked for the three seconds of this sequence: the mark for one second,
		// the repeat button for two, then instructions and pausing return.
		ShowMark(FightMark.WellDone);
		spar.NextStep();

		spar.ShowInstruction(false);
		EnablePauseMenu (false);
		yield return new WaitForSeconds(1);
		spar.RepeatButtonSlideIn();
		yield return new WaitForSeconds(2);
		HideAllMark();
		
		
		spar.ShowInstruction(true);
		EnablePauseMenu (true);
	}
	
	public virtual bool IsEndMenuShow(){
		return endMenu.enabled;
	}
	
	public virtual IEnumerator ShowUnlockScreen(CharacterID id){
		yield return new WaitForSeconds(0.1f);
		Debug.Log("ShowUnlockScreen:"+id);
		endMenu.Hide();
		PauseBGM();
		SetState(GameMainState.UnlockNew);
		unlockOff=0;
		// CharacterID.Count stands for the undead-warriors unlock, whose caption is raised by 15
		// pixels.
		if(id==CharacterID.Count){
			unlockOff=15;
			unlockedCharacterTex=ResMgr.LoadRes("UnlockedUndeadWarriors");
			unlockedCharacterTextTex=ResMgr.LoadRes("UnlockedUndeadWarriors_Text");
		}else{
			unlockedCharacterTex=ResMgr.LoadRes("newCharacterUnlocked_"+id);
			unlockedCharacterTextTex=ResMgr.LoadRes("newCharacterUnlocked_Text");
		}
		Debug.Log("Tex/NewCharacterUnlocked/newCharacterUnlocked_"+id);
		// Only survival can be resumed after an unlock.
		canResume=Global.instance.GetCurMode()==GameMode.GM_Survival;
		finishUnlock=false;
	}
	public virtual IEnumerator FinishUnlockScreen(){
		if(Global.instance.GetCurMode()==GameMode.GM_Arcade){
			// Arcade returns to the main menu after 0.75 seconds. Survival continues through the
			// mode logic and resumes the music that ShowUnlockScreen paused.
			yield return new WaitForSeconds(0.75f);
			Application.LoadLevel("MainMenu");
		}else{
			SurvivalMode surMode=(SurvivalMode)curGameModeLogic;
			surMode.ContinueAfterUnlock();
			ResumeBGM();
		}
		finishUnlock=true;
	}
	public virtual void UpdateBGMForSurvival(){
		if(!survivalBGMStarted)
			return;
		if(state==GameMainState.ModeInit ||
		   state==GameMainState.FightInit ||
		   state==GameMainState.UnlockNew)
			return;
		// Survival tracks play without looping. Once a track passes 90 percent, needCheckBGM is
		// set; when the time then reads 0, a new random track is loaded. For a 200-second clip the
		// flag is set at 180 seconds. The clip check here uses this component's own audio source.
		if(!audio.clip || (needCheckBGM && audio.time==0))
		{
			Debug.Log("UpdateBGMForSurvival");
			bgmAudio.Stop();
			LoadGameSoundRes();
			PlayBGM(false);
			needCheckBGM=false;
		}
		if(bgmAudio.time>= bgmAudio.clip.length*9/10){
			needCheckBGM=true;
		}
	}
	protected bool needCheckBGM;
	protected bool backFromPause=true;
	
	public virtual void ShowSLScreen(){
		highscore.gameObject.active=true;
		endMenu.Hide();
	}
	public virtual void HideSLScreen(){
		highscore.gameObject.active=false;
		endMenu.ShowEndScreen();
	}
	public virtual void RenewHL(){
		highscore.ClearUploadHistory();
	}
	public virtual int GetWinCount(){
		if(Global.instance.GetCurMode()!=GameMode.GM_Survival)
			return 0;
		SurvivalMode surMode=(SurvivalMode)curGameModeLogic;
		return surMode.winCount;
	}
	
	public virtual bool IsArcadeFinish(){
		if(Global.instance.GetCurMode()!=GameMode.GM_Arcade)
			return false;
		ArcadeMode acMode=(ArcadeMode)curGameModeLogic;
		return acMode.IsFinish();
	}
	
	public virtual GameMainState GetState()
	{
		return state;
	}
	
	public virtual bool CanResume(){
		return canResume;
	}
	public virtual void ForTest(){
		if(Input.GetKeyDown(KeyCode.N)){
			// Editor helpers: N slows the game and M speeds it up, by 0.1 time scale per press.
			Time.timeScale -=0.1f;
		}
		if(Input.GetKeyDown(KeyCode.M)){
			Time.timeScale +=0.1f;
		}
	}
	
	public virtual void CheckBL(){
		needUpdateBL=false;
		// The battle line is rebuilt only while either fighter is sidestepping. LateUpdate also
		// rebuilds it when a fighter leaves the border.
		if(players[0].GetState()==CharacterState.CS_SideMove
		   || players[1].GetState()==CharacterState.CS_SideMove)
			needUpdateBL=true;
		if(needUpdateBL)
			UpdateBL();
	}
	public virtual void UpdateBL(){
			battleLine.UpdateBattleLine(players[0].GetStaticForcusPos(),
		             players[1].GetStaticForcusPos());
	}
	
	public virtual BattleLine GetBL(){
		return battleLine;
	}
	
	public virtual void DrawBFBorder(){
		// Draws P1's battle-field zone as a rectangle in the XZ plane at y=0, with the rect's y
		// taken as z.
		Rect r=players[0].GetBFZone();
		Debug.DrawLine(new Vector3(r.x,0,r.y),new Vector3(r.x,0,r.y+r.height),Color.green);
		Debug.DrawLine(new Vector3(r.x+r.width,0,r.y),new Vector3(r.x+r.width,0,r.y+r.height),Color.green);
		Debug.DrawLine(new Vector3(r.x,0,r.y),new Vector3(r.x+r.width,0,r.y),Color.green);
		Debug.DrawLine(new Vector3(r.x,0,r.y+r.height),new Vector3(r.x+r.width,0,r.y+r.height),Color.green);
	}
	
	public virtual void QuitFight ()
	{
		// Hides the scene behind the black screen, destroys the stage, the fighters and the input
		// and HUD objects, then disables this component so that Update and OnGUI stop.
		CameraControl.instance.enabled=false;
		blackScreen.enabled=true;
		BattleEndClear();
		
		Destroy (InputManager.Instance().gameObject);
		Destroy (HUD.Instance().gameObject);
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		enabled=false;
	}
	
	public virtual bool IsRightSideEndShow (){
		int endLength;
		// True only in arcade or VS mode, and only when the mode reports that one opponent is
		// finished.
		if(Global.instance.GetCurMode()==GameMode.GM_Arcade){
			ArcadeMode acMode=(ArcadeMode)curGameModeLogic;
			if(acMode.IsFinishOneOp())
				endLength=1;
			else
				endLength=0;
		}else if (Global.instance.GetCurMode()==GameMode.GM_VS){
			VSMode vsMode=(VSMode)curGameModeLogic;
			if(vsMode.IsFinishOneOp())
				endLength=1;
			else
				endLength=0;
		}else{
			endLength=0;
		}
		
		return endLength>0;
	}
	
	/// <summary>
	/// Shared between UpdateBL and GetBL, and kept across rounds.
	/// </summary>
	protected BattleLine battleLine=new BattleLine();
	protected bool needUpdateBL;

	public GUITexture blackScreen;
	
	public virtual int GetHitCount() {
		return hitCount;
	}
	public AudioSource[] powerUpAudios;
	
	public virtual IEnumerator UpdateLightsForPowerUp(bool inpowerup)
	{
		// Entering power-up waits for the lights to go down. Leaving it starts the fade back up
		// without waiting.
		if(inpowerup)
			yield return StartCoroutine(TurnOffStageLights());
		else
			StartCoroutine(TurnOnStageLights());
	}
	
	public virtual IEnumerator TurnOffStageLights(){
		float maxTime=1f;
		// Uses real time, so the one-second fade is not affected by time scale or pausing. At 0.25
		// seconds the rate is 0.75, so a light that loaded at intensity 2 sits at 1.5.
		float startTime=Time.realtimeSinceStartup;
		
		do{
			float nowTime=Time.realtimeSinceStartup;
			
			float rate=1- ((nowTime-startTime)/maxTime);
			for(int i=0;i<stageLights.Length;i++)
			{
				stageLights[i].intensity=stageLightsLuminance[i]*rate;
			}
			if(rate<=0)
				break;
			yield return 0;
		}while(true);
		
		
	}
	public virtual IEnumerator TurnOnStageLights(){
		float maxTime=1f;
		float startTime=Time.realtimeSinceStartup;
		
		do{
			float nowTime=Time.realtimeSinceStartup;
			
			float rate= (nowTime-startTime)/maxTime;
			// The rate is clamped so that the final frame sets each light exactly to its loaded
			// intensity and ends the loop.
			if(rate>1)
				rate=1;
			for(int i=0;i<stageLights.Length;i++)
			{
				stageLights[i].intensity=stageLightsLuminance[i]*rate;
			}
			if(rate==1)
				break;
			yield return 0;
		}while(true);
	}
}
