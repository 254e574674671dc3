/*
 * Exercises article printing in two ways. One way drives the print dialog through the Dialoge
 * helper and counts preview pages for list and single-article output. The other draws one article
 * directly onto an 850 by 1100 bitmap to measure heights and find where its picture lands. The
 * constructor stores three articles, one with a very long description and two pictures, and puts
 * them in a ListView that takes the place of the main window's list; the tests then select items
 * in it. Every test gets its own TestUmgebung, which Dispose removes again.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RallaTro.Tests
{
	public class DruckTests : IDisposable
	{
		private TestUmgebung umg = new TestUmgebung();
		/// <summary>
		/// Each item carries its DatArtikel in Tag, and the print form is handed this list.
		/// </summary>
		private ListView liste = new ListView();

		public DruckTests()
		{
			// wie im Hauptfenster angezeigt (Markierungen fuehrt Mono nur mit Fensterhandle)
			liste.CreateControl();
			DatArtikel lang = umg.neuerArtikel("B-2", "Schrank mit langer Beschreibung", 480M, 0, 1);
			// The description repeated 120 times is far longer than one page, so this article must
			// continue across a page break.
			lang.beschreibung = string.Concat(Enumerable.Repeat("Eichenschrank mit geschnitzten Türen und Messingbeschlägen, gut erhalten. ", 120));
			Assert.True(lang.bildListe.addBild(1, umg.bildDatei("schrank.jpg", Color.Brown), false, ""));
			Assert.True(lang.bildListe.addBild(2, umg.bildDatei("tuer.jpg", Color.Brown), false, ""));
			foreach (DatArtikel artikel in new[] { umg.neuerArtikel("A-1", "Vase", 12.50M, 0, 1), lang, umg.neuerArtikel("C-3", "Stuhl", 30M, 0, 1) })
			{
				Assert.True(artikel.write(), artikel.getInternErrorText());
				liste.Items.Add(new ListViewItem(artikel.lagerNr) { Tag = artikel });
			}
		}

		public void Dispose()
		{
			umg.Dispose();
		}

		// Listenausgabe wie aus dem Hauptfenster: Auswahl treffen, Vorschau; gibt die Seitenzahl der Vorschau
		private int seiten(bool nurMarkierte, bool einzeln, Dialoge dialoge)
		{
			// Stays 0 when no preview dialog opens, as when nothing is marked; only the preview
			// branch below sets it.
			int anzahl = 0;
			ArtikelDruckForm form = new ArtikelDruckForm();
			form.sysMainObj = new sysMainDaten();
			form.sysMainObj.konfig = umg.konfig;
			form.listView = liste;
			// The same handler answers both dialogs: first the print form, whose preview button
			// opens the PrintPreviewDialog from inside this handler, then that preview. Each is
			// cancelled afterwards so ShowDialog returns.
			dialoge.bearbeiten = f =>
			{
				if (f is ArtikelDruckForm)
				{
					Dialoge.control<RadioButton>(f, nurMarkierte ? "rb_auswahl" : "rb_alle").Checked = true;
					Dialoge.control<RadioButton>(f, einzeln ? "rb_einzel" : "rb_liste").Checked = true;
					Dialoge.control<Button>(f, "bt_vorschau").PerformClick();
					f.DialogResult = DialogResult.Cancel;
				}
				else
				{
					PrintDocument dokument = ((PrintPreviewDialog)f).Document;
					PreviewPrintController vorschau = new PreviewPrintController();
					// Printing through a PreviewPrintController renders the pages into memory, so
					// the page count is read without a printer or a visible preview.
					dokument.PrintController = vorschau;
					dokument.Print();
					anzahl = vorschau.GetPreviewPageInfo().Length;
					f.DialogResult = DialogResult.Cancel;
				}
			};
			form.ShowDialog();
			return anzahl;
		}

		[Fact]
		public void ArtikelFuellenDieSeitenUndEinLangerArtikelGehtUeberDenSeitenumbruch()
		{
			using (Dialoge dialoge = new Dialoge())
			{
				int liste = seiten(false, false, dialoge);
				int einzeln = seiten(false, true, dialoge);
				Assert.InRange(liste, 2, 3);
				// Single mode needs at least one page per article plus at least one more for the
				// long article's overflow, hence four or more.
				Assert.True(einzeln >= 4, einzeln + " Seiten");
				Assert.Empty(dialoge.meldungen);
			}
		}

		// der Druck eines Artikels, wie die Listenausgabe ihn anlegt (hier eine Schrift fuer alles), auf einem Seitenrand
		private static Rectangle rand = new Rectangle(100, 100, 650, 900);

		private static Druck_Artikel druck(DatArtikel artikel, Konfig konfig)
		{
			Druck_Artikel druck = new Druck_Artikel(artikel, konfig);
			// One font for all four slots keeps the measured heights independent of the fonts the
			// configuration would supply.
			druck.boldFont = druck.normalFontEinzel = druck.normalFontListe = druck.smallFont = new Font("Arial", 10F);
			return druck;
		}

		// ein Artikel auf einer Seite, die unter dem Kopf beginnt
		private static Bitmap gedruckt(DatArtikel artikel, Konfig konfig, bool listenDruck, out int hoehe)
		{
			Bitmap seite = new Bitmap(850, 1100);
			using (Graphics g = Graphics.FromImage(seite))
			{
				g.Clear(Color.White);
				Druck_Artikel einer = druck(artikel, konfig);
				// calc lays out the article from y 300 inside rand and returns the height it
				// needs; only single mode is then drawn onto the page.
				hoehe = einer.calc(listenDruck, true, g, rand, 300);
				if (!listenDruck)
				{
					einer.printArtikelForEinzel(g, rand, 300, 20);
				}
			}
			return seite;
		}

		// ein Einzelartikel, dessen Zusatztext nicht mehr auf die Seite passt: die Hoehe, die sein Rest auf der naechsten belegt
		private static int restHoehe(DatArtikel artikel, Konfig konfig)
		{
			using (Bitmap seite = new Bitmap(850, 1100))
			using (Graphics g = Graphics.FromImage(seite))
			{
				Druck_Artikel einer = druck(artikel, konfig);
				// Starting at y 860 in a margin that ends at 1000 leaves too little room, so part
				// of the text is left for printArtikelRestForEinzel, drawn from y 100 on the next
				// page.
				einer.calc(false, true, g, rand, 860);
				einer.printArtikelForEinzel(g, rand, 860, 0);
				return einer.printArtikelRestForEinzel(g, rand, 100, 20);
			}
		}

		[Fact]
		public void ListeZeigtErgaenzendeBedingungen_EinzelseiteSetztDasBildUnterDenTextInDieLinkeHaelfte_RestOhneLuecke()
		{
			DatArtikel artikel = umg.neuerArtikel("D-1", "Truhe", 90M, 0, 1);
			artikel.beschreibung = "Truhe aus Kiefer";
			Assert.True(artikel.bildListe.addBild(1, umg.bildDatei("truhe.jpg", Color.Red, 800, 600), false, ""));
			int ohne, mit;
			gedruckt(artikel, umg.konfig, true, out ohne).Dispose();
			artikel.zahlungZusatz = "Nur Vorkasse";
			gedruckt(artikel, umg.konfig, true, out mit).Dispose();
			// Adding zahlungZusatz must make the list entry taller.
			Assert.True(mit > ohne, mit + " <= " + ohne);

			using (Bitmap seite = gedruckt(artikel, umg.konfig, false, out mit))
			{
				int oben = seite.Height, rechts = 0;
				// Scans every second pixel for the red of the picture (R above 200, G and B below
				// 80), keeping the topmost row and rightmost column where it appears.
				for (int y = 0; y < seite.Height; y += 2)
				{
					for (int x = 0; x < seite.Width; x += 2)
					{
						Color c = seite.GetPixel(x, y);
						if (c.R > 200 && c.G < 80 && c.B < 80)
						{
							oben = Math.Min(oben, y);
							rechts = Math.Max(rechts, x);
						}
					}
				}
				// A top row of 300 or more puts the picture no higher than where the text starts;
				// a right edge of at most 425 (100 plus half of 650) keeps it in the left half of
				// the margin.
				Assert.InRange(oben, 300, 1000);
				Assert.InRange(rechts, 101, 100 + 650 / 2);
			}

			// eine Zeile Zusatztext mehr macht den Rest eine Zeile hoeher, nicht zwei
			artikel.bildListe.bildListe.Clear();
			artikel.userFeld1Inhalt = "Kiefer";
			int eineZeile = restHoehe(artikel, umg.konfig);
			// Eight repetitions of the 18-character phrase give 144 characters, against the 6 of
			// "Kiefer".
			artikel.userFeld1Inhalt = string.Concat(Enumerable.Repeat("Kiefer, gewachst, ", 8));
			Assert.InRange(restHoehe(artikel, umg.konfig) - eineZeile, 1, 20);
		}

		[Fact]
		public void NurMarkierteWerdenGedruckt_OhneMarkierungWirdNichtsGedruckt()
		{
			using (Dialoge dialoge = new Dialoge())
			{
				// With no selection, marked-only printing shows one message and never opens the
				// preview, so the count stays 0.
				Assert.Equal(0, seiten(true, true, dialoge));
				Assert.Single(dialoge.meldungen, "Es sind keine Artikel zum Drucken markiert.");
				liste.Items[0].Selected = true;
				liste.Items[2].Selected = true;
				// Items 0 and 2 are A-1 and C-3, the two short articles: two pages in single mode,
				// one in list mode.
				Assert.Equal(2, seiten(true, true, dialoge));
				Assert.Equal(1, seiten(true, false, dialoge));
			}
		}
	}
}
