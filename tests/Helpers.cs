/*
 * Sets up a shared environment on first use of Helpers: a unique temp directory, with the
 * registry, share list and PATH pointed into it, and the repository root found from the test
 * assembly. MakeDataDir and StartServer give each server test its own copy of the data, while
 * Pump, Get, Call and Answer drive WinForms code from a test. Tests run one at a time because
 * these settings are process-wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CWN_server;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// What the tests share: a temporary registry and share list, the stand-ins on PATH,
	// a data directory made from CWN_server/data, and a closer for message boxes.
	static class Helpers
	{
		public const int Port = 18765;
		public static readonly string Root;
		public static readonly string Temp = Path.Combine(Path.GetTempPath(), "cwn-tests-" + Guid.NewGuid().ToString("N"));

		static Helpers()
		{
			// Climbs from the assembly's own path to the first ancestor holding a stubs folder;
			// stubs/bin and CWN_server/data are found from there.
			Root = new System.Uri(typeof(Helpers).Assembly.CodeBase).LocalPath;
			while (!Directory.Exists(Path.Combine(Root, "stubs")))
				Root = Path.GetDirectoryName(Root);
			Directory.CreateDirectory(Temp);
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Temp, "registry"));
			Environment.SetEnvironmentVariable("NET_SHARES", Path.Combine(Temp, "shares"));
			// Puts stubs/bin first, with a colon separator, so its programs are found before
			// system ones.
			Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
		}

		public static string MakeDataDir()
		{
			// A fresh GUID name keeps each test's copy apart.
			string dir = Path.Combine(Temp, "data" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (string f in Directory.GetFiles(Path.Combine(Root, "CWN_server", "data")))
				File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			return dir;
		}

		public static ServerWin StartServer(string dataDir)
		{
			new CheckReg().SetInstallPath(dataDir);
			ServerWin win = new ServerWin();
			win.Show();
			Pump();
			return win;
		}

		public static void Pump(int milliseconds = 200)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public static void Call(object o, string method, params object[] args)
		{
			o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		// Runs action; each message box it shows is answered in turn with results (the last for the rest, OK when none) and its text kept.
		public static List<string> Answer(Action action, params DialogResult[] results)
		{
			List<string> seen = new List<string>();
			// A WinForms timer ticks only while messages are pumped, as inside a modal message
			// box, which is just when there is a box to answer.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (f.GetType().Name == "MessageBoxForm" && f.Visible)
					{
						seen.Add(Get<string>(f, "msgbox_text"));
						// With results {Yes, No}, the first box gets Yes, the second No, and the
						// third Min(3, 2) - 1 = index 1, No again.
						f.DialogResult = results.Length == 0 ? DialogResult.OK : results[Math.Min(seen.Count, results.Length) - 1];
					}
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); }
			return seen;
		}
	}
}
