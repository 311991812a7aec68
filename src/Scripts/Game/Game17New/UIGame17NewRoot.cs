using System;
using System.Collections;
using Dragons5Proto;

namespace Game17New
{
	internal sealed partial class UIGame17NewRoot : UnityEngine.MonoBehaviour
	{
		private void bgvf()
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
				m_GameTextScp.jeq();
			}

			if (m_GambleScp != null)
			{
				m_GambleScp.iub();
			}

			if (_jackpotTriggerCor != null)
			{
				StopCoroutine(_jackpotTriggerCor);
			}
			if (_jackpotWinCor != null)
			{
				StopCoroutine(_jackpotWinCor);
			}
			m_JackpotScp.ivo();

			if (m_ScrollWhirlScp != null)
			{
				m_ScrollWhirlScp.jcp();
			}

			if (m_ScrollWhirlScpV != null)
			{
				m_ScrollWhirlScpV.jcp();
			}

			if (m_SelectDragonPage != null)
			{
				m_SelectDragonPage.irx();
			}

			if (m_FrameAniScp != null)
			{
				m_FrameAniScp.itk();
			}
			
			if (m_FrameAniScpV != null)
			{
				m_FrameAniScpV.itk();
			}
		}

		internal void jaa(int betIndex)
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}

			if (_iBetAray == null)
			{
				return;
			}

			if (_curGameStatus == Game17New.jj.enGameState_In_SmallGame)
			{
				m_GameButtonScp.iqq();
				return;
			}

			if (!jat())
			{
				m_GameButtonScp.iqq();
				return;
			}
			Dragons5Proto.CS_SUBS_BROAD_CHANGE_BET _tmpReq = new Dragons5Proto.CS_SUBS_BROAD_CHANGE_BET();

			_tmpReq.bet = _iBetAray[betIndex];

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 10;
			mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ixe(), _tmpSubCmd, _tmpReqStr);

			izs();


		}
		private void bgtf(UIWhirlScp.a state)
		{
		}

		internal void jac()
		{
			if (_bIsMyPlayNow)
			{
				Dragons5Proto.CS_SUBS_GAMBLE_SELECT _tmpReq = new Dragons5Proto.CS_SUBS_GAMBLE_SELECT();

				string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
				int _tmpSubCmd = 14;
				mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ixe(), _tmpSubCmd, _tmpReqStr);
				
			}

		}

		
		[System.Runtime.CompilerServices.SpecialName]
		internal long ixj()
		{
			return _lLastServerTimestamp;
		}

		internal void jae()
		{
			Dragons5Proto.CS_SUBS_SET_AUTO_TIMES _tmpReq = new Dragons5Proto.CS_SUBS_SET_AUTO_TIMES();

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 3;
			mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ixe(), _tmpSubCmd, _tmpReqStr);

			izs();

		}


		private int ixq()
		{
			return ixc();
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string ixe()
		{
			return aso;
		}
		private void iyh(Dragons5Proto.SC_SUBS_BROAD_CHANGE_BET msg)
		{
			LMMonoSingleton<SoundManager>.GetInstance().caz<be>(be.FIVEDRAGON_CREDIT_CHANGE);

			
			_iBetCount = msg.bet / 10.0f;
			m_GameTextScp.jfk(_iBetCount, _iLineCount);
			m_GameTextScp.jey(System.Convert.ToInt64(_iBetCount * _iLineCount));


			m_GameButtonScp.iqq();

		}

		internal bool jav()
		{
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		private void ixd(string value)
		{
			aso = value;
		}

		private IEnumerator bguz()
		{
			yield return new
				UnityEngine.WaitForSeconds(1.0f);
		}

		private void bguc(Dragons5Proto.SC_SUBS_SET_AUTO_TIMES msg)
		{
			izc(msg.autoTimes);
			
			m_GameButtonScp.iqn(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, true);
			m_GameButtonScp.iqo(true);

			izf(true);


		}

		private void iyv()
		{
			UnityEngine.Debug.Log("Free game win now");
			_bIsFreeGameWill = false;

			if (_freeGameWinCor != null)
			{
				StopCoroutine(_freeGameWinCor);
			}
			_freeGameWinCor = StartCoroutine(izh());

		}

		internal bool bgwn()
		{
			return true;
		}
		private void iyi(Dragons5Proto.SC_SUBS_GAMBLE_SELECT_START msg)
		{
			izn();

			m_PlayerInfoScp.iwm(msg.GambleAmount);

			iyy(Game17New.jj.enGameState_In_GAMBLE);
			ize();

			if (m_GambleScp != null)
			{

				long _tmpCardNum = og.isp(msg.GambleAmount / ixm());
				m_GambleScp.iui(_tmpCardNum);
				m_GambleScp.iuk(_tmpCardNum * 2);
				m_GambleScp.ium(_tmpCardNum * 4);

				m_GambleScp.iuc(msg.cardHistory);
			}


			_lGambleAmount = msg.GambleAmount;


		}

		internal void jap(int number, char op)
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

			m_GameTextScp.jfi(number);
		}
		internal void bgwj()
		{
			if (m_ScrollWhirlScp.jcj() == UIGame17NewScrollWhirlScp.a.Normal && ixh() == Game17New.jj.enGameState_In_CommonGame)
			{
				if (izt())
				{
					m_GameButtonScp.iqn(false, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
				}
			}
			else if (m_ScrollWhirlScp.jcj() == UIGame17NewScrollWhirlScp.a.Scrolling)
			{
				if (m_ScrollWhirlScp != null)
				{
					m_ScrollWhirlScp.jcq();
				}

				if (m_ScrollWhirlScpV != null)
				{
					m_ScrollWhirlScpV.jcq();
				}

				if (ixa())
				{
					jag();
				}
			}
			else if (m_ScrollWhirlScp.jcj() == UIGame17NewScrollWhirlScp.a.ScrollEnd)
			{
				if (m_ScrollWhirlScp != null)
				{
					m_ScrollWhirlScp.jcr();
				}

				if (m_ScrollWhirlScpV != null)
				{
					m_ScrollWhirlScpV.jcr();
				}

			}
			else if (m_ScrollWhirlScp.jcj() == UIGame17NewScrollWhirlScp.a.Settlement)
			{
				if (m_FrameAniScp != null)
				{
					m_FrameAniScp.itk();
				}

				if (m_FrameAniScpV != null)
				{
					m_FrameAniScpV.itk();
				}

				if (m_ScrollWhirlScp != null)
				{
					m_ScrollWhirlScp.jcs();
				}

				if (m_ScrollWhirlScpV != null)
				{
					m_ScrollWhirlScpV.jcs();
				}
			}
		}
		

		private IEnumerator izg(bool isFreeGame)
		{
			if (isFreeGame)
			{
				yield return new
					UnityEngine.WaitForSeconds(og.taw);
			}
			else
			{
				yield return new
					UnityEngine.WaitForSeconds(og.uau);
			}
			izz();
		}

		[System.Runtime.CompilerServices.SpecialName]
		private void ixb(int value)
		{
			asn = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal Game17New.jj ixh()
		{
			return _curGameStatus;
		}

		internal bool bgwl()
		{
			bool _bret = false;
			if (!ixa())
			{
				return false;
			}
			if (_bIsAuto)
			{
				return false;
			}

			if (ixh() == Game17New.jj.enGameState_Init || ixh() == Game17New.jj.enGameState_In_CommonGame)
			{
				if (m_ScrollWhirlScp.jcj() == UIGame17NewScrollWhirlScp.a.Normal)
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

		internal void jak()
		{
			izn();
			iyy(Game17New.jj.enGameState_In_CommonGame);
		}
		internal void izu()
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
			mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ixe(), _tmpSubCmd, _tmpReqStr);
			izs();
			m_GameButtonScp.iqn(false, true, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
			//Start wait
			_fLocalResendOrRecetStartTime = UnityEngine.Time.realtimeSinceStartup + og.bvc;
		}

		internal void jaw()
		{
			if (m_RuleRoot != null)
			{
				m_RuleRoot.SetActive(true);
			}
			else
			{
				m_RuleRoot = mn.baq(GameDefine.EnumGameId.FiveDragonNew, mn.a.RulePage, 0);
			}
		}

		internal void izv()
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}
			Dragons5Proto.CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON _tmpReq =
				new Dragons5Proto.CS_SUBS_GAME_JACKPOT_TURNOVER_DRAGON();

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 4;
			mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ixe(), _tmpSubCmd, _tmpReqStr);
			izs();
		}

		private void iyc(Dragons5Proto.SC_SUBS_UPDATE_JACKPOT_POOL msg)
		{
			izp(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, true);
		}

		private bool ixx(fk packet)
		{
			bool _bret = false;
			switch (packet.nc)
			{
				case 1:
					{
						_bret = ixy(packet.nv.logicSeq);
					}
					break;
				case 2:
					{
						_bret = ixy(packet.pc.logicSeq);
					}
					break;
				case 4:
					{
						_bret = ixy(packet.pe.logicSeq);
					}
					break;
				case 5:
					{
						_bret = ixy(packet.pf.logicSeq);
					}
					break;
				case 6:
					{
						_bret = ixy(packet.pg.logicSeq);
					}
					break;
				case 10:
					{
						_bret = ixy(packet.ph.logicSeq);
					}
					break;
				case 15:
					{
						_bret = ixy(packet.pk.logicSeq);
					}
					break;
				case 12:
					{
						_bret = ixy(packet.pi.logicSeq);
					}
					break;
				case 13:
					{
						_bret = ixy(packet.pj.logicSeq);
					}
					break;
				case 3:
					{
						_bret = ixy(packet.pd.logicSeq);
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
		internal string bgst()
		{
			return asp;
		}

		private void izs()
		{
			ixb(ixc() + 1);
		}

		internal void jbd(int index)
		{
			if (m_FrameAniScp != null)
			{
				m_FrameAniScp.ita(index);
			}

			if (m_FrameAniScpV != null)
			{
				m_FrameAniScpV.ita(index);
			}
		}
		private void bgtg()
		{
			_instance = this;
		}

		internal bool jbf(int index, UIGame17NewFrameAnimation.a state)
		{
			bool _bret = false;

			if (m_FrameAniScpV != null)
			{
				_bret = m_FrameAniScpV.isy(index,state);
			}
			return _bret;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool ixa()
		{
			return _bIsMyPlayNow;
		}
		internal void jbh(int index,int value)
		{
			if (m_FrameAniScp != null)
			{
				m_FrameAniScp.itd(index,value);
			}

			if (m_FrameAniScpV != null)
			{
				m_FrameAniScpV.itd(index,value);
			}
		}
		private void iym(Dragons5Proto.SC_SUBS_REFRESH_BALANCE msg)
		{
			m_PlayerInfoScp.iwg(msg.allPacketJetton);
			m_PlayerInfoScp.iwh(false);
		}
		private void ixs()
		{
		}

		private void bgvk()
		{
			ixb(ixc() + 1);
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal Game17New.jk ixi()
		{
			return _curPlayerStatus;
		}

		internal void jba()
		{
			if (m_GambleRoot != null)
			{
				m_GambleRoot.SetActive(true);
			}
			else
			{
				m_GambleRoot = mn.baq(GameDefine.EnumGameId.FiveDragonNew, mn.a.ExtraPage, 1);
				if (m_GambleRoot != null)
				{
					m_GambleScp = m_GambleRoot.GetComponent<UIGame17NewGamble>();
					m_GambleScp.iug();
					
					m_GambleScp.iuh(_bIsMyPlayNow);
				}
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		private void bgsq(string value)
		{
			aso = value;
		}
		private int bgtd()
		{
			return ixc();
		}
		private void bguf()
		{
			if (ixa())
			{
				return;
			}
			jar();
		}

		//Cancel Auto
		internal void jad()
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}
			Dragons5Proto.CS_SUBS_SET_AUTO_TIMES _tmpReq = new Dragons5Proto.CS_SUBS_SET_AUTO_TIMES();

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 12;
			mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ixe(), _tmpSubCmd, _tmpReqStr);
			izs();

		}

		internal void bgve()
		{
			if (m_FrameAniScp != null)
			{
				m_FrameAniScp.itk();
			}

			if (m_FrameAniScpV != null)
			{
				m_FrameAniScpV.itk();
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal string bgsr()
		{
			return aso;
		}
		private void iyq(string json)
		{
			Dragons5Proto.FreeGame_Scene _tmpScen = UnityEngine.JsonUtility.FromJson<Dragons5Proto.FreeGame_Scene>(json);
			_lCurTotalWin = _tmpScen.totalWin;

			_lFreeGameTotalWin = _tmpScen.totalWin;

			m_GameTextScp.jfg(_tmpScen.curFreeTimes, _tmpScen.TotalFreeTimes);
			m_GameTextScp.jfh(_tmpScen.rmaindSelectDragonTimes);
			_iFreeTimes = _tmpScen.TotalFreeTimes - _tmpScen.curFreeTimes;
			_iFreeGameAllowTimes = _tmpScen.rmaindSelectDragonTimes;
			ixf(_tmpScen.selectDragonName);

			if (_tmpScen.curFreeTimes - _tmpScen.TotalFreeTimes <= 0)
			{
				iyy(Game17New.jj.enGameState_In_CommonGame);
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		private void bgso(int value)
		{
			asn = value;
		}
		private bool jbj()
		{
			return _bIsAuto;
		}
		private void bgxd(int autoTimes)
		{
			izc(autoTimes);
			izd(true);

			m_GameButtonScp.iqn(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);

		}

		internal void bgwt()
		{
			if (m_GambleRoot != null)
			{
				mn.bar(GameDefine.EnumGameId.FiveDragonNew, mn.a.ExtraPage, 1);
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
				m_GambleRoot = mn.baq(GameDefine.EnumGameId.FiveDragonNew, mn.a.ExtraPage, 1);
				if (m_GambleRoot != null)
				{
					m_GambleScp = m_GambleRoot.GetComponent<UIGame17NewGamble>();
					m_GambleScp.iug();
					
					m_GambleScp.iuh(_bIsMyPlayNow);
				}
			}
		}

		private void izf(bool flag)
		{
			_bIsAutoPasume = false;
			izd(flag);
		}

		private void izp(long grand, long major, long minor, long mini, bool flag = false)
		{
			_fUpdateJackpotPoolTime = UnityEngine.Time.time + og.bva;
			m_GameTextScp.jer(grand, major, minor, mini, false);
			m_GameTextScp.jes(grand, major, minor, mini, false);
		}

		private void bgvh(long grand, long major, long minor, long mini, bool flag = false)
		{
			_fUpdateJackpotPoolTime = UnityEngine.Time.time + og.bva;
			m_GameTextScp.jer(grand, major, minor, mini, false);
			m_GameTextScp.jes(grand, major, minor, mini, false);
		}

		private void iyu()
		{
			iyy(Game17New.jj.enGameState_In_SmallGame);
			izd(false);
		}
		internal void jab(jh suit)
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}

			if (_lGambleAmount <= 0)
			{
				jam(LMMonoSingleton<LocManager>.GetInstance().buf(m.KEY_EVROLIA_TIPS_COIN_SHORTAGE));
				return;
			}

			Dragons5Proto.CS_SUBS_GAMBLE_SELECT _tmpReq = new Dragons5Proto.CS_SUBS_GAMBLE_SELECT();
			_tmpReq.selectNextCardSuit = (int)suit;

			string _tmpReqStr = UnityEngine.JsonUtility.ToJson(_tmpReq);
			int _tmpSubCmd = 13;
			mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ixe(), _tmpSubCmd, _tmpReqStr);
			izs();


		}
		private void bgtj()
		{
			//Reauto if not get server reply
			if (_fAutoNextTime != -1 && _fAutoNextTime < UnityEngine.Time.realtimeSinceStartup && !_bIsWhirlingNow && _fLocalResendOrRecetStartTime == -1)
			{
				if (_curGameStatus == Game17New.jj.enGameState_In_CommonGame || _curGameStatus == Game17New.jj.enGameState_Init)
				{
					if (_bIsAuto)
					{
						_fAutoNextTime = -1;
						izt();
					}
				}
				else if (_curGameStatus == Game17New.jj.enGameState_In_SmallGame && _iFreeTimes > 0)
				{
					_fAutoNextTime = -1;
					izu();
				}
			}
			//Request jackpot result
			if (_fUpdateJackpotPoolTime < UnityEngine.Time.time)
			{
				jae();
				_fUpdateJackpotPoolTime = UnityEngine.Time.time + og.bvc;
			}

			if (_fLocalResendOrRecetStartTime != -1 && _fLocalResendOrRecetStartTime < UnityEngine.Time.realtimeSinceStartup)
			{
				if (_curGameStatus == Game17New.jj.enGameState_In_CommonGame || _curGameStatus == Game17New.jj.enGameState_Init)
				{
					_fAutoNextTime = -1;
				}
				else if (_curGameStatus == Game17New.jj.enGameState_In_SmallGame && _iFreeTimes > 0)
				{
					_fAutoNextTime = -1;
				}
			}

			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
			{
				jal();
			}
		}

		private void jbk()
		{
			_bIsTurbo = !_bIsTurbo;
			m_GameButtonScp.iqn(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);
		}

		private void bgti()
		{
		}


		[System.Runtime.CompilerServices.SpecialName]
		internal static UIGame17NewRoot bgtc()
		{
			return _instance;
		}

		internal void jao(bool immediate)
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
					m_FrameAniScp.itj(true);
				}

				if (m_FrameAniScpV != null)
				{
					m_FrameAniScpV.itj(true);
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
				_freeGameShowLianhuaCor = StartCoroutine(izl());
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
					m_FrameAniScp.itj(true);
				}

				if (m_FrameAniScpV != null)
				{
					m_FrameAniScpV.itj(true);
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
				_freeGameShowLianhuaCor = StartCoroutine(izl());
			}
		}

		internal void bgvz()
		{
			m_GameButtonScp.iqo(true);
			m_GameButtonScp.iqn(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, false);

			if (_iAutoTimes > 0)
			{
				izf(false);
			}

		}

		private IEnumerator bgva(bool firstCall)
		{
			yield return null;
		}

		private void iyk(Dragons5Proto.SC_SUBS_SET_AUTO_TIMES msg)
		{
			izc(msg.autoTimes);
			
			m_GameButtonScp.iqn(_bIsMyPlayNow, _bIsWhirlingNow, _bIsTurbo, _bIsAuto, _iAutoTimes, true);
			m_GameButtonScp.iqo(true);

			izf(true);

		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool bgsx()
		{
			return _bOpenGamble;
		}
		private void Awake()
		{
			_instance = this;
		}

		private void OnEnable()
		{
		}

		//The auto play times
		private void izc(int times)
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
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal float ixo()
		{
			return _iBetCount * _iLineCount;
		}

		private void bgto(fk packet, bool flag)
		{
			switch (packet.nc)
			{
				case 1:
				{
					iya(packet.nv,flag);
				}

				break;
				
				case 2:
				{
				  iyb(packet.pc,flag);
				}
				break;
				
				case 3:
				{
					iyc(packet.pd);
				}

				break;
				
				case 4:
				{
					iyd(packet.pe);
				}
				
				break;
				
				case 5:
				{
					iye(packet.pf);
				}
				
				break;
				
				case 6:
				{
				  	iyf(packet.pg);
				}
				
				break;
				case 8:
				{
					iyg(packet.ot);
				}

				break;
				case 10:
				{
					iyh(packet.ph);
				}
				
				break;
				case 12:
				{
					iyi(packet.pi);
				}

				break;
				case 13:
				{
					iyj(packet.pj);
				}
				
				break;
				case 14:
				{
					iyl();
				}

				break;
				case 15:
				{
					iyk(packet.pk);
				}
				
				break;
				case 18:
				{
					iym(packet.nt);
				}
				
				break;
				
				case 19:
				{
					iyn();
				}
				
				break;
			}
		}

		internal void izz(int step)
		{
			if (!_bIsMyPlayNow)
			{
				return;
			}

			if (_curGameStatus == Game17New.jj.enGameState_In_SmallGame)
			{
				m_GameButtonScp.iqq();
				return;
			}

			if (!jat())
			{
				return;
			}

			//get index
			int _tmpBetIndex = 0;
			for (int i = 0; i < _iBetAray.Length; i++)
			{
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
			mn.bbb(S2C_MSG_CMD.CMD_GAME_MESSAGE, ixe(), _tmpSubCmd, _tmpReqStr);

			izs();

		}
		private string[,] izb(Dragons5Proto.SymbolList[] lists)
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
			izp(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, true);
		}

		private void bgtv(Dragons5Proto.SC_SUBS_GAME_START_JACKPOT msg)
		{
			if (msg.showDragonSeq == null)
			{
				return;
			}

			izn();
			ize();
			iyy(Game17New.jj.enGameState_In_TURNOVER_DRAGON);
			m_JackpotScp.ivs(msg.showDragonSeq);
		}

		private void bgua(Dragons5Proto.SC_SUBS_GAMBLE_SELECT_START msg)
		{
			izn();

			m_PlayerInfoScp.iwm(msg.GambleAmount);

			iyy(Game17New.jj.enGameState_In_GAMBLE);
			ize();

			if (m_GambleScp != null)
			{

				long _tmpCardNum = og.isp(msg.GambleAmount / ixm());
				m_GambleScp.iui(_tmpCardNum);
				m_GambleScp.iuk(_tmpCardNum * 2);
				m_GambleScp.ium(_tmpCardNum * 4);

				m_GambleScp.iuc(msg.cardHistory);
			}


			_lGambleAmount = msg.GambleAmount;


		}

		private void bgtx(Dragons5Proto.SC_SUBS_GAME_SMALLGAME_SELECT_DRAGON msg)
		{
			izn();
			iyy(Game17New.jj.enGameState_In_Select_Dragons);
			if (m_SelectDragonPage != null)
			{
				m_SelectDragonPage.iry(msg.SelectWildName, iyu);
			}
			m_GameTextScp.jex(msg.PayLineNum);
			m_GameTextScp.jfh(msg.rmaindSelectDragonTimes);
			m_GameTextScp.jfk(msg.iBet / 10.0f, _iLineCount);
			izp(msg.GrandScore, msg.MajorScore, msg.MinorScore, msg.MiniScore, false);

			m_GameTextScp.jfg(msg.curFreeTimes, msg.curTotalFreeTimes);

			m_GameTextScp.jfa(og.isp(_lFreeGameTotalWin / ixm()));

			ixf(msg.SelectWildName);

			_iFreeGameAllowTimes = msg.rmaindSelectDragonTimes;
			_bOpenGamble = msg.bOpenGamble;
		}
	}
}
