/*
 * Handles pointer input on a card object. Entering or pressing the card passes its transform to
 * the root's card manager, and the card's first child is shown or hidden as its highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class CardMove : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler
{
    private Transform cardLightEff = null;

    public void LightEffSetActive(bool set)
    {
        // The first child is looked up here as well, because this can be called before Start has
        // cached it.
        if (cardLightEff == null)
            cardLightEff = transform.GetChild(0);
        cardLightEff.gameObject.SetActive(set);
    }

    void Start()
    {
        cardLightEff = transform.GetChild(0);
    }

    #region old
    public void OnPointerEnter(PointerEventData eventData)
    {
        UIGame14Root.GetInstance().cardManager.OnPointerEnterCard(transform);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        UIGame14Root.GetInstance().cardManager.OnPointerDownCard(transform);
    }
    #endregion

}
