/*
 * Runs 400 steps with a hologram whose cutoff starts at 0.5 with variance 0.1 and a spinner at
 * speed 90, expecting the cutoff to sweep about 0.4 to 0.6.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : Scene
{
	[Fact]
	public void HologramFlickersAroundItsCutoffAndSpinnerTurnsAboutZ()
	{
		GameObject hologram = Make("Hologram");
		hologram.AddComponent<MeshRenderer>().material.SetFloat("_Cutoff", 0.5f);
		Hologram flicker = hologram.AddComponent<Hologram>();
		flicker.varianceRate = 0.1f;
		SpinGameObject spinner = Make("Fan").AddComponent<SpinGameObject>();
		spinner.spinSpeed = 90;
		float low = 1, high = 0;
		for (int i = 0; i < 400; i++)
		{
			Step();
			float cutoff = hologram.renderer.material.GetFloat("_Cutoff");
			low = System.Math.Min(low, cutoff);
			high = System.Math.Max(high, cutoff);
		}
		Assert.InRange(low, 0.399f, 0.41f);
		Assert.InRange(high, 0.59f, 0.601f);
		// 400 steps reaching 600 degrees means 1.5 degrees per step; 600 wraps to 240.
		Assert.InRange(spinner.transform.eulerAngles.z, 600 % 360 - 0.1f, 600 % 360 + 0.1f);
		Assert.Equal(0, spinner.transform.eulerAngles.x);
	}
}
