using System;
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
		Assert.Equal((96, 97, 19, 14), (NibiruHelper.KEYCODE_A, NibiruHelper.KEYCODE_B, NibiruHelper.KEYCODE_UP, NibiruHelper.AXIS_RZ));
		Assert.Equal(Sdk.KEYCODE_DOWN_RIGHT, NibiruHelper.KEYCODE_DOWN_RIGHT);
	}

	[Fact]
	public void SticksSensorsAndCursorReadBackFromTheController()
	{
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
	public void PauseAndFocusReachTheSdk()
	{
		GameObject listener = NibiruListener.Instance.gameObject;
		listener.SendMessage("OnApplicationPause", true);
		Assert.True(sdk.paused);
		listener.SendMessage("OnApplicationFocus", true);
		Assert.False(sdk.paused);
	}
}
