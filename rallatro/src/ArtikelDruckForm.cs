/*
 * Dialog that prints the articles shown in the caller's ListView, either all of them or only the
 * selected ones. Output is a running list or one article per page, with or without pictures, to
 * the preview or to a printer. Each button first reloads the chosen articles into druckListe
 * through druckVorbereiten and empties the list again with druckAufraeumen afterwards.
 * PrintDocument raises BeginPrint, which resets the page state, and then PrintPage once per page.
 * seiteDrucken keeps artikelIndex and druckArtikel between pages, so an article cut at a page end
 * continues on the next page.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Ausdruck der Artikel der Artikelliste: als Liste oder eine Seite je Artikel, mit Vorschau.
	/// </summary>
	public class ArtikelDruckForm : System.Windows.Forms.Form, IError, ILogging
	{
		public sysMainDaten sysMainObj;
		/// <summary>
		/// Set by the caller. Each item's Tag must hold a DatArtikel, of which only the id is used.
		/// </summary>
		public ListView listView;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rb_alle;
		private System.Windows.Forms.RadioButton rb_auswahl;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rb_liste;
		private System.Windows.Forms.RadioButton rb_einzel;
		private System.Windows.Forms.CheckBox cb_mitBild;
		private System.Windows.Forms.Button bt_vorschau;
		private System.Windows.Forms.Button bt_drucken;
		private System.Windows.Forms.Button bt_cancel;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.ComponentModel.Container components = null;

		// Druckablauf
		private ArrayList druckListe = new ArrayList();
		/// <summary>
		/// Index into druckListe of the next article; it stays on a cut article until that article
		/// is finished.
		/// </summary>
		private int artikelIndex;
		private int seitenNr;
		/// <summary>
		/// Article being laid out, or null between articles. If it is still set when a page starts,
		/// its remainder prints first.
		/// </summary>
		private Druck_Artikel druckArtikel;
		/// <summary>
		/// The form owns these fonts and lends them to each Druck_Artikel; Dispose frees them.
		/// </summary>
		private Font boldFont = new Font("Arial", 12F, FontStyle.Bold);
		private Font normalFontEinzel = new Font("Arial", 10F);
		private Font normalFontListe = new Font("Arial", 9F);
		private Font smallFont = new Font("Arial", 8F);

		private Error err = null;
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		public ArtikelDruckForm()
		{
			InitializeComponent();
			err = new Error();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				boldFont.Dispose();
				normalFontEinzel.Dispose();
				normalFontListe.Dispose();
				smallFont.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ArtikelDruckForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rb_alle = new System.Windows.Forms.RadioButton();
			this.rb_auswahl = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rb_liste = new System.Windows.Forms.RadioButton();
			this.rb_einzel = new System.Windows.Forms.RadioButton();
			this.cb_mitBild = new System.Windows.Forms.CheckBox();
			this.bt_vorschau = new System.Windows.Forms.Button();
			this.bt_drucken = new System.Windows.Forms.Button();
			this.bt_cancel = new System.Windows.Forms.Button();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rb_alle);
			this.groupBox1.Controls.Add(this.rb_auswahl);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(376, 76);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Welche Artikel?";
			// 
			// rb_alle
			// 
			this.rb_alle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rb_alle.Checked = true;
			this.rb_alle.TabStop = true;
			this.rb_alle.Location = new System.Drawing.Point(16, 22);
			this.rb_alle.Name = "rb_alle";
			this.rb_alle.Size = new System.Drawing.Size(344, 20);
			this.rb_alle.TabIndex = 0;
			this.rb_alle.Text = "&alle angezeigten Artikel";
			// 
			// rb_auswahl
			// 
			this.rb_auswahl.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rb_auswahl.Location = new System.Drawing.Point(16, 46);
			this.rb_auswahl.Name = "rb_auswahl";
			this.rb_auswahl.Size = new System.Drawing.Size(344, 20);
			this.rb_auswahl.TabIndex = 1;
			this.rb_auswahl.Text = "nur die &markierten Artikel";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rb_liste);
			this.groupBox2.Controls.Add(this.rb_einzel);
			this.groupBox2.Controls.Add(this.cb_mitBild);
			this.groupBox2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(8, 92);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(376, 104);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Wie drucken?";
			// 
			// rb_liste
			// 
			this.rb_liste.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rb_liste.Checked = true;
			this.rb_liste.TabStop = true;
			this.rb_liste.Location = new System.Drawing.Point(16, 22);
			this.rb_liste.Name = "rb_liste";
			this.rb_liste.Size = new System.Drawing.Size(344, 20);
			this.rb_liste.TabIndex = 0;
			this.rb_liste.Text = "als &Liste";
			// 
			// rb_einzel
			// 
			this.rb_einzel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rb_einzel.Location = new System.Drawing.Point(16, 46);
			this.rb_einzel.Name = "rb_einzel";
			this.rb_einzel.Size = new System.Drawing.Size(344, 20);
			this.rb_einzel.TabIndex = 1;
			this.rb_einzel.Text = "eine &Seite je Artikel";
			// 
			// cb_mitBild
			// 
			this.cb_mitBild.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cb_mitBild.Checked = true;
			this.cb_mitBild.Location = new System.Drawing.Point(16, 74);
			this.cb_mitBild.Name = "cb_mitBild";
			this.cb_mitBild.Size = new System.Drawing.Size(344, 20);
			this.cb_mitBild.TabIndex = 2;
			this.cb_mitBild.Text = "mit &Bildern";
			// 
			// bt_vorschau
			// 
			this.bt_vorschau.Click += new System.EventHandler(this.bt_vorschau_Click);
			this.bt_vorschau.Location = new System.Drawing.Point(8, 204);
			this.bt_vorschau.Name = "bt_vorschau";
			this.bt_vorschau.Size = new System.Drawing.Size(88, 23);
			this.bt_vorschau.TabIndex = 2;
			this.bt_vorschau.Text = "&Vorschau";
			// 
			// bt_drucken
			// 
			this.bt_drucken.Click += new System.EventHandler(this.bt_drucken_Click);
			this.bt_drucken.Location = new System.Drawing.Point(104, 204);
			this.bt_drucken.Name = "bt_drucken";
			this.bt_drucken.Size = new System.Drawing.Size(88, 23);
			this.bt_drucken.TabIndex = 3;
			this.bt_drucken.Text = "&Drucken";
			// 
			// bt_cancel
			// 
			this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_cancel.Location = new System.Drawing.Point(296, 204);
			this.bt_cancel.Name = "bt_cancel";
			this.bt_cancel.Size = new System.Drawing.Size(88, 23);
			this.bt_cancel.TabIndex = 4;
			this.bt_cancel.Text = "&Schließen";
			// 
			// printDocument1
			// 
			this.printDocument1.DocumentName = "dorvador - Artikel";
			this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(800, 600);
			this.printPreviewDialog1.Document = this.printDocument1;
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			// 
			// printDialog1
			// 
			this.printDialog1.Document = this.printDocument1;
			// 
			// ArtikelDruckForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.bt_cancel;
			this.ClientSize = new System.Drawing.Size(392, 235);
			this.Controls.Add(this.bt_cancel);
			this.Controls.Add(this.bt_drucken);
			this.Controls.Add(this.bt_vorschau);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ArtikelDruckForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Artikel - Listenausgabe";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void bt_vorschau_Click(object sender, System.EventArgs e)
		{
			if (druckVorbereiten())
			{
				// jede Aktion mit einer eigenen Steuerung: was die andere hinterliess, stoert nicht;
				// die Vorschau setzt ihre eigene ein, und ihr Druckknopf druckt mit dieser auf den Drucker
				printDocument1.PrintController = new StandardPrintController();
				printPreviewDialog1.ShowDialog(this);
				// The articles are released only after the preview closes, because its print
				// button can run the document again while it is open.
				druckAufraeumen();
			}
		}

		private void bt_drucken_Click(object sender, System.EventArgs e)
		{
			if (druckVorbereiten())
			{
				printDocument1.PrintController = new StandardPrintController();
				if (printDialog1.ShowDialog(this) == DialogResult.OK)
				{
					printDocument1.Print();
				}
				druckAufraeumen();
			}
		}

		/// <summary>
		/// Liest die gewaehlten Artikel ganz (mit Bildern) fuer den Druck
		/// </summary>
		private bool druckVorbereiten()
		{
			// Both ListView collections implement IList, so one loop serves either all items or
			// the selection.
			IList auswahl = rb_alle.Checked ? (IList)listView.Items : (IList)listView.SelectedItems;
			DatArtikel artikel = null;

			reset();
			druckAufraeumen();

			if (auswahl.Count == 0)
			{
				MessageBox.Show(this, "Es sind keine Artikel zum Drucken markiert.", Application.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			foreach (ListViewItem item in auswahl)
			{
				artikel = new DatArtikel(sysMainObj.konfig);
				// The list item's article serves only as a key. A fresh DatArtikel is read by id,
				// so the print uses what readById loads.
				artikel.id = ((DatArtikel)item.Tag).id;
				if (!artikel.readById())
				{
					setUserError(artikel.getUserErrorText());
					addInternErrorText(artikel.getInternErrorText());
					MessageBox.Show(this, "Fehler beim Lesen der Artikel für den Druck.\r\n" + getUserErrorText(),
						Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					// On the first read error the articles loaded so far are released and nothing
					// is printed.
					druckAufraeumen();
					return false;
				}
				druckListe.Add(artikel);
			}
			return true;
		}

		private void druckAufraeumen()
		{
			foreach (DatArtikel artikel in druckListe)
			{
				artikel.bildListe.free(true);
			}
			druckListe.Clear();
		}

		private void printDocument1_BeginPrint(object sender, PrintEventArgs e)
		{
			// Preview and printer each run the document from the start, so the page state is reset
			// here; otherwise a second run would begin after the last article.
			artikelIndex = 0;
			seitenNr = 0;
			druckArtikel = null;
		}

		private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
		{
			if (printDocument1.PrintController.IsPreview)
			{
				seiteDrucken(e.Graphics, e);
				return;
			}
			// Mono zeichnet Text in Rechtecken nicht auf den Drucker: die Seite geht als Bild (200 dpi) hinaus
			using (Bitmap seite = new Bitmap(e.PageBounds.Width * 2, e.PageBounds.Height * 2))
			{
				// Schriften in Punkt auf 1/100 Zoll wie auf dem Drucker: die doppelte Aufloesung gibt ScaleTransform
				seite.SetResolution(100, 100);
				// Example for A4 at 827 by 1169 hundredths of an inch: the bitmap is 1654 by 2338
				// pixels, the scale of 2 makes each page unit two pixels, and DrawImage fits the
				// result back onto the page bounds.
				using (Graphics g = Graphics.FromImage(seite))
				{
					g.Clear(Color.White);
					g.ScaleTransform(2, 2);
					seiteDrucken(g, e);
				}
				e.Graphics.DrawImage(seite, 0, 0, e.PageBounds.Width, e.PageBounds.Height);
			}
		}

		/// <summary>
		/// Fuellt eine Seite: Kopf, Artikel (ein nicht fertiger Artikel geht auf der naechsten Seite weiter), Fuss
		/// </summary>
		private void seiteDrucken(Graphics g, PrintPageEventArgs e)
		{
			Rectangle rand = e.MarginBounds;
			bool listenDruck = rb_liste.Checked;
			bool mitBild = cb_mitBild.Checked;
			// Space kept free at the bottom for the page number: one line of the small font plus
			// 10.
			int fussHoehe = (int)smallFont.GetHeight(g) + 10;
			int ersteZeile;
			int posY = rand.Top;
			int hoehe;
			bool fertig;
			StringFormat rechts = new StringFormat();

			seitenNr++;
			rechts.Alignment = StringAlignment.Far;

			// Kopf
			g.DrawString("dorvador - Artikel", boldFont, Brushes.Black, rand.Left, posY);
			g.DrawString(DateTime.Now.ToShortDateString(), smallFont, Brushes.Black, new RectangleF(rand.Left, posY, rand.Width, boldFont.GetHeight(g)), rechts);
			posY += (int)boldFont.GetHeight(g) + 4;
			g.DrawLine(Pens.Black, rand.Left, posY, rand.Right, posY);
			posY += 8;
			// Articles start at ersteZeile on this page. While posY still equals it, the page
			// holds no article yet.
			ersteZeile = posY;

			while (artikelIndex < druckListe.Count)
			{
				if (druckArtikel == null)
				{
					// ein Einzelartikel beginnt auf einer neuen Seite
					if (!listenDruck && posY > ersteZeile)
					{
						break;
					}
					druckArtikel = new Druck_Artikel((DatArtikel)druckListe[artikelIndex], sysMainObj.konfig);
					druckArtikel.boldFont = boldFont;
					druckArtikel.normalFontEinzel = normalFontEinzel;
					druckArtikel.normalFontListe = normalFontListe;
					druckArtikel.smallFont = smallFont;
					// Fit check in list mode: with rand.Bottom at 1069 and fussHoehe at 23, an
					// article may end at 1046. At posY 900, a height of 120 fits whole (ending at
					// 1020), while a height of 200 (ending at 1100) goes to the split branches.
					hoehe = druckArtikel.calc(listenDruck, mitBild, g, rand, posY);
					if (!listenDruck)
					{
						// In one-article-per-page mode Druck_Artikel fills down to the footer
						// itself, and whatever does not fit stays for the next page.
						posY += druckArtikel.printArtikelForEinzel(g, rand, posY, fussHoehe);
						fertig = druckArtikel.getIsArtikelFertigForEinzel();
					}
					else if (posY + hoehe <= rand.Bottom - fussHoehe)
					{
						// print() gibt nur die Hoehe des Textes: weiter um die Hoehe, die calc() fuer den Artikel gab
						druckArtikel.print(true, mitBild, g, rand, posY);
						posY += hoehe;
						fertig = true;
					}
					else if (posY > ersteZeile && posY + druckArtikel.getArtikelKopfHeightForListendruck(mitBild) > rand.Bottom - fussHoehe)
					{
						// nicht einmal der Kopf passt noch: auf der naechsten Seite
						druckArtikel = null;
						// On a fresh page posY equals ersteZeile, so this branch is skipped and
						// the article starts even if its head does not fit; otherwise every later
						// page would end here empty.
						break;
					}
					else
					{
						// Split article: the basic data and as much of the rest as fits print now,
						// and the remainder follows on the next page.
						posY += druckArtikel.printGrunddatenForListe(mitBild, g, rand, posY, fussHoehe);
						posY += druckArtikel.printArtikelRestForListe(g, rand, posY, fussHoehe);
						fertig = druckArtikel.getIsArtikelFertigForListe();
					}
				}
				else
				{
					// Rest des Artikels von der vorigen Seite
					hoehe = listenDruck ? druckArtikel.printArtikelRestForListe(g, rand, posY, fussHoehe)
						: druckArtikel.printArtikelRestForEinzel(g, rand, posY, fussHoehe);
					posY += hoehe;
					// A continuation that printed nothing counts as finished, which keeps the loop
					// from repeating the same empty page.
					fertig = (listenDruck ? druckArtikel.getIsArtikelFertigForListe() : druckArtikel.getIsArtikelFertigForEinzel()) || hoehe == 0;
				}
				if (druckArtikel.getIsError())
				{
					logError(druckArtikel.getUserErrorText() + "\r\n" + druckArtikel.getInternErrorText());
				}
				if (!fertig)
				{
					// An unfinished article keeps druckArtikel and artikelIndex for the next page.
					break;
				}
				druckArtikel = null;
				artikelIndex++;
				// Each article is followed by 10 units of space; in list mode the gray line sits
				// in the middle of that gap, at posY - 5.
				posY += 10;
				if (listenDruck)
				{
					g.DrawLine(Pens.Gray, rand.Left, posY - 5, rand.Right, posY - 5);
				}
			}

			// Fuss
			rechts.Alignment = StringAlignment.Center;
			// The StringFormat used for the right-aligned date is reused, now centred, for the
			// page number.
			g.DrawString("Seite " + seitenNr.ToString(), smallFont, Brushes.Black,
				new RectangleF(rand.Left, rand.Bottom - fussHoehe + 6, rand.Width, fussHoehe), rechts);

			// More pages follow as long as articles remain, including one that was cut at the end
			// of this page.
			e.HasMorePages = artikelIndex < druckListe.Count;
		}

		#region ILogging Member

		/// <summary>
		/// Each logging method swallows its own exceptions, so logging never interrupts printing.
		/// </summary>
		public void logInfo(string text)
		{
			try 
			{
				if (log.IsInfoEnabled) 
				{ 
					log.Info(text); 
				}
			}
			catch (System.Exception)
			{
				;
			}
		}

		public void logDebug(string text)
		{
			try 
			{
				if (log.IsDebugEnabled) 
				{ 
					log.Debug(text); 
				}
			}
			catch (System.Exception)
			{
				;
			}
		}

		public void logError(string text)
		{
			try 
			{
				if (log.IsErrorEnabled) 
				{ 
					log.Error(text); 
				}
			}
			catch (System.Exception)
			{
				;
			}
		}

		public void logFatal(string text)
		{
			try 
			{
				if (log.IsFatalEnabled) 
				{ 
					log.Fatal(text); 
				}
			}
			catch (System.Exception)
			{
				;
			}
		}

		public void logWarning(string text)
		{
			try 
			{
				if (log.IsWarnEnabled) 
				{ 
					log.Warn(text); 
				}
			}
			catch (System.Exception)
			{
				;
			}
		}


		#endregion

		#region IError Member

		public void reset()
		{
			err.reset();
		}

		public bool getIsError()
		{
			return err.getIsError();
		}

		public string getUserErrorText()
		{
			return err.getUserErrorText();
		}

		public string getInternErrorText()
		{
			return err.getInternErrorText();
		}

		public void setUserError(string fehlerText)
		{
			err.setUserError(fehlerText);
			logError(fehlerText);
		}

		public void addInternErrorText(string fehlerText)
		{
			err.addInternErrorText(fehlerText);
			logError(fehlerText);

		}

		#endregion
	}
}
