/*
 * Keeps two layouts of one betting table, horizontal and vertical, in step: number buttons and
 * outside-bet buttons, each with matching lighting slots. Init wires each button's click to report
 * a 1-based number or an enExternalType value through the public delegates, only while
 * SetBetStatus allows. It also gives each button a UIGame7TableChipsPress whose press and exit
 * callbacks paint the parent's blue sprite over the slot and over every number an outside bet
 * covers. SetOneBetCount and ClearAllBet fill or blank chip images and three amount texts.
 * SetHighLightImage clones a template under lighting slots and animates it with two looping tweens
 * held in shared fields.
 */
using System;
using DG.Tweening;
using Game7;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Game7
{
    /// <summary>
    /// Expects Init to run once before use, because AddListener appends and a second Init would
    /// stack click listeners. Several loops index the number button arrays without null checks, so
    /// those arrays must hold no null entries; the external arrays may contain nulls, and most
    /// loops skip them.
    /// </summary>
    public class UIGame7TableChipsItem : MonoBehaviour
    {
        /// <summary>
        /// Number buttons of the horizontal layout. Index i is the same table number as index i of
        /// the vertical array and of both number lighting arrays, and clicks report it as i + 1.
        /// Its Length is the bound used everywhere, so the other number arrays must be at least as
        /// long.
        /// </summary>
        [SerializeField] private Button[] mTableNumberChipsBtnHorizontal;
        [SerializeField] private Button[] mTableNumberChipsBtnVertical;
        /// <summary>
        /// Outside-bet buttons, addressed by array position. Position p stands for the
        /// enExternalType value Begin + 1 + p, so position 0 is Begin + 1. Entries may be null
        /// where a layout has no such button.
        /// </summary>
        [SerializeField] private Button[] mTableExternalBtnHorizontal;
        [SerializeField] private Button[] mTableExternalBtnVertical;
        /// <summary>
        /// Lighting slots parallel to the number buttons. Each carries the Image that receives the
        /// blue press sprite, and each is the parent under which highlight copies are created.
        /// </summary>
        [SerializeField] private Transform[] mTableNumberChipsBtnHorizontalForLighting;
        [SerializeField] private Transform[] mTableNumberChipsBtnVerticalForLighting;
        /// <summary>
        /// Lighting slots parallel to the external buttons by position, used the same way as the
        /// number lighting slots.
        /// </summary>
        [SerializeField] private Transform[] mTableExternalBtnHorizontalForLighting;
        [SerializeField] private Transform[] mTableExternalBtnVerticalForLighting;
        
        /// <summary>
        /// Set by SetBetStatus. It gates click reporting and press highlighting, but the exit
        /// handlers ignore it, so a highlight can still be removed after betting closes.
        /// </summary>
        private bool IsCanClick = false;
        private long CurWillBetChipsCount;

        /// <summary>
        /// Scale and fade loops of the most recently created ShanShuo copy. Every lighting slot
        /// shares these fields, so each new copy overwrites them, and switching any slot off kills
        /// whatever pair they hold.
        /// </summary>
        private DG.Tweening.Tweener ShanShuoTweener1;
        private DG.Tweening.Tweener ShanShuoTweener2;

        public delegate void OnClickDelegate(int a);

        /// <summary>
        /// Receives the enExternalType value of a clicked outside-bet button, cast to int.
        /// </summary>
        public OnClickDelegate onExternClickEvent;
        /// <summary>
        /// Receives the 1-based table number of a clicked number button, from either layout.
        /// </summary>
        public OnClickDelegate onNumberClickEvent;

        /// <summary>
        /// Clamps to zero or above: -5 stores 0, 0 stores 0, 100 stores 100.
        /// </summary>
        public void SetCurWillBetChipsCount(long a)
        {
            if (a > 0)
            {
                CurWillBetChipsCount = a;
            }
            else
            {
                CurWillBetChipsCount = 0;
            }
        }

        /// <summary>
        /// Routes one bet slot index to its buttons in both layouts. Values below the number button
        /// count are number slots and values strictly between Begin and End are outside bets.
        /// Anything else, including negative values, changes nothing.
        /// </summary>
        private void SetButtonShow(int aOneBetIndex, long aOneBet, long aOneBetExc, long aOneBetFake, bool isLocked)
        {
            if (aOneBetIndex < 0)
            {
                return;
            }

            if (aOneBetIndex < mTableNumberChipsBtnHorizontal.Length)
            {
                ChangeButtonImage(mTableNumberChipsBtnVertical[aOneBetIndex], true, aOneBet,
                    aOneBetExc, aOneBetFake, isLocked);
                ChangeButtonImage(mTableNumberChipsBtnHorizontal[aOneBetIndex], true, aOneBet,
                    aOneBetExc, aOneBetFake, isLocked);
            }
            else if ((int) enExternalType.Begin < aOneBetIndex && aOneBetIndex < (int) enExternalType.End)
            {
                // Converts the enExternalType value back to an array position, so Begin + 3
                // becomes position 2. ChangeButtonImage ignores a null button at that position.
                var aIndex = GetIndexFromExternalType((enExternalType) aOneBetIndex);
                ChangeButtonImage(mTableExternalBtnHorizontal[aIndex], true, aOneBet,
                    aOneBetExc, aOneBetFake, isLocked);
                ChangeButtonImage(mTableExternalBtnVertical[aIndex], true, aOneBet,
                    aOneBetExc, aOneBetFake, isLocked);
            }
        }

        private void OnEnable()
        {
            
        }

        private void Start()
        {
        }

        /// <summary>
        /// Wires listeners and press components first, then hides every chip image and blanks the
        /// three texts of every button by calling ChangeButtonImage with isShow false.
        /// </summary>
        public void Init()
        {
            AddClickListener();
            
            foreach (var aBtn in mTableNumberChipsBtnHorizontal)
            {
                ChangeButtonImage(aBtn, false, 0, 0, 0, isLocked: false);
            }

            foreach (var aBtn in mTableNumberChipsBtnVertical)
            {
                ChangeButtonImage(aBtn, false, 0, 0, 0,
                    isLocked: false);
            }

            foreach (var aBtn in mTableExternalBtnHorizontal)
            {
                ChangeButtonImage(aBtn, false, 0, 0, 0,
                    isLocked: false);
            }

            foreach (var aBtn in mTableExternalBtnVertical)
            {
                ChangeButtonImage(aBtn, false, 0, 0, 0,
                    isLocked: false);
            }
        }

        /// <summary>
        /// Blanks every non-null button in all four arrays without touching listeners. Unlike Init,
        /// it fades the second Image found under the button rather than the child named Image, and
        /// it clears the three texts by their enTableTextType positions.
        /// </summary>
        public void ClearAllBet()
        {
            for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
            {
                if (mTableNumberChipsBtnHorizontal[i] == null)
                    continue;
                // GetComponentsInChildren includes the button's own components and skips inactive
                // children, so position 1 is the second active Image in hierarchy order. Alpha 0
                // hides it while keeping its sprite.
                mTableNumberChipsBtnHorizontal[i]
                    .GetComponentsInChildren<Image>()[1].color =
                    new Color(1.0f, 1.0f, 1.0f, 0f);
                // Text positions come from enTableTextType and rely on the same active-children
                // order as the Image lookup above.
                mTableNumberChipsBtnHorizontal[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Overall)]
                    .text = string.Empty;
                mTableNumberChipsBtnHorizontal[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Uncomfirmed)]
                    .text = string.Empty;
                mTableNumberChipsBtnHorizontal[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Comfirmed)]
                    .text = string.Empty;
            }

            for (int i = 0; i < mTableNumberChipsBtnVertical.Length; i++)
            {
                if (mTableNumberChipsBtnVertical[i] == null)
                    continue;
                mTableNumberChipsBtnVertical[i]
                    .GetComponentsInChildren<Image>()[1].color =
                    new Color(1.0f, 1.0f, 1.0f, 0f);
                mTableNumberChipsBtnVertical[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Overall)]
                    .text = string.Empty;
                mTableNumberChipsBtnVertical[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Uncomfirmed)]
                    .text = string.Empty;
                mTableNumberChipsBtnVertical[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Comfirmed)].text =
                    string.Empty;
            }

            for (int i = 0; i < mTableExternalBtnHorizontal.Length; i++)
            {
                if (mTableExternalBtnHorizontal[i] == null)
                    continue;
                mTableExternalBtnHorizontal[i]
                    .GetComponentsInChildren<Image>()[1].color =
                    new Color(1.0f, 1.0f, 1.0f, 0f);
                mTableExternalBtnHorizontal[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Overall)]
                    .text = string.Empty;
                mTableExternalBtnHorizontal[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Uncomfirmed)]
                    .text = string.Empty;
                mTableExternalBtnHorizontal[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Comfirmed)]
                    .text = string.Empty;
            }

            for (int i = 0; i < mTableExternalBtnVertical.Length; i++)
            {
                if (mTableExternalBtnVertical[i] == null)
                    continue;
                mTableExternalBtnVertical[i]
                    .GetComponentsInChildren<Image>()[1].color =
                    new Color(1.0f, 1.0f, 1.0f, 0f);
                mTableExternalBtnVertical[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Overall)]
                    .text = string.Empty;
                mTableExternalBtnVertical[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Uncomfirmed)]
                    .text = string.Empty;
                mTableExternalBtnVertical[i].GetComponentsInChildren<Text>()[(int) (enTableTextType.Comfirmed)]
                    .text = string.Empty;
            }
        }

        /// <summary>
        /// Public entry for one slot's amounts. Values at or beyond End are logged as errors and
        /// ignored, and SetButtonShow ignores negative values silently.
        /// </summary>
        public void SetOneBetCount(int aOneBetIndex, long aOneBet, long aOneBetExc, long aOneBetFake, bool isLocked)
        {
            if (aOneBetIndex >= (int) enExternalType.End)
            {
                Debug.LogError("one bet out of range");
                return;
            }

            SetButtonShow(aOneBetIndex, aOneBet, aOneBetExc, aOneBetFake, isLocked);
        }

        /// <summary>
        /// Shows or hides one button's chip image and three amount texts, and ignores a null
        /// button. Texts 0, 1 and 2 take aOneBet, aOneBetExc and aOneBetFake, the same positions
        /// that enTableTextType names. A negative amount leaves its text as it was.
        /// </summary>
        private void ChangeButtonImage(Button aBtn, bool isShow, long aOneBet = 0, long aOneBetExc = 0,
            long aOneBetFake = 0, bool isLocked = false)
        {
            if (aBtn == null)
            {
                return;
            }

            // Only the show case with at least one nonzero amount returns early. Hiding, or
            // showing with all three amounts zero, falls through to the blanking code at the end.
            if (isShow)
            {
                if (aOneBet != 0 || aOneBetExc != 0 || aOneBetFake != 0)
                {
                    long c = aOneBetExc;
                    long d = aOneBetFake;

                    // When both other amounts are -1 and the bet is positive, the chip image keeps
                    // its current sprite and color and only text 0 is refreshed. Trace: bet 500,
                    // exc -1, fake -1 sets text 0 to GetKg(500) and leaves texts 1 and 2 alone,
                    // since -1 is neither positive nor zero.
                    if (aOneBetExc == -1 && aOneBetFake == -1 && aOneBet > 0)
                    {
                    }
                    else
                    {
                        // Makes the chip image fully opaque before its sprite is replaced; the
                        // blanking path at the end sets the same alpha back to 0.
                        aBtn.transform.Find("Image")
                            .GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                        // The sprite comes from the parent UIGame7TableChips, chosen from the exc
                        // and fake amounts and the lock flag, and GetChipsImg is also handed the
                        // button's second Image. Trace: bet 0, exc 200, fake 0 picks
                        // GetChipsImg(200, 0, ...), clears text 0, writes GetKg(200) into text 1
                        // and clears text 2.
                        aBtn.transform
                            .Find("Image")
                            .GetComponent<Image>().sprite =
                            GetComponentInParent<UIGame7TableChips>().GetChipsImg(c, d,
                                aBtn.GetComponentsInChildren<Image>()[1], isLocked);
                    }

                    if (aOneBet > 0)
                    {
                        aBtn.GetComponentsInChildren<Text>()[0].text = $"{UIGame7Config.GetKg(aOneBet)}";
                    }
                    else if (aOneBet == 0)
                    {
                        aBtn.GetComponentsInChildren<Text>()[0].text = string.Empty;
                    }
                    
                    if (aOneBetExc > 0)
                    {
                        aBtn.GetComponentsInChildren<Text>()[1].text = $"{UIGame7Config.GetKg(aOneBetExc)}";
                    }
                    else if (aOneBetExc == 0)
                    {
                        aBtn.GetComponentsInChildren<Text>()[1].text = string.Empty;
                    }

                    if (aOneBetFake > 0)
                    {
                        aBtn.GetComponentsInChildren<Text>()[2].text = $"{UIGame7Config.GetKg(aOneBetFake)}";
                    }
                    else if (aOneBetFake == 0)
                    {
                        aBtn.GetComponentsInChildren<Text>()[2].text = string.Empty;
                    }
                    return;
                }
            }

            // Blanking path: makes the chip image transparent and empties all three texts, so the
            // button looks unbet whatever it showed before.
            aBtn.transform.Find("Image")
                .GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            aBtn.GetComponentsInChildren<Text>()[0].text = string.Empty;
            aBtn.GetComponentsInChildren<Text>()[1].text = string.Empty;
            aBtn.GetComponentsInChildren<Text>()[2].text = string.Empty;
        }

        /// <summary>
        /// Adds one to the 0-based button index before reporting, so index 0 in either layout is
        /// reported as 1. Nothing is reported while IsCanClick is false or no handler is set.
        /// </summary>
        private void HandleNumberButtonClick(int a)
        {
            if (!IsCanClick)
            {
                return;
            }
            
            a = a + 1;
            if (onNumberClickEvent != null)
            {
                onNumberClickEvent(a);
            }
        }

        /// <summary>
        /// Reports the enExternalType value of the button at position aIndex. The horizontal and
        /// vertical buttons at the same position report the same value.
        /// </summary>
        private void HandleExternalButtonClick(int aIndex, bool aIsNumTable)
        {
            if (!IsCanClick)
            {
                return;
            }

            var aExternTableType = GetExternalTypeFromIndex(aIndex);

            if (onExternClickEvent != null)
            {
                onExternClickEvent((int) aExternTableType);
            }
        }

        /// <summary>
        /// Opens or closes betting: true lets clicks and presses through, and false blocks them but
        /// still lets exit callbacks clear highlights.
        /// </summary>
        public void SetBetStatus(bool a)
        {
            IsCanClick = a;
        }

        /// <summary>
        /// Gives every button one click listener and one configured UIGame7TableChipsPress, reusing
        /// an existing press component instead of adding a second. FirstOption marks outside-bet
        /// buttons and SecondOption marks the vertical layout, so the four loops set the pairs
        /// false/false, false/true, true/false and true/true.
        /// </summary>
        private void AddClickListener()
        {
            UIGame7TableChipsPress aPress = null;
            for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
            {
                // A per-iteration copy is needed because a C# for loop has one shared counter
                // variable. A lambda capturing i itself would see its final value, the array
                // length, on every click.
                int index = i;
                mTableNumberChipsBtnHorizontal[i].onClick.AddListener(() => { HandleNumberButtonClick(index); });
                aPress = mTableNumberChipsBtnHorizontal[i].GetComponent<UIGame7TableChipsPress>();
                if (aPress == null)
                {
                    aPress = mTableNumberChipsBtnHorizontal[i].gameObject.AddComponent<UIGame7TableChipsPress>();
                }

                // The press component receives the same 0-based index, which
                // HandleNumberButtonPress uses directly without the + 1 that click reporting adds.
                aPress.Index = index;
                aPress.FirstOption = false;
                aPress.SecondOption = false;
                aPress.onTableChipsPress = HandleNumberButtonPress;
                aPress.onTableChipsExit = HandleNumberButtonExit;
            }

            for (int i = 0; i < mTableNumberChipsBtnVertical.Length; i++)
            {
                int index = i;
                mTableNumberChipsBtnVertical[i].onClick.AddListener(() => { HandleNumberButtonClick(index); });
                aPress = mTableNumberChipsBtnVertical[i].GetComponent<UIGame7TableChipsPress>();
                if (aPress == null)
                {
                    aPress = mTableNumberChipsBtnVertical[i].gameObject.AddComponent<UIGame7TableChipsPress>();
                }

                aPress.Index = index;
                aPress.FirstOption = false;
                aPress.SecondOption = true;
                aPress.onTableChipsPress = HandleNumberButtonPress;
                aPress.onTableChipsExit = HandleNumberButtonExit;
            }

            for (int i = 0; i < mTableExternalBtnHorizontal.Length; i++)
            {
                int index = i;
                // Null external entries get neither a listener nor a press component, and their
                // positions stay unused.
                if (mTableExternalBtnHorizontal[i] == null)
                {
                    continue;
                }

                mTableExternalBtnHorizontal[i].onClick.AddListener(() => { HandleExternalButtonClick(index, false); });

                aPress = mTableExternalBtnHorizontal[i].GetComponent<UIGame7TableChipsPress>();
                if (aPress == null)
                {
                    aPress = mTableExternalBtnHorizontal[i].gameObject.AddComponent<UIGame7TableChipsPress>();
                }

                aPress.Index = index;
                aPress.FirstOption = true;
                aPress.SecondOption = false;
                // External press callbacks receive the array position, which
                // HandleExternalButtonPress turns into an enExternalType value before lighting.
                aPress.onTableChipsPress = HandleExternalButtonPress;
                aPress.onTableChipsExit = HandleExternalButtonExit;
            }

            for (int i = 0; i < mTableExternalBtnVertical.Length; i++)
            {
                int index = i;
                if (mTableExternalBtnVertical[i] == null)
                {
                    continue;
                }

                mTableExternalBtnVertical[i].onClick.AddListener(() => { HandleExternalButtonClick(index, true); });

                aPress = mTableExternalBtnVertical[i].GetComponent<UIGame7TableChipsPress>();
                if (aPress == null)
                {
                    aPress = mTableExternalBtnVertical[i].gameObject.AddComponent<UIGame7TableChipsPress>();
                }

                aPress.Index = index;
                aPress.FirstOption = true;
                aPress.SecondOption = true;
                aPress.onTableChipsPress = HandleExternalButtonPress;
                aPress.onTableChipsExit = HandleExternalButtonExit;
            }
        }
        
        /// <summary>
        /// Turns the animated highlight on (c true) or off for bet slot b in both layouts, cloning
        /// template a under the lighting slots. Slot b is routed as in SetOneBetCount: at or beyond
        /// End logs an error, negative returns quietly, below the number count is a number slot,
        /// and strictly between Begin and End is an outside bet.
        /// </summary>
        public void SetHighLightImage(GameObject a, int b, bool c)
        {
            if (b >= (int) enExternalType.End)
            {
                Debug.LogError("one bet out of range");
                return;
            }

            if (b < 0)
            {
                return;
            }

            if (b < mTableNumberChipsBtnHorizontal.Length)
            {
                // Vertical is processed before horizontal, so when both copies are created the
                // shared tweener fields end up holding the horizontal slot's loops. The external
                // branch reverses the order and keeps the vertical slot's loops.
                SetHighLightImageShow(mTableNumberChipsBtnVerticalForLighting[b].GetComponent<RectTransform>(), a, c);
                SetHighLightImageShow(mTableNumberChipsBtnHorizontalForLighting[b].GetComponent<RectTransform>(), a, c);
            }
            else if ((int) enExternalType.Begin < b && b < (int) enExternalType.End)
            {
                var aIndex = GetIndexFromExternalType((enExternalType) b);
                SetHighLightImageShow(mTableExternalBtnHorizontalForLighting[aIndex].GetComponent<RectTransform>(), a,
                    c);
                SetHighLightImageShow(mTableExternalBtnVerticalForLighting[aIndex].GetComponent<RectTransform>(), a, c);
            }
        }

        /// <summary>
        /// Squashes the chip image of horizontal-layout buttons to 80% height when a is true and
        /// restores full height otherwise. Vertical-layout buttons are not touched.
        /// </summary>
        public void Set3DSpecialTransform(bool a)
        {
            for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
            {
                mTableNumberChipsBtnHorizontal[i].transform.Find("Image")
                    .GetComponent<Image>().rectTransform.localScale = new Vector2(1f, a ? 0.8f : 1);
            }

            for (int i = 0; i < mTableExternalBtnHorizontal.Length; i++)
            {
                if (mTableExternalBtnHorizontal[i] != null)
                {
                    mTableExternalBtnHorizontal[i].transform.Find("Image")
                        .GetComponent<Image>().rectTransform.localScale = new Vector2(1f, a ? 0.8f : 1);
                }
            }
        }
        /// <summary>
        /// Puts the blue sprite on, or takes it off, the number lighting slot at index in both
        /// layouts. The hidden state drops the sprite and sets alpha 2/255 rather than 0. The
        /// Sliced type draws a bordered sprite as nine slices stretched to the slot size.
        /// </summary>
        private void SetNumberButtonShow(int index, bool isShow, Sprite aSprite)
        {
            mTableNumberChipsBtnHorizontalForLighting[index].GetComponent<Image>().sprite = isShow ? aSprite : null;
            mTableNumberChipsBtnHorizontalForLighting[index].GetComponent<Image>().color =
                isShow ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 2f / 255f);
            mTableNumberChipsBtnHorizontalForLighting[index].GetComponent<Image>().type = Image.Type.Sliced;

            mTableNumberChipsBtnVerticalForLighting[index].GetComponent<Image>().sprite = isShow ? aSprite : null;
            mTableNumberChipsBtnVerticalForLighting[index].GetComponent<Image>().color =
                isShow ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 2f / 255f);
            mTableNumberChipsBtnVerticalForLighting[index].GetComponent<Image>().type = Image.Type.Sliced;
        }
        /// <summary>
        /// Adds or removes the two highlight children of one lighting slot, found by the names
        /// Neibu and ShanShuo. The add path is idempotent: a child that already exists is left as
        /// it is and its loops are not restarted. Any exception, such as a missing Image on the
        /// template copy, is logged and swallowed.
        /// </summary>
        private void SetHighLightImageShow(RectTransform parent, GameObject a, bool b)
        {
            try
            {
               var imgShanShuo = parent.Find("ShanShuo");

               var aNeibu = parent.Find("Neibu");

               if (!b)
               {
                   // Destroy is deferred until the end of the frame. A Find on this slot later in
                   // the same frame still returns these children, so a show request then would not
                   // re-create them.
                   ShanShuoTweener1?.Kill();
                   ShanShuoTweener1 = null;
                   ShanShuoTweener2?.Kill();
                   ShanShuoTweener2 = null;

                   if (aNeibu != null)
                       GameObject.Destroy(aNeibu.gameObject);
                    
                   if (imgShanShuo != null)
                       GameObject.Destroy(imgShanShuo.gameObject);
               }
               else
               {
                   // A null template turns a show request into a no-op, which is also why off-only
                   // callers such as RemoveAllHighLight can pass null.
                   if (a == null)
                   {
                       return;
                   }

                   if (aNeibu == null)
                   {
                       // Neibu is a full copy of the template whose first child is destroyed right
                       // after, so it keeps everything except the part that ShanShuo copies
                       // separately.
                       var aNeibuRect = GameObject.Instantiate(a).GetComponent<RectTransform>();
                       // SetParent keeps the world transform by default, so position, size, pivot,
                       // rotation and scale are reset afterwards to fit the copy to the slot.
                       aNeibuRect.SetParent(parent);
                       aNeibuRect.localPosition = Vector2.zero;
                       aNeibuRect.sizeDelta = parent.sizeDelta;
                       aNeibuRect.pivot = new Vector2(0.5f, 0.5f);
                       aNeibuRect.rotation = new Quaternion(0, 0, 0, 0);
                       aNeibuRect.localScale = new Vector3(1f, 1f, 1f);
                       // Sibling index 0 draws the copy behind the slot's other children.
                       aNeibuRect.SetSiblingIndex(0);

                       aNeibuRect.name = ("Neibu");
                       aNeibuRect.gameObject.SetActive(true);
                       GameObject.Destroy(aNeibuRect.GetChild(0).gameObject);
                   }

                   if (imgShanShuo == null)
                   {
                       var imgShanShuoRect =
                           GameObject.Instantiate(a.transform.GetChild(0).gameObject).GetComponent<RectTransform>();
                       imgShanShuoRect.SetParent(parent);
                       imgShanShuoRect.localPosition = Vector2.zero;
                       imgShanShuoRect.sizeDelta = parent.sizeDelta;
                       imgShanShuoRect.pivot = new Vector2(0.5f, 0.5f);
                       imgShanShuoRect.rotation = new Quaternion(0, 0, 0, 0);
                       // Starts slightly smaller than the slot, at 0.98 by 0.92, and the loop
                       // below grows it to 1 by 1.02.
                       imgShanShuoRect.localScale = new Vector3(0.98f, 0.92f, 1f);
                       // Taking index 0 after Neibu pushes Neibu to index 1. When both are created
                       // in one call, ShanShuo is drawn first, behind Neibu.
                       imgShanShuoRect.SetSiblingIndex(0);

                       imgShanShuoRect.name = ("ShanShuo");
                       imgShanShuoRect.gameObject.SetActive(true);
                       imgShanShuo = imgShanShuoRect;
                       // Alpha starts at 0 so the fade loop below runs from invisible to opaque.
                       imgShanShuo.GetComponent<Image>().color = new Color(1, 1, 1, 0f);
                       // SetLoops(-1) repeats forever with DOTween's default restart loop type, so
                       // each cycle jumps back to the start scale and alpha. Both loops share
                       // TweenShanShuoTime and the OutQuint ease, so they stay in step.
                       ShanShuoTweener1 = imgShanShuo.transform
                           .DOScale(new Vector3(1f, 1.02f, 1f), UIGame7Config.TweenShanShuoTime).SetLoops(-1)
                           .SetEase(Ease.OutQuint);
                       ShanShuoTweener2 = DOTween
                           .ToAlpha(() => imgShanShuo.GetComponent<Image>().color,
                               x => imgShanShuo.GetComponent<Image>().color = x, 1,
                               UIGame7Config.TweenShanShuoTime)
                           .SetLoops(-1)
                           .SetEase(Ease.OutQuint);
                   }
               }
            }
            catch (Exception e)
            {
                // Logs the exception message, so one failing slot does not stop a caller's loop
                // over the other slots.
                Debug.LogError(
                    $"报错了 ,, {e.Message}");
            }
        }

        /// <summary>
        /// Paints or removes (c) the blue press sprite for slot a. When b is true, a is a 0-based
        /// number index; when false, a is an enExternalType value. For an outside bet the button's
        /// own lighting slot is set first, then the switch lights every number slot that bet
        /// covers, reading the current table type from UIGame7Root.
        /// </summary>
        private void SetBlueImageShow(int a, bool b, bool c)
        {
            // Fetches the sprite on every call, even when hiding, since both lighting helpers take
            // it and ignore it when isShow is false.
            var aSprite = GetComponentInParent<UIGame7TableChips>().GetBlueSprite();

            if (b)
            {
                SetNumberButtonShow(a, c, aSprite);
            }
            else
            {
                SetExternButtonShow(a, c, aSprite);

                switch ((enExternalType) a)
                {
                    case enExternalType.Begin:
                        break;
                    case enExternalType.Red:
                        for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
                        {
                            // Colors are looked up with the 1-based number i + 1, matching the
                            // numbering used for click reports.
                            var color = UIGame7Config.GetNumberColor(UIGame7Root.Instance.CurTableType, i + 1);
                            if (color == Color.red)
                            {
                                SetNumberButtonShow(i, c, aSprite);
                            }
                        }

                        break;
                    case enExternalType.Black:
                        for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
                        {
                            var color = UIGame7Config.GetNumberColor(UIGame7Root.Instance.CurTableType, i + 1);
                            if (color == Color.black)
                            {
                                SetNumberButtonShow(i, c, aSprite);
                            }
                        }

                        break;
                    // GetTableMidNum splits the number slots: indices below it count as small and
                    // the rest as big. If it returned 18, indices 0 to 17 would light here, and 18
                    // onwards would light for Big.
                    case enExternalType.Small:
                        for (int i = 0; i < UIGame7Config.GetTableMidNum(UIGame7Root.Instance.CurTableType); i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.Big:
                        for (int i = UIGame7Config.GetTableMidNum(UIGame7Root.Instance.CurTableType);
                            i < mTableNumberChipsBtnHorizontal.Length;
                            i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    // Parity is taken on the 0-based index and flips for T50 tables. Elsewhere
                    // Even lights indices 1, 3, 5 and so on; on T50 it lights 0, 2, 4.
                    case enExternalType.Even:
                        for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
                        {
                            if (i % 2 != 0 && UIGame7Root.Instance.CurTableType != enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                            else if (i % 2 == 0 && UIGame7Root.Instance.CurTableType == enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    // Mirror of Even: indices 0, 2, 4 on most tables, and 1, 3, 5 on T50.
                    case enExternalType.Odd:
                        for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
                        {
                            if (i % 2 == 0 && UIGame7Root.Instance.CurTableType != enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                            else if (i % 2 != 0 && UIGame7Root.Instance.CurTableType == enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    // Lights every third slot from index 0, since (i + 1) % 3 == 1 selects 0, 3, 6
                    // and so on. The next two cases shift the start to index 1 and index 2.
                    case enExternalType.TwoToOne1:
                        for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
                        {
                            if ((i + 1) % 3 == 1)
                            {
                                SetNumberButtonShow(i, c, aSprite);
                            }
                        }

                        break;
                    case enExternalType.TwoToOne2:
                        for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
                        {
                            if ((i + 1) % 3 == 2)
                            {
                                SetNumberButtonShow(i, c, aSprite);
                            }
                        }

                        break;
                    case enExternalType.TwoToOne3:
                        for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
                        {
                            if ((i + 1) % 3 == 0)
                            {
                                SetNumberButtonShow(i, c, aSprite);
                            }
                        }

                        break;
                    // Combines the big range with the same T50-dependent parity as Even, starting
                    // one past the midpoint index. BigOdd below starts at the midpoint itself.
                    case enExternalType.BigEven:
                        for (int i = UIGame7Config.GetTableMidNum(UIGame7Root.Instance.CurTableType) + 1;
                            i < mTableNumberChipsBtnHorizontal.Length;
                            i++)
                        {
                            if (i % 2 == 0 && UIGame7Root.Instance.CurTableType == enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                            else if (i % 2 != 0 && UIGame7Root.Instance.CurTableType != enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.BigOdd:
                        for (int i = UIGame7Config.GetTableMidNum(UIGame7Root.Instance.CurTableType);
                            i < mTableNumberChipsBtnHorizontal.Length;
                            i++)
                        {
                            if (i % 2 != 0 && UIGame7Root.Instance.CurTableType == enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                            else if (i % 2 == 0 && UIGame7Root.Instance.CurTableType != enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    // Small range, indices below the midpoint, filtered by the same T50-dependent
                    // parity rules.
                    case enExternalType.SmallEven:
                        for (int i = 0;
                            i < UIGame7Config.GetTableMidNum(UIGame7Root.Instance.CurTableType);
                            i++)
                        {
                            if (i % 2 == 0 && UIGame7Root.Instance.CurTableType == enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                            else if (i % 2 != 0 && UIGame7Root.Instance.CurTableType != enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.SmallOdd:
                        for (int i = 0;
                            i < UIGame7Config.GetTableMidNum(UIGame7Root.Instance.CurTableType);
                            i++)
                        {
                            if (i % 2 != 0 && UIGame7Root.Instance.CurTableType == enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                            else if (i % 2 == 0 && UIGame7Root.Instance.CurTableType != enTableType.T50)
                                SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    // Fixed blocks of ten indices, 0-9 through 40-49, with no length check. An
                    // index beyond the lighting arrays throws; the press or exit handler catches
                    // and logs it, and earlier slots of the block stay lit.
                    case enExternalType.Head0:
                        for (int i = 0; i <= 9; i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.Head1:
                        for (int i = 10; i <= 19; i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.Head2:
                        for (int i = 20; i <= 29; i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.Head3:
                        for (int i = 30; i <= 39; i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.Head4:
                        for (int i = 40; i <= 49; i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    // Fixed blocks of twelve: indices 0-11, 12-23 and 24-35.
                    case enExternalType.FirstTwelve:
                        for (int i = 0; i < 12; i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.SecondTwelve:
                        for (int i = 12; i < 24; i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.ThirdTwelve:
                        for (int i = 24; i < 36; i++)
                        {
                            SetNumberButtonShow(i, c, aSprite);
                        }

                        break;
                    case enExternalType.End:
                        break;
                }
            }
        }

        /// <summary>
        /// Lights the pressed number slot in both layouts, but only while betting is open. Any
        /// exception is logged instead of escaping into the press component.
        /// </summary>
        private void HandleNumberButtonPress(int a)
        {
            if (!IsCanClick)
            {
                return;
            }

            try
            {
                SetBlueImageShow(a, true, true);
            }
            catch (Exception e)
            {
                Debug.LogError($"number press error {e.Message}");
            }
        }

        /// <summary>
        /// Clears the number slot's blue sprite without checking IsCanClick, so a slot lit while
        /// betting was open is still cleared after it closes.
        /// </summary>
        private void HandleNumberButtonExit(int a)
        {
            try
            {
                SetBlueImageShow(a, true, false);
            }
            catch (Exception e)
            {
                Debug.LogError($"number up error {e.Message}");
            }
        }

        private void HandleExternalButtonPress(int a)
        {
            // Converts the array position to an enExternalType value before the IsCanClick check,
            // so position 0 becomes Begin + 1, matching GetExternalTypeFromIndex.
            a += (int) enExternalType.Begin + 1;

            if (!IsCanClick)
            {
                return;
            }

            try
            {
                SetBlueImageShow(a, false, true);
            }
            catch (Exception e)
            {
                Debug.LogError($"external press error {e.Message}");
            }
        }

        /// <summary>
        /// Uses the same conversion as the press handler, and like the number exit it runs
        /// regardless of IsCanClick.
        /// </summary>
        private void HandleExternalButtonExit(int a)
        {
            a += (int) enExternalType.Begin + 1;
            try
            {
                SetBlueImageShow(a, false, false);
            }
            catch (Exception e)
            {
                Debug.LogError($"number up error {e.Message}");
            }
        }
        private void SetExternButtonShow(int index, bool isShow, Sprite aSprite)
        {
            // Takes an enExternalType value and turns it back into an array position, the inverse
            // of the press handlers' conversion.
            index = index - (int) enExternalType.Begin - 1;
            mTableExternalBtnHorizontalForLighting[index].GetComponent<Image>().sprite = isShow ? aSprite : null;
            mTableExternalBtnHorizontalForLighting[index].GetComponent<Image>().color =
                isShow ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 2f / 255f);
            mTableExternalBtnHorizontalForLighting[index].GetComponent<Image>().type = Image.Type.Sliced;

            mTableExternalBtnVerticalForLighting[index].GetComponent<Image>().sprite = isShow ? aSprite : null;
            mTableExternalBtnVerticalForLighting[index].GetComponent<Image>().color =
                isShow ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 2f / 255f);
            mTableExternalBtnVerticalForLighting[index].GetComponent<Image>().type = Image.Type.Sliced;
        }

        /// <summary>
        /// Hides the blue sprite on every number lighting slot and on each external lighting slot
        /// whose horizontal button exists. External slots are passed as enExternalType values
        /// (position + Begin + 1) because SetExternButtonShow expects that form.
        /// </summary>
        public void RemoveAllBlueImg()
        {
            for (int i = 0; i < mTableNumberChipsBtnHorizontalForLighting.Length; ++i)
            {
                SetNumberButtonShow(i, false, null);
            }

            for (int i = 0; i < mTableExternalBtnHorizontalForLighting.Length; ++i)
            {
                if (mTableExternalBtnHorizontal[i] == null)
                    continue;
                SetExternButtonShow(i + (int) (enExternalType.Begin) + 1, false, null);
            }
        }

        /// <summary>
        /// Positions of the three amount texts under a button, in GetComponentsInChildren order.
        /// ChangeButtonImage uses the same positions 0, 1 and 2 for aOneBet, aOneBetExc and
        /// aOneBetFake.
        /// </summary>
        enum enTableTextType
        {
            Overall = 0,
            Uncomfirmed = 1,
            Comfirmed = 2
        }

        /// <summary>
        /// Undoes AddClickListener: RemoveAllListeners drops the runtime click listeners, and
        /// destroying each press component removes its callbacks into this object. Number buttons
        /// are used without null checks, while null external buttons are skipped.
        /// </summary>
        private void RemoveCliclListener()
        {
            UIGame7TableChipsPress aPress = null;
            foreach (var aBtn in mTableNumberChipsBtnHorizontal)
            {
                aBtn.onClick.RemoveAllListeners();
                aPress = aBtn.GetComponent<UIGame7TableChipsPress>();
                if (aPress != null)
                {
                    GameObject.Destroy(aPress);
                }
            }

            for (int i = 0; i < mTableNumberChipsBtnVertical.Length; i++)
            {
                var aBtn = mTableNumberChipsBtnVertical[i];
                aBtn.onClick.RemoveAllListeners();
                aPress = aBtn.GetComponent<UIGame7TableChipsPress>();
                if (aPress != null)
                {
                    GameObject.Destroy(aPress);
                }
            }

            foreach (var aBtn in mTableExternalBtnHorizontal)
            {
                if (aBtn != null)
                {
                    aBtn.onClick.RemoveAllListeners();
                    aPress = aBtn.GetComponent<UIGame7TableChipsPress>();
                    if (aPress != null)
                    {
                        GameObject.Destroy(aPress);
                    }
                }
            }

            for (int i = 0; i < mTableExternalBtnVertical.Length; i++)
            {
                var aBtn = mTableExternalBtnVertical[i];
                if (aBtn != null)
                {
                    aBtn.onClick.RemoveAllListeners();
                    aPress = aBtn.GetComponent<UIGame7TableChipsPress>();
                    if (aPress != null)
                    {
                        GameObject.Destroy(aPress);
                    }
                }
            }
        }

        /// <summary>
        /// Removes both highlight children from every lighting slot in both layouts, skipping
        /// external positions whose horizontal button is null. Null is passed as the template
        /// because the off path never uses it.
        /// </summary>
        public void RemoveAllHighLight()
        {
            for (int i = 0; i < mTableNumberChipsBtnHorizontal.Length; i++)
            {
                if (i < mTableNumberChipsBtnHorizontal.Length)
                {
                    SetHighLightImageShow(mTableNumberChipsBtnVerticalForLighting[i].GetComponent<RectTransform>(),
                        null,
                        false);
                    SetHighLightImageShow(mTableNumberChipsBtnHorizontalForLighting[i].GetComponent<RectTransform>(),
                        null,
                        false);
                }
            }

            for (int i = 0; i < mTableExternalBtnHorizontal.Length; i++)
            {
                var aBtn = mTableExternalBtnHorizontal[i];
                if (aBtn == null)
                    continue;
                int index = i;
                {
                    SetHighLightImageShow(
                        mTableExternalBtnHorizontalForLighting[index].GetComponent<RectTransform>(), null, false);
                    SetHighLightImageShow(
                        mTableExternalBtnVerticalForLighting[index].GetComponent<RectTransform>(), null, false);
                }
            }
        }

        /// <summary>
        /// Maps an array position to an enExternalType value: position 2 gives Begin + 3.
        /// </summary>
        private enExternalType GetExternalTypeFromIndex(int a)
        {
            return (enExternalType) (a + 1 + ((int) (enExternalType.Begin)));
        }
        /// <summary>
        /// Maps an enExternalType value to an array position, the inverse: Begin + 3 gives 2.
        /// Callers here only pass values strictly between Begin and End, so the result is never
        /// negative.
        /// </summary>
        private int GetIndexFromExternalType(enExternalType a)
        {
            return (int) (a) - (int) (enExternalType.Begin) - 1;
        }

        /// <summary>
        /// RemoveCliclListener must run before the arrays are set to null because it iterates them.
        /// The remaining lines drop references held by this component.
        /// </summary>
        private void OnDestroy()
        {
            RemoveCliclListener();
            mTableNumberChipsBtnHorizontal = null;
            mTableNumberChipsBtnVertical = null;
            mTableExternalBtnHorizontal = null;
            mTableExternalBtnVertical = null;
            mTableNumberChipsBtnHorizontalForLighting = null;
            mTableNumberChipsBtnVerticalForLighting = null;
            mTableExternalBtnHorizontalForLighting = null;
            mTableExternalBtnVerticalForLighting = null;
            onExternClickEvent = null;
            onNumberClickEvent = null;
            ShanShuoTweener1 = null;
            ShanShuoTweener2 = null;
        }

        #region 开奖

        /// <summary>
        /// Returns the first active RectTransform below the component's first child. Position 0 of
        /// GetComponentsInChildren is that child's own RectTransform, so position 1 is the next one
        /// in hierarchy order.
        /// </summary>
        public RectTransform GetHorizontalRect()
        {
            return transform.GetChild(0).GetComponentsInChildren<RectTransform>()[1];
        }

        /// <summary>
        /// Same lookup under the component's second child.
        /// </summary>
        public RectTransform GetVerticalRect()
        {
            return transform.GetChild(1).GetComponentsInChildren<RectTransform>()[1];
        }

        #endregion

        
    }
}
