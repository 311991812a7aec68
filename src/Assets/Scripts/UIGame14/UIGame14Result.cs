/*
 * Shows the end-of-round result panel, one row per seated player. init sorts the players, starts
 * one ientorStart coroutine per named player and one endCoroutine for all of them. The rows slide
 * in after 0.2 seconds and reveal arrows and coin values after 1.1 seconds. OnEnable parks the
 * rows off to the side, and OnDisable hides the OK button and detaches its listener. Update
 * rescales the panel each frame by screen orientation.
 */
using Big2Proto;
using ClientProto;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面
/// </summary>
public class UIGame14Result : MonoBehaviour
{
    [SerializeField] Button okBtn;
    [SerializeField]private GameObject[] people;//所有的玩家
    [SerializeField]private Sprite[] arraw;//箭头
    [SerializeField]private Sprite[] cardN;//卡牌数量
    [SerializeField]private Sprite[] AddOrDown;//输赢显示
    [SerializeField]private Font[] winOrLose;//输赢字体
    [SerializeField]private Transform bkgBlack;//黑框
    [SerializeField]private Transform myOBj;
    public void init(CmpPlayer[] playerList, SC_CMD_ROOM_ENTER_body userinfo, int lastRoundWinCharId, int jackpotID)
    {
        // The black frame grows 100 units per room member plus 80 of padding, so three members
        // give a height of 380.
        bkgBlack.GetComponent<RectTransform>().sizeDelta =new Vector2(490,userinfo.memberlist.Length*100 + 80);
        // Named players come first, by winJetton from highest to lowest, and unnamed entries go
        // last. For example, wins of 50, -20 and 10 become 50, 10, -20. Row index then follows
        // this rank.
        System.Array.Sort(playerList, (a, b) =>
        {
            if (a.nickName != null && b.nickName != null)
                return b.winJetton.CompareTo(a.winJetton);
            if (a.nickName != null)
                return -1;
            if (b.nickName != null)
                return 1;
            return 0;
        });
        for (int i = 0; i < playerList.Length; i++)
        {
            // Rows for unnamed entries are never filled and keep the reset state from OnEnable.
            if (playerList[i].nickName!=null)
            {
                StartCoroutine(ientorStart(i,playerList[i],userinfo, lastRoundWinCharId, jackpotID));
            }
        }
        // Started after the per-row coroutines; its 1.1 second wait lets each row's 0.2 second
        // delay and 0.1 second slide finish first.
        StartCoroutine(endCoroutine(playerList));

    }

    /// <summary>
    /// The listener is added on every enable and removed in OnDisable, so it is not added twice
    /// when the panel is reopened.
    /// </summary>
    void OnEnable()
    {
        okBtn.onClick.AddListener(Okbtn);
                for (int i = 0; i < 4; i++)
        {
           // Rows start at x 621 and step down 90 units from y 142 (142, 52, -38, -128).
           // ientorStart later slides them to x -129.
           people[i].transform.localPosition = new Vector3(621,142 - i*90);
           people[i].transform.Find("ImageAr").gameObject.SetActive(false);
           people[i].transform.Find("Coin").gameObject.SetActive(false);
        }
     }
     //下面金币数值随机滚动Coroutine
     IEnumerator endCoroutine(CmpPlayer[] players)
     {
         yield return new WaitForSeconds(1.1f);
         for (int i = 0; i < players.Length; i++)
         {
              people[i].transform.Find("ImageAr").gameObject.SetActive(true);
              people[i].transform.Find("Coin").gameObject.SetActive(true);
              // Fills each row's Coin/Text from that player's winJetton through the root
              // controller, in the sorted order that init set up.
              UIGame14Root.GetInstance().ControllerCoin(players[i].winJetton, people[i].transform.Find("Coin/Text").GetComponent<Text>(), false,
                     true, null, 0, false, 0.5f);
         }
         // The OK button only appears once every coin value has been handed to the controller.
         okBtn.gameObject.SetActive(true);

     }
        /// <summary>
        /// 显示个人项目
        /// </summary>
        /// <param name="a">项目编号</param>
        /// <param name="b">玩家信息</param>
        /// <param name="userinfo">玩家集合信息</param>
        /// <param name="lastRoundWinCharId">赢家id</param>
        /// <param name="jackpotID">结算奖励</param>
     IEnumerator ientorStart(int index, CmpPlayer player, SC_CMD_ROOM_ENTER_body userinfo, int lastRoundWinCharId, int jackpotID)
     {
          yield return new WaitForSeconds(0.2f);
          people[index].transform.DOLocalMoveX(-129,0.1f);
          for (int i = 0; i < userinfo.memberlist.Length; i++)
         {
             // The member is matched by playerid to find the icon. int.Parse throws if the icon
             // string is not numeric. Name and head stay unchanged when no member matches.
             if (player.playerid == userinfo.memberlist[i].id)
             {
                 people[index].transform. Find("ImageHead").GetComponent<Image>().sprite =
                     UIManager.GetImageSpriteByAtlas(int.Parse(userinfo.memberlist[i].icon));
                 people[index].transform.Find("TextName").GetComponent<Text>().text = player.nickName;
              }
          }
          people[index].transform.Find("ImageBack").gameObject.SetActive(false);
          // ImageBack is hidden first, so only the row whose CharId equals lastRoundWinCharId
          // shows it.
          if (player.CharId == lastRoundWinCharId)
          {
              people[index].transform.Find("ImageBack").gameObject.SetActive(true);
          }
          // A zero result takes the losing look (index 1 of the arrow, background and font
          // arrays), the same as a negative one.
          if (player.winJetton > 0)
          {
              people[index].transform.Find("ImageCrown").gameObject.SetActive(true);
              people[index].transform.Find("ImageAr/ImageA").GetComponent<Image>().sprite = arraw[0];
              people[index].transform.Find("Coin").GetComponent<Image>().sprite = AddOrDown[0];
              people[index].transform.Find("Coin/Text").GetComponent<Text>().font = winOrLose[0];
          }
          else
          {
              people[index].transform.Find("Coin/Text").GetComponent<Text>().font = winOrLose[1];
              people[index].transform.Find("Coin").GetComponent<Image>().sprite = AddOrDown[1];
              people[index].transform.Find("ImageCrown").gameObject.SetActive(false);
              people[index].transform.Find("ImageAr/ImageA").GetComponent<Image>().sprite = arraw[1];
          }
          // Each of the four seats is checked. The player's own seat takes its count from
          // jackpotID, and any other seat whose mCurPosition matches takes myCardNum from that
          // seat's player.
          for (int i = 0; i < 4; i++)
          {
              //检测自己座位剩余牌数
              if (player.CharId == UIGame14Root.GetInstance().mCurSitNum)
              {
                  // Counts above 9 use the ImageD slot with cardN[count - 10], so 13 shows
                  // cardN[3] there. A count of 0 hides ImageCard, and 1 to 9 use the Image slot
                  // with cardN[count].
                  if (jackpotID > 9)
                  {
                      people[index].transform.Find("ImageCard/ImageD").gameObject.SetActive(true);
                      people[index].transform.Find("ImageCard/Image").gameObject.SetActive(false);
                      people[index].transform.Find("ImageCard/ImageD/Image").GetComponent<Image>().sprite =
                          cardN[jackpotID - 10];
                  }
                  else if (jackpotID == 0)
                  {
                      people[index].transform.Find("ImageCard").gameObject.SetActive(false);
                  }
                  else
                  {
                      people[index].transform.Find("ImageCard/ImageD").gameObject.SetActive(false);
                      people[index].transform.Find("ImageCard/Image").gameObject.SetActive(true);
                      people[index].transform.Find("ImageCard/Image").GetComponent<Image>().sprite =
                          cardN[jackpotID];
                  }

              }
              //检测其他人的剩余牌数
              else if (player.CharId == UIGame14Root.GetInstance().mGame14PlayerArray[i].mCurPosition)
              {
                  // ImageCard is turned on again here because an earlier round may have hidden it
                  // at a count of 0.
                  people[index].transform.Find("ImageCard").gameObject.SetActive(true);
                  Debug.Log("当前的剩余卡牌数为+++++++++++++"+UIGame14Root.GetInstance().mGame14PlayerArray[i].myCardNum);
                  int num = UIGame14Root.GetInstance().mGame14PlayerArray[i].myCardNum;
                  Debug.Log("当前的座位号是"+player.CharId+"   剩余牌数为"+num);
                  if (num > 9)
                  {
                      people[index].transform.Find("ImageCard/ImageD").gameObject.SetActive(true);
                      people[index].transform.Find("ImageCard/Image").gameObject.SetActive(false);
                      people[index].transform.Find("ImageCard/ImageD/Image").GetComponent<Image>().sprite =
                          cardN[num - 10];
                  }
                  else if (num == 0)
                  {
                      people[index].transform.Find("ImageCard").gameObject.SetActive(false);
                  }
                  else
                  {
                      people[index].transform.Find("ImageCard/ImageD").gameObject.SetActive(false);
                      people[index].transform.Find("ImageCard/Image").gameObject.SetActive(true);
                      people[index].transform.Find("ImageCard/Image").GetComponent<Image>().sprite =
                          cardN[num];
                  }
              }


          }
     }
     //成功go回大厅
     void Okbtn()
     {
         // Returns to the lobby; the panel itself is not closed here.
         LMMonoSingleton<LobbyManager>.GetInstance().BackLobby();
     }
     void OnDisable()
     {
          okBtn.gameObject.SetActive(false);
          okBtn.onClick.RemoveListener(Okbtn);
     }
     //拉伸
     void Update()
     {
         // Landscape keeps scale 1. Portrait, and a square screen, double the X and Y scale.
         if (Screen.width> Screen.height)
         {
             myOBj.localScale = new Vector3(1, 1, 1);
         }
         else
         {
             myOBj.localScale = new Vector3(2,2, 1);
 
         }
     }
 
 
 }
