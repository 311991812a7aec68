/*
 * Replaces the sprites of up to five UI images with sprites looked up by a game id, but only when
 * the login manager's IsHuanpi flag is set. There are four images for the horizontal layout and
 * one for the vertical layout. When the id is left blank it is taken from the active scene's name.
 * ChangeSkin then reads the list returned by GetHuanpiImage by slot: 0 is the background, 1 and 2
 * are the tables, 3 is the chair and 4 is the vertical background. Refresh and ApplySkin repeat
 * the same steps as Start and ChangeSkin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 这个替换图片没有轮训,只有在游戏开始后加载图片. 
/// </summary>
public sealed class UISpecialChangeImgScp : MonoBehaviour
{
    /// <summary>
    /// Any target image left unassigned in the Inspector is skipped, so a prefab can wire only some
    /// of the slots.
    /// </summary>
    [Header("horizontal")]
    [SerializeField]
    Image m_ChangeBgImg;
    [SerializeField]
    Image m_ChangeTable0Img;
    [SerializeField]
    Image m_ChangeTable1Img;
    [SerializeField]
    Image m_ChangeChairImg;

    [Header("Vertical")]
    [SerializeField]
    Image m_ChangeBgImgV;

    /// <summary>
    /// This is the key passed to GetHuanpiImage. When blank, it is filled from the scene name on
    /// the first Start or Refresh and then kept.
    /// </summary>
    [SerializeField]
    string m_GameId = string.Empty;

    void Start()
    {
        // The id is filled in lazily, so one prefab placed in several scenes looks up each scene's
        // own sprite set.
        if (string.IsNullOrEmpty(m_GameId))
        {
            m_GameId = SceneManager.GetActiveScene().name;
        }

        if (LMMonoSingleton<LoginManager>.GetInstance().IsHuanpi)
        {
            ChangeSkin();
        }
    }

    void Refresh()
    {
        if (string.IsNullOrEmpty(m_GameId))
        {
            m_GameId = SceneManager.GetActiveScene().name;
        }

        if (LMMonoSingleton<LoginManager>.GetInstance().IsHuanpi)
        {
            ChangeSkin();
        }
    }

    void ChangeSkin()
    {
        // Slots 0 to 4 are read without a length check, so the list needs at least five entries. A
        // null entry leaves that image's current sprite in place.
        var lst = LMMonoSingleton<Boot>.GetInstance().GetHuanpiImage(m_GameId);
        if (m_ChangeBgImg != null && lst[0] != null)
        {
            m_ChangeBgImg.sprite = lst[0];
        }
        if (m_ChangeTable0Img != null && lst[1] != null)
        {
            m_ChangeTable0Img.sprite = lst[1];
        }
        if (m_ChangeTable1Img != null && lst[2] != null)
        {
            m_ChangeTable1Img.sprite = lst[2];
        }
        if (m_ChangeChairImg != null && lst[3] != null)
        {
            m_ChangeChairImg.sprite = lst[3];
        }
        if (m_ChangeBgImgV != null && lst[4] != null)
        {
            m_ChangeBgImgV.sprite = lst[4];
        }
    }

    void ApplySkin()
    {
        var lst = LMMonoSingleton<Boot>.GetInstance().GetHuanpiImage(m_GameId);
        if (m_ChangeBgImg != null && lst[0] != null)
        {
            m_ChangeBgImg.sprite = lst[0];
        }
        if (m_ChangeTable0Img != null && lst[1] != null)
        {
            m_ChangeTable0Img.sprite = lst[1];
        }
        if (m_ChangeTable1Img != null && lst[2] != null)
        {
            m_ChangeTable1Img.sprite = lst[2];
        }
        if (m_ChangeChairImg != null && lst[3] != null)
        {
            m_ChangeChairImg.sprite = lst[3];
        }
        if (m_ChangeBgImgV != null && lst[4] != null)
        {
            m_ChangeBgImgV.sprite = lst[4];
        }
    }
}
