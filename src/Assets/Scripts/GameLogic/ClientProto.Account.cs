/*
 * Declares the serializable request (CS_) and reply (SC_) classes for renaming, changing the icon
 * and mail. Each envelope pairs an int cmd with a body class, and the body's public fields carry
 * the data. Field names must match the JSON keys.
 */
using System;

// The account's messages: nickname and avatar (92), mail list (38), send mail (39), read or delete mail (40).
namespace ClientProto
{
	[Serializable]
	public class CS_CMD_CHANGE_NAME_body
	{
		public string name;
	}

	[Serializable]
	public class CS_CMD_CHANGE_NAME
	{
		public int cmd;
		public CS_CMD_CHANGE_NAME_body body;
	}

	[Serializable]
	public class CS_CMD_CHANGE_ICON_body
	{
		public string icon;
	}

	[Serializable]
	public class CS_CMD_CHANGE_ICON
	{
		public int cmd;
		public CS_CMD_CHANGE_ICON_body body;
	}

	[Serializable]
	public class SC_CMD_CHANGE_NAME_body
	{
		/// <summary>
		/// A single reply class serves both a name change and an icon change, so it carries both
		/// name and icon; errmsg sits beside result for the failure case.
		/// </summary>
		public bool result;
		public string errmsg;
		public string name;
		public string icon;
	}

	[Serializable]
	public class SC_CMD_CHANGE_NAME
	{
		public int cmd;
		public SC_CMD_CHANGE_NAME_body body;
	}

	[Serializable]
	public class MailItem
	{
		public string mailid;
		public string title;
		public string content;
		public string date;
		/// <summary>
		/// The field is spelled isReaded; the JSON key must match that spelling.
		/// </summary>
		public bool isReaded;
	}

	[Serializable]
	public class CS_CMD_QUERY_MAIL
	{
		/// <summary>
		/// A mail query carries only its cmd, with no body.
		/// </summary>
		public int cmd;
	}

	[Serializable]
	public class SC_CMD_QUERY_MAIL_body
	{
		public bool result;
		public MailItem[] mails;
		/// <summary>
		/// Received and sent mail come back as two separate arrays in one reply.
		/// </summary>
		public MailItem[] sentMails;
	}

	[Serializable]
	public class SC_CMD_QUERY_MAIL
	{
		public int cmd;
		public SC_CMD_QUERY_MAIL_body body;
	}

	[Serializable]
	public class CS_CMD_SEND_MAIL_body
	{
		public string title;
		public string content;
	}

	[Serializable]
	public class CS_CMD_SEND_MAIL
	{
		public int cmd;
		public CS_CMD_SEND_MAIL_body body;
	}

	[Serializable]
	public class SC_CMD_SEND_MAIL_body
	{
		public bool result;
		public string errmsg;
	}

	[Serializable]
	public class SC_CMD_SEND_MAIL
	{
		public int cmd;
		public SC_CMD_SEND_MAIL_body body;
	}

	[Serializable]
	public class SC_CMD_READ_MAIL_body
	{
		public bool result;
		public string errmsg;
		/// <summary>
		/// The read-mail request body, CS_CMD_READ_MAIL_body, is declared with the other requests
		/// in ClientProto.cs and has the same mailId and isRead fields.
		/// </summary>
		public bool isRead;
		public string mailId;
	}

	[Serializable]
	public class SC_CMD_READ_MAIL
	{
		public int cmd;
		public SC_CMD_READ_MAIL_body body;
	}
}
