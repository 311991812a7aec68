/*
 * Shows one player's row in a game-history detail view: the seat badge, name, head icon, a
 * win/loss chip sized to its text, the running total, and up to 13 card images. SetData and
 * SetHistoryData receive server card numbers. SetHallData converts each one into a three-digit
 * code whose hundreds digit is a group and whose last two digits are the rank. OringalSetCard then
 * sorts those codes and shifts rank 1 and rank 2 cards toward the end, and SetImageData maps each
 * code back to a sprite. originalCard is the shared list these steps read and rewrite in place.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using ClientProto;

/// <summary>
/// 牌局历史详情--我的数据
/// </summary>
public class HistoryMy : MonoBehaviour {



	/// <summary>
	/// Holds the converted codes for the cards currently shown. SetHallData rebuilds it, and
	/// SetImageData reuses it when passed null.
	/// </summary>
	List<int> originalCard = new List<int>();
	#region - variable
	
	[SerializeField]
	private GameObject jetton;
	
	[SerializeField]
	private Image head;
	
	[SerializeField]
	private Text myCoin;
	
	[SerializeField]
	private Text myName;

	[SerializeField]
	private Transform cardNormal;

	[SerializeField]
	private Image Arrow;

	[SerializeField]
	private Image sitNum;

	[SerializeField]
	private Sprite[] numImg;

	#endregion
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	public void SetData(int seartNum,int[] cards,long coin,long allmy,string name,int icon = 0)
	{

		List<int> cardslist = new List<int>();
		// Zero counts as a gain and gets the first arrow sprite; only negative amounts get the
		// second.
		if (coin >= 0)
		{
			Arrow.sprite = UIGame14Root.GetInstance().Arrows[0];
		}
		else 
		{
			Arrow.sprite = UIGame14Root.GetInstance().Arrows[1];
		}

		// Resetting TextBet to the origin before measuring keeps the +20 shift below from piling
		// up on repeated calls.
		jetton.transform.Find("TextBet").localPosition = new Vector3(0, 0, 0);
		jetton.transform.Find("TextBet").GetComponent<Text>().text = StringUtils.FormatBalanceStr(coin);

		// Layout follows the text's preferred width w. For example, w = 100 gives a 160x25 chip
		// with the text at x 20, the icon at x -46 and the arrow at x -70, so the chip grows with
		// the amount string.
		float textwitch = jetton.transform.Find("TextBet").GetComponent<Text>().preferredWidth;
		jetton.transform.Find("TextBet").localPosition = new Vector3(jetton.transform.Find("TextBet").localPosition.x + 20, jetton.transform.Find("TextBet").localPosition.y, 0);
		jetton.GetComponent<RectTransform> ().sizeDelta = new Vector2 (textwitch + 60, 25);
		jetton.transform.Find("Image").localPosition = new Vector3(-(textwitch/2 - 4), 0, 0);
		jetton.transform.Find("ImgArrow").localPosition = new Vector3(-(textwitch/2 + 20), 0, 0);

		myCoin.text = StringUtils.FormatBalanceStr(allmy);
		myName.text = name;
		head.sprite = UIManager.GetImageSpriteByAtlas(icon);
		Debug.Log("我的座位是+++++++++++" + seartNum);
		// seartNum indexes numImg directly, so it must lie within that array's bounds.
		sitNum.sprite = this.numImg[seartNum];
		// With no cards, the card row is hidden and originalCard keeps whatever the previous call
		// left in it.
		if (cards.Length == 0)
		{
			cardNormal.gameObject.SetActive(false);
			return;
		}
		cardNormal.gameObject.SetActive(true);

		for (int i = 0; i < cards.Length;i++)
		{
			cardslist.Add(cards[i]);
		}
		SetHallData(cardslist);
	}

	//牌记录完整信息
	private void SetHallImageData(List<int> cardsList)
	{
		if (cardsList == null)
		{
			cardsList = originalCard;
		}
		// The row has exactly 13 slots, named "1" to "13" under cardNormal; slots past the list's
		// length are hidden.
		for (int i = 0; i < 13; i++)
		{

			if (i >= cardsList.Count)
			{
				cardNormal.Find((i + 1).ToString()).gameObject.SetActive(false);
			}
			else
			{
				// Reverses the code conversion back to the server number for GetGameTable: group 1
				// adds 0, group 2 adds 32, group 3 adds 16 and group 4 adds 48. For example, 304
				// gives 4 + 16 = 20. A -1 code divides to 0, matches no case, and leaves that
				// slot's sprite unchanged.
				switch (cardsList[i]/100)
				{
				case 1:
					cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(cardsList[i] % 100);
					break;
				case 2:
					cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(cardsList[i] % 100 + 32);
					break;
				case 3:
					cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(cardsList[i] % 100 + 16);
					break;
				case 4:
					cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(cardsList[i] % 100 + 48);
					break;
				}
			}

		}
	}

	//将收到的牌型数据进行转化
	public int ChangeCardData(int card)
	{
		int value = 0;
		// Four bands of 13 server numbers map to codes: 1..13 to 101..113, 17..29 to 301..313,
		// 33..45 to 201..213, and 49..61 to 401..413. For example, 20 becomes 304. Any other
		// number is logged as an error and returns -1.
		if (card >= 1 && card <= 13)
		{
			value = card;
			value = value + 100;
			return value;
		}
		else if (card >= 17 && card <= 29)
		{
			value = card - 16;
			value = value + 300;
			return value;
		}
		else if (card >= 33 && card <= 45)
		{
			value = card - 32;
			value = value + 200;
			return value;
		}
		else if (card >= 49 && card <= 61)
		{		
			value = card - 48;
			value = value + 400;
			return value;
		}
		Debug.LogError("服务器发送下来的数字为++++++++++++++++++++ " + card);
		return -1;
		
	}
	

	private void SetHeadCard(List<int> cardsList)
	{
		originalCard.Clear();
		for (int i = 0; i < cardsList.Count; i++)
		{
			originalCard.Add(ChangeHistoryCardData(cardsList[i]));
		}
		OringalSetCard();
	}

	private void OnInit()
	{
	}

	//数字对应牌值
	private void SetImageData(List<int> cardsList)
	{
		
		if (cardsList == null)
		{
			cardsList = originalCard;
		}
		
		for (int i = 0; i < 13; i++)
		{
			
			if (i >= cardsList.Count)
			{
				cardNormal.Find((i + 1).ToString()).gameObject.SetActive(false);
			}
			else
			{
				switch (cardsList[i]/100)
				{
				case 1:
					cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(cardsList[i] % 100);
					break;
				case 2:
					cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(cardsList[i] % 100 + 32);
					break;
				case 3:
					cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(cardsList[i] % 100 + 16);
					break;
				case 4:
					cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetGameTable(cardsList[i] % 100 + 48);
					break;
				}
			}
		}
	}


	//控制数据高度（玩家牌局）
	List<int> OringalCardData(List<int> allcard)
	{
		// The first pass bubble-sorts on rank alone, swapping only on strictly greater, so cards
		// of equal rank keep their order. The second pass then orders equal ranks by hundreds
		// digit. For example, [305, 102, 205] becomes [102, 305, 205] and then [102, 205, 305].
		// The list is sorted in place and the same instance is returned.
		for (int i = 0; i < allcard.Count - 1; i++)
		{
			for (int j = 0; j < allcard.Count - 1 - i; j++)
			{
				if (allcard [j] % 100 > allcard [j + 1] % 100)
				{
					int temp = allcard [j];
					allcard [j] = allcard [j + 1];
					allcard [j + 1] = temp;
				}
			}
		}
		
		for (int i = 0; i < allcard.Count - 1; i++)
		{
			
			for (int j = 0; j < allcard.Count - 1 - i; j++)
			{
				if (allcard [j] % 100 == allcard [j + 1] % 100 && allcard [j] / 100 > allcard [j + 1] / 100)
				{
					int temp = allcard [j];
					allcard [j] = allcard [j + 1] ;
					allcard [j + 1] = temp ;
				}
			}
		}
		
		return allcard;
	}

	
	//控制数据高度(大厅牌局)
	List<int> OringalHallCardData(List<int> allcard)
	{
		// Same two-pass ordering as OringalCardData, applied in place.
		for (int i = 0; i < allcard.Count - 1; i++)
		{
			for (int j = 0; j < allcard.Count - 1 - i; j++)
			{
				if (allcard [j] % 100 > allcard [j + 1] % 100)
				{
					int temp = allcard [j];
					allcard [j] = allcard [j + 1];
					allcard [j + 1] = temp;
				}
			}
		}
		
		for (int i = 0; i < allcard.Count - 1; i++)
		{
			
			for (int j = 0; j < allcard.Count - 1 - i; j++)
			{
				if (allcard [j] % 100 == allcard [j + 1] % 100 && allcard [j] / 100 > allcard [j + 1] / 100)
				{
					int temp = allcard [j];
					allcard [j] = allcard [j + 1] ;
					allcard [j + 1] = temp ;
				}
			}
		}
		
		return allcard;
	}
	
	void OringalSetCard()
	{
		
		// Sorting comes first so that the two SwitchCard calls rotate rank-1 and then rank-2 cards
		// toward the end of an already ordered list.
		originalCard = OringalCardData(originalCard);
		SwitchCard(1);
		SwitchCard(2);
		
		SetImageData(originalCard);
	}

	void SortAndShowCards()
	{
		originalCard = OringalCardData(originalCard);
		SwitchCard(1);
		SwitchCard(2);

		SetImageData(originalCard);
	}

	private void OnRefresh()
	{
	}

	//牌记录，第一张牌
	public int ChangeHistoryCardData(int card)
	{
		int value = 0;
		// Uses the same band mapping as ChangeCardData, returning -1 for numbers outside the four
		// bands.
		if (card >= 1 && card <= 13)
		{
			value = card;
			value = value + 100;
			return value;
		}
		else if (card >= 17 && card <= 29)
		{
			value = card - 16;
			value = value + 300;
			return value;
		}
		else if (card >= 33 && card <= 45)
		{
			value = card - 32;
			value = value + 200;
			return value;
		}
		else if (card >= 49 && card <= 61)
		{		
			value = card - 48;
			value = value + 400;
			return value;
		}
		Debug.LogError("服务器发送下来的数字为++++++++++++++++++++ " + card);
		return -1;
		
	}
	
	private void SetHallData(List<int> result)
	{
		
		// Cleared before refilling, so no codes from an earlier row survive.
		originalCard.Clear();
		for (int i = 0; i < result.Count; i++)
		{
			originalCard.Add(ChangeHistoryCardData(result[i]));
		}
		OringalSetCard();
	}

	private void SwitchCard(int type)
	{
		// Each match is moved to the last position by shifting every later card left by one. The
		// tens-digit test always holds when the rank is 1 or 2, so in practice the match depends
		// on rank alone. The outer loop repeats the scan, so a card shifted into an already
		// checked position gets another look.
		for (int i = 0; i < originalCard.Count - 1; i++)
		{
			for (int j = 0; j < originalCard.Count - 1 - i; j++)
			{
				if (originalCard[j]%100 == type && originalCard[j]/10%10 == 0)
				{
					int temp = originalCard[j];
					for (int k = j; k < originalCard.Count - 1; k++)
					{
						originalCard[k] = originalCard[k+1];
					}
					originalCard[originalCard.Count - 1] = temp;
				}
			}
		}
	}
	/// <summary>
	/// Follows the same steps as SetData: chip, totals and seat badge, then the card row through
	/// SetHallData.
	/// </summary>
	public void SetHistoryData(int seartNum,int[] cards,long coin,long allmy,string name,int icon = 0)
	{
		
		List<int> cardslist = new List<int>();
		if (coin >= 0)
		{
			Arrow.sprite = UIGame14Root.GetInstance().Arrows[0];
		}
		else 
		{
			Arrow.sprite = UIGame14Root.GetInstance().Arrows[1];
		}
		jetton.transform.Find("TextBet").localPosition = new Vector3(0, 0, 0);
		jetton.transform.Find("TextBet").GetComponent<Text>().text = StringUtils.FormatBalanceStr(coin);
		
		float textwitch = jetton.transform.Find("TextBet").GetComponent<Text>().preferredWidth;
		jetton.transform.Find("TextBet").localPosition = new Vector3(jetton.transform.Find("TextBet").localPosition.x + 20, jetton.transform.Find("TextBet").localPosition.y, 0);
		jetton.GetComponent<RectTransform> ().sizeDelta = new Vector2 (textwitch + 60, 25);
		jetton.transform.Find("Image").localPosition = new Vector3(-(textwitch/2 - 4), 0, 0);
		jetton.transform.Find("ImgArrow").localPosition = new Vector3(-(textwitch/2 + 20), 0, 0);
		myCoin.text = StringUtils.FormatBalanceStr(allmy);
		myName.text = name;
		head.sprite = UIManager.GetImageSpriteByAtlas(icon);
		Debug.Log("我的座位是+++++++++++" + seartNum);
		sitNum.sprite = this.numImg[seartNum];
		if (cards.Length == 0)
		{
			cardNormal.gameObject.SetActive(false);
			return;
		}
		cardNormal.gameObject.SetActive(true);
		
		for (int i = 0; i < cards.Length;i++)
		{
			cardslist.Add(cards[i]);
		}
		SetHallData(cardslist);
	}

	private void SwitchHallCard(int type)
	{
		for (int i = 0; i < originalCard.Count - 1; i++)
		{
			for (int j = 0; j < originalCard.Count - 1 - i; j++)
			{
				if (originalCard[j]%100 == type && originalCard[j]/10%10 == 0)
				{
					int temp = originalCard[j];
					for (int k = j; k < originalCard.Count - 1; k++)
					{
						originalCard[k] = originalCard[k+1];
					}
					originalCard[originalCard.Count - 1] = temp;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
