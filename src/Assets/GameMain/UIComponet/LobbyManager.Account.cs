/*
 * Sends the account requests as JSON and handles their replies. Each send first registers the
 * reply handler for its command, then serializes a request made of a cmd and a body. Nickname and
 * icon changes share one command and one reply handler, which writes the new values into
 * LoginManager's account info and raises event 3. Mail replies either close the send page or show
 * the error as a tip.
 */
using ClientProto;
using UnityEngine;

/// <summary>
/// The account's requests from the lobby pages: nickname and avatar (cmd 92), send mail (cmd 39), sign out.
/// </summary>
public partial class LobbyManager
{
    // the event the account pages listen to when the name or the avatar changed
    const int NotifyEvent_AccountInfoChange = 3;

    // 修改头像（头像序号）
    public void SendChangeIcon(string icon)
    {
        // The icon change uses the name command and its handler, so both kinds of reply arrive
        // through OnMsgChangeName.
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_CHANGE_NAME, new Network.ProcessMsgHandle(OnMsgChangeName));
        CS_CMD_CHANGE_ICON req = new CS_CMD_CHANGE_ICON();
        req.cmd = (int)S2C_MSG_CMD.CMD_CHANGE_NAME;
        req.body = new CS_CMD_CHANGE_ICON_body();
        req.body.icon = icon;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    // 修改昵称
    public void SendChangeName(string name)
    {
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_CHANGE_NAME, new Network.ProcessMsgHandle(OnMsgChangeName));
        CS_CMD_CHANGE_NAME req = new CS_CMD_CHANGE_NAME();
        req.cmd = (int)S2C_MSG_CMD.CMD_CHANGE_NAME;
        req.body = new CS_CMD_CHANGE_NAME_body();
        req.body.name = name;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    // 昵称/头像结果：更新账号信息并通知页面
    private void OnMsgChangeName(SocketPackage socketPackage)
    {
        SC_CMD_CHANGE_NAME res = socketPackage.Parse<SC_CMD_CHANGE_NAME>();
        // A reply with no body is dropped without any message.
        if (res == null || res.body == null)
        {
            return;
        }
        if (!res.body.result)
        {
            GameManager.Show_Msg(res.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
            return;
        }
        AccountBaseInfo info = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        if (info != null)
        {
            // Both fields are copied from the reply whichever request was sent, so the reply's
            // name and icon replace the stored ones.
            info.name = res.body.name;
            info.icon = res.body.icon;
        }
        // The event fires even when no account info is held, passing null.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(NotifyEvent_AccountInfoChange, info);
    }

    // 发送邮件
    public void SendMail(string title, string content)
    {
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_SEND_MAIL, new Network.ProcessMsgHandle(OnMsgSendMail));
        CS_CMD_SEND_MAIL req = new CS_CMD_SEND_MAIL();
        req.cmd = (int)S2C_MSG_CMD.CMD_SEND_MAIL;
        req.body = new CS_CMD_SEND_MAIL_body();
        req.body.title = title;
        req.body.content = content;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    // 发送结果：成功关闭发送页面，失败提示原因
    private void OnMsgSendMail(SocketPackage socketPackage)
    {
        SC_CMD_SEND_MAIL res = socketPackage.Parse<SC_CMD_SEND_MAIL>();
        if (res == null || res.body == null)
        {
            return;
        }
        if (res.body.result)
        {
            UIManager.RemovePageByName(UIManager.S_SENDMAILPAGE_VERTICAL);
        }
        else
        {
            GameManager.Show_Msg(res.body.errmsg, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
        }
    }

    // 退出登录：忘掉账号和所在房间，回到登录状态后重新登录
    public void SignOut()
    {
        // Drops the stored account info and the room enter body; nothing is sent to the server
        // here.
        LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo = null;
        SetRoomEnterBody(null);
    }
}
