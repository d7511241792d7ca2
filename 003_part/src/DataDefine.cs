/*
 * Declares the shared enumerations for game modes, menus, input, stages, characters, AI,
 * animation, camera and fight flow. Many end in a Count member equal to the number of values
 * before it, so it can size arrays and bound loops, as SurvivalCPSelect does with SurvivalCPType
 * and WhatsNew does with NewFeaturePage. Members placed after such a Count, such as MLType.NotSet
 * or InstructionStep.Smash, fall outside those bounds.
 */
using UnityEngine;

public enum GameMode
{
	GM_Arcade = 0,
	GM_VS,
	GM_Survival,
	GM_Sparring,

	GM_Count,
};

public enum ControlType
{
    JoyStick = 0,
    DPad,
    Count,
}

public enum ResolutionType
{
	R800x480 = 0,
	R854x480,
    R1024x600
}

public enum MLType
{
	EN = 0,
	FR, 
	GER,
	KOR,
	JP,
	
	Count,
	/// <summary>
	/// NotSet is 6, after Count at 5, so a loop that runs up to Count never reaches it.
	/// </summary>
	NotSet,
}

public enum KeyPadButtonID
{
	Left = 0,
	Right,
	Up,
	Down,
	LShoulder,
	RShoulder,
	Select,
	Start,
	Cross,
	Square,
	Triangle,
	Circle,
}

public enum MenuItemType
{
	MIT_Arcade = 0,
	MIT_VS,
	MIT_Survival,
	MIT_Sparring,
	MIT_Setting,
	MIT_Count,
}
public enum MyButtonEvent
{
	ePressed = 0,
	eNavigateLeft,
	eNavigateRight,
}

public enum MyGUIFlagType
{
	eBack = 0,
	eConfirm,
	eYes,
	eNo,
}

public enum SurvivalCPType
{
	CP0 = 0,
	CP1,
	CP2,

    /// <summary>
    /// Count is 3 and sizes the checkpoint texture array and the loops that add buttons and draw
    /// rows in SurvivalCPSelect.
    /// </summary>
    Count,
}

public enum PauseMenuItem
{
	PMI_Resume = 0,
	PMI_Reselect,
	PMI_Quit
}
public enum StageID
{
	S1 = 0,
	S2,
	S3,
	S4,

	Count	
}

public enum GameButtonID
{
	Confirm = 0,
	Cancle = 1
}

public enum DownloadState
{
	DownloadLocal,
	DownloadQuestion, 
	Downloading,
	DownloadSucceed,
	DownloadFailed,
	NoInternet,
	DownloadExit
}

public enum ErrorType
{
	kDLError = 0,
	kULError,
	kUpdateError,
	Count
}

public enum PIStatusType
{
	kReadyStatus = 0,
	kBusyStatus,
	kFinishedStatus,
	kErrorStatus,
}

public enum MyButtonState
{
    Normal = 0,
	Highlight,
	Selected,
	Disabled,

	Count
}
public enum HighScoreState
{
	Upload = 0,
	Download,
	Idle,
	Error,
	EditName,
	UpdateName,
	
	Count
}

public enum CharacterID
{
	No1 = 0,
	No2,
	No3,
	No4,
	No5,
	No6,
	No7,
	No8,
	
	Count,
	
	/// <summary>
	/// Count is 8, so starting the undead IDs at 9 leaves 8 unused; No1_Undead to No8_Undead run
	/// from 9 to 16, all outside any range bounded by Count.
	/// </summary>
	No1_Undead = 9,
	No2_Undead,
	No3_Undead,
	No4_Undead,
	No5_Undead,
	No6_Undead,
	No7_Undead,
	No8_Undead
}

public enum EndMenuItemType
{
	EM_Continue = 0,
	EM_Retry,
	EM_New,
	EM_Reselect,
	EM_Upload,
	EM_Quit,
}

public enum MainMenuState
{
	FadeIn = 0,
	ItemAppear,
	Idle,
	ItemDisappear,	
	
	Count,
}

public enum MainMenuBtnID
{
	eArcade = 0,
	e_VS,
	eSurvival,
	eSparring,
	eSetting,
	eAbout,
	
	Count
}

public enum NewFeaturePage
{
	/// <summary>
	/// WhatsNew loads each page texture by this member's name and loads the main menu once its page
	/// index reaches Count.
	/// </summary>
	WhatsNew1 = 0,
	
	Count,
}

public enum FadeType
{
	FadeIn = 0,
	FadeOut,
	NoFade
}

// AI
public enum AttackType
{
	AT_P = 0,
	AT_K,
	AT_SK,
    AT_SSK,
	
	AT_Count
}

public enum ActionPatternType
{
	APT_PositiveAttack = 0,
	APT_PositiveDefense,
	APT_CounterAttack,
	APT_Crasy,
	
	APT_Count
}

public enum DistanceState
{
	Near = 0,
	Mid,
	Far
}

public enum AICommand
{
	AIC_NormalAttack = 0,		// Attack1 Punch
	AIC_SmashAttack,
    AIC_Defense,				// Def
	AIC_Dodge,					// Dodge
	AIC_Run,					// Run
	
	AIC_MF,						// MoveForward
	AIC_MB,						// MoveBackward
	AIC_SideMove,				// Side move
	
	AIC_Idle,					// idle
	AIC_StopMove,				// stop Move
	
	AIC_StopDefense,			// stop Defense
	AIC_StopDodge,				// stop Dodge
	
	AIC_None,					// Force to determine
	
	AIC_PU1,
	AIC_PU2,
	AIC_Count
}

public enum AttackActions
{
	AA_P1 = 0,
	AA_P2,
	AA_P3,
	AA_P4,
	AA_K1,
	AA_K2,
	AA_K3,
	AA_K4,
	AA_K5,
	AA_SK,
	AA_SK2, 
	AA_SSK,
	
	AA_Count,
}

public enum ConfirmResult
{
	/// <summary>
	/// The values are explicit: eNo is 0 and eYes is 2, with nothing at 1, so casting 1 to this
	/// type gives neither member.
	/// </summary>
	eYes = 2,
	eNo = 0,
}

public enum GameKey
{
	GK_Left,
	GK_Right,
	GK_Up,
	GK_Down,
	GK_P,
	GK_K,
    GK_S,
	GK_G,			// guard
	GK_Pause,
	GK_SSK,

	GK_Count,
	/// <summary>
	/// GK_None comes after GK_Count, so it is 11 and lies outside anything sized by GK_Count, which
	/// is 10.
	/// </summary>
	GK_None
}

public enum BasicAnimation
{
	BA_Idle = 0,
	BA_ML,
	BA_MR,
	BA_MF,
	BA_MB,
	BA_Run,
	BA_DefenseStart,
	BA_Avoid1,
	BA_Avoid2,
	BA_Hurt1,
	BA_Hurt2,
	BA_Fall,
	BA_Death,
	BA_P1,
	BA_P2,
	BA_P3,
	BA_P4,
	BA_K1,
	BA_K2,
	BA_K3,
	BA_K4,
	BA_K5,
	BA_SK,
	BA_Exhausted,
	BA_DefenseStop,
    BA_SSK,	
   
    BA_Count
}

public enum CharacterState
{
	CS_Idle = 0,
	CS_MoveForward,
	CS_MoveBackward,
	CS_SideMove,
	CS_Run,
	CS_Attack,
	CS_ReadyToDefense,
	CS_Defense,
	CS_Avoid,
	CS_Hurt,
	CS_KnockDown,
	CS_Die,

	CS_StopDefense
}

public enum GainPowerType
{
	AttackIsSucceed = 0,
	AttackIsDefensed,
	AttackIsDodged
}

public enum PlayerID
{
	PID_P1 = 0,
	PID_P2,
	
	PID_Count
}

public enum ADZoneName
{
	ADZ_Head = 0,
	ADZ_Body,
	ADZ_LUpperArm,
	ADZ_LForeArm,
	ADZ_LHand,
	ADZ_RUpperArm,
	ADZ_RForeArm,
	ADZ_RHand,
	ADZ_LThigh,
	ADZ_LCalf,
	ADZ_LFoot,
	ADZ_RThigh,
	ADZ_RCalf,
	ADZ_RFoot,

	ADZ_Count,
}

public enum CameraState
{
	CS_ZoomIn = 0,
	CS_ZoomOut,
	CS_IntroRotate,
	CS_FightingRotate,
	CS_Normal,
	CS_Lock,
    CS_EndShow,
	Count
}


public enum SelectState
{
	SeleP1 = 0,
	SeleP2
}

public enum GameMainState
{
	ModeInit = 0,		// setup the charactor, camera, effect... etc
	Loading,
	FightInit,	// setup the charactor, camera,UI... etc
	Intro1,
	Intro2,
	Ready,		// Get Ready
	Fighting,		
	DeadShow,
	FightResult,
	UnlockNew,   
	Pause,
}

public enum FightMark
{
	Ready_Fight = 0,
	Fight,
	KO,
	Win,
	Lose,
	Perfect,
	WellDone,
	TimeOut,

	Count,
}

public enum CameraDisState
{
	Close = 0,
	Near,
	Mid,
	Far
}

public enum GameDifficulty
{
	Easy = 0,
	Normal,
	Hard,
}

public enum ChName
{
	Minami = 0,
	Lucy,
	Sanjib,
	Ryota,
	Jack,
	Tara,
	Wayne,
	Zooey,
}

public enum InstructionStep
{
	None = 0,
	MovingAround,
	Running,
	Punch,
	Kick,
	SK,
	Defense,
	Dodging,
	PowerUp1,
	PowerUp2,
	Finish,
	InstructionCount,

	/// <summary>
	/// Smash is 12, after InstructionCount at 11, so a loop bounded by InstructionCount never
	/// includes it.
	/// </summary>
	Smash
}
