using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 专用的等待UI界面
/// </summary>
public class UIWaitTipsPage : MonoBehaviour
{
    private float mStartPlayTime = 0.0f;   
    public void OpenWaitTipsPage()
    {      
    }

    // Use this for initialization
	void Start ()
    {
        mStartPlayTime = Time.time;
    }
    
    // Update is called once per frame
	void Update ()
    {
        if (Time.time - mStartPlayTime > 8f)
        {
            UIManager.GetInstance().PopPage();
        }
	}

    private void OnDestroy()
    {
    }
}
