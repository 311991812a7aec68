// The client's language choice, sent with login, register and the language message.
public class GameDataCenter
{
	public enum Language
	{
		enLanguage_IN,
		enLanguage_EN,
		enLanguage_TH,
	}
}
