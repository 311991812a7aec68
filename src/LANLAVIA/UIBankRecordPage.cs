using UnityEngine;

/// <summary>
/// The bank record page: opened from the lobby or from a number game's lobby, its rows' detail buttons
/// (UIBankRecordPageWlClick) ask the records of the place it was opened from.
/// </summary>
sealed class UIBankRecordPage : MonoBehaviour
{
    internal void SetOpenPath(UIBankRecordPageWlClick.eWaterType path)
    {
        UIBankRecordPageWlClick[] clicks = GetComponentsInChildren<UIBankRecordPageWlClick>(true);
        for (int i = 0; i < clicks.Length; i++)
        {
            clicks[i].SetWaterType(path);
        }
    }
}
