/*
 * Keeps one layout mode and shows only the root that matches it. Awake takes the starting mode
 * from LoginManager.IsVerticalMode, and OnEnable and every SetMode reapply it. SetMode then calls
 * each added listener with the new mode. A rotate click flips the mode through SetMode.
 */
using UnityEngine;
using UnityEngine.UI;

// Turns a page between its horizontal and vertical layout: the rotate button switches, the listeners hear the new mode.
public class UIWhirlScp : MonoBehaviour
{
    public enum WhirlMode
    {
        Horizontal,
        Vertical,
    }

    public delegate void WhirlModeHandler(WhirlMode mode);

    [SerializeField] private Button m_RotateButton;
    [SerializeField] private GameObject m_HorizontalRoot;
    [SerializeField] private GameObject m_VerticalRoot;

    private WhirlMode _mode = WhirlMode.Horizontal;
    private WhirlModeHandler _onModeChange;

    public WhirlMode Mode
    {
        get { return _mode; }
    }

    private void Awake()
    {
        // This runs in Awake, before OnEnable's first ShowMode, so the page opens in the login's
        // orientation and not in the field's Horizontal default.
        _mode = LoginManager.IsVerticalMode ? WhirlMode.Vertical : WhirlMode.Horizontal;
        if (m_RotateButton != null)
        {
            m_RotateButton.onClick.AddListener(OnRotateClick);
        }
    }

    private void OnEnable()
    {
        ShowMode();
    }

    private void OnRotateClick()
    {
        SetMode(_mode == WhirlMode.Horizontal ? WhirlMode.Vertical : WhirlMode.Horizontal);
    }

    /// <summary>
    /// There is no equality check, so setting the current mode again still reshows the roots and
    /// notifies every listener.
    /// </summary>
    public void SetMode(WhirlMode mode)
    {
        _mode = mode;
        ShowMode();
        if (_onModeChange != null)
        {
            _onModeChange(_mode);
        }
    }

    private void ShowMode()
    {
        // Either root may be left unassigned; only the assigned roots are toggled.
        if (m_HorizontalRoot != null)
        {
            m_HorizontalRoot.SetActive(_mode == WhirlMode.Horizontal);
        }
        if (m_VerticalRoot != null)
        {
            m_VerticalRoot.SetActive(_mode == WhirlMode.Vertical);
        }
    }

    // The listener hears the current mode at once, then each change.
    public void AddModeListener(WhirlModeHandler handler)
    {
        _onModeChange += handler;
        // The handler must not be null, because it is called directly right after being added.
        handler(_mode);
    }

    public void RemoveModeListener(WhirlModeHandler handler)
    {
        _onModeChange -= handler;
    }
}
