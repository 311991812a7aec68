/*
 * Shows one entry in the history list. SetDateText parses the entry's JSON as a GameHistory and
 * shows its time, while SelectMe and DeselectMe toggle a highlight image. UIHistoryPage calls all
 * three.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class UIHistoryPageItem : MonoBehaviour {

    #region API
    public void SetDateText(string info)
    {
        TexaspokerProto.GameHistory gameHistory = JsonUtility.FromJson<TexaspokerProto.GameHistory>(info);
        // time is read as seconds from the Unix epoch and then shifted by a fixed seven hours
        // before formatting, so 3600 is formatted with hour 08.
        int seconds = gameHistory.time;
        DateTime timeStamp = new DateTime(1970, 1, 1);
        timeStamp = timeStamp.AddSeconds(seconds);
        timeStamp = timeStamp.AddHours(7);
        mDateText.text = timeStamp.ToString("yyyy-MM-dd  HH:mm");
    }

    public void SelectMe()
    {
        mSelectImage.gameObject.SetActive(true);
    }
    public void DeselectMe()
    {
        mSelectImage.gameObject.SetActive(false);
    }
    #endregion

    private void OnDestroy()
    {
        mDateText = null;
        mSelectImage = null;
    }

    #region MonoBehavior
    private void Start()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
    #endregion

    #region -----------------Propertys-----------------
    [SerializeField]
    Text mDateText;
    [SerializeField]
    Image mSelectImage;
    #endregion
}
