/*
 * Drives a circular countdown mask over a player's head. A start call back-dates a start time.
 * Each frame, Update turns elapsed real time into a fill fraction from 0 to 1, sends it to the
 * material's _Angle, recolours the mask and hides the object once time runs out. A one-time sound
 * plays when three seconds or less remain. StartCountdown and BeginCountdown set the same state,
 * and StopCountdown and HideCountdown both clear it.
 */
using DG.Tweening;
using UnityEngine;

namespace PointGame
{
    public class Point3DPlayerHeadMask : MonoBehaviour
    {
        [SerializeField] private Material m_HeadMaskMaterial;
        /// <summary>
        /// Opaque colours made from 0–255 channel values divided by 255. RefreshMaskColor blends
        /// between them.
        /// </summary>
        private static Color redColor = new Color(229.0f / 255, 77.0f / 255, 77.0f / 255, 1);
        private static Color yellowColor = new Color(234.0f / 255, 222.0f / 255, 62.0f / 255, 1);
        private static Color blueColor = new Color(97.0f / 255, 236.0f / 255, 110.0f / 255, 1);

        /// <summary>
        /// Maps fill f to an angle of f*360 (f=0.4 gives 144) and to a colour band. Below 0.25 it
        /// is blueColor. From 0.25 to 0.5 it blends blue to yellow with t=(f−0.25)*4, so f=0.375 is
        /// halfway. From 0.5 to 0.625 it is plain yellow. From 0.625 to 0.75 it blends yellow to
        /// red with t=(f−0.625)*8. At 0.75 and above it is red.
        /// </summary>
        public void RefreshMaskColor()
        {
            if (m_HeadMaskMaterial != null)
            {
                m_HeadMaskMaterial.SetFloat("_Angle", _curFillAmount * 360);
            }
            if (_curFillAmount >= 0.75f)
            {
                m_HeadMaskMaterial.color = redColor;
            }
            else if (_curFillAmount >= 0.5f)
            {
                m_HeadMaskMaterial.color = yellowColor;
                m_HeadMaskMaterial.color = Color.Lerp(yellowColor, redColor, _curFillAmount < 0.625f ? 0 : (_curFillAmount - 0.625f) * 8);
            }
            else
            {
                m_HeadMaskMaterial.color = blueColor;
                m_HeadMaskMaterial.color = Color.Lerp(blueColor, yellowColor, _curFillAmount < 0.25f ? 0 : (_curFillAmount - 0.25f) * 4);
            }
        }

        private void Start()
        {

        }

        /// <summary>
        /// Elapsed fraction of the countdown: 0 at the start and 1 at timeout. It holds 1 until a
        /// countdown starts.
        /// </summary>
        private float _curFillAmount = 1.0f;
        private float mStartChangeTime;
        private float mTotalTime;
        private bool mIsStartFillAmount = false;
        /// <summary>
        /// Makes the low-time sound play at most once per countdown. StopCountdown sets it to true
        /// so the sound cannot play.
        /// </summary>
        private bool mIsPlayrLastThreeSound = false;
        Coroutine mNoticCor = null;
        /// <summary>
        /// Uses Time.realtimeSinceStartup, so the countdown keeps running when Time.timeScale is
        /// changed or set to zero.
        /// </summary>
        private void Update()
        {
            if (mIsStartFillAmount)
            {
                // The flag is cleared when time runs out, so later frames stop recomputing the
                // fill.
                if (Time.realtimeSinceStartup - mStartChangeTime > mTotalTime)
                {
                    mIsStartFillAmount = false;
                    gameObject.SetActive(false);
                    base.gameObject.SetActive(false);
                }
                else
                {
                    _curFillAmount = (Time.realtimeSinceStartup - mStartChangeTime) / mTotalTime;
                    RefreshMaskColor();
                    // Remaining seconds are total minus elapsed. The check passes once that drops
                    // to 3 or less.
                    if (mIsPlayrLastThreeSound == false && mTotalTime - (Time.realtimeSinceStartup - mStartChangeTime) <= 3)
                    {
                        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_TIME_OUT);
                        mIsPlayrLastThreeSound = true;
                    }
                }

            }
        }

        /// <summary>
        /// Converts milliseconds to seconds and back-dates the start so Update picks up
        /// mid-countdown. With total 15000 and remaining 9000, elapsed is 6 s, start is now − 6 and
        /// fill is 1 − 9000/15000 = 0.4, which matches Update's 6/15. Because the sound flag is
        /// reset, 3000 ms or less remaining makes the sound play on the next Update.
        /// </summary>
        public void StartCountdown(int remainingMs, int totalMs)
        {
            mStartChangeTime = Time.realtimeSinceStartup - (totalMs - remainingMs) / 1000.0f;
            mTotalTime = totalMs / 1000.0f;
            base.gameObject.SetActive(true);
            gameObject.SetActive(true);
            _curFillAmount = 1.0f - ((float)remainingMs / (float)totalMs * 1);
            RefreshMaskColor();
            mIsStartFillAmount = true;
            mIsPlayrLastThreeSound = false;
        }

        private void OnDestroy()
        {
        }

        /// <summary>
        /// Leaves the fill and material unchanged. The -1 start time is overwritten by the next
        /// start call.
        /// </summary>
        public void StopCountdown()
        {
            mIsStartFillAmount = false;
            mIsPlayrLastThreeSound = true;
            gameObject.SetActive(false);
            mStartChangeTime = -1;
        }

        /// <summary>
        /// Applies the same angle and colour mapping as RefreshMaskColor to the current fill
        /// without changing it.
        /// </summary>
        public void UpdateMaskVisual()
        {
            if (m_HeadMaskMaterial != null)
            {
                m_HeadMaskMaterial.SetFloat("_Angle", _curFillAmount * 360);
            }
            if (_curFillAmount >= 0.75f)
            {
                m_HeadMaskMaterial.color = redColor;
            }
            else if (_curFillAmount >= 0.5f)
            {
                m_HeadMaskMaterial.color = yellowColor;
                m_HeadMaskMaterial.color = Color.Lerp(yellowColor, redColor, _curFillAmount < 0.625f ? 0 : (_curFillAmount - 0.625f) * 8);
            }
            else
            {
                m_HeadMaskMaterial.color = blueColor;
                m_HeadMaskMaterial.color = Color.Lerp(blueColor, yellowColor, _curFillAmount < 0.25f ? 0 : (_curFillAmount - 0.25f) * 4);
            }
        }

        public void HideCountdown()
        {
            mIsStartFillAmount = false;
            mIsPlayrLastThreeSound = true;
            gameObject.SetActive(false);
            mStartChangeTime = -1;
        }

        /// <summary>
        /// Sets up the same state as StartCountdown.
        /// </summary>
        public void BeginCountdown(int remainingMs, int totalMs)
        {
            mStartChangeTime = Time.realtimeSinceStartup - (totalMs - remainingMs) / 1000.0f;
            mTotalTime = totalMs / 1000.0f;
            base.gameObject.SetActive(true);
            gameObject.SetActive(true);
            _curFillAmount = 1.0f - ((float)remainingMs / (float)totalMs * 1);
            RefreshMaskColor();
            mIsStartFillAmount = true;
            mIsPlayrLastThreeSound = false;
        }
    }
}
