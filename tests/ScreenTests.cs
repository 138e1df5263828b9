/*
 * Tests three screen helpers: LocalizationLable setting its Text when its object turns active,
 * SkinComponent choosing each Image's sprite by skin with DAY as fallback, and IphonexAdapt
 * setting a CanvasScaler's match from the screen's aspect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void LableSetsItsTextWhenActivated()
    {
        Application.systemLanguage = SystemLanguage.English;
        GameObject labelObj = new GameObject("Label");
        // The object starts inactive, so adding the lable does nothing and Text stays null.
        // Turning the object on fills it in.
        labelObj.SetActive(false);
        Text text = labelObj.AddComponent<Text>();
        Host.SetField(labelObj.AddComponent<LocalizationLable>(), "key", "Restore");
        Assert.Null(text.text);
        labelObj.SetActive(true);
        Assert.Equal("Restore\nPurchases", text.text);
    }

    static Sprite Placeholder(string name)
    {
        // Makes a 1×1 sprite whose texture name lets the asserts tell sprites apart.
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    }

    [Fact]
    public void SkinSetsEachImagesSpriteFallingBackToDay()
    {
        Image sky = new GameObject("Sky").AddComponent<Image>();
        Image ground = new GameObject("Ground").AddComponent<Image>();
        // Each SkinObject pairs one Image with sprites by SkinType. Ground has only a DAY sprite,
        // so NIGHT falls back to it.
        SkinObject skySkin = new SkinObject { m_Texture = sky };
        skySkin.m_SkinInfos.Add(new SkinItem { m_Icon = Placeholder("sky_day"), m_Type = SkinType.DAY });
        skySkin.m_SkinInfos.Add(new SkinItem { m_Icon = Placeholder("sky_night"), m_Type = SkinType.NIGHT });
        SkinObject groundSkin = new SkinObject { m_Texture = ground };
        groundSkin.m_SkinInfos.Add(new SkinItem { m_Icon = Placeholder("ground_day"), m_Type = SkinType.DAY });
        SkinComponent skin = new GameObject("Skin").AddComponent<SkinComponent>();
        Host.SetField(skin, "m_List", new List<SkinObject> { skySkin, groundSkin });
        skin.Init();

        skin.UseSkin(SkinType.NIGHT);
        Assert.Equal("sky_night", sky.sprite.name);
        Assert.Equal("ground_day", ground.sprite.name);

        // The sprite is cleared by hand, and a second UseSkin with the same skin leaves it null,
        // so repeating the current skin changes nothing.
        sky.sprite = null;
        skin.UseSkin(SkinType.NIGHT);
        Assert.Null(sky.sprite);

        // Switching to another skin applies the sprites again.
        skin.UseSkin(SkinType.DAY);
        Assert.Equal("sky_day", sky.sprite.name);
    }

    /// <summary>
    /// 1125×2436, a ratio of about 2.17, gives match 0, so width is matched. 1080×1920, a ratio of
    /// about 1.78, keeps match at 1.
    /// </summary>
    [Theory]
    [InlineData(1125, 2436, 0)]
    [InlineData(1080, 1920, 1)]
    public void IphonexAdaptMatchesWidthOnlyOnTallerScreens(int width, int height, float match)
    {
        Screen.width = width;
        Screen.height = height;
        GameObject canvasObj = new GameObject("Canvas");
        // The canvas starts inactive so the scaler can be set to 1 before IphonexAdapt runs on
        // activation.
        canvasObj.SetActive(false);
        CanvasScaler scaler = canvasObj.AddComponent<CanvasScaler>();
        scaler.matchWidthOrHeight = 1;
        canvasObj.AddComponent<IphonexAdapt>();
        canvasObj.SetActive(true);
        Assert.Equal(match, scaler.matchWidthOrHeight);
    }
}
