// Stands in for the phone or PC the game runs on: device commands (one a line) become the
// user's touches, clicks, keys and looks at the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using CraftingDead;
using SolvoTix;
using SolvoTix.Mobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Interprets device commands. The worker's queue runs empty first (<see cref="DrainWorker"/>),
	/// then each command is applied and one frame runs (wait, hold and move run frames for their
	/// duration, tap runs two: finger down, finger up):
	/// <code>
	/// click NAME          press the active Button or Toggle named NAME (runs its bound handler)
	/// type NAME TEXT      set the text of the active InputField named NAME
	/// slide NAME VALUE    set the value of the active Slider named NAME
	/// key KEYCODE         that key is down for one frame (Escape, LeftControl, ...)
	/// tap [X Y]           a short touch at a screen point (default: the centre)
	/// hold SECONDS [X Y]  a touch held for that long
	/// move H V SECONDS    the movement joystick held at (H, V) for that long
	/// look DX DY          drag the view by DX, DY pixels
	/// wait SECONDS        run frames for that much game time
	/// show                print the open menu and the texts of active UI elements
	/// run CLASS [P=V ...] run the console Main of the game's class CLASS beside the game (its
	///                     static properties P set to V first)
	/// quit                end
	/// </code>
	/// NAME is an object's name, or the end of its path ("ButtonLoadWorld_A/Delete"). When several
	/// active objects match, one inside the open menu wins.
	/// </summary>
	public class CDevice
	{
		private readonly TextWriter mOut;

		/// <summary>
		/// A device that prints what <c>show</c> and failed commands report to pOut.
		/// </summary>
		public CDevice(TextWriter pOut)
		{
			mOut = pOut;
		}

		/// <summary>
		/// Applies one command line and runs its frames. Returns false at <c>quit</c>; blank lines
		/// and lines starting with # are skipped.
		/// </summary>
		public bool Execute(string pLine)
		{
			string line = (pLine ?? string.Empty).Trim();
			if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
			{
				return true;
			}
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			string command = words[0].ToLowerInvariant();
			if (command == "quit")
			{
				return false;
			}
			DrainWorker();
			try
			{
				switch (command)
				{
					case "click": Dispatch(Click(Arg(words, 1))); return true;
					case "type": Dispatch(Type(Arg(words, 1), Rest(line, 2))); return true;
					case "slide": Dispatch(Slide(Arg(words, 1), Number(words, 2))); return true;
					case "key": Key(Arg(words, 1)); break;
					case "tap": Hold(0f, Point(words, 1)); return true;
					case "hold": Hold(Number(words, 1), Point(words, 2)); return true;
					case "move": Move(Number(words, 1), Number(words, 2), Number(words, 3)); return true;
					case "look": Look(Number(words, 1), Number(words, 2)); return true;
					case "wait": EngineHost.RunFor(Number(words, 1)); return true;
					case "show": Show(); break;
					case "run": Run(words); break;
					default: throw new ArgumentException("unknown command '" + words[0] + "'");
				}
			}
			catch (Exception e)
			{
				mOut.WriteLine("device: " + line + ": " + (e.InnerException ?? e).Message);
			}
			EngineHost.RunFrame();
			return true;
		}

		/// <summary>
		/// Lets the game's worker thread finish what it has queued (the saves), as it does in the
		/// seconds between a user's commands; false when it did not within 10 s.
		/// </summary>
		public static bool DrainWorker()
		{
			if (CCraftingDead.IsNull)
			{
				return true;
			}
			using (var done = new ManualResetEventSlim())
			{
				CCraftingDead.Instance.threadManager.InvokeAsync(() => done.Set());
				return done.Wait(10000);
			}
		}

		#region Commands

		/// <summary>
		/// Runs the console entry Main(string[]) of the game's class pWords[1] between two frames, as
		/// a console program started beside the running game would (its Console.ReadLine reads the
		/// next input line); the words NAME=VALUE after it set its static properties first.
		/// </summary>
		private static void Run(string[] pWords)
		{
			Type type = typeof(CInGameController).Assembly.GetType(Arg(pWords, 1), true);
			const BindingFlags C_STATIC = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			for (int i = 2; i < pWords.Length; i++)
			{
				string[] pair = pWords[i].Split('=');
				PropertyInfo property = type.GetProperty(pair[0], C_STATIC);
				property.SetValue(null, Convert.ChangeType(pair[1], property.PropertyType, CultureInfo.InvariantCulture));
			}
			type.GetMethod("Main", C_STATIC).Invoke(null, new object[] { new string[0] });
		}

		/// <summary>
		/// Runs a UI event inside the next frame, from the event system's Update, as Unity does
		/// (so a scene load it asks for happens at the end of that frame).
		/// </summary>
		private static void Dispatch(Action pEvent)
		{
			CEventSystem.Instance.Enqueue(pEvent);
			EngineHost.RunFrame();
			// Should the event system not have run (e.g. it was destroyed), the event still happens.
			CEventSystem.Instance.Flush();
		}

		private static Action Click(string pName)
		{
			GameObject target = FindActive(pName, go => Clickable(go));
			var button = target.GetComponent<Button>();
			if (button != null)
			{
				return () => button.onClick.Invoke();
			}
			// A click flips a toggle; its group keeps one of the group on.
			var toggle = target.GetComponent<Toggle>();
			return () => toggle.isOn = !toggle.isOn;
		}

		private static Action Type(string pName, string pText)
		{
			var field = FindActive(pName, go => Usable(go.GetComponent<InputField>())).GetComponent<InputField>();
			return () =>
			{
				field.text = pText;
				field.onEndEdit.Invoke(field.text);
			};
		}

		private static Action Slide(string pName, float pValue)
		{
			var slider = FindActive(pName, go => Usable(go.GetComponent<Slider>())).GetComponent<Slider>();
			return () => slider.value = pValue;
		}

		private static void Key(string pKey)
		{
			Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), pKey, true));
		}

		/// <summary>
		/// One finger down at pPoint for pSeconds (at least one frame), then up: a tap or a hold.
		/// </summary>
		private static void Hold(float pSeconds, Vector2 pPoint)
		{
			Touch(pPoint, Vector2.zero, TouchPhase.Began);
			float end = Time.time + pSeconds;
			while (Time.time + EngineHost.FrameTime * 0.5f < end)
			{
				Touch(pPoint, Vector2.zero, TouchPhase.Stationary);
			}
			Touch(pPoint, Vector2.zero, TouchPhase.Ended);
		}

		/// <summary>
		/// The movement joystick held at (pH, pV) for pSeconds, then released.
		/// </summary>
		private void Move(float pH, float pV, float pSeconds)
		{
			Joystick joystick = UnityEngine.Object.FindObjectOfType<Joystick>();
			if (joystick == null)
			{
				mOut.WriteLine("device: move: no joystick in this scene");
				EngineHost.RunFrame();
				return;
			}
			joystick.Hold(new Vector2(pH, pV));
			EngineHost.RunFor(Math.Max(pSeconds, EngineHost.FrameTime));
			joystick.Release();
			EngineHost.RunFrame();
		}

		/// <summary>
		/// A drag on the right (look) half of the screen by (pDx, pDy) pixels over a few frames.
		/// </summary>
		private static void Look(float pDx, float pDy)
		{
			const int C_STEPS = 5;
			var point = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f);
			var step = new Vector2(pDx / C_STEPS, pDy / C_STEPS);
			Touch(point, Vector2.zero, TouchPhase.Began);
			for (int i = 0; i < C_STEPS; i++)
			{
				point += step;
				Touch(point, step, TouchPhase.Moved);
			}
			Touch(point, Vector2.zero, TouchPhase.Ended);
		}

		/// <summary>
		/// One frame with finger 0 at pPoint in pPhase (the mouse follows the finger).
		/// </summary>
		private static void Touch(Vector2 pPoint, Vector2 pDelta, TouchPhase pPhase)
		{
			var touch = new Touch();
			touch.fingerId = 0;
			touch.position = pPoint;
			touch.deltaPosition = pDelta;
			touch.phase = pPhase;
			touch.tapCount = 1;
			Input.SimulateTouch(touch);
			Input.SimulateMouse(new Vector3(pPoint.x, pPoint.y, 0f), pPhase != TouchPhase.Ended && pPhase != TouchPhase.Canceled);
			EngineHost.RunFrame();
		}

		/// <summary>
		/// Prints the scene, the open menu of each menu manager, and every active UI element with its
		/// text or value, by path below its root.
		/// </summary>
		public void Show()
		{
			mOut.WriteLine("scene: " + SceneManager.GetActiveScene().name);
			foreach (CMenuManager manager in UnityEngine.Object.FindObjectsOfType<CMenuManager>())
			{
				string menu = manager.GetActualMenu();
				mOut.WriteLine("menu: " + (string.IsNullOrEmpty(menu) ? "(none)" : menu));
			}
			foreach (GameObject root in Roots())
			{
				ShowTree(root, string.Empty);
			}
		}

		#endregion

		#region Show

		private void ShowTree(GameObject pObject, string pPath)
		{
			if (!pObject.activeInHierarchy)
			{
				return;
			}
			string path = pPath.Length == 0 ? pObject.name : pPath + "/" + pObject.name;
			string shown = Describe(pObject);
			if (shown != null)
			{
				mOut.WriteLine("  " + path + " " + shown);
			}
			// A widget's own labels are part of its line.
			if (pObject.GetComponent<Button>() != null || pObject.GetComponent<Toggle>() != null || pObject.GetComponent<InputField>() != null)
			{
				return;
			}
			Transform transform = pObject.transform;
			for (int i = 0; i < transform.childCount; i++)
			{
				ShowTree(transform.GetChild(i).gameObject, path);
			}
		}

		private static string Describe(GameObject pObject)
		{
			var button = pObject.GetComponent<Button>();
			if (button != null)
			{
				return "[button" + (button.IsInteractable() ? "" : ", off") + "] " + Caption(pObject);
			}
			var toggle = pObject.GetComponent<Toggle>();
			if (toggle != null)
			{
				return "[toggle] " + (toggle.isOn ? "on " : "off ") + Caption(pObject);
			}
			var field = pObject.GetComponent<InputField>();
			if (field != null)
			{
				return "[input] \"" + field.text + "\"";
			}
			var slider = pObject.GetComponent<Slider>();
			if (slider != null)
			{
				return "[slider] " + slider.value.ToString(CultureInfo.InvariantCulture)
					+ " (" + slider.minValue.ToString(CultureInfo.InvariantCulture) + ".." + slider.maxValue.ToString(CultureInfo.InvariantCulture) + ")";
			}
			var text = pObject.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
			{
				return "[text] " + text.text;
			}
			return null;
		}

		/// <summary>The texts of a widget's active labels (not those of widgets inside it), joined.</summary>
		private static string Caption(GameObject pObject)
		{
			var caption = new StringBuilder();
			foreach (Text text in pObject.GetComponentsInChildren<Text>())
			{
				if (text.enabled && !string.IsNullOrEmpty(text.text) && text.GetComponentInParent<Selectable>().gameObject == pObject)
				{
					caption.Append(caption.Length == 0 ? "" : " ").Append(text.text);
				}
			}
			return caption.ToString();
		}

		#endregion

		#region Lookup

		private static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject go in new List<GameObject>(EngineHost.SceneObjects))
			{
				if (go != null && go.transform.parent == null)
				{
					yield return go;
				}
			}
		}

		private static string PathOf(GameObject pObject)
		{
			string path = pObject.name;
			for (Transform parent = pObject.transform.parent; parent != null; parent = parent.parent)
			{
				path = parent.name + "/" + path;
			}
			return path;
		}

		private static bool Usable(Selectable pSelectable)
		{
			return pSelectable != null && pSelectable.enabled && pSelectable.IsInteractable();
		}

		private static bool Clickable(GameObject pObject)
		{
			return Usable(pObject.GetComponent<Button>()) || Usable(pObject.GetComponent<Toggle>());
		}

		/// <summary>
		/// The active object whose path ends with pName and that passes pFilter; one inside an open
		/// menu is preferred (that menu covers the screen).
		/// </summary>
		private static GameObject FindActive(string pName, Func<GameObject, bool> pFilter)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				if (go != null && go.activeInHierarchy && EndsWithPath(PathOf(go), pName) && pFilter(go))
				{
					found.Add(go);
				}
			}
			if (found.Count == 0)
			{
				throw new ArgumentException("no active usable widget named '" + pName + "'");
			}
			foreach (CMenuManager manager in UnityEngine.Object.FindObjectsOfType<CMenuManager>())
			{
				string menu = manager.GetActualMenu();
				if (string.IsNullOrEmpty(menu))
				{
					continue;
				}
				foreach (GameObject go in found)
				{
					if (("/" + PathOf(go) + "/").Contains("/" + menu + "/"))
					{
						return go;
					}
				}
			}
			return found[found.Count - 1];
		}

		private static bool EndsWithPath(string pPath, string pName)
		{
			return pPath == pName || pPath.EndsWith("/" + pName, StringComparison.Ordinal);
		}

		#endregion

		#region Arguments

		private static string Arg(string[] pWords, int pIndex)
		{
			if (pIndex >= pWords.Length)
			{
				throw new ArgumentException("missing argument " + pIndex);
			}
			return pWords[pIndex];
		}

		/// <summary>The rest of the line after pSkip words (keeps inner spaces).</summary>
		private static string Rest(string pLine, int pSkip)
		{
			string rest = pLine;
			for (int i = 0; i < pSkip; i++)
			{
				rest = rest.TrimStart();
				int space = rest.IndexOfAny(new[] { ' ', '\t' });
				rest = space < 0 ? string.Empty : rest.Substring(space + 1);
			}
			return rest.Trim();
		}

		private static float Number(string[] pWords, int pIndex)
		{
			return float.Parse(Arg(pWords, pIndex), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>X Y from pWords[pIndex..], or the centre of the screen.</summary>
		private static Vector2 Point(string[] pWords, int pIndex)
		{
			if (pWords.Length > pIndex + 1)
			{
				return new Vector2(Number(pWords, pIndex), Number(pWords, pIndex + 1));
			}
			return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		}

		#endregion
	}

	/// <summary>
	/// Stands in for Unity's EventSystem: a persistent object whose Update delivers the device's UI
	/// events (clicks, typing, sliding) during the frame.
	/// </summary>
	public class CEventSystem : MonoBehaviour
	{
		private static CEventSystem sInstance;
		private readonly Queue<Action> mEvents = new Queue<Action>();

		/// <summary>The event system, made (and kept across scene loads) on first use.</summary>
		public static CEventSystem Instance
		{
			get
			{
				if (sInstance == null)
				{
					var go = new GameObject("EventSystem");
					DontDestroyOnLoad(go);
					sInstance = go.AddComponent<CEventSystem>();
				}
				return sInstance;
			}
		}

		/// <summary>Queues an event for the next Update.</summary>
		public void Enqueue(Action pEvent)
		{
			mEvents.Enqueue(pEvent);
		}

		/// <summary>Delivers the queued events now.</summary>
		public void Flush()
		{
			while (mEvents.Count > 0)
			{
				mEvents.Dequeue()();
			}
		}

		private void Update()
		{
			Flush();
		}
	}
}
