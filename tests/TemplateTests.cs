/*
 * Builds UI objects directly, without a scene, and checks the template's components: the follow-us
 * list, back-key handling, the update popup, the viewport camera, the UI factory methods and the
 * extension helpers. Tap and Back advance the engine afterwards, so tweens and key handling finish
 * before the assertions read them. The log captured by Host shows side effects such as opened
 * links, warnings and analytics events.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TemplateTests : Host
{
    /// <summary>
    /// Runs half a second so the list's scale tween has ended when its scale is read.
    /// </summary>
    static void Tap(Component c) { c.gameObject.SendMessage("OnClick"); Engine.Run(0.5f); }

    static void Back() { Engine.PressKey(KeyCode.Escape); Engine.Frame(Step); }

    static UIFollowUs FollowUs()
    {
        // The follow-us object gets a UI Root with a BackButton. One frame lets it build its
        // children, of which child 1 is the link list.
        new GameObject("UI Root", typeof(UIRoot), typeof(BackButton));
        var f = new GameObject("FollowUs", typeof(UISprite), typeof(UIFollowUs)).GetComponent<UIFollowUs>();
        Engine.Frame(Step);
        return f;
    }

    [Fact]
    public void FollowUsOpensAndClosesItsListAndOpensALink()
    {
        var f = FollowUs();
        var list = f.transform.GetChild(1);
        // Each tap flips showing and scales the list to 1 or 0. Tapping link child 2 opens its
        // link and closes the list.
        Tap(f);
        Assert.Equal((true, 1f), (f.showing, list.localScale.x));
        Tap(f);
        Assert.Equal((false, 0f), (f.showing, list.localScale.x));
        Tap(f);
        Tap(list.GetChild(2));
        Assert.Contains("OpenURL https://twitter.com/ExampleStudio", Log);
        Assert.False(f.showing);
    }

    [Fact]
    public void BackKeyClosesFollowUsAndANewLanguageIsChosen()
    {
        Configs("EN,DE", "EN,DE");
        Load("Main");
        var f = FollowUs();
        // Each pass sets a system language, opens the list and closes it with the back key. The
        // German pass ends with DE chosen.
        foreach (var language in new[] { SystemLanguage.English, SystemLanguage.German })
        {
            Application.systemLanguage = language;
            Tap(f);
            Back();
            Assert.False(f.showing);
        }
        Assert.Equal("DE", Localization.language);
    }

    [Fact]
    public void TemplateMakesTheParts()
    {
        var ui = new GameObject("UI").AddComponent<UserInterfaceTemplate>();
        ui._Atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        ui._Atlas.spriteList.Add(new UISpriteData { name = "bar", width = 40, height = 20 });
        var p = new GameObject("Panel", typeof(UIWidget));
        p.GetComponent<UIWidget>().depth = 2;
        // A label sits one depth above its parent, 2 becoming 3, and a sprite takes its size from
        // the atlas entry, 40 by 20.
        var label = ui.CreateLabel(p, "Title", "Hi").GetComponent<UILabel>();
        Assert.Equal(("Hi", 3), (label.text, label.depth));
        var icon = ui.CreateSprite(p, "Icon", "bar").GetComponent<UISprite>();
        Assert.Equal((40, 20), (icon.width, icon.height));
        // The warning names the object, Ghost, not the missing sprite.
        ui.CreateSprite(p, "Ghost", "none");
        Assert.Contains("Warning: MAD UI WARNING: Sprite with name Ghost isn't found", Log);
        var slider = ui.CreateSlider(p, "Volume", "bar", "bar", "", true, false, 80, 0, 0.25f).GetComponent<UISlider>();
        slider.value = 0.75f;
        Assert.Contains("Volume's value was changed to 0.75", Log);
        var box = ui.CreateWidget(p, "Box");
        ui.AddPopupList(box, new[] { "A", "B" });
        Assert.Equal(new[] { "A", "B" }, box.GetComponent<UIPopupList>().items);
        ui.SetAnchors(box, 5f, 6f, 0.5f, 0.25f);
        Assert.Equal(new Vector2(0.5f, 0.25f), box.GetComponent<UIAnchor>().relativeOffset);
        ui.AddButton(box);
        // Counting after each click checks that exactly one analytics line is added per click.
        for (int clicks = 1; clicks <= 3; clicks++)
        {
            box.SendMessage("OnClick");
            Assert.Equal(clicks, Log.Count(l => l == "Analytics: button click Box"));
        }
        Assert.Contains("Box pressed", Log);
    }

    static UIUpdatePopup Popup()
    {
        // The popup anchors to a UI Root, and one second lets it open.
        new GameObject("UI Root", typeof(UIRoot));
        var p = new GameObject("Popup", typeof(TweenScale), typeof(UIUpdatePopup)).GetComponent<UIUpdatePopup>();
        p.mMessage = new GameObject("Message").AddComponent<UILabel>();
        p.mFade = new GameObject("Fade", typeof(UIWidget));
        p.back = new GameObject("Back", typeof(UIWidget));
        p.progressBar = new GameObject("Bar");
        p.progress = p.progressBar.AddComponent<TweenRotation>();
        Engine.Run(1f);
        return p;
    }

    [Fact]
    public void UpdatePopupClosesAndHoldsTheBackKeyMeanwhile()
    {
        int backs = 0;
        new GameObject("Back key", typeof(BackButton));
        BackButton.AddAction(() => backs++);
        var p = Popup();
        Assert.Equal(UIRoot.list[0].transform, p.mFade.GetComponent<UIWidget>().leftAnchor.target);
        Assert.Equal(0.175f, p.back.GetComponent<UIWidget>().leftAnchor.relative, 4);
        // While the popup is up, the back key does not reach the earlier action. Close shows the
        // message and hides the bar, the scale tween stops by 1.1 seconds, and the popup is
        // destroyed within 1.2 more, after which back runs the action once.
        Back();
        p.Close("Up to date");
        Assert.Equal(("Up to date", false), (p.mMessage.text, p.progressBar.activeSelf));
        Engine.Run(1.1f);
        Assert.False(p.GetComponent<TweenScale>().enabled);
        Engine.Run(1.2f);
        Assert.Equal((true, 0), (p == null, backs));
        Back();
        Assert.Equal(1, backs);
    }

    [Fact]
    public void WithoutABackButtonItThrowsAndThePopupWarns()
    {
        // With no BackButton, AddAction throws, yet the popup still closes and logs the
        // back-button warning twice.
        Assert.Throws<NullReferenceException>(() => BackButton.AddAction(() => { }));
        var p = Popup();
        p.Close("Done");
        Engine.Run(2.5f);
        Assert.True(p == null);
        Assert.Equal(2, Log.Count(l => l.StartsWith("Warning: MAD TEMPLATE WARNING: Check back button")));
    }

    [Fact]
    public void ViewportFitsItsCameraToTheMarkers()
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        var v = new GameObject("View").AddComponent<UIViewport>();
        v.topLeft = new GameObject("TopLeft").transform;
        // The markers sit at x ±40/9 and y ±2.5. The camera is expected to take the middle half of
        // the screen with an orthographic size of 0.5, and values are compared after rounding to
        // four places.
        v.topLeft.position = new Vector3(-40f / 9f, 2.5f, 0f);
        v.bottomRight = new GameObject("BottomRight").transform;
        v.bottomRight.position = new Vector3(40f / 9f, -2.5f, 0f);
        Engine.Run(0.1f);
        var c = v.GetComponent<Camera>();
        Assert.Equal(new[] { 0.25f, 0.25f, 0.5f, 0.5f, 0.5f }, new[] { c.rect.x, c.rect.y, c.rect.width, c.rect.height, c.orthographicSize }.Select(f => MathF.Round(f, 4)));
    }

    [Fact]
    public void ToolsConvertSetMoveAndTrack()
    {
        // Hex 80 is 128, so green is 128/255.
        var c = new Color().HexToColor("#FF8000");
        Assert.Equal((1f, 128f / 255f, 0f), (c.r, c.g, c.b));
        GameObject parent = new GameObject("Parent"), child = new GameObject();
        child.transform.SetParent(parent.transform);
        child.SetActive(false);
        // Switching on also activates the inactive child, and switching off covers both the parent
        // and the child.
        parent.SetActiveWithChildren(true);
        Assert.True(child.activeSelf);
        parent.SetActiveWithChildren(false);
        Assert.False(parent.activeSelf || child.activeSelf);
        var t = child.transform;
        t.SetPositionX(1f);
        t.SetPositionY(2f);
        t.SetPositionZ(3f);
        Assert.Equal((1f, 2f, 3f), (t.GetPositionX(), t.GetPositionY(), t.GetPositionZ()));
        var b = new GameObject("Shop").AddComponent<UIButton>();
        b.ResetColorParametrs();
        Assert.All(new[] { b.defaultColor, b.hover, b.pressed, b.disabledColor }, x => Assert.Equal(Color.white, x));
        b.AMAnaliticsListenOnClickEvent("Shop");
        b.AMAnaliticsListenInAppEnterEvent();
        b.gameObject.SendMessage("OnClick");
        Assert.Contains("Analytics: button click Shop", Log);
        Assert.Contains("Analytics: in-app shop button click", Log);
    }

    [Fact]
    public void MyButtonRunsItsOnClickListWhenClicked()
    {
        var b = new GameObject("Button").AddComponent<MyButton>();
        EventDelegate.Add(b.onClick, () => Debug.Log("ran"));
        b.gameObject.SendMessage("OnClick");
        // Single also proves the click logged nothing else.
        Assert.Equal("ran", Log.Single());
    }
}
