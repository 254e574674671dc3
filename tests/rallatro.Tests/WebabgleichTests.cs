/*
 * Tests how articles are synchronised with the web portal. Each Fact starts a Portal and a
 * TestUmgebung and runs one static scenario in the program folder by name. The scenarios build a
 * local article with an image, derive system data from the database, and drive AbgleichForm
 * through abgleichen, which fills in the login, starts, runs every listed task and returns the
 * task texts. Results are checked against the local database, a second client's database or the
 * portal's own web service. One Fact tests price conversion and image scaling directly, without a
 * portal.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RallaTro.Tests
{
	public class WebabgleichTests
	{
		[Fact]
		public void NeuerArtikelMitBildKommtInsPortalUndEinZweiterClientHoltIhnMitKategorienAb()
		{
			using (new Portal())
			using (TestUmgebung umg = new TestUmgebung())
			{
				umg.imProgrammordner("WebabgleichTests.neuerArtikelKommtInsPortal");
			}
		}

		[Fact]
		public void AenderungUndLoeschungErreichenDasPortal()
		{
			using (new Portal())
			using (TestUmgebung umg = new TestUmgebung())
			{
				umg.imProgrammordner("WebabgleichTests.aenderungUndLoeschung");
			}
		}

		[Fact]
		public void FalschesPasswortEndetMitDemFehlerDesPortalsUndAendertNichts()
		{
			using (new Portal())
			using (TestUmgebung umg = new TestUmgebung())
			{
				umg.imProgrammordner("WebabgleichTests.falschesPasswort");
			}
		}

		[Fact]
		public void PreiseGehenDeutschZumPortal_BilderWerdenAufHoechstens640x480Verkleinert()
		{
			using (TestUmgebung umg = new TestUmgebung())
			{
				DatArtikel artikel = umg.neuerArtikel("W-2", "Tisch", 12.50M, 0, 2);
				artikel.versandKosten = 4.90M;
				webservices.artikel webArtikel = new webservices.artikel();
				DatArtikel geholt = new DatArtikel(umg.konfig);
				// The article is written to the web object under en-US and read back under de-DE,
				// so the 12.50 round trip only holds if the web format does not follow the
				// thread's current culture.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				artikel.fillToWebArtikel(ref webArtikel);
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				geholt.fillFromWebArtikel(webArtikel);
				Assert.Equal(12.50M, geholt.preis);
				Assert.Equal(4.90M, geholt.versandKosten);

				Image bild = new Bitmap(1000, 900);
				Image verkleinert = new webAbgleichTodo(umg.konfig).resizeWebImageToMaxSize(ref bild);
				// The scale is the smaller of 640/1000 = 0.64 and 480/900 ≈ 0.533, which gives
				// 1000 × 0.533 ≈ 533 by 900 × 0.533 = 480 and keeps the aspect ratio.
				Assert.Equal(new Size(533, 480), verkleinert.Size);
			}
		}

		private static sysMainDaten systemDaten(TestUmgebung umgebung)
		{
			sysMainDaten sys = new sysMainDaten();
			sys.konfig = umgebung.konfig;
			sys.kategorieListe = new DatKategorieListe(umgebung.konfig);
			Assert.True(sys.kategorieListe.readFromDb(false));
			// Master data counts as complete only when at least one category was read.
			sys.isStammdatenKomplett = sys.kategorieListe.katListe.Count > 0;
			return sys;
		}

		// wie das Hauptfenster den Dialog aufruft; der Benutzer meldet sich an, startet und fuehrt die Aufgaben aus
		private static Dialoge abgleichen(sysMainDaten sys, string passwort, out DialogResult ergebnis, out string[] aufgaben)
		{
			// The callback below captures this list; it stays empty when the task list form never
			// opens, as after a failed login.
			string[] liste = new string[0];
			AbgleichForm form = new AbgleichForm();
			form.sysMainObj = sys;
			form.artikelListe = new DatArtikelListe(sys.konfig);
			using (Dialoge dialoge = new Dialoge())
			{
				// This is called for each form the Dialoge helper sees: first the login form, then
				// the task list that the login form opens.
				dialoge.bearbeiten = f =>
				{
					if (f is AbgleichForm)
					{
						Dialoge.control<TextBox>(f, "tb_userName").Text = "demo";
						Dialoge.control<TextBox>(f, "tb_userPwd").Text = passwort;
						Dialoge.control<Button>(f, "bt_start").PerformClick();
						// A failed login leaves the form open with no result, and setting Cancel
						// closes it so that ShowDialog returns.
						if (f.DialogResult == DialogResult.None)
						{
							f.DialogResult = DialogResult.Cancel;
						}
					}
					else if (f is WebAbgleichToDoForm)
					{
						ListView view = Dialoge.control<ListView>(f, "toDoListView");
						// Column 1 holds each task's description, read before the sync changes the
						// rows.
						liste = view.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
						Dialoge.control<Button>(f, "bt_abgleich").PerformClick();
						// After the run, column 2 of every row must read OK.
						Assert.All(view.Items.Cast<ListViewItem>(), i => Assert.Equal("OK", i.SubItems[2].Text));
						Dialoge.control<Button>(f, "bt_close").PerformClick();
					}
				};
				ergebnis = form.ShowDialog();
				aufgaben = liste;
				// The returned object holds the messages shown during the run, which
				// falschesPasswort checks.
				return dialoge;
			}
		}

		private static DatArtikel lokalerArtikelMitBild(TestUmgebung umg)
		{
			// The apostrophe in the name is checked again after the second client fetches the
			// article.
			DatArtikel artikel = umg.neuerArtikel("W-1", "Krug 'alt'", 12.50M, 0, 2);
			// The image is green, so the fetched copy can be recognised by a pixel colour.
			Assert.True(artikel.bildListe.addBild(1, umg.bildDatei("krug.jpg", Color.Green), false, ""));
			Assert.True(artikel.write(), artikel.getInternErrorText());
			return artikel;
		}

		private static DatArtikel gelesen(int id, Konfig konfig)
		{
			DatArtikel artikel = new DatArtikel(konfig);
			artikel.id = id;
			Assert.True(artikel.readById(), artikel.getInternErrorText());
			return artikel;
		}

		// im Programmordner
		public static void neuerArtikelKommtInsPortal(string[] args)
		{
			// The environment is rooted at the program folder, where this method runs.
			TestUmgebung umg = new TestUmgebung(Application.StartupPath + "/");
			DatArtikel artikel = lokalerArtikelMitBild(umg);
			sysMainDaten sys = systemDaten(umg);
			DialogResult ergebnis;
			string[] aufgaben;

			abgleichen(sys, "demo", out ergebnis, out aufgaben);

			Assert.Equal(DialogResult.OK, ergebnis);
			// Two new-item tasks are listed for the one article with its one image.
			Assert.Equal(new[] { "neu - zum Portal übertragen", "neu - zum Portal übertragen" }, aufgaben);
			DatArtikel lokal = gelesen(artikel.id, umg.konfig);
			Assert.True(lokal.webId > 0);
			Assert.NotEqual("", lokal.webStamp);
			Assert.Equal(1, lokal.status);
			Assert.False(lokal.mustWebAdd);
			Assert.NotEqual("", ((DatArtikelBild)lokal.bildListe.bildListe[0]).webStamp);
			Assert.Equal("demo", sys.konfig.userName);
			// The sync stores the user name and a fresh timestamp in the shared system data.
			Assert.True(sys.lastWebabgleich > DateTime.Now.AddMinutes(-1));

			// ein zweiter Client mit leerer Datenbank
			using (TestUmgebung zweite = new TestUmgebung())
			{
				sysMainDaten sys2 = systemDaten(zweite);
				abgleichen(sys2, "demo", out ergebnis, out aufgaben);
				Assert.Equal(new[] { "vom Portal abholen", "vom Portal abholen" }, aufgaben);
				Assert.True(sys2.kategorieListe.readFromDb(false));
				Assert.Equal(2, sys2.kategorieListe.katListe.Count);
				DatArtikelListe liste = new DatArtikelListe(zweite.konfig);
				Assert.True(liste.read(null, true));
				DatArtikel geholt = gelesen(((DatArtikel)liste.artikelListe.Cast<DatArtikel>().Single()).id, zweite.konfig);
				Assert.Equal("Krug 'alt'", geholt.bezeichnung);
				Assert.Equal(12.50M, geholt.preis);
				Assert.Equal(lokal.webId, geholt.webId);
				Assert.Single(geholt.bildListe.bildListe);
				Color farbe = ((Bitmap)((DatArtikelBild)geholt.bildListe.bildListe[0]).image).GetPixel(20, 15);
				// Loose colour bounds allow for changes the image may go through on its way, but
				// pixel (20, 15) must still be clearly green.
				Assert.True(farbe.G > 100 && farbe.R < 50 && farbe.B < 50, farbe.ToString());
			}
		}

		// im Programmordner
		public static void aenderungUndLoeschung(string[] args)
		{
			TestUmgebung umg = new TestUmgebung(Application.StartupPath + "/");
			DatArtikel artikel = lokalerArtikelMitBild(umg);
			sysMainDaten sys = systemDaten(umg);
			DialogResult ergebnis;
			string[] aufgaben;
			// The first sync puts the article into the portal, so the later steps change and
			// delete an existing web article.
			abgleichen(sys, "demo", out ergebnis, out aufgaben);
			webservices.dorvador portalDienst = new webservices.dorvador();

			// geaendert wie im Artikeldialog
			DatArtikel lokal = gelesen(artikel.id, umg.konfig);
			lokal.bezeichnung = "Krug, neu glasiert";
			lokal.mustWebChange = true;
			lokal.setModify(true);
			Assert.True(lokal.write());
			abgleichen(sys, "demo", out ergebnis, out aufgaben);
			Assert.Equal(new[] { "geändert - zum Portal übertragen" }, aufgaben);
			// The portal is queried directly with the demo credentials, which proves the new name
			// arrived there and not only in the local task list.
			Assert.Equal("Krug, neu glasiert", portalDienst.getArtikel("demo", "demo", "", lokal.webId).artikelDaten.bezeichnung);

			// geloescht wie im Hauptfenster
			lokal = gelesen(artikel.id, umg.konfig);
			lokal.setModify(true);
			lokal.mustWebDelete = true;
			// The image flags are set from the article and the images are freed before write, in
			// the same order as the delete path.
			lokal.bildListe.setFlagsForWrite(lokal);
			lokal.bildListe.freeImages();
			Assert.True(lokal.write());
			abgleichen(sys, "demo", out ergebnis, out aufgaben);
			// die lokal schon entfernten Bilder holt der Abgleich zuvor zurueck
			Assert.Equal("im Portal löschen", aufgaben.Last());
			// After deletion the portal reports no article status for the demo account, and the
			// local list below must be empty too.
			Assert.Empty(portalDienst.getArtikelStatus("demo", "demo", "").datenListe);
			DatArtikelListe liste = new DatArtikelListe(umg.konfig);
			Assert.True(liste.read(null, true));
			Assert.Empty(liste.artikelListe);
		}

		// im Programmordner
		public static void falschesPasswort(string[] args)
		{
			TestUmgebung umg = new TestUmgebung(Application.StartupPath + "/");
			DatArtikel artikel = lokalerArtikelMitBild(umg);
			sysMainDaten sys = systemDaten(umg);
			DialogResult ergebnis;
			string[] aufgaben;

			Dialoge dialoge = abgleichen(sys, "falsch", out ergebnis, out aufgaben);

			// Cancel comes from the callback in abgleichen, which sets it because the login left
			// the form open.
			Assert.Equal(DialogResult.Cancel, ergebnis);
			Assert.Contains(dialoge.meldungen, m => m.Contains("Benutzername oder Passwort ist falsch"));
			Assert.Empty(aufgaben);
			DatArtikel lokal = gelesen(artikel.id, umg.konfig);
			// Nothing was transferred: there is no web id, the add flag is still set, no
			// categories were fetched and no sync time was stored.
			Assert.Equal(0, lokal.webId);
			Assert.True(lokal.mustWebAdd);
			Assert.Empty(systemDaten(umg).kategorieListe.katListe);
			Assert.Equal(DateTime.MinValue, sys.lastWebabgleich);
		}
	}
}
