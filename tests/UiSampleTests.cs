/*
 * Checks sample UI behaviours in the scene: hover glow and material swaps on menu text, a panel
 * toggle, colour sliders on a cube, a colour setter on a light, a dropdown report, a percent label
 * and a window that tilts toward the mouse. Wherever a material is changed, the tests confirm the
 * object gets its own material and the shared one stays as it was.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiSampleTests : SceneTest
{
    [Fact]
    public void HoverRaisesAndDropsTheGlowOfTheButtonsOwnMaterial()
    {
        TextMeshProUGUI start = Find<TextMeshProUGUI>("StartButton");
        Material shared = Find<TextMeshProUGUI>("QuitButton").fontMaterial;
        Engine.PointerEnter(Find("StartButton"));
        // The glow reaches about 0.55 to 0.6 after 0.5 s of hover and falls back to 0 within 1 s
        // of leaving. ResetGlow clears it at once in the middle of a rise.
        Run(0.5f);
        Assert.InRange(start.fontMaterial.GetFloat("_GlowPower"), 0.55f, 0.6f);
        Engine.PointerExit(Find("StartButton"));
        Run(1f);
        Assert.Equal(0f, start.fontMaterial.GetFloat("_GlowPower"));
        Engine.PointerEnter(Find("StartButton"));
        Run(0.2f);
        Find<ButtonGlowHover>("StartButton").ResetGlow();
        Assert.Equal(0f, start.fontMaterial.GetFloat("_GlowPower"));
        Assert.NotSame(shared, start.fontMaterial);

        Assert.Equal("NormalMaterial", shared.name);
        // The quit button instead swaps between two materials on enter and exit, as their names
        // show.
        Engine.PointerEnter(Find("QuitButton"));
        Assert.Equal("HoverMaterial", Find<TextMeshProUGUI>("QuitButton").fontMaterial.name);
        Engine.PointerExit(Find("QuitButton"));
        Assert.Equal("NormalMaterial", Find<TextMeshProUGUI>("QuitButton").fontMaterial.name);
    }

    [Fact]
    public void TheToggleButtonFlipsThePanel()
    {
        // The panel starts active, so the first click hides it.
        Click("ToggleButton");
        Assert.False(Find("TogglePanel").activeSelf);
        Click("ToggleButton");
        Assert.True(Find("TogglePanel").activeSelf);
    }

    [Fact]
    public void SlidersAndClicksColourTheCubesOwnMaterial()
    {
        Renderer cube = Find<Renderer>("Cube");
        Material shared = cube.sharedMaterial;
        Find<Slider>("RedSlider").value = 0.2f;
        Find<Slider>("GreenSlider").value = 0.4f;
        Find<Slider>("BlueSlider").value = 0.6f;
        Assert.NotSame(shared, cube.sharedMaterial);
        Assert.Equal(1f, shared.color.r);
        Color colour = cube.sharedMaterial.color;
        Assert.Equal((0.2f, 0.4f, 0.6f, 1f), (colour.r, colour.g, colour.b, colour.a));

        // A click picks a new red but keeps alpha at 1.
        Click("Cube");
        Assert.NotEqual(colour.r, cube.sharedMaterial.color.r);
        Assert.Equal(1f, cube.sharedMaterial.color.a);
    }

    [Fact]
    public void ColourSampleOnALightColoursTheLight()
    {
        Light lamp = Find<Light>("Lamp");
        ChangeColor sample = lamp.gameObject.AddComponent<ChangeColor>();
        // Added to a light, the sample sets the light's own colour, and red keeps its 1.
        sample.SetGreen(0.25f);
        Assert.Equal(0.25f, lamp.color.g);
        Assert.Equal(1f, lamp.color.r);
    }

    [Fact]
    public void TheDropdownButtonShowsBothValuesOrAsksForASelection()
    {
        // With both dropdowns at 0 the button asks for a selection. At 2 and 1 it writes both
        // values.
        Click("DropdownButton");
        Assert.Equal("Error: Please make a selection", Find<TextMeshProUGUI>("DropdownText").text);
        Find<TMP_Dropdown>("Dropdown").value = 2;
        Find<TMP_Dropdown>("DropdownPlaceholder").value = 1;
        Click("DropdownButton");
        Assert.Equal("Selected values:\n2 - 1", Find<TextMeshProUGUI>("DropdownText").text);
    }

    [Fact]
    public void TheSliderLabelShowsAPercent()
    {
        Find<Slider>("LabelSlider").value = 0.5f;
        Assert.Equal("50%", Find<Text>("SliderLabel").text);
    }

    [Fact]
    public void TheWindowTiltsTowardTheMouse()
    {
        Transform window = Find("TiltWindow").transform;
        // With the mouse at (1920, 1080) the window eases toward 5° of yaw and 357° of pitch, that
        // is −3°. At x 5000 the yaw is still 5°, so it is capped, and at y 540 the pitch goes back
        // to 0.
        Engine.SetMouse(1920f, 1080f);
        Run(0.1f);
        Assert.InRange(window.localRotation.eulerAngles.y, 0.5f, 4f);
        Run(3f);
        Assert.Equal(5f, window.localRotation.eulerAngles.y, 1);
        Assert.Equal(357f, window.localRotation.eulerAngles.x, 1);
        Engine.SetMouse(5000f, 540f);
        Run(3f);
        Assert.Equal(5f, window.localRotation.eulerAngles.y, 1);
        float tilt = window.localRotation.eulerAngles.x;
        Assert.True(tilt < 0.1f || tilt > 359.9f);
    }
}
