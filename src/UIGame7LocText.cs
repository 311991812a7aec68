/*
 * Sets the Text component on this GameObject to a LocManager string whenever the component starts,
 * is enabled, or gets a new ID through one of its setters. locID wins when it is above 0,
 * otherwise locType is used. Each <br> is turned into a newline, and a null or empty lookup blanks
 * the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGame7LocText : MonoBehaviour
{
	public int locID;

	public LocKey locType;

	public void PropSetPushLoc(int slocid)
	{
		this.locID = slocid;
		this.Refresh();
	}

	public void ApplyLocType(LocKey type)
	{
		// Casting a LocKey of 0 or below gives a non-positive locID, so Refresh falls back to the
		// locType field rather than the key given here.
		this.locID = (int)type;
		this.Refresh();
	}

	public void ApplyLocID(int id)
	{
		this.locID = id;
		this.Refresh();
	}

	public void PropSetPushLoc(LocKey A_1)
	{
		this.locID = (int)A_1;
		this.Refresh();
	}

	private void Start()
	{
		this.Refresh();
	}

	public void RefreshText()
	{
		string text = string.Empty;
		if (this.locID > 0)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)this.locID);
		}
		else
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(this.locType);
		}
		if (text != null && text.Length > 0)
		{
			base.GetComponent<Text>().text = text.Replace("<br>", "\n");
		}
		else
		{
			base.GetComponent<Text>().text = string.Empty;
		}
	}

	private void OnEnable()
	{
		this.Refresh();
	}

	public void Refresh()
	{
		string text = string.Empty;
		if (this.locID > 0)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)this.locID);
		}
		else
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(this.locType);
		}
		if (text != null && text.Length > 0)
		{
			base.GetComponent<Text>().text = text.Replace("<br>", "\n");
		}
		else
		{
			base.GetComponent<Text>().text = string.Empty;
		}
	}
}
