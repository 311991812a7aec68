/*
 * Renders one seat of the 3D table. The seat is either a member's head texture, name, chips and
 * readiness mask, or, when empty, an invite or sit-down prompt picked by the current player mode.
 * The stored member (_playerInfo), _playerMode and _chairId are shared by every path. Changing the
 * mode re-renders from the stored member, and clicks route on the same two fields to the profile
 * page, an invite or a sit-down request. Each fill method calls ClearSeat first, so stale prompts
 * and texts are hidden before new ones appear. Other methods show settlement chip text, history
 * records, the dealer mark's position and the head countdown, which they forward to
 * Point3DPlayerHeadMask.
 */
using System.Text;
using UnityEngine;

namespace PointGame
{
    sealed class Point3DPlayerInfo : MonoBehaviour
    {
        /// <summary>
        /// 头像
        /// </summary>
        [SerializeField]
        Material m_HeadMaterial;
        /// <summary>
        /// 名称
        /// </summary>
        [SerializeField]
        TextMesh m_NameText;
        /// <summary>
        /// 筹码
        /// </summary>
        [SerializeField]
        TextMesh m_ChipText;
        /// <summary>
        /// 座位号
        /// </summary>
        [SerializeField]
        TextMesh m_ChairText;

        /// <summary>
        /// Shows "FOLD" for a folded history record and is cleared otherwise.
        /// </summary>
        [SerializeField]
        TextMesh m_SpecialForHistoryText;
        
        /// <summary>
        /// 坐下
        /// </summary>
        [SerializeField]
        GameObject m_SitdownGo;
        /// <summary>
        /// 邀请
        /// </summary>
        [SerializeField]
        GameObject m_InviteGo;
        /// <summary>
        /// Head箱子
        /// </summary>
        [SerializeField]
        GameObject m_HeadGo;
        /// <summary>
        /// 头像框
        /// </summary>
        [SerializeField]
        GameObject m_DGo;
        /// <summary>
        /// Dark overlay on the head. It turns on for a member who is not ready or a status that is
        /// not playing.
        /// </summary>
        [SerializeField] GameObject m_HeadBlackMaskGo;
        /// <summary>
        /// Toggled together with this seat's GameObject in Show, ShowPlayer, Hide and HidePlayer.
        /// </summary>
        [SerializeField] GameObject m_ClickInUIRootGo;
        [SerializeField] Point3DPlayerHeadMask m_HeadMaskScp;
        [SerializeField] UIPointPlayerResult m_SpecialForHisResult;
        /// <summary>
        /// 玩家模式
        /// </summary>
        DominoProto.enPlayerMode _playerMode;
        /// <summary>
        /// Null means the seat is empty. OnSeatClick, OnInfoClick and re-renders after a mode
        /// change depend on this.
        /// </summary>
        ClientProto.RoomMember _playerInfo;
        
        /// <summary>
        /// Re-renders the stored member so the empty-seat prompt matches the new mode.
        /// </summary>
        internal void SetPlayerMode(DominoProto.enPlayerMode mode)
        {
            _playerMode = mode;
            SetPlayerInfo(_playerInfo);
        }

        /// <summary>
        /// ClearSeat runs first, so only the widgets for the current case end up visible. For a
        /// member, _chairId is taken from member.chair. For null, _chairId keeps its old value;
        /// Game mode shows the invite prompt, and Watch or any other mode shows sit-down.
        /// </summary>
        internal void SetPlayerInfo(ClientProto.RoomMember member)
        {
            _playerInfo = member;
            ClearSeat();

            if (member != null)
            {
                _chairId = member.chair;
                if (m_HeadGo != null)
                {
                    m_HeadGo.SetActive(true);
                }
                if (m_HeadMaterial != null)
                {
                    m_HeadMaterial.mainTexture = GetHeadTexture(member.icon);
                }
                if (m_NameText != null)
                {
                    m_NameText.text = member.name;
                }
                SetChip(member.jetton);
                SetBlackMask(!member.bReady);
            }
            else
            {
                if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Game)
                {
                    if (m_InviteGo != null)
                    {
                        m_InviteGo.SetActive(true);
                    }
                }
                else if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Watch)
                {
                    if (m_SitdownGo != null)
                    {
                        m_SitdownGo.SetActive(true);
                    }
                }
                else
                {
                    if (m_SitdownGo != null)
                    {
                        m_SitdownGo.SetActive(true);
                    }
                }
                SetBlackMask(false);
            }
        }
        /// <summary>
        /// A null status is ignored. An unset status shows "-" for name and chips, and the black
        /// mask is left as it was because it is only updated for set seats.
        /// </summary>
        internal void ApplyChairStatus(DominoProto.ChairStatus status)
        {
            if (status == null)
            {
                return;
            }

            if (m_NameText != null)
            {
                m_NameText.text = status.bIsSet ? status.playerNickName : "-";
            }

            if (m_ChipText != null)
            {
                m_ChipText.text = status.bIsSet ? StringUtils.FormatBalanceStr(status.totalJetton) : "-";
            }

            if (status.bIsSet)
            {
                SetBlackMask(!status.isPlaying);
            }
        }
        internal void SetChip(long chip)
        {
            if (m_ChipText != null)
            {
                m_ChipText.text = StringUtils.FormatBalanceStr(chip);
            }
        }

        /// <summary>
        /// Resets the seat for chairId and labels it one-based, so chair 0 reads "1". Unlike
        /// SetPlayerInfo, a mode other than Game or Watch shows neither prompt here.
        /// </summary>
        internal void Init(int chairId)
        {
            _chairId = chairId;
            _playerInfo = null;
            ClearSeat();
            HideHeadMask();
            SetBlackMask(false);
            if (m_ChairText != null)
            {
                m_ChairText.text = (chairId+1).ToString();
            }

            if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Game)
            {
                if (m_InviteGo != null)
                {
                    m_InviteGo.SetActive(true);
                }
            }
            else if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Watch)
            {
                if (m_SitdownGo != null)
                {
                    m_SitdownGo.SetActive(true);
                }
            }
        }

        internal void ShowDealerMark(bool show)
        {
            if (m_DGo != null)
            {
                m_DGo.SetActive(show);
            }
        }

        /// <summary>
        /// An occupied seat opens the profile. An empty seat invites in Game mode and requests a
        /// sit-down in every other mode.
        /// </summary>
        public void OnSeatClick()
        {
            if (_playerInfo != null)
            {
                ShowPlayerDetail();
            }
            else
            {
                if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Game)
                {
                    InviteFriend();
                }
                else
                {
                    RequestSitDown();
                }
            }
        }

        internal void HideHistoryResult()
        {
            if (m_SpecialForHisResult != null)
            {
                m_SpecialForHisResult.Hide();
            }
        }

        internal void ShowChip(long chip)
        {
            if (m_ChipText != null)
            {
                m_ChipText.text = StringUtils.FormatBalanceStr(chip);
            }
        }

        /// <summary>
        /// Works as a toggle. If the profile page is already on top it is hidden. Otherwise it is
        /// opened, and every UIPointProfilePage in its children is shown with this seat's member.
        /// </summary>
        private void ShowPlayerDetail()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            var topGo = UIManager.S_POINT_PROFILE;
            if (UIManager.GetCurTopPageName().Equals(topGo))
            {
                GameObject panelGo = UIManager.GetCurTopPage();
                if (panelGo != null)
                {
                    UIPointProfilePage infoDetailForDominoGame = panelGo.GetComponent<UIPointProfilePage>();
                    if (infoDetailForDominoGame != null)
                    {
                        infoDetailForDominoGame.Hide();
                    }
                }
            }
            else
            {
                var selectedPlayerInfoGo = UIManager.S_POINT_PROFILE;
                GameObject panelGo = UIManager.OpenPage(selectedPlayerInfoGo, false);

                if (panelGo != null)
                {
                    UIPointProfilePage[] infoDetailForDominoGameArr = panelGo.GetComponentsInChildren<UIPointProfilePage>();
                    if (infoDetailForDominoGameArr != null)
                    {
                        foreach (UIPointProfilePage t in infoDetailForDominoGameArr)
                        {
                            if (t != null)
                            {
                                t.Show(_playerInfo);
                            }
                        }
                    }
                }
            }
        }

        internal void StopHeadMask()
        {
            if (m_HeadMaskScp != null)
            {
                m_HeadMaskScp.StopCountdown();
            }
        }

        /// <summary>
        /// Also deactivates the click root, so the hidden seat stops taking clicks.
        /// </summary>
        internal void HidePlayer()
        {
            gameObject.SetActive(false);
            if (m_ClickInUIRootGo != null)
            {
                m_ClickInUIRootGo.SetActive(false);
            }
        }

        /// <summary>
        /// StopCountdown deactivates the mask object and prevents the low-time sound.
        /// </summary>
        internal void HideHeadMask()
        {
            if (m_HeadMaskScp != null)
            {
                m_HeadMaskScp.StopCountdown();
            }
        }

        internal void Show()
        {
            gameObject.SetActive(true);
            if (m_ClickInUIRootGo != null)
            {
                m_ClickInUIRootGo.SetActive(true);
            }
        }

        /// <summary>
        /// Writes three lines: total, "+" followed by win, and the localized fee text with {MONEY}
        /// replaced. All three amounts go through FormatBalanceStr.
        /// </summary>
        internal void ShowSettleChip(long total, long win, long fee)
        {
            if (m_ChipText != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(StringUtils.FormatBalanceStr(total));
                sb.Append("\n");
                sb.Append("+");
                sb.Append(StringUtils.FormatBalanceStr(win));
                sb.Append("\n");
                string str = StringUtils.FormatBalanceStr(fee);
                sb.Append(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_FEE).Replace("{MONEY}", str));
                m_ChipText.text = sb.ToString();
            }
        }

        internal void ShowBlackMask(bool show)
        {
            if (m_HeadBlackMaskGo != null)
            {
                m_HeadBlackMaskGo.SetActive(show);
            }
        }

        internal void SetBlackMask(bool show)
        {
            if (m_HeadBlackMaskGo != null)
            {
                m_HeadBlackMaskGo.SetActive(show);
            }
        }

        /// <summary>
        /// Stays -1 until Init, ResetSeat or a non-null member sets it. It is passed to the
        /// take-coin page and logged on sit-down.
        /// </summary>
        int _chairId = -1;
        /// <summary>
        /// Only resets prompts, head and texts. The black mask, dealer mark, chair label and
        /// history text are left alone.
        /// </summary>
        private void ClearSeat()
        {
            if (m_InviteGo != null)
            {
                m_InviteGo.SetActive(false);
            }
            if (m_SitdownGo != null)
            {
                m_SitdownGo.SetActive(false);
            }
            if (m_HeadGo != null)
            {
                m_HeadGo.SetActive(false);
            }
            if (m_NameText != null)
            {
                m_NameText.text = "-";
            }
            if (m_ChipText != null)
            {
                m_ChipText.text =  "-";
            }
        }
        /// <summary>
        /// Icon lookup is delegated to RootForPointGame.
        /// </summary>
        Texture GetHeadTexture(string icon)
        {
            return RootForPointGame.GetInstance().GetHeadTexture(icon);
        }

        /// <summary>
        /// Clears the member and re-renders it as an empty seat for the current mode.
        /// </summary>
        internal void ClearPlayerInfo()
        {
            _playerInfo = null;
            SetPlayerMode(_playerMode);
        }

        internal void SetDealerMarkActive(bool show)
        {
            if (m_DGo != null)
            {
                m_DGo.SetActive(show);
            }
        }

        /// <summary>
        /// Returns the dealer mark's world position, or Vector3.zero if no mark is assigned.
        /// </summary>
        internal Vector3 GetDealerMarkPosition()
        {
            if (m_DGo != null)
            {
                return m_DGo.transform.position;
            }
            else
            {
                return Vector3.zero;
            }
        }
        /// <summary>
        /// Fills the seat from a history record instead of a live member. An unset seat shows only
        /// the invite prompt. A set seat shows name, head and winJetton, plus a localized fee line
        /// only when feeJetton is above zero. The fee is inserted with plain ToString, while the
        /// win goes through FormatBalanceStr.
        /// </summary>
        internal void ApplyHistoryMember(DominoProto.hisMemberInfo member)
        {
            ClearSeat();

            if (m_ChairText != null)
            {
                m_ChairText.text = (member.iChairId + 1).ToString();
            }
            
            if (member.betState == 1)
            {
                SetBlackMask(true);
                if (m_SpecialForHistoryText != null)
                {
                    m_SpecialForHistoryText.text = "FOLD";
                }
            }
            else
            {
                if (m_SpecialForHistoryText != null)
                {
                    m_SpecialForHistoryText.text = string.Empty;
                }
            }
            SetBlackMask(false);
            if (member.bIsSet==false)
            {
                if (m_InviteGo != null)
                {
                    m_InviteGo.SetActive(true);
                }
            }
            else
            {
                if (m_NameText != null)
                {
                    m_NameText.text = member.name;
                }
                if (m_ChipText != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(StringUtils.FormatBalanceStr(member.winJetton));
                    if (member.feeJetton> 0)
                    {
                        sb.Append("\n");
                        sb.Append(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_FEE).Replace("{MONEY}",member.feeJetton.ToString()));
                    }

                    m_ChipText.text = sb.ToString();
                }

                if (m_HeadMaterial!=null)
                {
                    m_HeadMaterial.mainTexture = GetHeadTexture(member.icon);
                }

                if (m_HeadGo != null)
                {
                    m_HeadGo.SetActive(true);
                }

                // Sets the result panel only for a winner, using the point meaning of the hand
                // cards. Non-winners leave the panel in whatever state it already had.
                if (m_SpecialForHisResult!=null)
                {
                    if (member.winJetton > 0)
                    {
                        string type = PokerUtil.GetPointMeaning(member.handCards);
                        m_SpecialForHisResult.SetResult(true,type);
                    }
                }
            }
        }
        internal Vector3 GetDealerPosition()
        {
            if (m_DGo != null)
            {
                return m_DGo.transform.position;
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// The room's fixRoomPrivate JSON provides minGold and maxGold. If the account coin is
        /// below minGold, a tip is shown and nothing is requested. Otherwise the take-coin page
        /// opens with the coin, limits, game id, room id and this chair.
        /// </summary>
        private void RequestSitDown()
        {
            var lobbyInfo = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
            DominoProto.FixRoomTexasInfo info =
                JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(lobbyInfo.roomInfo.fixRoomPrivate);

            if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < info.minGold)
            {
                RootForPointGame.GetInstance().ShowCommonTipsUI(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH));
                return;
            }
            Debug.Log("坐下:" + _chairId);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            var cur = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;

            GameObject runningPage = UIManager.OpenPage(UIManager.S_TAKE_COIN, false);
            if (runningPage != null)
            {
                UITakeCoinPage takeCoinPage = runningPage.GetComponent<UITakeCoinPage>();
                if (takeCoinPage != null)
                {
                    takeCoinPage.InitTakeCoinPage(cur, info.minGold, info.maxGold, lobbyInfo.gameid,
                        RootForPointGame.GetInstance().RoomID, 1, _chairId, true, 0L);
                }
            }
            // Reads the seat number from this GameObject's name. If the name is not an integer,
            // TryParse writes 0 into mCurSitNum.
            if (int.TryParse(gameObject.name, out RootForPointGame.GetInstance().mCurSitNum))
            {
                print("cur Click is " + RootForPointGame.GetInstance().mCurSitNum);
            }
        }
        /// <summary>
        /// Forwards to the head mask. It does nothing if no mask script is assigned.
        /// </summary>
        internal void StartCountdown(int remainingMs, int totalMs)
        {
            if (m_HeadMaskScp != null)
            {
                m_HeadMaskScp.StartCountdown(remainingMs, totalMs);
            }
        }

        /// <summary>
        /// Calls the mask's StartCountdown, the same as StartCountdown here.
        /// </summary>
        internal void BeginCountdown(int remainingMs, int totalMs)
        {
            if (m_HeadMaskScp != null)
            {
                m_HeadMaskScp.StartCountdown(remainingMs, totalMs);
            }
        }
        /// <summary>
        /// Performs the same reset as Init.
        /// </summary>
        internal void ResetSeat(int chairId)
        {
            _chairId = chairId;
            _playerInfo = null;
            ClearSeat();
            HideHeadMask();
            SetBlackMask(false);
            if (m_ChairText != null)
            {
                m_ChairText.text = (chairId+1).ToString();
            }

            if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Game)
            {
                if (m_InviteGo != null)
                {
                    m_InviteGo.SetActive(true);
                }
            }
            else if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Watch)
            {
                if (m_SitdownGo != null)
                {
                    m_SitdownGo.SetActive(true);
                }
            }
        }

        internal void ClearHistoryResult()
        {
            if (m_SpecialForHisResult != null)
            {
                m_SpecialForHisResult.Hide();
            }
        }

        internal void Hide()
        {
            gameObject.SetActive(false);
            if (m_ClickInUIRootGo != null)
            {
                m_ClickInUIRootGo.SetActive(false);
            }
        }

        void Update()
        {

        }

        /// <summary>
        /// Performs the same steps as ApplyHistoryMember.
        /// </summary>
        internal void SetHistoryMember(DominoProto.hisMemberInfo member)
        {
            ClearSeat();

            if (m_ChairText != null)
            {
                m_ChairText.text = (member.iChairId + 1).ToString();
            }

            if (member.betState == 1)
            {
                SetBlackMask(true);
                if (m_SpecialForHistoryText != null)
                {
                    m_SpecialForHistoryText.text = "FOLD";
                }
            }
            else
            {
                if (m_SpecialForHistoryText != null)
                {
                    m_SpecialForHistoryText.text = string.Empty;
                }
            }
            SetBlackMask(false);
            if (member.bIsSet == false)
            {
                if (m_InviteGo != null)
                {
                    m_InviteGo.SetActive(true);
                }
            }
            else
            {
                if (m_NameText != null)
                {
                    m_NameText.text = member.name;
                }
                if (m_ChipText != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(StringUtils.FormatBalanceStr(member.winJetton));
                    if (member.feeJetton > 0)
                    {
                        sb.Append("\n");
                        sb.Append(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_FEE).Replace("{MONEY}", member.feeJetton.ToString()));
                    }

                    m_ChipText.text = sb.ToString();
                }

                if (m_HeadMaterial != null)
                {
                    m_HeadMaterial.mainTexture = GetHeadTexture(member.icon);
                }

                if (m_HeadGo != null)
                {
                    m_HeadGo.SetActive(true);
                }

                if (m_SpecialForHisResult != null)
                {
                    if (member.winJetton > 0)
                    {
                        string type = PokerUtil.GetPointMeaning(member.handCards);
                        m_SpecialForHisResult.SetResult(true, type);
                    }
                }
            }
        }

        /// <summary>
        /// Only plays the click sound and logs; no invite is sent from here.
        /// </summary>
        private void InviteFriend()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
            Debug.Log("邀请好友");
        }

        private void Start()
        {
        }

        /// <summary>
        /// Same as SetPlayerMode: stores the mode and re-renders the stored member.
        /// </summary>
        internal void ChangePlayerMode(DominoProto.enPlayerMode mode)
        {
            _playerMode = mode;
            SetPlayerInfo(_playerInfo);
        }

        internal void ShowPlayer()
        {
            gameObject.SetActive(true);
            if (m_ClickInUIRootGo != null)
            {
                m_ClickInUIRootGo.SetActive(true);
            }
        }

        internal void ResetPlayerInfo()
        {
            _playerInfo = null;
            SetPlayerMode(_playerMode);
        }

        /// <summary>
        /// Routes the click the same way as OnSeatClick.
        /// </summary>
        public void OnInfoClick()
        {
            if (_playerInfo != null)
            {
                ShowPlayerDetail();
            }
            else
            {
                if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Game)
                {
                    InviteFriend();
                }
                else
                {
                    RequestSitDown();
                }

            }
        }

        /// <summary>
        /// Performs the same updates as ApplyChairStatus.
        /// </summary>
        internal void SetChairStatus(DominoProto.ChairStatus status)
        {
            if (status == null)
            {
                return;
            }
            if (m_NameText != null)
            {
                m_NameText.text = status.bIsSet ? status.playerNickName : "-";
            }

            if (m_ChipText != null)
            {
                m_ChipText.text = status.bIsSet ? StringUtils.FormatBalanceStr(status.totalJetton) : "-";
            }

            if (status.bIsSet)
            {
                SetBlackMask(!status.isPlaying);
            }
        }

        /// <summary>
        /// Builds the same three-line text as ShowSettleChip.
        /// </summary>
        internal void SetSettleChip(long total, long win, long fee)
        {
            if (m_ChipText != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(StringUtils.FormatBalanceStr(total));
                sb.Append("\n");
                sb.Append("+");
                sb.Append(StringUtils.FormatBalanceStr(win));
                sb.Append("\n");
                string str = StringUtils.FormatBalanceStr(fee);
                sb.Append(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_FEE).Replace("{MONEY}", str));
                m_ChipText.text = sb.ToString();
            }
        }

        /// <summary>
        /// Performs the same steps as SetPlayerInfo, including the mode-based prompt for a null
        /// member.
        /// </summary>
        internal void ApplyPlayerInfo(ClientProto.RoomMember member)
        {
            _playerInfo = member;
            ClearSeat();

            if (member != null)
            {
                _chairId = member.chair;
                if (m_HeadGo != null)
                {
                    m_HeadGo.SetActive(true);
                }
                if (m_HeadMaterial != null)
                {
                    m_HeadMaterial.mainTexture = GetHeadTexture(member.icon);
                }
                if (m_NameText != null)
                {
                    m_NameText.text = member.name;
                }
                SetChip(member.jetton);
                SetBlackMask(!member.bReady);
            }
            else
            {
                if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Game)
                {
                    if (m_InviteGo != null)
                    {
                        m_InviteGo.SetActive(true);
                    }
                }
                else if (_playerMode == DominoProto.enPlayerMode.enPlayerMode_Watch)
                {
                    if (m_SitdownGo != null)
                    {
                        m_SitdownGo.SetActive(true);
                    }
                }
                else
                {
                    if (m_SitdownGo != null)
                    {
                        m_SitdownGo.SetActive(true);
                    }
                }
                SetBlackMask(false);
            }
        }
    }
}
