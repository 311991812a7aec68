/*
 * Shows the rules panel, which has landscape and portrait layouts and two close buttons. OnEnable
 * hooks both close buttons to HandleCloseEvent, which plays the close sound and removes the page
 * registered as S_GAME14_RULE. Update checks the screen shape every frame and shows the matching
 * layout by scaling the other layout flat.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIBig2RulePage : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnCloseS;

    [SerializeField]
    GameObject horizontalRoot;
    [SerializeField]
    GameObject verticalRoot;
    
    void OnEnable()
    {
        btnClose.onClick.AddListener(HandleCloseEvent);
        btnCloseS.onClick.AddListener(HandleCloseEvent);
    }

    void AddCloseListeners()
    {
        btnClose.onClick.AddListener(HandleCloseEvent);
        btnCloseS.onClick.AddListener(HandleCloseEvent);
    }

    void RemoveCloseListeners()
    {
        btnClose.onClick.RemoveListener(HandleCloseEvent);
        btnCloseS.onClick.RemoveListener(HandleCloseEvent);
    }

    private void RefreshOrientation()
    {
        // Hides the unused layout by setting its Y scale to zero rather than deactivating it, so
        // both roots stay active; the logic is the same as in Update.
        if (Screen.width > Screen.height)
        {
            horizontalRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            verticalRoot.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        }
        else
        {
            horizontalRoot.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
            verticalRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    void HandleCloseEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Close);
        // Closing is done by removing the page by its registered name, not by disabling this
        // object.
        UIManager.RemovePageByName(UIManager.S_GAME14_RULE);
        
    }

    void HandleCloseClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Close);
        UIManager.RemovePageByName(UIManager.S_GAME14_RULE);
    }

    private void UnregisterCloseEvents()
    {
        btnClose.onClick.RemoveListener(HandleCloseEvent);
        btnCloseS.onClick.RemoveListener(HandleCloseEvent);
    }

    // Update is called once per frame
    void Update ()
    {
        // Checked every frame, so rotating the device switches layouts while the panel is open; a
        // square screen counts as portrait.
        if (Screen.width > Screen.height)
        {
            horizontalRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            verticalRoot.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        }
        else
        {
            horizontalRoot.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
            verticalRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    void UpdateMemberHead()
    {
    }
}
