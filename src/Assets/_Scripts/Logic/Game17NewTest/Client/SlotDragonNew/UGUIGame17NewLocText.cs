/*
 * Fills the Text component on the same GameObject with a string from the FiveDragonNew language
 * table. It refreshes on enable and whenever either SetLocId overload stores a new id. In the
 * fetched text, "<br>" becomes a newline and "<cm>" becomes a comma, and an empty result clears
 * the Text.
 */
using FenbeNex;
using UnityEngine;
using UnityEngine.UI;

namespace Game17New
{
    public class UGUIGame17NewLocText : MonoBehaviour
    {
        public int locID;

        public LocKey locType;
        private void Start()
        {
        }

        public void SetLocId(int id)
        {
            locID = id;
            UpdateLoc();
        }

        public UGUIGame17NewLocText()
        {
        }

        public void SetLocId(LocKey key)
        {
            locID = (int)key;
            UpdateLoc();
        }

        public void UpdateLoc()
        {
            string text = string.Empty;
            // An id of 0 or below leaves the text empty, which clears the label further down.
            if (locID > 0)
            {
                if (locID > 0)
                {
                    text = LMMonoSingleton<LocManager>.GetInstance().GetGameText<LocManager_5DragonNew>(locID);
                }
                else
                {
                    text = LMMonoSingleton<LocManager>.GetInstance().GetGameText<LocManager_5DragonNew>((int)locType);
                }
            }
            if (text != null && text.Length > 0)
            {
                text = text.Replace("<br>", "\n");
                text = text.Replace("<cm>", ",");
                if (GetComponent<Text>() != null)
                {
                    GetComponent<Text>().text = text;
                }
                else
                {
                    // If no Text component is present, only a log line is written and nothing is
                    // displayed.
                    Debug.Log("-------------loc error---------" + base.gameObject.name);
                }
            }
            else
            {
                GetComponent<Text>().text = string.Empty;
            }
        }

        private void OnEnable()
        {
            // Each activation reloads the text for the current locID.
            UpdateLoc();
        }
    }
}
