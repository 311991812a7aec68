using DominoProto;
using UnityEngine;
using UnityEngine.UI;

// Game 5's user bar, shown to a seated player while others play: the pre-selection toggles (check/fold, call any)
// send the choice (subcmd 9); the server's answer marks the one kept. GetCountTime: the seconds a free seat waits.
public class UIGame5UserBar : MonoBehaviour
{
    [SerializeField]
    private Toggle[] mPreSelectToggles;
    [SerializeField]
    private float mCountTime = 10f;

    private int mPreSelectIndex = -1;

    private void Awake()
    {
        for (int i = 0; i < mPreSelectToggles.Length; i++)
        {
            int index = i;
            mPreSelectToggles[i].onValueChanged.AddListener(delegate(bool isOn) { OnPreSelect(index, isOn); });
        }
    }

    private void OnPreSelect(int index, bool isOn)
    {
        CS_SUBS_PRE_SELECTION msg = new CS_SUBS_PRE_SELECTION();
        msg.preSelectIndex = isOn ? index : -1;
        UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, UIGame5Root.GAME_ID, (int)SUB_CMD.CS_SUBS_PRE_SELECTION, JsonUtility.ToJson(msg));
    }

    public void PreSelection(SC_SUBS_PRE_SELECTION preSelection)
    {
        mPreSelectIndex = preSelection.preSelectIndex;
        for (int i = 0; i < mPreSelectToggles.Length; i++)
        {
            mPreSelectToggles[i].SetIsOnWithoutNotify(i == mPreSelectIndex);
        }
    }

    public float GetCountTime()
    {
        return mCountTime;
    }

    public void Reset()
    {
        PreSelection(new SC_SUBS_PRE_SELECTION { preSelectIndex = -1 });
        FadeOutImmediately();
    }

    public void FadeInImmediately()
    {
        gameObject.SetActive(true);
    }

    public void FadeOutImmediately()
    {
        gameObject.SetActive(false);
    }
}
