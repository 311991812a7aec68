using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

public class VisualHelperTests : SceneTest
{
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

public class TextHelperTests : SceneTest
{
    [Fact]
    public void GradientColoursTheTextsVertices()
    {
        var gradient = new GameObject("title").AddComponent<UI.Extension.TextGradientColor>();
        var text = gradient.GetComponent<Text>();
        text.text = "AB";
        text.fontSize = 20;
        gradient.isVertical = false;
        gradient.gradientColor.colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.blue, 1f) };
        var vertices = text.BuildVertices();
        Assert.Equal(12, vertices.Count);
        for (int letter = 0; letter < 2; letter++)
        {
            var quad = vertices.GetRange(letter * 6, 6);
            float leftX = quad.Min(v => v.position.x);
            // each letter's left edge red, right edge blue
            foreach (var v in quad)
                Assert.Equal(v.position.x == leftX ? (Color32)Color.red : (Color32)Color.blue, v.color);
        }
    }

    [Fact]
    public void BackgroundFollowsItsTextsWidth()
    {
        var go = new GameObject("label");
        var background = new GameObject("bkg").GetComponent<RectTransform>();
        var adapt = go.AddComponent<UGUITextAdaptBkg>();
        typeof(UGUITextAdaptBkg).GetField("m_bkgRectTf", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(adapt, background);
        var text = go.GetComponent<Text>();
        text.fontSize = 20;
        text.text = "short";
        EngineLoop.Run(0.6f);
        // shorter than the minimum: both at their minimum sizes
        Assert.Equal(new Vector2(80, 24), text.rectTransform.sizeDelta);
        Assert.Equal(new Vector2(100, 24), background.sizeDelta);
        text.text = "a much longer line of text";
        EngineLoop.Run(0.6f);
        Assert.Equal(text.preferredWidth, text.rectTransform.sizeDelta.x);
        Assert.Equal(text.preferredWidth + 20, background.sizeDelta.x);
    }

    [Fact]
    public void TurnButtonsPageTheScrollView()
    {
        var go = new GameObject("pages");
        var scroll = new GameObject("scroll").AddComponent<ScrollRect>();
        var content = new GameObject("content").GetComponent<RectTransform>();
        scroll.content = content;
        scroll.vertical = false;
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        content.sizeDelta = new Vector2(300, 100);
        var left = new GameObject("left").AddComponent<Button>();
        var right = new GameObject("right").AddComponent<Button>();
        var turn = go.AddComponent<UGUIScrollTurnBtnScp>();
        foreach (var (field, value) in new (string, object)[] { ("m_ScrollRect", scroll), ("m_LeftBtn", left), ("m_RightBtn", right) })
            typeof(UGUIScrollTurnBtnScp).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(turn, value);
        Frames(8);
        right.onClick.Invoke();
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition, 3);
        Frames(4);
        right.onClick.Invoke();
        Assert.Equal(1f, scroll.horizontalNormalizedPosition, 3);
        Frames(4);
        right.onClick.Invoke();
        Assert.Equal(1f, scroll.horizontalNormalizedPosition, 3);
        Frames(4);
        left.onClick.Invoke();
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition, 3);
        // a single page hides the arrows
        content.sizeDelta = new Vector2(100, 100);
        Frames(8);
        Assert.False(left.gameObject.activeSelf);
        Assert.False(right.gameObject.activeSelf);
    }
}

public class SpriteAnimationTests : SceneTest
{
    static List<Sprite> Frames3() => new List<Sprite> { new Sprite { name = "f0" }, new Sprite { name = "f1" }, new Sprite { name = "f2" } };

    [Fact]
    public void StepsItsFramesAndStopsOrLoopsAsSet()
    {
        var once = new GameObject("once").AddComponent<UISpriteAnimation>();
        var shown = new List<int>();
        once.SpriteFrames = Frames3();
        once.FPS = 10;
        once.curDelegete = shown.Add;
        Frames(1);
        once.PlayFromStart();
        EngineLoop.Run(0.15f);
        Assert.Equal(new[] { 0, 1 }, shown);
        EngineLoop.Run(1f);
        Assert.Equal(new[] { 0, 1, 2 }, shown);
        Assert.False(once.IsPlaying);
        Assert.Equal("f2", once.GetComponent<Image>().sprite.name);

        var looping = new GameObject("loop").AddComponent<UISpriteAnimation>();
        var looped = new List<int>();
        looping.SpriteFrames = Frames3();
        looping.FPS = 10;
        looping.Loop = true;
        looping.curDelegete = looped.Add;
        Frames(1);
        looping.PlayFromStart();
        EngineLoop.Run(0.5f);
        Assert.Equal(new[] { 0, 1, 2, 0 }, looped.GetRange(0, 4));
        Assert.True(looping.IsPlaying);
        looping.Stop();
        Assert.False(looping.IsPlaying);
    }

    [Fact]
    public void ProGoesBackAndForthWhenYoyo()
    {
        var yoyo = new GameObject("yoyo").AddComponent<UISpriteAnimationPro>();
        var shown = new List<int>();
        yoyo.SpriteFrames = Frames3();
        yoyo.FPS = 10;
        yoyo.Yoyo = true;
        yoyo.curDelegete = shown.Add;
        Frames(1);
        yoyo.PlayFromStart();
        EngineLoop.Run(0.75f);
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1 }, shown.GetRange(0, 6));
    }
}
