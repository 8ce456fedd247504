// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase: device state the host simulates frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keys, mouse and touches. The host sets them between frames (SimulateKeyDown, SimulateTouch, SimulateMouse);
	/// key presses and touches last one frame and are cleared at its end.
	/// </summary>
	public static partial class Input
	{
		private static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		private static readonly List<Touch> sTouches = new List<Touch>();
		private static Vector3 sMousePosition;
		private static bool sMouseHeld;
		private static bool sMouseDown;
		private static bool sMouseUp;

		/// <summary>The key goes down now: GetKeyDown and GetKey are true until the end of the next frame run.</summary>
		public static void SimulateKeyDown(KeyCode pKey)
		{
			sDown.Add(pKey);
			sHeld.Add(pKey);
		}

		/// <summary>Adds a touch for the next frame (the touch list is cleared after each frame).</summary>
		public static void SimulateTouch(Touch pTouch)
		{
			sTouches.Add(pTouch);
		}

		/// <summary>Moves the mouse and sets the left button; a change of the button is kept as a down or up edge for one frame.</summary>
		public static void SimulateMouse(Vector3 pPosition, bool pDown)
		{
			sMousePosition = pPosition;
			if (pDown && !sMouseHeld)
			{
				sMouseDown = true;
			}
			if (!pDown && sMouseHeld)
			{
				sMouseUp = true;
			}
			sMouseHeld = pDown;
		}

		/// <summary>End of frame: one-frame key presses, mouse edges and touches are cleared.</summary>
		internal static void EndFrame()
		{
			sDown.Clear();
			sHeld.Clear();
			sTouches.Clear();
			sMouseDown = false;
			sMouseUp = false;
		}

		internal static void ResetState()
		{
			EndFrame();
			sMousePosition = Vector3.zero;
			sMouseHeld = false;
		}

		public static bool GetKey(KeyCode pKey)
		{
			return sHeld.Contains(pKey);
		}

		public static bool GetKeyDown(KeyCode pKey)
		{
			return sDown.Contains(pKey);
		}

		public static int touchCount
		{
			get { return sTouches.Count; }
		}

		public static Touch GetTouch(int pIndex)
		{
			return sTouches[pIndex];
		}
	}

	/// <summary>One finger on the screen.</summary>
	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Stage of a touch.</summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>Key codes, with Unity's values.</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Exclaim = 33,
		DoubleQuote = 34,
		Hash = 35,
		Dollar = 36,
		Ampersand = 38,
		Quote = 39,
		LeftParen = 40,
		RightParen = 41,
		Asterisk = 42,
		Plus = 43,
		Comma = 44,
		Minus = 45,
		Period = 46,
		Slash = 47,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		Colon = 58,
		Semicolon = 59,
		Less = 60,
		Equals = 61,
		Greater = 62,
		Question = 63,
		At = 64,
		LeftBracket = 91,
		Backslash = 92,
		RightBracket = 93,
		Caret = 94,
		Underscore = 95,
		BackQuote = 96,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		Keypad0 = 256,
		Keypad1 = 257,
		Keypad2 = 258,
		Keypad3 = 259,
		Keypad4 = 260,
		Keypad5 = 261,
		Keypad6 = 262,
		Keypad7 = 263,
		Keypad8 = 264,
		Keypad9 = 265,
		KeypadPeriod = 266,
		KeypadDivide = 267,
		KeypadMultiply = 268,
		KeypadMinus = 269,
		KeypadPlus = 270,
		KeypadEnter = 271,
		KeypadEquals = 272,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		Numlock = 300,
		CapsLock = 301,
		ScrollLock = 302,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		RightCommand = 309,
		RightApple = 309,
		LeftCommand = 310,
		LeftApple = 310,
		LeftWindows = 311,
		RightWindows = 312,
		AltGr = 313,
		Help = 315,
		Print = 316,
		SysReq = 317,
		Break = 318,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
		Mouse3 = 326,
		Mouse4 = 327,
		Mouse5 = 328,
		Mouse6 = 329
	}
}
