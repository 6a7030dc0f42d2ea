/*
 * Bridges a Java controller helper on Android into Unity. NibiruHelper loads the Java class,
 * copies its key, stick-mode and axis constants into static fields, and forwards calls to the Java
 * singleton. NibiruListener passes app lifecycle changes to that helper and turns colon-separated
 * string messages into C# events. The first access to NibiruHelper.Instance creates the listener,
 * whose Awake stores the same helper, so either entry point wires up both. When the Java side
 * cannot be reached, the helper is null and every wrapper does nothing, returning 0 or false where
 * it has a result.
 */
using System;
using System.Globalization;
using UnityEngine;

public sealed class NibiruHelper
{
	/// <summary>
	/// Starts at 0, and the fields below start at their default of 0. They get real values only
	/// once initFields runs, so code reading them before the helper exists, or after the Java class
	/// failed to load, compares against 0.
	/// </summary>
	public static int KEYCODE_L1 = 0;
	public static int KEYCODE_R1;
	public static int KEYCODE_LEFT;
	public static int KEYCODE_RIGHT;
	public static int KEYCODE_UP;
	public static int KEYCODE_UP_LEFT;
	public static int KEYCODE_UP_RIGHT;
	public static int KEYCODE_DOWN;
	public static int KEYCODE_DOWN_LEFT;
	public static int KEYCODE_DOWN_RIGHT;
	public static int KEYCODE_X;
	public static int KEYCODE_Y;
	public static int KEYCODE_A;
	public static int KEYCODE_B;
	public static int KEYCODE_SELECT;
	public static int KEYCODE_START;
	public static int MOUSE_STICK_MODE_ARROW;
	public static int MOUSE_STICK_MODE_LEFT;
	public static int MOUSE_STICK_MODE_RIGHT;
	public static int AXIS_X;
	public static int AXIS_Y;
	public static int AXIS_Z;
	public static int AXIS_RZ;
	public static int AXIS_HAT_X;
	public static int AXIS_HAT_Y;

	private static NibiruHelper _instance;

	/// <summary>
	/// Java object returned by the static Instance method. Null means the Java side is unavailable,
	/// and every wrapper checks it before calling.
	/// </summary>
	private AndroidJavaObject _helper;


	public static NibiruHelper Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new NibiruHelper();
			}
			return _instance;
		}
	}

	private NibiruHelper()
	{
		// Set first: the listener's Awake asks for the instance while this constructor runs.
		_instance = this;
		try
		{
			AndroidJavaClass _class = new AndroidJavaClass("com.hlsdk.nibiru.NibiruHelper");
			if (_class != null)
			{
				// The listener is enabled before the constants and the Java instance are fetched,
				// so it stays in place even when a later step throws.
				NibiruListener.Instance.enabled = true;
				// A missing Java field throws here and lands in the catch. Constants not yet
				// copied stay 0 and _helper stays null.
				initFields(_class);
				_helper = _class.CallStatic<AndroidJavaObject>("Instance");
				if (_helper != null)
				{
					using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using (AndroidJavaObject jaActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							// Hands the current Unity activity to the Java helper along with a
							// boolean that only the Java side interprets.
							_helper.Call("onCreate", jaActivity, true);
						}
					}
				}
			}
		}
		catch (Exception e)
		{
			// The failure is logged only as a warning with its stack trace, and the app continues
			// with every wrapper disabled.
			Debug.LogWarning(e.StackTrace);
			_helper = null;
		}
	}

	private void initFields(AndroidJavaClass _class)
	{
		KEYCODE_L1 = _class.GetStatic<int>("KEYCODE_L1");
		KEYCODE_R1 = _class.GetStatic<int>("KEYCODE_R1");
		KEYCODE_LEFT = _class.GetStatic<int>("KEYCODE_LEFT");
		KEYCODE_RIGHT = _class.GetStatic<int>("KEYCODE_RIGHT");
		KEYCODE_UP = _class.GetStatic<int>("KEYCODE_UP");
		KEYCODE_UP_LEFT = _class.GetStatic<int>("KEYCODE_UP_LEFT");
		KEYCODE_UP_RIGHT = _class.GetStatic<int>("KEYCODE_UP_RIGHT");
		KEYCODE_DOWN = _class.GetStatic<int>("KEYCODE_DOWN");
		KEYCODE_DOWN_LEFT = _class.GetStatic<int>("KEYCODE_DOWN_LEFT");
		KEYCODE_DOWN_RIGHT = _class.GetStatic<int>("KEYCODE_DOWN_RIGHT");
		KEYCODE_X = _class.GetStatic<int>("KEYCODE_X");
		KEYCODE_Y = _class.GetStatic<int>("KEYCODE_Y");
		KEYCODE_A = _class.GetStatic<int>("KEYCODE_A");
		KEYCODE_B = _class.GetStatic<int>("KEYCODE_B");
		KEYCODE_SELECT = _class.GetStatic<int>("KEYCODE_SELECT");
		KEYCODE_START = _class.GetStatic<int>("KEYCODE_START");
		MOUSE_STICK_MODE_ARROW = _class.GetStatic<int>("MOUSE_STICK_MODE_ARROW");
		MOUSE_STICK_MODE_LEFT = _class.GetStatic<int>("MOUSE_STICK_MODE_LEFT");
		MOUSE_STICK_MODE_RIGHT = _class.GetStatic<int>("MOUSE_STICK_MODE_RIGHT");
		AXIS_X = _class.GetStatic<int>("AXIS_X");
		AXIS_Y = _class.GetStatic<int>("AXIS_Y");
		AXIS_Z = _class.GetStatic<int>("AXIS_Z");
		AXIS_RZ = _class.GetStatic<int>("AXIS_RZ");
		AXIS_HAT_X = _class.GetStatic<int>("AXIS_HAT_X");
		AXIS_HAT_Y = _class.GetStatic<int>("AXIS_HAT_Y");
	}

	public void OnDestroy()
	{
		if (_helper != null)
			_helper.Call("onDestroy");
	}

	public void OnPause()
	{
		if (_helper != null)
			_helper.Call("onPause");
	}

	public void OnResume()
	{
		if (_helper != null)
			_helper.Call("onResume");
	}

	/// <summary>
	/// Returns 0 when the Java side is unavailable.
	/// </summary>
	public float GetStickAxis(int player, int axis)
	{
		if (_helper != null)
		{
			return _helper.Call<float>("getStickAxis", player, axis);
		}
		return 0;
	}

	public double getAccAxis(int player, int axis)
	{
		if (_helper != null)
		{
			return _helper.Call<double>("getAccAxis", player, axis);
		}
		// The float literal widens to 0.0 for the double return.
		return 0f;
	}

	public double getGyroAxis(int player, int axis)
	{
		if (_helper != null)
		{
			return _helper.Call<double>("getGyroAxis", player, axis);
		}
		return 0f;
	}

	public void SetAutoKeyUpKeys(int[] keys)
	{
		if (_helper != null)
			_helper.Call("setAutoKeyUpKeys", keys);
	}

	public void RegisterCombKey(string keyName, int key1, int key2)
	{
		if (_helper != null)
			_helper.Call("registerCombKey", keyName, key1, key2);
	}

	/// <summary>
	/// Three-key form of the same Java method; the call is matched by its argument list.
	/// </summary>
	public void RegisterCombKey(string keyName, int key1, int key2, int key3)
	{
		if (_helper != null)
			_helper.Call("registerCombKey", keyName, key1, key2, key3);
	}

	public void SetSupportStickHatMode(bool flag)
	{
		if (_helper != null)
			_helper.Call("setSupportStickHatMode", flag);
	}

	public void SetAutoCursorDelayTime(long time)
	{
		if (_helper != null)
			_helper.Call("setAutoCursorDelayTime", time);
	}

	public void ShowCursor(bool show)
	{
		if (_helper != null)
			_helper.Call("showCursor", show);
	}

	public void SetHideCursorKey(int keycode)
	{
		if (_helper != null)
			_helper.Call("setHideCursorKey", keycode);
	}

	public void SetCursorPosOffset(int x, int y)
	{
		if (_helper != null)
			_helper.Call("setCursorPosOffset", x, y);
	}

	public void SetCursorOriginPosition(int x, int y)
	{
		if (_helper != null)
			_helper.Call("setCursorOriginPosition", x, y);
	}

	public void ResetCursorOriginPosition()
	{
		if (_helper != null)
			_helper.Call("resetCursorOriginPosition");
	}

	public void SetEnableCursorDisplayAtPrePos(bool isEnable)
	{
		if (_helper != null)
			_helper.Call("setEnableCursorDisplayAtPrePos", isEnable);
	}

	public int getMouseX()
	{
		if (_helper != null)
		{
			return _helper.Call<int>("getMouseX");
		}
		return 0;
	}

	public int getMouseY()
	{
		if (_helper != null)
		{
			return _helper.Call<int>("getMouseY");
		}
		return 0;
	}

	public void SetSensitivity(int stepPixel, int intervalTime)
	{
		if (_helper != null)
			_helper.Call("setSensitivity", stepPixel, intervalTime);
	}

	public void SetMouseStick(int mode)
	{
		if (_helper != null)
			_helper.Call("setMouseStick", mode);
	}

	public bool IsCursorShow()
	{
		if (_helper != null)
		{
			return _helper.Call<bool>("isCursorShow");
		}
		return false;
	}

	public void SetHostController(bool yes)
	{
		if (_helper != null)
			_helper.Call("setHostController", yes);
	}

	public void SetStickSimService(bool yes)
	{
		if (_helper != null)
			_helper.Call("setStickSimService", yes);
	}

	public void SetContinuesKeyService(bool yes)
	{
		if (_helper != null)
			_helper.Call("setContinuesKeyService", yes);
	}

	public void SetAutoKeyUpMode(bool yes)
	{
		if (_helper != null)
			_helper.Call("setAutoKeyUpMode", yes);
	}
}

public class NibiruListener : MonoBehaviour
{
	public static event Action<int, string> OnCombKeyEventStartEvent;
	public static event Action<int, string> OnCombKeyEventOverEvent;
	public static event Action<int, int> OnControllerKeyDownEvent;
	public static event Action<int, int> OnControllerKeyUpEvent;
	public static event Action<int, float, float> OnLeftStickChangedEvent;
	public static event Action<int, float, float> OnRightStickChangedEvent;

	private static NibiruListener _instance;
	private static NibiruHelper _helper;

	public static NibiruListener Instance
	{
		get
		{
			// Unity's overloaded bool test also treats a destroyed listener as missing. In that
			// case an existing one is found in the scene, or a new one is built.
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(NibiruListener)) as NibiruListener;
				if (!_instance)
				{
					// The holder object is named "_helper" and is kept across scene loads, so the
					// listener's lifecycle hooks outlive level changes.
					var listenerObject = new GameObject("_helper");
					_instance = listenerObject.AddComponent<NibiruListener>();
					DontDestroyOnLoad(listenerObject);
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		_helper = NibiruHelper.Instance;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Only the pause edge is forwarded. Resuming is driven by OnApplicationFocus gaining
		// focus, not by pauseStatus false, so a focus gain without a pause also calls onResume.
		if (pauseStatus)
		{
			_helper.OnPause();
		}
	}

	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			_helper.OnResume();
		}
	}

	void OnApplicationQuit()
	{
		// Quitting maps to the Java onDestroy.
		_helper.OnDestroy();
	}

	/// <summary>
	/// Payload is "player:name", for example "1:combo" gives player 1 and name "combo". A name
	/// holding a further colon is cut at it.
	/// </summary>
	void onCombKeyEventStart(string data)
	{
		string[] array = data.Split(':');
		OnCombKeyEventStartEvent?.Invoke(int.Parse(array[0]), array[1]);
	}

	void onCombKeyEventOver(string data)
	{
		string[] array = data.Split(':');
		OnCombKeyEventOverEvent?.Invoke(int.Parse(array[0]), array[1]);
	}

	/// <summary>
	/// Payload is "player:keycode", for example "0:96" invokes with 0 and 96. With no subscribers,
	/// ?. skips the whole call, parsing included, so a malformed payload throws only when someone
	/// listens.
	/// </summary>
	void onControllerKeyDown(string data)
	{
		string[] array = data.Split(':');
		OnControllerKeyDownEvent?.Invoke(int.Parse(array[0]), int.Parse(array[1]));
	}

	void onControllerKeyUp(string data)
	{
		string[] array = data.Split(':');
		OnControllerKeyUpEvent?.Invoke(int.Parse(array[0]), int.Parse(array[1]));
	}

	/// <summary>
	/// Payload is "player:x:y", for example "0:0.5:-1" gives player 0, x 0.5 and y -1. Invariant
	/// culture keeps the dot as the decimal separator on locales that write commas.
	/// </summary>
	void onLeftStickChanged(string data)
	{
		string[] array = data.Split(':');
		OnLeftStickChangedEvent?.Invoke(int.Parse(array[0]), float.Parse(array[1], CultureInfo.InvariantCulture), float.Parse(array[2], CultureInfo.InvariantCulture));
	}

	void onRightStickChanged(string data)
	{
		string[] array = data.Split(':');
		OnRightStickChangedEvent?.Invoke(int.Parse(array[0]), float.Parse(array[1], CultureInfo.InvariantCulture), float.Parse(array[2], CultureInfo.InvariantCulture));
	}
}
