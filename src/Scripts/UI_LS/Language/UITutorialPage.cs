/*
 * Tutorial page with Back and Play buttons. Play sounds a click and opens a fixed web address
 * through Application.OpenURL, and Back sounds a close effect and removes this page from the UI
 * manager. Listeners are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialPage : MonoBehaviour 
{

	[SerializeField]
	private Button mBackButton;
	[SerializeField]
	private Button mPlayButton;
	[SerializeField]
	private GameObject mRootObj;
	[SerializeField]
	private GameObject mItemPrefab;

	private void OnPlayClick()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
		Debug.Log ("打开教程链接");
		Application.OpenURL("https://youtu.be/FEnRBKoZjcc");
	}
	private void OnBackClick()
	{
		Debug.Log ("关闭邮件");
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
		UIManager.RemovePageByName(UIManager.S_TUTORIALPAGE_DUOMINO);
	}
	private void OnDisable()
	{
		mBackButton.onClick.RemoveListener (OnBackClick);
		mPlayButton.onClick.RemoveListener (OnPlayClick);
	}

	/// <summary>
	/// Because each OnEnable is paired with an OnDisable removal, re-enabling the page never
	/// registers a handler twice, so each click runs once.
	/// </summary>
	private void OnEnable ()
	{
		mBackButton.onClick.AddListener (OnBackClick);
		mPlayButton.onClick.AddListener (OnPlayClick);
	}

	public void Init_new()
	{
		// If either the body or its list is null, the game list is skipped.
		ClientProto.SC_CMD_GAMELIST_body gamelist = LMMonoSingleton<LoginManager>.GetInstance ().GetGamelistBody ();
		if (gamelist != null && gamelist.gamelist != null) {
			for (int i = 0; i < gamelist.gamelist.Length; i++) {
				ClientProto.GameDefineInfo one = gamelist.gamelist [i];
				string str = one.name;
			}
		}
	}

	void Start () 
	{

	}

	void OnDestroy()
	{
		mBackButton = null;
		mPlayButton = null;
		mRootObj = null;
		mItemPrefab = null;
	}


}
