/*
 * A single test builds one of each HUD helper, steps the scene and checks the results at fixed
 * cumulative step counts. It checks the per-frame draw list, a growing image, typed text, a
 * sliding wipe and a delayed menu activation. It then calls the hide, destroy and label-toggle
 * methods directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : Scene
{
	[Fact]
	public void HudHelpersDrawGrowTypeWipeShowHideAndToggle()
	{
		GUIControlsOverlay overlay = Make("Overlay").AddComponent<GUIControlsOverlay>();
		overlay.arrowFull = Picture();
		overlay.arrowHalf = Picture();
		GameObject splash = Make("Splash");
		// Keeping the object inactive means Unity runs Awake and OnEnable only on SetActive(true),
		// after delay, speed and sizes are assigned; the same pattern is used for caption and
		// wipe.
		splash.SetActive(false);
		GUITexture image = splash.AddComponent<GUITexture>();
		GUIOnStartDisplay grow = splash.AddComponent<GUIOnStartDisplay>();
		grow.delay = grow.pauseTime = 0.5f;
		grow.speed = 400;
		grow.startSize = grow.endSize = new Vector2(0.5f, 0.25f);
		splash.SetActive(true);
		GameObject caption = Make("Caption");
		caption.SetActive(false);
		GUIText text = caption.AddComponent<GUIText>();
		GUITextDisplay typing = caption.AddComponent<GUITextDisplay>();
		typing.endText = "READY";
		typing.delay = 0.5f;
		caption.SetActive(true);
		GameObject wipeHolder = Make("Wipe");
		wipeHolder.SetActive(false);
		GUIWipe wipe = wipeHolder.AddComponent<GUIWipe>();
		wipe.wipe = Picture();
		wipe.speed = 5;
		wipe.resize = new Vector2(0.5f, 1);
		wipe.endPosition = new Vector2(0.25f, 0);
		wipeHolder.SetActive(true);
		GameObject menu = Make("Menu");
		GUIDelayedActivation later = Make("Later").AddComponent<GUIDelayedActivation>();
		later.targetUI = menu;
		later.delay = 2;
		UILabel label = Make("Hint").AddComponent<NGUIToggleLabelVisibility>().GetComponent<UILabel>();

		Step(18);
		// Ten draws per frame are expected, eight of them arrowFull and one the wipe texture.
		Assert.Equal(10, Engine.Draws.Count);
		Assert.Equal(8, Engine.Draws.Count(d => d.texture == overlay.arrowFull));
		Assert.Equal(0, image.pixelInset.width);
		Assert.Equal(string.Empty, text.text);
		Assert.False(menu.activeSelf);
		float wipeWidth = Engine.Draws.Single(d => d.texture == wipe.wipe).rect.width;
		Assert.InRange(wipeWidth, 50, 200);

		// At 45 steps the typing shows two of five letters and the image is mid-grow. At 125 steps
		// the image is full size at half alpha and the menu, delayed by 2, is active.
		Step(27);
		Assert.InRange(image.pixelInset.width, 100, 115);
		Assert.Equal("RE", text.text);
		Step(80);
		Assert.Equal(512, image.pixelInset.width);
		Assert.Equal(0.5f, image.color.a);
		Assert.Equal("READY", text.text);
		Assert.True(menu.activeSelf);
		GUIDraw slid = Engine.Draws.Single(d => d.texture == wipe.wipe);
		Assert.True(slid.rect.x > 0 && slid.rect.x + slid.rect.width <= 256.02f);
		Step(55);
		// Assert.False on a Unity object passes once it is destroyed, because its bool conversion
		// is false then.
		Assert.False(splash);
		Assert.DoesNotContain(Engine.Draws, d => d.texture == wipe.wipe);

		// The toggle and hide calls act at once, and only the destroy is checked after a Step.
		label.GetComponent<NGUIToggleLabelVisibility>().ToggleVisibility();
		Assert.False(label.enabled);
		GUIDeactivation hide = Make("Close").AddComponent<GUIDeactivation>();
		hide.targetUI = menu;
		hide.DeactivateTarget();
		Assert.False(menu.activeSelf);
		hide.DestroyTarget();
		Step();
		Assert.False(menu);
	}
}
