/*
 * Steps a wrapped coroutine by hand, passing each yielded value on to Unity, and reports the
 * outcome once through a callback. The callback gets an empty result on normal end, the yielded
 * CoroutineResult if one appears, or a result holding the message when MoveNext throws.
 */
using System.Collections;
using UnityEngine;

public class CoroutineWrapper<T>
{
    public class CoroutineResult
    {
        public T result;
        public string strErrMsg;

        public CoroutineResult()
        {
        }
    }

    public delegate void CoroutineFinProc(CoroutineResult result);

    public static IEnumerator wrapperCoroutine(IEnumerator co, CoroutineFinProc finishDelegate)
    {
        object yieldValue = null;
        while (true)
        {
            yieldValue = null;
            try
            {
                if (!co.MoveNext())
                {
                    if (finishDelegate != null)
                    {
                        // Normal completion reports default values with a null error message.
                        CoroutineResult coResult = new CoroutineResult();
                        finishDelegate(coResult);
                    }
                    break;
                }
                yieldValue = co.Current;

                // Only an exact type match ends the wrapper; a subclass of CoroutineResult is
                // yielded on to Unity.
                if (yieldValue != null && yieldValue.GetType() == typeof(CoroutineResult))
                {
                    CoroutineResult result = (CoroutineResult)yieldValue;
                    if (finishDelegate != null)
                    {
                        finishDelegate(result);
                    }
                    break;
                }
            }
            catch (System.Exception e)
            {
                if (finishDelegate != null)
                {
                    CoroutineResult coResult = new CoroutineResult();
                    coResult.strErrMsg = e.Message;
                    Debug.LogError("Coroutine Exceprion:" + e);
                    finishDelegate(coResult);
                }
                break;
            }
            // This yield sits outside the try because C# forbids yield return inside a try that
            // has a catch.
            yield return yieldValue;
        }
        yield break;
    }
}
