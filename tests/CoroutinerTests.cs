using System.Collections;
using UnityEngine;
using Xunit;

public class CoroutinerTests : SceneTest
{
    static IEnumerator Count(int[] counter, int steps)
    {
        for (int i = 0; i < steps; i++)
        {
            counter[0]++;
            yield return new WaitForSeconds(0.5f);
        }
    }

    [Fact]
    public void RunsARoutineToItsEndAndStopsAnother()
    {
        new GameObject("MonoSingletonRoot");
        var done = new int[1];
        var stopped = new int[1];
        v.Coroutiner.StartRoutine(Count(done, 3));
        var routine = Count(stopped, 3);
        v.Coroutiner.StartRoutine(routine);
        Assert.Equal("MonoSingletonRoot", GameObject.Find("Coroutiner").transform.parent.name);
        v.Coroutiner.StopRoutine(routine);
        EngineLoop.Run(3f);
        Assert.Equal(3, done[0]);
        Assert.Equal(1, stopped[0]);
        v.Coroutiner.KillCoroutiner();
    }

    static IEnumerator Fails()
    {
        yield return null;
        throw new System.InvalidOperationException("broken");
    }

    static IEnumerator Answers()
    {
        yield return null;
        yield return new CoroutineWrapper<int>.CoroutineResult { result = 7 };
        yield return null;
    }

    [Fact]
    public void WrapperHandsOnTheResultOrTheError()
    {
        var host = new GameObject("host").AddComponent<CoroutinerInstance>();
        CoroutineWrapper<int>.CoroutineResult answer = null, failure = null;
        host.StartRoutine(CoroutineWrapper<int>.wrapperCoroutine(Answers(), r => answer = r));
        host.StartRoutine(CoroutineWrapper<int>.wrapperCoroutine(Fails(), r => failure = r));
        Frames(3);
        Assert.Equal(7, answer.result);
        Assert.Null(answer.strErrMsg);
        Assert.Equal("broken", failure.strErrMsg);
    }
}
