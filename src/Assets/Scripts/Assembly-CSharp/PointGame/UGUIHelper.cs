/*
 * Holds the Point Game page prefabs assigned in the Unity inspector on one scene instance, reached
 * through LMMonoSingleton, and hands them out through getters. Several getter pairs return the
 * same field. The static helpers open a page by passing a prefab to UIManager.ShowPageByObj, and
 * close a page through UIManager by its GameObject name.
 */
using UnityEngine;

namespace PointGame
{
	public class UGUIHelper : LMMonoSingleton<UGUIHelper>
	{
		/// <summary>
		/// A page name kept as a mutable static field, so a reassignment anywhere changes it for
		/// every reader.
		/// </summary>
		public static string S_ROOMPAGE_POINTGAME = "PointGameRoomPage";

		/// <summary>
		/// Each prefab slot is filled in the inspector, and its getters return null if the slot was
		/// left empty.
		/// </summary>
		[SerializeField]
		private GameObject m_PointGamePagePrefab;

		[SerializeField]
		private GameObject m_PointGameChatPagePrefab;

		[SerializeField]
		private GameObject m_PointGameConfirmPagePrefab;

		[SerializeField]
		private GameObject m_PointGameHistoryPagePrefab;

		[SerializeField]
		private GameObject m_PointGameJackpotPagePrefab;

		[SerializeField]
		private GameObject m_PointGameProfilePagePrefab;

		[SerializeField]
		private GameObject m_PointGameTopTipPagePrefab;

		[SerializeField]
		private GameObject m_PointGameRulesPagePrefab;

		public GameObject GetHistoryPagePrefab()
		{
			return m_PointGameHistoryPagePrefab;
		}

		public GameObject GetPointGamePagePrefab()
		{
			return m_PointGamePagePrefab;
		}

		public GameObject GetTopTipBarPagePrefab()
		{
			return m_PointGameTopTipPagePrefab;
		}

		public GameObject GetProfilePagePrefab()
		{
			return m_PointGameProfilePagePrefab;
		}

		/// <summary>
		/// Returns the same field as GetHistoryPagePrefab, so either name gives the same prefab.
		/// </summary>
		public GameObject GetHistoryPrefab()
		{
			return m_PointGameHistoryPagePrefab;
		}

		/// <summary>
		/// UIManager removes pages by GameObject name, so the page must still carry the name it was
		/// registered under. A null callPage throws before UIManager is reached.
		/// </summary>
		public static void CloseParenPage(GameObject callPage)
		{
			UIManager.RemovePageByName(callPage.name);
		}

		/// <summary>
		/// Performs only the same name-based removal as CloseParenPage.
		/// </summary>
		public static void CloseAndActiveParenPage(GameObject callPage)
		{
			UIManager.RemovePageByName(callPage.name);
		}

		public GameObject GetTopTipPagePrefab()
		{
			return m_PointGameTopTipPagePrefab;
		}

		public GameObject GetRulesPagePrefab()
		{
			return m_PointGameRulesPagePrefab;
		}

		/// <summary>
		/// Static, so a page can be opened without the singleton instance. The result is whatever
		/// UIManager.ShowPageByObj returns.
		/// </summary>
		public static GameObject ShowPrefab(GameObject prefab)
		{
			return UIManager.ShowPageByObj(prefab);
		}

		public GameObject GetRulePagePrefab()
		{
			return m_PointGameRulesPagePrefab;
		}

		public GameObject GetPagePrefab()
		{
			return m_PointGamePagePrefab;
		}

		public GameObject GetConfirmPagePrefab()
		{
			return m_PointGameConfirmPagePrefab;
		}

		public GameObject GetJackpotPagePrefab()
		{
			return m_PointGameJackpotPagePrefab;
		}

		public GameObject GetJackpotPrefab()
		{
			return m_PointGameJackpotPagePrefab;
		}

		/// <summary>
		/// Goes through the same UIManager call as ShowPrefab, with no separate popup handling
		/// here.
		/// </summary>
		public static GameObject ShowPopUpPrefab(GameObject prefab)
		{
			return UIManager.ShowPageByObj(prefab);
		}

		public GameObject GetConfirmPrefab()
		{
			return m_PointGameConfirmPagePrefab;
		}

		public GameObject GetProfilePrefab()
		{
			return m_PointGameProfilePagePrefab;
		}

		public GameObject GetChatPagePrefab()
		{
			return m_PointGameChatPagePrefab;
		}

		public GameObject GetChatPrefab()
		{
			return m_PointGameChatPagePrefab;
		}
	}
}
