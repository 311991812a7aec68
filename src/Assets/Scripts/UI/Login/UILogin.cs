/*
 * Sets up the login screen. On start it hands the lobby and game music clips to the login manager
 * and plays the login music unless a saved option turns it off. It then uses the first IP entry of
 * the config data to choose between a test connection and the normal update check.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UILogin : MonoBehaviour 
{
	[SerializeField]
	private Text showTestWord;

	[SerializeField]
	private AudioClip mLobbyBGMClip;
	[SerializeField]
	private AudioClip mGameBGMClip;
	void Start () 
	{

		LMMonoSingleton<LoginManager>.GetInstance ().SetAudioClip (mLobbyBGMClip,mGameBGMClip);
		
		// The default of 0 means music plays when no option has been saved; any nonzero saved
		// value mutes it.
		int bgmValue = PlayerPrefs.GetInt(OptionPref.S_Bgm, 0);
		if(bgmValue == 0)
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(SoundId.LOGIN_BGM, false);
		}

		LoadTestIP ();
	}

	void LoadTestIP()
	{
		JosnConfigData data = LMMonoSingleton<GameManager>.GetInstance ().ReadConfigJsonData ();
		if (data != null) {
			List<IPData> ids = data.ip_data;
			// If the config is null or has no IP entries, nothing else happens: the label stays
			// unchanged, the rule page is not opened, and there is no update check or connection.
			if (ids != null && ids.Count > 0) {
				IPData id = ids [0];
				if (id.ip != null && id.ip != string.Empty) {
					showTestWord.text = "Test Mode";
				} else {
					showTestWord.text = string.Empty;
				}
				UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
				// An empty or null ip takes the update-check path; otherwise the client connects
				// straight to that entry's ip and port.
				if (id.ip == null || id.ip == string.Empty) {
					LMMonoSingleton<Boot>.GetInstance ().CheckUpdate ();
				} else {
					LMMonoSingleton<Boot>.GetInstance ().Connect (id.ip, id.port);
				}
			}
		}
	}
}
