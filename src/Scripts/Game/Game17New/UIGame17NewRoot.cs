/*
 * Runs one slot-game room as a Unity component. It sends player actions as JSON sub-command
 * messages through UIManager.SendToServerCommonEvent: free spins, bet changes, gamble choices,
 * auto counts, and jackpot and balance requests. Server packets reach OnGameMessage, pass
 * CheckPacketSeq and are routed by Dispatch to handlers that change state and UI. SetGameState
 * decides which pages and panels show, and OnScrollWin picks the step after each shown win:
 * free-game trigger, jackpot trigger, next free spin, jackpot result, return from gamble or next
 * auto spin. Update (through bgtj) runs the resend, pool-poll and Escape-key checks, while timed
 * shows run as coroutines that StopShows ends before a new phase.
 */
using System;
using System.Collections;
using Dragons5Proto;

namespace Game17New
{
	internal sealed partial class UIGame17NewRoot : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Ends every timed show before a new phase. Each free-game and gamble coroutine is stopped
		/// and its handle cleared, and the win text, gamble tweens, reels, dragon choice page and
		/// both frame animations are reset. OnGambleStart, OnJackpotStart, OnSelectDragon and jak
		/// call it before they change the game state.
		/// </summary>
		private void StopShows()
		{
			if (_freeGameTriggerCor != null)
			{
				StopCoroutine(_freeGameTriggerCor);
			}
			_freeGameTriggerCor = null;
			
			if (_freeGameShowLianhuaCor != null)
			{
				StopCoroutine(_freeGameShowLianhuaCor);
			}
			_freeGameShowLianhuaCor = null;
			
			if (_freeGameWinCor != null)
			{
				StopCoroutine(_freeGameWinCor);
			}
			_freeGameWinCor = null;
			
			if (_gambleLeaveCor != null)
			{
				StopCoroutine(_gambleLeaveCor);
			}
			_gambleLeaveCor = null;

			if (m_GameTextScp != null)
			{
				m_GameTextScp.ClearWin();
			}

			if (m_GambleScp != null)
			{
				m_GambleScp.StopAllTween();
			}

			if (_jackpotTriggerCor != null)
			{
				StopCoroutine(_jackpotTriggerCor);
			}
			if (_jackpotWinCor != null)
			{
				StopCoroutine(_jackpotWinCor);
			}
			// Unlike the other parts, m_JackpotScp has no null check here, so it must be assigned
			// before any call.
			m_JackpotScp.CurGameHaveBeenCharged();

			if (m_ScrollWhirlScp != null)
			{
				m_ScrollWhirlScp.ResetScroll();
			}

			if (m_ScrollWhirlScpV != null)
			{
				m_ScrollWhirlScpV.ResetScroll();
			}

			if (m_SelectDragonPage != null)
			{
				m_SelectDragonPage.CancelShow();
			}

			if (m_FrameAniScp != null)
			{
				m_FrameAniScp.StopAll();
			}
			
			if (m_FrameAniScpV != null)
			{
				m_FrameAniScpV.StopAll();
			}
		}

		/// <summary>
		/// Sends a bet change for an index into _iBetAray; the local bet only changes when
		/// OnChangeBet handles the server's answer. The request is refused for watchers, for a
		/// missing bet table, in the free-game state and whenever CanStartSpin is false. The last
		/// two cases also close the bet menu. betIndex must lie within the array.
		/// </summary>
		internal void ChangeBet(int betIndex)
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}

			if (_iBetAray == null)
			{
				return;
			}

			if (_curGameStatus == Game17New.GameState.enGameState_In_SmallGame)
			{
				m_GameButtonScp.CloseBetMenu();
				return;
			}

			if (!CanStartSpin())
			{
				m_GameButtonScp.CloseBetMenu();
				return;
			}
			Dragons5Proto.CS_SUBS_BROAD_CHANGE_BET _tmpReq = new Dragons5Proto.CS_SUBS_BROAD_CHANGE_BET();

			// The array holds server bet values, ten times the per-line bet kept in _iBetCount.
			_tmpReq.bet = _iBetAray[betIndex];

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			// ChangeBetStep sends with this same sub-command value.
			int _tmpSubCmd = 10;
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), _tmpSubCmd, _tmpReqStr);

			AddLogicSeq();


		}
		private void OnWhirlModeChange(UIWhirlScp.WhirlMode state)
		{
		}

		/// <summary>
		/// Sends a gamble-select request with no suit set, unlike OnGamblePlayerChooseResult, which
		/// fills selectNextCardSuit. Only the player sends it, and unlike most requests it leaves
		/// the logic sequence unchanged.
		/// </summary>
		internal void OnCollectClick()
		{
			if (_bIsMyPlayNow)
			{
				Dragons5Proto.CS_SUBS_GAMBLE_SELECT _tmpReq = new Dragons5Proto.CS_SUBS_GAMBLE_SELECT();

				string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
				int _tmpSubCmd = 14;
				UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), _tmpSubCmd, _tmpReqStr);
				
			}

		}

		
		[System.Runtime.CompilerServices.SpecialName]
		internal long GetLastServerTimestamp()
		{
			return _lLastServerTimestamp;
		}

		/// <summary>
		/// Has no player check, so watchers poll the pools too; bgtj calls it whenever the pool
		/// deadline passes.
		/// </summary>
		internal void RequestJackpotPool()
		{
			Dragons5Proto.CS_SUBS_SET_AUTO_TIMES _tmpReq = new Dragons5Proto.CS_SUBS_SET_AUTO_TIMES();

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 3;
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), _tmpSubCmd, _tmpReqStr);

			AddLogicSeq();

		}


		/// <summary>
		/// Returns bgsp() unchanged, as bgtd does.
		/// </summary>
		private int ixq()
		{
			return bgsp();
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetGameName()
		{
			return _gameName;
		}
		/// <summary>
		/// The server bet is ten times the per-line bet, so bet 50 gives _iBetCount 5.0, and with
		/// 20 lines the total shown is 100. Convert.ToInt64 rounds the float product to the nearest
		/// whole number with ties to even, so 2.5 per line on 3 lines shows 8.
		/// </summary>
		private void OnChangeBet(Dragons5Proto.SC_SUBS_BROAD_CHANGE_BET msg)
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_CREDIT_CHANGE);

			
			_iBetCount = msg.bet / 10.0f;
			m_GameTextScp.SetBetPerLine(_iBetCount, _iLineCount);
			m_GameTextScp.SetBet(System.Convert.ToInt64(_iBetCount * _iLineCount));


			m_GameButtonScp.CloseBetMenu();

		}

		/// <summary>
		/// Turbo is always allowed; bgwn returns the same.
		/// </summary>
		internal bool CanTurbo()
		{
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		private void SetGameName(string value)
		{
			_gameName = value;
		}

		/// <summary>
		/// Waits one second and does nothing else.
		/// </summary>
		private IEnumerator bguz()
		{
			yield return new
				UnityEngine.WaitForSeconds(1.0f);
		}

		/// <summary>
		/// Same steps as OnSetAutoTimes.
		/// </summary>
		private void bguc(Dragons5Proto.SC_SUBS_SET_AUTO_TIMES msg)
		{
			SetAutoTimes(msg.autoTimes);
			
			m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, true);
			m_GameButtonScp.ToggleAutoSelectPanel(true);

			ResumeAuto(true);


		}

		/// <summary>
		/// Clears the pending free-game flag and restarts ShowFreeGameWin, stopping a running one
		/// first so only one total-win show runs. OnScrollWin calls it when the last free spin's
		/// win has shown.
		/// </summary>
		private void StartFreeGameWin()
		{
			UnityEngine.Debug.Log("Free game win now");
			_bIsFreeGameWill = false;

			if (_freeGameWinCor != null)
			{
				StopCoroutine(_freeGameWinCor);
			}
			_freeGameWinCor = StartCoroutine(ShowFreeGameWin());

		}

		internal bool bgwn()
		{
			return true;
		}
		/// <summary>
		/// Order matters: SetGameState(GAMBLE) creates the gamble page and sets m_GambleScp through
		/// ShowGamblePage, while every other state has cleared it in CloseGamblePage. The null
		/// check below therefore passes only after the state is set. The card amount is
		/// ToUnitAmount(GambleAmount / room type), with the colour win twice and the suit win four
		/// times that; for example 30 gives 60 and 120.
		/// </summary>
		private void OnGambleStart(Dragons5Proto.SC_SUBS_GAMBLE_SELECT_START msg)
		{
			StopShows();

			m_PlayerInfoScp.SetBet(msg.GambleAmount);

			SetGameState(Game17New.GameState.enGameState_In_GAMBLE);
			PauseAuto();

			if (m_GambleScp != null)
			{

				long _tmpCardNum = Game17NewUIUtil.ToUnitAmount(msg.GambleAmount / GetRoomType());
				m_GambleScp.SetHaveAmount(_tmpCardNum);
				m_GambleScp.SetGambleColorToWin(_tmpCardNum * 2);
				m_GambleScp.SetGambleSuitToWin(_tmpCardNum * 4);

				m_GambleScp.UpdateHistoryGamble(msg.cardHistory);
			}


			// Keeps the raw server amount; OnGamblePlayerChooseResult refuses a choice while it is
			// zero or less.
			_lGambleAmount = msg.GambleAmount;


		}

		/// <summary>
		/// Picks the lotus operator image for both layouts. '+' uses the plus sprite, 'x' or 'X'
		/// the multiply sprite, and any other character hides both operator images; ShowFreeGameWin
		/// passes ' ' with 0 for this. The number goes to the text in every case.
		/// </summary>
		internal void SetLianhuaValue(int number, char op)
		{
			UnityEngine.Sprite _tmpCharSpt = null;
			if (op == '+')
			{
				_tmpCharSpt = m_PlusSpt;
			}
			else if (op == 'x' || op == 'X')
			{
				_tmpCharSpt = m_MultSpt;
			}

			if (_tmpCharSpt != null)
			{
				if (m_LianhuaChar != null)
				{
					m_LianhuaChar.gameObject.SetActive(true);
					m_LianhuaChar.sprite = _tmpCharSpt;
				}

				if (m_LianhuaCharV != null)
				{
					m_LianhuaCharV.gameObject.SetActive(true);
					m_LianhuaCharV.sprite = _tmpCharSpt;
				}
			
			}
			else
			{
				if (m_LianhuaChar != null)
				{
					m_LianhuaChar.gameObject.SetActive(false);
				}
				
				if (m_LianhuaCharV != null)
				{
					m_LianhuaCharV.gameObject.SetActive(false);
				}
			}

			m_GameTextScp.SetLianhuaValue(number);
		}
		/// <summary>
		/// Acts on the main reel's state. Normal in the common game starts a spin and, when that
		/// succeeds, refreshes the button with false in place of the play flag. Scrolling stops
		/// both reels and, for the player, tells the server to skip. ScrollEnd skips the end show,
		/// and Settlement stops the frame animations and skips the settlement. Only
		/// m_ScrollWhirlScp's state is read; the second reel is driven alongside it.
		/// </summary>
		internal void SkipScrollStep()
		{
			if (m_ScrollWhirlScp.GetScrollState() == UIGame17NewScrollWhirlScp.ScrollState.Normal && GetCurGameStatus() == Game17New.GameState.enGameState_In_CommonGame)
			{
				if (SendGameStart())
				{
					m_GameButtonScp.SetSpinState(false, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
				}
			}
			else if (m_ScrollWhirlScp.GetScrollState() == UIGame17NewScrollWhirlScp.ScrollState.Scrolling)
			{
				if (m_ScrollWhirlScp != null)
				{
					m_ScrollWhirlScp.StopScroll();
				}

				if (m_ScrollWhirlScpV != null)
				{
					m_ScrollWhirlScpV.StopScroll();
				}

				if (IsMyPlayNow())
				{
					SendSkipScrollStep();
				}
			}
			else if (m_ScrollWhirlScp.GetScrollState() == UIGame17NewScrollWhirlScp.ScrollState.ScrollEnd)
			{
				if (m_ScrollWhirlScp != null)
				{
					m_ScrollWhirlScp.SkipScrollEnd();
				}

				if (m_ScrollWhirlScpV != null)
				{
					m_ScrollWhirlScpV.SkipScrollEnd();
				}

			}
			else if (m_ScrollWhirlScp.GetScrollState() == UIGame17NewScrollWhirlScp.ScrollState.Settlement)
			{
				if (m_FrameAniScp != null)
				{
					m_FrameAniScp.StopAll();
				}

				if (m_FrameAniScpV != null)
				{
					m_FrameAniScpV.StopAll();
				}

				if (m_ScrollWhirlScp != null)
				{
					m_ScrollWhirlScp.SkipSettlement();
				}

				if (m_ScrollWhirlScpV != null)
				{
					m_ScrollWhirlScpV.SkipSettlement();
				}
			}
		}
		

		/// <summary>
		/// Waits FREE_GAME_SHOW_TIME when isFreeGame is true, else COMMON_GAME_SHOW_TIME, before
		/// entering the dragon choice state.
		/// </summary>
		private IEnumerator FreeGameTrigger(bool isFreeGame)
		{
			if (isFreeGame)
			{
				yield return new
					UnityEngine.WaitForSeconds(Game17NewUIUtil.FREE_GAME_SHOW_TIME);
			}
			else
			{
				yield return new
					UnityEngine.WaitForSeconds(Game17NewUIUtil.COMMON_GAME_SHOW_TIME);
			}
			EnterSelectDragons();
		}

		[System.Runtime.CompilerServices.SpecialName]
		private void SetLogicSeq(int value)
		{
			_logicSeq = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal Game17New.GameState GetCurGameStatus()
		{
			return _curGameStatus;
		}

		/// <summary>
		/// True only for the player, with auto off, in the Init or common state and with the main
		/// reel at Normal; every other case gives false. ChangeBet and ChangeBetStep check it, so
		/// the bet cannot change mid-round or during auto play.
		/// </summary>
		internal bool CanStartSpin()
		{
			bool _bret = false;
			if (!IsMyPlayNow())
			{
				return false;
			}
			if (_bIsAuto)
			{
				return false;
			}

			if (GetCurGameStatus() == Game17New.GameState.enGameState_Init || GetCurGameStatus() == Game17New.GameState.enGameState_In_CommonGame)
			{
				if (m_ScrollWhirlScp.GetScrollState() == UIGame17NewScrollWhirlScp.ScrollState.Normal)
				{
					_bret = true;
				}
			}
			else
			{
				_bret = false;
			}

			return _bret;

		}

		/// <summary>
		/// Ends all shows and puts the game straight back in the common state.
		/// </summary>
		internal void jak()
		{
			StopShows();
			SetGameState(Game17New.GameState.enGameState_In_CommonGame);
		}
		/// <summary>
		/// Sends a free spin only for the player, when no reel is spinning and at least one free
		/// spin remains. Afterwards the button shows as whirling and a wait deadline is set
		/// SERVER_WAIT_TIME ahead in real time. While that deadline is set, bgtj sends no automatic
		/// spin.
		/// </summary>
		internal void SendFreeGameStart()
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}

			UnityEngine.Debug.Log("send free game + " + _bIsWhirlingNow + " " + _iFreeTimes);
			if (_bIsWhirlingNow)
			{
				return;
			}

			if (_iFreeTimes <= 0)
			{
				return;
			}

			

			Dragons5Proto.CS_SUBS_GAME_START _tmpReq = new Dragons5Proto.CS_SUBS_GAME_START();

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 2;
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), _tmpSubCmd, _tmpReqStr);
			AddLogicSeq();
			m_GameButtonScp.SetSpinState(false, true, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
			//Start wait
			_fLocalResendOrRecetStartTime = UnityEngine.Time.realtimeSinceStartup + Game17NewUIUtil.SERVER_WAIT_TIME;
		}

		/// <summary>
		/// Reuses the rule page object if it exists, else creates it; this method never hides or
		/// removes it.
		/// </summary>
		internal void ShowRulePage()
		{
			if (m_RuleRoot != null)
			{
				m_RuleRoot.SetActive(true);
			}
			else
			{
				m_RuleRoot = UIManager.ShowPage(GameDefine.EnumGameId.FiveDragonNew, UIManager.EnumPageDir.RulePage, 0);
			}
		}

		/// <summary>
		/// Sends only for the player; JackpotTrigger calls it when its wait ends.
		/// </summary>
		internal void RequestJackpotCards()
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}
			Dragons5Proto.CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON _tmpReq =
				new Dragons5Proto.CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON();

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 4;
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), _tmpSubCmd, _tmpReqStr);
			AddLogicSeq();
		}

		/// <summary>
		/// bgtu does the same.
		/// </summary>
		private void OnUpdateJackpotPool(Dragons5Proto.SC_SUBS_UPDATE_JACKPOT_POOL msg)
		{
			SetJackpotPools(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, true);
		}

		/// <summary>
		/// OnGameMessage drops the packet when this returns true. The answer comes from CheckSeq on
		/// the logicSeq of the payload that matches packet.nc. Values with no case, and 18, give
		/// false, so those packets, including the 8, 14 and 19 that Dispatch handles, are always
		/// dispatched.
		/// </summary>
		private bool CheckPacketSeq(fk packet)
		{
			bool _bret = false;
			switch (packet.nc)
			{
				case 1:
					{
						_bret = CheckSeq(packet.nv.logicSeq);
					}
					break;
				case 2:
					{
						_bret = CheckSeq(packet.pc.logicSeq);
					}
					break;
				case 4:
					{
						_bret = CheckSeq(packet.pe.logicSeq);
					}
					break;
				case 5:
					{
						_bret = CheckSeq(packet.pf.logicSeq);
					}
					break;
				case 6:
					{
						_bret = CheckSeq(packet.pg.logicSeq);
					}
					break;
				case 10:
					{
						_bret = CheckSeq(packet.ph.logicSeq);
					}
					break;
				case 15:
					{
						_bret = CheckSeq(packet.pk.logicSeq);
					}
					break;
				case 12:
					{
						_bret = CheckSeq(packet.pi.logicSeq);
					}
					break;
				case 13:
					{
						_bret = CheckSeq(packet.pj.logicSeq);
					}
					break;
				case 3:
					{
						_bret = CheckSeq(packet.pd.logicSeq);
					}
					break;
				case 18:
					{

					}
					break;
			}

			return _bret;
		}


		[System.Runtime.CompilerServices.SpecialName]
		internal string GetSelectDragonName()
		{
			return _selectDragonName;
		}

		/// <summary>
		/// Sets the logic sequence to bgsp() plus one after a request; bgvk does the same.
		/// </summary>
		private void AddLogicSeq()
		{
			SetLogicSeq(bgsp() + 1);
		}

		/// <summary>
		/// Plays one animation index on both frame animations, while PlayFrameAnimation uses only
		/// the second.
		/// </summary>
		internal void SetFrameAnimation(int index)
		{
			if (m_FrameAniScp != null)
			{
				m_FrameAniScp.PlayOnce(index);
			}

			if (m_FrameAniScpV != null)
			{
				m_FrameAniScpV.PlayOnce(index);
			}
		}
		/// <summary>
		/// Same as Awake.
		/// </summary>
		private void RegisterInstance()
		{
			_instance = this;
		}

		/// <summary>
		/// Plays only on m_FrameAniScpV and returns its result, or false when it is missing.
		/// </summary>
		internal bool PlayFrameAnimation(int index, UIGame17NewFrameAnimation.PlayMode state)
		{
			bool _bret = false;

			if (m_FrameAniScpV != null)
			{
				_bret = m_FrameAniScpV.PlayAnimation(index,state);
			}
			return _bret;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsMyPlayNow()
		{
			return _bIsMyPlayNow;
		}
		internal void SetLianhuaPlateValue(int index,int value)
		{
			if (m_FrameAniScp != null)
			{
				m_FrameAniScp.SetLianhuaValue(index,value);
			}

			if (m_FrameAniScpV != null)
			{
				m_FrameAniScpV.SetLianhuaValue(index,value);
			}
		}
		/// <summary>
		/// Shows the coin amount and ends the refreshing state that RequestRefreshBalance started.
		/// </summary>
		private void OnRefreshBalance(Dragons5Proto.SC_SUBS_REFRESH_BALANCE msg)
		{
			m_PlayerInfoScp.SetCoin(msg.allPacketJetton);
			m_PlayerInfoScp.SetRefreshing(false);
		}
		private void ixs()
		{
		}

		private void bgvk()
		{
			SetLogicSeq(bgsp() + 1);
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal Game17New.PlayerState GetCurPlayerStatus()
		{
			return _curPlayerStatus;
		}

		/// <summary>
		/// Reuses the gamble page if it exists. Otherwise it creates the page, takes its
		/// UIGame17NewGamble component, starts it and passes the play flag to
		/// ShowOnlyPlayerHaveRoot. SetGameState calls it on entering the gamble state, and bgws is
		/// the same.
		/// </summary>
		internal void ShowGamblePage()
		{
			if (m_GambleRoot != null)
			{
				m_GambleRoot.SetActive(true);
			}
			else
			{
				m_GambleRoot = UIManager.ShowPage(GameDefine.EnumGameId.FiveDragonNew, UIManager.EnumPageDir.ExtraPage, 1);
				if (m_GambleRoot != null)
				{
					m_GambleScp = m_GambleRoot.GetComponent<UIGame17NewGamble>();
					m_GambleScp.MyStart();
					
					m_GambleScp.ShowOnlyPlayerHaveRoot(_bIsMyPlayNow);
				}
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		private void bgsq(string value)
		{
			_gameName = value;
		}
		private int bgtd()
		{
			return bgsp();
		}
		/// <summary>
		/// Skips the reel step only for watchers; for the player it returns at once.
		/// </summary>
		private void bguf()
		{
			if (IsMyPlayNow())
			{
				return;
			}
			SkipScrollStep();
		}

		//Cancel Auto
		internal void RequestNextRound()
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}
			// Sends only for the player, with an empty auto-times request body.
			Dragons5Proto.CS_SUBS_SET_AUTO_TIMES _tmpReq = new Dragons5Proto.CS_SUBS_SET_AUTO_TIMES();

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 12;
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), _tmpSubCmd, _tmpReqStr);
			AddLogicSeq();

		}

		/// <summary>
		/// Stops both frame animations, as the end of StopShows does.
		/// </summary>
		internal void bgve()
		{
			if (m_FrameAniScp != null)
			{
				m_FrameAniScp.StopAll();
			}

			if (m_FrameAniScpV != null)
			{
				m_FrameAniScpV.StopAll();
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal string bgsr()
		{
			return _gameName;
		}
		/// <summary>
		/// Restores free-game state from scene JSON, and the total win goes to both win totals.
		/// Remaining spins are total minus current, so 10 total and 3 done leaves 7. When none
		/// remain the state returns to the common game; otherwise the state is left as it was.
		/// </summary>
		private void RestoreFreeGameScene(string json)
		{
			Dragons5Proto.FreeGame_Scene _tmpScen = UnityEngine.JsonUtility.FromJson<Dragons5Proto.FreeGame_Scene>(json);
			_lCurTotalWin = _tmpScen.totalWin;

			_lFreeGameTotalWin = _tmpScen.totalWin;

			m_GameTextScp.SetFreeTimes(_tmpScen.curFreeTimes, _tmpScen.TotalFreeTimes);
			m_GameTextScp.SetSelectDragonTimes(_tmpScen.rmaindSelectDragonTimes);
			_iFreeTimes = _tmpScen.TotalFreeTimes - _tmpScen.curFreeTimes;
			_iFreeGameAllowTimes = _tmpScen.rmaindSelectDragonTimes;
			SetSelectDragonName(_tmpScen.selectDragonName);

			if (_tmpScen.TotalFreeTimes - _tmpScen.curFreeTimes <= 0)
			{
				SetGameState(Game17New.GameState.enGameState_In_CommonGame);
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		private void bgso(int value)
		{
			_logicSeq = value;
		}
		/// <summary>
		/// The button reads it through onAutoClickCheck, set in MyStart.
		/// </summary>
		private bool IsAuto()
		{
			return _bIsAuto;
		}
		/// <summary>
		/// Applies the chosen count and resumes auto at once, then refreshes the button so it shows
		/// the new auto state.
		/// </summary>
		private void OnAutoSelect(int autoTimes)
		{
			SetAutoTimes(autoTimes);
			ResumeAuto(true);

			m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);

		}

		/// <summary>
		/// Removes the gamble page and drops both references, so the next ShowGamblePage builds a
		/// new one. SetGameState calls it for every state except gamble.
		/// </summary>
		internal void CloseGamblePage()
		{
			if (m_GambleRoot != null)
			{
				UIManager.RemovePage(GameDefine.EnumGameId.FiveDragonNew, UIManager.EnumPageDir.ExtraPage, 1);
				m_GambleRoot = null;
				m_GambleScp = null;
			}
		}

		internal void bgws()
		{
			if (m_GambleRoot != null)
			{
				m_GambleRoot.SetActive(true);
			}
			else
			{
				m_GambleRoot = UIManager.ShowPage(GameDefine.EnumGameId.FiveDragonNew, UIManager.EnumPageDir.ExtraPage, 1);
				if (m_GambleRoot != null)
				{
					m_GambleScp = m_GambleRoot.GetComponent<UIGame17NewGamble>();
					m_GambleScp.MyStart();
					
					m_GambleScp.ShowOnlyPlayerHaveRoot(_bIsMyPlayNow);
				}
			}
		}

		/// <summary>
		/// Clears the pause flag, then passes immediately on to ScheduleNextAuto.
		/// </summary>
		private void ResumeAuto(bool immediately)
		{
			_bIsAutoPasume = false;
			ScheduleNextAuto(immediately);
		}

		/// <summary>
		/// Shows the four pools on both layouts and pushes the poll deadline SHORT_SHOW_TIME ahead,
		/// so bgtj asks again only when no update came in that time. bgvh is the same.
		/// </summary>
		private void SetJackpotPools(long grand, long major, long minor, long mini, bool flag = false)
		{
			_fUpdateJackpotPoolTime = UnityEngine.Time.time + Game17NewUIUtil.SHORT_SHOW_TIME;
			m_GameTextScp.SetPools(grand, major, minor, mini, false);
			m_GameTextScp.SetPoolsV(grand, major, minor, mini, false);
		}

		private void bgvh(long grand, long major, long minor, long mini, bool flag = false)
		{
			_fUpdateJackpotPoolTime = UnityEngine.Time.time + Game17NewUIUtil.SHORT_SHOW_TIME;
			m_GameTextScp.SetPools(grand, major, minor, mini, false);
			m_GameTextScp.SetPoolsV(grand, major, minor, mini, false);
		}

		/// <summary>
		/// OnSelectDragon hands this to the dragon page's ShowResult as its callback. It enters the
		/// free-game state and schedules the next spin without the immediate flag.
		/// </summary>
		private void EnterSmallGame()
		{
			SetGameState(Game17New.GameState.enGameState_In_SmallGame);
			ScheduleNextAuto(false);
		}
		/// <summary>
		/// Sends the chosen suit as its enum's int value. Watchers are refused, and so is a choice
		/// with no gamble amount left, which also shows a coin-shortage tip.
		/// </summary>
		internal void OnGamblePlayerChooseResult(eCard suit)
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}

			if (_lGambleAmount <= 0)
			{
				ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_EVROLIA_TIPS_COIN_SHORTAGE));
				return;
			}

			Dragons5Proto.CS_SUBS_GAMBLE_SELECT _tmpReq = new Dragons5Proto.CS_SUBS_GAMBLE_SELECT();
			_tmpReq.selectNextCardSuit = (int)suit;

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 13;
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), _tmpSubCmd, _tmpReqStr);
			AddLogicSeq();


		}
		/// <summary>
		/// Per-frame checks; -1 marks a deadline as unset. When the auto deadline has passed with
		/// no reel spinning and no server wait pending, the deadline is cleared and a spin is sent.
		/// That is a common spin with auto on in the Init or common state, or a free spin in the
		/// free-game state while spins remain. The auto and wait deadlines use real time, while the
		/// pool deadline uses scaled Time.time.
		/// </summary>
		private void bgtj()
		{
			//Reauto if not get server reply
			if (_fAutoNextTime != -1 && _fAutoNextTime < UnityEngine.Time.realtimeSinceStartup && !_bIsWhirlingNow && _fLocalResendOrRecetStartTime == -1)
			{
				if (_curGameStatus == Game17New.GameState.enGameState_In_CommonGame || _curGameStatus == Game17New.GameState.enGameState_Init)
				{
					if (_bIsAuto)
					{
						_fAutoNextTime = -1;
						SendGameStart();
					}
				}
				else if (_curGameStatus == Game17New.GameState.enGameState_In_SmallGame && _iFreeTimes > 0)
				{
					_fAutoNextTime = -1;
					SendFreeGameStart();
				}
			}
			//Request jackpot result
			if (_fUpdateJackpotPoolTime < UnityEngine.Time.time)
			{
				RequestJackpotPool();
				// After a request the next one waits SERVER_WAIT_TIME, unless a pool update
				// through SetJackpotPools moves the deadline first.
				_fUpdateJackpotPoolTime = UnityEngine.Time.time + Game17NewUIUtil.SERVER_WAIT_TIME;
			}

			// Once the server wait deadline has passed, this clears only the auto deadline, and
			// only in the Init or common state or in the free-game state with spins left.
			if (_fLocalResendOrRecetStartTime != -1 && _fLocalResendOrRecetStartTime < UnityEngine.Time.realtimeSinceStartup)
			{
				if (_curGameStatus == Game17New.GameState.enGameState_In_CommonGame || _curGameStatus == Game17New.GameState.enGameState_Init)
				{
					_fAutoNextTime = -1;
				}
				else if (_curGameStatus == Game17New.GameState.enGameState_In_SmallGame && _iFreeTimes > 0)
				{
					_fAutoNextTime = -1;
				}
			}

			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
			{
				OnBackButton();
			}
		}

		private void OnTurboClick()
		{
			// Turbo is toggled locally, with no server message, and the button is refreshed.
			_bIsTurbo = !_bIsTurbo;
			m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
		}

		private void bgti()
		{
		}


		[System.Runtime.CompilerServices.SpecialName]
		internal static UIGame17NewRoot bgtc()
		{
			return _instance;
		}

		/// <summary>
		/// Returns at once when both lotus roots are missing or both are already active. With
		/// immediate, it activates both lotus roots, the lotus of both frame animations and both
		/// multiplier roots. Otherwise it restarts ShowLianhuaLater, which calls back here with
		/// true after SHORT_SHOW_TIME, so repeated calls keep one pending show. The reel's
		/// onPlayLianhuaEvent calls it, and bgwg is the same.
		/// </summary>
		internal void OnPlayLianhua(bool immediate)
		{
			UnityEngine.Debug.Log("---------------SHow lian hua --------------------");
			if (m_FreeLianhuaRoot == null && m_FreeLianhuaRootV == null)
			{
				UnityEngine.Debug.Log("App error");
				return;
			}

			if (m_FreeLianhuaRoot.activeSelf && m_FreeLianhuaRootV.activeSelf)
			{
				//already open, return
				return;
			}
			if (immediate)
			{
				//immiedate show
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
					m_FrameAniScp.ShowLianhua(true);
				}

				if (m_FrameAniScpV != null)
				{
					m_FrameAniScpV.ShowLianhua(true);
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
				{
					StopCoroutine(_freeGameShowLianhuaCor);
				}
				_freeGameShowLianhuaCor = StartCoroutine(ShowLianhuaLater());
			}
		}

		internal void bgwg(bool immediate)
		{
			UnityEngine.Debug.Log("---------------SHow lian hua --------------------");
			if (m_FreeLianhuaRoot == null && m_FreeLianhuaRootV == null)
			{
				UnityEngine.Debug.Log("App error");
				return;
			}

			if (m_FreeLianhuaRoot.activeSelf && m_FreeLianhuaRootV.activeSelf)
			{
				//already open, return
				return;
			}
			if (immediate)
			{
				//immiedate show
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
					m_FrameAniScp.ShowLianhua(true);
				}

				if (m_FrameAniScpV != null)
				{
					m_FrameAniScpV.ShowLianhua(true);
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
				{
					StopCoroutine(_freeGameShowLianhuaCor);
				}
				_freeGameShowLianhuaCor = StartCoroutine(ShowLianhuaLater());
			}
		}

		/// <summary>
		/// Opens the auto panel and refreshes the button, then resumes auto only when auto spins
		/// remain; with zero, auto stays idle. The end of OnScrollWin, ShowJackpotWin and
		/// ShowFreeGameWin each call it.
		/// </summary>
		internal void TryStartAuto()
		{
			m_GameButtonScp.ToggleAutoSelectPanel(true);
			m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);

			if (_iAutoTimes > 0)
			{
				ResumeAuto(false);
			}

		}

		private IEnumerator bgva(bool firstCall)
		{
			yield return null;
		}

		/// <summary>
		/// Applies the server's auto count and refreshes the button with its last argument true,
		/// unlike OnAutoSelect. It then opens the panel and resumes auto at once.
		/// </summary>
		private void OnSetAutoTimes(Dragons5Proto.SC_SUBS_SET_AUTO_TIMES msg)
		{
			SetAutoTimes(msg.autoTimes);
			
			m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, true);
			m_GameButtonScp.ToggleAutoSelectPanel(true);

			ResumeAuto(true);

		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsGambleOpen()
		{
			return _bOpenGamble;
		}
		/// <summary>
		/// Registers the static instance that bgtc returns; OnDestroy clears it.
		/// </summary>
		private void Awake()
		{
			_instance = this;
		}

		private void OnEnable()
		{
		}

		//The auto play times
		private void SetAutoTimes(int times)
		{
			// Zero or less turns auto off with count 0, so -3 gives off and 0; any positive count
			// turns auto on with that count.
			if (times <= 0)
			{
				_bIsAuto = false;
				_iAutoTimes = 0;
			}
			else
			{
				_bIsAuto = true;
				_iAutoTimes = times;
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal float GetTotalBet()
		{
			// Returns the per-line bet times lines as a float, so 2.5 × 3 gives 7.5 without the
			// rounding that OnChangeBet applies to the shown bet.
			return _iBetCount * _iLineCount;
		}

		private void Dispatch(fk packet, bool isReplay)
		{
			// Routes by packet.nc and ignores values with no case. Only OnGameStart and
			// OnFreeGameStart receive isReplay. OnGameMessage calls it after the sequence check,
			// and ReplayLastMessage with true and no check.
			switch (packet.nc)
			{
				case 1:
				{
					OnGameStart(packet.nv,isReplay);
				}

				break;
				
				case 2:
				{
				  OnFreeGameStart(packet.pc,isReplay);
				}
				break;
				
				case 3:
				{
					OnUpdateJackpotPool(packet.pd);
				}

				break;
				
				case 4:
				{
					OnJackpotStart(packet.pe);
				}
				
				break;
				
				case 5:
				{
					OnJackpotTurnover(packet.pf);
				}
				
				break;
				
				case 6:
				{
				  	OnSelectDragon(packet.pg);
				}
				
				break;
				case 8:
				{
					OnLeave(packet.ot);
				}

				break;
				case 10:
				{
					OnChangeBet(packet.ph);
				}
				
				break;
				case 12:
				{
					OnGambleStart(packet.pi);
				}

				break;
				case 13:
				{
					OnGambleSelect(packet.pj);
				}
				
				break;
				case 14:
				{
					OnGambleCollect();
				}

				break;
				case 15:
				{
					OnSetAutoTimes(packet.pk);
				}
				
				break;
				case 18:
				{
					OnRefreshBalance(packet.nt);
				}
				
				break;
				
				case 19:
				{
					OnSkipScrollStep();
				}
				
				break;
			}
		}

		/// <summary>
		/// Moves the bet by step positions in _iBetAray, wrapping at both ends. With {10, 20, 50}
		/// and _iBetCount 2.0, 20 is at index 1, so step 1 sends 50. From 50, step 1 wraps to 10,
		/// and from 10, step -1 wraps to 50. When the current bet is not in the array, index 0 is
		/// sent whatever the step. Unlike ChangeBet, a false CanStartSpin leaves the bet menu open.
		/// </summary>
		internal void ChangeBetStep(int step)
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}

			if (_curGameStatus == Game17New.GameState.enGameState_In_SmallGame)
			{
				m_GameButtonScp.CloseBetMenu();
				return;
			}

			if (!CanStartSpin())
			{
				return;
			}

			//get index
			int _tmpBetIndex = 0;
			for (int i = 0; i < _iBetAray.Length; i++)
			{
				// The per-line bet is compared at ten times its value, because the array holds
				// server bet values.
				if ((System.Convert.ToInt64(_iBetCount * 10)) == _iBetAray[i])
				{
					_tmpBetIndex = i + step;
					break;
				}
			}

			if (_tmpBetIndex < 0)
			{
				//上溢
				_tmpBetIndex = _iBetAray.Length - 1;
			}

			if (_tmpBetIndex >= _iBetAray.Length)
			{
				//下溢
				_tmpBetIndex = 0;
			}

			//Send msg
			Dragons5Proto.CS_SUBS_BROAD_CHANGE_BET _tmpReq = new Dragons5Proto.CS_SUBS_BROAD_CHANGE_BET();

			_tmpReq.bet = _iBetAray[_tmpBetIndex];

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 10;
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), _tmpSubCmd, _tmpReqStr);

			AddLogicSeq();

		}
		/// <summary>
		/// Builds a 5×3 grid indexed [column, row]. Each list fills its row, with symbol j going to
		/// column j. The row is clamped to 0..2, so row 4 lands in row 2, and a later list with the
		/// same row overwrites an earlier one. Cells no list fills stay null, and a null input
		/// gives null.
		/// </summary>
		private string[,] ToSymbolGrid(Dragons5Proto.SymbolList[] lists)
		{
			if (lists == null)
			{
				return null;
			}
			string[,] _tmpRet = new string[5, 3];
			for (int i = 0; i < lists.Length; i++)
			{
				if (lists[i].Symbol != null)
				{
					for (int j = 0; j < lists[i].Symbol.Length; j++)
					{
						int _tmpRow = UnityEngine.Mathf.Clamp(lists[i].row, 0, 2);
						_tmpRet[j, _tmpRow] = lists[i].Symbol[j];
					}
				}
			}

			return _tmpRet;
		}

		private void bgtu(Dragons5Proto.SC_SUBS_UPDATE_JACKPOT_POOL msg)
		{
			SetJackpotPools(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, true);
		}

		/// <summary>
		/// A start with no dragon sequence is ignored. Otherwise shows stop, auto pauses, and the
		/// turnover state shows the jackpot object before its cards are filled.
		/// </summary>
		private void OnJackpotStart(Dragons5Proto.SC_SUBS_GAME_START_JACKPOT msg)
		{
			if (msg.showDragonSeq == null)
			{
				return;
			}

			StopShows();
			PauseAuto();
			SetGameState(Game17New.GameState.enGameState_In_TURNOVER_DRAGON);
			m_JackpotScp.RefreshJackpotCards(msg.showDragonSeq);
		}

		/// <summary>
		/// Same steps as OnGambleStart.
		/// </summary>
		private void bgua(Dragons5Proto.SC_SUBS_GAMBLE_SELECT_START msg)
		{
			StopShows();

			m_PlayerInfoScp.SetBet(msg.GambleAmount);

			SetGameState(Game17New.GameState.enGameState_In_GAMBLE);
			PauseAuto();

			if (m_GambleScp != null)
			{

				long _tmpCardNum = Game17NewUIUtil.ToUnitAmount(msg.GambleAmount / GetRoomType());
				m_GambleScp.SetHaveAmount(_tmpCardNum);
				m_GambleScp.SetGambleColorToWin(_tmpCardNum * 2);
				m_GambleScp.SetGambleSuitToWin(_tmpCardNum * 4);

				m_GambleScp.UpdateHistoryGamble(msg.cardHistory);
			}


			_lGambleAmount = msg.GambleAmount;


		}

		/// <summary>
		/// Enters the choice state, which opens the page, then shows the chosen dragon with
		/// EnterSmallGame as its callback. It updates lines, per-line bet (server bet / 10), pools,
		/// free spins and the free-game total. Remaining spins are total minus current, as in
		/// RestoreFreeGameScene, and _bOpenGamble is taken from the message here.
		/// </summary>
		private void OnSelectDragon(Dragons5Proto.SC_SUBS_GAME_SMALLGAME_SELECT_DRAGON msg)
		{
			StopShows();
			SetGameState(Game17New.GameState.enGameState_In_Select_Dragons);
			if (m_SelectDragonPage != null)
			{
				m_SelectDragonPage.ShowResult(msg.SelectWildName, EnterSmallGame);
			}
			m_GameTextScp.SetLines(msg.PayLineNum);
			m_GameTextScp.SetSelectDragonTimes(msg.rmaindSelectDragonTimes);
			m_GameTextScp.SetBetPerLine(msg.iBet / 10.0f, _iLineCount);
			SetJackpotPools(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, false);

			m_GameTextScp.SetFreeTimes(msg.curFreeTimes, msg.curTotalFreeTimes);

			m_GameTextScp.SetWin(Game17NewUIUtil.ToUnitAmount(_lFreeGameTotalWin / GetRoomType()));

			SetSelectDragonName(msg.SelectWildName);

			_iFreeGameAllowTimes = msg.rmaindSelectDragonTimes;
			_iFreeTimes = msg.curTotalFreeTimes - msg.curFreeTimes;
			_bOpenGamble = msg.bOpenGamble;
		}

		[UnityEngine.SerializeField] private UIGame17NewButton m_GameButtonScp;
		[UnityEngine.SerializeField] private UIGame17NewText m_GameTextScp;
		[UnityEngine.SerializeField] private UIGame17NewPlayerInfo m_PlayerInfoScp;
		[UnityEngine.SerializeField] private UIGame17NewJackpot m_JackpotScp;
		[UnityEngine.SerializeField] private UIGame17NewScrollWhirlScp m_ScrollWhirlScp;
		/// <summary>
		/// Each field ending in V is a second copy of the one before it, and most methods update
		/// both when the second is set.
		/// </summary>
		[UnityEngine.SerializeField] private UIGame17NewScrollWhirlScp m_ScrollWhirlScpV;
		[UnityEngine.SerializeField] private UIGame17NewFrameAnimation m_FrameAniScp;
		[UnityEngine.SerializeField] private UIGame17NewFrameAnimation m_FrameAniScpV;
		[UnityEngine.SerializeField] private UnityEngine.GameObject m_FreeLianhuaRoot;
		[UnityEngine.SerializeField] private UnityEngine.GameObject m_FreeLianhuaRootV;
		[UnityEngine.SerializeField] private UnityEngine.GameObject m_FreeMuliteRoot;
		[UnityEngine.SerializeField] private UnityEngine.GameObject m_FreeMuliteRootV;
		[UnityEngine.SerializeField] private UnityEngine.UI.Image m_LianhuaChar;
		[UnityEngine.SerializeField] private UnityEngine.UI.Image m_LianhuaCharV;
		[UnityEngine.SerializeField] private UnityEngine.Sprite m_PlusSpt;
		[UnityEngine.SerializeField] private UnityEngine.Sprite m_MultSpt;
		private UnityEngine.GameObject m_RuleRoot;
		private UnityEngine.GameObject m_GambleRoot;
		private UIGame17NewGamble m_GambleScp;
		private UnityEngine.GameObject m_SelectDragonRoot;
		private UIGame17NewChoiceDragonPage m_SelectDragonPage;
		private UnityEngine.GameObject _gTuichuBox;

		/// <summary>
		/// Written by SetLogicSeq and bgso, and raised by AddLogicSeq after requests.
		/// </summary>
		private int _logicSeq;
		private string _gameName;
		private string _selectDragonName;
		/// <summary>
		/// Divisor that turns server amounts into shown amounts in the win and gamble code; 1 by
		/// default.
		/// </summary>
		private float _roomType = 1f;
		/// <summary>
		/// Per-line bet, the server bet divided by 10.
		/// </summary>
		private float _iBetCount;
		private int _iLineCount;
		private int[] _iBetAray;
		private bool _bIsMyPlayNow;
		private bool _bIsWhirlingNow;
		private bool _bIsTurbo;
		private bool _bIsAuto;
		private bool _bIsAutoPasume;
		private int _iAutoTimes;
		private bool _bIsFreeGameWill;
		private bool _bIsFreeGameAdd;
		private bool _bIsJackpotWIll;
		private bool _bOpenGamble;
		/// <summary>
		/// Checked in OnScrollWin, which returns to the lobby after showing the win when it is set;
		/// MyStart clears it.
		/// </summary>
		private bool _bKnickFromServerForGetoutAfterScroll;
		private string _sKnickReason;
		/// <summary>
		/// Free spins left, computed as total minus done.
		/// </summary>
		private int _iFreeTimes;
		private int _iFreeGameAllowTimes;
		private long _lCurTotalWin;
		private long _lFreeGameTotalWin;
		private long _lGambleAmount;
		private long _lLastServerTimestamp;
		/// <summary>
		/// Real-time deadline for the next automatic spin, -1 when none; bgtj clears it when it
		/// fires.
		/// </summary>
		private float _fAutoNextTime = -1f;
		/// <summary>
		/// Real-time deadline set by SendFreeGameStart while a reply is awaited, -1 when none; bgtj
		/// resends auto spins only while it is -1.
		/// </summary>
		private float _fLocalResendOrRecetStartTime = -1f;
		/// <summary>
		/// Scaled-time deadline for the next pool request; it starts at 0, so polling begins once
		/// time passes zero.
		/// </summary>
		private float _fUpdateJackpotPoolTime;
		private Game17New.GameState _curGameStatus;
		private Game17New.PlayerState _curPlayerStatus;
		/// <summary>
		/// Coroutine handles. The starters shown here stop a running coroutine first, and each
		/// coroutine clears its own handle when done.
		/// </summary>
		private UnityEngine.Coroutine _freeGameTriggerCor;
		private UnityEngine.Coroutine _freeGameShowLianhuaCor;
		private UnityEngine.Coroutine _freeGameWinCor;
		private UnityEngine.Coroutine _gambleLeaveCor;
		private UnityEngine.Coroutine _jackpotTriggerCor;
		private UnityEngine.Coroutine _jackpotWinCor;

		private void Start()
		{
			// MyStart is internal, so code outside this class can run it too.
			MyStart();
		}

		internal void MyStart()
		{
			// The game name set here is used by every request. MyStart then wires the button
			// callbacks and the main reel's events, starts the reels and jackpot, and adds
			// listeners for events 9 and 14. It calls Dragons5Proto.fk.Register with the game name
			// before entering the room. Only the main reel gets handlers, and OnDestroy removes
			// them.
			SetGameName("1017");
			LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_BG_DRAGON), true);
			_bKnickFromServerForGetoutAfterScroll = false;

			m_GameButtonScp.MyStart();
			m_GameButtonScp.onAutoClickCheck = IsAuto;
			m_GameButtonScp.onTurboClick = OnTurboClick;
			m_GameButtonScp.onAutoSelectClick = OnAutoSelect;

			m_ScrollWhirlScp.MyStart();
			m_ScrollWhirlScp.onScrollStatusChangeEvent += OnScrollStatusChange;
			m_ScrollWhirlScp.onScrollWinEvent += OnScrollWin;
			m_ScrollWhirlScp.onPlayLianhuaEvent += OnPlayLianhua;
			m_ScrollWhirlScp.onSetLianhuaValueEvent += SetLianhuaValue;
			if (m_ScrollWhirlScpV != null)
			{
				m_ScrollWhirlScpV.MyStart();
			}
			m_JackpotScp.MyStart();

			LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, OnGameMessage);
			LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(14, OnReconnect);
			Dragons5Proto.fk.Register("1017");

			m_GameTextScp.SetHistory(string.Empty);
			EnterRoom();
		}

		private void Update()
		{
			// Runs bgtj every frame for the timers and the Escape key.
			bgtj();
		}

		private void OnDestroy()
		{
			// Listeners and the fk registration are removed only when GetInstanceWithoutCreate
			// returns an instance.
			if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate())
			{
				LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(9, OnGameMessage);
				LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(14, OnReconnect);
				Dragons5Proto.fk.Unregister("1017");
			}
			if (m_ScrollWhirlScp != null)
			{
				m_ScrollWhirlScp.onScrollStatusChangeEvent -= OnScrollStatusChange;
				m_ScrollWhirlScp.onScrollWinEvent -= OnScrollWin;
				m_ScrollWhirlScp.onPlayLianhuaEvent -= OnPlayLianhua;
				m_ScrollWhirlScp.onSetLianhuaValueEvent -= SetLianhuaValue;
			}
			_gTuichuBox = null;
			_instance = null;
		}

		// The game message (event 9): the packet fk of this game.
		private void OnGameMessage(int eventId, object data)
		{
			fk packet = data as fk;
			// Data of any other type is ignored.
			if (packet == null)
			{
				return;
			}
			// A true result drops the packet without dispatch.
			if (CheckPacketSeq(packet))
			{
				return;
			}
			Dispatch(packet, false);
		}

		// The last message of the room, replayed at entry.
		private void ReplayLastMessage(string lastSubMessage)
		{
			// Null or empty input does nothing; a parsed packet goes to Dispatch with isReplay
			// true and skips the sequence check.
			if (string.IsNullOrEmpty(lastSubMessage))
			{
				return;
			}
			fk packet = UnityEngine.JsonUtility.FromJson<fk>(lastSubMessage);
			if (packet != null)
			{
				Dispatch(packet, true);
			}
		}

		private void SetSelectDragonName(string value)
		{
			_selectDragonName = value;
		}

		internal float GetRoomType()
		{
			return _roomType;
		}

		internal float GetBetCount()
		{
			return _iBetCount;
		}

		private void SetGameState(Game17New.GameState state)
		{
			// The state is stored first. Then the dragon choice page opens only in the choice
			// state and the gamble page only in the gamble state, and the jackpot object is active
			// only in the turnover state; other states close them. The lotus roots are hidden
			// outside the free-game state. The gamble button shows only in the common game with
			// gamble open and a total win above 0.
			_curGameStatus = state;
			if (state == Game17New.GameState.enGameState_In_Select_Dragons)
			{
				ShowSelectDragonPage();
			}
			else
			{
				CloseSelectDragonPage();
			}
			if (state == Game17New.GameState.enGameState_In_GAMBLE)
			{
				ShowGamblePage();
			}
			else
			{
				CloseGamblePage();
			}
			m_JackpotScp.gameObject.SetActive(state == Game17New.GameState.enGameState_In_TURNOVER_DRAGON);
			if (state != Game17New.GameState.enGameState_In_SmallGame)
			{
				if (m_FreeLianhuaRoot != null)
				{
					m_FreeLianhuaRoot.SetActive(false);
				}
				if (m_FreeLianhuaRootV != null)
				{
					m_FreeLianhuaRootV.SetActive(false);
				}
			}
			m_GameButtonScp.SetGambleVisible(state == Game17New.GameState.enGameState_In_CommonGame && _bOpenGamble && _lCurTotalWin > 0);
		}

		// The player is the one playing (else a watcher mirroring the player's spins).
		private void SetMyPlayNow(bool isPlaying)
		{
			// Watchers get locked bet buttons and the player unlocked ones, and the spin button is
			// refreshed with the new flag.
			_bIsMyPlayNow = isPlaying;
			m_PlayerInfoScp.SetPlaying(isPlaying);
			if (m_GambleScp != null)
			{
				m_GambleScp.ShowOnlyPlayerHaveRoot(isPlaying);
			}
			if (isPlaying)
			{
				m_GameButtonScp.UnlockBetButtons();
			}
			else
			{
				m_GameButtonScp.LockBetButtons();
			}
			m_GameButtonScp.SetSpinState(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
		}

		// The round's win is shown: go on to the free game, the jackpot, the next spin.
		internal void OnScrollWin(long totalWin, long winScore)
		{
			// The first case that applies returns, in this order: kick, pending free-game trigger,
			// pending jackpot trigger, free-game state, then turnover state. The free-game state
			// runs the next spin while spins remain, else the total win, and the turnover state
			// shows the jackpot result. The gamble state falls through after BackToCommonGame to
			// the gamble button and auto. LeaveGambleLater passes 0, so the button stays hidden.
			m_GameTextScp.SetWin(Game17NewUIUtil.ToUnitAmount(totalWin / GetRoomType()));
			if (_bKnickFromServerForGetoutAfterScroll)
			{
				BackToLobby();
				return;
			}
			if (_bIsFreeGameWill)
			{
				_bIsFreeGameWill = false;
				StartFreeGameTrigger(false);
				return;
			}
			if (_bIsJackpotWIll)
			{
				_bIsJackpotWIll = false;
				StartJackpotTrigger(false);
				return;
			}
			if (_curGameStatus == Game17New.GameState.enGameState_In_SmallGame)
			{
				if (_iFreeTimes > 0)
				{
					ScheduleNextAuto(false);
				}
				else
				{
					StartFreeGameWin();
				}
				return;
			}
			if (_curGameStatus == Game17New.GameState.enGameState_In_TURNOVER_DRAGON)
			{
				if (_jackpotWinCor != null)
				{
					StopCoroutine(_jackpotWinCor);
				}
				_jackpotWinCor = StartCoroutine(ShowJackpotWin());
				return;
			}
			if (_curGameStatus == Game17New.GameState.enGameState_In_GAMBLE)
			{
				BackToCommonGame();
			}
			m_GameButtonScp.SetGambleVisible(_bOpenGamble && totalWin > 0);
			TryStartAuto();
		}

		private IEnumerator ShowJackpotWin()
		{
			// Waits, shows the result panel, waits again and marks the jackpot charged, then
			// clears the handle and returns to the common game before trying auto.
			yield return new UnityEngine.WaitForSeconds(Game17NewUIUtil.COMMON_GAME_SHOW_TIME);
			m_JackpotScp.ShowResultPanle();
			yield return new UnityEngine.WaitForSeconds(Game17NewUIUtil.COMMON_GAME_SHOW_TIME);
			m_JackpotScp.CurGameHaveBeenCharged();
			_jackpotWinCor = null;
			BackToCommonGame();
			TryStartAuto();
		}

		// The jackpot is triggered: the twelve cards are asked for (subcmd 4).
		private IEnumerator JackpotTrigger(bool immediately)
		{
			if (!immediately)
			{
				yield return new UnityEngine.WaitForSeconds(Game17NewUIUtil.COMMON_GAME_SHOW_TIME);
			}
			// The handle is cleared before the request, so the trigger no longer counts as
			// running.
			_jackpotTriggerCor = null;
			RequestJackpotCards();
		}

		// After the free game's trigger: choose a dragon.
		private void EnterSelectDragons()
		{
			SetGameState(Game17New.GameState.enGameState_In_Select_Dragons);
		}

		// The free games are over: their total win is shown, then the common game goes on.
		private IEnumerator ShowFreeGameWin()
		{
			m_GameTextScp.SetWin(Game17NewUIUtil.ToUnitAmount(_lFreeGameTotalWin / GetRoomType()));
			yield return new UnityEngine.WaitForSeconds(Game17NewUIUtil.FREE_GAME_SHOW_TIME);
			_freeGameWinCor = null;
			// The total is reset only after the wait, so it stays on screen for
			// FREE_GAME_SHOW_TIME. The lotus operator and multiplier roots are then hidden.
			_lFreeGameTotalWin = 0L;
			SetLianhuaValue(0, ' ');
			if (m_FreeMuliteRoot != null)
			{
				m_FreeMuliteRoot.SetActive(false);
			}
			if (m_FreeMuliteRootV != null)
			{
				m_FreeMuliteRootV.SetActive(false);
			}
			SetGameState(Game17New.GameState.enGameState_In_CommonGame);
			TryStartAuto();
		}

		// The lotus plate shows after a short wait.
		private IEnumerator ShowLianhuaLater()
		{
			yield return new UnityEngine.WaitForSeconds(Game17NewUIUtil.SHORT_SHOW_TIME);
			_freeGameShowLianhuaCor = null;
			// Calls back with true, so the plate shows without another wait.
			OnPlayLianhua(true);
		}

		private void OnGambleSelect(Dragons5Proto.SC_SUBS_GAMBLE_SELECT msg)
		{
			// Plays the drawn card and shows the new amounts with the same ×2 and ×4 as
			// OnGambleStart. At zero or less, LeaveGambleLater is restarted so the page leaves
			// after a wait.
			if (m_GambleScp != null)
			{
				m_GambleScp.UpdateHistoryGamble(msg.cardHistory);
				m_GambleScp.PlayGambleCardAni((eCard)msg.selectNextCardSuit, msg.cardValue);
				long _tmpCardNum = Game17NewUIUtil.ToUnitAmount(msg.GambleAmount / GetRoomType());
				m_GambleScp.SetHaveAmount(_tmpCardNum);
				m_GambleScp.SetGambleColorToWin(_tmpCardNum * 2);
				m_GambleScp.SetGambleSuitToWin(_tmpCardNum * 4);
			}
			m_PlayerInfoScp.SetBet(msg.GambleAmount);
			_lGambleAmount = msg.GambleAmount;
			if (_lGambleAmount <= 0)
			{
				if (_gambleLeaveCor != null)
				{
					StopCoroutine(_gambleLeaveCor);
				}
				_gambleLeaveCor = StartCoroutine(LeaveGambleLater());
			}
		}

		// The gamble is lost: the page closes after the card is seen.
		private IEnumerator LeaveGambleLater()
		{
			yield return new UnityEngine.WaitForSeconds(Game17NewUIUtil.COMMON_GAME_SHOW_TIME);
			_gambleLeaveCor = null;
			// Clears the round total, then runs the win step with 0. The gamble button is
			// therefore hidden, and in the gamble state BackToCommonGame runs.
			_lCurTotalWin = 0L;
			OnScrollWin(0L, 0L);
		}

		private void RestoreGambleScene(string sceneJson)
		{
			Dragons5Proto.Gamble_Scene scene = UnityEngine.JsonUtility.FromJson<Dragons5Proto.Gamble_Scene>(sceneJson);
			// A JSON that parses to null is ignored, and the page values are set only when the
			// gamble page already exists.
			if (scene == null)
			{
				return;
			}
			_lGambleAmount = scene.GambleAmount;
			if (m_GambleScp != null)
			{
				long _tmpCardNum = Game17NewUIUtil.ToUnitAmount(scene.GambleAmount / GetRoomType());
				m_GambleScp.SetHaveAmount(_tmpCardNum);
				m_GambleScp.SetGambleColorToWin(_tmpCardNum * 2);
				m_GambleScp.SetGambleSuitToWin(_tmpCardNum * 4);
				m_GambleScp.UpdateHistoryGamble(scene.cardHistory);
			}
		}

		// Refresh the balance (subcmd 18).
		internal void RequestRefreshBalance()
		{
			// Takes its sub-command from FiveDragonSubCmd and marks the balance as refreshing
			// until OnRefreshBalance. There is no player check and no sequence bump.
			Dragons5Proto.SC_SUBS_REFRESH_BALANCE _tmpReq = new Dragons5Proto.SC_SUBS_REFRESH_BALANCE();
			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, GetGameName(), (int)FiveDragonSubCmd.SC_SUBS_REFRESH_BALANCE, _tmpReqStr);
			m_PlayerInfoScp.SetRefreshing(true);
		}

		// The answer of the leave box: back to the lobby.
		private void OnLeaveBoxClose(MessageBoxResult result)
		{
			// The message box is removed and _gTuichuBox cleared for any answer; only OK sends the
			// back-to-lobby command through Network.
			UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
			_gTuichuBox = null;
			if (result != MessageBoxResult.OK)
			{
				return;
			}
			string json = UnityEngine.JsonUtility.ToJson(new ClientProto.CS_CMD_ROOM_BACKLOBBY { cmd = 32 });
			Network.SendDataToNetwork(json);
		}
	}
}
