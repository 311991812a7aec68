/*
 * One row of the FiveDragonNew room list. SetData shows the room number, the player name and the
 * minor and mini scores as balances, then switches the button to PLAY when the room has no player
 * or to VIEW otherwise. Clicking plays a UI click sound and asks LobbyManager to enter the game
 * with the stored room id. The GameObject name also records the last index shown, so calling
 * SetData again with the same index skips the refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game17New
{
    internal sealed class UIRoomDragonNewPageItem : MonoBehaviour
    {
        [SerializeField]
        private Text m_NumText;

        [SerializeField]
        private Text m_NickNameText;

        [SerializeField]
        private Text m_PlayBtnText;

        [SerializeField]
        private Text m_MinorText;

        [SerializeField]
        private Text m_MiniText;

        [SerializeField]
        private Image m_BkgImage;

        [SerializeField]
        private Image m_PlayBtnOnImage;

        [SerializeField]
        private Button m_PlayButton;

        [SerializeField]
        private GameObject m_MinorRoot;

        [SerializeField]
        private GameObject m_MiniRoot;

        [SerializeField]
        private Color m_ButtonPlayColor = Color.black;

        [SerializeField]
        private Color m_ButtonViewColor = Color.white;

        /// <summary>
        /// Set only by SetData, so a click before any data arrives sends room "0".
        /// </summary>
        private int _roomId;

        /// <summary>
        /// -1 means the row has not yet been given data.
        /// </summary>
        private int _index = -1;
        private void Start()
        {
            if (m_PlayButton != null)
            {
                // The listener is added here and removed in OnDestroy.
                m_PlayButton.onClick.AddListener(OnClickPlayButton);
            }
        }

        private void OnClickPlayButton()
        {
            print("enter room : " + name);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
            LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(((int)GameDefine.EnumGameId.FiveDragonNew).ToString(), _roomId.ToString(), -1L);
        }

        private void SetSprites(GameObject root, Sprite[] sprites)
        {
            // Including inactive children lets images hidden by an earlier call be reused.
            Image[] images = root.GetComponentsInChildren<Image>(true);
            // A null sprite array hides every image under the root.
            if (sprites == null)
            {
                for (int i = 0; i < images.Length; i++)
                {
                    images[i].gameObject.SetActive(false);
                }
                return;
            }
            // Missing images are cloned from the first one. For example, 2 images and 5 sprites
            // create 3 clones and a combined array of length 5.
            if (images.Length < sprites.Length)
            {
                Image[] array2 = CreateClones(images[0].gameObject, sprites.Length - images.Length);
                Image[] imageCollection = new Image[sprites.Length];
                images.CopyTo(imageCollection, 0);
                array2.CopyTo(imageCollection, images.Length);
                images = imageCollection;
            }
            // Images beyond the sprite count are hidden, not destroyed, so they can be reused
            // later.
            for (int i = 0; i < images.Length; i++)
            {
                if (i < sprites.Length)
                {
                    images[i].sprite = sprites[i];
                    images[i].gameObject.SetActive(true);
                }
                else
                {
                    images[i].gameObject.SetActive(false);
                }
            }
        }

        private Image[] CreateClones(GameObject template, int count)
        {
            Image[] array = new Image[count];
            for (int i = 0; i < count; i++)
            {
                // Each clone goes under the template's parent with unit scale and zero local
                // position, and is active.
                GameObject gameObject = UnityEngine.Object.Instantiate(template, template.transform.parent);
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.SetActive(true);
                array[i] = gameObject.GetComponent<Image>();
            }

            return array;
        }

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        internal bool SetData(int index, UIRoomDragonNewPage.RoomInfo room)
        {
            gameObject.SetActive(true);
            // If the name already equals the index, for example "3" for index 3, the method
            // returns false and leaves every field unchanged, even if the room data differs. The
            // row has still been activated.
            if (gameObject.name.CompareTo(index.ToString()) == 0)
            {
                return false;
            }

            // Renaming comes first so that the next call with the same index takes the early
            // return.
            name = index.ToString();
            // Only even indexes show the background, which gives alternating rows: 0, 2 and 4 are
            // shaded.
            m_BkgImage.enabled = (index % 2 == 0);
            m_NumText.text = room.roomId.ToString();
            m_NickNameText.text = room.playerName;
            m_MinorText.text = StringUtils.FormatBalanceStr(room.MinorScore);
            m_MiniText.text = StringUtils.FormatBalanceStr(room.MiniScore);
            // A null or empty player name means the room is free, so it gets PLAY.
            SetPlayMode(string.IsNullOrEmpty(room.playerName));
            _roomId = room.roomId;
            _index = index;
            return true;
        }

        private void OnDestroy()
        {
            if (m_PlayButton != null)
            {
                m_PlayButton.onClick.RemoveListener(OnClickPlayButton);
                m_PlayButton = null;
            }

            // Not every serialized reference is cleared here; m_NickNameText, m_MinorText and
            // m_MiniText are left set.
            m_NumText = null;
            m_PlayBtnText = null;
            m_BkgImage = null;
            m_PlayBtnOnImage = null;
            m_MinorRoot = null;
            m_MiniRoot = null;
            m_PlayButton = null;
        }

        private void SetPlayMode(bool canPlay)
        {
            // With canPlay, the on-image is shown with "PLAY" in the play colour. Otherwise the
            // image is hidden and the text reads "VIEW" in the view colour.
            m_PlayBtnOnImage.enabled = canPlay;
            m_PlayBtnText.text = ((!canPlay) ? "VIEW" : "PLAY");
            m_PlayBtnText.color = (canPlay ? m_ButtonPlayColor : m_ButtonViewColor);
        }
    }
}
