/*
 * Fills a row of card labels from an array of card values, starts a particle effect, sets a sprite
 * chosen from the first card, and then activates the item. SetPokerData and ShowPokerData carry
 * out the same steps in the same order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 牌型提示
/// </summary>
public class UIGame4ResultItem : MonoBehaviour
{
    #region Private  -- Variables
    [SerializeField]
    private Text[] mPokerArray;

    [SerializeField]
    private Image mFlushImage;

    [SerializeField]
    private GameObject mPaticObj;
    #endregion
    #region Unity  -- Functions
    void OnDisable()
    {
    }

    private void Start()
    {

    }

    private void OnDestroy()
    {
        // Clears the serialized references when the component is destroyed.
        mPokerArray = null;
        mFlushImage = null;
        mPaticObj = null;
    }

    private void OnEnable()
    {
    }
    #endregion
    #region Private  -- Functions

    #endregion
    #region Public

    public void SetPokerData(int[] cardArray, int type)
    {
        // Loops over the label slots, not the cards. With 5 labels and 3 cards, labels 0 to 2 get
        // text, while slots 3 and 4 each log an error and keep their previous text.
        for (int i = 0; i < mPokerArray.Length; i++)
        {
            if (i < cardArray.Length)
            {
                mPokerArray[i].text = UIHelper.GetGame4Number(cardArray[i]);
            }
            else
            {
                Debug.LogError("数据不一致 ！！！");
            }
        }

        if (mPaticObj != null)
        {
            // The object is activated before Play is called, because a particle system on an
            // inactive object does not play.
            mPaticObj.SetActive(true);
            ParticleSystem ps = mPaticObj.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Play();
            }
        }

        if (mFlushImage != null)
        {
            // Reads cardArray[0], so the array must hold at least one card here.
            mFlushImage.sprite = UIHelper.GetGame4FlashSprite(cardArray[0]);
        }

        // Activation comes last, so the labels and the sprite are already set when the item
        // appears.
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Repeats SetPokerData step for step.
    /// </summary>
    public void ShowPokerData(int[] cards, int type)
    {
        for (int index = 0; index < mPokerArray.Length; index++)
        {
            if (index < cards.Length)
            {
                mPokerArray[index].text = UIHelper.GetGame4Number(cards[index]);
            }
            else
            {
                Debug.LogError("数据不一致 ！！！");
            }
        }

        if (mPaticObj != null)
        {
            mPaticObj.SetActive(true);
            ParticleSystem particle = mPaticObj.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Play();
            }
        }

        if (mFlushImage != null)
        {
            mFlushImage.sprite = UIHelper.GetGame4FlashSprite(cards[0]);
        }

        this.gameObject.SetActive(true);
    }

    #endregion

}
