// Stand-in for the Nibiru controller SDK on the device (Java class com.hlsdk.nibiru.NibiruHelper):
// it keeps what the game sets, and its controller side lets the host play a controller.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using com.unity3d.player;

namespace com.hlsdk.nibiru
{
	public class NibiruHelper
	{
		// Android's KeyEvent and MotionEvent values.
		public static int KEYCODE_UP = 19;
		public static int KEYCODE_DOWN = 20;
		public static int KEYCODE_LEFT = 21;
		public static int KEYCODE_RIGHT = 22;
		public static int KEYCODE_UP_LEFT = 268;
		public static int KEYCODE_DOWN_LEFT = 269;
		public static int KEYCODE_UP_RIGHT = 270;
		public static int KEYCODE_DOWN_RIGHT = 271;
		public static int KEYCODE_A = 96;
		public static int KEYCODE_B = 97;
		public static int KEYCODE_X = 99;
		public static int KEYCODE_Y = 100;
		public static int KEYCODE_L1 = 102;
		public static int KEYCODE_R1 = 103;
		public static int KEYCODE_START = 108;
		public static int KEYCODE_SELECT = 109;
		public static int AXIS_X = 0;
		public static int AXIS_Y = 1;
		public static int AXIS_Z = 11;
		public static int AXIS_RZ = 14;
		public static int AXIS_HAT_X = 15;
		public static int AXIS_HAT_Y = 16;
		public static int MOUSE_STICK_MODE_ARROW = 0;
		public static int MOUSE_STICK_MODE_LEFT = 1;
		public static int MOUSE_STICK_MODE_RIGHT = 2;

		private const string LISTENER = "_helper";
		private static NibiruHelper instance;

		public object activity;
		public bool created, paused;
		public bool cursorShow, cursorAtPrePos, stickHatMode, autoKeyUpMode, hostController, stickSimService, continuesKeyService;
		public int originX, originY, offsetX, offsetY, stepPixel, intervalTime, mouseStick, hideCursorKey;
		public long autoCursorDelayTime;
		public int[] autoKeyUpKeys = new int[0];
		public readonly Dictionary<string, int[]> combKeys = new Dictionary<string, int[]>();
		private readonly Dictionary<(int, int), float> stickAxes = new Dictionary<(int, int), float>();
		private readonly Dictionary<(int, int), double> accAxes = new Dictionary<(int, int), double>();
		private readonly Dictionary<(int, int), double> gyroAxes = new Dictionary<(int, int), double>();
		private readonly HashSet<(int, int)> keysDown = new HashSet<(int, int)>();

		public static NibiruHelper Instance()
		{
			if (instance == null)
				instance = new NibiruHelper();
			return instance;
		}

		public void onCreate(object activity, bool flag)
		{
			this.activity = activity;
			created = true;
		}

		public void onPause()
		{
			paused = true;
		}

		public void onResume()
		{
			paused = false;
		}

		public void onDestroy()
		{
			created = false;
		}

		public float getStickAxis(int player, int axis)
		{
			return stickAxes.GetValueOrDefault((player, axis));
		}

		public double getAccAxis(int player, int axis)
		{
			return accAxes.GetValueOrDefault((player, axis));
		}

		public double getGyroAxis(int player, int axis)
		{
			return gyroAxes.GetValueOrDefault((player, axis));
		}

		public void setAutoKeyUpKeys(int[] keys)
		{
			autoKeyUpKeys = keys;
		}

		public void setAutoKeyUpMode(bool yes)
		{
			autoKeyUpMode = yes;
		}

		public void registerCombKey(string keyName, int key1, int key2)
		{
			combKeys[keyName] = new[] { key1, key2 };
		}

		public void registerCombKey(string keyName, int key1, int key2, int key3)
		{
			combKeys[keyName] = new[] { key1, key2, key3 };
		}

		public void setSupportStickHatMode(bool flag)
		{
			stickHatMode = flag;
		}

		public void setAutoCursorDelayTime(long time)
		{
			autoCursorDelayTime = time;
		}

		public void showCursor(bool show)
		{
			cursorShow = show;
		}

		public bool isCursorShow()
		{
			return cursorShow;
		}

		public void setHideCursorKey(int keycode)
		{
			hideCursorKey = keycode;
		}

		public void setCursorPosOffset(int x, int y)
		{
			offsetX = x;
			offsetY = y;
		}

		public void setCursorOriginPosition(int x, int y)
		{
			originX = x;
			originY = y;
		}

		public void resetCursorOriginPosition()
		{
			originX = originY = 0;
		}

		public void setEnableCursorDisplayAtPrePos(bool isEnable)
		{
			cursorAtPrePos = isEnable;
		}

		public int getMouseX()
		{
			return originX + offsetX;
		}

		public int getMouseY()
		{
			return originY + offsetY;
		}

		public void setSensitivity(int stepPixel, int intervalTime)
		{
			this.stepPixel = stepPixel;
			this.intervalTime = intervalTime;
		}

		public void setMouseStick(int mode)
		{
			mouseStick = mode;
		}

		public void setHostController(bool yes)
		{
			hostController = yes;
		}

		public void setStickSimService(bool yes)
		{
			stickSimService = yes;
		}

		public void setContinuesKeyService(bool yes)
		{
			continuesKeyService = yes;
		}

		/// <summary>
		/// The controller's side: the left stick (AXIS_X, AXIS_Y) or the right (AXIS_Z, AXIS_RZ).
		/// </summary>
		public void MoveStick(int player, bool left, float x, float y)
		{
			stickAxes[(player, left ? AXIS_X : AXIS_Z)] = x;
			stickAxes[(player, left ? AXIS_Y : AXIS_RZ)] = y;
			UnityPlayer.UnitySendMessage(LISTENER, left ? "onLeftStickChanged" : "onRightStickChanged", player + ":" + x.ToString(CultureInfo.InvariantCulture) + ":" + y.ToString(CultureInfo.InvariantCulture));
		}

		public void Tilt(int player, int axis, double acceleration, double rotation)
		{
			accAxes[(player, axis)] = acceleration;
			gyroAxes[(player, axis)] = rotation;
		}

		/// <summary>
		/// A comb starts when its last key goes down.
		/// </summary>
		public void PressKey(int player, int key)
		{
			if (!keysDown.Add((player, key)))
				return;
			UnityPlayer.UnitySendMessage(LISTENER, "onControllerKeyDown", player + ":" + key);
			SendCombs(player, key, "onCombKeyEventStart");
		}

		/// <summary>
		/// A comb is over when one of its keys comes up while all were down.
		/// </summary>
		public void ReleaseKey(int player, int key)
		{
			SendCombs(player, key, "onCombKeyEventOver");
			if (keysDown.Remove((player, key)))
				UnityPlayer.UnitySendMessage(LISTENER, "onControllerKeyUp", player + ":" + key);
		}

		private void SendCombs(int player, int key, string method)
		{
			foreach (KeyValuePair<string, int[]> comb in combKeys)
			{
				if (comb.Value.Contains(key) && comb.Value.All(k => keysDown.Contains((player, k))))
					UnityPlayer.UnitySendMessage(LISTENER, method, player + ":" + comb.Key);
			}
		}
	}
}
