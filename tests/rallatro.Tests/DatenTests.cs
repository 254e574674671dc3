/*
 * Tests the article, picture, history and category data layer against the database of its own
 * TestUmgebung. xUnit builds a new instance for each test, and Dispose removes that environment
 * afterwards. alleIn builds list filters for chosen categories, and gelistet turns the filtered
 * list into stock numbers. Together they check listing, deleting, the status, price and text
 * filters, the stock-number check and the category tree that portal categories produce.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RallaTro.Tests
{
	public class DatenTests : IDisposable
	{
		private TestUmgebung umg = new TestUmgebung();

		public void Dispose()
		{
			umg.Dispose();
		}

		/// <summary>
		/// Starts from setDefaults and adds one checked tree node per id, each carrying a
		/// DatKategorie with that id in Tag, before fillKategorieAuswahl reads the tree. With the
		/// first test's article in category 7, alleIn(7) lists it and alleIn(8) lists nothing.
		/// </summary>
		private DatArtikelVorgaben alleIn(params int[] kategorien)
		{
			DatArtikelVorgaben vorgaben = new DatArtikelVorgaben();
			vorgaben.setDefaults();
			TreeView tree = new TreeView();
			foreach (int id in kategorien)
			{
				DatKategorie kat = new DatKategorie(umg.konfig);
				kat.id = id;
				TreeNode node = new TreeNode("k" + id);
				node.Tag = kat;
				node.Checked = true;
				tree.Nodes.Add(node);
			}
			vorgaben.fillKategorieAuswahl(tree);
			return vorgaben;
		}

		/// <summary>
		/// Reads the article list for these filters without the second option and returns the stock
		/// numbers in list order. A failed read fails the test with the list's internal error text.
		/// </summary>
		private string[] gelistet(DatArtikelVorgaben vorgaben)
		{
			DatArtikelListe liste = new DatArtikelListe(umg.konfig);
			Assert.True(liste.read(vorgaben, false), liste.getInternErrorText());
			return liste.artikelListe.Cast<DatArtikel>().Select(a => a.lagerNr).ToArray();
		}

		[Fact]
		public void ArtikelMitBildernUndHistorieWirdGanzGeschriebenGelesenGelistetUndGeloescht()
		{
			DatArtikel artikel = umg.neuerArtikel("L-1", "Krug aus Ton", 12.50M, 0, 7);
			artikel.versandKosten = 4.90M;
			artikel.userTop = true;
			artikel.beschreibung = "Omas 'bester' Krug";
			Assert.True(artikel.bildListe.addBild(1, umg.bildDatei("a.jpg", Color.Red), false, ""));
			Assert.True(artikel.bildListe.addBild(2, umg.bildDatei("b.jpg", Color.Blue), false, ""));
			artikel.historieListe.addEintrag("neu aufgenommen");
			Assert.True(artikel.write(), artikel.getInternErrorText());
			Assert.True(artikel.id > 0);

			DatArtikel gelesen = new DatArtikel(umg.konfig);
			gelesen.id = artikel.id;
			Assert.True(gelesen.readById(), gelesen.getInternErrorText());
			// The decimals must come back exactly as written: 12.50 and 4.90. The description's
			// apostrophes must also come back unchanged.
			Assert.Equal(12.50M, gelesen.preis);
			Assert.Equal(4.90M, gelesen.versandKosten);
			Assert.Equal("Omas 'bester' Krug", gelesen.beschreibung);
			Assert.True(gelesen.userTop);
			Assert.False(gelesen.adminTop);
			// An article that has just been written is still marked for adding to the portal.
			Assert.True(gelesen.mustWebAdd);
			Assert.Equal(2, gelesen.bildListe.bildListe.Count);
			// The pictures were added with numbers 1 and 2, yet the order string reads "0,1,", one
			// comma-terminated entry per picture.
			Assert.Equal("0,1,", gelesen.bildListe.buildBildReihenfolgeString());
			DatArtikelHistorieEintrag eintrag = (DatArtikelHistorieEintrag)gelesen.historieListe.historieListe[0];
			Assert.Equal("neu aufgenommen", eintrag.aktion);
			// The history time must lie within a minute of now, and the id read back must equal
			// the id on the entry that was written.
			Assert.True((DateTime.Now - eintrag.zeitPunkt).TotalMinutes < 1);
			Assert.Equal(eintrag.id, ((DatArtikelHistorieEintrag)artikel.historieListe.historieListe[0]).id);

			Assert.Equal(new[] { "L-1" }, gelistet(alleIn(7)));
			Assert.Empty(gelistet(alleIn(8)));

			// Loeschen wie im Hauptfenster: ohne Webstamp wird der Artikel mit Bildern und Historie entfernt
			gelesen.setDeleted(true);
			// After write, the article no longer lists in category 7, bildPath holds no files, and
			// a fresh picture list read for the old id is empty.
			gelesen.bildListe.setFlagsForWrite(gelesen);
			gelesen.bildListe.freeImages();
			Assert.True(gelesen.write(), gelesen.getInternErrorText());
			Assert.Empty(gelistet(alleIn(7)));
			Assert.Empty(Directory.GetFiles(umg.konfig.bildPath));
			DatArtikelBildListe bilder = new DatArtikelBildListe(umg.konfig);
			Assert.True(bilder.readAllForArtikel(artikel.id));
			Assert.Empty(bilder.bildListe);
		}

		[Fact]
		public void FilterNachStatusPreisUndText()
		{
			// Three articles in category 1: A with status 0, B with status 3, and C with status 5
			// and a commission entry. With the defaults all three list, in stock-number order.
			Assert.True(umg.neuerArtikel("A", "Vase blau", 5.00M, 0, 1).write());
			Assert.True(umg.neuerArtikel("B", "Teller", 20.00M, 3, 1).write());
			DatArtikel c = umg.neuerArtikel("C", "Krug", 9.99M, 5, 1);
			c.inKommission = "Meier";
			Assert.True(c.write());

			DatArtikelVorgaben vorgaben = alleIn(1);
			Assert.Equal(new[] { "A", "B", "C" }, gelistet(vorgaben));

			// Turning off these two status flags leaves only A, so together they exclude B (status
			// 3) and C (status 5).
			vorgaben.statusVerkauft = false;
			vorgaben.statusDeaktiviert = false;
			Assert.Equal(new[] { "A" }, gelistet(vorgaben));

			vorgaben = alleIn(1);
			// With statusKommission set, only C, the article with inKommission filled, is listed.
			vorgaben.statusKommission = true;
			Assert.Equal(new[] { "C" }, gelistet(vorgaben));

			vorgaben = alleIn(1);
			// The bounds are German-notation text. 9,99 to 19,99 keeps C at 9.99 and drops A at
			// 5.00 and B at 20.00, so the lower bound counts as inside.
			vorgaben.preisVon = "9,99";
			vorgaben.preisBis = "19,99";
			Assert.Equal(new[] { "C" }, gelistet(vorgaben));

			vorgaben = alleIn(1);
			// The text "blau" matches only A, through its name "Vase blau".
			vorgaben.enthaltenerText = "blau";
			Assert.Equal(new[] { "A" }, gelistet(vorgaben));
		}

		[Fact]
		public void LagernummerGiltAlsVorhandenNurBeiEinemAnderenArtikel()
		{
			// The second argument is the id of the article being checked. Its own id keeps it from
			// counting itself, while 0 makes any article with that stock number count.
			DatArtikel artikel = umg.neuerArtikel("X-7", "Stuhl", 1M, 0, 1);
			Assert.True(artikel.write());
			DatArtikel pruefer = new DatArtikel(umg.konfig);
			Assert.True(pruefer.isLagernummerExist("X-7", 0));
			Assert.False(pruefer.isLagernummerExist("X-7", artikel.id));
			Assert.False(pruefer.isLagernummerExist("X-8", 0));
		}

		[Fact]
		public void KategorienKommenAlsEltern_UndKindknotenInDenBaum()
		{
			// so wie sie der Webabgleich vom Portal uebernimmt
			webservices.resultArtikelKategorien web = new webservices.resultArtikelKategorien();
			// Categories 1 and 3 have parent 0 and category 2 has parent 1. webCompare must count
			// all three as added to the empty database.
			web.datenListe = new[] { new[] { 1, 0 }, new[] { 2, 1 }, new[] { 3, 0 } }.Select(k => new webservices.artikelKategorie { katId = k[0], katElternId = k[1], katName = "Kategorie " + k[0] }).ToArray();
			DatKategorieListe abgleich = new DatKategorieListe(umg.konfig);
			Assert.True(abgleich.webCompare(web, new ProgressBar()), abgleich.getInternErrorText());
			Assert.Equal(3, abgleich.anzahlAdd);

			DatKategorieListe liste = new DatKategorieListe(umg.konfig);
			Assert.True(liste.readFromDb(false));
			TreeView tree = new TreeView();
			liste.fillToTreeCtrl(tree);
			// The two parent-0 categories become the top nodes, category 2 hangs below category 1,
			// and category 3 has no children.
			Assert.Equal(2, tree.Nodes.Count);
			Assert.Equal("Kategorie 1", tree.Nodes[0].Text);
			Assert.Equal("Kategorie 2", tree.Nodes[0].Nodes[0].Text);
			Assert.Empty(tree.Nodes[1].Nodes);
		}
	}
}
