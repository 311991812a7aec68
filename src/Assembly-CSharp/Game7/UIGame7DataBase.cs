/*
 * Keeps at most one of four data pages visible (payout, statistic, history and a second
 * payout-type page used as the limit page) and routes incoming data to the right one. Init or
 * MyStart must run before anything else, because they fill the page fields from child components
 * and then hide every page. ShowDataPage and its duplicate OpenDataPage close whichever page is
 * current and then show the requested one, or leave it closed in toggle mode. CurShowingPage is
 * the only state these methods share with the query, default-page and close-all methods.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Runtime.CompilerServices;

namespace Game7
{
    public class UIGame7DataBase : MonoBehaviour
    {
        private UIGame7DataPayout mDataPayout;
        private UIGame7DataStatistic mDataStatistic;
        private UIGame7DataHistory mDataHistory;
        private UIGame7DataPayout mDataLimit;
        public enum enDataPageType
        {
            Payout,
            Statistic,
            History,
            Limit
        }
        /// <summary>
        /// Points at the visible page, or is null when none is visible. The show methods set it,
        /// while a toggle-off and CloseAllPage or HideAllPages clear it.
        /// </summary>
        private UIGame7DataBase CurShowingPage = null;
        private void Show()
        {
            gameObject.SetActive(true);
        }
        /// <summary>
        /// Returns true when a page ends up visible. Example: with Payout showing, calling
        /// ShowDataPage(History, true) hides Payout, shows History and returns true. Calling
        /// ShowDataPage(Payout, true) instead hides Payout, leaves nothing showing and returns
        /// false.
        /// </summary>
        public bool ShowDataPage(enDataPageType pageType, bool toggle = false)
        {
            UIGame7DataBase page = null;
            // The current page is closed before the request is examined, so a toggle-off needs no
            // extra step to hide it.
            if (CurShowingPage != null)
            {
                CurShowingPage.Close();
            }
            switch (pageType)
            {
                case enDataPageType.Payout:
                    page = mDataPayout;
                    break;
                case enDataPageType.Statistic:
                    page = mDataStatistic;
                    break;
                case enDataPageType.History:
                    page = mDataHistory;
                    break;
                case enDataPageType.Limit:
                    page = mDataLimit;
                    break;
            }
            // In toggle mode a repeated request for the current page acts as a close. Without
            // toggle the page is always reshown.
            if (toggle)
            {
                if (CurShowingPage != page)
                {
                    CurShowingPage = page;
                }
                else
                {
                    CurShowingPage = null;
                    return false;
                }
            }
            else
            {
                CurShowingPage = page;
            }
            CurShowingPage.Show();
            return true;
        }
        /// <summary>
        /// Behaves the same as ShowDataPage, except that toggle has no default value.
        /// </summary>
        public bool OpenDataPage(enDataPageType pageType, bool toggle)
        {
            UIGame7DataBase page = null;
            if (CurShowingPage != null)
            {
                CurShowingPage.Close();
            }
            switch (pageType)
            {
                case enDataPageType.Payout:
                    page = mDataPayout;
                    break;
                case enDataPageType.Statistic:
                    page = mDataStatistic;
                    break;
                case enDataPageType.History:
                    page = mDataHistory;
                    break;
                case enDataPageType.Limit:
                    page = mDataLimit;
                    break;
            }
            if (toggle)
            {
                if (CurShowingPage != page)
                {
                    CurShowingPage = page;
                }
                else
                {
                    CurShowingPage = null;
                    return false;
                }
            }
            else
            {
                CurShowingPage = page;
            }
            CurShowingPage.Show();
            return true;
        }
        /// <summary>
        /// Initialisation order matters: fields are filled first, then the statistic page is
        /// initialised, and only after that are all pages hidden. MyStart repeats the same steps.
        /// </summary>
        public void Init()
        {
            mDataPayout = GetComponentInChildren<UIGame7DataPayout>();
            mDataStatistic = GetComponentInChildren<UIGame7DataStatistic>();
            mDataHistory = GetComponentInChildren<UIGame7DataHistory>();
            // The limit page is the second UIGame7DataPayout in child order, so at least two must
            // exist under this object.
            mDataLimit = GetComponentsInChildren<UIGame7DataPayout>()[1];
            mDataStatistic.Init();
            mDataPayout.Close();
            mDataStatistic.Close();
            mDataHistory.Close();
            mDataLimit.Close();
        }
        public void MyStart()
        {
            mDataPayout = GetComponentInChildren<UIGame7DataPayout>();
            mDataStatistic = GetComponentInChildren<UIGame7DataStatistic>();
            mDataHistory = GetComponentInChildren<UIGame7DataHistory>();
            mDataLimit = GetComponentsInChildren<UIGame7DataPayout>()[1];
            mDataStatistic.Init();
            mDataPayout.Close();
            mDataStatistic.Close();
            mDataHistory.Close();
            mDataLimit.Close();
        }
        /// <summary>
        /// This method, the next two methods and CurPageIsHistory all give the same answer: whether
        /// the history page is the current one.
        /// </summary>
        public bool CurIsHistoryPageOpen()
        {
            return CurShowingPage == mDataHistory;
        }
        public bool IsHistoryPageShowing()
        {
            return CurShowingPage == mDataHistory;
        }
        public bool IsHistoryOpen()
        {
            return CurShowingPage == mDataHistory;
        }
        /// <summary>
        /// Because mDataHistory is typed as UIGame7DataHistory, this call uses that class's
        /// ClearData, which removes the history rows. ClearHistory does the same.
        /// </summary>
        public void ClearData()
        {
            mDataHistory.ClearData();
        }
        public void ClearHistory()
        {
            mDataHistory.ClearData();
        }
        private void Close()
        {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Data goes to the chosen page whether or not that page is visible. ApplyData is
        /// identical.
        /// </summary>
        public void SetData(enDataPageType pageType, object data)
        {
            switch (pageType)
            {
                case enDataPageType.Payout:
                    mDataPayout.SetData(data);
                    break;
                case enDataPageType.Statistic:
                    mDataStatistic.SetData(data);
                    break;
                case enDataPageType.History:
                    mDataHistory.SetData(data);
                    break;
                case enDataPageType.Limit:
                    mDataLimit.SetData(data);
                    break;
            }
        }
        public void ApplyData(enDataPageType pageType, object data)
        {
            switch (pageType)
            {
                case enDataPageType.Payout:
                    mDataPayout.SetData(data);
                    break;
                case enDataPageType.Statistic:
                    mDataStatistic.SetData(data);
                    break;
                case enDataPageType.History:
                    mDataHistory.SetData(data);
                    break;
                case enDataPageType.Limit:
                    mDataLimit.SetData(data);
                    break;
            }
        }
        public bool CurIsStatisticPageOpen()
        {
            return CurShowingPage == mDataStatistic;
        }
        public bool IsStatisticOpen()
        {
            return CurShowingPage == mDataStatistic;
        }
        /// <summary>
        /// Closes every page directly, not just the current one, so any page shown outside
        /// CurShowingPage is hidden as well. HideAllPages is identical.
        /// </summary>
        public void CloseAllPage()
        {
            CurShowingPage = null;
            mDataHistory.Close();
            mDataStatistic.Close();
            mDataPayout.Close();
            mDataLimit.Close();
        }
        public void HideAllPages()
        {
            CurShowingPage = null;
            mDataHistory.Close();
            mDataStatistic.Close();
            mDataPayout.Close();
            mDataLimit.Close();
        }
        /// <summary>
        /// Shows Payout only when no page is current and the root reports a horizontal screen. In
        /// any other case nothing changes. ShowDefaultPage is identical.
        /// </summary>
        public void OpenDefaultPage()
        {
            if (CurShowingPage == null && UIGame7Root.Instance.GetCurScenceStatus() == enSceneStatus.HorizontalScreen)
            {
                CurShowingPage = mDataPayout;
                CurShowingPage.Show();
            }
        }
        public void ShowDefaultPage()
        {
            if (CurShowingPage == null && UIGame7Root.Instance.GetCurScenceStatus() == enSceneStatus.HorizontalScreen)
            {
                CurShowingPage = mDataPayout;
                CurShowingPage.Show();
            }
        }
        public bool CurPageIsHistory
        {
            get
            {
                return CurShowingPage == mDataHistory;
            }
        }
        /// <summary>
        /// Opens the page only when nothing is showing, using non-toggle mode. Returns false and
        /// changes nothing if a page is already current. OpenIfNoneShowing is identical.
        /// </summary>
        public bool SpecialOpen(enDataPageType pageType)
        {
            if (CurShowingPage == null)
            {
                ShowDataPage(pageType);
                return true;
            }
            return false;
        }
        public bool OpenIfNoneShowing(enDataPageType pageType)
        {
            if (CurShowingPage == null)
            {
                ShowDataPage(pageType);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Drops the page references so that nothing is reached through this object after it is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            mDataPayout = null;
            mDataStatistic = null;
            mDataHistory = null;
            mDataLimit = null;
            CurShowingPage = null;
        }
    }
}
