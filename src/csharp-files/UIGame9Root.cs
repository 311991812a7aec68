using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The BandarQ table (game 9): the card faces the peeked cards show and the logic sequence the heartbeat reports.
/// </summary>
public class UIGame9Root : MonoBehaviour
{
    private static UIGame9Root sInstance;

    /// <summary>
    /// The card faces by card number.
    /// </summary>
    [SerializeField]
    private Sprite[] mCardSprites;

    private int mLogicSeq;

    public static UIGame9Root GetInst()
    {
        return sInstance;
    }

    public int dqk()
    {
        return mLogicSeq;
    }

    private void Awake()
    {
        sInstance = this;
    }

    private void OnDestroy()
    {
        if (sInstance == this)
        {
            sInstance = null;
        }
    }

    /// <summary>
    /// Shows the face of card number cardNum on the image.
    /// </summary>
    public void setAssignFlashFont(Image image, int cardNum)
    {
        if (cardNum >= 0 && cardNum < mCardSprites.Length)
        {
            image.sprite = mCardSprites[cardNum];
        }
    }
}
