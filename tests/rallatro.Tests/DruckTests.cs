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
		private ListView liste = new ListView();

		public DruckTests()
		{
			// wie im Hauptfenster angezeigt (Markierungen fuehrt Mono nur mit Fensterhandle)
			liste.CreateControl();
			DatArtikel lang = umg.neuerArtikel("B-2", "Schrank mit langer Beschreibung", 480M, 0, 1);
			lang.beschreibung = string.Concat(Enumerable.Repeat("Eichenschrank mit geschnitzten Türen und Messingbeschlägen, gut erhalten. ", 120));
			Assert.True(lang.bildListe.addBild(1, umg.bildDatei("schrank.jpg", Color.Brown), false, ""));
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
			int anzahl = 0;
			ArtikelDruckForm form = new ArtikelDruckForm();
			form.sysMainObj = new sysMainDaten();
			form.sysMainObj.konfig = umg.konfig;
			form.listView = liste;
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
				Assert.True(einzeln >= 4, einzeln + " Seiten");
				Assert.Empty(dialoge.meldungen);
			}
		}

		[Fact]
		public void NurMarkierteWerdenGedruckt_OhneMarkierungWirdNichtsGedruckt()
		{
			using (Dialoge dialoge = new Dialoge())
			{
				Assert.Equal(0, seiten(true, true, dialoge));
				Assert.Single(dialoge.meldungen, "Es sind keine Artikel zum Drucken markiert.");
				liste.Items[0].Selected = true;
				liste.Items[2].Selected = true;
				Assert.Equal(2, seiten(true, true, dialoge));
				Assert.Equal(1, seiten(true, false, dialoge));
			}
		}
	}
}
