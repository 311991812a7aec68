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
    [SerializeField]
    private int CurId = 0;

    void OnHeadButton()
    {
        Debug.Log("弹出用户详情");
        SoundManager.GetInstance().PlayEffect(SoundEffectPath.CLICK_COMMON);
        var profilePage = PageManager.pageProxy.Open(Pageid.ProfilePage);
        if (profilePage != null)
        {
            var page = profilePage.GetComponent<UIProfilePage>();
            if (page != null)
            {
                page.UpdateProfile();
            }
        }
    }

    void UpHeadButton()
    {
        Debug.Log("弹出用户详情");
        SoundManager.GetInstance().PlayEffect(SoundEffectPath.CLICK_COMMON);
        var profilePage = PageManager.pageProxy.Open(Pageid.ProfilePage);
        if (profilePage != null)
        {
            var page = profilePage.GetComponent<UIProfilePage>();
            if (page != null)
            {
                page.UpdateProfile();
            }
        }
    }

    void OnDestroy()
    {
        mHeadButton = null;
        mHeadImage = null;
        mNameText = null;
        mChipsText = null;
    }

    void HeadImgCallBack(int a, object b)
    {
        int headIndex = 0;
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().loginHall;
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
        var headSprite = TableManager.Instance.GetUserIconThumbnail(headIndex);
        if (headSprite != null && mHeadImage != null)
        {
            mHeadImage.sprite = headSprite;
        }
        if (mAccountBaseInfo != null)
        {
            mNameText.text = mAccountBaseInfo.name;
        }
    }

    void OnDisable()
    {
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener(EventKeyDefine.RefreshUGS, HeadImgCallBack);
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener(EventKeyDefine.ChipsChangedEvent, userChipsChangedFunction);
        }
        mHeadButton.onClick.RemoveListener(UpHeadButton);
    }

    void Start()
    {
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().loginHall;
        if (mAccountBaseInfo != null)
        {
            string name = mAccountBaseInfo.name;
            mNameText.text = name;
            long chips = mAccountBaseInfo.coin;
            if (CurId == 6)
            {
                chips = chips / 100;
            }
            mChipsText.text = CommonTools.GetMonNumString(chips);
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
            var headSprite = TableManager.Instance.GetUserIconThumbnail(headIndex);
            if (headSprite != null)
            {
                mHeadImage.sprite = headSprite;
            }
        }
    }

    void OnEnable()
    {
        GlobalEventNotify.GetInstance().AddEventListener(EventKeyDefine.RefreshUGS, HeadImgCallBack);
        GlobalEventNotify.GetInstance().AddEventListener(EventKeyDefine.ChipsChangedEvent, userChipsChangedFunction);
        mHeadButton.onClick.AddListener(UpHeadButton);
    }

    void ExyeFinalAwake()
    {
        GlobalEventNotify.GetInstance().AddEventListener(EventKeyDefine.RefreshUGS, HeadImgCallBack);
        GlobalEventNotify.GetInstance().AddEventListener(EventKeyDefine.ChipsChangedEvent, userChipsChangedFunction);
        mHeadButton.onClick.AddListener(UpHeadButton);
    }

    void FinalUserChipsChanged(int a, object b)
    {
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().loginHall;
        if (mAccountBaseInfo != null)
        {
            long chips = mAccountBaseInfo.coin;
            if (CurId == 6)
            {
                chips = chips / 100;
            }
            mChipsText.text = CommonTools.GetMonNumString(chips);
        }
    }

    void ExyeFinalHeadImgCallBack(int a, object b)
    {
        int headIndex = 0;
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().loginHall;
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
        var headSprite = TableManager.Instance.GetUserIconThumbnail(headIndex);
        if (headSprite != null && mHeadImage != null)
        {
            mHeadImage.sprite = headSprite;
        }
        if (mAccountBaseInfo != null)
        {
            mNameText.text = mAccountBaseInfo.name;
        }
    }

    void ClearReferences()
    {
        mHeadButton = null;
        mHeadImage = null;
        mNameText = null;
        mChipsText = null;
    }

    void userChipsChangedFunction(int a, object b)
    {
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().loginHall;
        if (mAccountBaseInfo != null)
        {
            long chips = mAccountBaseInfo.coin;
            if (CurId == 6)
            {
                chips = chips / 100;
            }
            mChipsText.text = CommonTools.GetMonNumString(chips);
        }
    }

    void OnSpecifiedDestroy()
    {
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener(EventKeyDefine.RefreshUGS, HeadImgCallBack);
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener(EventKeyDefine.ChipsChangedEvent, userChipsChangedFunction);
        }
        mHeadButton.onClick.RemoveListener(UpHeadButton);
    }

    void ExDesStart()
    {
        ClientProto.AccountBaseInfo mAccountBaseInfo = LoginManager.GetInstance().loginHall;
        if (mAccountBaseInfo != null)
        {
            string name = mAccountBaseInfo.name;
            mNameText.text = name;
            long chips = mAccountBaseInfo.coin;
            if (CurId == 6)
            {
                chips = chips / 100;
            }
            mChipsText.text = CommonTools.GetMonNumString(chips);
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
            var headSprite = TableManager.Instance.GetUserIconThumbnail(headIndex);
            if (headSprite != null)
            {
                mHeadImage.sprite = headSprite;
            }
        }
    }
}
