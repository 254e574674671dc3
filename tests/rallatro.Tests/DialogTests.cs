/*
 * Drives the program's Windows Forms dialogs without a user. Each test sets dialoge.bearbeiten to
 * a callback that gets the open form, finds controls by name with Dialoge.control, fills fields
 * and clicks buttons. Afterwards the test checks the dialog result, the texts gathered in
 * dialoge.meldungen and the objects the dialog changed. DialogTests covers choosing a picture from
 * a file or a web address, editing amounts under an English culture, the about box and the
 * settings dialog. The settings test and StatistikTests run their work in the program folder
 * through TestUmgebung.imProgrammordner, naming a static method.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RallaTro.Tests
{
	public class DialogTests : IDisposable
	{
		private TestUmgebung umg = new TestUmgebung();

		public void Dispose()
		{
			umg.Dispose();
		}

		// oeffnet den Bilddialog wie der Artikeldialog; die Quellen werden der Reihe nach mit OK versucht, eine Adresse erst mit Laden
		private ArtikelBildForm bildWaehlen(Dialoge dialoge, bool web, params string[] quellen)
		{
			ArtikelBildForm form = new ArtikelBildForm();
			form.sysMainObj = new sysMainDaten();
			// All sources go to the same form one after another. A rejected source must leave it
			// open for the next one, because ShowDialog has to end with OK after the last source.
			dialoge.bearbeiten = f =>
			{
				foreach (string quelle in quellen)
				{
					Dialoge.control<RadioButton>(f, web ? "rb_web" : "rb_datei").Checked = true;
					Dialoge.control<TextBox>(f, web ? "tb_webUrl" : "tb_datei").Text = quelle;
					if (web)
					{
						Dialoge.control<Button>(f, "bt_webLaden").PerformClick();
					}
					Dialoge.control<Button>(f, "bt_ok").PerformClick();
				}
			};
			Assert.Equal(DialogResult.OK, form.ShowDialog());
			return form;
		}

		[Fact]
		public void BildAusDateiKommtZurueckUndLaesstSichLaden_KeinBildWirdAbgelehnt()
		{
			// The text file is offered first, so it must be rejected with exactly one message
			// naming it before the red picture is taken.
			File.WriteAllText(umg.pfad + "brief.txt", "kein Bild");
			string datei = umg.bildDatei("rot.jpg", Color.Red);
			using (Dialoge dialoge = new Dialoge())
			{
				ArtikelBildForm form = bildWaehlen(dialoge, false, umg.pfad + "brief.txt", datei);
				Assert.Single(dialoge.meldungen, m => m.Contains("brief.txt' ist kein Bild"));
				// eine Kopie: der Artikel loescht sie als temporaere Datei
				Assert.NotEqual(datei, form.bildFileName);
				Assert.Equal(File.ReadAllBytes(datei), File.ReadAllBytes(form.bildFileName));
				Assert.False(form.isWebBild);
				// A new DatArtikelBild must accept the returned file through setBild, and the test
				// deletes that copy itself afterwards.
				Assert.True(new DatArtikelBild(umg.konfig).setBild(form.bildFileName));
				File.Delete(form.bildFileName);
			}
		}

		[Fact]
		public void BildVonInternetadresseKommtAlsWebbildZurueck_AdresseOhneBildWirdAbgelehnt()
		{
			byte[] bild = File.ReadAllBytes(umg.bildDatei("blau.jpg", Color.Blue));
			// Next(500) gives 0 to 499, so the port lies between 8190 and 8689, which lowers the
			// chance that repeated or parallel runs collide.
			int port = 8190 + new Random().Next(500);
			HttpListener server = new HttpListener();
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			int bildAnfragen = 0;
			// Serves the blue picture's bytes for /blau.jpg and an HTML page for every other path,
			// and counts the picture requests. A failing GetContext ends the loop.
			Thread antworten = new Thread(() =>
			{
				while (server.IsListening)
				{
					HttpListenerContext anfrage;
					try
					{
						anfrage = server.GetContext();
					}
					catch (HttpListenerException)
					{
						break;
					}
					bildAnfragen += anfrage.Request.Url.AbsolutePath == "/blau.jpg" ? 1 : 0;
					byte[] inhalt = anfrage.Request.Url.AbsolutePath == "/blau.jpg" ? bild : System.Text.Encoding.UTF8.GetBytes("<html>kein Bild</html>");
					anfrage.Response.OutputStream.Write(inhalt, 0, inhalt.Length);
					anfrage.Response.Close();
				}
			});
			antworten.Start();
			string url = "http://127.0.0.1:" + port + "/blau.jpg";
			// Path.GetTempFileName creates names of the form tmp*.tmp. Listing them before the
			// dialog lets the test later require that the returned file is the only new one.
			string[] vorher = Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp");
			using (Dialoge dialoge = new Dialoge())
			{
				ArtikelBildForm form = bildWaehlen(dialoge, true, "http://127.0.0.1:" + port + "/seite.html", url);
				// Only the HTML address serves no picture, yet two "kommt kein Bild" messages are
				// expected after its Laden and OK clicks.
				Assert.Equal(2, dialoge.meldungen.Count(m => m.Contains("kommt kein Bild")));
				Assert.True(form.isWebBild);
				Assert.Equal(url, form.webBildUrl);
				Assert.True(new DatArtikelBild(umg.konfig).setBild(form.bildFileName));
				// einmal geholt, und nur die zurueckgegebene Datei bleibt
				Assert.Equal(1, bildAnfragen);
				// Except with the earlier list keeps only the temp files created during the
				// dialog, and exactly the returned file must be among them.
				Assert.Equal(new[] { form.bildFileName }, Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp").Except(vorher));
				File.Delete(form.bildFileName);
			}
			// Stopping the listener makes the waiting GetContext fail, which ends the thread's
			// loop so that Join can return.
			server.Stop();
			antworten.Join();
		}

		[Fact]
		public void ArtikelBearbeitenBehaeltDieBetraegeAuchInEnglischerUmgebung()
		{
			// Brings one category into the database through webCompare, as the portal sync does,
			// so that the form's category list can be read from the database.
			webservices.resultArtikelKategorien web = new webservices.resultArtikelKategorien();
			web.datenListe = new[] { new webservices.artikelKategorie { katId = 1, katElternId = 0, katName = "Möbel" } };
			Assert.True(new DatKategorieListe(umg.konfig).webCompare(web, new ProgressBar()));
			ArtikelForm form = new ArtikelForm();
			form.sysMainObj = new sysMainDaten();
			form.sysMainObj.konfig = umg.konfig;
			form.sysMainObj.kategorieListe = new DatKategorieListe(umg.konfig);
			Assert.True(form.sysMainObj.kategorieListe.readFromDb(false));
			DatArtikel artikel = umg.neuerArtikel("P-1", "Pult", 12.50M, 0, 1);
			artikel.beschreibung = "Pult aus Eiche";
			artikel.zustand = "gut";
			artikel.versandKosten = 4.90M;
			artikel.gekauftPreis = 80M;
			form.artikelObj = artikel;
			// The dialog runs under en-US, where "." is the decimal point and "," groups
			// thousands. For example, "12,50" parsed there gives 1250, so the assertion after the
			// dialog checks that 12.50, 4.90 and 80 are unchanged.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			using (Dialoge dialoge = new Dialoge())
			{
				dialoge.bearbeiten = f =>
				{
					Dialoge.control<Button>(f, "bt_change").PerformClick();
					Dialoge.control<TextBox>(f, "tb_bezeichnung").Text = "Pult, geölt";
					Dialoge.control<Button>(f, "bt_speichern").PerformClick();
				};
				Assert.Equal(DialogResult.OK, form.ShowDialog());
			}
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			Assert.Equal(new[] { 12.50M, 4.90M, 80M }, new[] { artikel.preis, artikel.versandKosten, artikel.gekauftPreis });
		}

		[Fact]
		public void ProgramminfoZeigtNameUndVersion()
		{
			string[] texte = null;
			using (Dialoge dialoge = new Dialoge())
			{
				dialoge.bearbeiten = f =>
				{
					// The labels are read inside the callback, while the dialog is still open, and
					// kept in the captured array for the assertion after it closes.
					texte = new[] { Dialoge.control<Label>(f, "lb_programm").Text, Dialoge.control<Label>(f, "lb_version").Text };
					Dialoge.control<Button>(f, "bt_ok").PerformClick();
				};
				new AboutForm().ShowDialog();
			}
			// wie der Build sie setzt
			Assert.Equal(new[] { "dorvador", "Version " + typeof(AboutForm).Assembly.GetName().Version }, texte);
		}

		[Fact]
		public void EinstellungenUndNeueVorlageWerdenGespeichert_KeineZahlWirdAbgelehnt()
		{
			// Runs the static einstellungen method in the program folder, where it takes that
			// folder from Application.StartupPath.
			umg.imProgrammordner("DialogTests.einstellungen");
		}

		// im Programmordner
		public static void einstellungen(string[] args)
		{
			string appPath = Application.StartupPath + "\\";
			sysMainDaten sys = new sysMainDaten();
			Assert.True(sys.init(appPath), sys.getInternErrorText());
			EinstellungenForm form = new EinstellungenForm();
			form.sysMainObj = sys;
			using (Dialoge dialoge = new Dialoge())
			{
				dialoge.bearbeiten = f =>
				{
					// On OK, a tax rate that is not a number must give exactly one message. The
					// default of 19 must stay, and mustSave must stay false.
					Dialoge.control<TextBox>(f, "tb_mwst").Text = "sieben";
					Dialoge.control<Button>(f, "bt_ok").PerformClick();
					Assert.Single(dialoge.meldungen);
					Assert.Equal(19, sys.konfig.defaultMwst);
					Assert.False(sys.konfig.mustSave);

					// The second pass gives valid values, a password containing < and &, which
					// must survive the configuration file, and a new template. After OK, mustSave
					// must be true.
					Dialoge.control<TextBox>(f, "tb_mwst").Text = "7";
					Dialoge.control<TextBox>(f, "tb_versandKosten").Text = "4,90";
					Dialoge.control<CheckBox>(f, "cb_nullPreis").Checked = true;
					Dialoge.control<TextBox>(f, "tb_userName").Text = "demo";
					Dialoge.control<TextBox>(f, "tb_userKw").Text = "a<b&c";
					Dialoge.control<TextBox>(f, "tb_vorlageName").Text = "Versand";
					Dialoge.control<TextBox>(f, "tb_vorlageInhalt").Text = "Versand innerhalb von zwei Tagen";
					Dialoge.control<Button>(f, "bt_vorlageNeu").PerformClick();
					Dialoge.control<Button>(f, "bt_ok").PerformClick();
				};
				Assert.Equal(DialogResult.OK, form.ShowDialog());
			}
			Assert.True(sys.konfig.mustSave);
			// Writing the configuration and reading it into a fresh Konfig from the same folder
			// checks the round trip of each changed setting.
			sys.konfig.writeToConfigFile(appPath);

			Konfig gelesen = new Konfig();
			Assert.True(gelesen.readFromConfigFile(appPath));
			Assert.Equal(7, gelesen.defaultMwst);
			Assert.Equal(4.90M, gelesen.defaultVersandKosten);
			Assert.True(gelesen.nullPreisErlaubt);
			Assert.Equal("demo", gelesen.userName);
			Assert.Equal("a<b&c", gelesen.userKw);

			// wie der Artikeldialog sein Vorlagenmenue bildet
			DatEingabeVorlageListe vorlagen = new DatEingabeVorlageListe(gelesen);
			Assert.True(vorlagen.readFromFile(appPath));
			MenuItem menue = new MenuItem();
			// Built as the article dialog builds it, the menu must hold only the new template,
			// with its name as the item text.
			vorlagen.buildVorlagenMenue(menue, null);
			Assert.Equal("Versand", menue.MenuItems.Cast<MenuItem>().Single().Text);
			Assert.Equal("Versand innerhalb von zwei Tagen", ((DatEingabeVorlage)vorlagen.vorlagen[0]).inhalt);
		}
	}

	/// <summary>
	/// Runs the web statistics dialog in the program folder inside a using block of Portal, first
	/// with a correct login, then a wrong password, then an empty user name.
	/// </summary>
	public class StatistikTests
	{
		[Fact]
		public void StatistikZeigtPortalUndLokaleZahlen_FalscheOderFehlendeAnmeldungWirdGemeldet()
		{
			using (new Portal())
			using (TestUmgebung umg = new TestUmgebung())
			{
				umg.imProgrammordner("StatistikTests.statistik");
			}
		}

		/// <summary>
		/// Returns the texts of the labels for portal articles, portal pictures, local articles and
		/// the message, in that order. One "text:second column" entry per status row follows them.
		/// Setting DialogResult on the modal form closes it.
		/// </summary>
		private static string[] anzeigen(sysMainDaten sys)
		{
			string[] texte = null;
			WebStatistikForm form = new WebStatistikForm();
			form.sysMainObj = sys;
			using (Dialoge dialoge = new Dialoge())
			{
				dialoge.bearbeiten = f =>
				{
					texte = new[] { "lb_portalArtikel", "lb_portalBilder", "lb_lokalArtikel", "lb_meldung" }.Select(n => Dialoge.control<Label>(f, n).Text)
						.Concat(Dialoge.control<ListView>(f, "lv_status").Items.Cast<ListViewItem>().Select(i => i.Text + ":" + i.SubItems[1].Text)).ToArray();
					f.DialogResult = DialogResult.Cancel;
				};
				form.ShowDialog();
			}
			return texte;
		}

		// im Programmordner
		public static void statistik(string[] args)
		{
			TestUmgebung umg = new TestUmgebung(Application.StartupPath + "/");
			webservices.dorvador portal = new webservices.dorvador();
			// Article 0 gets one picture (lfdId 0) and article 1 gets two (0 and 1), which gives
			// the 2 articles and 3 pictures expected as the first two texts.
			for (int i = 0; i < 2; i++)
			{
				int webId = portal.addArtikel("demo", "demo", "", new webservices.artikel { bezeichnung = "Artikel " + i }).webId;
				for (int j = 0; j <= i; j++)
				{
					// The test expects resultCode 0 from each successful addArtikelBild.
					Assert.Equal(0, portal.addArtikelBild("demo", "demo", "", webId, new webservices.artikelBild { lfdId = j, bildDaten = new byte[] { 1 } }).resultCode);
				}
			}
			sysMainDaten sys = new sysMainDaten();
			sys.konfig = umg.konfig;
			sys.kategorieListe = new DatKategorieListe(umg.konfig);
			Assert.True(sys.kategorieListe.webCompare(portal.getArtikelKategorien("demo", "demo", ""), new ProgressBar()));
			Assert.True(sys.kategorieListe.readFromDb(false));
			// Three local articles: A with status 0, and B and C with status 3. The expected
			// status rows, "n. veröffentlicht:1" and "verkauft:2", count them in those two groups.
			Assert.True(umg.neuerArtikel("A", "Vase", 5M, 0, 2).write());
			Assert.True(umg.neuerArtikel("B", "Tisch", 50M, 3, 2).write());
			Assert.True(umg.neuerArtikel("C", "Stuhl", 20M, 3, 5).write());

			sys.konfig.userName = "demo";
			sys.konfig.userKw = "demo";
			Assert.Equal(new[] { "2", "3", "3", "", "n. veröffentlicht:1", "verkauft:2" }, anzeigen(sys));

			sys.konfig.userKw = "falsch";
			// Index 3 is lb_meldung. After a successful login it must be empty, while a wrong
			// password or an empty user name must each put its own message there.
			Assert.Contains("Passwort ist falsch", anzeigen(sys)[3]);

			sys.konfig.userName = "";
			Assert.Contains("fehlen die Zugangsdaten", anzeigen(sys)[3]);
		}
	}
}
