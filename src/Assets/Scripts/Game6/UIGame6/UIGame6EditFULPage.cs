/*
 * Runs a dialog in which exactly one of several buttons is highlighted by swapping its Image
 * sprite between mSelectSp and mUnSelectSp. OpenEidtFULPage preselects a button from a 1-based
 * number. HandleSelectEvent moves the highlight. On confirm, the selected button's GameObject name
 * is parsed as an integer and passed to UIGame6Root.SendFulSet. All three steps share mSelectBtn.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game6
{
    /// <summary>
    /// edit full page
    /// </summary>
    public class UIGame6EditFULPage : UIGame6DialogBase
    {
        [SerializeField]
        private GameObject mUIRootObj;

        [SerializeField]
        private Button mCloseButton;

        [SerializeField]
        private Button mBkgButton;

        [SerializeField]
        private Button[] mSelectButton;

        [SerializeField]
        private Button mConfirmButton;

        /// <summary>
        /// The pair of sprites that ChangeButtonSelect toggles between; a button counts as selected
        /// only while its Image shows mSelectSp.
        /// </summary>
        [SerializeField]
        private Sprite mSelectSp;
        [SerializeField]
        private Sprite mUnSelectSp;

        /// <summary>
        /// The currently highlighted button, set by OpenEidtFULPage and HandleSelectEvent and
        /// cleared after confirm.
        /// </summary>
        private Button mSelectBtn;


        private void Start()
        {
            base.Start();
            AddButtonListener();
        }

        private void OnDestroy()
        {
            base.OnDestroy();
            RemoveButtonListener();
        }

        /// <summary>
        /// remove all click listener.
        /// </summary>
        private void RemoveButtonListener()
        {
            mCloseButton.onClick.RemoveListener(HandleCloseEvent);
            mCloseButton = null;

            mBkgButton.onClick.RemoveListener(HandleCloseEvent);
            mBkgButton = null;

            for (int i = 0; i < mSelectButton.Length; i++)
            {
                int index = i;
                mSelectButton[index].onClick.RemoveListener(() => HandleSelectEvent(mSelectButton[index]));
                mSelectButton[index] = null;
            }
            mSelectButton = null;

            mConfirmButton.onClick.RemoveListener(HandleConfirmEvent);
            mConfirmButton = null;

        }


        /// <summary>
        /// handle close event.
        /// </summary>
        private void HandleCloseEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLOSE));
            UIManager.RemovePageByName(UIGame6Config.S_GAME6_EDITFULPAGE);
        }

        /// <summary>
        /// handle confirm event.
        /// </summary>
        private void HandleConfirmEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));
            HandleCloseEvent();
            // The button's GameObject name must be integer text ("3" sends 3), or int.Parse
            // throws; mSelectBtn is null if OpenEidtFULPage never ran.
            UIGame6Root.GetInstance().SendFulSet(int.Parse(mSelectBtn.name));
            mSelectBtn = null;
        }

        /// <summary>
        /// listener all click listener.
        /// </summary>
        private void AddButtonListener()
        {
            mCloseButton.onClick.AddListener(HandleCloseEvent);
            mBkgButton.onClick.AddListener(HandleCloseEvent);
            for (int i = 0; i < mSelectButton.Length; i++)
            {
                // Each closure needs its own copy, because a lambda capturing i would read its
                // final value, Length, when clicked.
                int index = i;
                mSelectButton[index].onClick.AddListener(() => HandleSelectEvent(mSelectButton[index]));
            }
            mConfirmButton.onClick.AddListener(HandleConfirmEvent);
        }

        /// <summary>
        /// open edit FUL page.
        /// </summary>
        public void OpenEidtFULPage(int num)
        {
            // num is 1-based: 1 picks mSelectButton[0], and 0 or any value above Length throws
            // IndexOutOfRangeException.
            mSelectBtn = mSelectButton[num - 1];
            // Because ChangeButtonSelect toggles, this highlights the button only if it currently
            // shows a sprite other than mSelectSp.
            ChangeButtonSelect(mSelectButton[num - 1]);
        }

        /// <summary>
        /// handle select event.
        /// </summary>
        private void HandleSelectEvent(Button selectButton)
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetSevenPokerClipString(SevenPokerSound.SevenPoker_CLICK));
            // Toggling the old button first and then the new one moves the highlight: A goes from
            // selected to unselected and B goes the other way. Clicking the same button again
            // toggles it twice, so it stays selected.
            ChangeButtonSelect(mSelectBtn);
            ChangeButtonSelect(selectButton);
            mSelectBtn = selectButton;
        }

        /// <summary>
        /// change button select.
        /// </summary>
        /// <param name="button"></param>
        private void ChangeButtonSelect(Button button)
        {
            if (button != null)
            {
                Image mBtnImage = button.gameObject.GetComponent<Image>();
                // Any sprite other than mSelectSp, including one not from this pair, becomes
                // mSelectSp.
                mBtnImage.sprite = mBtnImage.sprite == mSelectSp ? mUnSelectSp : mSelectSp;
            }
        }
    }
}
