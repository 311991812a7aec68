/*
 * Each frame sets the Y scale to the X scale times the screen's height-to-width ratio, so on a
 * 1920 by 1080 screen Y becomes 0.5625 times X.
 */
using UnityEngine;
public class UISpriteAutoLength : MonoBehaviour
{
    // Use this for initialization
    void Start()
	{
    }
	
	// Update is called once per frame
	void Update()
	{
        transform.localScale = new Vector3 (transform.localScale.x, (float)Screen.height / (float)Screen.width * transform.localScale.x, transform.localScale.z);
	}

    void UpdateScale()
    {
        transform.localScale = new Vector3 (transform.localScale.x, (float)Screen.height / (float)Screen.width * transform.localScale.x, transform.localScale.z);
    }

    void AsyncStart()
    {
    }
}
