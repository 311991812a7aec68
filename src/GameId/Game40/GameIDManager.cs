/*
 * Base class of the 4D lottery bet panels. All its virtual methods except OnSetGameID and
 * ChangeIndex are empty, so a subclass overrides only what it needs. OnSetGameID stores the room
 * type, and ChangeIndex fills the banner.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 4D 彩票各玩法面板的基类：根节点（UIGame40Root / UIGame40RootV）把键盘、确认和房间配置交给当前面板
/// </summary>
public class GameIDManager : MonoBehaviour
{
    //面板对应的房间类型（roomType）
    [HideInInspector]
    public int curRoomType;

    //设置面板的房间类型
    public virtual void OnSetGameID(int roomType)
    {
        curRoomType = roomType;
    }

    //房间配置：倍数、最小最大押注、折扣和赔率
    public virtual void OnStartBet(LotteryProto.oneRoom room)
    {
    }

    //确认押注：检查后发送
    public virtual void OnBet()
    {
    }

    //键盘输入押注金额（-1 为退格）
    public virtual void OnClickBetItem(int key)
    {
    }

    //键盘输入号码（-1 为退格）
    public virtual void ClickHorNumber(int num)
    {
    }

    //选中第 id 行
    public virtual void OnClickCoinItem(int id)
    {
    }

    //随机号码
    public virtual void ClickRandomNote(int num)
    {
    }

    //键盘的显示状态
    public virtual void OnShowBetView(bool show)
    {
    }

    //点击遮罩：取消当前的输入状态
    public virtual void OnResetBetBtn()
    {
    }

    //清空全部押注（返回或押注成功后）
    public virtual void OnClearBetNums()
    {
    }

    //键盘的确认键
    public virtual void ClickHorKeySure()
    {
    }

    //备注键
    public virtual void ClickKeyNote(int num)
    {
    }

    //下方键盘弹出
    public virtual void ClickHorKeyBottom()
    {
    }

    //横幅：国家奖池、期号和日期
    public virtual void ChangeIndex(int countryType, string gameUniqueId, string dateStr)
    {
        Transform title = transform.Find("TitleData");
        // A panel with no TitleData child skips the banner without error.
        if (title == null)
        {
            return;
        }
        // TextPool, TextDate and pID must all exist under TitleData, because each is dereferenced
        // at once.
        title.Find("TextPool").GetComponent<Text>().text = WriteAllCoinData.GetPoolName(countryType);
        title.Find("TextDate").GetComponent<Text>().text = dateStr;
        // For example, a gameUniqueId of "123" shows "PERIODE:123".
        title.Find("pID").GetComponent<Text>().text = "PERIODE:" + gameUniqueId;
    }
}
