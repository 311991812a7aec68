/*
 * Runs a twelve-position card-flip jackpot panel in which each position has a button, a face
 * image, a looping light animation and a selection particle effect, all held in parallel arrays
 * indexed by position. A button click only asks UIGame17Root's validator whether the next turn is
 * allowed; cards are flipped only by the open methods, which set the face sprite, push Animator
 * bools and record the revealed value in _positionWithOpen. When a newly opened value matches
 * another open position, both positions get a particle highlight, either at once or after a
 * coroutine that waits so the turn animation plays first. The reset and clear methods stop those
 * coroutines and effects before rebuilding state. The win panel stays hidden until ReadyToWin or
 * ShowWinRoot shows it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Evrolia
{
	internal sealed class UIGame17Jackpot : MonoBehaviour
	{
		[SerializeField]
		private UIWhirlScp m_whirlScp;
		/// <summary>
		/// Face sprites indexed by revealed value ("dragon"), not by position; every value passed
		/// to the open methods must be a valid index here.
		/// </summary>
		[SerializeField]
		private Sprite[] m_JackpotSpts;
		/// <summary>
		/// m_JackpotImgs, m_JackpotBtn, m_SelectPS and m_LightAni are parallel by position, so a
		/// position index is used on all four arrays without separate bounds checks.
		/// </summary>
		[SerializeField]
		private Image[] m_JackpotImgs;
		[SerializeField]
		private Button[] m_JackpotBtn;
		[SerializeField]
		private ParticleSystem[] m_SelectPS;
		[SerializeField]
		private UISpriteAnimation[] m_LightAni;
		[Header ("win")]
		[SerializeField]
		private Image m_WinTitleTextImg;
		[SerializeField]
		private Image m_WinLeftIconImg;
		[SerializeField]
		private RectTransform m_WinValueBkgImgTF;
		[SerializeField]
		private Text m_WinValueText;
		[SerializeField]
		private GameObject m_WinRoot;
		/// <summary>
		/// Win title sprites indexed by the same value as m_JackpotSpts; out-of-range values are
		/// ignored when the win title is set.
		/// </summary>
		[SerializeField]
		private Sprite[] m_WinTitleTextSpt;
		/// <summary>
		/// Revealed value per position, where 0 means still face down; the click handler, light and
		/// Animator syncing and the match search all read it that way.
		/// </summary>
		private int[] _positionWithOpen = new int[12];
		/// <summary>
		/// Value expected to win; -1 means none. Because an open method throws on a -1 sprite index
		/// before it stores anything, no position ever holds -1, so with -1 the will-win selection
		/// flags nothing.
		/// </summary>
		private int _iWillWinDragon = -1;
		/// <summary>
		/// Positions whose particle should turn on when ShowSelect runs, usually after the
		/// WaitAndShowSelect delay.
		/// </summary>
		private bool[] _positionWithSelectShow = new bool[12];
		private int[] _curJackpotValue;
		/// <summary>
		/// Count of turned cards, kept between 0 and 12 by the clamps; a click passes this count
		/// plus one to the turn validator.
		/// </summary>
		private int _iCurHaveBeenTurnedCard = 0;
		private Coroutine _curShowWinCor;
		private Coroutine _curShowSelectCor;
		/// <summary>
		/// While true, card clicks are ignored; set when a winning value is announced and cleared
		/// by the normal open paths and the resets.
		/// </summary>
		private bool _bCurIsWinAndCanNotClick;
		/// <summary>
		/// Seconds WaitAndShowSelect waits before it lights the matched particles.
		/// </summary>
		private float _WAITE_CARD_TURN_TIME_ = 1f;
		private string _TURN_ANIMATION_NAME_ = "DragonsTurnCard";
		internal void MyStart()
		{
			if (this.m_JackpotBtn != null)
			{
				// Registers one listener per button. Calling this method or InitJackpotButtons a
				// second time adds another listener, so each click would run the handler once per
				// registration.
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					// The lambda captures this per-iteration copy; capturing i directly would make
					// every button report the final loop value.
					int index = i;
					this.m_JackpotBtn[i].onClick.AddListener(delegate
					{
						this.OneOfJackpotCardHaveBeenClicked(index);
					});
				}
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			this._iCurHaveBeenTurnedCard = 0;
		}
		/// <summary>
		/// Same wiring as MyStart: click listeners, hidden win panel, turn count reset.
		/// </summary>
		internal void InitJackpotButtons()
		{
			if (this.m_JackpotBtn != null)
			{
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					int index = i;
					this.m_JackpotBtn[i].onClick.AddListener(delegate
					{
						this.OneOfJackpotCardHaveBeenClicked(index);
					});
				}
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			this._iCurHaveBeenTurnedCard = 0;
		}
		private void OnDestroy()
		{
			if (this.m_JackpotBtn != null)
			{
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					int index = i;
					// RemoveAllListeners also drops any listeners that other code added to these
					// buttons.
					this.m_JackpotBtn[i].onClick.RemoveAllListeners();
				}
			}
		}
		private void Update()
		{
		}
		private void OnEnable()
		{
		}
		private void OneOfJackpotCardHaveBeenClicked (int index)
		{
			// Ignores clicks while a win is showing and on positions that already hold a non-zero
			// value.
			if (this.m_JackpotImgs == null || index < 0 || index >= this.m_JackpotImgs.Length || this._bCurIsWinAndCanNotClick || this._positionWithOpen [index] != 0)
			{
				return;
			}
			// A valid turn only advances the counter and hides every light. The card itself is not
			// flipped here, so the open methods are still needed to reveal it.
			if (UIGame17Root.idm().IsValidTurn(this._iCurHaveBeenTurnedCard + 1, index))
			{
				this._iCurHaveBeenTurnedCard++;
				this._iCurHaveBeenTurnedCard = Mathf.Clamp(this._iCurHaveBeenTurnedCard, 0, 12);
				for (int i = 0; i < this.m_LightAni.Length; i++)
				{
					this.BackLightAnimationPlayer(i);
				}
			}
		}
		/// <summary>
		/// Restores every card to its face-down Animator state with its light on, and preloads each
		/// face sprite from finalvalue. For example, finalvalue[3] = 2 puts m_JackpotSpts[2] on
		/// image 3, which stays hidden behind the face-down animation.
		/// </summary>
		internal void ToJackpotReveal(int[] finalvalue)
		{
			if (this.m_JackpotImgs == null || this.m_JackpotSpts == null)
			{
				return;
			}
			if (finalvalue == null)
			{
				return;
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			// Effects must stop before the lights are switched back on in the loop below;
			// otherwise BackLightAnimationPlayer would hide them again.
			this.StopTheAnimationAndSomeAboutWin();
			this._positionWithSelectShow = new bool[12];
			this._bCurIsWinAndCanNotClick = false;
			this._positionWithOpen = new int[12];
			if (this.m_JackpotBtn != null)
			{
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("BackDefalut", true);
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("StartTurn", false);
					this.ChangeLightState(i);
				}
			}
			this._curJackpotValue = finalvalue;
			for (int i = 0; i < this.m_JackpotImgs.Length; i++)
			{
				// Positions beyond the end of finalvalue keep their previous sprite.
				if (i < finalvalue.Length)
				{
					this.m_JackpotImgs[i].sprite = this.m_JackpotSpts[finalvalue[i]];
				}
			}
			this._iCurHaveBeenTurnedCard = 0;
		}
		/// <summary>
		/// Same reset-and-preload path as ToJackpotReveal, driven by forshowvalue.
		/// </summary>
		internal void ToLB_MainFaceOfMachine(int[] forshowvalue)
		{
			if (this.m_JackpotImgs == null || this.m_JackpotSpts == null)
			{
				return;
			}
			if (forshowvalue == null)
			{
				return;
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			this.StopTheAnimationAndSomeAboutWin();
			this._positionWithSelectShow = new bool[12];
			this._bCurIsWinAndCanNotClick = false;
			this._positionWithOpen = new int[12];
			if (this.m_JackpotBtn != null)
			{
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("BackDefalut", true);
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("StartTurn", false);
					this.ChangeLightState(i);
				}
			}
			this._curJackpotValue = forshowvalue;
			for (int i = 0; i < this.m_JackpotImgs.Length; i++)
			{
				if (i < forshowvalue.Length)
				{
					this.m_JackpotImgs[i].sprite = this.m_JackpotSpts[forshowvalue[i]];
				}
			}
			this._iCurHaveBeenTurnedCard = 0;
		}
		/// <summary>
		/// Clears the logical state and stops effects but leaves the button Animators and win panel
		/// as they are; use ClearAllState for those.
		/// </summary>
		internal void ResetAllState()
		{
			this.StopTheAnimationAndSomeAboutWin();
			this._positionWithSelectShow = new bool[12];
			this._bCurIsWinAndCanNotClick = false;
			this._positionWithOpen = new int[12];
			this._curJackpotValue = null;
			this._iCurHaveBeenTurnedCard = 0;
			this._iWillWinDragon = -1;
			// The handles are nulled after StopTheAnimationAndSomeAboutWin has stopped the
			// coroutines, so later stop calls do not reuse them.
			this._curShowWinCor = null;
			this._curShowSelectCor = null;
		}
		/// <summary>
		/// Same as ResetAllState.
		/// </summary>
		internal void ResetJackpot()
		{
			this.StopTheAnimationAndSomeAboutWin();
			this._positionWithSelectShow = new bool[12];
			this._bCurIsWinAndCanNotClick = false;
			this._positionWithOpen = new int[12];
			this._curJackpotValue = null;
			this._iCurHaveBeenTurnedCard = 0;
			this._iWillWinDragon = -1;
			this._curShowWinCor = null;
			this._curShowSelectCor = null;
		}
		/// <summary>
		/// Locks clicks and prepares the win panel graphics for the given value without showing the
		/// panel. A negative value changes nothing, and indexes past either sprite array leave that
		/// image as it was.
		/// </summary>
		internal void ExperienceToDragon(int dragon)
		{
			if (dragon < 0)
			{
				return;
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			this._bCurIsWinAndCanNotClick = true;
			if (this.m_WinTitleTextImg != null && this.m_WinTitleTextSpt != null && dragon < this.m_WinTitleTextSpt.Length)
			{
				this.m_WinTitleTextImg.sprite = this.m_WinTitleTextSpt[dragon];
			}
			if (this.m_WinLeftIconImg != null && this.m_JackpotSpts != null && dragon < this.m_JackpotSpts.Length)
			{
				this.m_WinLeftIconImg.sprite = this.m_JackpotSpts[dragon];
			}
			this._iWillWinDragon = dragon;
		}
		/// <summary>
		/// Same as ExperienceToDragon.
		/// </summary>
		internal void SetWillWinDragon(int dragon)
		{
			if (dragon < 0)
			{
				return;
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			this._bCurIsWinAndCanNotClick = true;
			if (this.m_WinTitleTextImg != null && this.m_WinTitleTextSpt != null && dragon < this.m_WinTitleTextSpt.Length)
			{
				this.m_WinTitleTextImg.sprite = this.m_WinTitleTextSpt[dragon];
			}
			if (this.m_WinLeftIconImg != null && this.m_JackpotSpts != null && dragon < this.m_JackpotSpts.Length)
			{
				this.m_WinLeftIconImg.sprite = this.m_JackpotSpts[dragon];
			}
			this._iWillWinDragon = dragon;
		}
		/// <summary>
		/// Flips one card without sound. If the stored value changes, it sets the turn count from
		/// preposition (-1 means add one, clamped to 0–12) and immediately plays the particles on
		/// this card and on every other card holding the same value. For example, with value 3
		/// already at position 5, opening position 2 with 3 lights both 2 and 5.
		/// </summary>
		internal void OpenAppointedCard(int index, int preposition, int dragon)
		{
			if (this.m_JackpotImgs == null || this.m_JackpotBtn == null)
			{
				return;
			}
			if (index < 0 || index >= this.m_JackpotBtn.Length)
			{
				return;
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			// Indexes m_JackpotSpts with dragon before anything is stored, so an invalid value
			// throws here and leaves _positionWithOpen unchanged.
			this.m_JackpotImgs[index].sprite = this.m_JackpotSpts[dragon];
			this.m_JackpotBtn[index].GetComponent<Animator>().SetBool("BackDefalut", false);
			this.m_JackpotBtn[index].GetComponent<Animator>().SetBool("StartTurn", true);
			this.BackLightAnimationPlayer(index);
			// Reopening a card with the value it already holds only replays the visuals; the
			// counter and matches are left alone.
			if (this._positionWithOpen[index] != dragon)
			{
				this._iCurHaveBeenTurnedCard = ((preposition == -1) ? (++this._iCurHaveBeenTurnedCard) : preposition);
				this._iCurHaveBeenTurnedCard = Mathf.Clamp(this._iCurHaveBeenTurnedCard, 0, 12);
				this._positionWithOpen[index] = dragon;
				for (int i = 0; i < this._positionWithOpen.Length && this.m_SelectPS != null; i++)
				{
					if (i != index && this._positionWithOpen[i] == dragon)
					{
						if (!this.m_SelectPS[i].gameObject.activeSelf)
						{
							this.m_SelectPS[i].gameObject.SetActive(true);
							this.m_SelectPS[i].Play();
						}
						if (!this.m_SelectPS[index].gameObject.activeSelf)
						{
							this.m_SelectPS[index].gameObject.SetActive(true);
							this.m_SelectPS[index].Play();
						}
					}
				}
			}
		}
		/// <summary>
		/// Player-facing flip: it unlocks clicks, plays the turn sound and shows any matches
		/// already flagged right away. Matches with this card are only flagged and then lit by
		/// WaitAndShowSelect after _WAITE_CARD_TURN_TIME_, so the flip animation finishes first.
		/// </summary>
		internal void NormalOpenCard(int index, int preposition, int dragon)
		{
			if (this.m_JackpotImgs == null || this.m_JackpotBtn == null)
			{
				return;
			}
			if (index < 0 || index >= this.m_JackpotBtn.Length)
			{
				return;
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			this._bCurIsWinAndCanNotClick = false;
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_GAMBLE_TURN));
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_GAMBLE_TURN));
			// Runs before the new card's flags are set, so only earlier matches appear at once.
			this.ShowSelectParticle();
			this.m_JackpotImgs[index].sprite = this.m_JackpotSpts[dragon];
			this.m_JackpotBtn[index].GetComponent<Animator>().SetBool("BackDefalut", false);
			this.m_JackpotBtn[index].GetComponent<Animator>().SetBool("StartTurn", true);
			if (this._positionWithOpen[index] != dragon)
			{
				this._positionWithOpen[index] = dragon;
				// When m_SelectPS is null this loop does not run, so no matches are flagged and
				// the lights are not refreshed, but the delayed coroutine below still starts.
				for (int i = 0; i < this._positionWithOpen.Length && this.m_SelectPS != null; i++)
				{
					if (i != index && this._positionWithOpen[i] == dragon)
					{
						this._positionWithSelectShow[index] = true;
						this._positionWithSelectShow[i] = true;
					}
					// Open positions lose their light and face-down positions get it back, so
					// after the loop the lights match _positionWithOpen.
					if (this._positionWithOpen[i] != 0)
					{
						this.BackLightAnimationPlayer(i);
					}
					else
					{
						this.ChangeLightState(i);
					}
				}
				this._curShowSelectCor = base.StartCoroutine(this.WaitAndShowSelect());
			}
		}
		/// <summary>
		/// Same as NormalOpenCard.
		/// </summary>
		internal void PlayerOpenCard(int index, int preposition, int dragon)
		{
			if (this.m_JackpotImgs == null || this.m_JackpotBtn == null)
			{
				return;
			}
			if (index < 0 || index >= this.m_JackpotBtn.Length)
			{
				return;
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			this._bCurIsWinAndCanNotClick = false;
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_GAMBLE_TURN));
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetAudioPath(eAudioName.FIVEDRAGON_GAMBLE_TURN));
			this.ShowSelectParticle();
			this.m_JackpotImgs[index].sprite = this.m_JackpotSpts[dragon];
			this.m_JackpotBtn[index].GetComponent<Animator>().SetBool("BackDefalut", false);
			this.m_JackpotBtn[index].GetComponent<Animator>().SetBool("StartTurn", true);
			if (this._positionWithOpen[index] != dragon)
			{
				this._positionWithOpen[index] = dragon;
				for (int i = 0; i < this._positionWithOpen.Length && this.m_SelectPS != null; i++)
				{
					if (i != index && this._positionWithOpen[i] == dragon)
					{
						this._positionWithSelectShow[index] = true;
						this._positionWithSelectShow[i] = true;
					}
					if (this._positionWithOpen[i] != 0)
					{
						this.BackLightAnimationPlayer(i);
					}
					else
					{
						this.ChangeLightState(i);
					}
				}
				this._curShowSelectCor = base.StartCoroutine(this.WaitAndShowSelect());
			}
		}
		/// <summary>
		/// Same as OpenAppointedCard: a silent flip whose matching particles appear at once.
		/// </summary>
		internal void ManagePSShowByTurnedCard(int index, int preposition, int dragon)
		{
			if (this.m_JackpotImgs == null || this.m_JackpotBtn == null)
			{
				return;
			}
			if (index < 0 || index >= this.m_JackpotBtn.Length)
			{
				return;
			}
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			this.m_JackpotImgs[index].sprite = this.m_JackpotSpts[dragon];
			this.m_JackpotBtn[index].GetComponent<Animator>().SetBool("BackDefalut", false);
			this.m_JackpotBtn[index].GetComponent<Animator>().SetBool("StartTurn", true);
			this.BackLightAnimationPlayer(index);
			if (this._positionWithOpen[index] != dragon)
			{
				this._iCurHaveBeenTurnedCard = ((preposition == -1) ? (++this._iCurHaveBeenTurnedCard) : preposition);
				this._iCurHaveBeenTurnedCard = Mathf.Clamp(this._iCurHaveBeenTurnedCard, 0, 12);
				this._positionWithOpen[index] = dragon;
				for (int i = 0; i < this._positionWithOpen.Length && this.m_SelectPS != null; i++)
				{
					if (i != index && this._positionWithOpen[i] == dragon)
					{
						if (!this.m_SelectPS[i].gameObject.activeSelf)
						{
							this.m_SelectPS[i].gameObject.SetActive(true);
							this.m_SelectPS[i].Play();
						}
						if (!this.m_SelectPS[index].gameObject.activeSelf)
						{
							this.m_SelectPS[index].gameObject.SetActive(true);
							this.m_SelectPS[index].Play();
						}
					}
				}
			}
		}
		/// <summary>
		/// Same teardown as StopTheAnimationAndSomeAboutWin: coroutines stopped, all lights hidden,
		/// all particles deactivated.
		/// </summary>
		internal void RevealWillWinCard()
		{
			if ((this._curShowWinCor != null))
			{
				base.StopCoroutine(this._curShowWinCor);
				this._curShowWinCor = null;
			}
			if (this._curShowSelectCor != null)
			{
				base.StopCoroutine(this._curShowSelectCor);
			}
			for (int i = 0; i < this.m_LightAni.Length; i++)
			{
				this.BackLightAnimationPlayer(i);
			}
			this.ResetParticleState();
		}
		/// <summary>
		/// Rebuilds the selection flags from scratch so that exactly the positions holding
		/// _iWillWinDragon light up after the delay.
		/// </summary>
		internal void PerpareForBattle()
		{
			this.StopTheAnimationAndSomeAboutWin();
			this._positionWithSelectShow = new bool[12];
			for (int i = 0; this._positionWithOpen != null && i < this._positionWithOpen.Length; i++)
			{
				if (this._positionWithOpen[i] == this._iWillWinDragon)
				{
					this._positionWithSelectShow[i] = true;
				}
			}
			this._curShowSelectCor = base.StartCoroutine(this.WaitAndShowSelect());
		}
		/// <summary>
		/// Same as PerpareForBattle.
		/// </summary>
		internal void ShowWillWinSelect()
		{
			this.StopTheAnimationAndSomeAboutWin();
			this._positionWithSelectShow = new bool[12];
			for (int i = 0; this._positionWithOpen != null && i < this._positionWithOpen.Length; i++)
			{
				if (this._positionWithOpen[i] == this._iWillWinDragon)
				{
					this._positionWithSelectShow[i] = true;
				}
			}
			this._curShowSelectCor = base.StartCoroutine(this.WaitAndShowSelect());
		}
		/// <summary>
		/// Returns every button to face down with its light on and hides the win panel, but keeps
		/// _positionWithOpen, so ChangeLightState() would later flip the Animators back to match
		/// the stored values.
		/// </summary>
		internal void ClearAllState()
		{
			this.StopTheAnimationAndSomeAboutWin();
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			if (this.m_JackpotBtn != null)
			{
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("BackDefalut", true);
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("StartTurn", false);
					this.ChangeLightState(i);
				}
			}
		}
		/// <summary>
		/// Same as ClearAllState.
		/// </summary>
		internal void ClearCardState()
		{
			this.StopTheAnimationAndSomeAboutWin();
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(false);
			}
			if (this.m_JackpotBtn != null)
			{
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("BackDefalut", true);
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("StartTurn", false);
					this.ChangeLightState(i);
				}
			}
		}
		/// <summary>
		/// Shared teardown used by most resets. It stops the win and select coroutines, hides every
		/// light, and deactivates every particle, which must happen before new effects are started.
		/// </summary>
		internal void StopTheAnimationAndSomeAboutWin()
		{
			if (this._curShowWinCor != null)
			{
				base.StopCoroutine(this._curShowWinCor);
				this._curShowWinCor = null;
			}
			if (this._curShowSelectCor != null)
			{
				// Unlike the win handle, the select handle is not nulled here; callers that need
				// it cleared set it to null afterwards.
				base.StopCoroutine(this._curShowSelectCor);
			}
			// Iterates m_LightAni without a null check, so that array must be assigned.
			for (int i = 0; i < this.m_LightAni.Length; i++)
			{
				this.BackLightAnimationPlayer(i);
			}
			this.ResetParticleState();
		}
		internal void ReadyToWin()
		{
			if ((this.m_WinRoot != null))
			{
				this.m_WinRoot.SetActive(true);
			}
		}
		internal void ShowWinRoot()
		{
			if (this.m_WinRoot != null)
			{
				this.m_WinRoot.SetActive(true);
			}
		}
		/// <summary>
		/// Stops and hides one position's light.
		/// </summary>
		private void BackLightAnimationPlayer(int index)
		{
			this.m_LightAni[index].Stop();
			if (this.m_LightAni[index].gameObject.activeSelf)
			{
				this.m_LightAni[index].gameObject.SetActive(false);
			}
			if (index == 0)
			{
				Debug.Log ("---stop light " + index + this.gameObject.name);
			}
		}
		/// <summary>
		/// Cancels any pending delayed selection, then shows the currently flagged particles at
		/// once so they are not shown twice.
		/// </summary>
		private void ShowSelectParticle()
		{
			if (this._curShowSelectCor != null)
			{
				base.StopCoroutine(this._curShowSelectCor);
			}
			this.ShowSelect();
		}
		private void ResetParticleState()
		{
			if (this.m_SelectPS != null)
			{
				for (int i = 0; i < this.m_SelectPS.Length; i++)
				{
					this.m_SelectPS[i].gameObject.SetActive(false);
				}
			}
		}
		/// <summary>
		/// Sets each button's Animator from _positionWithOpen: a 0 value gives face down
		/// (BackDefalut true, StartTurn false), and any other value gives the turned state. Assumes
		/// no more than 12 buttons.
		/// </summary>
		internal void ChangeLightState()
		{
			if (this.m_JackpotBtn != null)
			{
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("BackDefalut", (this._positionWithOpen[i] == 0));
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("StartTurn", ! (this._positionWithOpen[i] == 0));
				}
			}
		}
		/// <summary>
		/// Only activates a particle when it is inactive, so repeated calls do not restart
		/// playback; every flagged index needs an entry in m_SelectPS.
		/// </summary>
		private void ShowSelect()
		{
			if (this._positionWithSelectShow != null)
			{
				for (int i = 0; i < this._positionWithSelectShow.Length; i++)
				{
					if (this._positionWithSelectShow[i] && !this.m_SelectPS[i].gameObject.activeSelf)
					{
						this.m_SelectPS[i].gameObject.SetActive(true);
						this.m_SelectPS[i].Play();
					}
				}
			}
		}
		private IEnumerator WaitAndShowSelect()
		{
			yield return new WaitForSeconds(this._WAITE_CARD_TURN_TIME_);
			this.ShowSelect();
		}
		/// <summary>
		/// Turns one position's light back on, set to loop; this reverses BackLightAnimationPlayer.
		/// </summary>
		private void ChangeLightState(int index)
		{
			this.m_LightAni[index].SetLoop(true);
			if (!this.m_LightAni[index].gameObject.activeSelf)
			{
				this.m_LightAni[index].gameObject.SetActive(true);
			}
			if (index == 0)
			{
				Debug.Log("---play light " + index + this.gameObject.name);
			}
		}
		/// <summary>
		/// Same Animator sync as ChangeLightState().
		/// </summary>
		internal void ActiveLightState()
		{
			if (this.m_JackpotBtn != null)
			{
				for (int i = 0; i < this.m_JackpotBtn.Length; i++)
				{
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("BackDefalut", (this._positionWithOpen[i] == 0));
					this.m_JackpotBtn[i].GetComponent<Animator>().SetBool("StartTurn", ! (this._positionWithOpen[i] == 0));
				}
			}
		}
	}
}
