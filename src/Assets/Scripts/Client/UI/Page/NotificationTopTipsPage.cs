using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page at the top of the screen that shows a push notification's text.
/// </summary>
public class NotificationTopTipsPage : MonoBehaviour
{
    [SerializeField]
    private Text mContentText;

    public void AddNotification(string content)
    {
        // Replaces the previous text, so only the latest notification shows.
        mContentText.text = content;
    }
}
