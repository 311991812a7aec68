/*
 * Shows one room member's profile panel in two parallel widget sets, one under a landscape root
 * and one under a portrait root. Every frame it keeps only the set that matches the screen shape
 * visible, by scaling the other root's Y to zero. SetData (or SetMemberData) fills both sets from
 * a RoomMember and slides the root image in to local X 418. The mask and first close button slide
 * it back out to 718 before asking UIManager to remove the page, while the second close button
 * removes it at once. Button listeners are added in OnEnable and removed in OnDisable, so they
 * stay registered only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ClientProto;
public class Game14ProfilePage : MonoBehaviour {
	#region - variables

	// component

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
	/// <summary>
	/// This second set of widgets gets the same icon, name and amounts as the first set in SetData,
	/// so both layouts stay in step.
	/// </summary>
	[SerializeField]
	private Button mCloseButtonS;
	[SerializeField]
	private Image mHeadIconImageS;
	[SerializeField]
	private Text mNameTextS;
	[SerializeField]
	private Text mChipsS;
	[SerializeField]
	private Text mChipsAllS;
	/// <summary>
	/// Only one of these two roots is visible at a time; the other has its Y scale set to 0 rather
	/// than being deactivated.
	/// </summary>
	[SerializeField]
	private GameObject horizontalRoot;
	[SerializeField]
	private GameObject verticalRoot;	
	#endregion

	private void OnEnable()
	{
		// Added here and removed in OnDisable, so enabling the page again does not stack duplicate
		// handlers on the same buttons.
		mCloseMask.onClick.AddListener(OnCloseButtonDown);
		mCloseButton.onClick.AddListener(OnCloseButtonDown);
		mCloseButtonS.onClick.AddListener(OnCloseButtonDownS);
	}
	private void Update () {


		// The screen counts as landscape only when width strictly exceeds height. For example,
		// 1920x1080 shows horizontalRoot, and a square screen falls to the portrait branch.
		// Because this runs every frame, a rotation while the page is open switches layouts
		// without any event.
		if (Screen.width > Screen.height)
		{
			horizontalRoot.transform.localScale = new Vector3(1, 1, 1);
			verticalRoot.transform.localScale = new Vector3(1, 0, 1);
		}
		else 
		{
			horizontalRoot.transform.localScale = new Vector3(1, 0, 1);
			verticalRoot.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	private void InitPage()
	{
	}

	void OnDestroy()
	{
		// Unity calls OnDisable before this, so the listeners have already been removed when these
		// references are dropped.
		this.mCloseMask=null;
		this.mRootImage=null;
		this.mCloseButton=null;
		this.mHeadIconImage=null;
		this.mNameText=null;
		this.mChips=null;
		this.mChipsAll=null;
		this.mCloseButtonS=null;
		this.mHeadIconImageS=null;
		this.mNameTextS=null;
		this.mChipsS=null;
		this.mChipsAllS=null;
	}

	private void Hide()
	{
		// The page is removed only in the tween's completion callback, so it stays alive for the
		// whole 0.3 s slide to local X 718.
		SoundManager.GetInstance().PlayEffect(AudioLangKey.BigTwo_Close);
		(mRootImage.rectTransform.DOLocalMoveX(718f, 0.3f, false)).SetEase(Ease.OutQuad).OnComplete(
			() => {
				UIManager.RemovePageByName(UIManager.S_GAME14_PROFILE);
			}
		);
	}
	
	public void SetData(RoomMember mem,int allcoin)
	{

		int icon = 0;
		// A null or empty icon string falls back to sprite index 0. Any other value must be a
		// decimal integer, because int.Parse throws on anything else.
		if (mem.icon == null || (mem.icon != null && mem.icon.Length == 0))
		{
			icon = 0;
		}
		else
		{
			icon = int.Parse(mem.icon);
		}
		
		this.mHeadIconImage.sprite = UIManager.GetImageSpriteByAtlas(icon);
		this.mHeadIconImageS.sprite = UIManager.GetImageSpriteByAtlas(icon);
		// The total-coins row is shown only when the member is the logged-in account. Its label is
		// the Text on the amount's parent, set from the localized prefix, and allcoin is displayed
		// only in this branch.
		if (mem.id == LoginManager.GetInstance().GetAccountBaseInfo().id)
		{
			this.mChipsAll.transform.parent.gameObject.SetActive(true);
			this.mChipsAll.transform.parent.GetComponent<Text>().text = LocManager.GetInstance().GetText(
				LocKey.KEY_GAME4_PROFILE_ALLMONEY_PRE);
			this.mChipsAll.text = StringUtils.FormatBalanceStr(allcoin);

			this.mChipsAllS.transform.parent.gameObject.SetActive(true);
			this.mChipsAllS.transform.parent.GetComponent<Text>().text = LocManager.GetInstance().GetText(
				LocKey.KEY_GAME4_PROFILE_ALLMONEY_PRE);
			this.mChipsAllS.text = StringUtils.FormatBalanceStr(allcoin);
		}
		else
		{
			this.mChipsAll.transform.parent.gameObject.SetActive(false);
			this.mChipsAllS.transform.parent.gameObject.SetActive(false);
		}
		this.mChips.text = StringUtils.FormatBalanceStr(mem.jetton);

		this.mChipsS.text = StringUtils.FormatBalanceStr(mem.jetton);

		// Logs the member's table amount and the account coin minus that amount; it changes no
		// state.
		Debug.Log("当前我拿上桌子的钱为" + mem.jetton + "   当前我还剩下" + (LoginManager.GetInstance().GetAccountBaseInfo().coin - mem.jetton));
		this.mNameText.text = mem.name;
		this.mNameTextS.text = mem.name;

		// Slides in to local X 418 over 0.4 s after a 0.1 s delay. The close paths move it back to
		// 718, so these two values are the shown and hidden positions.
		this.mRootImage.rectTransform.DOLocalMoveX(418f, 0.4f,false).SetDelay(0.1f).SetEase(Ease.OutQuad).OnComplete(
			() => {
			}
		);
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Unlike OnCloseButtonDown, this removes the page immediately with no slide-out tween.
	/// </summary>
	public void OnCloseButtonDownS()
	{
		SoundManager.GetInstance().PlayEffect(AudioLangKey.BigTwo_Close);
		UIManager.RemovePageByName(UIManager.S_GAME14_PROFILE);
	}

	private void AddListeners()
	{
		mCloseMask.onClick.AddListener(OnCloseButtonDown);
		mCloseButton.onClick.AddListener(OnCloseButtonDown);
		mCloseButtonS.onClick.AddListener(OnCloseButtonDownS);
	}

	private void OnCloseButtonDown()
	{
		SoundManager.GetInstance().PlayEffect(AudioLangKey.BigTwo_Close);
		(mRootImage.rectTransform.DOLocalMoveX(718f, 0.3f, false)).SetEase(Ease.OutQuad).OnComplete(
			() => {
				UIManager.RemovePageByName(UIManager.S_GAME14_PROFILE);
			}
		);
	}

	private void UpdateOrientation()
	{
		if (Screen.width > Screen.height)
		{
			horizontalRoot.transform.localScale = new Vector3(1, 1, 1);
			verticalRoot.transform.localScale = new Vector3(1, 0, 1);
		}
		else 
		{
			horizontalRoot.transform.localScale = new Vector3(1, 0, 1);
			verticalRoot.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	private void ClearReferences()
	{
		this.mCloseMask=null;
		this.mRootImage=null;
		this.mCloseButton=null;
		this.mHeadIconImage=null;
		this.mNameText=null;
		this.mChips=null;
		this.mChipsAll=null;
		this.mCloseButtonS=null;
		this.mHeadIconImageS=null;
		this.mNameTextS=null;
		this.mChipsS=null;
		this.mChipsAllS=null;
	}

	private void RemoveListeners()
	{
		mCloseMask.onClick.RemoveListener(OnCloseButtonDown);
		mCloseButton.onClick.RemoveListener(OnCloseButtonDown);
		mCloseButtonS.onClick.RemoveListener(OnCloseButtonDownS);
	}

	private static void OnHideComplete()
	{
		UIManager.RemovePageByName(UIManager.S_GAME14_PROFILE);
	}

	public void CloseWithSound()
	{
		SoundManager.GetInstance().PlayEffect(AudioLangKey.BigTwo_Close);
		UIManager.RemovePageByName(UIManager.S_GAME14_PROFILE);
	}

	private void OnDisable()
	{
		mCloseMask.onClick.RemoveListener(OnCloseButtonDown);
		mCloseButton.onClick.RemoveListener(OnCloseButtonDown);
		mCloseButtonS.onClick.RemoveListener(OnCloseButtonDownS);
	}

	private static void OnShowComplete()
	{
	}

	/// <summary>
	/// Fills both widget sets and starts the same slide-in as SetData.
	/// </summary>
	public void SetMemberData(RoomMember mem, int allcoin)
	{
		int icon = 0;
		if (mem.icon == null || (mem.icon != null && mem.icon.Length == 0))
		{
			icon = 0;
		}
		else
		{
			icon = int.Parse(mem.icon);
		}

		this.mHeadIconImage.sprite = UIManager.GetImageSpriteByAtlas(icon);
		this.mHeadIconImageS.sprite = UIManager.GetImageSpriteByAtlas(icon);
		if (mem.id == LoginManager.GetInstance().GetAccountBaseInfo().id)
		{
			this.mChipsAll.transform.parent.gameObject.SetActive(true);
			this.mChipsAll.transform.parent.GetComponent<Text>().text = LocManager.GetInstance().GetText(
				LocKey.KEY_GAME4_PROFILE_ALLMONEY_PRE);
			this.mChipsAll.text = StringUtils.FormatBalanceStr(allcoin);

			this.mChipsAllS.transform.parent.gameObject.SetActive(true);
			this.mChipsAllS.transform.parent.GetComponent<Text>().text = LocManager.GetInstance().GetText(
				LocKey.KEY_GAME4_PROFILE_ALLMONEY_PRE);
			this.mChipsAllS.text = StringUtils.FormatBalanceStr(allcoin);
		}
		else
		{
			this.mChipsAll.transform.parent.gameObject.SetActive(false);
			this.mChipsAllS.transform.parent.gameObject.SetActive(false);
		}
		this.mChips.text = StringUtils.FormatBalanceStr(mem.jetton);
		this.mChipsS.text = StringUtils.FormatBalanceStr(mem.jetton);

		Debug.Log("当前我拿上桌子的钱为" + mem.jetton + "   当前我还剩下" + (LoginManager.GetInstance().GetAccountBaseInfo().coin - mem.jetton));
		this.mNameText.text = mem.name;
		this.mNameTextS.text = mem.name;

		this.mRootImage.rectTransform.DOLocalMoveX(418f, 0.4f, false).SetDelay(0.1f).SetEase(Ease.OutQuad).OnComplete(
			() => {
			}
		);
	}
}
