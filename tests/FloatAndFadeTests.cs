/*
 * Builds a one-object level with a FloatAndFade at (1, 2, 3), checks the script starts disabled,
 * then calls Run and follows the position and the material's alpha over the next seconds until the
 * motion stops.
 */
using UnityEngine;
using Xunit;

public class FloatAndFadeTests
{
	[Fact]
	public void RunFloatsTheObjectUpFromWhereItStartedAndFadesItsMaterialThenStops ()
	{
		FloatAndFade floater = null;
		Engine.RegisterLevel ("FloatAndFade", () => {
			GameObject number = Scene.Object ("Number");
			number.transform.position = new Vector3 (1, 2, 3);
			number.AddComponent<MeshRenderer> ();
			floater = Scene.Add<FloatAndFade> (number);
		});
		Play.Start ("FloatAndFade");
		Play.Do ("wait 0.1");
		Assert.False (floater.enabled);
		// Moving it to the origin first means the next assertion shows that Run itself puts the
		// object back at (1, 2, 3).
		floater.transform.position = Vector3.zero;

		floater.Run ();
		Assert.Equal (new Vector3 (1, 2, 3), floater.transform.position);
		Play.Do ("wait 0.9");
		Assert.Equal (1, floater.renderer.material.color.a);
		Play.Do ("wait 1");
		Assert.Equal (0, floater.renderer.material.color.a);
		Assert.False (floater.enabled);
		float top = floater.transform.position.y;
		Assert.True (top > 2.4f);
		Play.Do ("wait 0.5");
		Assert.Equal (top, floater.transform.position.y);
	}
}
