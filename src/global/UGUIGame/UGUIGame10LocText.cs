using UnityEngine;
using UnityEngine.UI;
using System;

public class UGUIGame10LocText : MonoBehaviour
{
	public int locID;

	public LocManager.eKind locType;

	public void SetKind(LocManager.eKind kind)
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

	public void SetLocKind(LocManager.eKind kind)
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
		if (this.locID > 0)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().buc((LocManager.eKind)this.locID);
		}
		else
		{
			text = LMMonoSingleton<LocManager>.GetInstance().buc(this.locType);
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
