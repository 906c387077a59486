/*
 * Tests three UI components on bare objects, without starting the game. Langage fills a Text from
 * translation keys, and mapBgController picks a background sprite from Saver.Checkpoint or
 * DataTools.custom2. OnButtonPressed shows a buff description only while it is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    [Fact]
    public void LangageShowsTheTranslationsOfItsKeysJoined()
    {
        GameObject label = new GameObject("label");
        // The object stays inactive until its keys are set, so they are in place when it turns
        // active.
        label.SetActive(false);
        Text text = label.AddComponent<Text>();
        label.AddComponent<Langage>().keys = new[] { "Coins", "NoSuchKey", "Food" };
        label.SetActive(true);
        // An unknown key shows as itself, and all parts are joined with no separator.
        Assert.Equal("金币NoSuchKey粮食", text.text);
    }

    [Fact]
    public void MapBackgroundTakesTheCheckpointBeforeCustom2()
    {
        // With no checkpoint, custom2 picks the sprite: 3 gives "a" and 5 gives "ship". A
        // checkpoint takes precedence, and an unknown checkpoint leaves no sprite.
        Assert.Equal("a", Background(null, 3).name);
        Assert.Equal("ship", Background(null, 5).name);
        Assert.Equal("a", Background("a", 4).name);
        Assert.Null(Background("NoSuchCheckpoint", 3));
        // Saver.Checkpoint is static, so it is reset for later tests.
        Saver.Checkpoint = null;
    }

    static Sprite Background(string checkpoint, int custom2)
    {
        Saver.Checkpoint = checkpoint;
        DataTools.custom2 = custom2;
        GameObject background = new GameObject("background");
        Image image = background.AddComponent<Image>();
        // A sprite is set first so the return value shows what the controller assigned.
        image.sprite = new Sprite();
        background.AddComponent<mapBgController>();
        return image.sprite;
    }

    [Fact]
    public void BuffTooltipShowsWhilePressed()
    {
        OnButtonPressed button = new GameObject("buff").AddComponent<OnButtonPressed>();
        // taye 3 selects the text "buff3的描述".
        button.taye = 3;
        button.BuffDescribe = new GameObject("describe");
        button.BuffDescribe.SetActive(false);
        button.txt_Buff = new GameObject("text").AddComponent<Text>();

        button.OnPointerDown(new PointerEventData());
        Assert.True(button.BuffDescribe.activeSelf);
        Assert.Equal("buff3的描述", button.txt_Buff.text);
        button.OnPointerUp(new PointerEventData());
        Assert.False(button.BuffDescribe.activeSelf);
        // Leaving the button while pressed hides the description, just as releasing it does.
        button.OnPointerDown(new PointerEventData());
        button.OnPointerExit(new PointerEventData());
        Assert.False(button.BuffDescribe.activeSelf);
    }
}
