using System;
using DG.Tweening;
using DominoProto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PointGame
{
	public class UIPointPlayer : MonoBehaviour
	{
		private int mChairID = -1;

		private string mID = string.Empty;

		private string mName = string.Empty;

		[SerializeField]
		private UIPointPlayerPoker mUIGame4PlayerPokerGame;

		[SerializeField]
		private UIPointPlayerPoker mUIGame4PlayerPokerWatch;

		[SerializeField]
		private GameObject mPokerRootObj;

		[SerializeField]
		private GameObject mInviteRootObj;

		[SerializeField]
		private GameObject mSitdownRootObj;

		[SerializeField]
		private Button mInviteButton;

		[SerializeField]
		private Button mSitdownButton;

		[SerializeField]
		private UIPointTalk mTalk;

		[SerializeField]
		private UIPointPlayerChip mPlayerStartUpChip;

		[SerializeField]
		private vp mMode;

		private string mRoomID;

		private int mCurRoomCount = -1;

		private int mCurPosition = -1;

		private long mTurnAllChip;

		private int mBetState;

		[SerializeField]
		private bool mIsPlaying;

		private Coroutine mPlayerMoveCor;

		private float PLAYER_MOVE_TIME = 0.5f;

		[SerializeField]
		private bool isPlayerFold;

		[SerializeField]
		private Transform playerFivePosition;

		[SerializeField]
		private Transform playerSevenPosition;

		private void ClearInfo()
		{
			mID = string.Empty;
			mName = string.Empty;
			mTurnAllChip = 0L;
			mIsPlaying = false;
		}

		public void UpdatePosition(int position = -1, int roomCount = -1)
		{
			mCurRoomCount = ((roomCount == -1) ? RootForPointGame.oll().olj() : roomCount);
			mCurPosition = position;
			switch (mCurRoomCount)
			{
			case 5:
				if (playerFivePosition == null)
				{
					base.gameObject.SetActive(false);
				}
				else
				{
					base.transform.position = ((position == -1) ? playerFivePosition.position : RootForPointGame.oll().olp(position).transform.position);
				}
				break;
			case 7:
				if (playerSevenPosition == null)
				{
					base.gameObject.SetActive(false);
				}
				else
				{
					base.transform.position = ((position == -1) ? playerSevenPosition.position : RootForPointGame.oll().olq(position).transform.position);
				}
				break;
			default:
				Debug.LogError("error player postion count :" + mCurRoomCount);
				break;
			}
			if (position != -1)
			{
				return;
			}
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.oii(mCurRoomCount, mIsPlaying);
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oii(mCurRoomCount, mIsPlaying);
			}
		}

		public void PreparePositions()
		{
		}

		public void KillMoveTweens()
		{
			DOTween.Kill("Move1");
			DOTween.Kill("Move2");
			DOTween.Kill("Move3");
			DOTween.Kill("Move4");
			DOTween.Kill("Move5");
			DOTween.Kill("Move6");
			DOTween.Kill("Move0");
		}

		public void OnPlayerLeave(long turnChip)
		{
			mIsPlaying = false;
			if (mPokerRootObj != null)
			{
				mPokerRootObj.gameObject.SetActive(false);
			}
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch)
			{
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					ShowSitdown();
				}
			}
			ClearPokerState();
			ClearInfo();
			Debug.LogError("iTurnJetton:" + turnChip);
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oim();
			}
			if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
			{
				mUIGame4PlayerPokerGame.oim();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
		}

		public void ShowSitdown()
		{
			if (!(mSitdownRootObj != null))
			{
				return;
			}
			mSitdownRootObj.gameObject.SetActive(true);
			if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < RootForPointGame.oll().omh() * 2)
			{
				mSitdownButton.enabled = true;
			}
			else
			{
				mSitdownButton.enabled = true;
			}
		}

		public void ResetActions()
		{
		}

		public void ResetPokers()
		{
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.oil();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oil();
			}
		}

		public void ResetPlayer()
		{
			ResetActions();
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.oim();
			}
			if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oim();
			}
			if (mPlayerMoveCor != null)
			{
				StopCoroutine(mPlayerMoveCor);
			}
			ClearPokerState();
		}

		public void SetMode(vp mode, bool active)
		{
			ClearInfo();
			mMode = mode;
			base.gameObject.SetActive(active);
		}

		private void OnDestroy()
		{
			mUIGame4PlayerPokerGame = null;
			mUIGame4PlayerPokerWatch = null;
			mPokerRootObj = null;
			mInviteRootObj = null;
			mSitdownRootObj = null;
			mInviteButton = null;
			mSitdownButton = null;
			mPlayerMoveCor = null;
		}

		private void OnDisable()
		{
			if (mInviteButton != null)
			{
				mInviteButton.onClick.RemoveListener(OnInviteClick);
			}
			if (mSitdownButton != null)
			{
				mSitdownButton.onClick.RemoveListener(OnSitdownClick);
			}
		}

		private void OnEnable()
		{
			if (mInviteButton != null)
			{
				mInviteButton.onClick.AddListener(OnInviteClick);
			}
			if (mSitdownButton != null)
			{
				mSitdownButton.onClick.AddListener(OnSitdownClick);
			}
		}

		private void Start()
		{
		}

		public long GetTurnChip()
		{
			return mTurnAllChip;
		}

		public int GetBetState()
		{
			return mBetState;
		}

		public void SetBetState(int betState)
		{
			mBetState = betState;
		}

		public void ResetBetState()
		{
			mBetState = 0;
		}

		public void ResetTurnChip()
		{
			mTurnAllChip = 0L;
		}

		public void SetTurnChip(long chip)
		{
			Debug.LogError("SetTurnChip：" + chip);
			mTurnAllChip = chip;
		}

		public void RefreshPokerEffect()
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ojx();
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ojx();
			}
		}

		public UIPointSendCardAnimation GetSendCardAnimation()
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.ojn();
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				return mUIGame4PlayerPokerWatch.ojn();
			}
			return null;
		}

		public bool IsBusy()
		{
			return false;
		}

		public long GetCoin()
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.oiz();
				}
			}
			else if (mMode == vp.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.oiz();
				}
			}
			return 0L;
		}

		public bool IsInGame()
		{
			bool result = false;
			if (base.gameObject.activeSelf && mIsPlaying)
			{
				result = true;
			}
			return result;
		}

		public bool IsPlaying()
		{
			return mIsPlaying;
		}

		public void SetPlaying(bool playing)
		{
			mIsPlaying = playing;
		}

		public void MoveChipsTo(UIPointPlayerChip.a target, bool animate = false)
		{
		}

		public void SendCardStart()
		{
			UIPointSendCardAnimation uIPointSendCardAnimation = GetSendCardAnimation();
			if (uIPointSendCardAnimation != null)
			{
				uIPointSendCardAnimation.odc();
			}
		}

		public void SendCardEnd()
		{
			UIPointSendCardAnimation uIPointSendCardAnimation = GetSendCardAnimation();
			if (uIPointSendCardAnimation != null)
			{
				uIPointSendCardAnimation.odd();
			}
		}

		public void CollectChips(UIPointPlayerChip.a target)
		{
			if (mTurnAllChip != 0)
			{
				MoveChipsTo(target, true);
			}
		}

		public string GetName()
		{
			return mName;
		}

		public void Refresh()
		{
		}

		public string GetID()
		{
			return mID;
		}

		public Transform GetPokerAnchor()
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.ojv();
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				return mUIGame4PlayerPokerWatch.ojv();
			}
			return null;
		}

		public void ShowPotResult(PotCmpRes result)
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ojt(result);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ojt(result);
			}
		}

		public void ShowCompare(CmpPlayer player, int[] cards)
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ojy(player, cards);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ojy(player, cards);
			}
		}

		public void ClearPokerState()
		{
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.oju();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oju();
			}
		}

		public void ShowSettlement(long first, long second, long third)
		{
		}

		public void ShowTalk(bool isText, string content, Sprite[] sprites)
		{
			mTalk.oks(isText, content, sprites);
		}

		public bool IsPlayerFold
		{
			get
			{
				return isPlayerFold;
			}
			set
			{
				isPlayerFold = value;
			}
		}

		public void ShowMessage(string message, float duration = -1f)
		{
			if (!(mUIGame4PlayerPokerGame == mUIGame4PlayerPokerWatch) && mMode == vp.enPlayerMode_Game)
			{
				mUIGame4PlayerPokerGame.ojb(message, duration);
			}
		}

		public int ChairID
		{
			get
			{
				return mChairID;
			}
		}

		public void UpdateSelfPoker()
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf && IsSelf)
			{
				mUIGame4PlayerPokerGame.oiu();
			}
		}

		public bool IsSelf
		{
			get
			{
				return mMode == vp.enPlayerMode_Game && base.gameObject.name == "PlayerInfo_0 (0)";
			}
		}

		public bool HasWatchView()
		{
			if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame)
			{
				return true;
			}
			return false;
		}

		public void RefreshPoker()
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ojo();
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ojo();
			}
		}

		public void AddBet(ja betState, long chip, bool animate = false)
		{
			mTurnAllChip += chip;
			mBetState = (int)betState;
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ojq(betState, mTurnAllChip, animate);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ojq(betState, mTurnAllChip, animate);
			}
		}

		public Tween MoveChips(bool show, Transform target, bool instant = false)
		{
			if (show)
			{
				if (mMode == vp.enPlayerMode_Game)
				{
					if (mUIGame4PlayerPokerGame != null)
					{
						return mUIGame4PlayerPokerGame.ojw(true, target, instant);
					}
				}
				else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.ojw(true, target, instant);
				}
			}
			else
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ojw(false, null, false);
				}
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.ojw(false, null, false);
				}
			}
			return null;
		}

		public void SetMember(ClientProto.RoomMember member, int chairID, string roomID)
		{
			mChairID = chairID;
			mRoomID = roomID;
			ResetPlayer();
			if (member != null)
			{
				mID = member.id;
				mName = member.name;
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(true);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				if (mMode == vp.enPlayerMode_Game)
				{
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
					}
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.gameObject.SetActive(true);
						mUIGame4PlayerPokerGame.oiq(member);
						IsPlayerFold = false;
					}
				}
				else if (mMode == vp.enPlayerMode_Watch)
				{
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.gameObject.SetActive(false);
					}
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
						mUIGame4PlayerPokerWatch.oiq(member);
					}
				}
				return;
			}
			if (mPokerRootObj != null)
			{
				mPokerRootObj.gameObject.SetActive(false);
			}
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.gameObject.SetActive(false);
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch)
			{
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					ShowSitdown();
				}
			}
		}

		public void SetHistoryMember(hisMemberInfo member, bool showCards, bool showResult = true)
		{
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.gameObject.SetActive(true);
			}
			if (member.bIsSet)
			{
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(true);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				mUIGame4PlayerPokerGame.oip(member, showCards, showResult);
			}
			else
			{
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(false);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				mUIGame4PlayerPokerGame.oio();
			}
		}

		public void UpdateCoin(long coin)
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.oik(coin, true);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oik(coin, true);
			}
		}

		public void SetCoin(long coin, bool animate = false)
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.oin(coin, mIsPlaying, animate);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oin(coin, mIsPlaying, animate);
			}
		}

		public void SetPokerFlag(bool flag)
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.oiy(flag);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oiy(flag);
			}
		}

		public void SetCardInfo(int first, int second)
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ojm(first, second);
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ojm(first, second);
			}
		}

		internal void UpdateCards(int count)
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerGame.okc(IsSelf, count);
			}
			else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerWatch.okc(false, count);
			}
		}

		public void MarkFold()
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					IsPlayerFold = true;
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				IsPlayerFold = true;
			}
		}

		public void ShowFold()
		{
			if (mMode == vp.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.oiw(true);
					IsPlayerFold = true;
				}
			}
			else if (mMode == vp.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.oiw(true);
				IsPlayerFold = true;
			}
		}

		public void SwitchSitdown(bool showSitdown)
		{
			if (showSitdown)
			{
				if (mInviteRootObj != null && mInviteRootObj.gameObject.activeSelf)
				{
					mInviteRootObj.gameObject.SetActive(false);
					if (mSitdownRootObj != null)
					{
						ShowSitdown();
					}
				}
			}
			else if (mSitdownRootObj != null && mSitdownRootObj.gameObject.activeSelf)
			{
				mSitdownRootObj.gameObject.SetActive(false);
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
			}
		}

		private void OnSitdownClick()
		{
			ClientProto.SC_CMD_ROOM_ENTER_body sC_CMD_ROOM_ENTER_body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
			FixRoomTexasInfo fixRoomTexasInfo = JsonUtility.FromJson<FixRoomTexasInfo>(sC_CMD_ROOM_ENTER_body.roomInfo.fixRoomPrivate);
			if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < fixRoomTexasInfo.minGold)
			{
				LocManager instance = LMMonoSingleton<LocManager>.GetInstance();
				RootForPointGame.oll().ooj(instance.btv(l.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH));
				return;
			}
			Debug.Log("坐下:" + mChairID);
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
			long coin = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
			GameObject gameObject = UIManager.OpenPage(mn.bac(), false);
			if (gameObject != null)
			{
				UITakeCoinPage component = gameObject.GetComponent<UITakeCoinPage>();
				if (component != null)
				{
					component.cef(coin, fixRoomTexasInfo.minGold, fixRoomTexasInfo.maxGold, sC_CMD_ROOM_ENTER_body.gameid, mRoomID, 1L, mChairID, true, 0L);
				}
			}
			if (int.TryParse(base.gameObject.name.Split(' ')[1].Replace("(", string.Empty).Replace(")", string.Empty), out RootForPointGame.oll().mCurSitNum))
			{
				print("cur Click is " + RootForPointGame.oll().mCurSitNum);
			}
		}

		private void OnInviteClick()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
			Debug.Log("邀请好友");
		}
	}
}
