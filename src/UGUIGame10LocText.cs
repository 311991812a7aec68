/*
 * Shows a localized string from the LocManager singleton in this object's UI Text, reapplying it
 * on Start, OnEnable and after every setter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UGUIGame10LocText : MonoBehaviour
{
	public int locID;

	public LocKey locType;

	public void SetKind(LocKey kind)
	{
		this.locID = (int)kind;
		this.UpdateText();
	}

	private void Start()
	{
		this.UpdateText();
	}

	public void SetLocID(int id)
	{
		this.locID = id;
		this.UpdateText();
	}

	public void SetLocKind(LocKey kind)
	{
		this.locID = (int)kind;
		this.UpdateText();
	}

	public void SetID(int id)
	{
		this.locID = id;
		this.UpdateText();
	}

	private void OnEnable()
	{
		this.UpdateText();
	}

	public void Refresh()
	{
		this.UpdateText();
	}

	public void UpdateText()
	{
		string text = string.Empty;
		// Any locID of zero or less falls back to the locType field.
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
			// Each "<br>" marker becomes a line break, while a null or empty result clears the
			// label.
			base.GetComponent<Text>().text = text.Replace("<br>", "\n");
		}
		else
		{
			base.GetComponent<Text>().text = string.Empty;
		}
	}
}
