/*
 * Gives each manager type T one cached instance. GetInstance uses the cached one, else finds one
 * in the loaded scenes, else creates a GameObject named after T. It parents that object under
 * MonoSingletonRoot when such an object exists, keeps it across scene loads and adds T.
 */
using UnityEngine;

// The singleton base of the managers: the one instance, found in the scene or made under "MonoSingletonRoot".
public class LMMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = FindObjectOfType<T>();
        }
        if (mInstance == null)
        {
            GameObject singletonObject = new GameObject(typeof(T).Name);
            GameObject comRootObject = GameObject.Find("MonoSingletonRoot");
            if (comRootObject != null)
            {
                singletonObject.transform.parent = comRootObject.transform;
            }
            DontDestroyOnLoad(singletonObject);
            mInstance = singletonObject.AddComponent<T>();
        }
        return mInstance;
    }

    public static T GetInstanceWithoutCreate()
    {
        // Returns null until GetInstance has run.
        return mInstance;
    }
}
