/*
 * Drives one row of a vertical mail list. SetData and SetMailData copy a MailItem's title and date
 * into the row. They also store the owning UIMailPageForVertical and whether the row is in the
 * inbox, and they show the red unread marker only for unread inbox mail. Clicking the row hands
 * the mail back to the page through ButtonReadClick. The delete and read buttons each build a
 * CS_CMD_READ_MAIL request with cmd 40, serialize it with JsonUtility and send it through Network;
 * the two requests differ only in isRead. Button listeners are added in OnEnable and removed in
 * OnDisable. OnSetMailReaded and OnSetReaded mark the cached mail as read locally and hide the
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientProto;

public class UIMailPageItemForVertical : MonoBehaviour
{
    //邮件页面对象
    UIMailPageForVertical mMailPage = null;
    //邮件实体
    MailItem mMail;
    //标记是否在收件箱
    bool mIsInBox = false;

    [SerializeField]
    Button mButton;
    [SerializeField]
    Text mContentDesText;
    [SerializeField]
    Text mDateDesText;
    [SerializeField]
    Button mDelButton;
    [SerializeField]
    Button mReadButton;
    [SerializeField]
    Image mRedImage;
    /// <summary>
    /// This must run before any click or request method, since those methods dereference mMail and
    /// mMailPage.
    /// </summary>
    public void SetData(MailItem mail, UIMailPageForVertical mailPage, bool bIsInbox)
    {
        // The read button is hidden again on every bind.
        mReadButton.gameObject.SetActive(false);
        mMail = mail;
        mMailPage = mailPage;
        mIsInBox = bIsInbox;

        mContentDesText.text = mail.title;
        mDateDesText.text = mail.date;

        // Example: an unread mail bound with bIsInbox false shows no marker. An unread inbox mail
        // shows one.
        if (mail.isReaded || !bIsInbox)
        {
            mRedImage.gameObject.SetActive(false);
        }
        else
        {
            mRedImage.gameObject.SetActive(true);
        }
    }

    public void SetMailData(MailItem mail, UIMailPageForVertical mailPage, bool bIsInbox)
    {
        mReadButton.gameObject.SetActive(false);
        mMail = mail;
        mMailPage = mailPage;
        mIsInBox = bIsInbox;

        mContentDesText.text = mail.title;
        mDateDesText.text = mail.date;

        if (mail.isReaded || !bIsInbox)
        {
            mRedImage.gameObject.SetActive(false);
        }
        else
        {
            mRedImage.gameObject.SetActive(true);
        }
    }
    #region 删除接口
    void DelMail()
    {
        NetWorkHelperForVertical.SetFlag(NetWorkHelperForVertical.InOp, false);

        //先派发一个删除邮件请求
        CS_CMD_READ_MAIL cs = new CS_CMD_READ_MAIL();
        // Both delete and read send cmd 40. Only the isRead field tells the server which action is
        // meant.
        cs.cmd = 40;
        cs.body = new CS_CMD_READ_MAIL_body();
        cs.body.isRead = false;
        cs.body.mailId = mMail.mailid;
        string sendData = JsonUtility.ToJson(cs);
        Network.SendDataToNetwork(sendData, false);
    }

    #endregion

    void ClearReferences()
    {
        mButton = null;
        mContentDesText = null;
        mDateDesText = null;
        mDelButton = null;
        mReadButton = null;
    }

    /// <summary>
    /// The second argument is true only for unread inbox mail. For example, isReaded false and
    /// mIsInBox true gives true, while a read mail or a non-inbox row gives false.
    /// </summary>
    void ClickOnMail()
    {
        mMailPage.ButtonReadClick(mMail, !mMail.isReaded && mIsInBox);
    }

    /// <summary>
    /// Drops the serialized button and text references when the row is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        mButton = null;
        mContentDesText = null;
        mDateDesText = null;
        mDelButton = null;
        mReadButton = null;
    }

    /// <summary>
    /// 邮件设置为已读
    /// </summary>
    public void OnSetMailReaded()
    {
        // Changes only the cached MailItem and the marker. No request is sent from here.
        mMail.isReaded = true;
        mRedImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取邮件ID
    /// </summary>
    public string GetMailID()
    {
        return mMail.mailid;
    }
    void OnClick()
    {
        mMailPage.ButtonReadClick(mMail, !mMail.isReaded && mIsInBox);
    }

    #region 删除接口
    void OnClick_Del()
    {
        // The InOp flag on NetWorkHelperForVertical is cleared before the request goes out. The
        // row's own mail state is not changed by this method.
        NetWorkHelperForVertical.SetFlag(NetWorkHelperForVertical.InOp, false);

        //先派发一个删除邮件请求
        CS_CMD_READ_MAIL cs = new CS_CMD_READ_MAIL();
        cs.cmd = 40;
        cs.body = new CS_CMD_READ_MAIL_body();
        // isRead false on cmd 40 is what marks this request as a delete rather than a read.
        cs.body.isRead = false;
        cs.body.mailId = mMail.mailid;
        string sendData = JsonUtility.ToJson(cs);
        Network.SendDataToNetwork(sendData, false);
    }
    #endregion

    #region 已读
    void OnClick_Read()
    {
        NetWorkHelperForVertical.SetFlag(NetWorkHelperForVertical.InOp, false);

        //先派发一个已读邮件请求
        CS_CMD_READ_MAIL cs = new CS_CMD_READ_MAIL();
        cs.cmd = 40;
        cs.body = new CS_CMD_READ_MAIL_body();
        // isRead true on the same command asks the server to mark this mail as read.
        cs.body.isRead = true;
        cs.body.mailId = mMail.mailid;
        string sendData = JsonUtility.ToJson(cs);
        Network.SendDataToNetwork(sendData, false);
    }
    #endregion

    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// 读取邮件成功后
    /// </summary>
    void MailReadOK()
    {
        NetWorkHelperForVertical.SetFlag(NetWorkHelperForVertical.InOp, false);

        //先派发一个已读邮件请求
        CS_CMD_READ_MAIL cs = new CS_CMD_READ_MAIL();
        cs.cmd = 40;
        cs.body = new CS_CMD_READ_MAIL_body();
        cs.body.isRead = true;
        cs.body.mailId = mMail.mailid;
        string sendData = JsonUtility.ToJson(cs);
        Network.SendDataToNetwork(sendData, false);
    }

    /// <summary>
    /// 邮件设置为已读
    /// </summary>
    public void OnSetReaded()
    {
        mMail.isReaded = true;
        mRedImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取邮件ID
    /// </summary>
    public string GetID()
    {
        return mMail.mailid;
    }
    #region 删除接口

    void OnDel()
    {
    }
    #endregion

    void InitButtonAction()
    {
        mButton.onClick.AddListener(OnClick);
        mDelButton.onClick.AddListener(OnClick_Del);
        mReadButton.onClick.AddListener(OnClick_Read);
    }
    /// <summary>
    /// Pairing this with OnDisable keeps each button at one listener no matter how often the row is
    /// enabled and disabled. All three buttons must be assigned, or this call throws.
    /// </summary>
    private void OnEnable()
    {
        mButton.onClick.AddListener(OnClick);
        mDelButton.onClick.AddListener(OnClick_Del);
        mReadButton.onClick.AddListener(OnClick_Read);
    }

    void RemoveButtonAction()
    {
        mButton.onClick.RemoveListener(OnClick);
        mDelButton.onClick.RemoveListener(OnClick_Del);
        mReadButton.onClick.RemoveListener(OnClick_Read);
    }

    private void OnDisable()
    {
        // Uses the same method groups that OnEnable added, so RemoveListener finds and removes
        // exactly those handlers.
        mButton.onClick.RemoveListener(OnClick);
        mDelButton.onClick.RemoveListener(OnClick_Del);
        mReadButton.onClick.RemoveListener(OnClick_Read);
    }
}
