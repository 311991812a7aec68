using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 出牌队列中的牌堆画面
/// </summary>
public class UIBig2CardItem : MonoBehaviour
{

	#region - public field
	// orginal play info retrieved from gameEngine
	[HideInInspector]
	public string mFixPlayInfo;
	[HideInInspector]
	public int mCurNum;
	#endregion
	
	#region - game-special function

	/// <summary>
	/// set data of this script
	/// </summary>
	/// <param name="data">fixPlayInfo from GameEngine</param>
	/// <param name="index">current card group's number</param>
	public void SetData(string data, int index)
	{
		mFixPlayInfo = data;
		mCurNum = index;
		this.name = index.ToString();

		// hide all card
		for (int i = 0; i < 5; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(false);
		}
		// show card
		string[] ids = data.Split(new char[]{ '?'});
		this.gameObject.SetActive(true);
		// Each id ends with '?', so the last split part is empty and skipped. "12?34?" gives three
		// parts and shows two cards.
		for (int i = 0; i < ids.Length - 1; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(true);
			// A non-numeric part throws here, after earlier slots were already changed.
			int tmp = int.Parse(ids[i]);

			this.transform.GetChild(i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(tmp);
		}
	}
	/// <summary>
	/// Does the same as SetData.
	/// </summary>
	public void UpdateData(string playInfo, int index)
	{
		mFixPlayInfo = playInfo;
		mCurNum = index;
		this.name = index.ToString();
		
		// hide all card
		for (int i = 0; i < 5; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(false);
		}
		// show card
		string[] ids = playInfo.Split(new char[]{ '?'});
		this.gameObject.SetActive(true);
		for (int i = 0; i < ids.Length - 1; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(true);
			int tmp = int.Parse(ids[i]);
			
			this.transform.GetChild(i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(tmp);
		}
	}

	#endregion
}
