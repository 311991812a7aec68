using Dragons5Proto;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Evrolia
{
    internal sealed partial class UIGame17Root : MonoBehaviour
    {
        private static UIGame17Root _instance = null;

        private void OnGameStart(SC_SUBS_GAME_START msg, bool isResend)
        {
            m_PlayerInfoScp.icc(msg.curJetton);

            _lFreeGameTotalWin = 0;
            idb(string.Empty);
            _fLocalResendOrRecetStartTime = -1;
            if (!isResend)
            {
                _lLastServerTimestamp = msg.timestamp;
            }
            ifm();

            _iBetCount = (float)msg.iBet / 10f;
            _iLineCount = msg.iLineCnt;
            _lCurTotalWin = msg.iTotalWinScore;
            m_GameTextScp.ile(0);
            iex(jj.enGameState_In_CommonGame);
            ifo(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, true);
            m_GameTextScp.ilc(Convert.ToInt64(_iBetCount * _iLineCount));

            m_PlayerInfoScp.ici(Convert.ToInt64(_iBetCount * _iLineCount *idk()));

            var column = ifa(msg.iLineBolck);

            m_ScrollWhirlScp.iii(column, false);
            m_ScrollWhirlScp.iij(msg.winPayLineInfo, _lCurTotalWin);
            m_ScrollWhirlScp.iih(msg.timestamp);

            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.iii(column, false);
                m_ScrollWhirlScpV.iij(msg.winPayLineInfo, _lCurTotalWin);
                m_ScrollWhirlScpV.iih(msg.timestamp);
            }

            _bIsJackpotWIll = msg.bHaveJackPot;
            _bIsFreeGameWill = msg.bHaveSmallGame;
            if (_bIsFreeGameWill)
            {
                ifd();
            }
            SetAutoTimes(msg.autoTimes);
            m_GameButtonScp.hwt(_bIsAuto && !_bIsAutoPasume, msg.autoTimes, true);

            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.hwt(_bIsAuto && !_bIsAutoPasume, msg.autoTimes, true);
            }

            m_GameTextScp.iky(msg.periode.ToString());
            m_GameTextScp.ila(msg.periode.ToString());

            _bOpenGamble = msg.bOpenGamble;

            if (msg.winPayLineInfo != null)
            {
                var txt = string.Empty;
                for (int i = 0; i < msg.winPayLineInfo.Length; i++)
                {
                    txt += "Periode : " + msg.periode.ToString() + "\n";
                    txt += "Line : " + msg.winPayLineInfo[i].iLineNum.ToString() + "\n";
                    txt += "combination : " + msg.winPayLineInfo[i].WinSymbol.ToString() + "\n";
                    txt += "Bet amount : " + idl().ToString() + "\n";
                    txt += "Odds : " +
                        (msg.winPayLineInfo[i].winScore * msg.winPayLineInfo[i].SelectMultiplier).ToString() + "\n";
                    txt += "Win total : " +
                        (msg.winPayLineInfo[i].winScore * msg.winPayLineInfo[i].SelectMultiplier * idl()).ToString() + "\n";
                    txt += "......................................\n";
                }

                m_GameTextScp.ilp(txt);
            }
        }

        internal bool CanStartSpin()
        {
            bool canSpin = false;

            if (!IsMyPlayNow())
            {
                return false;
            }

            if (idd() == jj.enGameState_Init || idd() == jj.enGameState_In_CommonGame)
            {
                if (m_ScrollWhirlScp.iif() == UIGame17ScrollWhirlScp.a.Waiting)
                {
                    canSpin = true;
                }
            }

            return canSpin;
        }

        private void OnJackpotTurnover(SC_SUBS_GAME_JACKPOT_TURNOVER_DRAGON msg)
        {
            m_JackpotScp.ibr(msg.posX, msg.dragonSeqIndex, msg.dragon);
            if (m_JackpotScpV != null)
            {
                m_JackpotScpV.ibr(msg.posX, msg.dragonSeqIndex, msg.dragon);
            }

            m_PlayerInfoScp.icc(msg.curJetton);

            if (msg.bAward)
            {
                m_JackpotScp.ibt(msg.JackPotDragon);
                if (m_JackpotScpV != null)
                {
                    m_JackpotScpV.ibt(msg.JackPotDragon);
                }
                igo(msg.totalWin, msg.jackPotScore);
            }
            else
            {
                m_PlayerInfoScp.icd(false);
            }

            _bOpenGamble = msg.bOpenGamble;
        }

        internal void SendAutoTimes(int autoTimes)
        {
            if (!_bIsMyPlayNow)
            {
                return;
            }

            CS_SUBS_SET_AUTO_TIMES request = new CS_SUBS_SET_AUTO_TIMES();
            request.autoTimes = autoTimes;
            string json = JsonUtility.ToJson(request);
            int messageId = (int)(jl.CS_SUBS_SET_AUTO_TIMES);
            mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ida(), messageId, json);

            ifr();
        }

        internal bool GetIsMyPlayNow()
        {
            return _bIsMyPlayNow;
        }

        internal void RequestRefreshBalance()
        {
            SC_SUBS_REFRESH_BALANCE request = new SC_SUBS_REFRESH_BALANCE();
            string json = JsonUtility.ToJson(request);
            int messageId = (int)(jl.SC_SUBS_REFRESH_BALANCE);
            mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ida(), messageId, json);
        }

        internal bool IsMyPlayNow()
        {
            return _bIsMyPlayNow;
        }

        internal void InitGame()
        {
            LMMonoSingleton<SoundManager>.GetInstance().cau(
                LMMonoSingleton<LocManager>.GetInstance().bux(bf.FIVEDRAGON_BG_DRAGON), true);
            _bKnickFromServerForGetoutAfterScroll = false;

            m_GameButtonScp.MyStart();
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.MyStart();
            }


            m_ScrollWhirlScp.MyStart();
            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.MyStart();
            }


            m_JackpotScp.MyStart();
            if (m_JackpotScpV != null)
            {
                m_JackpotScpV.MyStart();
            }

            if (m_SpinButton != null)
            {
                m_SpinButton.Init(this);
            }

            if (m_SpinButtonV != null)
            {
                m_SpinButtonV.Init(this);
            }


            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.onScrollStatusChangeEvent += ifn;
                m_ScrollWhirlScp.onScrollWinEvent += igo;

                m_ScrollWhirlScp.onRedBagFlyEvent += ihg;
                m_ScrollWhirlScp.onPlayRechargedEvent += ihh;
                m_ScrollWhirlScp.onPlayScrollAniEvent += ihe;
                m_ScrollWhirlScp.onPlaySound += ihi;
                m_ScrollWhirlScp.onPlayLianhuaEvent += OnPlayLianhua;
                m_ScrollWhirlScp.onSetLianhuaValueEvent += igq;

                m_ScrollWhirlScp.onStopFrameAniEvent += ifl;
            }

            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.onPlayScrollAniEvent += ihf;
            }

            icz("17");

            LMMonoSingleton<LobbyManager>.GetInstance().bkh().Clear();

            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, idu);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(14, idy);

            igx();
            ids();

            m_GameTextScp.ilp(string.Empty);

            if (m_WhrilScp != null)
            {
                m_WhrilScp.mnm(idn);
            }
        }

        internal void OnPlayLianhua(bool instant)
        {
            Debug.Log($"---------------SHow lian hua --------------------");
            if (m_FreeLianhuaRoot == null && m_FreeLianhuaRootV == null)
            {
                Debug.Log("App error");
                return;
            }


            if ((m_FreeLianhuaRoot == null || m_FreeLianhuaRoot.activeSelf) &&
                (m_FreeLianhuaRootV == null || m_FreeLianhuaRootV.activeSelf))
            {
                return;
            }

            if (instant)
            {
                if (m_FreeLianhuaRoot != null)
                {
                    m_FreeLianhuaRoot.SetActive(true);
                }
                if (m_FreeLianhuaRootV != null)
                {
                    m_FreeLianhuaRootV.SetActive(true);
                }

                if (m_FrameAniScp != null)
                {
                    m_FrameAniScp.hzd(true);
                }
                if (m_FrameAniScpV != null)
                {
                    m_FrameAniScpV.hzd(true);
                }

                if (m_FreeMuliteRoot != null)
                {
                    m_FreeMuliteRoot.SetActive(true);
                }
                if (m_FreeMuliteRootV != null)
                {
                    m_FreeMuliteRootV.SetActive(true);
                }

            }
            else
            {
                if (_freeGameShowLianhuaCor != null)
                    StopCoroutine(_freeGameShowLianhuaCor);
                _freeGameShowLianhuaCor = StartCoroutine(ifk());
            }
        }

        internal void SetFrameAnimation(int index)
        {
            if (m_FrameAniScp != null)
            {
                m_FrameAniScp.hyu(index);
            }

            if (m_FrameAniScpV != null)
            {
                m_FrameAniScpV.hyu(index);
            }
        }

        internal void TryStartAuto()
        {
            if (!_bIsAutoPasume && _iAutoTimes != 0)
            {
                ifd();
                m_GameButtonScp.hwt(false, _iAutoTimes, false);
                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.hwt(false, _iAutoTimes, false);
                }
            }
            else
            {
                m_GameButtonScp.hwu(false);

                if (m_GameButtonScpV != null)
                {
                    m_GameButtonScpV.hwu(false);
                }
            }
        }

        internal void OnBackButton()
        {
            if (IsMyPlayNow() && idd() == jj.enGameState_In_SmallGame)
            {
                ign(LMMonoSingleton<LocManager>.GetInstance().buf(global::m.KEY_EVROLIA_FREEGAME_LEAVE_LIMIT));
            }
            else
            {
                if (_gTuichuBox != null)
                {
                    UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);

                    _gTuichuBox = null;
                }
                else
                {
                    _gTuichuBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
                    UIMessageBoxPage messageBox = _gTuichuBox.GetComponent<UIMessageBoxPage>();
                    if (messageBox != null)
                    {
                        messageBox.Init(
                            MessageBoxType.enMessageBoxType_OK_CACNEL,
                            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE),
                            LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE),
                            ihj);
                    }
                }
            }
        }

        private void OnGambleSelect(SC_SUBS_GAMBLE_SELECT msg)
        {
            if (m_GambleScp != null)
            {
                m_GambleScp.hzx(msg.cardHistory);
                m_GambleScp.hzy((jh)msg.selectNextCardSuit, msg.cardValue);
                long unitAmount = of.hyc(msg.GambleAmount / idk());
                m_GambleScp.iae(unitAmount);
                m_GambleScp.iag(unitAmount * 2);
                m_GambleScp.iai(unitAmount * 4);
            }

            _lGambleAmount = msg.GambleAmount;
        }

        private void OnLeave(SC_SUBS_LEAVE msg)
        {
            if (msg.levelPlayerId.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id) != 0)
            {
                iey(jk.enPlayerState_Init, string.Empty);
                m_GameTextScp.ile(0);
                m_GameTextScp.ilc(0);

                igr(true);
                return;
            }

            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            _gTuichuBox = null;
            UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);

            if (msg.result)
            {
                if (msg.jetton > -999999999)
                    LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(msg.jetton);
                _sKnickReason = msg.reason;
                if (m_ScrollWhirlScp.iif() != UIGame17ScrollWhirlScp.a.Waiting)
                {
                    if (idd() == jj.enGameState_In_CommonGame || idd() == jj.enGameState_In_SmallGame)
                    {
                        _bKnickFromServerForGetoutAfterScroll = true;
                        return;
                    }
                }

                if (msg.bMustOut)
                {
                    idt();
                }
                else
                {
                    _bKnickFromServerForGetoutAfterScroll = true;
                }
            }
            else
            {
                GameManager.Show_Msg(msg.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
            }
        }

        private Vector3 CalculateOffset(float x, float y, float scale)
        {
            Vector3 vector3 = Vector3.zero;
            vector3.z = Mathf.CeilToInt(x / scale);
            vector3.y = -Mathf.CeilToInt(y / scale * (1 - scale));

            return vector3;
        }

        internal void SkipScrollStep()
        {
            if (m_ScrollWhirlScp.iif() == UIGame17ScrollWhirlScp.a.Scrolling)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.iim();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.iim();
                }
            }
            else if (m_ScrollWhirlScp.iif() == UIGame17ScrollWhirlScp.a.ScrollEnd)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.iin();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.iin();
                }
            }
            else if (m_ScrollWhirlScp.iif() == UIGame17ScrollWhirlScp.a.Settlement)
            {
                if (m_FrameAniScp != null)
                {
                    m_FrameAniScp.hzf();
                }

                if (m_FrameAniScpV != null)
                {
                    m_FrameAniScpV.hzf();
                }

                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.iio();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.iio();
                }
            }
        }

        internal void SetMyPlayNow(bool isPlaying)
        {
            _bIsMyPlayNow = isPlaying;

            if (m_PlayerInfoScp != null)
            {
                m_PlayerInfoScp.iby(_bIsMyPlayNow);
            }

            if (m_PlayerHaveMainGameBetRoot != null)
            {
                m_PlayerHaveMainGameBetRoot.SetActive(_bIsMyPlayNow);
            }
            if (m_PlayerHaveMainGameBetRootV != null)
            {
                m_PlayerHaveMainGameBetRootV.SetActive(_bIsMyPlayNow);
            }


            if (m_PlayerHaveFreeGameRoot != null)
            {
                m_PlayerHaveFreeGameRoot.SetActive(_bIsMyPlayNow);
            }
            if (m_PlayerHaveFreeGameRootV != null)
            {
                m_PlayerHaveFreeGameRootV.SetActive(_bIsMyPlayNow);
            }

            if (m_ViewRootGo != null)
            {
                m_ViewRootGo.SetActive(!_bIsMyPlayNow);
            }
            if (m_ViewRootGoV != null)
            {
                m_ViewRootGoV.SetActive(!_bIsMyPlayNow);
            }


            if (m_GambleScp != null)
            {
                m_GambleScp.iac(_bIsMyPlayNow);
            }

            if (m_GameButtonScp != null)
            {
                if (isPlaying)
                {
                    m_GameButtonScp.hvz();
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.hvz();
                    }
                }
                else
                {
                    m_GameButtonScp.hwa();
                    if (m_GameButtonScpV != null)
                    {
                        m_GameButtonScpV.hwa();
                    }
                }

                m_GameButtonScp.hwb(isPlaying);
            }

            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.hwb(isPlaying);
            }
        }

        private void RegisterInstance()
        {
            _instance = this;
        }


        private void EnterSmallGame()
        {
            iex(jj.enGameState_In_SmallGame);
            ScheduleNextAuto(false);
        }

        internal void RequestNextRound()
        {
            if (!_bIsMyPlayNow)
            {
                return;
            }

            CS_SUBS_SET_AUTO_TIMES request = new CS_SUBS_SET_AUTO_TIMES();
            string json = JsonUtility.ToJson(request);
            int messageId = 12;
            mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ida(), messageId, json);

            ifr();
        }

        private void StartFreeGameTrigger(bool playAnimation)
        {
            if (_freeGameTriggerCor != null)
                StopCoroutine(_freeGameTriggerCor);
            _freeGameTriggerCor = StartCoroutine(iff(playAnimation));
        }

        internal bool IsGambleOpen()
        {
            return _bOpenGamble;
        }

        private void OnSetAutoTimes(SC_SUBS_SET_AUTO_TIMES msg)
        {
            SetAutoTimes(msg.autoTimes);
            m_GameButtonScp.hwt(_bIsAuto, msg.autoTimes, false);
            m_GameButtonScp.hwu(true);
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.hwt(_bIsAuto, msg.autoTimes, false);
                m_GameButtonScpV.hwu(true);
            }

            ife(true);
        }

        private void OnDestroy()
        {
            if (m_WhrilScp != null)
            {
                m_WhrilScp.mnn(idn);
            }

            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate())
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(9, idu);
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(14, idy);
            }

            _gTuichuBox = null;
            _instance = null;

            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.onScrollStatusChangeEvent -= ifn;
                m_ScrollWhirlScp.onScrollWinEvent -= igo;
                m_ScrollWhirlScp.onRedBagFlyEvent -= ihg;
                m_ScrollWhirlScp.onPlayRechargedEvent -= ihh;
                m_ScrollWhirlScp.onPlayScrollAniEvent -= ihe;
                m_ScrollWhirlScp.onPlaySound -= ihi;
                m_ScrollWhirlScp.onPlayLianhuaEvent -= OnPlayLianhua;
                m_ScrollWhirlScp.onSetLianhuaValueEvent -= igq;

                m_ScrollWhirlScp.onStopFrameAniEvent -= ifl;
            }

            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.onPlayScrollAniEvent -= ihf;
            }


            _sKnickReason = null;
        }

        internal bool PlayFrameAnimation(int index, UIGame17FrameAnimation.a type)
        {
            bool rtn = false;
            if (m_FrameAniScp != null)
            {
                rtn = m_FrameAniScp.hys(index, type);
            }
            return rtn;
        }

        private void ScheduleNextAuto(bool immediate)
        {
            bool flag = false;

            if (_curGameStatus == jj.enGameState_In_SmallGame)
            {
                flag = true;
            }
            else if (_bIsAutoPasume)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }

            if (m_SpinButton != null)
            {
                if (m_SpinButton.ijx() == UIGame17SpinButton.b.LongStatus)
                {
                    flag = true;
                }
            }

            if (flag)
            {
                if (immediate)
                {
                    _fAutoNextTime = UnityEngine.Time.realtimeSinceStartup;
                }
                else
                {
                    _fAutoNextTime = UnityEngine.Time.realtimeSinceStartup + of.bvv;
                }
            }
            else
            {
                _fAutoNextTime = -1;
            }
        }

        private void SetAutoTimes(int times)
        {
            if (times <= 0)
            {
                _bIsAuto = false;
                _iAutoTimes = 0;
            }
            else
            {
                _bIsAuto = true;
                _iAutoTimes = times;
                Debug.Log(GameDefine.LogText(4, "change auto bool to true" + _iAutoTimes));
            }
        }

        internal void MyStart()
        {
            LMMonoSingleton<SoundManager>.GetInstance().cau(
                LMMonoSingleton<LocManager>.GetInstance().bux(bf.FIVEDRAGON_BG_DRAGON), true);
            _bKnickFromServerForGetoutAfterScroll = false;

            m_GameButtonScp.MyStart();
            if (m_GameButtonScpV != null)
            {
                m_GameButtonScpV.MyStart();
            }


            m_ScrollWhirlScp.MyStart();
            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.MyStart();
            }


            m_JackpotScp.MyStart();
            if (m_JackpotScpV != null)
            {
                m_JackpotScpV.MyStart();
            }

            if (m_SpinButton != null)
            {
                m_SpinButton.Init(this);
            }

            if (m_SpinButtonV != null)
            {
                m_SpinButtonV.Init(this);
            }


            if (m_ScrollWhirlScp != null)
            {
                m_ScrollWhirlScp.onScrollStatusChangeEvent += ifn;
                m_ScrollWhirlScp.onScrollWinEvent += igo;

                m_ScrollWhirlScp.onRedBagFlyEvent += ihg;
                m_ScrollWhirlScp.onPlayRechargedEvent += ihh;
                m_ScrollWhirlScp.onPlayScrollAniEvent += ihe;
                m_ScrollWhirlScp.onPlaySound += ihi;
                m_ScrollWhirlScp.onPlayLianhuaEvent += OnPlayLianhua;
                m_ScrollWhirlScp.onSetLianhuaValueEvent += igq;

                m_ScrollWhirlScp.onStopFrameAniEvent += ifl;
            }

            if (m_ScrollWhirlScpV != null)
            {
                m_ScrollWhirlScpV.onPlayScrollAniEvent += ihf;
            }

            icz("17");

            LMMonoSingleton<LobbyManager>.GetInstance().bkh().Clear();

            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, idu);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(14, idy);

            igx();
            ids();

            m_GameTextScp.ilp(string.Empty);

            if (m_WhrilScp != null)
            {
                m_WhrilScp.mnm(idn);
            }
        }

        private void SetGameName(string value)
        {
            asg = value;
        }

        internal void StopScrollStep()
        {
            if (m_ScrollWhirlScp.iif() == UIGame17ScrollWhirlScp.a.Scrolling)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.iim();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.iim();
                }
            }
            else if (m_ScrollWhirlScp.iif() == UIGame17ScrollWhirlScp.a.ScrollEnd)
            {
                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.iin();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.iin();
                }
            }
            else if (m_ScrollWhirlScp.iif() == UIGame17ScrollWhirlScp.a.Settlement)
            {
                if (m_FrameAniScp != null)
                {
                    m_FrameAniScp.hzf();
                }

                if (m_FrameAniScpV != null)
                {
                    m_FrameAniScpV.hzf();
                }

                if (m_ScrollWhirlScp != null)
                {
                    m_ScrollWhirlScp.iio();
                }

                if (m_ScrollWhirlScpV != null)
                {
                    m_ScrollWhirlScpV.iio();
                }

            }
        }
    }
}
