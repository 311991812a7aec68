/*
 * Tracks touch selection across cards. A press on a card starts the list, and while the first
 * touch is moving, entering a card adds it or steps the list back. When the touch ends or is
 * cancelled, each listed card is tweened, unhighlighted and toggled in a copy of the card data's
 * index list, which is handed back before the list is cleared.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SelectManager : MonoBehaviour
{
    //单例
    public static SelectManager Instance;
    private List<Transform> selectedList = new List<Transform>();
    private List<int> selectedListNumber=new List<int>();
    private float heightZhengChang = 34;
    private float heightNow;
    //记录是否处于拖拽状态
    private bool yesOrnoCilck;
    //记录是否开启点击
    private bool isOpenClick;
    void Start()
    {
        selectedList = new List<Transform>();
        yesOrnoCilck = false;
        selectedList.Clear();
    }
    private void Awake()
    {
        // This is set in Awake so other scripts can reach the instance before any Start runs.
        Instance = this;
    }

    #region 旧代码
    void Update()
    {
        if (Input.touchCount == 0)
            return;

        //记录玩家拖拽状态
        if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            yesOrnoCilck = true;
        }

        // The selection is applied before the list is cleared, so the next touch starts empty and
        // does not toggle the same cards again.
        if (Input.GetTouch(0).phase == TouchPhase.Ended
            || Input.GetTouch(0).phase == TouchPhase.Canceled)
        {
            yesOrnoCilck = false;
            OnDisSelectCard();
            selectedList.Clear();
        }
    }
    public void OnDisSelectCard()
    {
        isOpenClick = false;
        // the cards touched go up, or down when they were up: the hand's selection (by position, card "1" at 0)
        List<int> selected = new List<int>(CardDataManager.Instance().cardIndex);
        for (int i = 0; i < selectedList.Count; i++)
        {
            // heightNow is never assigned here, so it stays 0. A card at local Y 0 goes to 34, and
            // a card at any other height goes to 0.
            float targetY = selectedList[i].localPosition.y == heightNow ? heightZhengChang : heightNow;

            selectedList[i].DOLocalMoveY(targetY, 0.3f);
            selectedList[i].GetComponent<CardMove>().LightEffSetActive(false);
            // Names are 1-based numbers, so name "3" becomes index 2. A name that is not an
            // integer makes int.Parse throw.
            if (!selected.Remove(int.Parse(selectedList[i].name) - 1))
            {
                selected.Add(int.Parse(selectedList[i].name) - 1);
            }
        }
        CardDataManager.Instance().listChange(selected);
    }


    public void OnPointerEnterCard(Transform card)
    {
        Debug.Log("当前拖拽状态" + yesOrnoCilck);
        if (yesOrnoCilck)
        {
            if (!selectedList.Contains(card))
            {
                selectedList.Add(card);
                selectedListNumber.Add(int.Parse(card.name));
                card.GetComponent<CardMove>().LightEffSetActive(true);
            }
            else
            {
                // Re-entering a listed card drops the most recently added entry, whichever card
                // was re-entered, so sliding back over the previous card undoes the last step.
                selectedList[selectedList.Count - 1].GetComponent<CardMove>().LightEffSetActive(false);
                selectedList.RemoveAt(selectedList.Count - 1);
                selectedListNumber.RemoveAt(selectedListNumber.Count - 1);
            }
        }
    }

    public void OnPointerDownCard(Transform card)
    {
        // A press does not check for duplicates.
        selectedList.Add(card);
        selectedListNumber.Add(int.Parse(card.name));
        card.GetComponent<CardMove>().LightEffSetActive(true);
        Debug.Log("当前点击起来的卡组为" + selectedList.Count);
        isOpenClick = true;
    }

    #endregion
}
