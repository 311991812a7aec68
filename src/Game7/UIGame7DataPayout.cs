/*
 * Builds payout or limit tables for a bet board from a PayoutData object. SetData clears the
 * horizontal and vertical containers, then WriteData runs once per container with that container's
 * row prefab, adding a row for each bet type whose two-value array is usable. CreateItem clones a
 * row, puts the localized bet-type name in its first Text and a value string in its second,
 * formatted according to CurType.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Game7
{
    public class UIGame7DataPayout : UIGame7DataBase
    {
        public enum PayoutOrLimit
        {
            Payout,
            Limit,
        }
        /// <summary>
        /// Chooses how CreateItem formats the value: Payout fills a localized template, while Limit
        /// shows a range built with UIGame7Config.GetKg.
        /// </summary>
        public PayoutOrLimit CurType;
        /// <summary>
        /// These are literal tokens swapped in with string.Replace, not string.Format, so any other
        /// braces in the localized text are left as they are.
        /// </summary>
        private readonly string STR_TYPE_LEFT = "{0}";
        private readonly string STR_TYPE_RIGHT = "{1}";

        [SerializeField]
        GameObject mContentH;
        [SerializeField]
        GameObject mContentV;
        [SerializeField]
        GameObject mItemPrefabH;
        [SerializeField]
        GameObject mItemPrefabV;

        // Start is called before the first frame update
        void Start()
        {

        }

        private void OnEnable()
        {
        }

        /// <summary>
        /// Drops the references to the containers and prefabs when the panel is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            mContentH = null;
            mContentV = null;
            mItemPrefabH = null;
            mItemPrefabV = null;
        }

        public void SetData(object data)
        {
            // The cast throws if data is some other type, and a null passes the cast but then
            // fails when WriteData reads its fields.
            PayoutData payoutData = (PayoutData)data;
            ClearAllChild();
            // Both layouts get the same rows, so either one can be shown without rebuilding.
            WriteData(payoutData, mContentH,mItemPrefabH);
            WriteData(payoutData, mContentV, mItemPrefabV);
        }

        private void CreateItem(float[] data, GameObject parent,GameObject prefab, string label)
        {
            GameObject tmp = GameObject.Instantiate(prefab, parent.transform);
            // The clone is activated before the lookups below, which skip Text components on
            // inactive objects because includeInactive is not passed.
            tmp.SetActive(true);
            // The row must hold at least two Text components: index 0 takes the bet name and index
            // 1 takes the value.
            tmp.GetComponentsInChildren<Text>()[0].text = label;
            string str = string.Empty;
            switch (CurType)
            {
                case PayoutOrLimit.Payout:
                    str = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_VALUE);
                    // For data {1, 35}, "{0}" becomes "1" and "{1}" becomes "35", and a fractional
                    // float prints as is, for example 0.5 gives "0.5".
                    str = str.Replace(STR_TYPE_LEFT, data[0] + string.Empty);
                    str = str.Replace(STR_TYPE_RIGHT, data[1] + string.Empty);
                    break;
                case PayoutOrLimit.Limit:
                    // The int casts truncate toward zero, so 2.9 becomes 2 before GetKg, and the
                    // two results are joined with " - ".
                    str = UIGame7Config.GetKg((int)data[0]) + " - " + UIGame7Config.GetKg((int)data[1]);
                    break;
                // Any other CurType leaves the value text empty.
                default:
                    break;
            }
            tmp.GetComponentsInChildren<Text>()[1].text = str;
        }

        private void ClearAllChild()
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay fixed while this loop runs.
            for (int i = 0; i < mContentH.transform.childCount; i++)
            {
                Destroy(mContentH.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < mContentV.transform.childCount; i++)
            {
                Destroy(mContentV.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Rows are added in the order below. A type is skipped when its array is null, is not
        /// exactly two long, or has 0 as its second value, so {1, 0} gives no row.
        /// </summary>
        private void WriteData(PayoutData data, GameObject parent, GameObject prefab)
        {
            //直選單押
            if (data.straight != null && data.straight.Length == 2 && data.straight[1] != 0)
            {
                CreateItem(data.straight, parent, prefab, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_STRAIGHTSINGLE));
            }
            //紅黑
            if (data.redblack != null && data.redblack.Length == 2 && data.redblack[1] != 0)
            {
                CreateItem(data.redblack, parent, prefab, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_REDBLACK));
            }
            //大小
            if (data.smallbig != null && data.smallbig.Length == 2 && data.smallbig[1] != 0)
            {
                CreateItem(data.smallbig, parent, prefab, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_SMALLBIG));
            }
            //單雙
            if (data.evenodd != null && data.evenodd.Length == 2 && data.evenodd[1] != 0)
            {
                CreateItem(data.evenodd, parent, prefab, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_EVENODD));
            }
            //打帶
            if (data.dozen != null && data.dozen.Length == 2 && data.dozen[1] != 0)
            {
                CreateItem(data.dozen, parent, prefab, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_DOZEN));
            }
            //頭
            if (data.head != null && data.head.Length == 2 && data.head[1] != 0)
            {
                CreateItem(data.head, parent, prefab, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_HEAD));
            }

            //大雙
            if (data.evenoddbig != null && data.evenoddbig.Length == 2 && data.evenoddbig[1] != 0)
            {
                CreateItem(data.evenoddbig, parent, prefab, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_BIGEVENODD));
            }

            //小單
            if (data.evenoddsmall != null && data.evenoddsmall.Length == 2 && data.evenoddsmall[1] != 0)
            {
                CreateItem(data.evenoddsmall, parent, prefab, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME7_PAYOUT_TYPE_SMALLEVENODD));
            }
        }
    }
}
