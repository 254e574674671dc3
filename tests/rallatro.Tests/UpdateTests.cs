using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RallaTro.Tests
{
	public class UpdateTests
	{
		[Fact]
		public void GleicheVersionMeldetKeineNeuereUndStartetNichts()
		{
			string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(UpdateTests).Assembly.Location).ProductVersion;
			using (new Portal("--ProgrammVersion=" + version))
			using (TestUmgebung umg = new TestUmgebung())
			{
				umg.imProgrammordner("UpdateTests.gleicheVersion");
			}
		}

		// im Programmordner
		public static void gleicheVersion(string[] args)
		{
			HauptfensterTests.daten(true);
			using (Dialoge dialoge = new Dialoge())
			{
				mainForm form = HauptfensterTests.starten(dialoge);
				HauptfensterTests.menue(form, "Programm", "Aktualisieren");
				Assert.Equal(new[] { "Es liegt keine neuere Programmversion vor." }, dialoge.meldungen);
			}
		}

		[Fact]
		public void UpdaterTauschtProgrammUndHilfedatei_UnbekannteVersionOderFehlendeHilfedateiLaesstDasProgrammStehen()
		{
			using (TestUmgebung umg = new TestUmgebung())
			{
				File.WriteAllText(umg.pfad + "neu.exe", "neues Programm");
				File.WriteAllText(umg.pfad + "neu.chm", "neue Hilfe");
				using (new Portal("--ProgrammVersion=9.9.9.9", "--ProgrammDatei=" + umg.pfad + "neu.exe", "--HilfeDatei=" + umg.pfad + "neu.chm"))
				{
					File.WriteAllText(umg.pfad + "rallatro.exe", "altes Programm");
					File.WriteAllText(umg.pfad + "dorvador.chm", "alte Hilfe");
					Assert.Contains("Die Programmversion 8.8.8.8 ist nicht bekannt.", umg.imProgrammordner("UpdateTests.aktualisieren", "8.8.8.8"));
					Assert.Equal("altes Programm", File.ReadAllText(umg.pfad + "rallatro.exe"));
					Assert.Equal("alte Hilfe", File.ReadAllText(umg.pfad + "dorvador.chm"));

					// ohne Hilfedatei bricht das Update ab: das bestehende Programm kommt an seinen Platz zurueck
					File.Delete(umg.pfad + "dorvador.chm");
					Assert.Contains("Fehler beim Umbennen der bestehenden Hilfedatei", umg.imProgrammordner("UpdateTests.aktualisieren", "9.9.9.9"));
					Assert.Equal("altes Programm", File.ReadAllText(umg.pfad + "rallatro.exe"));

					// eine laengere Datei eines frueheren Versuchs wird ganz ersetzt
					File.WriteAllText(umg.pfad + "dorvador.chm", "alte Hilfe");
					File.WriteAllText(umg.pfad + "9.9.9.9.exe", "Programm eines frueheren Versuchs");
					umg.imProgrammordner("UpdateTests.aktualisieren", "9.9.9.9");
					Assert.Equal("neues Programm", File.ReadAllText(umg.pfad + "rallatro.exe"));
					Assert.Equal("neue Hilfe", File.ReadAllText(umg.pfad + "dorvador.chm"));
					Assert.Empty(Directory.GetFiles(umg.pfad, "*.ex_").Concat(Directory.GetFiles(umg.pfad, "*.ch_")).Concat(Directory.GetFiles(umg.pfad, "9.9.9.9.*")));
				}
			}
		}

		// im Programmordner: dravivia.exe mit der Version als Argument, "Update starten", das neue Programm nicht starten
		public static void aktualisieren(string[] args)
		{
			dravivia.UpdaterForm form = new dravivia.UpdaterForm();
			form.updateVersion = args[0];
			using (Dialoge dialoge = new Dialoge())
			{
				dialoge.antwort = DialogResult.No;
				dialoge.bearbeiten = f => Dialoge.control<Button>(f, "bt_updateStart").PerformClick();
				form.ShowDialog();
				Console.WriteLine(string.Join("\n", dialoge.meldungen));
			}
		}
	}
}
