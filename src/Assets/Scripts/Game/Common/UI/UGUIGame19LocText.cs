/*
 * Shows a localized string in the Text component on the same GameObject, taken from the LocManager
 * singleton. It refreshes when the object is enabled and whenever a setter stores a new key. A
 * positive locID takes precedence over locType.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game19 {
	public class UGUIGame19LocText : MonoBehaviour {
		/// <summary>
		/// Cast to LocKey for lookup; zero or a negative value falls back to locType.
		/// </summary>
		public int locID;
		public LocKey locType;

		void Start() {

		}

		public void SetLoc(LocKey id) {
			this.locID = (int)id;
			this.RefreshByUpdate();
		}

		public void SetLoc(int id) {
			locID = id;
			this.RefreshByUpdate();
		}

		public void UpdateLoc(int id) {
			this.locID = id;
			this.RefreshByUpdate();
		}

		void OnEnable() {
			this.RefreshByUpdate();
		}

		public void RefreshByLocChange() {
			string text = string.Empty;
			if (locID > 0) {
				text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)locID);
			} else {
				text = LMMonoSingleton<LocManager>.GetInstance().GetText(locType);
			}
			if (text != null && text.Length > 0) {
				// Markers in the stored strings become a newline and a comma before display.
				text = text.Replace("<br>", "\n");
				text = text.Replace("{CM}", ",");
				if (this.GetComponent<Text>() != null) {
					this.GetComponent<Text>().text = text;
				} else {
					Debug.Log("-------------loc error---------" + this.gameObject.name);
				}
			} else {
				this.GetComponent<Text>().text = string.Empty;
			}
		}

		void OnLocChangeSelf() {
			this.RefreshByUpdate();
		}

		void Refresh() {

		}

		public void RefreshByUpdate() {
			string text = string.Empty;
			if (locID > 0)  {
				text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)locID);
			} else {
				text = LMMonoSingleton<LocManager>.GetInstance().GetText(locType);
			}
			if (text != null && text.Length > 0) {
				text = text.Replace("<br>", "\n");
				text = text.Replace("{CM}", ",");
				if (this.GetComponent<Text>() != null) {
					this.GetComponent<Text>().text = text;
				} else {
					Debug.Log("-------------loc error---------" + this.gameObject.name);
				}
			} else {
				this.GetComponent<Text>().text = string.Empty;
			}
		}

		/// <summary>
		/// Same effect as SetLoc(LocKey).
		/// </summary>
		public void SetLocKey(LocKey newId) {
			this.locID = (int)newId;
			this.RefreshByUpdate();
		}
	}
}
