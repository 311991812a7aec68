/*
 * A timed tip popup. OpenTipsPage sets the text and the display time, and DOTween grows the
 * content image's Y scale to 1 over 0.25 s. Update calls UIManager.PopPage once the time since
 * Start exceeds mCloseCD.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UITipsPage : MonoBehaviour
{
    /// <summary>
    /// 显示的内容text
    /// </summary>
    [SerializeField]
    private Text mContentText;
    [SerializeField]
    private Image mContentImage;
    /// <summary>
    /// 开始显示的时间
    /// </summary>
    private float mStartPlayTime = 0.0f;
    /// <summary>
    /// 存储关闭CD
    /// </summary>
    private float mCloseCD = 1.0f;
    // Use this for initialization
    void Start()
    {
        mStartPlayTime = Time.time;
    }
    public void OpenTipsPage(string contentText, float closeCD = 1.0f)
    {
        mContentText.text = contentText;
        mCloseCD = closeCD;
        mContentImage.rectTransform.DOScaleY(1f, 0.25f).SetEase(Ease.OutQuad).OnComplete(OnOpenPageComplete);
        Debug.LogError("OpenTipsPage:" + contentText + closeCD);
    }
    private static void OnOpenPageComplete()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // The timer counts from Start, not from OpenTipsPage. With the default of 1.0, the pop
        // comes just over a second after Start.
        if (Time.time - mStartPlayTime > mCloseCD)
        {
            UIManager.GetInstance().PopPage();
        }
    }

    private void OnDestroy()
    {
        mContentText = null;
        mContentImage = null;
    }
}
