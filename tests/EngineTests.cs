using System.Collections;
using UnityEngine;
using Xunit;

public class EngineTests : SceneTest
{
    class Probe : MonoBehaviour
    {
        public string log = "";
        public GameObject target;
        void Awake() => log += "A";
        void OnEnable() => log += "E";
        void Start() => log += "S";
        void Update() => log += "U";
        void OnDisable() => log += "D";
        void OnDestroy() => log += "X";
    }

    [Fact]
    public void LifecycleRunsInUnityOrder()
    {
        var go = new GameObject("p");
        var p = go.AddComponent<Probe>();
        Frames(2);
        go.SetActive(false);
        go.SetActive(true);
        Object.Destroy(go);
        Assert.True(p != null);
        Frames(1);
        Assert.Equal("AESUUDEUDX", p.log);
        Assert.True(p == null);
    }

    [Fact]
    public void CoroutinesWaitAndStop()
    {
        var p = new GameObject("p").AddComponent<Probe>();
        int steps = 0;
        IEnumerator Run() { steps++; yield return new WaitForSeconds(1f); steps++; yield return Inner(); steps++; }
        IEnumerator Inner() { yield return null; steps += 10; }
        p.StartCoroutine(Run());
        Assert.Equal(1, steps);
        EngineLoop.Run(0.9f);
        Assert.Equal(1, steps);
        EngineLoop.Run(0.2f);
        Assert.Equal(13, steps);
        var r = Run();
        p.StartCoroutine(r);
        p.StopCoroutine(r);
        EngineLoop.Run(2f);
        Assert.Equal(14, steps);
    }

    [Fact]
    public void PlaceholderPrefabAnswersFindAndComponents()
    {
        var prefab = Resources.Load<GameObject>("UI/NoSuchPage");
        var page = Object.Instantiate(prefab);
        var child = page.transform.Find("Panel/Button");
        Assert.NotNull(child);
        var probe = page.GetComponent<Probe>();
        Assert.NotNull(probe.target);
        Assert.Equal("A" + "E", probe.log);
        var copy = Object.Instantiate(page);
        Assert.NotSame(probe.target, copy.GetComponent<Probe>().target);
        Assert.Equal("target", copy.GetComponent<Probe>().target.name);
    }

    [Fact]
    public void TransformKeepsWorldPositionAcrossParents()
    {
        var a = new GameObject("a").transform;
        a.position = new Vector3(10, 0, 0);
        a.Rotate(0, 0, 90);
        var b = new GameObject("b").transform;
        b.SetParent(a, false);
        b.localPosition = new Vector3(1, 0, 0);
        Assert.True((b.position - new Vector3(10, 1, 0)).magnitude < 1e-4f);
        b.SetParent(null);
        Assert.True((b.position - new Vector3(10, 1, 0)).magnitude < 1e-4f);
        Assert.Equal(90f, b.eulerAngles.z, 3);
    }
}
