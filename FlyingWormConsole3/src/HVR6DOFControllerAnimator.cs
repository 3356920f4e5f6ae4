/*
 * Drives float parameters on an Animator so a 6DOF controller model mirrors the buttons of the
 * left or right controller. Each Update first picks the controller, then clears parameters whose
 * flags are off, then applies keyboard overrides, and finally reads stick, grip and trigger values
 * and runs one touch handler and one press handler per button. Touch and press flags per button
 * persist across frames, so a parameter is mostly written to one or zero on a change of state. The
 * AX, BY, stick and Home inputs share one thumb slot: isThumbPress with thumbPressStatu and
 * isThumbTouch with thumbTouchStatu. The status names which input owns each part of the slot.
 * Pause, disable and quit clear all flags and parameters.
 */
using System.Collections.Generic;
using HVRCORE;
using UnityEngine;

public class HVR6DOFControllerAnimator : MonoBehaviour
{
    private static readonly string TAG = "Unity_HVR6DOFControllerAnimator";

    /// <summary>
    /// Fetched from the same GameObject in Start. When it is null, every parameter write through
    /// HandlerAnimationCtrl does nothing.
    /// </summary>
    private Animator mAnim_6DOF;

    /// <summary>
    /// Resolved in Update from HVRController. While it stays null, it is looked up again each
    /// frame.
    /// </summary>
    private IController m_Controller;

    /// <summary>
    /// Any value other than LEFT_CONTROLLER selects the right controller.
    /// </summary>
    public ControllerIndex controllerIndex;

    #region 常量
    /**
     * 手柄按钮对应动画的名字
     **/
    private const string strTriggerTouch = "triggerTouch";
    private const string strGripTouch = "gripTouch";
    private const string strBYTouch = "byTouch";    
    private const string strAXTouch = "axTouch";
    private const string strTriggerPress = "triggerPress";
    private const string strGripPress = "gripPress";
    private const string strBYPress = "byPress";    
    private const string strAXPress = "axPress";
    private const string strHomePress = "homePress";

    private const string strStickTouch = "stickTouch";
    private const string strStickPress = "stickPress";
    /// <summary>
    /// Direction weights written by StickTouch and zeroed together by ResetStickDirection.
    /// </summary>
    private const string strStickUp = "stickU";
    private const string strStickDown = "stickD";
    private const string strStickLeft = "stickL";
    private const string strStickRight = "stickR";

    private const float fONE = 1f;
    private const float fZERO = 0f;
    #endregion

    #region 控制器数据
    /// <summary>
    /// Refreshed each frame by GetTriggerData and passed unchanged as the triggerPress weight.
    /// </summary>
    private float fTriggerData;
    /// <summary>
    /// Scaled by 0.01 before use, so a reading of 50 becomes a weight of 0.5.
    /// </summary>
    private float fGripData;
    private List<string> listStickDir = new List<string>();
    /// <summary>
    /// Filled in Start; ResetAllThumbTouch walks this list to set one touch weight to one and the
    /// others to zero.
    /// </summary>
    private List<string> listThumbTouch;
    /// <summary>
    /// Maps each thumb touch parameter name to the status that marks its ownership of the touch
    /// slot.
    /// </summary>
    private Dictionary<string, ThumbStatus> dicThumbTouch_Statu;

    // 中心范围
    private float[] fX = new float[] { 0.2f, 0.8f };
    /// <summary>
    /// A stick press is shown only when the position lies strictly inside (0.2, 0.8) on both axes:
    /// (0.5, 0.5) qualifies, but (0.9, 0.5) does not.
    /// </summary>
    private float[] fY = new float[] { 0.2f, 0.8f };

    #endregion

    #region 状态

    /// <summary>
    /// The touch flag and the press flag, together with thumbTouchStatu and thumbPressStatu, form
    /// the thumb slot shared by AX, BY, stick and Home.
    /// </summary>
    private bool isThumbTouch;
    private bool isThumbPress;
    private bool isTriggerPress;
    private bool isTriggerTouch;
    private bool isGripPress;
    private bool isGripTouch;
    /// <summary>
    /// Set each frame in AnimationProcess from the BY touch reading; BYTouch tests this flag
    /// instead of querying the controller.
    /// </summary>
    private bool isChooseTouchBy;
    /// <summary>
    /// Read each frame from the controller. The stick code treats 0.5 on each axis as the centre.
    /// </summary>
    private Vector2 vThumbStickPos;
    private ThumbStatus thumbPressStatu;
    private ThumbStatus thumbTouchStatu;

    #endregion
    /// <summary>
    /// Builds the containers that ResetAllThumbTouch and ResetStickDirection iterate over. Unity
    /// runs Start before the first Update, so they are filled before any handler uses them.
    /// </summary>
    void Start()
    {
        mAnim_6DOF = GetComponent<Animator>();
        dicThumbTouch_Statu = new Dictionary<string, ThumbStatus>();
        listStickDir = new List<string>();
        listThumbTouch = new List<string>();

        // 初始化摇杆方向的容器, 用于遍历对应的状态
        InitStickDirection();

        // 初始化Touch触screen容器, 用于遍历预制集体Touch的那个个组件
        InitThumbTouchContainer();

        // 匹配ThumbStatus
        MatchThumbStatus();
    }

    void Update()
    {
        if (m_Controller == null)
        {
            if (controllerIndex == ControllerIndex.LEFT_CONTROLLER)
            {
                m_Controller = HVRController.m_LeftController;
            }
            else
            {
                m_Controller = HVRController.m_RightController;
            }
        }

        // Runs before input is read, so every parameter whose flag is clear is forced back to zero
        // each frame. Flags set by this frame's input take effect on the model in the same frame.
        // The keyboard is read before an available controller, which keeps the last word on the
        // Home press they share.
        ListeningAnimStatus();
        HandlerCtlByKeyCode();
        AnimationProcess();
    }

    /// <summary>
    /// Clearing on pause means no button stays drawn as held when the app resumes; the next frames
    /// rebuild the state from live input.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            ResetAllAni();
        }
    }


    private void OnDisable()
    {
        ResetAllAni();
    }

    private void OnApplicationQuit()
    {
        ResetAllAni();
    }

    #region Touch & Press
    /// <summary>
    /// While the trigger is pressed, touch belongs to TriggerPress. This handler only changes touch
    /// when no press is active, and writes zero only when leaving a touching state.
    /// </summary>
    private void TriggerTouch()
    {
        if (m_Controller.IsButtonTouching(ButtonType.ButtonTrigger))
        {

            if (!isTriggerPress)
            {
                isTriggerTouch = true;
                HandlerAnimationCtrl(strTriggerTouch, fONE);
            }
        }
        else
        {
            if (!isTriggerPress && isTriggerTouch)
            {
                isTriggerTouch = false;
                HandlerAnimationCtrl(strTriggerTouch, fZERO);
            }
        }
    }

    /// <summary>
    /// On the frame the trigger is released, TriggerTouch has already run with isTriggerPress still
    /// true, so the touch weight is cleared one frame later.
    /// </summary>
    private void TriggerPress()
    {
        if (m_Controller.IsButtonPressed(ButtonType.ButtonTrigger))
        {
            isTriggerPress = true;
            // Both branches end with touch shown; the second one catches a press whose analog
            // reading is still at or below 0.01.
            if (fTriggerData > 0.01f && !isTriggerTouch)
            {
                isTriggerTouch = true;
                HandlerAnimationCtrl(strTriggerTouch, fONE);
            }
            if (!isTriggerTouch)
            {
                isTriggerTouch = true;
                HandlerAnimationCtrl(strTriggerTouch, fONE);
            }

            // While the trigger is held, the press weight follows the analog reading every frame
            // instead of being set to one.
            HandlerAnimationCtrl(strTriggerPress, fTriggerData);
        }
        else
        {
            if (isTriggerPress)
            {
                isTriggerPress = false;
                HandlerAnimationCtrl(strTriggerPress, fZERO);
            }
        }
    }

    /// <summary>
    /// Same pattern as TriggerTouch, applied to the grip; touch is left to GripPress while the grip
    /// is pressed.
    /// </summary>
    private void GripTouch()
    {
        if (m_Controller.IsButtonTouching(ButtonType.ButtonGrip))
        {
			HVRLogCore.LOGI("MMZ_ButtonTouching", "MM_ButtonGrip6DoF");
            if (!isGripPress)
            {
                isGripTouch = true;
                HandlerAnimationCtrl(strGripTouch, fONE);
            }
        }
        else
        {
            if (!isGripPress && isGripTouch)
            {
                isGripTouch = false;
                HandlerAnimationCtrl(strGripTouch, fZERO);
            }
        }
    }

    private void GripPress()
    {
        if (m_Controller.IsButtonPressed(ButtonType.ButtonGrip))
        {
            isGripPress = true;
            // The scaled value exceeds 0.01 only when the raw reading is above 1; for example, 50
            // gives 0.5.
            if (fGripData * 0.01f > 0.01f && !isGripTouch)
            {
                isGripTouch = true;
                HandlerAnimationCtrl(strGripTouch, fONE);
            }
            if (!isGripTouch)
            {
                isGripTouch = true;
                HandlerAnimationCtrl(strGripTouch, fONE);
            }
            HandlerAnimationCtrl(strGripPress, fGripData * 0.01f);
        }
        else
        {
            if (isGripPress)
            {
                isGripPress = false;
                HandlerAnimationCtrl(strGripPress, fZERO);
            }
        }
    }

    /// <summary>
    /// Once the stick press holds the slot, later frames return at once. isThumbPress also keeps
    /// the BY, AX and Home presses from taking the slot.
    /// </summary>
    private void StickPress()
    {
        if (m_Controller.IsButtonPressed(ButtonType.ButtonStick))
        {
            if (isThumbPress)
            {
                return;
            }
            else
            {
                // Outside the centre range the slot is still claimed with status STICK, but no
                // press or touch weight is written.
                bool isPressStickDir = vThumbStickPos.x > fX[0] && vThumbStickPos.x < fX[1] && vThumbStickPos.y > fY[0] && vThumbStickPos.y < fY[1];
                isThumbPress = true;
                thumbPressStatu = ThumbStatus.STICK;
                if (isPressStickDir)
                {
                    // Makes the stick the touch owner, zeroes the AX and BY touch weights and sets
                    // stickTouch to one; the direction weights are kept because the name is
                    // stickTouch.
                    ResetAllThumbTouch(strStickTouch);
                    HandlerAnimationCtrl(strStickPress, fONE);
                }
            }
        }
        else
        {
            // Only releases the slot if the stick owns it, so releasing the stick cannot clear a
            // BY, AX or Home press.
            if (thumbPressStatu == ThumbStatus.STICK)
            {
                isThumbPress = false;
                thumbPressStatu = ThumbStatus.NONE;
                HandlerAnimationCtrl(strStickPress, fZERO);
            }
        }
    }

    /// <summary>
    /// While any thumb press is held, the touch state is frozen. If another input owns the touch
    /// slot, the stick is ignored.
    /// </summary>
    private void StickTouch()
    {
        if (m_Controller.IsButtonTouching(ButtonType.ButtonStick))
        {
			HVRLogCore.LOGI("MMZ_ButtonTouching", "MMZ_ButtonThumbstick6DoF");
            if (isThumbPress)
            {
                return;
            }
            if (isThumbTouch)
            {
                if (thumbTouchStatu != ThumbStatus.STICK)
                {
                    return;
                }
            }
            else
            {
                isThumbTouch = true;
                thumbTouchStatu = ThumbStatus.STICK;
                HandlerAnimationCtrl(strStickTouch, fONE);
            }

            if (thumbTouchStatu == ThumbStatus.STICK)
            {
                // A dead zone of ±0.01 around 0.5 gives zero weight. For example, x = 0.3 gives a
                // left weight of (0.5 − 0.3) × 2 = 0.4 and a right weight of 0, while x = 0.505
                // gives zero for both.
                float fUnRegionData = 0.01f;
                float fMidData = 0.5f;

                // 向左
                if (vThumbStickPos.x < fMidData - fUnRegionData)
                {
                    HandlerAnimationCtrl(strStickLeft, (fMidData - vThumbStickPos.x) * 2f);
                }
                else
                    HandlerAnimationCtrl(strStickLeft, fZERO);

                // 向右
                if (vThumbStickPos.x > fMidData + fUnRegionData)
                {
                    HandlerAnimationCtrl(strStickRight, (vThumbStickPos.x - 0.5f) * 2f);
                }
                else
                    HandlerAnimationCtrl(strStickRight, fZERO);

                // 向上
                if (vThumbStickPos.y < fMidData - fUnRegionData)
                {
                    HandlerAnimationCtrl(strStickUp, (fMidData - vThumbStickPos.y) * 2f);
                }
                else
                    HandlerAnimationCtrl(strStickUp, fZERO);

                // 向下
                if (vThumbStickPos.y > fMidData + fUnRegionData)
                {
                    HandlerAnimationCtrl(strStickDown, (vThumbStickPos.y - 0.5f) * 2f);
                }
                else
                    HandlerAnimationCtrl(strStickDown, fZERO);
            }
        }
        else
        {
            // Touch is kept while the stick still owns the press. Otherwise the four direction
            // weights and stickTouch are cleared.
            if (thumbPressStatu != ThumbStatus.STICK)
            {
                if (thumbTouchStatu == ThumbStatus.STICK)
                {
                    isThumbTouch = false;
                    thumbTouchStatu = ThumbStatus.NONE;
                    ResetStickDirection();
                    HandlerAnimationCtrl(strStickTouch, fZERO);
                }
            }
        }
    }

    /// <summary>
    /// Taking the slot also moves the touch to BY through ResetAllThumbTouch, which zeroes the AX
    /// and stick touch weights and the direction weights.
    /// </summary>
    private void BYPress()
    {
        if (m_Controller.IsButtonPressed(ButtonType.ButtonBY))
        {
            if (isThumbPress)
            {
                return;
            }
            else
            {
                ResetAllThumbTouch(strBYTouch);
                isThumbPress = true;
                thumbPressStatu = ThumbStatus.BY;
                HandlerAnimationCtrl(strBYPress, fONE);
            }
        }
        else
        {
            if (thumbPressStatu == ThumbStatus.BY)
            {
                isThumbPress = false;
                thumbPressStatu = ThumbStatus.NONE;
                HandlerAnimationCtrl(strBYPress, fZERO);
            }
        }
    }

    /// <summary>
    /// ResetAllThumbTouch with no name empties the touch slot and zeroes every thumb touch weight
    /// and direction weight before Home is shown.
    /// </summary>
    private void HomePress()
    {
        if (m_Controller.IsButtonPressed(ButtonType.ButtonHome))
        {
            if (isThumbPress)
            {
                return;
            }
            else
            {
                ResetAllThumbTouch();
                isThumbPress = true;
                thumbPressStatu = ThumbStatus.HOME;
                HandlerAnimationCtrl(strHomePress, fONE);
            }
        }
        else
        {
            if (thumbPressStatu == ThumbStatus.HOME)
            {
                isThumbPress = false;
                thumbPressStatu = ThumbStatus.NONE;
                HandlerAnimationCtrl(strHomePress, fZERO);
            }
        }
    }

    /// <summary>
    /// BY touch is only taken when the touch slot is free. If the slot is already held, nothing
    /// changes, whichever input owns it.
    /// </summary>
    private void BYTouch()
    {
        if (isChooseTouchBy)
        {
            if (isThumbPress)
            {
                return;
            }
            if (isThumbTouch)
            {
                if (thumbTouchStatu != ThumbStatus.AX)
                {
                    return;
                }
            }
            else
            {
                ResetAllThumbTouch(strBYTouch);
                isThumbTouch = true;
                thumbTouchStatu = ThumbStatus.BY;
                HandlerAnimationCtrl(strBYTouch, fONE);
            }
        }
        else
        {
            // BY touch is released only if BY does not also own the press and BY owns the touch.
            if(thumbPressStatu != ThumbStatus.BY)
            {
                if (thumbTouchStatu == ThumbStatus.BY)
                {
                    isThumbTouch = false;
                    thumbTouchStatu = ThumbStatus.NONE;
                    HandlerAnimationCtrl(strBYTouch, fZERO);
                }
            }
        }
    }

    private void AXPress()
    {
        if (m_Controller.IsButtonPressed(ButtonType.ButtonAX))
        {
            if (isThumbPress)
            {
                return;
            }
            else
            {
                ResetAllThumbTouch(strAXTouch);
                isThumbPress = true;
                thumbPressStatu = ThumbStatus.AX;
                HandlerAnimationCtrl(strAXPress, fONE);
            }
        }
        else
        {
            if (thumbPressStatu == ThumbStatus.AX)
            {
                isThumbPress = false;
                thumbPressStatu = ThumbStatus.NONE;
                HandlerAnimationCtrl(strAXPress, fZERO);
            }
        }
    }

    /// <summary>
    /// Mirrors BYTouch for AX, but queries the controller directly. A held touch slot is left
    /// unchanged whoever owns it.
    /// </summary>
    private void AXTouch()
    {
        if (m_Controller.IsButtonTouching(ButtonType.ButtonAX))
        {
			HVRLogCore.LOGI("MMZ_ButtonTouching", "MMZ_ButtonAX6DoF");
            if (isThumbPress)
            {
                return;
            }
            if (isThumbTouch)
            {
                if (thumbTouchStatu != ThumbStatus.BY)
                {
                    return;
                }
            }
            else
            {
                ResetAllThumbTouch(strAXTouch);
                isThumbTouch = true;
                thumbTouchStatu = ThumbStatus.AX;
                HandlerAnimationCtrl(strAXTouch, fONE);
            }
        }
        else
        {
            // AX touch is released only if AX does not own the press and AX owns the touch.
            if (thumbPressStatu != ThumbStatus.AX)
            {
                if (thumbTouchStatu == ThumbStatus.AX)
                {
                    isThumbTouch = false;
                    thumbTouchStatu = ThumbStatus.NONE;
                    HandlerAnimationCtrl(strAXTouch, fZERO);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Returns early, with flags unchanged, when no controller is available. ListeningAnimStatus
    /// and the keyboard have already run this frame.
    /// </summary>
    private void AnimationProcess()
    {
        if (m_Controller == null || !m_Controller.IsAvailable())
        {
            return;
        }

        // 控制设备按钮的动画
        m_Controller.GetThumbstickPos(ref vThumbStickPos);
        m_Controller.GetGripData(ref fGripData);
        m_Controller.GetTriggerData(ref fTriggerData);
        // 判断thumbTouch是否是hover状态( 因为press+touch的时候, 会消除Hover的模型 )
        if ( m_Controller.IsButtonTouching(ButtonType.ButtonBY) || (m_Controller.IsButtonTouching(ButtonType.ButtonBY) && m_Controller.IsButtonTouching(ButtonType.ButtonAX) ))
        {
            isChooseTouchBy = true;
        }
        else
        {
            isChooseTouchBy = false;
        }
        #region Button Touch
        // Each touch handler runs before its press handler, so a press that claims the slot
        // overrides that frame's touch. BY runs before AX, and both run before the stick and Home,
        // so when several presses start in the same frame, BY takes the slot.
        BYTouch();
        BYPress();
        AXTouch();
        AXPress();
        TriggerTouch();
        TriggerPress();
        GripTouch();
        GripPress();
        StickTouch();
        StickPress();
        HomePress();
        #endregion
    }

    #region 统一初始化
    private void InitStickDirection()
    {
        listStickDir.Add(strStickUp);
        listStickDir.Add(strStickDown);
        listStickDir.Add(strStickLeft);
        listStickDir.Add(strStickRight);
    }

    /// <summary>
    /// Zeroes the four stick direction weights in the order they were added.
    /// </summary>
    private void ResetStickDirection()
    {
        foreach (string strTmp in listStickDir)
        {
            if (strTmp != null)
            {
                HandlerAnimationCtrl(strTmp, fZERO);
            }
        }
    }

    private void InitThumbTouchContainer()
    {
        listThumbTouch.Add(strAXTouch);
        listThumbTouch.Add(strBYTouch);
        listThumbTouch.Add(strStickTouch);
    }

    private void MatchThumbStatus()
    {
        dicThumbTouch_Statu.Add(strBYTouch, ThumbStatus.BY);
        dicThumbTouch_Statu.Add(strAXTouch, ThumbStatus.AX);
        dicThumbTouch_Statu.Add(strStickTouch, ThumbStatus.STICK);
    }

    /// <summary>
    /// Called with byTouch: isThumbTouch becomes true, the status becomes BY, the directions are
    /// zeroed, byTouch is set to 1, and axTouch and stickTouch are set to 0. Called with no name:
    /// the slot is emptied and all three touch weights and the directions are zeroed.
    /// </summary>
    private void ResetAllThumbTouch(string strThumbTouch = null)
    {
        if (strThumbTouch != null)
        {
            isThumbTouch = true;
            // Only the three touch names have statuses. Any other name would set the flag but
            // leave the status unchanged.
            if (dicThumbTouch_Statu.ContainsKey(strThumbTouch))
            {
                if (thumbTouchStatu != dicThumbTouch_Statu[strThumbTouch])
                {
                    thumbTouchStatu = dicThumbTouch_Statu[strThumbTouch];
                }
            }
        }
        else
        {
            isThumbTouch = false;
            thumbTouchStatu = ThumbStatus.NONE;
        }

        // Equals with null returns false, so the no-name call also resets the directions.
        if (!strStickTouch.Equals(strThumbTouch))
        {
            ResetStickDirection();
        }

        foreach (string tmp in listThumbTouch)
        {
            if (tmp != null)
            {
                if (tmp != strThumbTouch)
                {
                    HandlerAnimationCtrl(tmp, fZERO);
                }
                else
                {
                    HandlerAnimationCtrl(tmp, fONE);
                }
            }
        }
    }
    #endregion

    #region 状态监听
    /// <summary>
    /// Touch weights are zeroed here only when their press flag is also clear. A touch flag that is
    /// off while its press is on keeps its weight until later handlers write it.
    /// </summary>
    private void ListeningAnimStatus()
    {
        if (!isGripPress)
        {
            HandlerAnimationCtrl(strGripPress, fZERO);
            if (!isGripTouch)
            {
                HandlerAnimationCtrl(strGripTouch, fZERO);
            }
        }
        if (!isTriggerPress)
        {
            HandlerAnimationCtrl(strTriggerPress, fZERO);
            if (!isTriggerTouch)
            {
                HandlerAnimationCtrl(strTriggerTouch, fZERO);
            }
        }

        if (!isThumbPress)
        {
            HandlerAnimationCtrl(strStickPress, fZERO);
            HandlerAnimationCtrl(strHomePress, fZERO);
            HandlerAnimationCtrl(strBYPress, fZERO);
            HandlerAnimationCtrl(strAXPress, fZERO);
            // Clearing the press status here means a stale status cannot block the handlers after
            // every thumb press has ended.
            thumbPressStatu = ThumbStatus.NONE;

            if (!isThumbTouch)
            {
                HandlerAnimationCtrl(strStickTouch, fZERO);
                HandlerAnimationCtrl(strBYTouch, fZERO);
                HandlerAnimationCtrl(strAXTouch, fZERO);
                thumbTouchStatu = ThumbStatus.NONE;
            }
        }
    }
    #endregion

    /// <summary>
    /// Every Animator write goes through this method; a missing Animator turns all writes into
    /// no-ops.
    /// </summary>
    private void HandlerAnimationCtrl(string strAni, float fWeight)
    {
        if (mAnim_6DOF == null)
        {
            return;
        }
        mAnim_6DOF.SetFloat(strAni, fWeight);
    }

    /// <summary>
    /// Clears every flag and status and zeroes every parameter. It is used on pause, disable, quit
    /// and the R key.
    /// </summary>
    private void ResetAllAni()
    {
        isThumbTouch = false;
        isThumbPress = false;
        isTriggerPress = false;
        isTriggerTouch = false;
        isGripPress = false;
        isGripTouch = false;
        thumbPressStatu = ThumbStatus.NONE;
        thumbTouchStatu = ThumbStatus.NONE;

        HandlerAnimationCtrl(strTriggerPress, fZERO);
        HandlerAnimationCtrl(strTriggerTouch, fZERO);
        HandlerAnimationCtrl(strGripPress, fZERO);
        HandlerAnimationCtrl(strGripTouch, fZERO);
        HandlerAnimationCtrl(strBYPress, fZERO);
        HandlerAnimationCtrl(strBYTouch, fZERO);
        HandlerAnimationCtrl(strAXPress, fZERO);
        HandlerAnimationCtrl(strAXTouch, fZERO);
        ResetStickDirection();
        HandlerAnimationCtrl(strStickPress, fZERO);
        HandlerAnimationCtrl(strStickTouch, fZERO);
        HandlerAnimationCtrl(strHomePress, fZERO);
    }

    /// <summary>
    /// Holding A writes six weights directly without setting any flag. ListeningAnimStatus zeroes
    /// them again at the start of the next frame unless A is still held or a controller sets them.
    /// </summary>
    private void HandlerCtlByKeyCode()
    {
        if (Input.GetKey(KeyCode.A))
        {
            Debug.Log("sss");
            HandlerAnimationCtrl(strAXTouch, fONE);
            HandlerAnimationCtrl(strAXPress, fONE);
            HandlerAnimationCtrl(strGripTouch, fONE);
            HandlerAnimationCtrl(strGripPress, fONE);
            HandlerAnimationCtrl(strTriggerTouch, fONE);
            HandlerAnimationCtrl(strTriggerPress, fONE);
        }

        if (Input.GetKey(KeyCode.H))
        {
            // If another input holds the thumb press, returning here also skips the R check below
            // for this frame.
            if (isThumbPress)
            {
                if (thumbPressStatu != ThumbStatus.HOME)
                {
                    return;
                }
            }
            else
            {
                ResetAllThumbTouch();
                isThumbPress = true;
                thumbPressStatu = ThumbStatus.HOME;
                HandlerAnimationCtrl(strHomePress, fONE);
            }
        }
        else
        {
            // Releasing H clears a Home press whichever input set it, because both inputs use the
            // same status.
            if (thumbPressStatu == ThumbStatus.HOME)
            {
                isThumbPress = false;
                thumbPressStatu = ThumbStatus.NONE;
                HandlerAnimationCtrl(strHomePress, fZERO);
            }
        }

        if (Input.GetKey(KeyCode.R))
        {
            ResetAllAni();
        }
    }
}
