/*
 * Plays the showdown as a timed coroutine and reports each step through events, which listeners
 * use to do the drawing. The order is: cards shown, a wait of mPotTime, each pot followed by
 * another wait, then final chips and end. Play stops any running sequence first, so only one plays
 * at a time.
 */
using System;
using System.Collections;
using DominoProto;
using UnityEngine;

namespace PointGame
{
	/// <summary>
	/// 比牌阶段的流程：亮牌、逐个底池结算、奖池、最终筹码、结束
	/// </summary>
	public class UIPointResultControl : MonoBehaviour
	{
		public event Action<SC_SUBS_COMP_CARDS_RES> OnShowPlayerCard;

		public event Action<PotCmpRes, float, bool> OnShowPot;

		public event Action<JackpotRes> OnShowJackPotWin;

		public event Action<CmpPlayer[]> OnSetFinalJetton;

		public event Action OnEnd;

		[SerializeField]
		private float mPotTime = 1.5f;

		private Coroutine mPlayCor;

		public void Play(SC_SUBS_COMP_CARDS_RES result)
		{
			Stop();
			mPlayCor = StartCoroutine(PlayResult(result));
		}

		public void Stop()
		{
			if (mPlayCor != null)
			{
				StopCoroutine(mPlayCor);
				mPlayCor = null;
			}
		}

		private IEnumerator PlayResult(SC_SUBS_COMP_CARDS_RES result)
		{
			if (OnShowPlayerCard != null)
			{
				OnShowPlayerCard(result);
			}
			yield return new WaitForSeconds(mPotTime);
			// A null GameResult counts as no pots, so the final chips follow right after the first
			// wait.
			PotCmpRes[] pots = result.GameResult ?? new PotCmpRes[0];
			for (int i = 0; i < pots.Length; i++)
			{
				if (OnShowPot != null)
				{
					// The delay passed is always 0, and the flag is true only for the last pot.
					OnShowPot(pots[i], 0f, i == pots.Length - 1);
				}
				yield return new WaitForSeconds(mPotTime);
			}
			if (OnSetFinalJetton != null)
			{
				OnSetFinalJetton(result.AllPlayerCmpRes);
			}
			// Cleared before OnEnd, so a Stop or Play called from an OnEnd listener finds nothing
			// left to stop.
			mPlayCor = null;
			if (OnEnd != null)
			{
				OnEnd();
			}
		}
	}
}
