/*
 * Runs a name-entry and avatar-picking page. Init, and lxf with the same steps, subscribes to
 * account-info event 3, builds one selectable avatar item per avatar sprite and fills the input
 * field with the stored name. Submitting a name of 3 to 12 characters sends a change-name request;
 * any other length shows a localized tip instead. When event 3 later reports a non-empty account
 * name, the page unsubscribes, may send a mail query and removes itself. The name is kept
 * lower-case, and mValueChangeFrameCount marks frames in which the code itself wrote the text.
 */
using ClientProto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIInputNamePage : MonoBehaviour
{
    [SerializeField]
    private Button mSubmitButton;
    [SerializeField]
    private Image mHeadImage;
    [SerializeField]
    private GameObject mRootObject;
    [SerializeField]
    private GameObject mHeadItemPrefab;
    [SerializeField]
    private InputField mNameInputField;
    /// <summary>
    /// Frame number of the last text write made by this class, or -1 before any. OnNameValueChanged
    /// skips lower-casing when the current frame matches it.
    /// </summary>
    private int mValueChangeFrameCount = -1;
    
    
    private void OnEnable() {
        // Added on every enable and removed on every disable, so repeated enable cycles do not
        // stack the submit handler.
        this.mSubmitButton.onClick.AddListener(new UnityAction(this.OnSubmitButtonClicked));
    }
    
    private void OnDisable() {
        this.mSubmitButton.onClick.RemoveListener(new UnityAction(this.OnSubmitButtonClicked));
    }
    
    private void OnDestroy() {
        this.mSubmitButton = null;
        this.mRootObject = null;
        this.mHeadItemPrefab = null;
        this.mHeadImage = null;
        this.mNameInputField = null;
        // Unsubscribes from event 3 here as well, because OnNameAccepted, the other place that
        // does so, only runs once a name is accepted.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(3, new GlobalEventCallback(this.OnAccountInfoChanged));
    }
    
    private void Start()
    {
        this.mNameInputField.onValueChanged.AddListener(new UnityAction<string>(this.OnNameValueChanged));
    }

    
    private void Update() {
        // Lower-cases only while the field is unfocused. During editing, OnNameValueChanged
        // handles lower-casing instead.
        if (!this.mNameInputField.isFocused) {
            this.ForceLowerCaseName();
        }
    }
    
    private void OnNameAccepted() {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        // Checks the notifier without creating it, so unsubscribing does not bring a new instance
        // into being.
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null) {
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(3,
                new GlobalEventCallback(this.OnAccountInfoChanged));
        }

        // The mail query, command 92 serialized to JSON, is skipped while a purchase restore is in
        // progress.
        if (!LMMonoSingleton<LoginManager>.GetInstance().IsRestorePurchase) {
            CS_SUBS_QUERY_MAIL_ISREAD cs_SUBS_QUERY_MAIL_ISREAD = new CS_SUBS_QUERY_MAIL_ISREAD {
                cmd = 92
            };
            string text = JsonUtility.ToJson(cs_SUBS_QUERY_MAIL_ISREAD);
            Network.SendDataToNetwork(text, false);
        }
        UIManager.RemovePageByName(UIManager.S_INPUTNAMEPAGE_DUOMINO);
    }
    
    public void Init() {
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(3, new GlobalEventCallback(this.OnAccountInfoChanged));
        this.InitHeadItems();
        AccountBaseInfo accountBaseInfo =
            LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        if (accountBaseInfo != null) {
            // The frame is stamped before the text is assigned. The value-change callback fired by
            // this assignment therefore sees the same frame and leaves the stored name as is;
            // Update lower-cases it later once the field is unfocused.
            this.mValueChangeFrameCount = Time.frameCount;
            this.mNameInputField.text = accountBaseInfo.name;
        }
    }
    
    private void OnHeadItemSelected(UIProfilePageItem item) {
        // Clears the selection on every child first, so only the clicked item stays selected. This
        // assumes every child carries a UIProfilePageItem.
        for (int i = 0; i < this.mRootObject.transform.childCount; i++) {
            this.mRootObject.transform.GetChild(i).GetComponent<UIProfilePageItem>().SetUnSelected();
        }
        item.SetSelected();
        // The item index is sent as a string, the same form InitHeadItems parses back from the
        // account's icon field.
        LMMonoSingleton<LobbyManager>.GetInstance().SendChangeIcon(item.GetIndex().ToString());
    }
    
    private void OnSubmitButtonClicked() {
        this.ForceLowerCaseName();
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        Debug.Log("提交");
        string text = string.Empty;
        // Examples: empty text gives the not-null tip, "ab" (2 characters) gives the
        // minimum-length tip, and a 13-character name gives the maximum-length tip.
        if (this.mNameInputField.text != null && this.mNameInputField.text.Length > 0) {
            if (this.mNameInputField.text != null && 
                this.mNameInputField.text.Length < 13 && this.mNameInputField.text.Length >= 3) {
                // No tip is shown on success. The page closes only when event 3 arrives and
                // OnAccountInfoChanged sees a non-empty name.
                LMMonoSingleton<LobbyManager>.GetInstance().SendChangeName(this.mNameInputField.text);
                return;
            }
            if (this.mNameInputField.text.Length >= 13) {
                text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_LENGTH);
            } else {
                text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_LENGTH_MIN);
            }
        } else {
            text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_INPUTNAME_CHECK_NAME_NOT_NULL);
        }
        GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
        if (gameObject != null) {
            UITipsPage component = gameObject.GetComponent<UITipsPage>();
            if (component != null) {
                component.OpenTipsPage(text, 1f);
            }
        }
    }
    
    private void InitHeadItems() {
        int num = 0;
        AccountBaseInfo accountBaseInfo =
            LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        if (accountBaseInfo != null) {
            string icon = accountBaseInfo.icon;
            if (icon == null || (icon != null && icon.Length == 0)) {
                num = 0;
            } else {
                // A null or empty icon maps to index 0. Otherwise the icon must be numeric,
                // because int.Parse throws on anything else. For example, icon "4" shows sprite 4
                // in the head image and pre-selects the fifth avatar item.
                num = int.Parse(icon);
            }
        }
        Sprite sprite = UIManager.GetImageSpriteByAtlas(num);
        if (sprite != null) {
            this.mHeadImage.sprite = sprite;
        }
        Sprite[] array = UIManager.getAvatarSprite();
        for (int j = 0; j < array.Length; j++) {
            Sprite sprite2 = array[j];
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.mHeadItemPrefab);
            if (gameObject != null) {
                gameObject.SetActive(true);
                // After reparenting, scale and position are reset so each item sits at the
                // parent's local origin and the parent's layout can arrange it.
                gameObject.transform.parent = this.mRootObject.transform;
                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                gameObject.transform.localPosition = Vector3.zero;
                UIProfilePageItem component = gameObject.GetComponent<UIProfilePageItem>();
                if (component != null) {
                    component.SetData(sprite2, j, new UIProfilePageItem.OnItemEvent(this.OnHeadItemSelected));
                    if (num == j) {
                        component.SetSelected();
                    } else {
                        component.SetUnSelected();
                    }
                }
            }
        }
    }
    
    public void lxf() {
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(3,
            new GlobalEventCallback(this.OnAccountInfoChanged));
        this.InitHeadItems();
        AccountBaseInfo accountBaseInfo =
            LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        if (accountBaseInfo != null) {
            this.mValueChangeFrameCount = Time.frameCount;
            this.mNameInputField.text = accountBaseInfo.name;
        }
    }
    
    private void OnAccountInfoChanged(int eventId, object data) {
        int num = 0;
        AccountBaseInfo accountBaseInfo =
            LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        if (accountBaseInfo != null) {
            string icon = accountBaseInfo.icon;
            if (icon == null || (icon != null && icon.Length == 0)) {
                num = 0;
            } else {
                num = int.Parse(icon);
            }
            // A non-empty name means the change was accepted, so the page closes without updating
            // the head image. Otherwise only the head image is refreshed.
            if (accountBaseInfo.name != null && !accountBaseInfo.name.Equals(string.Empty)) {
                this.OnNameAccepted();
                return;
            }
        }
        Sprite sprite = UIManager.GetImageSpriteByAtlas(num);
        // mHeadImage is checked for null because OnDestroy clears it.
        if (sprite != null && this.mHeadImage != null) {
            this.mHeadImage.sprite = sprite;
        }
    }

    private void OnNameValueChanged(string value) {
        if (Time.frameCount != this.mValueChangeFrameCount) {
            this.ForceLowerCaseName();
        }
    }
    
    private void ForceLowerCaseName() {
        string text = this.mNameInputField.text;
        // Writes only when the text actually changes, and stamps the frame first. The value-change
        // callback that this write triggers then returns without checking again.
        if (text.ToLower() != text) {
            this.mValueChangeFrameCount = Time.frameCount;
            this.mNameInputField.text = text.ToLower();
        }
    }
}
