/*
 * Sets the Text component on the same GameObject to a localized string, turning each "<br>" into a
 * newline. It refreshes on enable and on start, and every setter stores the new ID into locID
 * before refreshing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIGame11LocText : MonoBehaviour
{
	// serialized
	public int locID;
	public LocKey locType;

	void RefreshOnEnable()
	{
		UpdateUI();
	}

	void OnEnable()
	{
		UpdateUI();
	}

	void Start()
	{
		UpdateUI();
	}

	public void UpdateUI()
	{
		string name = string.Empty;

		// A positive locID always wins, so locType applies only while locID is 0 or negative.
		if (locID > 0)
		{
			name = LocManager.GetInstance().GetText((LocKey)locID);
		}
		else
		{
			name = LocManager.GetInstance().GetText(locType);
		}

		// A null or empty lookup result clears the text instead of keeping the old one.
		if (name != null && name.Length > 0)
		{
			this.GetComponent<Text>().text = name.Replace("<br>", "\n");
		}
		else
		{
			this.GetComponent<Text>().text = string.Empty;
		}
	}

	public void SetLocID(int id)
	{
		locID = id;
		UpdateUI();
	}
	
	#region 已弃置
	public void SetLocID(LocKey id)
	{
		locID = (int)id;
		UpdateUI();
	}

	public void SetLocTypeInt(int Typeid)
	{
		locID = Typeid;
		UpdateUI();
	}

	public void SetLocType(LocKey id)
	{
		locID = (int)id;
		UpdateUI();
	}
	
	public void UpdateMyUI()
	{
		string name = string.Empty;
		
		if (locID > 0)
		{
			name = LocManager.GetInstance().GetText((LocKey)locID);
		}
		else
		{
			name = LocManager.GetInstance().GetText(locType);
		}
		
		if (name != null && name.Length > 0)
		{
			this.GetComponent<Text>().text = name.Replace("<br>", "\n");
		}
		else
		{
			this.GetComponent<Text>().text = string.Empty;
		}
	}
	#endregion

	void RefreshOnStart()
	{
		UpdateUI();
	}
}
