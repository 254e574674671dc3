/*
 * Runs the main window's features end to end. Each [Fact] calls imProgrammordner, which starts the
 * named static method below in a separate mono process whose program folder is a fresh
 * TestUmgebung folder. An assertion failing there becomes a nonzero exit code and then an
 * exception in the test host. Inside that process, daten reopens the same folder, fills it with
 * categories and articles and keeps it in the static field umg. starten opens mainForm, menue
 * clicks menu items, and a Dialoge instance answers every modal dialog while its bearbeiten
 * handler fills in the forms. Results are checked both through the rows the list shows (liste) and
 * through the database (gelesen).
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RallaTro.Tests
{
	/// <summary>
	/// Die Aufgaben des Hauptfensters, im Programmordner gestartet wie rallatro.exe, ueber Menues und Knoepfe
	/// </summary>
	public class HauptfensterTests
	{
		/// <summary>
		/// The outer TestUmgebung creates the folder with an empty database and deletes it after
		/// the child process has finished.
		/// </summary>
		private static void imProgrammordner(string methode)
		{
			using (TestUmgebung umg = new TestUmgebung())
			{
				umg.imProgrammordner("HauptfensterTests." + methode);
			}
		}

		[Fact]
		public void StartOhneKategorienBietetDenWebabgleichAn()
		{
			imProgrammordner("startOhneKategorien");
		}

		[Fact]
		public void NeuaufnahmeMitBildUndVorlage_VergebeneLagernummerUndPreisNullWerdenAbgelehnt()
		{
			imProgrammordner("neuaufnahme");
		}

		[Fact]
		public void BearbeitenDuplizierenUndLoeschen()
		{
			imProgrammordner("bearbeitenDuplizierenLoeschen");
		}

		[Fact]
		public void ListeNachKategorieStatusPreisUndTextFiltern_FalscherPreisWirdGemeldet_Sortieren()
		{
			imProgrammordner("listeFiltern");
		}

		[Fact]
		public void DeaktivierenUndReaktivierenUeberDasKontextmenue()
		{
			imProgrammordner("deaktivieren");
		}

		[Fact]
		public void PreisaenderungUmProzentMitRundung()
		{
			imProgrammordner("preisaenderung");
		}

		[Fact]
		public void DatensicherungUndBeendenSchreibenIhreDateien()
		{
			imProgrammordner("sicherungUndBeenden");
		}

		// -------------------- im Programmordner --------------------

		private static TestUmgebung umg;

		// legt die Kategorien an (wie ein Webabgleich) und die Artikel (lagerNr, status, preis, kategorie)
		internal static void daten(bool kategorien, params object[][] artikel)
		{
			// The folder already holds db.mdb and config.xml from the test host's TestUmgebung, so
			// this instance only reuses it and its Dispose would not delete it.
			umg = new TestUmgebung(Application.StartupPath + "/");
			if (kategorien)
			{
				webservices.resultArtikelKategorien web = new webservices.resultArtikelKategorien();
				// Three categories: 1 and 3 at the top level (parent 0) and 2 below 1. So the
				// tree's first node holds category 2 as its child, and the second node is category
				// 3.
				web.datenListe = new[] { new[] { 1, 0 }, new[] { 2, 1 }, new[] { 3, 0 } }.Select(k => new webservices.artikelKategorie { katId = k[0], katElternId = k[1], katName = "Kategorie " + k[0] }).ToArray();
				Assert.True(new DatKategorieListe(umg.konfig).webCompare(web, new ProgressBar()));
			}
			foreach (object[] a in artikel)
			{
				// Each entry is { lagerNr, status, preis, kategorieId }, so indexes 1 and 2 are
				// swapped against the order of neuerArtikel's parameters.
				DatArtikel neu = umg.neuerArtikel((string)a[0], "Artikel " + a[0], (decimal)a[2], (int)a[1], (int)a[3]);
				neu.beschreibung = "Beschreibung " + a[0];
				neu.zustand = "gut";
				// Articles with a status other than 0 are stored as already on the web. webId is
				// 100 plus the code of the first lagerNr character ("B" gives 166), and mustWebAdd
				// is cleared.
				if ((int)a[1] != 0)
				{
					neu.webId = 100 + neu.lagerNr[0];
					neu.webStamp = "stamp";
					neu.mustWebAdd = false;
				}
				Assert.True(neu.write(), neu.getInternErrorText());
			}
		}

		internal static mainForm starten(Dialoge dialoge)
		{
			mainForm form = new mainForm();
			form.Show();
			// Dialogs the window opens while loading are answered by the Dialoge timer while Show
			// and DoEvents pump messages.
			Application.DoEvents();
			return form;
		}

		internal static void menue(Form form, params string[] pfad)
		{
			Menu menu = form.Menu;
			foreach (string text in pfad)
			{
				// Each step matches the item text with the & mnemonic markers removed. Single
				// throws if no item or more than one matches, and the final cast needs at least
				// one step.
				menu = menu.MenuItems.Cast<MenuItem>().Single(m => m.Text.Replace("&", "") == text);
			}
			((MenuItem)menu).PerformClick();
		}

		private static string[] liste(mainForm form)
		{
			// A row becomes its subitem texts joined with "|", for example "A-2|Vase|1|12,50|n.
			// veröffentlicht".
			return Dialoge.control<ListView>(form, "artikelListView").Items.Cast<ListViewItem>()
				.Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
		}

		// der Artikel mit dieser Lagernummer, ganz aus der Datenbank gelesen (oder null)
		private static DatArtikel gelesen(string lagerNr)
		{
			// Tries ids 1 to 20 with a fresh DatArtikel each, so the values come from the database
			// rather than the window; an article with a higher id is reported as null.
			foreach (int id in Enumerable.Range(1, 20))
			{
				DatArtikel artikel = new DatArtikel(umg.konfig);
				artikel.id = id;
				if (artikel.readById() && artikel.lagerNr == lagerNr)
				{
					return artikel;
				}
			}
			return null;
		}

		public static void startOhneKategorien(string[] args)
		{
			daten(false);
			using (Dialoge dialoge = new Dialoge())
			{
				string geoeffnet = null;
				// Without categories the window reports incomplete master data at start and opens
				// AbgleichForm, which this handler records and cancels.
				dialoge.bearbeiten = f => { geoeffnet = f.GetType().Name; f.DialogResult = DialogResult.Cancel; };
				mainForm form = starten(dialoge);
				Assert.Contains(dialoge.meldungen, m => m.StartsWith("Die Stammdaten sind unvollständig."));
				Assert.Equal("AbgleichForm", geoeffnet);
				Assert.Empty(Dialoge.control<TreeView>(form, "kategorieTreeView").Nodes);
			}
		}

		public static void neuaufnahme(string[] args)
		{
			daten(true, new object[] { "A-1", 0, 5M, 2 });
			// The input template is written to the config file in the program folder before the
			// window starts.
			DatEingabeVorlageListe vorlagen = new DatEingabeVorlageListe(umg.konfig);
			vorlagen.vorlagen.Add(new DatEingabeVorlage { name = "Zustand", inhalt = "Leichte Gebrauchsspuren" });
			vorlagen.mustSave = true;
			vorlagen.writeToConfigFile(Application.StartupPath + "\\");
			string bild = umg.bildDatei("vase.jpg", Color.Blue);

			using (Dialoge dialoge = new Dialoge())
			{
				mainForm form = starten(dialoge);
				dialoge.bearbeiten = f =>
				{
					// The picture dialog opened by bt_bildHinzu arrives at this same handler,
					// nested inside the entry form's handler.
					if (f is ArtikelBildForm)
					{
						Dialoge.control<TextBox>(f, "tb_datei").Text = bild;
						Dialoge.control<Button>(f, "bt_ok").PerformClick();
						return;
					}
					TreeView kategorien = Dialoge.control<TreeView>(f, "kategorieTreeView");
					// Nodes[0].Nodes[0] is category 2, the child of category 1, which the
					// read-back kategorieId checks.
					kategorien.SelectedNode = kategorien.Nodes[0].Nodes[0];
					Dialoge.control<TextBox>(f, "tb_lagernummer").Text = "A-1";
					Dialoge.control<TextBox>(f, "tb_bezeichnung").Text = "Vase";
					Dialoge.control<TextBox>(f, "tb_beschreibung").Text = "Blaue Vase";
					TextBox zustand = Dialoge.control<TextBox>(f, "tb_zustand");
					Dialoge.control<TabControl>(f, "tabControl1").SelectedIndex = 1;
					zustand.Focus();
					// With tb_zustand focused, the form's first menu item is clicked; the
					// read-back zustand below expects the template text to land there.
					f.Menu.MenuItems[0].MenuItems[0].PerformClick();
					// Three saves follow in order. A-1 is refused because the stored article has
					// it, A-2 is refused for price 0, and the third with 12,50 and a picture
					// succeeds; the three messages are asserted in this order.
					Dialoge.control<Button>(f, "bt_speichern").PerformClick();
					Dialoge.control<TextBox>(f, "tb_lagernummer").Text = "A-2";
					Dialoge.control<Button>(f, "bt_speichern").PerformClick();
					Dialoge.control<TextBox>(f, "tb_preis").Text = "12,50";
					Dialoge.control<TabControl>(f, "tabControl1").SelectedIndex = 3;
					Dialoge.control<Button>(f, "bt_bildHinzu").PerformClick();
					Dialoge.control<Button>(f, "bt_speichern").PerformClick();
				};
				menue(form, "Artikel", "Neuaufnahme");

				Assert.Equal(new[] { "Fehlerhafter Wert:\r\nDie eingegebene Lagernummer ist bereits vergeben",
					"Fehlerhafter Wert:\r\nBitte geben Sie einen Preis > 0 ein.",
					"Der neue Artikel wurde erfolgreich gespeichert und wird in die Liste eingetragen,\r\nauch wenn er evtl. nicht den eingestellten Vorgaben entspricht." }, dialoge.meldungen);
				Assert.Contains("A-2|Vase|1|12,50|n. veröffentlicht", liste(form));
			}
			DatArtikel neu = gelesen("A-2");
			Assert.Equal(12.50M, neu.preis);
			Assert.Equal(2, neu.kategorieId);
			Assert.Equal("Leichte Gebrauchsspuren", neu.zustand);
			// No VAT was entered, so 19 arrives without any input.
			Assert.Equal(19, neu.mwst);
			Assert.True(neu.mustWebAdd);
			Assert.Single(neu.bildListe.bildListe);
			// die abgelehnten Versuche hinterlassen keine Historie
			Assert.Equal(new[] { "Artikel angelegt" }, neu.historieListe.historieListe.Cast<DatArtikelHistorieEintrag>().Select(e => e.aktion));
		}

		public static void bearbeitenDuplizierenLoeschen(string[] args)
		{
			daten(true, new object[] { "A-1", 0, 5M, 2 });
			using (Dialoge dialoge = new Dialoge())
			{
				mainForm form = starten(dialoge);
				ListView artikelListe = Dialoge.control<ListView>(form, "artikelListView");
				artikelListe.Items[0].Selected = true;
				dialoge.bearbeiten = f =>
				{
					Dialoge.control<Button>(f, "bt_change").PerformClick();
					Dialoge.control<TextBox>(f, "tb_bezeichnung").Text = "Vase, blau";
					Dialoge.control<Button>(f, "bt_speichern").PerformClick();
				};
				menue(form, "Artikel", "Bearbeiten");
				Assert.Equal(new[] { "A-1|Vase, blau|0|5,00|n. veröffentlicht" }, liste(form));
				Assert.Equal("Vase, blau", gelesen("A-1").bezeichnung);

				dialoge.bearbeiten = f =>
				{
					Dialoge.control<TextBox>(f, "tb_lagernummer").Text = "A-9";
					Dialoge.control<Button>(f, "bt_speichern").PerformClick();
				};
				// The duplicate keeps the name, price and description of A-1 and gets only the new
				// lagerNr A-9.
				menue(form, "Artikel", "Duplizieren");
				Assert.Equal(new[] { "A-1|Vase, blau|0|5,00|n. veröffentlicht", "A-9|Vase, blau|1|5,00|n. veröffentlicht" }, liste(form));
				Assert.Equal("Beschreibung A-1", gelesen("A-9").beschreibung);

				// The delete confirmation is a message box, answered with Yes through antwort.
				dialoge.antwort = DialogResult.Yes;
				// The selection is cleared first so that only row 0, A-1, is deleted.
				artikelListe.SelectedItems.Clear();
				artikelListe.Items[0].Selected = true;
				menue(form, "Artikel", "Löschen");
				Assert.Equal(new[] { "A-9|Vase, blau|1|5,00|n. veröffentlicht" }, liste(form));
				Assert.Null(gelesen("A-1"));
			}
		}

		public static void listeFiltern(string[] args)
		{
			// A (status 0, category 2, 5), B (status 3, category 2, 50) and C (status 1, category
			// 3, 20); the label reads shown/total.
			daten(true, new object[] { "A", 0, 5M, 2 }, new object[] { "B", 3, 50M, 2 }, new object[] { "C", 1, 20M, 3 });
			using (Dialoge dialoge = new Dialoge())
			{
				mainForm form = starten(dialoge);
				Button aktualisieren = Dialoge.control<Button>(form, "bt_anzeigeAktualisieren");
				Label anzahl = Dialoge.control<Label>(form, "label_anzahlArtikel");
				Assert.Equal(3, liste(form).Length);
				Assert.Equal("3/3", anzahl.Text);

				// All categories are unchecked, then only the second top-level node, category 3,
				// is checked, leaving C.
				Dialoge.control<Button>(form, "bt_keineKategorie").PerformClick();
				Dialoge.control<TreeView>(form, "kategorieTreeView").Nodes[1].Checked = true;
				aktualisieren.PerformClick();
				Assert.Equal(new[] { "C|Artikel C|0|20,00|veröffentlicht" }, liste(form));
				Assert.Equal("1/3", anzahl.Text);

				Dialoge.control<Button>(form, "bt_alleKategorien").PerformClick();
				// Unchecking cb_verkauft hides B, the only article with status 3.
				Dialoge.control<CheckBox>(form, "cb_verkauft").Checked = false;
				aktualisieren.PerformClick();
				Assert.Equal(new[] { "A", "C" }, liste(form).Select(z => z.Split('|')[0]));

				TextBox preisVon = Dialoge.control<TextBox>(form, "tb_preisVon");
				// A price that is not a number is reported once. From 10 on only C (20) remains,
				// since A costs 5 and B is still hidden.
				preisVon.Text = "zehn";
				aktualisieren.PerformClick();
				Assert.Equal(new[] { "Fehlerhafter Wert." }, dialoge.meldungen);
				preisVon.Text = "10";
				aktualisieren.PerformClick();
				Assert.Equal(new[] { "C" }, liste(form).Select(z => z.Split('|')[0]));

				preisVon.Text = "";
				Dialoge.control<CheckBox>(form, "cb_verkauft").Checked = true;
				Dialoge.control<TextBox>(form, "tb_suchText").Text = "Artikel B";
				aktualisieren.PerformClick();
				Assert.Equal(new[] { "B" }, liste(form).Select(z => z.Split('|')[0]));

				// Sortieren nach Preis, absteigend beim zweiten Klick
				Dialoge.control<TextBox>(form, "tb_suchText").Text = "";
				aktualisieren.PerformClick();
				ListView artikelListe = Dialoge.control<ListView>(form, "artikelListView");
				// OnColumnClick is protected, so it is called by reflection to act as a click on
				// column 3, the price. Ascending gives 5, 20, 50 (A, C, B); the second click
				// reverses this.
				MethodInfo spaltenKlick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
				spaltenKlick.Invoke(artikelListe, new object[] { new ColumnClickEventArgs(3) });
				Assert.Equal(new[] { "A", "C", "B" }, liste(form).Select(z => z.Split('|')[0]));
				spaltenKlick.Invoke(artikelListe, new object[] { new ColumnClickEventArgs(3) });
				Assert.Equal(new[] { "B", "C", "A" }, liste(form).Select(z => z.Split('|')[0]));
			}
		}

		public static void deaktivieren(string[] args)
		{
			daten(true, new object[] { "A", 1, 5M, 2 }, new object[] { "B", 1, 50M, 2 }, new object[] { "C", 5, 20M, 2 });
			using (Dialoge dialoge = new Dialoge())
			{
				mainForm form = starten(dialoge);
				ListView artikelListe = Dialoge.control<ListView>(form, "artikelListView");
				// OnPopup is invoked by reflection so the context menu sets its last item's text
				// for the current selection, as opening the menu would.
				MethodInfo popup = typeof(Menu).Assembly.GetType("System.Windows.Forms.ContextMenu").GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance);
				MenuItem statusAendern = artikelListe.ContextMenu.MenuItems.Cast<MenuItem>().Last();

				artikelListe.Items[0].Selected = true;
				popup.Invoke(artikelListe.ContextMenu, new object[] { EventArgs.Empty });
				Assert.Equal("Artikel Status - Deaktiviert", statusAendern.Text);
				statusAendern.PerformClick();
				Assert.Equal(5, gelesen("A").status);
				Assert.True(gelesen("A").mustWebChange);
				Assert.Equal("A|Artikel A|0|5,00|deaktiviert", liste(form)[0]);

				// Row 0 stays selected, so the selection is A, just set to 5, plus C with status
				// 5. Both are deactivated, so the menu offers reactivation and the message counts
				// 2 of 2.
				artikelListe.Items[2].Selected = true;
				popup.Invoke(artikelListe.ContextMenu, new object[] { EventArgs.Empty });
				Assert.Equal("Artikel Status - Deaktivierung aufheben", statusAendern.Text);
				statusAendern.PerformClick();
				Assert.Equal(new[] { "Es wurden 2 von 2 selektierten Artikel reaktiviert" }, dialoge.meldungen);
				Assert.Equal(new[] { 1, 1, 1 }, new[] { "A", "B", "C" }.Select(l => gelesen(l).status));
			}
		}

		public static void preisaenderung(string[] args)
		{
			daten(true, new object[] { "A", 0, 10M, 2 }, new object[] { "B", 1, 19.99M, 2 });
			DatArtikel b = gelesen("B");
			b.mwst = 19;
			b.gekauftPreis = 80M;
			// setModify(true) marks B as changed so that write stores mwst and gekauftPreis before
			// the window starts.
			b.setModify(true);
			Assert.True(b.write());
			using (Dialoge dialoge = new Dialoge())
			{
				mainForm form = starten(dialoge);
				ListView artikelListe = Dialoge.control<ListView>(form, "artikelListView");
				artikelListe.Items[0].Selected = true;
				artikelListe.Items[1].Selected = true;
				dialoge.bearbeiten = f =>
				{
					TextBox wert = Dialoge.control<TextBox>(f, "tb_preisChangeWert");
					Button berechnen = Dialoge.control<Button>(f, "bt_berechnen");
					Button ok = Dialoge.control<Button>(f, "bt_ok");
					// speichern laesst sich nur, was zuletzt berechnet und angezeigt wurde
					wert.Text = "zehn";
					berechnen.PerformClick();
					Assert.False(ok.Enabled);
					wert.Text = "50";
					berechnen.PerformClick();
					wert.Text = "10";
					Assert.False(ok.Enabled);
					berechnen.PerformClick();
					Dialoge.control<RadioButton>(f, "rb_artikel_alle").Checked = true;
					Assert.False(ok.Enabled);
					berechnen.PerformClick();
					ok.PerformClick();
				};
				menue(form, "Artikel", "Preisänderung");
				Assert.Equal(new[] { "Preisänderung 10 %" }, gelesen("A").historieListe.historieListe.Cast<DatArtikelHistorieEintrag>().Select(e => e.aktion));
				// 10 % on 10 gives 11.00; for B, 19.99 plus 10 % is 21.989, stored as 22.00.
				Assert.Equal(11.00M, gelesen("A").preis);
				Assert.Equal(22.00M, gelesen("B").preis);
				Assert.True(gelesen("B").mustWebChange);
				// was die Liste nicht zeigt, bleibt
				Assert.Equal(19, gelesen("B").mwst);
				Assert.Equal(80M, gelesen("B").gekauftPreis);
				Assert.Equal(new[] { "A|Artikel A|0|11,00|n. veröffentlicht", "B|Artikel B|0|22,00|veröffentlicht" }, liste(form));
			}
		}

		public static void sicherungUndBeenden(string[] args)
		{
			daten(true, new object[] { "A", 0, 10M, 2 });
			// The target folder must exist before the backup runs.
			string ziel = Application.StartupPath + "/sicherung";
			Directory.CreateDirectory(ziel);
			using (Dialoge dialoge = new Dialoge())
			{
				mainForm form = starten(dialoge);
				string[] gesichert = null;
				dialoge.bearbeiten = f =>
				{
					// The target is written straight into lb_backupPath, so no folder dialog is
					// opened.
					Dialoge.control<Label>(f, "lb_backupPath").Text = ziel;
					Dialoge.control<Button>(f, "bt_start").PerformClick();
					gesichert = Dialoge.control<ListBox>(f, "backupFileListBox").Items.Cast<string>().Select(Path.GetFileName).ToArray();
					Dialoge.control<Button>(f, "bt_close").PerformClick();
				};
				menue(form, "Programm", "Datensicherung");
				// The first two listed files are db.mdb and config.xml. Everything up to the last
				// backslash is cut off because Path.GetFileName on Unix splits only at "/".
				Assert.Equal(new[] { "db.mdb", "config.xml" }, gesichert.Take(2).Select(n => n.Substring(n.LastIndexOf('\\') + 1)));
				Assert.Single(Directory.GetFiles(ziel, "otc_backup_*.zip"));

				// Beenden writes the status file that is read below after the window has closed.
				menue(form, "Programm", "Beenden");
			}
			sysMainDaten status = new sysMainDaten();
			status.readStatusFromFile();
			// Backup time and change time must come from this run, hence within the last minute.
			Assert.True(status.lastBackup > DateTime.Now.AddMinutes(-1));
			Assert.True(status.lastChange > DateTime.Now.AddMinutes(-1));
			Assert.Equal(ziel, status.lastBackupPath);
		}
	}
}
