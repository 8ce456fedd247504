// The set-up the tests of the jobs share: each test boots the program through the host as it
// runs, with its own data folder, captures the output and drives the device.
using System;
using System.IO;
using System.Threading;
using CraftingDead;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public abstract class CHostTest : IDisposable
	{
		protected readonly string mDataPath = Path.Combine(Path.GetTempPath(), "hosttests-" + Guid.NewGuid().ToString("N"));
		protected readonly TextWriter mConsole = Console.Out;
		protected readonly StringWriter mLog = new StringWriter();
		protected readonly CDevice mDevice;

		protected CHostTest()
		{
			Directory.CreateDirectory(mDataPath);
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", mDataPath);
			Console.SetOut(TextWriter.Synchronized(mLog));
			mDevice = new CDevice(Console.Out);
			EngineHost.Reset();
		}

		public void Dispose()
		{
			if (!CCraftingDead.IsNull)
			{
				DrainWorker();
				CHost.Shutdown();
			}
			EngineHost.Reset();
			Console.SetOut(mConsole);
			try
			{
				Directory.Delete(mDataPath, true);
			}
			catch (IOException)
			{
			}
		}

		protected static CInGameController Game
		{
			get { return CInGameController.Instance; }
		}

		/// <summary>The in-game menu shown now.</summary>
		protected static string Menu()
		{
			return Game.inGameManager.GetActualMenu() ?? "";
		}

		/// <summary>Boots the game with a small render distance (pSlider tenths), so worlds generate quickly.</summary>
		protected void Boot(int pSlider = 2)
		{
			CHost.Boot();
			Do("click Options", "slide RenderDistance " + pSlider, "click Back");
		}

		/// <summary>Runs frames until the game scene's loading screen has been shown and hidden.</summary>
		protected void WaitForWorld()
		{
			bool shown = false;
			for (int i = 0; i < 1000 && !(shown && !Loading); i++)
			{
				shown |= Loading;
				Do("wait 0.05");
			}
			Assert.False(Loading, "the world was not generated\n" + Log);
		}

		/// <summary>Creates a world from the main menu and waits until it is generated.</summary>
		protected void Create(string pName, bool pCreative = false)
		{
			Do("click CreateWorld", "type WorldName " + pName);
			if (pCreative)
			{
				Do("click Creative");
			}
			Do("click Create");
			WaitForWorld();
		}

		protected string Log
		{
			get { return mLog.ToString(); }
		}

		protected string SavePath(string pWorld, string pFile = "")
		{
			return Path.Combine(mDataPath, "Saves", pWorld, pFile);
		}

		/// <summary>Runs device commands; a command the device cannot apply fails the test.</summary>
		protected void Do(params string[] pLines)
		{
			foreach (string line in pLines)
			{
				int mark = Log.Length;
				Assert.True(mDevice.Execute(line));
				Assert.DoesNotContain("device: ", Log.Substring(mark));
			}
		}

		/// <summary>What the middle of the screen, where a tap aims, shows within pRange.</summary>
		protected static bool CentreHit(float pRange, out RaycastHit pHit)
		{
			Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
			return Physics.Raycast(ray, out pHit, pRange, LayerMasks.WithoutLight);
		}

		/// <summary>The cell on top of the block whose top face pHit hit.</summary>
		protected static CPosition3 CellOnTop(RaycastHit pHit)
		{
			return new CPosition3(Mathf.RoundToInt(pHit.point.x), Mathf.RoundToInt(pHit.point.y + 0.05f), Mathf.RoundToInt(pHit.point.z));
		}

		/// <summary>What <c>show</c> prints now.</summary>
		protected static string Show()
		{
			var text = new StringWriter();
			new CDevice(text).Show();
			return text.ToString();
		}

		protected static bool Loading
		{
			get { return SceneManager.GetActiveScene().name != CCraftingDead.C_GAME_SCENE || Show().Contains("Canvas/LoadingScreen/"); }
		}

		/// <summary>Waits until the worker thread has written everything queued so far.</summary>
		protected static void DrainWorker()
		{
			Assert.True(CDevice.DrainWorker());
		}
	}
}
