// Stands in for the Unity player: loads the first scene, runs the frames and reads the device
// (one command a line on standard input) until quit, the end of input or Application.Quit.
using System;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start: <c>dotnet run --project host</c>.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] pArgs)
		{
			Console.OutputEncoding = Encoding.UTF8;
			CHost.Boot();
			var device = new CDevice(Console.Out);
			string line;
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (!device.Execute(line))
				{
					break;
				}
			}
			CHost.Shutdown();
			return 0;
		}
	}
}
