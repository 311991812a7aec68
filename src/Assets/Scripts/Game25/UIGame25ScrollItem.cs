/*
 * Animates one reel column of image items that step down one slot at a time and wrap back to the
 * top, then stops on three result icons. Stop(true) lifts the content, Move drops it back and
 * starts Pause, which steps until 49 steps have passed or, once skipping, until the step count
 * equals pauseNum; it then writes the results and hands off to PlayTweenMove for three more steps
 * and a Stop(false) bounce. jiluNum counts steps and is shared by both loops, and every tween goes
 * into _curTweenerList so it can be paused, resumed or killed together. Onstart clears that state
 * before a new spin.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGame25ScrollItem : MonoBehaviour
{
    /// <summary>
    /// item初始位置，和滚动的结束位置
    /// </summary>
    private Vector2 start1 = new Vector2(102f,211f);
    private Vector2 end1 = new Vector2(102f, -647f);
    /// <summary>
    /// 结束位置，初始位置，所有item坐标离开初始位置范围时要相差多少位置
    /// </summary>
    private readonly int endValue = -790;
    private readonly int startValue = 211;
    /// <summary>
    /// Slot Y positions, 143 apart (211 - 68 = 143); an item at localY[i] moves to localY[i+1] in
    /// one step.
    /// </summary>
    private int[] localY = new int[] {211,68,-75,-218,-361,-504,-647,-790 };

    /// <summary>
    /// 动画item的父物体
    /// </summary>
    [SerializeField] private Transform[] item;
    /// <summary>
    /// 记录每条线上item对应的图片控件
    /// </summary>
    [SerializeField] private Image[] results;
    /// <summary>
    /// 内容父物体
    /// </summary>
    [SerializeField] private Transform content;

    private static System.Random random;

    /// <summary>
    /// 当前滚动的比较范围数组
    /// </summary>
    private int[] rangeImg = new int[40];
    /// <summary>
    /// Icon indexes shown on the stopped reel, set by SetImgIndexs.
    /// </summary>
    private int[] resultImg = new int[3];

    /// <summary>
    /// 滚动时间
    /// </summary>
    private float speed;
    /// <summary>
    /// 停住等待时间
    /// </summary>
    private float delayTime;

    /// <summary>
    /// 动画滚动对象
    /// </summary>
    private Tween t1;
    private List<Tween> _curTweenerList = new List<Tween>();
    /// <summary>
    /// Seconds per one-slot step; each step is a fresh set of tweens.
    /// </summary>
    private float time = 0.07f;
    /// <summary>
    /// 多少轮
    /// </summary>
    private readonly int quanshu = 7;

    /// <summary>
    /// 轮数计数
    /// </summary>
    private int jiluNum;

    /// <summary>
    /// Step count at which a skip stops the spin; set by InstantChildtween.
    /// </summary>
    private int pauseNum;
    /// <summary>
    /// When true, Pause stops as soon as jiluNum equals pauseNum instead of waiting for 49 steps.
    /// </summary>
    private bool SkipA = false;

    private void Start()
    {
        for (int i = 0; i < item.Length; i++)
        {
            // Item i shows icon rangeImg[i]; rangeImg entries index m_BothScrollIcon directly,
            // with no -1 offset.
            item[i].Find("Image").GetComponent<Image>().sprite = UIGame25Root.Instance().m_BothScrollIcon[rangeImg[i]];
        }
    }

    #region 我写的代码

    /// <summary>
    /// 暂停所有动画，返回当前轮数计数
    /// </summary>
    public int PauseTweens()
    {
        // The returned step count lets the caller pick a stop point for InstantChildtween.
        _curTweenerList.ForEach((x) => x.Pause());
        return jiluNum;
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// 循环滚动，到达圈数或跳过位置时设置结果图片
    /// </summary>
    private void Pause()
    {
        for (int i = 0; i < 7; i++)
        {
            int b = i;
            // Moves items 0..6 one slot down; b is copied so each callback keeps its own index.
            t1 = item[i].DOLocalMoveY(localY[i+1], time).SetEase(Ease.Linear).OnComplete(() =>
            {
                // All seven tweens share one duration and start together, so the callback of index
                // 6 marks the end of the step and starts the next one.
                if (b == 6) 
                {
                    item[b].localPosition = start1;
                    var tran = item[item.Length-1];
                    // Rotates the array right by one so the last entry becomes index 0, keeping
                    // array order equal to top-to-bottom order.
                    for (int j = item.Length -1; j > 0; j--)
                    {
                        item[j] = item[j - 1];
                    }
                    item[0] = tran;
                    ++jiluNum;
                    // quanshu * 7 = 49 steps is a full spin; the count is reset before
                    // PlayTweenMove so it can count its own three steps.
                    if (jiluNum == quanshu*7)
                    {
                        jiluNum = 0;
                        item[6].transform.Find("Image").GetComponent<Image>().sprite = UIGame25Root.Instance().m_BothScrollIcon[resultImg[0]];
                        item[0].transform.Find("Image").GetComponent<Image>().sprite = UIGame25Root.Instance().m_BothScrollIcon[resultImg[1]];
                        item[1].transform.Find("Image").GetComponent<Image>().sprite = UIGame25Root.Instance().m_BothScrollIcon[resultImg[2]];
                        PlayTweenMove();
                        return;
                    }

                    // rangeImg holds 40 icons, so steps 40 to 48 keep whatever sprite the entry
                    // already shows.
                    if (jiluNum < rangeImg.Length)
                    {
                        item[b].Find("Image").GetComponent<Image>().sprite = UIGame25Root.Instance().m_BothScrollIcon[rangeImg[jiluNum]];
                    }


                    // If no skip is set or the stop step has not come yet, the loop goes on
                    // through another Pause call.
                    if (SkipA)
                    {
                        if (jiluNum == pauseNum)
                        {
                            jiluNum = 0;
                            item[6].transform.Find("Image").GetComponent<Image>().sprite = UIGame25Root.Instance().m_BothScrollIcon[resultImg[0]];
                            item[0].transform.Find("Image").GetComponent<Image>().sprite = UIGame25Root.Instance().m_BothScrollIcon[resultImg[1]];
                            item[1].transform.Find("Image").GetComponent<Image>().sprite = UIGame25Root.Instance().m_BothScrollIcon[resultImg[2]];
                            PlayTweenMove();
                        }
                        else
                        {
                            Pause();
                        }
                    }
                    else
                    {
                        Pause();
                    }
                }
            });
            _curTweenerList.Add(t1);
        }
    }

    /// <summary>
    /// 开始回调
    /// </summary>
    public void Onstart()
    {
        SkipA = false;
        jiluNum = 0;
        // Kills every queued tween, including a running step, so a new spin starts with an empty
        // list.
        _curTweenerList.ForEach((x) => x.Kill());
        _curTweenerList.Clear();
    }
    
    private void Move()
    {
        // Second half of the Stop(true) start: drops the content back to 0 in 0.05 s and then
        // starts the step loop.
        content.DOLocalMoveY(0f, 0.05f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Pause();
        });
    }

    /// <summary>
    /// 滚动动画初始设置
    /// </summary>
    /// <param name="delayTime"></param>
    public void SetParam(float delayTime)
    {
        this.delayTime = delayTime;
    }

    #endregion

    /// <summary>
    /// 设置返回图集滚动 random的索引集合
    /// </summary>
    /// <param name="indexs"></param>
    public void SetImgIndexs(int[] indexs)
    {
        resultImg[0] = indexs[0];
        resultImg[1] = indexs[1];
        resultImg[2] = indexs[2];
    }

    /// <summary>
    /// 滚动动画 控制item移动，到屏幕外的时候从屏幕下方移动上来
    /// </summary>
    private void PlayTweenMove()
    {
        for (int i = 0; i < 7; i++)
        {
            int b = i;
            // Same slot step as Pause, but it changes no sprites, so the result icons just written
            // move into place.
            t1 = item[i].DOLocalMoveY(localY[i+1], time).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (b == 6)
                {

                    item[b].localPosition = start1;
                    //将最后一个设置为第一个
                    var tran = item[item.Length-1];
                    for (int j = item.Length -1; j > 0; j--)
                    {
                        item[j] = item[j - 1];
                    }
                    item[0] = tran;
                    
                    ++jiluNum;
                    // After three steps following the result write, the reel ends with a bounce.
                    if (jiluNum == 3)
                    {
                        Stop(false);
                        return;
                    }
                    PlayTweenMove();
                }
            });
            
            _curTweenerList.Add(t1);
        }
    }
    
    /// <summary>
    /// 停止 
    /// </summary>
    /// <param name="isStop">是否停止</param>
    public void Stop(bool isStop)
    {
        jiluNum = 0;
        if (isStop == true)
        {
            // Start motion: waits delayTime, lifts the content to y 30 over 0.3 s, then calls
            // Move.
            t1 = content.DOLocalMoveY(30f, 0.3f).SetEase(Ease.Linear).SetDelay(delayTime).OnComplete(Move);
        }
        else
        {
            // End motion: two Yoyo loops take the content to y -30 and back over 0.3 s each.
            t1 = content.DOLocalMoveY(-30, 0.3f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
        }
        _curTweenerList.Add(t1);
    }

    /// <summary>
    /// True once jiluNum reaches (7 - 1) * 7 = 42 steps; the count is reset to 0 at the result
    /// write and in Stop.
    /// </summary>
    public bool GetLoopFinishState()
    {
        //返回结果
        if (jiluNum >= (quanshu-1) * 7)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 继续播放动画，并设置跳过时停止的位置
    /// </summary>
    /// <param name="Astd"></param>
    /// <param name="AsA"></param>
    public void InstantChildtween(bool Astd, int AsA)
    {
        // With Astd true this returns and the tweens stay paused; otherwise SkipA becomes true,
        // AsA is stored as the stop step and all tweens resume.
        if (Astd)
        {
            return;
        }
        SkipA = !Astd;
        pauseNum = AsA;
        _curTweenerList.ForEach((x) => x.Play());
    }
    
    /// <summary>
    /// 设置滚动图片索引
    /// </summary>
    public void Childtween(int[] rangeImgs)
    {
        // Copies entry by entry into the 40-slot rangeImg, so rangeImgs must hold at most 40
        // entries; slots past its length keep their old values.
        for (int i = 0; i < rangeImgs.Length; i++)
        {
            rangeImg[i] = rangeImgs[i];
        }
    }
}
