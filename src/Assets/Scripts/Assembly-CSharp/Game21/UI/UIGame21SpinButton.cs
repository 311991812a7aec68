/*
 * Drives a press-and-hold spin button. Pointer down starts a timer that Update checks each frame;
 * once the hold reaches GameGlobalConfig.fLongPressTime, the click mode flips between SortStatus
 * and LongStatus and onLongClick fires, while an earlier release fires onSortClick instead.
 * SetButtonStatus picks the visible face (spin, stop or dimmed spin) by clearing every image and
 * text and then redrawing one set, and _SetButtonState swaps up and down images for press
 * feedback. Init must run first so the localized texts are loaded and the button starts in
 * Defalut.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using UnityEngine.EventSystems;

namespace Game21
{
  internal sealed class UIGame21SpinButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
  {

    [Header("Image in Button")]
    [SerializeField]
    private Image m_ButtonSpinUpImg; // 旋转按钮-未按住

    [SerializeField]
    private Image m_ButtonSpinDownImg; // 旋转按钮-按住

    [SerializeField]
    private Image m_ButtonStopUpImg; // 停止按钮-未按住

    [SerializeField]
    private Image m_ButtonStopDownImg; // 停止按钮-按住

    [Header("Text in Button")]
    [SerializeField]
    private UnityEngine.UI.Text m_TopDesText;

    [SerializeField]
    private UnityEngine.UI.Text m_BotDesText;

    /// <summary>
    /// Fallback labels; Init overwrites all six with localized text.
    /// </summary>
    private string _spinTopDes = "SPIN";
    private string _stopTopDes = "STOP";

    private string _spinBotSortDes = "HOLD TO START AUTO SPIN";

    private string _spinBotLongDes = "HOLD TO CANCEL AUTO SPIN";

    private string _stopBotSortDes = "HOLD TO START AUTO SPIN";
    private string _stopBotLongDes = "HOLD TO CANCEL AUTO SPIN";


    [Header("Color")]
    [SerializeField]
    private Color m_BtnUnLimitCol = UnityEngine.Color.white;

    [SerializeField]
    private Color m_BtnLimitCol = new Color(1.0f, 1.0f, 1.0f, 110.0f / 255.0f);

    [SerializeField]
    private Color m_TextGreenCol  = UnityEngine.Color.white;

    [SerializeField]
    private Color m_TextGreenShadowCol = UnityEngine.Color.white;

    [SerializeField]
    private Color m_TextRedCol  = UnityEngine.Color.white;

    [SerializeField]
    private Color m_TextRedShadowCol = UnityEngine.Color.white;

    /// <summary>
    /// None is never a shown face; SetClickStatus sets it briefly so SetButtonStatus will not
    /// return early.
    /// </summary>
    internal enum EnButtonStatus
    {
      None = 0,
      Defalut = 1,
      StopScroll = 2,
      StopSettlement = 3,
      CanNotClick = 4
    }

    internal enum EnClickStatus
    {
      SortStatus = 1,
      LongStatus = 2,
      /// <summary>
      /// TransOp is 1|2 = 3, so XOR with the current mode toggles it: 3^1 = 2 and 3^2 = 1.
      /// </summary>
      TransOp = SortStatus| LongStatus,
    }

    private EnClickStatus _enClickStatus = EnClickStatus.SortStatus;

    private EnButtonStatus _enButtonStatus;

    /// <summary>
    /// -1 means no press is being timed; Update only measures while this holds a real start time.
    /// </summary>
    private float _clickStartTime = -1f;
    /// <summary>
    /// Clamped to the threshold when a long press fires, so OnPointerUp can tell the release ended
    /// a long press; it is reset to -1 there.
    /// </summary>
    private float _clickDuringTime = -1f;

    internal Action onSortClick;
    internal Action<EnClickStatus> onLongClick;

    void _HandleSpinSortClick()
    {
      // In LongStatus with the Defalut face, a short release does not invoke onSortClick.
      if (_enClickStatus == EnClickStatus.LongStatus && _enButtonStatus == EnButtonStatus.Defalut)
      {
        return;
      }
      if (null != onSortClick)
      {
        onSortClick();
      }
    }

    internal void Init()
    {
      _spinTopDes = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_SPIN);
      _spinBotSortDes = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_SPIN_SORT);
      _spinBotLongDes = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_SPIN_LONG);

      _stopTopDes = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_STOP);
      _stopBotSortDes = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_STOP_SORT);
      _stopBotLongDes = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_BUTTON_STOP_LONG);

      // Set before SetButtonStatus so the bottom text is drawn with the short-click label. If the
      // status is already Defalut, SetButtonStatus returns early and the view is not redrawn.
      _enClickStatus = EnClickStatus.SortStatus;
      SetButtonStatus(EnButtonStatus.Defalut);
      _SetButtonState(false);
    }

    internal void SetClickStatus(EnClickStatus status)
    {
      if (_enClickStatus == status)
      {
        return;
      }

      _enClickStatus = status;
      // Forcing None makes the following SetButtonStatus call redraw the same face with the new
      // bottom text. For example, Defalut goes to None and then back to Defalut.
      EnButtonStatus buttonStatus = _enButtonStatus;
      _enButtonStatus = EnButtonStatus.None;
      SetButtonStatus(buttonStatus);
    }

    void _ClearButtonView()
    {
      if (m_TopDesText != null)
      {
        m_TopDesText.text = string.Empty;
      }
      if (m_BotDesText != null)
      {
        m_BotDesText.text = string.Empty;
      }
      if (m_ButtonSpinUpImg != null)
      {
        m_ButtonSpinUpImg.gameObject.SetActive(false);

        // Undoes the dimming from the CanNotClick face so that the other faces show the image at
        // full colour.
        m_ButtonSpinUpImg.color = m_BtnUnLimitCol;
      }
      if (m_ButtonSpinDownImg != null)
      {
        m_ButtonSpinDownImg.gameObject.SetActive(false);
      }
      if (m_ButtonStopUpImg != null)
      {
        m_ButtonStopUpImg.gameObject.SetActive(false);
      }
      if (m_ButtonStopDownImg != null)
      {
        m_ButtonStopDownImg.gameObject.SetActive(false);
      }
    }

    internal EnClickStatus ClickStatus
    {
      get { return _enClickStatus; }
    }

    void Update()
    {
      // Only runs while a press started in a clickable state is held.
      if (_clickStartTime != -1f)
      {
        _clickDuringTime = UnityEngine.Time.time - _clickStartTime;
        if (_clickDuringTime >= GameGlobalConfig.fLongPressTime)
        {
          // Clearing the start time makes the long press fire once per hold. Pinning the duration
          // to the threshold makes OnPointerUp skip the short click.
          _clickStartTime = -1f;
          _clickDuringTime = GameGlobalConfig.fLongPressTime;
          _HandleClickLongCircle();
        }
      }
    }

    internal void _HandleButtonUnLimitClick()
    {
      // Only leaves CanNotClick; a call in any other state changes nothing.
      if (_enButtonStatus == EnButtonStatus.CanNotClick)
      {
        SetButtonStatus(EnButtonStatus.Defalut);
        _SetButtonState(false);
      }
    }

    internal EnButtonStatus ButtonStatus
    {
      get { return _enButtonStatus; }
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
      _clickStartTime = -1f;

      // The long press was already handled in Update, so only the marker is cleared.
      if (_clickDuringTime >= GameGlobalConfig.fLongPressTime)
      {
        _clickDuringTime = -1f;
      }
      else if (_enButtonStatus != EnButtonStatus.CanNotClick)
      {
        _HandleSpinSortClick();
      }

      // Runs on every release, so the up images come back even after an ignored press.
      _SetButtonState(false);
    }

    void _RefreshAuto_StarButtonWithLongClick()
    {
      if (m_TopDesText != null)
      {
        m_TopDesText.text = _spinTopDes;

        m_TopDesText.color = m_TextGreenCol;
        // Expects a Shadow component on the top text; without one this line throws.
        m_TopDesText.transform.GetComponent<Shadow>().effectColor = m_TextGreenShadowCol;
      }
      if (m_BotDesText != null)
      {
        m_BotDesText.text = _enClickStatus == EnClickStatus.SortStatus ? _spinBotSortDes : _spinBotLongDes;
        m_BotDesText.color = m_TextGreenCol;
      }
      if (m_ButtonSpinUpImg != null)
      {
        m_ButtonSpinUpImg.gameObject.SetActive(true);

        // Dimmed, unlike the default face, to show the button cannot be clicked.
        m_ButtonSpinUpImg.color = m_BtnLimitCol;
      }
      if (m_ButtonSpinDownImg != null)
      {
        m_ButtonSpinDownImg.gameObject.SetActive(true);
      }
    }

    void _HandleClickLongCircle()
    {
      // Toggles between SortStatus and LongStatus using the TransOp mask.
      _enClickStatus = EnClickStatus.TransOp ^ _enClickStatus;
      if (m_BotDesText != null)
      {
        // Updates only the bottom label to match the new mode, without a full redraw.
        m_BotDesText.text = _enClickStatus == EnClickStatus.SortStatus ? _spinBotSortDes : _spinBotLongDes;
      }
      if (onLongClick != null)
      {
        onLongClick(_enClickStatus);
      }
    }

    void _RefreshDefaultButtonText()
    {
      if (m_TopDesText != null)
      {
        m_TopDesText.text = _spinTopDes;

        m_TopDesText.color = m_TextGreenCol;
        m_TopDesText.transform.GetComponent<Shadow>().effectColor = m_TextGreenShadowCol;
      }
      if (m_BotDesText != null)
      {
        m_BotDesText.text = _enClickStatus == EnClickStatus.SortStatus ? _spinBotSortDes : _spinBotLongDes;
        m_BotDesText.color = m_TextGreenCol;
      }
      if (m_ButtonSpinUpImg != null)
      {
        m_ButtonSpinUpImg.gameObject.SetActive(true);
      }
      if (m_ButtonSpinDownImg != null)
      {
        m_ButtonSpinDownImg.gameObject.SetActive(true);
      }
    }

    void _RefreshStopButtonText()
    {
      if (m_TopDesText != null)
      {
        m_TopDesText.text = _stopTopDes;

        m_TopDesText.color = m_TextRedCol;
        m_TopDesText.transform.GetComponent<Shadow>().effectColor = m_TextRedShadowCol;
      }
      if (m_BotDesText != null)
      {
        m_BotDesText.text = _enClickStatus == EnClickStatus.SortStatus ? _stopBotSortDes : _stopBotLongDes;
        m_BotDesText.color = m_TextRedCol;
      }
      if (m_ButtonStopUpImg != null)
      {
        m_ButtonStopUpImg.gameObject.SetActive(true);
      }
      if (m_ButtonStopDownImg != null)
      {
        m_ButtonStopDownImg.gameObject.SetActive(true);
      }
    }

    internal void SetButtonStatus(EnButtonStatus status)
    {
      if (_enButtonStatus == status)
      {
        return;
      }

      _enButtonStatus = status;

      // Clearing first hides all four images, so only the images of the face drawn next stay
      // active.
      _ClearButtonView();

      switch (_enButtonStatus)
      {
        // Both stop states share the red stop face.
        case EnButtonStatus.StopScroll:
        case EnButtonStatus.StopSettlement:
          _RefreshStopButtonText();
          break;

        case EnButtonStatus.CanNotClick:
          _RefreshAuto_StarButtonWithLongClick();
          break;

        case EnButtonStatus.Defalut:
        // None also lands here and shows the default spin face.
        default:
          _RefreshDefaultButtonText();
          break;
      }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      if (_enButtonStatus != EnButtonStatus.CanNotClick)
      {
        // Starts the hold timer that Update compares against the long-press threshold.
        _clickStartTime = UnityEngine.Time.time;
        _SetButtonState(true);
      }
      else
      {
        Debug.Log(GameDefine.LogText(4, "on point down  but can't do"));
      }
    }

    /// <summary>
    /// Toggles enabled on all four images, but only those whose GameObject the current face
    /// activated are drawn. Pressed shows the down images and released shows the up images.
    /// </summary>
    void _SetButtonState(bool isDown)
    {
      if (m_ButtonSpinUpImg != null)
      {
        m_ButtonSpinUpImg.enabled = !isDown;
      }
      if (m_ButtonSpinDownImg != null)
      {
        m_ButtonSpinDownImg.enabled = isDown;
      }
      if (m_ButtonStopUpImg != null)
      {
        m_ButtonStopUpImg.enabled = !isDown;
      }
      if (m_ButtonStopDownImg != null)
      {
        m_ButtonStopDownImg.enabled = isDown;
      }
    }
  }
}
