using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A line of the Big Two game-move history (who sat, passed, won ...).
/// </summary>
public class UIBig2GameMoveItem : MonoBehaviour
{
    [HideInInspector]
    public int mCurNum;

    [SerializeField]
    private Text mText;

    public void SetData(string content, int index)
    {
        mCurNum = index;
        name = index.ToString();
        mText.text = content;
        gameObject.SetActive(true);
    }
}
