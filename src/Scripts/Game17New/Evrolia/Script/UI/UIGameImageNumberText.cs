/*
 * Draws numbers as rows of digit sprites and runs a card-flip jackpot mini-game whose cards exist
 * in both a landscape and a portrait layout. The number component maps each character to a sprite
 * index by subtracting '0'. It either right-aligns digits and hides unused slots, or zero-pads to
 * fill every slot. The jackpot component builds its per-card arrays in MyStart and keeps a
 * per-position record of revealed values, where 0 means face down. A click asks IsValidTurn and
 * locks further clicks until JackpotPlayWin reports the result, which plays the flip coroutine and
 * lights particles on cards sharing a value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game17New
{
    // UI图片数字显示脚本
    internal sealed class UIGame17NewImageNumberText : MonoBehaviour
    {
        /// <summary>
        /// One image per digit slot, ordered left to right; the array length fixes how many digits
        /// can be shown.
        /// </summary>
        [SerializeField]
        UnityEngine.UI.Image[] m_TextImgChilds;         // 数字图片节点

        [SerializeField]
        private Sprite[] m_TextImageSpts;               // 数字精灵图片组

        [SerializeField]
        private GameObject m_CommaLeftGo;               // 左边逗号节点

        [SerializeField]
        private GameObject m_CommaRightGo;              // 右边逗号节点

        /// <summary>
        /// The setter redraws right-aligned digits and then stores the string, so the getter
        /// returns the last value set here even when redrawing returned early.
        /// </summary>
        internal string text
        {
            get
            {
                return _text;
            }
            set
            {
                UpdateText(value);
                _text = value;
            }
        }

        /// <summary>
        /// The setter redraws with zero padding but does not store the string, so reading this
        /// returns the last value given to text.
        /// </summary>
        internal string fixedText
        {
            get
            {
                return _text;
            }
            set
            {
                UpdateString(value);
            }
        }

        private string _text = string.Empty;


        // 更新文本
        void UpdateText(string text)
        {
            // Null or empty input leaves the current images untouched.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (m_TextImgChilds == null || m_TextImageSpts == null)
            {
                return;
            }

            // A leading minus turns the input into an empty string, so the loop below hides every
            // slot and both commas stay off.
            if (text.StartsWith("-"))
            {
                text = string.Empty;
            }

            string strText = text.ToString();
            int nTotalDigit = m_TextImgChilds.Length;      // 子节点的总位数
            int nCurDigit = strText.Length;                // 当前数字的值的位数

            // Comma markers follow the string length: 4 to 6 characters show only the right comma,
            // and 7 or more show both, e.g. "1234567" turns both on.
            if (m_CommaLeftGo != null)
            {
                m_CommaLeftGo.SetActive(text.Length >= 7);
            }

            if (m_CommaRightGo != null)
            {
                m_CommaRightGo.SetActive(text.Length >= 4);
            }

            // Walks slots from last to first while consuming characters from the end, so digits
            // are right-aligned. With 5 slots and "123", slots 4, 3 and 2 get 3, 2 and 1, and
            // slots 1 and 0 are hidden.
            for (int n = nTotalDigit - 1; n >= 0; n--)
            {
                if (nCurDigit <= 0)
                {
                    m_TextImgChilds[n].gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    m_TextImgChilds[n].gameObject.SetActive(true);
                }

                int nPos = strText[nCurDigit - 1] - '0';

                // A non-digit character gives an index outside the sprite array, so that slot
                // stays active but keeps its previous sprite.
                if (0 <= nPos && nPos < m_TextImageSpts.Length)
                {
                    m_TextImgChilds[n].sprite = m_TextImageSpts[nPos];
                }

                nCurDigit--;
            }
        }


        // 更新数字(固定位数)
        internal void UpdateString(string strOrder)
        {
            if (m_TextImgChilds == null || m_TextImageSpts == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(strOrder))
            {
                return;
            }

            // A leading minus becomes empty, which the padding below turns into all zeros.
            if (strOrder.StartsWith("-"))
            {
                strOrder = string.Empty;
            }

            int nCount = m_TextImgChilds.Length;
            // Pads on the left so every slot is filled, e.g. 3 slots and "7" give "007". A longer
            // string is not shortened and only its first characters are drawn, so 3 slots with
            // "12345" show 123.
            strOrder = strOrder.PadLeft(nCount, '0');

            for (int i = 0; i < nCount; i++)
            {
                int nPos = strOrder[i] - '0';

                if (0 <= nPos && nPos < m_TextImageSpts.Length)
                {
                    m_TextImgChilds[i].sprite = m_TextImageSpts[nPos];
                }
            }
        }


        // 更新金币显示
        internal void SetMoneyData(long strMoneyNumber)
        {
            if (m_TextImgChilds == null || m_TextImageSpts == null)
            {
                return;
            }

            // Negative amounts leave the display unchanged rather than reaching the minus handling
            // in UpdateString.
            if (strMoneyNumber < 0)
            {
                return;
            }

            string strNum = strMoneyNumber.ToString();
            UpdateString(strNum);
        }


    }
    /// <summary>
    /// Card-flip jackpot panel; each card position has a landscape and a portrait copy, and the
    /// methods below update both copies together.
    /// </summary>
    internal sealed class UIGame17NewJackpot : MonoBehaviour
    {
        /// <summary>
        /// Card face sprites indexed by revealed value; ShowWinTitle also uses them for the win
        /// panel's left icon.
        /// </summary>
        [Header("Res")]
        [SerializeField]
        private Sprite[] m_JackpotSpts;

        [SerializeField]
        private Sprite[] m_WinTitleTextSpt;      // 中奖ui标题的文字图片

        /// <summary>
        /// The number of card roots sets _totalChoice; each root needs a Button plus children named
        /// image_mask, image_show and select_particle.
        /// </summary>
        [Header("Item")]
        [SerializeField]
        private GameObject[] m_ItemRootH;       // 0

        private Image[] m_JackpotImgsH;

        private Button[] m_JackpotBtnH;

        private ParticleSystem[] m_SelectPSH;

        private UISpriteAnimation[] m_TurnAniH;

        /// <summary>
        /// Indexed with the landscape count, so it must hold at least that many entries.
        /// </summary>
        [SerializeField]
        private GameObject[] m_ItemRootV;       // 0

        private Image[] m_JackpotImgsV;

        private Button[] m_JackpotBtnV;

        private ParticleSystem[] m_SelectPSV;

        private UISpriteAnimation[] m_TurnAniV;

        [Header("win")]
        [SerializeField]
        private GameObject m_WinRootH;          // 横屏中奖ui根节点

        [SerializeField]
        private Image m_WinTitleTextImgH;       // 横屏中奖ui标题的文字图片节点

        [SerializeField]
        private Image m_WinLeftIconImgH;        // 横屏中奖ui左边的图标节点

        [SerializeField]
        private GameObject m_WinRootV;          // 竖屏中奖ui根节点

        [SerializeField]
        private Image m_WinTitleTextImgV;       // 竖屏中奖ui标题的文字图片节点

        [SerializeField]
        private Image m_WinLeftIconImgV;        // 竖屏中奖ui左边的图标节点


        private int _totalChoice;
        private int[] _curJackpotValue;         // 当前jackpot的翻牌信息

        /// <summary>
        /// Revealed value per position, with 0 meaning face down; it starts with 12 entries and the
        /// reset methods reallocate it to _totalChoice entries.
        /// </summary>
        private int[] _positionWithOpen = new int[12];  // 当前与位置对应的牌的翻开信息
        /// <summary>
        /// Kept within 0..12; a click reports this value plus one as the turn number.
        /// </summary>
        private int _iCurHaveBeenTurnedCard = 0;        // 当前翻开了几张牌，用于刷新按钮子物体的动画表现
        /// <summary>
        /// Value recorded by ShowWinTitle and -1 when none is set; ShowGrandWin highlights cards
        /// holding it.
        /// </summary>
        private int _iWillWinDragon = -1;               // 中奖的是哪条龙

        private Coroutine _curShowWinCor;               // 当前显示中奖信息的协程
        private Coroutine _curShowSelectCor;            // 当前显示翻牌的协程

        /// <summary>
        /// Set by ShowWinTitle to block clicks until a reset or the next reported flip clears it.
        /// </summary>
        private bool _bCurIsWinAndCanNotClick = false;  // 当前是否中奖，点击是否有效
        /// <summary>
        /// Set when IsValidTurn accepts a click and cleared when JackpotPlayWin reports a flip, so
        /// repeat taps are ignored in between.
        /// </summary>
        private bool _bIsClickAndWait = false;          // 点击后等待返回的状态

        private float _WAITE_CARD_TURN_TIME_ = 1f;                          // 点击后等待返回前的时间
        private string _TURN_ANIMATION_NAME_ = "DragonsTurnCard";           // 翻牌动画子物体的后缀


        internal void JackpotPlayWin(int _betPosition, int _lineId, int _Value)
        {
            // Positions outside the built card range are ignored.
            if (_betPosition < 0 || _betPosition >= _totalChoice)
            {
                return;
            }

            // A repeated report of the value already stored only re-shows the face images, with no
            // sound, animation or count change.
            if (_positionWithOpen[_betPosition] == _Value)
            {
                m_JackpotImgsH[_betPosition].gameObject.SetActive(true);
                m_JackpotImgsV[_betPosition].gameObject.SetActive(true);
                return;
            }
            else
            {
                _positionWithOpen[_betPosition] = _Value;           // 刷新当前对应位置的牌
                _bCurIsWinAndCanNotClick = false;                   // 刷新当前是否进入可以点击阶段

                // Stopping before playing restarts the flip sound if an earlier flip is still
                // sounding.
                LMMonoSingleton<SoundManager>.GetInstance().StopSound<eAudioName>(eAudioName.FIVEDRAGON_GAMBLE_TURN);
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect<eAudioName>(eAudioName.FIVEDRAGON_GAMBLE_TURN);

                _bIsClickAndWait = false;
                _iCurHaveBeenTurnedCard = Mathf.Clamp(_iCurHaveBeenTurnedCard + 1, 0, 12);   // 刷新已经翻开的牌的数量

                // The handle is kept so StopShowWinNow can cancel a flip still inside its 0.8
                // second wait.
                _curShowSelectCor = StartCoroutine(ShowSingleWin(_betPosition, _Value)); // 显示翻开的牌
            }
        }

        internal void RefreshJackpotCards(int[] _cardValue)
        {
            // Stores the given array reference itself, not a copy.
            _curJackpotValue = _cardValue;
        }

        /// <summary>
        /// Lights one position's selection particles in the color for its value; if the landscape
        /// effect is already active and playing, neither layout is touched.
        /// </summary>
        private void ShowSingleTimesWin(int _index, int _value)
        {
            // 对应的选牌(jackpot)活动特效
            if (m_SelectPSH[_index].gameObject.activeSelf && m_SelectPSH[_index].isPlaying)
            {
                return;
            }
            else
            {
                var _curColor = Game17NewUIUtil.COLOR_DRAGON_BY_INDEX[_value];
                var main = m_SelectPSH[_index].main;
                main.startColor = _curColor;
                // playOnAwake is set so the effect also starts whenever its object is enabled
                // again.
                main.playOnAwake = true;
                main = m_SelectPSV[_index].main;
                main.startColor = _curColor;
                main.playOnAwake = true;
                m_SelectPSH[_index].gameObject.SetActive(true);
                m_SelectPSH[_index].Play();
                m_SelectPSV[_index].gameObject.SetActive(true);
                m_SelectPSV[_index].Play();
            }
        }
        private IEnumerator ShowSingleWin(int _index, int _value)
        {
            // Faces are hidden and their sprites swapped before the mask animation plays, then
            // shown again after a fixed 0.8 second wait.
            m_JackpotImgsH[_index].gameObject.SetActive(false);
            m_JackpotImgsH[_index].sprite = m_JackpotSpts[_value];
            m_JackpotImgsV[_index].gameObject.SetActive(false);
            m_JackpotImgsV[_index].sprite = m_JackpotSpts[_value];

            m_TurnAniH[_index].PlayFromStartToEnd(true);
            m_TurnAniV[_index].PlayFromStartToEnd(true);

            yield return new WaitForSeconds(0.8f);

            // 翻牌显示
            m_JackpotImgsH[_index].gameObject.SetActive(true);
            m_JackpotImgsV[_index].gameObject.SetActive(true);

            // Highlights this card together with other opened cards of the same value, but only
            // when two or more share it.
            ShowSingleTimesWin(_value);
        }

        // 主要是给断线重连发的
        internal void SetCardInfoPanel(int _betPosition, int _lineId, int _Value)
        {
            if (_betPosition < 0 || _betPosition >= _totalChoice)
            {
                return;
            }

            // Restores a card instantly for reconnection, with no sound or animation. There is no
            // check for a value already stored, so each call raises the turned count.
            m_JackpotImgsH[_betPosition].gameObject.SetActive(true);
            m_JackpotImgsH[_betPosition].sprite = m_JackpotSpts[_Value];
            m_JackpotImgsV[_betPosition].gameObject.SetActive(true);
            m_JackpotImgsV[_betPosition].sprite = m_JackpotSpts[_Value];
            _positionWithOpen[_betPosition] = _Value;
            _iCurHaveBeenTurnedCard = Mathf.Clamp(_iCurHaveBeenTurnedCard + 1, 0, 12);

            ShowSingleTimesWin(_Value);
        }


        // 活动开始时调用的刷新ui的函数
        internal void RefreshUIPanel()
        {
            StopShowWinNow();
            _bCurIsWinAndCanNotClick = false;
            // Sized from _totalChoice, so MyStart must run first; before it the count is 0 and
            // every position check fails.
            _positionWithOpen = new int[_totalChoice];
            _curJackpotValue = null;
            _iCurHaveBeenTurnedCard = 0;
            _iWillWinDragon = -1;
            _curShowWinCor = null;
            _curShowSelectCor = null;
        }


        // 关闭当前选雷界面时调用的刷新ui的函数
        internal void CurGameHaveBeenCharged()
        {
            StopShowWinNow();

            // Besides clearing state, this resets the visuals: win panels are hidden, and each
            // card returns to its stopped mask with particles and face image hidden.
            m_WinRootH.SetActive(false);
            m_WinRootV.SetActive(false);
            for (int i = 0; i < _totalChoice; i++)
            {
                m_TurnAniH[i].gameObject.SetActive(true);
                m_TurnAniH[i].Stop();
                m_SelectPSH[i].gameObject.SetActive(false);
                m_JackpotImgsH[i].gameObject.SetActive(false);
                m_TurnAniV[i].gameObject.SetActive(true);
                m_TurnAniV[i].Stop();
                m_SelectPSV[i].gameObject.SetActive(false);
                m_JackpotImgsV[i].gameObject.SetActive(false);
            }

            _iWillWinDragon = -1;
            _iCurHaveBeenTurnedCard = 0;
            _bIsClickAndWait = false;
            _bCurIsWinAndCanNotClick = false;
            _positionWithOpen = new int[_totalChoice];
        }


        internal void StopShowWinNow()
        {
            // Cancels pending win and flip coroutines, then hides every selection particle; this
            // relies on MyStart having built the particle arrays.
            if (_curShowWinCor != null)
            {
                StopCoroutine(_curShowWinCor);
                _curShowWinCor = null;
            }

            if (_curShowSelectCor != null)
            {
                StopCoroutine(_curShowSelectCor);
            }

            StopAllActivityPlaying();
        }

        void Update()
        {

        }


        // 显示gamble结果面板
        internal void ShowResultPanle()
        {
            // Shows both win panels, whose title and icon are whatever ShowWinTitle last set.
            m_WinRootH.SetActive(true);
            m_WinRootV.SetActive(true);
        }


        // 根据prb的子物体选择对应的图片节点和按钮节点
        internal void MyStart()
        {
            // Every card array is built here from the landscape root count, so this must run
            // before any other member.
            _totalChoice = m_ItemRootH.Length;

            // 横屏系列
            m_JackpotBtnH = new Button[_totalChoice];
            m_TurnAniH = new UISpriteAnimation[_totalChoice];
            m_JackpotImgsH = new Image[_totalChoice];
            m_SelectPSH = new ParticleSystem[_totalChoice];

            for (int i = 0; i < _totalChoice; i++)
            {
                // A per-iteration copy lets each listener keep its own position instead of the
                // loop variable's final value.
                var index = i;
                m_JackpotBtnH[i] = m_ItemRootH[i].GetComponent<Button>();
                m_JackpotBtnH[i].onClick.AddListener(() => ClickJackpotBtnH(index));
                m_TurnAniH[i] = m_ItemRootH[i].transform.Find("image_mask").GetComponent<UISpriteAnimation>();
                m_JackpotImgsH[i] = m_ItemRootH[i].transform.Find("image_show").GetComponent<Image>();
                m_SelectPSH[i] = m_ItemRootH[i].transform.Find("select_particle").GetComponent<ParticleSystem>();
            }

            // 竖屏系列
            m_JackpotBtnV = new Button[_totalChoice];
            m_TurnAniV = new UISpriteAnimation[_totalChoice];
            m_JackpotImgsV = new Image[_totalChoice];
            m_SelectPSV = new ParticleSystem[_totalChoice];

            for (int i = 0; i < _totalChoice; i++)
            {
                var index = i;
                m_JackpotBtnV[i] = m_ItemRootV[i].GetComponent<Button>();
                // Portrait buttons call the same handler with the same index, so a tap in either
                // layout shares one set of checks and one turn counter.
                m_JackpotBtnV[i].onClick.AddListener(() => ClickJackpotBtnH(index));
                m_TurnAniV[i] = m_ItemRootV[i].transform.Find("image_mask").GetComponent<UISpriteAnimation>();
                m_JackpotImgsV[i] = m_ItemRootV[i].transform.Find("image_show").GetComponent<Image>();
                m_SelectPSV[i] = m_ItemRootV[i].transform.Find("select_particle").GetComponent<ParticleSystem>();
            }

            m_WinRootH.SetActive(false);
            m_WinRootV.SetActive(false);
            _iCurHaveBeenTurnedCard = 0;
        }


        // 隐藏jackpot的所有粒子特效
        internal void StopAllActivityPlaying()
        {
            // Loops over the landscape count and uses the same index for the portrait array.
            for (int i = 0; i < m_SelectPSH.Length; i++)
            {
                m_SelectPSH[i].gameObject.SetActive(false);
                m_SelectPSV[i].gameObject.SetActive(false);
            }
        }


        // 显示中奖信息
        internal void ShowWinTitle(int _value)
        {
            // The value must be a valid title sprite index; out-of-range values change nothing,
            // including the click lock.
            if (_value < 0 || _value >= m_WinTitleTextSpt.Length)
            {
                return;
            }

            _bCurIsWinAndCanNotClick = true;

            m_WinTitleTextImgH.sprite = m_WinTitleTextSpt[_value];
            m_WinTitleTextImgV.sprite = m_WinTitleTextSpt[_value];
            m_WinLeftIconImgH.sprite = m_JackpotSpts[_value];
            m_WinLeftIconImgV.sprite = m_JackpotSpts[_value];
            _iWillWinDragon = _value;
        }



        internal void ShowGrandWin()
        {
            for (int i = 0; i < _totalChoice; i++)
            {
                // Matches every opened card against the value saved by ShowWinTitle, so even a
                // single matching card is highlighted, unlike the one-argument overload.
                if (_positionWithOpen[i] == _iWillWinDragon)
                {
                    ShowSingleTimesWin(i, _iWillWinDragon);
                }
            }
        }


        private void ClickJackpotBtnH(int _i)
        {
            if (_bIsClickAndWait)    // 防连点
            {
                return;
            }

            // Clicks are ignored after a win or on a card already revealed, since only 0 marks a
            // face-down position.
            if (_bCurIsWinAndCanNotClick || _positionWithOpen[_i] != 0)
            {
                return;
            }

            // 发送点选(翻牌)
            if (UIGame17NewRoot.bgtc().IsValidTurn(_iCurHaveBeenTurnedCard + 1, _i))
            {
                // Clicks lock only when IsValidTurn returns true; with 2 cards turned, a tap on
                // position 4 sends turn 3 for position 4.
                _bIsClickAndWait = true;
            }
        }

        void ShowSingleTimesWin(int _value)
        {
            // Collects every position holding the value and highlights them only when at least two
            // match; e.g. value 3 at positions 1 and 5 lights both, while a lone 3 lights nothing.
            int _dragonId = _value;
            List<int> _countList = new List<int>();
            for (int i = 0; i < _totalChoice; i++)
            {
                if (_positionWithOpen[i] == _dragonId)
                {
                    _countList.Add(i);
                }
            }
            if (_countList.Count > 1)
            {
                _countList.ForEach(_a => { ShowSingleTimesWin(_a, _dragonId); });
            }
        }
        private void OnEnable()
        {
        }



        private void OnDestroy()
        {
        }
    }
}
