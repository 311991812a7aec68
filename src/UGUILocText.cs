using UnityEngine;
using UnityEngine.UI;

// A Text that shows the text of its key, again when the language changes.
public class UGUILocText : MonoBehaviour
{
    public LocKey locType;

    void Start()
    {
        LocText();
    }

    public void LocText()
    {
        GetComponent<Text>().text = LMMonoSingleton<LocManager>.GetInstance().GetText(locType).Replace("<br>", "\n");
    }
}
