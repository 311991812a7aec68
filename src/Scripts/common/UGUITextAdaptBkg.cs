/*
 * Makes a Text's RectTransform, and a separate background RectTransform, follow the text's
 * preferred size along one axis. FixedUpdate polls on a real-time timer every m_MonitorTime
 * seconds, sets the text to its preferred size (never below the minimums), and sets the background
 * to that size plus a fixed gap. Start computes the gap from the minimum sizes of the chosen axis,
 * and Awake caches the Text component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//挂载此组件，可以实现根据文字宽高改变背景图
[AddComponentMenu("UI/背景根据字体自适应", 777)]
[RequireComponent(typeof(Text), typeof(RectTransform))]
public class UGUITextAdaptBkg : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_bkgRectTf;
    [SerializeField]
    [Tooltip("最小的文字框宽度")]
    private float m_MinTextWidthSize = 80;
    [SerializeField]
    [Tooltip("最小的文字框高度")]
    private float m_MinTextHeightSize = 24;
    [SerializeField]
    [Tooltip("最小的文字背景宽度")]
    private float m_MinBkgWidthSize = 100;
    /// <summary>
    /// Used as the background's minimum height, and in vertical mode as part of the gap.
    /// </summary>
    [SerializeField]
    [Tooltip("最小的文字背景宽度")]
    private float m_MinBkgHeightSize = 24;
    [SerializeField]
    [Tooltip("文字框横向/竖向扩张")]
    private ExpanDirectionType m_CurExpanDirectionType = ExpanDirectionType.Horizontal;
    [SerializeField]
    [Tooltip("监控宽度变化的时间间隔")]
    [Range(0, 1f)]
    private float m_MonitorTime = 0.5f;

    private Text m_CurText;
    private RectTransform m_CurRectTf;
    //当前监控的用时间计数
    private float m_CurTime;
    //背景和文字尺寸之间用于宽度补偿的
    private float m_BkgOffsetValue = 0;
    void FixedUpdate()
    {
        //计算文字时间
        if (m_CurTime < Time.realtimeSinceStartup)
        {
            // realtimeSinceStartup ignores Time.timeScale, so the polling keeps running when the
            // game is paused.
            m_CurTime = Time.realtimeSinceStartup + m_MonitorTime;
            switch (m_CurExpanDirectionType)
            {
                case ExpanDirectionType.Horizontal:
                    {
                        float _totalWidth = m_CurText.preferredWidth;
                        // A difference of at most 0.0375 counts as already fitted, so an unchanged
                        // text causes no resize.
                        if (Mathf.Abs(_totalWidth - m_CurText.rectTransform.sizeDelta.x) <= 0.0375f)
                        {
                            return;
                        }
                        // Short text snaps both rects to their minimum sizes, so the background
                        // never shrinks below its minimum.
                        if (_totalWidth <= m_MinTextWidthSize)
                        {
                            m_CurText.rectTransform.sizeDelta = new Vector2(m_MinTextWidthSize, m_MinTextHeightSize);
                            this.m_bkgRectTf.sizeDelta = new Vector2(m_MinBkgWidthSize, this.m_MinBkgHeightSize);
                        }
                        else
                        {
                            m_CurText.rectTransform.sizeDelta = new Vector2(_totalWidth, m_MinTextHeightSize);
                            // With the default minimums the gap is 100 - 80 = 20, so a preferred
                            // width of 150 gives a text 150 wide and a background 170 wide.
                            this.m_bkgRectTf.sizeDelta = new Vector2(_totalWidth + m_BkgOffsetValue, this.m_MinBkgHeightSize);
                        }
                        break;
                    }
                // Covers Vertical: width stays at the minimum and the height follows
                // preferredHeight under the same rules.
                default:
                    {
                        float _totalHeight = m_CurText.preferredHeight;
                        if (Mathf.Abs(_totalHeight - m_CurText.rectTransform.sizeDelta.y) <= 0.0375f)
                        {
                            return;
                        }
                        if (_totalHeight <= m_MinTextHeightSize)
                        {
                            m_CurText.rectTransform.sizeDelta = new Vector2(m_MinTextWidthSize, m_MinTextHeightSize);
                            this.m_bkgRectTf.sizeDelta = new Vector2(m_MinBkgWidthSize, this.m_MinBkgHeightSize);
                        }
                        else
                        {
                            m_CurText.rectTransform.sizeDelta = new Vector2(m_MinTextWidthSize, _totalHeight);
                            this.m_bkgRectTf.sizeDelta = new Vector2(m_MinBkgWidthSize, _totalHeight + m_BkgOffsetValue);
                        }
                        break;
                    }
            }
        }
    }

    void Start()
    {
        // The timer starts at the current time, so the first check runs on the first FixedUpdate
        // after any real time has passed.
        this.m_CurTime = Time.realtimeSinceStartup;
        if (m_CurExpanDirectionType == ExpanDirectionType.Horizontal)
        {
            // The gap is taken only along the chosen axis: the defaults give 100 - 80 = 20 for
            // width and 24 - 24 = 0 for height.
            this.m_BkgOffsetValue = m_MinBkgWidthSize - m_MinTextWidthSize;
        }
        else
        {
            this.m_BkgOffsetValue = m_MinBkgHeightSize - m_MinTextHeightSize;
        }
    }

    void Awake()
    {
        m_CurText = this.GetComponent<Text>();
        m_CurRectTf = this.GetComponent<RectTransform>();
    }

    enum ExpanDirectionType
    {
        //横排
        Horizontal,
        //竖排
        Vertical
    }
}
