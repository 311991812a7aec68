/*
 * Runs coroutines on this MonoBehaviour: StartRoutine hands each routine to HandleRoutine, which
 * starts it as a nested coroutine and waits for it.
 */
using System.Collections;
using UnityEngine;

public class CoroutinerInstance : MonoBehaviour
{
    public void StopRoutine(IEnumerator routine)
    {
        StopCoroutine(routine);
    }

    void OnDisable()
    {
    }

    public Coroutine StartRoutine(IEnumerator routine)
    {
        return StartCoroutine(HandleRoutine(routine));
    }

    void OnDestroy()
    {
    }

    public IEnumerator HandleRoutine(IEnumerator routine)
    {
        yield return this.StartCoroutine(routine);
    }
}
