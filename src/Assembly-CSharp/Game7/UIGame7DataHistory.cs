/*
 * Fills the history page with one row per history record. Each record is written into two lists,
 * one horizontal and one vertical, so that both layouts hold the same rows. A record either
 * replaces the current rows or is appended to them. Clicking a row reads the period, type and room
 * id back from that row and asks the root to request details.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    public class UIGame7DataHistory : UIGame7DataBase
    {
        [SerializeField]
        private GameObject mContentH;
        [SerializeField]
        private GameObject mContentV;
        [SerializeField]
        private GameObject mItemPrefabH;
        [SerializeField]
        private GameObject mItemPrefabV;

        private readonly string STR_FORMAT_WIN = "{WIN}";
        private readonly string STR_FORMAT_NUM = "{NUM}";
        /// <summary>
        /// When isAdd is false the list is cleared before the record is written, so the record
        /// replaces the old rows. When isAdd is true the record is appended. ApplyHistoryData is
        /// identical.
        /// </summary>
        public void SetData(object data)
        {
            HistoryData history = (HistoryData)data;
            if (!history.isAdd)
            {
                ClearAllChild();
            }
            WriteData(mContentH, mItemPrefabH, history);
            WriteData(mContentV, mItemPrefabV, history);
        }
        public void ApplyHistoryData(object data)
        {
            HistoryData history = (HistoryData)data;
            if (!history.isAdd)
            {
                ClearAllChild();
            }
            WriteData(mContentH, mItemPrefabH, history);
            WriteData(mContentV, mItemPrefabV, history);
        }
        public void ClearData()
        {
            ClearAllChild();
        }
        public void ClearHistoryItems()
        {
            ClearAllChild();
        }
        /// <summary>
        /// Each time the page is enabled, both lists are moved back to their starting position.
        /// </summary>
        private void OnEnable()
        {
            mContentH.transform.localPosition = new Vector2(0, 0);
            mContentV.transform.localPosition = new Vector2(0, 0);
        }
        private void OnDestroy()
        {
            mContentH = null;
            mContentV = null;
            mItemPrefabH = null;
            mItemPrefabV = null;
        }
        /// <summary>
        /// Unity's Destroy takes effect at the end of the frame, so childCount stays fixed during
        /// each loop and every child is visited.
        /// </summary>
        private void ClearAllChild()
        {
            for (int i = 0; i < mContentH.transform.childCount; i++)
            {
                GameObject.Destroy(mContentH.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < mContentV.transform.childCount; i++)
            {
                GameObject.Destroy(mContentV.transform.GetChild(i).gameObject);
            }
        }
        /// <summary>
        /// Records whose periode is null or empty are skipped entirely. Any error while a row is
        /// built is logged and does not stop the caller.
        /// </summary>
        private void WriteData(GameObject content, GameObject prefab, HistoryData history)
        {
            if (!string.IsNullOrEmpty(history.periode))
            {
                try
                {
                    GameObject item = GameObject.Instantiate(prefab, content.transform);
                    item.SetActive(true);
                    // The fields are mapped by Text order in the row prefab: 0 is game, 1 is
                    // periode, 2 is type, 3 is amount and 4 is balance.
                    item.GetComponentsInChildren<Text>()[0].text = history.game;
                    item.GetComponentsInChildren<Text>()[1].text = history.periode;
                    item.GetComponentsInChildren<Text>()[2].text = history.type;
                    item.GetComponentsInChildren<Text>()[3].text = StringUtils.FormatBalanceStr(history.amount);
                    item.GetComponentsInChildren<Text>()[4].text = StringUtils.FormatBalanceStr(history.balance);
                    UIGame7Config.AutoFixTextSize(item.GetComponentsInChildren<Text>()[3], 18);
                    UIGame7Config.AutoFixTextSize(item.GetComponentsInChildren<Text>()[4], 18);
                    // The room id is stored in the object name so that HandleWinLoseClick can
                    // parse it back when the row is clicked.
                    item.transform.name = history.roomId.ToString();
                    // Expects the ScrollRect two levels above the content. A value of 1 scrolls
                    // the list to the top after every added row.
                    content.transform.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
                    item.GetComponent<Button>().onClick.AddListener(delegate () {
                        HandleWinLoseClick(item.gameObject);
                    });
                    UIGame7Root.Instance.AddXiahuaxian(item.GetComponentsInChildren<Text>()[2]);
                }
                catch(Exception e)
                {
                    Debug.LogError("history write data error" + e.Message);
                }
            }
        }
        /// <summary>
        /// Reads the values from children named text_periode and text_type. If the period text or
        /// the object name does not parse as an int, no request is sent. Exceptions are logged.
        /// </summary>
        private void HandleWinLoseClick(GameObject item)
        {
            try
            {
                int periode = 0;
                if (int.TryParse(item.transform.Find("text_periode").GetComponent<Text>().text, out periode))
                {
                    string type = item.transform.Find("text_type").GetComponent<Text>().text;
                    int roomId = 0;
                    if (int.TryParse(item.transform.name,out roomId))
                    {
                        UIGame7Root.Instance.SendHistoryDetail(periode, type, roomId);
                    }
                }
            }
            catch(Exception e)
            {
                Debug.LogError("win lose click error " + e.Message);
            }
        }
        private void Start()
        {
          
        }
        
    }
}
