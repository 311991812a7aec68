/*
 * Reacts when the centered item of an infinite loop scroll view changes. FixedUpdate polls
 * mCV.TryGetCenterTurn each physics step and keeps the last result in mCurCenterTF, so work
 * happens only on a change. The new center gets the selected sprite and the old one the unselected
 * sprite. OnCenterViewChanged then hides all four GameObject lists through ShowEffect and shows
 * the one whose name matches the center item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeItemImge : MonoBehaviour
{
    /// <summary>
    /// One GameObject plus the state it takes: with isShow true it is active while its list is
    /// shown, and with false it is active while the list is hidden.
    /// </summary>
    [System.Serializable]
    public class PrefabGo
    {
        public GameObject Go;
        public bool isShow;
    }

    [SerializeField]
    private List<PrefabGo> mGame4PreformGo = new List<PrefabGo>
    {
        new PrefabGo
        {
            Go = null,
            isShow = true
        }
    };
    [SerializeField]
    private List<PrefabGo> mGame5PreformGo = new List<PrefabGo>
    {
        new PrefabGo
        {
            Go = null,
            isShow = true
        }
    };
    [SerializeField]
    private List<PrefabGo> mGame6PreformGo = new List<PrefabGo>
    {
        new PrefabGo
        {
            Go = null,
            isShow = true
        }
    };
    [SerializeField]
    private List<PrefabGo> mGame7PreformGo = new List<PrefabGo>
    {
        new PrefabGo
        {
            Go = null,
            isShow = true
        }
    };

    /// <summary>
    /// 选中图片
    /// </summary>
    [SerializeField] Sprite mSelectImg;
    /// <summary>
    /// 未选中图片
    /// </summary>
    [SerializeField] Sprite mUnSelectImg;

    /// <summary>
    /// 横向滑动脚本
    /// </summary>
    [SerializeField] InfiniteLoopView mCV;

    /// <summary>
    /// Last centered item seen; null until the view first reports a center.
    /// </summary>
    private RectTransform  mCurCenterTF = null;

    void FixedUpdate()
    {
        if (mCurCenterTF == null)
        {
            mCurCenterTF = mCV.TryGetCenterTurn();
            if (mCurCenterTF != null)
            {
                // Sprites are swapped only when both are assigned; a centered item must then carry
                // an Image.
                if (mSelectImg != null && mUnSelectImg != null)
                {
                    mCurCenterTF.GetComponent<Image>().sprite = mSelectImg;
                }

                #region 修改显示和影藏的预制体
                OnCenterViewChanged(mCurCenterTF);

                #endregion
            }
        }
        else if (mCurCenterTF != mCV.TryGetCenterTurn())
        {
            // Also runs when the center becomes null: the old item is reset, and the lists are
            // hidden with none shown.
            Transform tOldCurTrans = mCurCenterTF;
            mCurCenterTF = mCV.TryGetCenterTurn();

            if (mSelectImg != null && mUnSelectImg != null)
            {
                tOldCurTrans.GetComponent<Image>().sprite = mUnSelectImg;

                if (mCurCenterTF != null)
                {
                    mCurCenterTF.GetComponent<Image>().sprite = mSelectImg;
                }
            }

            #region 修改显示和影藏的预制体
            OnCenterViewChanged(mCurCenterTF);
            #endregion
        }
    }

    private void OnCenterViewChanged(Transform centerTransform)
    {
        // If any of the four lists is null or empty, nothing is shown or hidden.
        if (mGame4PreformGo != null && mGame4PreformGo.Count > 0 &&
            mGame5PreformGo != null && mGame5PreformGo.Count > 0 &&
            mGame6PreformGo != null && mGame6PreformGo.Count > 0 &&
            mGame7PreformGo != null && mGame7PreformGo.Count > 0)
        {
            ShowEffect(mGame4PreformGo, false);
            ShowEffect(mGame5PreformGo, false);
            ShowEffect(mGame6PreformGo, false);
            ShowEffect(mGame7PreformGo, false);

            if (mCurCenterTF != null)
            {

                // Only the names "4" to "7" select a list; any other name leaves every list
                // hidden.
                switch (centerTransform.gameObject.name)
                {
                    case "4":
                        ShowEffect(mGame4PreformGo, true);
                        break;
                    case "5":
                        ShowEffect(mGame5PreformGo, true);
                        break;
                    case "6":
                        ShowEffect(mGame6PreformGo, true);
                        break;
                    case "7":
                        ShowEffect(mGame7PreformGo, true);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 修改选中状态
    /// </summary>
    private void ShowEffect(List<PrefabGo> data, bool isShow)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].Go != null)
            {
                // The XOR makes an entry active when isShow equals its own flag. Showing (true)
                // activates entries flagged true and deactivates those flagged false; hiding
                // (false) does the reverse.
                bool tbShow = isShow ^ data[i].isShow;
                data[i].Go.SetActive(!tbShow);
            }
            else
            {
                // Stops at the first entry with no GameObject, so later entries are left as they
                // are.
                break;
            }
        }
    }
}
