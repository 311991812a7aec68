using UnityEngine;
using Xunit;

public class VisualHelperTests : SceneTest
{
    [Fact]
    public void TurnLightsTurnAtTheirSpeed()
    {
        var light = new GameObject("light").AddComponent<TurnLight>();
        var lightBdsk = new GameObject("lightBdsk").AddComponent<TurnLightBDSK>();
        EngineLoop.Run(2f);
        // 15.5 degrees a second about z, from the first Update on
        Assert.InRange(light.transform.localEulerAngles.z, 15.5f * 2 - 1f, 15.5f * 2 + 0.1f);
        Assert.InRange(lightBdsk.transform.localEulerAngles.z, 15.5f * 2 - 1f, 15.5f * 2 + 0.1f);
    }

    [Fact]
    public void RotateTurnsOneDegreeAFrame()
    {
        var rotate = new GameObject("rotate").AddComponent<UIRotate>();
        Frames(30);
        Assert.Equal(30f, rotate.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void AutoLengthFollowsTheScreensAspect()
    {
        var sprite = new GameObject("sprite").AddComponent<UISpriteAutoLength>();
        sprite.transform.localScale = new Vector3(2, 1, 1);
        Frames(1);
        Assert.Equal(2f * Screen.height / Screen.width, sprite.transform.localScale.y, 4);
    }
}
