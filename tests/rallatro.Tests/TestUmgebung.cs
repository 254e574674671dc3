/*
 * Gives each test its own temp folder with an images folder, a db.mdb created from schema.sql
 * through SQLite, a copy of config.xml and a Konfig pointing at them. Dispose removes the folder
 * only if this instance created it. It also runs test code in a child mono process:
 * imProgrammordner copies this test assembly into the folder and starts it, and Main there invokes
 * the method named in its first argument. A failing method gives a nonzero exit code, which
 * ausfuehren turns into an exception.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Mono.Data.Sqlite;

namespace RallaTro.Tests
{
	/// <summary>
	/// Ein eigener Ordner je Test mit einer leeren db.mdb aus dem Schema und einem Bilderordner
	/// </summary>
	public class TestUmgebung : IDisposable
	{
		public string pfad;
		public Konfig konfig;

		private bool eigenerOrdner;

		public TestUmgebung() : this(null)
		{
		}

		/// <param name="ordner">ein Ordner, den eine TestUmgebung schon angelegt hat, oder null fuer einen neuen</param>
		public TestUmgebung(string ordner)
		{
			// German culture, so prices format and parse as "12,50".
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			eigenerOrdner = ordner == null;
			// A new folder name is unique through the GUID and ends with a directory separator, so
			// file names are simply appended. A given ordner is used as it stands and needs that
			// trailing separator too.
			pfad = eigenerOrdner ? Path.Combine(Path.GetTempPath(), "rallatro_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar : ordner;
			if (eigenerOrdner)
			{
				Directory.CreateDirectory(pfad + "images");
				using (SqliteConnection conn = new SqliteConnection("Data Source=" + pfad + "db.mdb"))
				{
					conn.Open();
					// The whole schema script runs as one command.
					new SqliteCommand(File.ReadAllText(bin + "schema.sql"), conn).ExecuteNonQuery();
				}
				File.Copy(bin + "config.xml", pfad + "config.xml");
			}
			konfig = new Konfig();
			konfig.dbConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + pfad + "db.mdb";
			konfig.bildPath = pfad + "images";
		}

		/// <summary>
		/// Writes a single-colour JPEG, 40 by 30 pixels by default, into pfad and returns its path.
		/// </summary>
		public string bildDatei(string name, Color farbe, int breite = 40, int hoehe = 30)
		{
			string datei = pfad + name;
			using (Bitmap bmp = new Bitmap(breite, hoehe))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(farbe);
				}
				bmp.Save(datei, System.Drawing.Imaging.ImageFormat.Jpeg);
			}
			return datei;
		}

		public DatArtikel neuerArtikel(string lagerNr, string bezeichnung, decimal preis, int status, int kategorieId)
		{
			DatArtikel artikel = new DatArtikel(konfig);
			artikel.lagerNr = lagerNr;
			artikel.bezeichnung = bezeichnung;
			artikel.preis = preis;
			artikel.status = status;
			artikel.kategorieId = kategorieId;
			artikel.mustWebAdd = true;
			// The article exists only in memory; callers store it with write.
			artikel.setNew(true);
			return artikel;
		}

		/// <summary>
		/// Fuehrt die statische Methode "Klasse.Methode" dieser Tests in einem eigenen Prozess aus, dessen
		/// Programmordner (Application.StartupPath) der Testordner ist, mit der .config der Tests als eigener;
		/// Asserts gelten dort. (Im Testhost verliert Mono die appSettings, sobald der Webservice-Proxy arbeitet.)
		/// </summary>
		private static string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		/// <summary>
		/// File name of this test assembly, which is also the program imProgrammordner starts.
		/// </summary>
		private static string exe = Path.GetFileName(typeof(TestUmgebung).Assembly.Location);

		public string imProgrammordner(string methode, params string[] argumente)
		{
			// The copies overwrite existing files.
			File.Copy(bin + exe, pfad + exe, true);
			File.Copy(bin + exe + ".config", pfad + exe + ".config", true);
			File.Copy(bin + "schema.sql", pfad + "schema.sql", true);
			return ausfuehren(pfad + exe, methode, argumente);
		}

		private static string ausfuehren(string programm, string methode, string[] argumente)
		{
			// Method name and arguments are joined with spaces, so none of them may contain a
			// space.
			ProcessStartInfo info = new ProcessStartInfo("mono", "--debug \"" + programm + "\" " + methode + " " + string.Join(" ", argumente));
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			// MONO_PATH points at the test output folder so the child finds the assemblies the
			// copied program references.
			info.EnvironmentVariables["MONO_PATH"] = bin;
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			info.EnvironmentVariables["LANG"] = "de_DE.UTF-8";
			using (Process p = Process.Start(info))
			{
				string fehler = "";
				p.ErrorDataReceived += (s, e) => fehler += e.Data + "\n";
				// Standard error is read asynchronously while standard output is read to its end,
				// so neither pipe fills up and blocks the child.
				p.BeginErrorReadLine();
				string ausgabe = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				if (p.ExitCode != 0)
				{
					// The exception carries the method, exit code and both outputs into the test
					// host.
					throw new Exception(methode + " (" + p.ExitCode + "): " + ausgabe + fehler);
				}
				return ausgabe;
			}
		}

		public static int Main(string[] args)
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			// "HauptfensterTests.neuaufnahme" gives type RallaTro.Tests.HauptfensterTests and
			// method neuaufnahme, which is called statically with the remaining arguments.
			string[] teile = args[0].Split('.');
			try
			{
				typeof(TestUmgebung).Assembly.GetType("RallaTro.Tests." + teile[0]).GetMethod(teile[1]).Invoke(null, new object[] { args.Skip(1).ToArray() });
				return 0;
			}
			catch (System.Reflection.TargetInvocationException ex)
			{
				// Exceptions from the invoked method, assertion failures included, arrive wrapped;
				// the inner one goes to standard output for ausfuehren to report.
				Console.WriteLine(ex.InnerException);
				return 1;
			}
		}

		public void Dispose()
		{
			try
			{
				if (eigenerOrdner)
				{
					// Errors while deleting are ignored.
					Directory.Delete(pfad, true);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
