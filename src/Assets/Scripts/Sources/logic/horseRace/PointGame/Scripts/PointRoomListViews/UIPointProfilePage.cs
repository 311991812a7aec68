/*
 * Fills a sliding profile panel from a RoomMember and animates it in and out horizontally. Show
 * sets the head icon, name and chip count, and shows a second balance only when the member is the
 * logged-in account. It then sizes each chip label and slides the panel to x 0. The close button
 * and the mask both call OnCloseClicked, which plays a sound and calls Hide. When that tween
 * finishes, UIManager removes whichever page it reports as top.
 */
namespace PointGame
{
    using ClientProto;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIPointProfilePage : MonoBehaviour
    {
        [SerializeField]
        private Image mRootImage;
        [SerializeField]
        private Button mCloseButton;
        [SerializeField]
        private Button mCloseMask;
        [SerializeField]
        private Image mHeadIconImage;
        [SerializeField]
        private Text mNameText;
        [SerializeField]
        private Text mChips;
        [SerializeField]
        private Text mChipsAll;

        // Methods
        private void Start()
        {
        }

        private void OnEnable()
        {
            this.mCloseMask.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnCloseClicked));
            this.mCloseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnCloseClicked));
        }

        private void OnDisable()
        {
            // A new delegate still matches the one added in OnEnable, because delegates to the
            // same instance method compare equal. This keeps repeated enables from stacking
            // duplicate handlers.
            this.mCloseMask.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnCloseClicked));
            this.mCloseButton.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnCloseClicked));
        }

        private void OnDestroy()
        {
            this.mCloseMask = null;
            this.mRootImage = null;
            this.mCloseButton = null;
            this.mHeadIconImage = null;
            this.mNameText = null;
            this.mChips = null;
        }

        public void Hide()
        {
            // The target X equals the panel's own width, so it ends one width off its resting
            // spot; a 400-wide panel finishes at x 400 after 0.3 s.
            float x = this.mRootImage.rectTransform.sizeDelta.x;
            Tweener tweener = TweenSettingsExtensions.SetEase<Tweener>(ShortcutExtensions46.DOAnchorPosX(this.mRootImage.rectTransform, x, 0.3f, false), Ease.OutQuad);
            // The static callback has no link to this instance; it removes the page named as top
            // when the tween completes.
            TweenSettingsExtensions.OnComplete<Tweener>(tweener, new TweenCallback(UIPointProfilePage.OnHideComplete));
        }

        public void Show(RoomMember member)
        {
            int num = 0;
            // A null or empty icon string falls back to sprite index 0. Any other text goes
            // through int.Parse, which throws if it is not numeric.
            if (member.icon == null || member.icon.Length == 0)
            {
                num = 0;
            }
            else
            {
                num = int.Parse(member.icon);
            }
            this.mHeadIconImage.sprite = UIManager.GetImageSpriteByAtlas(num);
            if (member.id != LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id)
            {
                this.mChipsAll.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                this.mChipsAll.transform.parent.gameObject.SetActive(true);
                // Shows account coin minus this member's jetton; coin 1000 with jetton 300
                // displays 700.
                this.mChipsAll.text = StringUtils.FormatBalanceStr(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin - member.jetton);
                this.ResizeChipsText(this.mChipsAll);
            }
            this.mChips.text = StringUtils.FormatBalanceStr(member.jetton);
            this.ResizeChipsText(this.mChips);
            this.mNameText.text = member.name;
            // Returns the panel to x 0 over 0.4 s after a 0.1 s delay.
            Tweener tweener = TweenSettingsExtensions.SetEase<Tweener>(TweenSettingsExtensions.SetDelay<Tweener>(ShortcutExtensions46.DOAnchorPosX(this.mRootImage.rectTransform, 0f, 0.4f, false), 0.1f), Ease.OutQuad);
            TweenSettingsExtensions.OnComplete<Tweener>(tweener, new TweenCallback(UIPointProfilePage.OnShowComplete));
        }

        /// <summary>
        /// Labels are at least 66 wide. Wider text gets preferredWidth plus 44, plus 1 more for the
        /// label, so a width of 80 gives a label of 125 and a "bkg" of 124. The parent must hold
        /// children named "bkg" and "Image", or Find returns null and this throws.
        /// </summary>
        private void ResizeChipsText(Text text)
        {
            if (text.preferredWidth <= 66f)
            {
                text.GetComponent<RectTransform>().sizeDelta = new Vector2(66f, text.GetComponent<RectTransform>().sizeDelta.y);
                text.transform.parent.Find("bkg").GetComponent<RectTransform>().sizeDelta = new Vector2(100f, text.transform.parent.Find("Image").GetComponent<RectTransform>().sizeDelta.y);
            }
            else
            {
                text.GetComponent<RectTransform>().sizeDelta = new Vector2((44f + text.preferredWidth) + 1f, text.GetComponent<RectTransform>().sizeDelta.y);
                text.transform.parent.Find("bkg").GetComponent<RectTransform>().sizeDelta = new Vector2(44f + text.preferredWidth, text.transform.parent.Find("Image").GetComponent<RectTransform>().sizeDelta.y);
            }
        }

        private void OnCloseClicked()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLOSE);
            this.Hide();
        }

        private static void OnHideComplete()
        {
            UIManager.RemovePageByName(UIManager.GetCurTopPageName());
        }

        private static void OnShowComplete()
        {
        }
    }
}
