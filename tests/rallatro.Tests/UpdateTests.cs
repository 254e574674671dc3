/*
 * Tests the version check and the updater. A Portal is configured with a given program version and
 * files, and then versionPruefen or aktualisieren runs in the program folder through
 * TestUmgebung.imProgrammordner, which names the static method as a string. The version check
 * answers the update question with No, so the test only compares the reported message. The updater
 * run prints its messages for the test to search, and the test then inspects the program and help
 * files on disk.
 */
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
		public void GleicheVersionMeldetKeineNeuereUndStartetNichts_EineMitZweistelligerNummerIstNeuer()
		{
			// This is the running assembly's product version, so in the first run the portal
			// reports exactly the installed version.
			string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(UpdateTests).Assembly.Location).ProductVersion;
			using (TestUmgebung umg = new TestUmgebung())
			{
				using (new Portal("--ProgrammVersion=" + version))
				{
					umg.imProgrammordner("UpdateTests.versionPruefen", "keine");
				}
				using (new Portal("--ProgrammVersion=10.0.0.0"))
				{
					umg.imProgrammordner("UpdateTests.versionPruefen", "eine");
				}
			}
		}

		// im Programmordner: Programm -> Aktualisieren, die Frage nach dem Update wird verneint; args[0]: "keine" oder "eine" neue Version
		public static void versionPruefen(string[] args)
		{
			HauptfensterTests.daten(true);
			using (Dialoge dialoge = new Dialoge())
			{
				dialoge.antwort = DialogResult.No;
				mainForm form = HauptfensterTests.starten(dialoge);
				HauptfensterTests.menue(form, "Programm", "Aktualisieren");
				// Single demands exactly one message, and its opening words must carry the
				// argument, "keine" or "eine".
				Assert.StartsWith("Es liegt " + args[0] + " ", dialoge.meldungen.Single());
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
					// The error comes from the help-file step, and the check below shows that the
					// program file was put back rather than left renamed.
					Assert.Contains("Fehler beim Umbennen der bestehenden Hilfedatei", umg.imProgrammordner("UpdateTests.aktualisieren", "9.9.9.9"));
					Assert.Equal("altes Programm", File.ReadAllText(umg.pfad + "rallatro.exe"));

					// eine laengere Datei eines frueheren Versuchs wird ganz ersetzt
					File.WriteAllText(umg.pfad + "dorvador.chm", "alte Hilfe");
					// This leftover is longer than "neues Programm", so an overwrite without
					// truncation would leave its tail behind and the equality below would fail.
					File.WriteAllText(umg.pfad + "9.9.9.9.exe", "Programm eines frueheren Versuchs");
					umg.imProgrammordner("UpdateTests.aktualisieren", "9.9.9.9");
					Assert.Equal("neues Programm", File.ReadAllText(umg.pfad + "rallatro.exe"));
					Assert.Equal("neue Hilfe", File.ReadAllText(umg.pfad + "dorvador.chm"));
					// After a successful run, no renamed old files (*.ex_, *.ch_) and no
					// version-named files may remain.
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
				// This runs when the updater form appears and presses its start button, so the
				// update runs inside ShowDialog.
				dialoge.bearbeiten = f => Dialoge.control<Button>(f, "bt_updateStart").PerformClick();
				form.ShowDialog();
				// The collected messages go to standard output, where the calling test searches
				// them.
				Console.WriteLine(string.Join("\n", dialoge.meldungen));
			}
		}
	}
}
