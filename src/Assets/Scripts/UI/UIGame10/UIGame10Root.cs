using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Bandar AduQ table (game 10): the card faces the peeked cards show and the logic sequence the heartbeat reports.
/// </summary>
public class UIGame10Root : MonoBehaviour
{
    private static UIGame10Root sInstance;

    /// <summary>
    /// The card faces by card number.
    /// </summary>
    [SerializeField]
    private Sprite[] mCardSprites;

    private int mLogicSeq;

    public static UIGame10Root GetInstance()
    {
        return sInstance;
    }

    public int dax()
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
    public void ChangeCardSprite(Image image, int cardNum)
    {
        if (cardNum >= 0 && cardNum < mCardSprites.Length)
        {
            image.sprite = mCardSprites[cardNum];
        }
    }
}
