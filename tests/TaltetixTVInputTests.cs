/*
 * Checks that TaltetixTVInput maps Unity key codes to its key constants and reports a key as down
 * only in the frame that presses it. The assembly-wide setting below runs the test classes one at
 * a time, because they share static state such as LocalDB, PlayerPrefs and the current culture.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TaltetixTVInputTests
{
	[Fact]
	public void KeysAreDownInTheFrameTheyGoDownOnly()
	{
		Host.RunFrame(0.02f, KeyCode.UpArrow, KeyCode.Keypad3);
		Assert.True(TaltetixTVInput.IsKeyDown(TaltetixTVInput.KEY_UP));
		Assert.True(TaltetixTVInput.IsKeyDown(TaltetixTVInput.KEY_3));
		Assert.False(TaltetixTVInput.IsKeyDown(TaltetixTVInput.KEY_DOWN));
		Assert.False(TaltetixTVInput.IsKeyDown(TaltetixTVInput.KEY_MENU + 1));

		// The next frame has no keys, so UP no longer reads as down.
		Host.RunFrame(0.02f);
		Assert.False(TaltetixTVInput.IsKeyDown(TaltetixTVInput.KEY_UP));
	}
}
