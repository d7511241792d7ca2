/// <summary>
/// Runs a tutorial that takes the player through moving, running, attacks, defence, dodging and
/// power-ups against a computer opponent. StartDisplayInstructions begins the sequence. NextStep
/// advances curInstructionStep, loads that step's card, and schedules key flashing and input
/// checking through TimerManager, which calls methods by name. Each frame, UpdateModeLogic watches
/// for the key that dismisses the card and for the step's goal, counting actions or time and
/// starting GameManager's well-done mark once the goal is met. Draw renders the card and a repeat
/// button that slides in from the left edge.
/// </summary>
[System.Serializable]
public class SparringMode : GameModeLogic
{
    /// <summary>
    /// While true, UpdateModeLogic checks steps and Draw shows the card and repeat button; NextStep
    /// clears it after the last step.
    /// </summary>
    public bool isInsructionOn;
    public bool isComActive;
    public GameDifficulty comDifficulty = GameDifficulty.Normal;
    /// <summary>
    /// Starts at None; NextStep adds one, so the first step shown is the one after None.
    /// </summary>
    protected InstructionStep curInstructionStep = InstructionStep.None;
    protected UnityEngine.Texture2D instructionTex;
    protected UnityEngine.GUIStyle customStyle = new UnityEngine.GUIStyle();

    /// <summary>
    /// Seconds after the correct key is pressed before a hidden card is shown again.
    /// </summary>
    protected static int showInstuctionInterval = 15;
    protected float startExerciseTime;

    protected float lastRecoverTime1;
    protected float lastRecoverTime2;

    /// <summary>
    /// Seconds the player must run, or hold a direction, to pass Running or MovingAround; the time
    /// builds up in actionRemainTime, which NextStep resets.
    /// </summary>
    protected static float runActionNeedTime = 0.6f;
    protected static float moveActionNeedTime = 2;
    protected float actionRemainTime;

    /// <summary>
    /// Counted actions each step needs; every step shares attackActionCount, which NextStep resets
    /// to 0.
    /// </summary>
    protected static int attackActionCondition = 3;
    protected static int skActionCondition = 1;
    protected static int smashActionCondition = 1;
    protected static int defenseActionCondition = 4;
    protected static int dodgeActionCondition = 4;
    protected int attackActionCount;

    /// <summary>
    /// Set while the computer's repeating attack runs, so CorrectKeyInputed does not register the
    /// repeat timer a second time.
    /// </summary>
    protected bool comInAttack = false;
    /// <summary>
    /// Starts one button width left of the screen, so the button stays hidden until
    /// RepeatButtonSlideOut moves x to 0.
    /// </summary>
    public UnityEngine.Rect repeatInfoPos;
    public UnityEngine.Texture2D repeatButtonTex;
    public UnityEngine.Texture2D repeatButtonTexActive;
    /// <summary>
    /// Gates all step checks in UpdateModeLogic; set two seconds after NextStep, or as soon as the
    /// card is shown.
    /// </summary>
    protected bool startCheckInput = false;
    protected bool willHideInstruction = false;
    /// <summary>
    /// Set half a second after the correct key; lets UpdateModeLogic reshow the card once
    /// showInstuctionInterval has passed.
    /// </summary>
    protected bool needCheckReshowIntro = false;
    /// <summary>
    /// Power-up phase: 0 waits for the SSK button, 1 waits for the move to play out.
    /// </summary>
    protected int powerUpCondition = 0;
    protected bool isReadyToRecover1 = false;
    protected bool isReadyToRecover2 = false;
    protected bool isInstructionVisible = false;
    /// <summary>
    /// 1 slides the button onto the screen, -1 slides it off, and 0 leaves it where it is.
    /// </summary>
    protected int repeatButtonState = 0;
    protected float slideStartTime;
    protected float slideInterval = 0.3f;

    public override void InitModeLogic()
    {
        // With no background, the style draws only the given texture, for the card and the button
        // alike.
        customStyle.normal.background = null;
        HUD.Instance().ShowCountDown(false);
        this.repeatButtonTex = ResMgr.LoadRes("ML/Training/Training_RepeatInstructionButton");
        this.repeatButtonTexActive = ResMgr.LoadRes("ML/Training/Training_RepeatInstructionButton_Highlighted");
        this.repeatInfoPos = new UnityEngine.Rect(-this.repeatButtonTex.width, 220, this.repeatButtonTex.width, this.repeatButtonTex.height);
        startCheckInput = false;
    }

    public override void StartNextBattle()
    {
        GameManager.instance.InitLoadingTex();
    }

    public virtual System.Collections.IEnumerator StartDisplayInstructions()
    {
        UnityEngine.Debug.Log("StartDisplayInstructions");

        // Resetting to None before NextStep restarts from the first step, and P2 is stopped from
        // fighting.
        isInsructionOn = true;
        curInstructionStep = InstructionStep.None;
        GameManager.instance.GetPlayer(PlayerID.PID_P2).StopFight();
        NextStep();
        // NextStep marks the card visible; it is hidden at once and shown again after one second.
        // ShowInstruction(true) also turns input checking on before the two-second timer fires.
        ShowInstruction(false);
        UnityEngine.Debug.Log("yield in StartDisplayInstructions");
        yield return new UnityEngine.WaitForSeconds(1);
        ShowInstruction(true);
    }

    public virtual void NextStep()
    {
        this.needCheckReshowIntro = false;
        this.comInAttack = false;
        
        this.curInstructionStep = ((InstructionStep)((int)this.curInstructionStep + 1));
        
        // Past the last step the tutorial ends and key flashing stops.
        if (this.curInstructionStep >= InstructionStep.InstructionCount)
        {
            this.isInsructionOn = false;
            InputManager.Instance().StopFlash();
        }
        else {
            // The card name is "ML/Training/TI_" plus the step's number, with "_XperiaPlay" added
            // on a ready keypad for steps before Finish.
            var instructionFileName = "ML/Training/TI_" + (int)curInstructionStep;
            if (true == KeyPadManager.IsXperia() && (int)curInstructionStep < (int)InstructionStep.Finish && true == KeyPadManager.IsKeyPadReady()) {
                instructionFileName = instructionFileName + "_XperiaPlay";
            }
            this.instructionTex = ResMgr.LoadRes(instructionFileName);
            this.actionRemainTime = 0;
            this.attackActionCount = 0;
            InputManager.Instance().StopFlash();
            startCheckInput = false;
            // Flashing starts three seconds after the card appears, except for MovingAround, which
            // flashes at once. InvokeFunction finds StartInputFlash and StartCheckInput by name,
            // so renaming them breaks these timers.
            if (this.curInstructionStep != InstructionStep.MovingAround) {
                TimerManager.Instance().InvokeFunction(this.gameObject, "StartInputFlash", 3);
            }
            else {
                StartInputFlash();
            }
    
            TimerManager.Instance().InvokeFunction(this.gameObject, "StartCheckInput", 2);
    
            isInstructionVisible = true;
            willHideInstruction = false;
        }
    }

    public virtual void StartInputFlash()
    {
        // Running flashes the same Left key as MovingAround, SK flashes the Kick key, and Dodging
        // flashes the Guard key like Defense.
        switch (curInstructionStep)
        {
            case InstructionStep.MovingAround:
            {
                InputManager.Instance().StartFlash(GameKey.GK_Left);
                break;
            }
            case InstructionStep.Running:
            {
                InputManager.Instance().StartFlash(GameKey.GK_Left);
                break;
            }
            case InstructionStep.Punch:
            {
                InputManager.Instance().StartFlash(GameKey.GK_P);
                break;
            }
            case InstructionStep.Kick:
            {
                InputManager.Instance().StartFlash(GameKey.GK_K);
                break;
            }
            case InstructionStep.SK:
            {
                InputManager.Instance().StartFlash(GameKey.GK_K);
                break;
            }
            case InstructionStep.Smash:
            {
                InputManager.Instance().StartSmashFlash();
                break;
            }
            case InstructionStep.Defense:
            {
                InputManager.Instance().StartFlash(GameKey.GK_G);
                break;
            }
            case InstructionStep.Dodging:
            {
                InputManager.Instance().StartFlash(GameKey.GK_G);
                break;
            }
            // Power-up steps flash nothing; instead P1's energy is set to the level the step
            // needs.
            case InstructionStep.PowerUp1:
            {
                GameManager.instance.GetPlayer(PlayerID.PID_P1).SetEnergy(PowerSystem.Level1_Power);
                break;
            }
            case InstructionStep.PowerUp2:
            {
                GameManager.instance.GetPlayer(PlayerID.PID_P1).SetEnergy(PowerSystem.Level2_Power);
                break;
            }
            default:
                InputManager.Instance().StopFlash();
                break;
            }
    }

    public virtual void StartCheckInput()
    {
        startCheckInput = true;
    }

    public virtual void HideInstruction()
    {
        ShowInstruction(false);
    }

    public override void UpdateModeLogic()
    {
        int pwrUpCond;

        // Both flags are required: the tutorial must be running and the input delay over.
        if (this.isInsructionOn && this.startCheckInput)
        {
            // CorrectKeyInputed hides the card before its first yield, so this fires once per
            // showing of the card.
            if (isInstructionVisible && IsCorrectKeyTapped())
            {
                StartCoroutine_Auto(CorrectKeyInputed());
            }

            // A hidden card returns 15 seconds after the correct key, but only once
            // needCheckReshowIntro has been set.
            if (false == this.isInstructionVisible && false == (UnityEngine.Time.time - this.startExerciseTime < SparringMode.showInstuctionInterval) && true == needCheckReshowIntro)
            {
                ShowInstruction(true);
            }
            
            // The texture is reloaded every frame with the same naming as NextStep, so a keypad
            // that becomes ready mid-step switches to the Xperia card.
            var instructionFileName = "ML/Training/TI_" + (int)curInstructionStep;
            if (true == this.isInsructionOn && true == KeyPadManager.IsXperia() && true == KeyPadManager.IsKeyPadReady() && (int)curInstructionStep < (int)InstructionStep.Finish) {
                instructionFileName = instructionFileName + "_XperiaPlay";
            }
            this.instructionTex = ResMgr.LoadRes(instructionFileName);

            switch (this.curInstructionStep)
            {
                case InstructionStep.MovingAround:
                {
                    // Time counts only while a direction is held; at 60 frames a second, about 120
                    // held frames reach the 2-second goal. Releasing the key pauses the count but
                    // does not reset it.
                    if (InputManager.Instance().GetDirectionKeyState() != GameKey.GK_None)
                    {
                        this.actionRemainTime = this.actionRemainTime + UnityEngine.Time.deltaTime;

                        if (this.actionRemainTime >= SparringMode.moveActionNeedTime)
                        {
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                        }
                    }
                    break;
                }
                    
                case InstructionStep.Running:
                {
                    if (GameManager.instance.GetPlayer(PlayerID.PID_P1).GetState() == CharacterState.CS_Run)
                    {
                        this.actionRemainTime = this.actionRemainTime + UnityEngine.Time.deltaTime;
                        
                        if (this.actionRemainTime >= SparringMode.runActionNeedTime)
                        {
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                        }
                    }
                    break;
                }
                
                case InstructionStep.Punch:
                {
                    if (InputManager.Instance().IsKeyReleased(GameKey.GK_P))
                    {
                        // The counter is incremented inside the condition, so the third release of
                        // Punch passes the step.
                        if ((this.attackActionCount = this.attackActionCount + 1) >= SparringMode.attackActionCondition)
                        {
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                        }
                    }
                    break;
                }
                    
                case InstructionStep.Kick:
                {
                    if (InputManager.Instance().IsKeyReleased(GameKey.GK_K))
                    {
                        if ((this.attackActionCount = this.attackActionCount + 1) >= SparringMode.attackActionCondition)
                        {
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                        }
                    }
                    break;
                }
                
                case InstructionStep.SK:
                {
                    if (InputManager.Instance().IsKickDragged())
                    {
                        if ((this.attackActionCount = this.attackActionCount + 1) >= SparringMode.skActionCondition)
                        {
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                        }
                    }
                    break;
                }
                    
                case InstructionStep.Smash:
                {
                    if (GameManager.instance.GetPlayer(PlayerID.PID_P1).HaveMadeSmash())
                    {
                        if ((this.attackActionCount = this.attackActionCount + 1) >= SparringMode.smashActionCondition)
                        {
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                        }
                    }
                    break;
                }
                
                case InstructionStep.Defense:
                {
                    // The success flag is cleared after counting, so one block counts once; the
                    // fourth block stops the computer's attacks before the well-done mark.
                    if (GameManager.instance.GetPlayer(PlayerID.PID_P1).IsDefenseSuccess())
                    {
                        GameManager.instance.GetPlayer(PlayerID.PID_P1).ClearDefenseSuccessFlag();

                        if ((this.attackActionCount = this.attackActionCount + 1) >= SparringMode.defenseActionCondition)
                        {
                            ComStopAttack();
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                        }
                    }
                    break;
                }

                case InstructionStep.Dodging:
                {
                    if (GameManager.instance.GetPlayer(PlayerID.PID_P1).IsDodgeSuccess())
                    {
                        GameManager.instance.GetPlayer(PlayerID.PID_P1).ClearDodgeSuccessFlag();

                        if ((this.attackActionCount = this.attackActionCount + 1) >= SparringMode.dodgeActionCondition)
                        {
                            ComStopAttack();
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                        }
                    }
                    break;
                }
                    
                case InstructionStep.PowerUp1:
                {
                    // Phase 0 waits for the SSK button. Phase 1 passes once three hits land or
                    // P1's energy reaches 0; it then stops the power-up and resets the phase to 0,
                    // ready for PowerUp2.
                    pwrUpCond = this.powerUpCondition;
                    if (pwrUpCond == 0)
                    {
                        if (InputManager.Instance().IsSSKButtonPressed())
                        {
                            this.powerUpCondition = (this.powerUpCondition + 1);
                        }
                    }
                    else if (pwrUpCond == 1)
                    {
                        if (GameManager.instance.GetHitCount() >= 3 || GameManager.instance.GetPlayer(PlayerID.PID_P1).GetEnergy() == 0)
                        {
                            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                            GameManager.instance.GetPlayer(PlayerID.PID_P1).StopPowerUp();
                            this.powerUpCondition = 0;
                        }
                    }
                        
                    break;
                }
                
                case InstructionStep.PowerUp2:
                {   
                    // PowerUp2 passes once P1 has pressed SSK and then left the attack state; its
                    // phase is not reset here.
                    if (powerUpCondition == 0 && InputManager.Instance().IsSSKButtonPressed())
                    {
                        powerUpCondition = powerUpCondition + 1;
                    }
                    else if (powerUpCondition == 1 && GameManager.instance.GetPlayer(PlayerID.PID_P1).GetState() != CharacterState.CS_Attack)
                    {
                        GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowWellDoneMark());
                    }
                    
                    break;
                }
                
                case InstructionStep.Finish:
                {
                    // Any touch or key leaves Finish; NextStep ends the tutorial once the step
                    // reaches InstructionCount.
                    if (UnityEngine.Input.touchCount > 0 || UnityEngine.Input.anyKey)
                    {
                        NextStep();
                    }
                    break;
                }
                
                default:
                {
                    break;
                }
            }
        }

        // Mathf.Lerp clamps its fraction to 0..1, so the button stops after slideInterval. With a
        // 100-pixel button, 0.15 seconds into a slide-out x is -50.
        if (repeatButtonState == 1)
        {
            repeatInfoPos.x = UnityEngine.Mathf.Lerp(-repeatButtonTex.width, 0, (UnityEngine.Time.time - this.slideStartTime) / this.slideInterval);
        }
        else if (repeatButtonState == -1)
        {
            repeatInfoPos.x = UnityEngine.Mathf.Lerp(0, -repeatButtonTex.width, (UnityEngine.Time.time - this.slideStartTime) / this.slideInterval);
        }
    }

    public virtual System.Collections.IEnumerator CorrectKeyInputed()
    {
        // Marks the time that the reshow interval counts from.
        startExerciseTime = UnityEngine.Time.time;
        ShowInstruction(false);
        
        // For Defense and Dodging the computer starts attacking here, unless it already is.
        if (InstructionStep.Dodging == curInstructionStep || InstructionStep.Defense == curInstructionStep)
        {
            if (false == comInAttack)
            {
                ComStartAttack();
            }
        }

        UnityEngine.Debug.Log("yield in CorrectKeyInputed");

        // Half a second later the repeat button slides onto the screen and the card becomes
        // eligible to be reshown.
        yield return new UnityEngine.WaitForSeconds(0.5f);

        RepeatButtonSlideOut();
        needCheckReshowIntro = true;
    }

    public override void Draw()
    {
        // The bool cast of a Unity object is false when it is null or destroyed.
        if (isInsructionOn && (bool)instructionTex && isInstructionVisible)
        {
            var width = (float)instructionTex.width;
            var height = (float)instructionTex.height;

            // On a retina display the card is drawn at half its pixel size, centred on the screen.
            if	(true == Global.instance.isRetina)
            {
            	width =	width / 2;
            	height = height / 2;
            }
		
            UnityEngine.GUI.Label(new UnityEngine.Rect((UnityEngine.Screen.width - width) / 2, (UnityEngine.Screen.height - height) / 2, width, height), instructionTex, customStyle);
        }
        if (isInsructionOn)
        {
            // Button textures are set only around the button call and cleared afterwards, because
            // customStyle is shared with the card label.
            Utility.SetButtonTex(customStyle, repeatButtonTex, repeatButtonTexActive);
            if (UnityEngine.GUI.Button(repeatInfoPos, string.Empty, customStyle))
            {
                // Clicking shows the card again, which also re-enables input checking, and slides
                // the button off the screen.
                ShowInstruction(true);
                RepeatButtonSlideIn();
            }
            Utility.SetButtonTex(customStyle, null, null);
        }
    }

    public virtual void RepeatButtonSlideIn()
    {
        UnityEngine.Debug.Log("RepeatButtonSlideIn");
        this.repeatButtonState = -1;
        this.slideStartTime = UnityEngine.Time.time;
    }

    public virtual void RepeatButtonSlideOut()
    {
        UnityEngine.Debug.Log("RepeatButtonSlideOut");
        this.repeatButtonState = 1;
        this.slideStartTime = UnityEngine.Time.time;
    }

    public virtual void ShowInstruction(bool show)
    {
        UnityEngine.Debug.Log("Show instruction " + show);
        this.isInstructionVisible = show;
        
        if (show) {
            // Showing turns checking on; hiding leaves startCheckInput as it is.
            this.startCheckInput = true;
        }
    }
    
    public virtual void ComStartAttack()
    {
        // Attacks once immediately, then every 3 seconds through a timer bound by name to
        // ComInstructionAttack.
        comInAttack = true;
        ComInstructionAttack();
        TimerManager.Instance().RepeatFunction(gameObject, "ComInstructionAttack", 3);
    }
    
    public virtual void ComStopAttack()
    {
        comInAttack = false;
        GameManager.instance.GetPlayer(PlayerID.PID_P2).StopFight();
        GameManager.instance.GetPlayer(PlayerID.PID_P2).DoIdle();
        // Timers are cancelled by method name; UpdateCharacterMove is cancelled as well, and P2 is
        // returned to idle.
        TimerManager.Instance().CancleInvoke(gameObject, "ComInstructionAttack");
        TimerManager.Instance().CancleInvoke(gameObject, "UpdateCharacterMove");
    }

    public virtual void ComInstructionAttack()
    {
        UnityEngine.Debug.Log("ComInstructionAttack");
        // The attack sequence is built from the global difficulty, not from comDifficulty.
        GameManager.instance.GetPlayer(PlayerID.PID_P2).SequenceAttack(ActionPattern.GenerateAttacks(null, Global.instance.GetDifficulty()));
    }
    
    public virtual bool IsCorrectKeyTapped()
    {
        // Pressing the shown step's key counts as correct; Smash accepts any direction, Punch or
        // Kick, and steps without a key, such as Finish, return false.
        var res = false;

        switch (curInstructionStep)
        {
        case InstructionStep.Running:
        case InstructionStep.MovingAround:
        {
            res = (InputManager.Instance().GetDirectionKeyState() != GameKey.GK_None) ? true : false;
            break;
        }
            
        case InstructionStep.Punch:
        {
            res = InputManager.Instance().IsKeyPressed(GameKey.GK_P);
            break;
        }
            
        case InstructionStep.Kick:
        {
            res = InputManager.Instance().IsKeyPressed(GameKey.GK_K);
            break;
        }
            
        case InstructionStep.SK:
        {
            res = InputManager.Instance().IsKeyPressed(GameKey.GK_K);
            break;
        }
            
        case InstructionStep.Dodging:
        case InstructionStep.Defense:
        {
            res = InputManager.Instance().IsKeyPressed(GameKey.GK_G);
            break;
        }

        case InstructionStep.Smash:
        {
            res = InputManager.Instance().GetDirectionKeyState() != GameKey.GK_None;
            res = res || InputManager.Instance().IsKeyPressed(GameKey.GK_P);
            res = res || InputManager.Instance().IsKeyPressed(GameKey.GK_K);
            break;
        }

        case InstructionStep.PowerUp1:
        case InstructionStep.PowerUp2:
        {
            res = InputManager.Instance().IsSSKButtonPressed();
            break;
        }
            
        default:
        {
            break;
        }
        }
        
        return res;
    }

    public virtual void UpdateComAI()
    {
        // Applies comDifficulty to P2's AI level.
        GameManager.Instance().GetPlayer(PlayerID.PID_P2).SetAILevel(this.comDifficulty);
    }

    void Main()
    {
    }
}
