/*
 * Maps twelve byte codes to Unity key checks and reports whether that key went down in the current
 * frame. Any code outside 0 to 11 returns false.
 */
using UnityEngine;

public sealed class TaltetixTVInput
{

	public const byte KEY_ENTER = 0;
	public const byte KEY_BACK = 1;
	public const byte KEY_UP = 2;
	public const byte KEY_RIGHT = 3;
	public const byte KEY_DOWN = 4;
	public const byte KEY_LEFT = 5;
	public const byte KEY_0 = 6;
	public const byte KEY_1 = 7;
	public const byte KEY_2 = 8;
	public const byte KEY_3 = 9;
	public const byte KEY_4 = 10;
	public const byte KEY_MENU = 11;

	private TaltetixTVInput() { }

	public static bool IsKeyDown(byte code)
	{
		switch (code)
		{
			// Only the keypad Enter key counts, so the main Return key does not trigger KEY_ENTER.
			case KEY_ENTER: return Input.GetKeyDown(KeyCode.KeypadEnter);
			// Escape stands in for the back button.
			case KEY_BACK: return Input.GetKeyDown(KeyCode.Escape);
			case KEY_UP: return Input.GetKeyDown(KeyCode.UpArrow);
			case KEY_RIGHT: return Input.GetKeyDown(KeyCode.RightArrow);
			case KEY_DOWN: return Input.GetKeyDown(KeyCode.DownArrow);
			case KEY_LEFT: return Input.GetKeyDown(KeyCode.LeftArrow);
			case KEY_0: return Input.GetKeyDown(KeyCode.Keypad0);
			case KEY_1: return Input.GetKeyDown(KeyCode.Keypad1);
			case KEY_2: return Input.GetKeyDown(KeyCode.Keypad2);
			case KEY_3: return Input.GetKeyDown(KeyCode.Keypad3);
			case KEY_4: return Input.GetKeyDown(KeyCode.Keypad4);
			case KEY_MENU: return Input.GetKeyDown(KeyCode.Menu);
			default: return false;
		}
	}

}
