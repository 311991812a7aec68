/*
 * Shows a rules panel whose four title texts are filled from localized strings on Start, and both
 * close buttons share one handler that plays a close sound and removes the page through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGame11Rule : MonoBehaviour
{
    [SerializeField] private Button close;
    [SerializeField] private Button close_v;
    [SerializeField] private GameObject RenRoom;
    [SerializeField] private GameObject Root_h;
    [SerializeField] private GameObject Root_v;

    [SerializeField] private Text title1;
    [SerializeField] private Text title2;
    [SerializeField] private Text title3;
    [SerializeField] private Text title4;

    private void OnEnable()
    {
        close.onClick.AddListener(Close);
        close_v.onClick.AddListener(Close);
    }

    void Start()
    {
        // Replaces any Inspector-assigned RenRoom with the scene object found by name; Find
        // returns null if no active object has that name.
        RenRoom = GameObject.Find("ButtonHoom");

        var text1 = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.Key_GAME11BDSK_RULE_TITLE1);
        var text2 = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.Key_GAME11BDSK_RULE_TITLE2);
        var text3 = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.Key_GAME11BDSK_RULE_TITLE3);
        var text4 = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.Key_GAME11BDSK_RULE_TITLE4);

        // Each localized string marks commas with "{CM}", which becomes a literal comma, so "A{CM}
        // B" displays as "A, B".
        title1.text = text1.Replace("{CM}", ",");
        title2.text = text2.Replace("{CM}", ",");
        title3.text = text3.Replace("{CM}", ",");
        title4.text = text4.Replace("{CM}", ",");
    }

    private void Close()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BANDERSK_UICLOSE);
        // The page is removed by its registered name, not by reference to this component.
        UIManager.RemovePageByName(UIManager.S_SAKONG_RULES);
    }

    void Update()
    {
        
    }
}
