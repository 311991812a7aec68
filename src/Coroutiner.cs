/*
 * Runs coroutines from static code on one lazily created GameObject that carries a
 * CoroutinerInstance, kept across scene loads and placed under MonoSingletonRoot when that object
 * exists. KillCoroutiner destroys this object, and the next StartRoutine creates a new one.
 */
using System.Collections;
using UnityEngine;

public class Coroutiner
{
    private static GameObject theRoutineGameObject = null;
    private static CoroutinerInstance theInstance;

    public static void KillCoroutiner()
    {
        if (theRoutineGameObject != null)
        {
            GameObject.Destroy(theRoutineGameObject);
            theRoutineGameObject = null;
        }
    }

    public static void StopRoutine(IEnumerator routine)
    {
        // Assumes StartRoutine has already created theInstance.
        theInstance.StopRoutine(routine);
    }

    public static Coroutine StartRoutine(IEnumerator routine)
    {
        if (theRoutineGameObject == null)
        {
            theRoutineGameObject = new GameObject("Coroutiner");
            GameObject comRootObject = GameObject.Find("MonoSingletonRoot");
            if (comRootObject != null)
            {
                theRoutineGameObject.transform.parent = comRootObject.transform;
            }
            GameObject.DontDestroyOnLoad(theRoutineGameObject);
            theInstance = theRoutineGameObject.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
        }
        return theInstance.StartRoutine(routine);
    }
}
