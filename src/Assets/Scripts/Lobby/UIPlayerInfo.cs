/*
 * Lobby widget that shows the logged-in account's name, chip balance and head icon, all read from
 * LoginManager's account info. Start fills every field once. While the widget is enabled,
 * GlobalEventNotify callbacks refresh the icon and name on RefreshPlayerInfo and refresh the
 * balance on the chips-changed notice. OnEnable and OnDisable add and remove these callbacks and
 * the head button's click listener as a pair, so each enable cycle registers them once.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPlayerInfo : MonoBehaviour
{
    [SerializeField]
    private Button mHeadButton;
    [SerializeField]
    private Image mHeadImage;
    [SerializeField]
    private Text mNameText;
    [SerializeField]
    private Text mChipsText;
    /// <summary>
    /// When this is set to 6 in the inspector, coin values are divided by 100 before formatting;
    /// any other value shows the coin amount unchanged.
    /// </summary>
    [SerializeField]
    private int CurId = 0;

    /// <summary>
    /// Follows the same steps as UpHeadButton, which is the handler that OnEnable wires to the
    /// button.
    /// </summary>
    void OnHeadButton()
    {
        Debug.Log("弹出用户详情");
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        var profilePage = UIManager.OpenPage(UIManager.S_PROFILE, false);
        if (profilePage != null)
        {
            var page = profilePage.GetComponent<UIProfilePage>();
            if (page != null)
            {
                page.UpdateProfile();
            }
        }
    }

    /// <summary>
    /// UpdateProfile is called only when OpenPage returns an object that carries a UIProfilePage,
    /// so a failed open plays the click sound and nothing else.
    /// </summary>
    void UpHeadButton()
    {
        Debug.Log("弹出用户详情");
        SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        var profilePage = UIManager.OpenPage(UIManager.S_PROFILE, false);
        if (profilePage != null)
        {
            var page = profilePage.GetComponent<UIProfilePage>();
            if (page != null)
            {
                page.UpdateProfile();
            }
        }
    }

    /// <summary>
    /// Drops the serialized UI references. Listeners are removed in OnDisable, which Unity runs
    /// before OnDestroy for an enabled component.
    /// </summary>
    void OnDestroy()
    {
        mHeadButton = null;
        mHeadImage = null;
        mNameText = null;
        mChipsText = null;
    }

    /// <summary>
    /// Handles RefreshPlayerInfo. With no account info, the head falls back to index 0 and the name
    /// stays as it is. A null or empty icon string also gives index 0; otherwise int.Parse must
    /// succeed, so "3" gives index 3, while non-numeric text throws before anything is updated.
    /// </summary>
    void HeadImgCallBack(int eventId, object data)
    {
        int headIndex = 0;
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (mAccountBaseInfo != null)
        {
            string headStr = mAccountBaseInfo.icon;
            if (headStr == null || (headStr != null && headStr.Length == 0))
            {
                headIndex = 0;
            }
            else
            {
                headIndex = int.Parse(headStr);
            }
        }
        var headSprite = UIManager.GetImageSpriteByAtlas(headIndex);
        // The sprite is applied only when the atlas returns one, so an unknown index keeps the
        // current image.
        if (headSprite != null && mHeadImage != null)
        {
            mHeadImage.sprite = headSprite;
        }
        if (mAccountBaseInfo != null)
        {
            mNameText.text = mAccountBaseInfo.name;
        }
    }

    /// <summary>
    /// Undoes each registration that OnEnable made. The notifier is fetched with
    /// GetInstanceWithoutCreate and skipped when it is null, whereas OnEnable uses GetInstance.
    /// </summary>
    void OnDisable()
    {
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.RefreshPlayerInfo, HeadImgCallBack);
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_ChipsChanged, userChipsChangedFunction);
        }
        // Without this, each disable/enable cycle would add UpHeadButton again, and one click
        // would then open the profile several times.
        mHeadButton.onClick.RemoveListener(UpHeadButton);
    }

    /// <summary>
    /// Unity calls Start after the first OnEnable, so this first fill covers the state before any
    /// notification arrives. The icon is parsed the same way as in HeadImgCallBack.
    /// </summary>
    void Start()
    {
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (mAccountBaseInfo != null)
        {
            string name = mAccountBaseInfo.name;
            mNameText.text = name;
            long chips = mAccountBaseInfo.coin;
            if (CurId == 6)
            {
                // Integer division truncates, so a coin value of 12345 is shown as 123.
                chips = chips / 100;
            }
            mChipsText.text = StringUtils.FormatBalanceStr(chips);
            //头像
            int headIndex = 0;
            string headStr = mAccountBaseInfo.icon;
            if (headStr == null || (headStr != null && headStr.Length == 0))
            {
                headIndex = 0;
            }
            else
            {
                headIndex = int.Parse(headStr);
            }
            var headSprite = UIManager.GetImageSpriteByAtlas(headIndex);
            if (headSprite != null)
            {
                mHeadImage.sprite = headSprite;
            }
        }
    }

    /// <summary>
    /// Registering here rather than in Start restores the callbacks each time the panel is enabled
    /// again after OnDisable removed them.
    /// </summary>
    void OnEnable()
    {
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.RefreshPlayerInfo, HeadImgCallBack);
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_ChipsChanged, userChipsChangedFunction);
        mHeadButton.onClick.AddListener(UpHeadButton);
    }

    /// <summary>
    /// Makes the same registrations as OnEnable, so running both would attach every callback twice.
    /// </summary>
    void ExyeFinalAwake()
    {
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.RefreshPlayerInfo, HeadImgCallBack);
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_ChipsChanged, userChipsChangedFunction);
        mHeadButton.onClick.AddListener(UpHeadButton);
    }

    /// <summary>
    /// Has the same body as userChipsChangedFunction, which is the handler OnEnable registers.
    /// </summary>
    void FinalUserChipsChanged(int eventId, object data)
    {
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (mAccountBaseInfo != null)
        {
            long chips = mAccountBaseInfo.coin;
            if (CurId == 6)
            {
                chips = chips / 100;
            }
            mChipsText.text = StringUtils.FormatBalanceStr(chips);
        }
    }

    /// <summary>
    /// Has the same body as HeadImgCallBack, which is the handler registered for RefreshPlayerInfo.
    /// </summary>
    void ExyeFinalHeadImgCallBack(int eventId, object data)
    {
        int headIndex = 0;
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (mAccountBaseInfo != null)
        {
            string headStr = mAccountBaseInfo.icon;
            if (headStr == null || (headStr != null && headStr.Length == 0))
            {
                headIndex = 0;
            }
            else
            {
                headIndex = int.Parse(headStr);
            }
        }
        var headSprite = UIManager.GetImageSpriteByAtlas(headIndex);
        if (headSprite != null && mHeadImage != null)
        {
            mHeadImage.sprite = headSprite;
        }
        if (mAccountBaseInfo != null)
        {
            mNameText.text = mAccountBaseInfo.name;
        }
    }

    /// <summary>
    /// Clears the same four references as OnDestroy.
    /// </summary>
    void ClearReferences()
    {
        mHeadButton = null;
        mHeadImage = null;
        mNameText = null;
        mChipsText = null;
    }

    /// <summary>
    /// Rereads the balance from LoginManager instead of using the event data, and applies the same
    /// CurId 6 scaling as Start.
    /// </summary>
    void userChipsChangedFunction(int eventId, object data)
    {
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (mAccountBaseInfo != null)
        {
            long chips = mAccountBaseInfo.coin;
            if (CurId == 6)
            {
                chips = chips / 100;
            }
            mChipsText.text = StringUtils.FormatBalanceStr(chips);
        }
    }

    /// <summary>
    /// Makes the same removals as OnDisable.
    /// </summary>
    void OnSpecifiedDestroy()
    {
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.RefreshPlayerInfo, HeadImgCallBack);
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_ChipsChanged, userChipsChangedFunction);
        }
        mHeadButton.onClick.RemoveListener(UpHeadButton);
    }

    /// <summary>
    /// Follows the same steps as Start.
    /// </summary>
    void ExDesStart()
    {
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (mAccountBaseInfo != null)
        {
            string name = mAccountBaseInfo.name;
            mNameText.text = name;
            long chips = mAccountBaseInfo.coin;
            if (CurId == 6)
            {
                chips = chips / 100;
            }
            mChipsText.text = StringUtils.FormatBalanceStr(chips);
            //头像
            int headIndex = 0;
            string headStr = mAccountBaseInfo.icon;
            if (headStr == null || (headStr != null && headStr.Length == 0))
            {
                headIndex = 0;
            }
            else
            {
                headIndex = int.Parse(headStr);
            }
            var headSprite = UIManager.GetImageSpriteByAtlas(headIndex);
            if (headSprite != null)
            {
                mHeadImage.sprite = headSprite;
            }
        }
    }
}
