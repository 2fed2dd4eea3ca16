using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MediaAnalyst;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MediaAnalyst.Tests
{
	/// <summary>Builds the form as Program does and reaches its private parts.</summary>
	static class Harness
	{
		public const string Key = "SOFTWARE\\Ralbevel Media\\5star Media Analyst";
		public static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "data");

		/// <summary>A new form on an empty registry (test.runsettings gives the tests their own) but for the values given.</summary>
		public static FormMediaAnalyst NewForm(string lcid = null, string file = null)
		{
			Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\Ralbevel Media", false);
			if (lcid != null || file != null)
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(Key);
				if (lcid != null) { key.SetValue("LCID", lcid); }
				if (file != null) { key.SetValue("File", file); }
			}
			Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
			return new FormMediaAnalyst();
		}

		public static T Get<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		public static void Set(object form, string name, object value)
		{
			form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
		}

		public static object Call(object form, string name, params object[] args)
		{
			return form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		/// <summary>Handles the window's messages until the condition holds or the time is up.</summary>
		public static bool Pump(Func<bool> until, int ms = 5000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (!until() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
			return until();
		}

		/// <summary>Runs the action and closes each modal dialog that it opens; returns them.</summary>
		public static List<Form> CloseDialogs(Action action, params Form[] keep)
		{
			List<Form> closed = new List<Form>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !keep.Contains(f)).ToList()) { closed.Add(f); f.Close(); }
			};
			timer.Start();
			try { action(); } finally { timer.Dispose(); }
			return closed;
		}

		/// <summary>An executable script that creates the marker file (not there yet) when it runs.</summary>
		public static string MarkerScript(string name, out string marker)
		{
			string dir = Path.Combine(Path.GetTempPath(), "mediaanalyst-" + name);
			Directory.CreateDirectory(dir);
			string script = Path.Combine(dir, name + ".sh");
			marker = Path.Combine(dir, "ran");
			File.Delete(marker);
			File.WriteAllText(script, "#!/bin/sh\ntouch '" + marker + "'\n");
			System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			return script;
		}

		/// <summary>Every node's text, depth first.</summary>
		public static List<string> Nodes(FormMediaAnalyst form)
		{
			List<string> texts = new List<string>();
			Action<TreeNodeCollection> walk = null;
			walk = nodes => { foreach (TreeNode n in nodes) { texts.Add(n.Text); walk(n.Nodes); } };
			walk(Get<TreeView>(form, "FileTree").Nodes);
			return texts;
		}
	}
}
