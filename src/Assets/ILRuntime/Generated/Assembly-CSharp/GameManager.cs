using UnityEngine;
using System;
using Elsavio.Core;
public partial class GameManager : LMMonoSingleton<GameManager>
{
    public enum ENUM_SHOW_TYPE
    {
        enType_Box = 0,
        enType_Tip = 1
    }
    public bool mFirstLogin;
    private void judgeTimeZone()
    {
        string bundle = Application.identifier;
        for (int i = 0; i < CountryABConstData.mCountryPackgeIDArr.Length; i++)
        {
            if(CountryABConstData.mCountryPackgeIDArr[i].CompareTo(bundle) == 0)
            {
                InitGame(i, CountryABConstData.mCountryArr);
                return;
            }
        }
        for (int i = 0; i < CountryABConstData.mCountryIndonesiaPackageArr.Length; i++)
        {
            if (CountryABConstData.mCountryIndonesiaPackageArr[i].CompareTo(bundle) == 0)
            {
                InitGame(i, CountryABConstData.mCountryArr);
                return;
            }
        }
        for (int i = 0; i < CountryRecommendConstData.mCountryPackgeIDArr.Length; i++)
        {
            if (CountryRecommendConstData.mCountryPackgeIDArr[i].CompareTo(bundle) == 0)
            {
                InitGame(i, CountryRecommendConstData.mCountryArr);
                return;
            }
        }
        for (int i = 0; i < CountryRecommendConstData.mCountryPackgeIDArr_Indonesia.Length; i++)
        {
            if (CountryRecommendConstData.mCountryPackgeIDArr_Indonesia[i].CompareTo(bundle) == 0)
            {
                InitGame(i, CountryRecommendConstData.mCountryArr);
                return;
            }
        }
        InitGame(0, CountryRecommendConstData.mCountryArr);
    }
    
    public void Init()
    {
        LMMonoSingleton<LocManager>.GetInstance().Init();
        LMMonoSingleton<LoginManager>.GetInstance().Init();
        LMMonoSingleton<LobbyManager>.GetInstance().Init();
        judgeTimeZone();
    }
    
    //弹出窗口
    public static void Show_Msg(string title, ENUM_SHOW_TYPE type, string strid = "")
    {
        switch (type)
        {
            case ENUM_SHOW_TYPE.enType_Box:
                if (UIManager.GetCurTopPageName().CompareTo(UIManager.S_MESSAGEBOX) == 0)
                {
                    //销毁
                    UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
                }
                break;
            case ENUM_SHOW_TYPE.enType_Tip:

                if(UIManager.GetCurTopPageName().CompareTo(UIManager.S_BIRDS_PARTY_RULE) == 0)
                {
                    UIManager.RemovePageByName(UIManager.S_BIRDS_PARTY_RULE);
                }
                break;
        }

        
        string strMgr_title = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE);
        string strMgr_content = string.Empty;
        if (title != "0")
        {
            int key = 0;
            if (Int32.TryParse(title, out key))
            {
                strMgr_content = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)key);
            }
            else
            {
                strMgr_content = title;
            }
        }
        if (!string.IsNullOrEmpty(strid))
        {
            strMgr_content = strid + strMgr_content;    //先显示ID
        }
        
        switch (type)
        {
            case ENUM_SHOW_TYPE.enType_Box:
                Show_MsgBox(strMgr_title, strMgr_content);
                break;
            case ENUM_SHOW_TYPE.enType_Tip:
                Show_MsgTip(strMgr_content);
                break;
        }
    }

    public static string getTitleStr(string title)
    {
        if (string.IsNullOrEmpty(title))
        {
            return string.Empty;
        }
        string strMgr_content = string.Empty;
        if (title != "0")
        {
            int key = 0;
            if (Int32.TryParse(title, out key))
            {
                strMgr_content = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)key);
            }
            else
            {
                strMgr_content = title;
            }
        }
        return strMgr_content;
    }

    //弹出通知框
    static void Show_MsgBox(string strTitle, string strContent)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        UnityEngine.GameObject _BoxObj = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (_BoxObj != null)
        {
            UIMessageBoxPage _uiBox = _BoxObj.GetComponent<UIMessageBoxPage>();
            if (_uiBox != null)
            {
                _uiBox.Init(MessageBoxType.enMessageBoxType_OK, strTitle, strContent, OnClickMessageBoxTest);
            }
        }
    }

    //弹出提示器
    static void Show_MsgTip(string strContent)
    {
        GameObject _TipObj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
        if (_TipObj != null)
        {
            UITipsPage _uiTip = _TipObj.GetComponent<UITipsPage>();
            if (_uiTip != null)
            {
                _uiTip.OpenTipsPage(strContent, 1f);
            }
        }

    }

    static void OnClickMessageBoxTest(MessageBoxResult result)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
    }

    public bool IsFirstLogin
    {
        get { return this.mFirstLogin; }
        set { this.mFirstLogin = value; }
    }

    string Room_PrivateID_ = "";
    public string Room_PrivateID
    {
        get { return this.Room_PrivateID_; }
        set { this.Room_PrivateID_ = value; }
    }

    int mIsRefBind_ = 2;
    public int mIsRefBind
    {
        get { return this.mIsRefBind_; }
        set { this.mIsRefBind_ = value; }
    }

    //选中的配置信息
    string[] mCfg_select;
    string[] mCleanIdArr;
    internal string[] SelectInfo
    {
        get { return this.mCfg_select; }
    }

    internal bool OnHave_GamePackage(string bundle)
    {
        bool gameHave = false;
        for (int i = 0; i < mCfg_select.Length; i++)
        {
            if(mCfg_select[i].CompareTo(bundle) == 0)
            {
                gameHave = true;
                break;
            }
        }
        Debug.Log("----------------have game --------" + gameHave);
        return gameHave;
    }

    internal bool OnHave_IDOwner(string roomNum)
    {
        string[] cfgArry = OnGetRoomCleanIdArry();
        bool isHave = false;
        if (cfgArry != null)
        {
            for (int i = 0; i < cfgArry.Length; i++)
            {
                if (cfgArry[i].Equals(roomNum))
                {
                    isHave = true;
                    break;
                }
            }
        }
        return isHave;
    }

    public JosnConfigData mConfig
    {
        get { return this.mConfig_; }
        set { this.mConfig_ = value; }
    }

    public AssetBundleJson mBundle
    {
        get { return this.mBundle_; }
        set { this.mBundle_ = value; }
    }

    eTimeZone mTimeZone_;
    public eTimeZone mTimeZone
    {
        get { return this.mTimeZone_; }
        set { this.mTimeZone_ = value; }
    }

    //总测试版是否有已存在的游戏存在
    bool isHaveGame_ = true;

    public bool IsHaveGame
    {
        get { return this.isHaveGame_; }
        set { this.isHaveGame_ = value; }
    }

    private void InitGame(int index, string[][] cfg)
    {
        //获取对应的资源ID
        mCfg_select = cfg[index];
    }

    public void ConfigDataAnalysis(JosnConfigData config)
    {
        mConfig = config;
        LMMonoSingleton<LoginManager>.GetInstance().bOnline = config.build_mode == "online";
    }

    public JosnConfigData ReadConfigJsonData()
    {
        TextAsset config = Resources.Load(HotScriptOption.LOCAL_CONFIG) as TextAsset;
        return config == null ? null : JsonUtility.FromJson<JosnConfigData>(config.text);
    }

    internal string[] OnGetRoomCleanIdArry()
    {
        return mCleanIdArr;
    }

    /// <summary>
    /// The lobby page to show when the player comes back from a game.
    /// </summary>
    public enum EnumFunction
    {
        enFunc_Default,
        enFunc_SevenPage,
        enFunc_Lottery,
        enFunc_DominoPage,
        enFunc_SuperDragon,
        enFunc_NumbergamePage,
    }

    private bool mOldPageState;
    private EnumFunction mLoadingPage = EnumFunction.enFunc_Default;

    public void SetOldPageState(bool oldPageState)
    {
        mOldPageState = oldPageState;
    }

    public void SetLoadingPage(EnumFunction loadingPage)
    {
        mLoadingPage = loadingPage;
    }

    // 从游戏回大厅时回到的游戏
    private string mCurGameId = string.Empty;

    public void SetCurGameId(string gameId)
    {
        mCurGameId = gameId;
    }

    private AssetBundleJson mBundle_;
    private JosnConfigData mConfig_;

}
