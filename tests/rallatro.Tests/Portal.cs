/*
 * Two helpers shared by the tests. Portal starts out/portal/portal.dll as a dotnet process on the
 * port of the URL in the test .config, waits until it accepts connections and kills it on Dispose.
 * Dialoge answers modal dialogs and message boxes so that code under test which calls ShowDialog
 * does not block. It polls the open forms with a Windows Forms timer on the UI thread, records
 * message texts and lets a test handler fill in other forms; an error in that handler surfaces
 * when the Dialoge is disposed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Mono's Windows Forms verkraften keine Dialoge in mehreren Threads zugleich
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RallaTro.Tests
{
	/// <summary>
	/// Startet den Portal-Ersatz (stubs/portal) auf dem Port der Test-.config, frisch fuer jeden Test
	/// </summary>
	public class Portal : IDisposable
	{
		private Process prozess;

		public Portal(params string[] einstellungen)
		{
			Uri url = new Uri(ConfigurationManager.AppSettings["RallaTro.webservices.dorvador"]);
			string dll = AppDomain.CurrentDomain.BaseDirectory;
			// Climbs from the test output folder up through its parents until one contains
			// out/portal/portal.dll.
			while (!File.Exists(Path.Combine(dll, "out", "portal", "portal.dll")))
			{
				dll = Path.GetDirectoryName(dll.TrimEnd(Path.DirectorySeparatorChar));
			}
			// Extra settings are passed on unchanged after --Port.
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dll, "out", "portal", "portal.dll") + "\" --Port=" + url.Port + " " + string.Join(" ", einstellungen));
			info.UseShellExecute = false;
			prozess = Process.Start(info);
			// Tries up to 100 times, 100 ms apart (about ten seconds), until a TCP connection to
			// the port succeeds.
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (TcpClient client = new TcpClient("127.0.0.1", url.Port))
					{
						return;
					}
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
			throw new Exception("Der Portal-Ersatz startet nicht.");
		}

		public void Dispose()
		{
			// The process is killed and awaited so the port is free for the next test's portal.
			prozess.Kill();
			prozess.WaitForExit();
		}
	}


	/// <summary>
	/// Beantwortet modale Dialoge und Meldungen, die der getestete Code oeffnet, damit kein Test auf sie wartet
	/// </summary>
	public class Dialoge : IDisposable
	{
		/// <summary>
		/// Text of every message box answered so far, in order.
		/// </summary>
		public List<string> meldungen = new List<string>();
		public DialogResult antwort = DialogResult.OK;
		/// <summary>
		/// Called for every modal form that is not a message box; while it is null, such forms are
		/// cancelled.
		/// </summary>
		public Action<Form> bearbeiten = null;
		private Exception fehler = null;
		/// <summary>
		/// Forms already handled, so each dialog is answered once even though the timer keeps
		/// firing while it stays open.
		/// </summary>
		private HashSet<Form> bearbeitet = new HashSet<Form>();
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

		public Dialoge()
		{
			// Ticks every 50 ms. As a Windows Forms timer it runs on the UI thread, also inside
			// the message loop of a modal dialog.
			timer.Interval = 50;
			timer.Tick += tick;
			timer.Start();
		}

		private void tick(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
			{
				// Skips hidden and non-modal forms and any form already in bearbeitet; Add both
				// checks and records the form.
				if (!form.Visible || !form.Modal || !bearbeitet.Add(form))
				{
					continue;
				}
				// A form type with a private msgbox_text field is taken as a message box.
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
				{
					meldungen.Add((string)text.GetValue(form));
					form.DialogResult = antwort;
				}
				else if (bearbeiten != null)
				{
					// erst nach diesem Tick, damit weitere Dialoge darin ebenfalls beantwortet werden
					form.BeginInvoke((Action)(() =>
					{
						try
						{
							bearbeiten(form);
							// A handler that leaves the form open without a result is reported as
							// an error.
							if (form.DialogResult == DialogResult.None && form.Visible && !form.IsDisposed)
							{
								throw new Exception(form.Text + " ist offen geblieben");
							}
						}
						catch (Exception ex)
						{
							// Only the first error is kept. Closing the form lets ShowDialog
							// return, so the test reaches Dispose.
							fehler = fehler ?? ex;
							form.Close();
						}
					}));
				}
				else
				{
					form.DialogResult = DialogResult.Cancel;
				}
			}
		}

		public static T control<T>(Form form, string name) where T : Control
		{
			// Searches all nested controls; Single throws if the name is missing or found more
			// than once.
			return (T)form.Controls.Find(name, true).Single();
		}

		public void Dispose()
		{
			timer.Stop();
			if (fehler != null)
			{
				// Rethrows the first handler error, so a failure inside a dialog fails the test
				// when its using block ends.
				throw new Exception("im Dialog: " + fehler.Message, fehler);
			}
		}
	}
}
