/*
 * Checks the game's NibiruHelper and NibiruListener against an SDK double, imported as Sdk because
 * it has the same class name. The double plays the controller: it moves sticks, tilts sensors,
 * presses and releases keys and records pause. The tests read the results back through the helper
 * or through the listener's static events. Each event subscription is removed again so that later
 * tests see no leftover handlers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Sdk = com.hlsdk.nibiru.NibiruHelper;

public class NibiruTests
{
	private readonly NibiruHelper helper = NibiruHelper.Instance;
	private readonly Sdk sdk = Sdk.Instance();

	[Fact]
	public void InstanceTakesTheKeyConstantsFromTheSdk()
	{
		Assert.True(sdk.created);
		// The key constants are expected to match the SDK double's values, as the direct
		// comparison of KEYCODE_DOWN_RIGHT shows.
		Assert.Equal((96, 97, 19, 14), (NibiruHelper.KEYCODE_A, NibiruHelper.KEYCODE_B, NibiruHelper.KEYCODE_UP, NibiruHelper.AXIS_RZ));
		Assert.Equal(Sdk.KEYCODE_DOWN_RIGHT, NibiruHelper.KEYCODE_DOWN_RIGHT);
		// The listener the first access creates holds this same helper, not a second one.
		Assert.Same(helper, typeof(NibiruListener).GetField("_helper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
	}

	[Fact]
	public void SticksSensorsAndCursorReadBackFromTheController()
	{
		// A move with true reaches OnLeftStickChangedEvent in the other tests, while false lands
		// on axes Z and RZ. The cursor is its origin plus the offset: 100 + 5 and 50 - 5.
		sdk.MoveStick(1, false, 0.5f, -1f);
		sdk.Tilt(1, NibiruHelper.AXIS_X, 9.8, 0.25);
		helper.SetCursorOriginPosition(100, 50);
		helper.SetCursorPosOffset(5, -5);
		helper.ShowCursor(true);

		Assert.Equal(0.5f, helper.GetStickAxis(1, NibiruHelper.AXIS_Z));
		Assert.Equal(-1f, helper.GetStickAxis(1, NibiruHelper.AXIS_RZ));
		Assert.Equal((9.8, 0.25), (helper.getAccAxis(1, NibiruHelper.AXIS_X), helper.getGyroAxis(1, NibiruHelper.AXIS_X)));
		Assert.Equal((105, 45), (helper.getMouseX(), helper.getMouseY()));
		Assert.True(helper.IsCursorShow());
	}

	[Fact]
	public void ControllerMessagesBecomeEvents()
	{
		string seen = "";
		Action<int, int> down = (player, key) => seen += "down " + player + ":" + key + ";";
		Action<int, float, float> stick = (player, x, y) => seen += "stick " + player + ":" + x + ":" + y + ";";
		Action<int, string> comb = (player, name) => seen += "comb " + player + ":" + name + ";";
		NibiruListener.OnControllerKeyDownEvent += down;
		NibiruListener.OnLeftStickChangedEvent += stick;
		NibiruListener.OnCombKeyEventStartEvent += comb;
		// Registers L1 then R1 as the combination "fire". The expected log shows the combination
		// event right after the key-down of its second key, and a stick move between the two keys
		// does not break it.
		helper.RegisterCombKey("fire", NibiruHelper.KEYCODE_L1, NibiruHelper.KEYCODE_R1);

		sdk.PressKey(0, NibiruHelper.KEYCODE_L1);
		sdk.MoveStick(0, true, 0.5f, 0f);
		sdk.PressKey(0, NibiruHelper.KEYCODE_R1);

		NibiruListener.OnControllerKeyDownEvent -= down;
		NibiruListener.OnLeftStickChangedEvent -= stick;
		NibiruListener.OnCombKeyEventStartEvent -= comb;
		Assert.Equal("down 0:102;stick 0:0.5:0;down 0:103;comb 0:fire;", seen);
	}

	[Fact]
	public void CallbacksNeedNoHandlerAndReadDotsUnderADecimalCommaLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// Under this culture, with a comma for decimals and a dot for groups, a culture-sensitive
		// parse of "0.5" would not give 0.5. Getting 0.5 shows that the callbacks parse in a fixed
		// format. Console.Error is captured to show that callbacks with no subscriber write
		// nothing there.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		float seen = 0;
		Action<int, float, float> stick = (player, x, y) => seen = x;
		NibiruListener.OnLeftStickChangedEvent += stick;
		CultureInfo.CurrentCulture = comma;
		Console.SetError(log);
		try
		{
			sdk.MoveStick(0, true, 0.5f, 0f);
			sdk.MoveStick(0, false, 0.5f, 0f);
			sdk.PressKey(0, NibiruHelper.KEYCODE_A);
			sdk.ReleaseKey(0, NibiruHelper.KEYCODE_A);
		}
		finally
		{
			// The culture, the error writer and the subscription are restored even on failure,
			// because every test in the run shares them.
			Console.SetError(error);
			CultureInfo.CurrentCulture = culture;
			NibiruListener.OnLeftStickChangedEvent -= stick;
		}
		Assert.Equal(0.5f, seen);
		Assert.Equal("", log.ToString());
	}

	[Fact]
	public void PauseAndFocusReachTheSdk()
	{
		// Unity's pause and focus messages, sent to the listener's object, are expected to reach
		// the SDK: pause true sets paused and focus true clears it.
		GameObject listener = NibiruListener.Instance.gameObject;
		listener.SendMessage("OnApplicationPause", true);
		Assert.True(sdk.paused);
		listener.SendMessage("OnApplicationFocus", true);
		Assert.False(sdk.paused);
	}
}
