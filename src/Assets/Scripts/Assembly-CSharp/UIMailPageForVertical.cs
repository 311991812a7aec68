/*
 * Lists the inbox and sent mails from the server and shows a mail's content. ShowMailPage
 * registers the query and read handlers, then sends the query. The reply rebuilds both lists by
 * destroying the old rows and creating a row per mail; each row is given this page so its click
 * comes back to ButtonReadClick. A read reply with isRead true marks the matching rows as read,
 * and one with isRead false destroys them and hides the content. The network handlers stay
 * registered until OnDestroy, while the button listeners follow enable and disable.
 */
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮件页面：收件箱和发件箱的邮件列表（cmd 38），点开显示内容，未读的点开后发送已读（cmd 40），删除后移除
/// </summary>
public class UIMailPageForVertical : MonoBehaviour
{
    [SerializeField]
    Button mBackButton;
    [SerializeField]
    Button mWriteButton;
    [SerializeField]
    Transform mInboxRoot;
    [SerializeField]
    Transform mOutboxRoot;
    [SerializeField]
    GameObject mItemPrefab;
    [SerializeField]
    GameObject mContentPanel;
    [SerializeField]
    Text mContentTitleText;
    [SerializeField]
    Text mContentText;

    //打开邮件页面：查询邮件列表
    public void ShowMailPage()
    {
        // Registered before the request is sent, so a reply that arrives quickly still has a
        // handler.
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_MAIL, OnMsgQueryMail);
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_READ_MAIL, OnMsgReadMail);
        mContentPanel.SetActive(false);
        CS_CMD_QUERY_MAIL req = new CS_CMD_QUERY_MAIL();
        req.cmd = (int)S2C_MSG_CMD.CMD_QUERY_MAIL;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    void OnMsgQueryMail(SocketPackage socketPackage)
    {
        SC_CMD_QUERY_MAIL res = socketPackage.Parse<SC_CMD_QUERY_MAIL>();
        // A failed or empty reply leaves the current lists as they are.
        if (res == null || res.body == null || !res.body.result)
        {
            return;
        }
        SetMailItems(mInboxRoot, res.body.mails, true);
        SetMailItems(mOutboxRoot, res.body.sentMails, false);
    }

    void SetMailItems(Transform root, MailItem[] mails, bool isInbox)
    {
        // Destroy is deferred to the end of the frame, so the old rows still count as children
        // until then.
        for (int i = root.childCount - 1; i >= 0; i--)
        {
            Destroy(root.GetChild(i).gameObject);
        }
        // A null list leaves the root empty.
        if (mails == null)
        {
            return;
        }
        for (int i = 0; i < mails.Length; i++)
        {
            GameObject itemObj = Instantiate<GameObject>(mItemPrefab, root);
            // The copy is switched on whatever the prefab's own active state.
            itemObj.SetActive(true);
            itemObj.GetComponent<UIMailPageItemForVertical>().SetData(mails[i], this, isInbox);
        }
    }

    //点开邮件：显示内容，未读的发送已读
    public void ButtonReadClick(MailItem mail, bool needSendRead)
    {
        mContentPanel.SetActive(true);
        mContentTitleText.text = mail.title;
        mContentText.text = mail.content;
        // The content is shown either way; the row's read mark changes only when the server's
        // reply arrives.
        if (needSendRead)
        {
            CS_CMD_READ_MAIL cs = new CS_CMD_READ_MAIL();
            cs.cmd = (int)S2C_MSG_CMD.CMD_READ_MAIL;
            cs.body = new CS_CMD_READ_MAIL_body();
            cs.body.isRead = true;
            cs.body.mailId = mail.mailid;
            Network.SendDataToNetwork(JsonUtility.ToJson(cs), false);
        }
    }

    //已读：去掉未读标记；删除：移除该邮件
    void OnMsgReadMail(SocketPackage socketPackage)
    {
        SC_CMD_READ_MAIL res = socketPackage.Parse<SC_CMD_READ_MAIL>();
        if (res == null || res.body == null || !res.body.result)
        {
            return;
        }
        // Without includeInactive, inactive rows are skipped, and every active row with the id is
        // handled.
        foreach (UIMailPageItemForVertical item in GetComponentsInChildren<UIMailPageItemForVertical>())
        {
            if (item.GetMailID() != res.body.mailId)
            {
                continue;
            }
            if (res.body.isRead)
            {
                item.OnSetMailReaded();
            }
            else
            {
                // Any successful reply with isRead false is taken as deleting that mail.
                Destroy(item.gameObject);
                mContentPanel.SetActive(false);
            }
        }
    }

    void OnBackClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        UIManager.RemovePageByName(UIManager.S_MAIlPAGE_VERTICAL);
    }

    void OnWriteClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        UIManager.OpenPage(UIManager.S_SENDMAILPAGE_VERTICAL, false);
    }

    void OnEnable()
    {
        // Paired with OnDisable, so enabling the page again does not add the listeners twice.
        mBackButton.onClick.AddListener(OnBackClick);
        mWriteButton.onClick.AddListener(OnWriteClick);
    }

    void OnDisable()
    {
        mBackButton.onClick.RemoveListener(OnBackClick);
        mWriteButton.onClick.RemoveListener(OnWriteClick);
    }

    void OnDestroy()
    {
        // Unregistered only here, so the page keeps receiving replies while it is disabled.
        Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_MAIL, OnMsgQueryMail);
        Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_READ_MAIL, OnMsgReadMail);
    }
}
