/*
 * Lets the user change the prices of articles listed in another form's list view, by a percentage
 * or a fixed EUR amount with a chosen rounding, and write the new prices back. On load it copies
 * either the selected rows or all rows of artikelListView into a preview list, wrapping each
 * DatArtikel in an artikelPreis that also holds the proposed price. "Berechnen" fills the
 * new-price column from the entered value, and OK is enabled only after a successful calculation.
 * Changing the article choice, the kind of change or the value disables OK again, so a fresh
 * calculation is needed. OK re-reads each article, sets its price, adds a history entry and writes
 * it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace RallaTro
{
	/// <summary>
	/// PreisChangeForm ist für die Veränderung der Preise von ausgewählten Artikeln
	/// </summary>
	public class PreisChangeForm: System.Windows.Forms.Form, IError, ILogging
	{		
	    // eigene Objekte
	    public sysMainDaten sysMainObj = null;
	    
		// eigene Variablen
		private Error	err;
		
	
		#region Bereich WinFormDesigner
		// Winform Variablen
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox tb_preisChangeWert;
		private System.Windows.Forms.Label lb_einheit;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton rb_artikel_alle;
		private System.Windows.Forms.RadioButton rb_artikel_selektierte;		
		private System.Windows.Forms.RadioButton rb_art_fix;
		private System.Windows.Forms.RadioButton rb_art_prozentual;
		private System.Windows.Forms.RadioButton rb_rundung_keine;
		private System.Windows.Forms.RadioButton rb_rundung_10cent;
		private System.Windows.Forms.RadioButton rb_rundung_volle_euro;
		private System.Windows.Forms.Button bt_hilfe;
		private System.Windows.Forms.Button bt_cancel;
		private System.Windows.Forms.Button bt_ok;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ListView artikelVorschauListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Button bt_berechnen;
        /// <summary>
        /// Source list whose row Tags must be DatArtikel objects; it has to be assigned before the
        /// form loads, because PreisChangeForm_Load and fillArtikelListe read it.
        /// </summary>
        public System.Windows.Forms.ListView artikelListView;
        private System.ComponentModel.Container components = null;
        #endregion
		
		public PreisChangeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
				
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PreisChangeForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rb_artikel_alle = new System.Windows.Forms.RadioButton();
            this.rb_artikel_selektierte = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rb_art_fix = new System.Windows.Forms.RadioButton();
            this.rb_art_prozentual = new System.Windows.Forms.RadioButton();
            this.tb_preisChangeWert = new System.Windows.Forms.TextBox();
            this.lb_einheit = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rb_rundung_keine = new System.Windows.Forms.RadioButton();
            this.rb_rundung_10cent = new System.Windows.Forms.RadioButton();
            this.rb_rundung_volle_euro = new System.Windows.Forms.RadioButton();
            this.bt_hilfe = new System.Windows.Forms.Button();
            this.bt_cancel = new System.Windows.Forms.Button();
            this.bt_ok = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.artikelVorschauListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.bt_berechnen = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb_artikel_selektierte);
            this.groupBox1.Controls.Add(this.rb_artikel_alle);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(192, 100);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "welche Artikel?";
            // 
            // rb_artikel_alle
            // 
            this.rb_artikel_alle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rb_artikel_alle.Location = new System.Drawing.Point(10, 24);
            this.rb_artikel_alle.Name = "rb_artikel_alle";
            this.rb_artikel_alle.Size = new System.Drawing.Size(174, 16);
            this.rb_artikel_alle.TabIndex = 0;
            this.rb_artikel_alle.Text = "alle Artikel aus der Liste";
            this.rb_artikel_alle.CheckedChanged += new System.EventHandler(this.rb_artikel_alle_CheckedChanged);
            // 
            // rb_artikel_selektierte
            // 
            this.rb_artikel_selektierte.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rb_artikel_selektierte.Location = new System.Drawing.Point(10, 56);
            this.rb_artikel_selektierte.Name = "rb_artikel_selektierte";
            this.rb_artikel_selektierte.Size = new System.Drawing.Size(174, 32);
            this.rb_artikel_selektierte.TabIndex = 1;
            this.rb_artikel_selektierte.Text = "nur selektierte Artikel aus der Liste";
            this.rb_artikel_selektierte.CheckedChanged += new System.EventHandler(this.rb_artikel_selektierte_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb_art_prozentual);
            this.groupBox2.Controls.Add(this.rb_art_fix);
            this.groupBox2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(200, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(152, 72);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Art der Preisänderung";
            // 
            // rb_art_fix
            // 
            this.rb_art_fix.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rb_art_fix.Location = new System.Drawing.Point(10, 20);
            this.rb_art_fix.Name = "rb_art_fix";
            this.rb_art_fix.TabIndex = 0;
            this.rb_art_fix.Text = "fester Betrag";
            this.rb_art_fix.CheckedChanged += new System.EventHandler(this.rb_art_fix_CheckedChanged);
            // 
            // rb_art_prozentual
            // 
            this.rb_art_prozentual.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rb_art_prozentual.Location = new System.Drawing.Point(10, 45);
            this.rb_art_prozentual.Name = "rb_art_prozentual";
            this.rb_art_prozentual.TabIndex = 1;
            this.rb_art_prozentual.Text = "prozentual";
            this.rb_art_prozentual.CheckedChanged += new System.EventHandler(this.rb_art_prozentual_CheckedChanged);
            // 
            // tb_preisChangeWert
            // 
            this.tb_preisChangeWert.Location = new System.Drawing.Point(210, 88);
            this.tb_preisChangeWert.Name = "tb_preisChangeWert";
            this.tb_preisChangeWert.Size = new System.Drawing.Size(64, 22);
            this.tb_preisChangeWert.TabIndex = 2;
            this.tb_preisChangeWert.TabStop = false;
            this.tb_preisChangeWert.Text = "0";
            this.tb_preisChangeWert.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_preisChangeWert.TextChanged += new System.EventHandler(this.tb_preisChangeWert_TextChanged);
            // 
            // lb_einheit
            // 
            this.lb_einheit.Location = new System.Drawing.Point(280, 92);
            this.lb_einheit.Name = "lb_einheit";
            this.lb_einheit.Size = new System.Drawing.Size(40, 16);
            this.lb_einheit.TabIndex = 3;
            this.lb_einheit.Text = "EUR";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rb_rundung_volle_euro);
            this.groupBox3.Controls.Add(this.rb_rundung_10cent);
            this.groupBox3.Controls.Add(this.rb_rundung_keine);
            this.groupBox3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(352, 8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(144, 100);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Rundung";
            // 
            // rb_rundung_keine
            // 
            this.rb_rundung_keine.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rb_rundung_keine.Location = new System.Drawing.Point(10, 24);
            this.rb_rundung_keine.Name = "rb_rundung_keine";
            this.rb_rundung_keine.Size = new System.Drawing.Size(118, 24);
            this.rb_rundung_keine.TabIndex = 0;
            this.rb_rundung_keine.Text = "auf volle Cent";
            this.rb_rundung_keine.CheckedChanged += new System.EventHandler(this.rb_rundung_keine_CheckedChanged);
            // 
            // rb_rundung_10cent
            // 
            this.rb_rundung_10cent.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rb_rundung_10cent.Location = new System.Drawing.Point(10, 48);
            this.rb_rundung_10cent.Name = "rb_rundung_10cent";
            this.rb_rundung_10cent.Size = new System.Drawing.Size(128, 24);
            this.rb_rundung_10cent.TabIndex = 1;
            this.rb_rundung_10cent.Text = "auf volle 10 Cent";
            this.rb_rundung_10cent.CheckedChanged += new System.EventHandler(this.rb_rundung_10cent_CheckedChanged);
            // 
            // rb_rundung_volle_euro
            // 
            this.rb_rundung_volle_euro.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rb_rundung_volle_euro.Location = new System.Drawing.Point(10, 72);
            this.rb_rundung_volle_euro.Name = "rb_rundung_volle_euro";
            this.rb_rundung_volle_euro.Size = new System.Drawing.Size(128, 24);
            this.rb_rundung_volle_euro.TabIndex = 2;
            this.rb_rundung_volle_euro.Text = "auf volle EURO";
            this.rb_rundung_volle_euro.CheckedChanged += new System.EventHandler(this.rb_rundung_volle_euro_CheckedChanged);
            // 
            // bt_hilfe
            // 
            this.bt_hilfe.Location = new System.Drawing.Point(323, 336);
            this.bt_hilfe.Name = "bt_hilfe";
            this.bt_hilfe.Size = new System.Drawing.Size(96, 23);
            this.bt_hilfe.TabIndex = 36;
            this.bt_hilfe.Text = "&Hilfe";
            this.bt_hilfe.Click += new System.EventHandler(this.bt_hilfe_Click);
            // 
            // bt_cancel
            // 
            this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bt_cancel.Location = new System.Drawing.Point(203, 336);
            this.bt_cancel.Name = "bt_cancel";
            this.bt_cancel.Size = new System.Drawing.Size(80, 23);
            this.bt_cancel.TabIndex = 35;
            this.bt_cancel.Text = "&Abbrechen";
            // 
            // bt_ok
            // 
            this.bt_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bt_ok.Enabled = false;
            this.bt_ok.Location = new System.Drawing.Point(83, 336);
            this.bt_ok.Name = "bt_ok";
            this.bt_ok.Size = new System.Drawing.Size(80, 23);
            this.bt_ok.TabIndex = 34;
            this.bt_ok.Text = "&OK";
            this.bt_ok.Click += new System.EventHandler(this.bt_ok_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.artikelVorschauListView);
            this.groupBox4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox4.Location = new System.Drawing.Point(8, 136);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(488, 192);
            this.groupBox4.TabIndex = 37;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "relevante Artikel";
            // 
            // artikelVorschauListView
            // 
            this.artikelVorschauListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.artikelVorschauListView.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.artikelVorschauListView.FullRowSelect = true;
            this.artikelVorschauListView.GridLines = true;
            this.artikelVorschauListView.Location = new System.Drawing.Point(8, 24);
            this.artikelVorschauListView.Name = "artikelVorschauListView";
            this.artikelVorschauListView.Size = new System.Drawing.Size(472, 160);
            this.artikelVorschauListView.TabIndex = 0;
            this.artikelVorschauListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Lager-Nr.";
            this.columnHeader1.Width = 70;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Beschreibung";
            this.columnHeader2.Width = 200;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Originalpreis";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader3.Width = 90;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "neuer Preis";
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader4.Width = 90;
            // 
            // bt_berechnen
            // 
            this.bt_berechnen.Enabled = false;
            this.bt_berechnen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bt_berechnen.ForeColor = System.Drawing.Color.Red;
            this.bt_berechnen.Location = new System.Drawing.Point(312, 120);
            this.bt_berechnen.Name = "bt_berechnen";
            this.bt_berechnen.Size = new System.Drawing.Size(184, 23);
            this.bt_berechnen.TabIndex = 38;
            this.bt_berechnen.Text = "&Berechnen und Vorschau";
            this.bt_berechnen.Click += new System.EventHandler(this.rb_berechnen_Click);
            // 
            // PreisChangeForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.bt_cancel;
            this.ClientSize = new System.Drawing.Size(502, 363);
            this.Controls.Add(this.bt_berechnen);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.bt_hilfe);
            this.Controls.Add(this.bt_cancel);
            this.Controls.Add(this.bt_ok);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lb_einheit);
            this.Controls.Add(this.tb_preisChangeWert);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "PreisChangeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preisänderung";
            this.Load += new System.EventHandler(this.PreisChangeForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#region funktions
		private void PreisChangeForm_Load(object sender, System.EventArgs e)
		{
			helpProvider1.HelpNamespace                  = "dorvador.chm";
			helpProvider1.SetShowHelp(this, true);
			helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
		    // Abhängig von der Form
			helpProvider1.SetHelpKeyword(this, "html/oldt2r6t.htm");

			// Setting Checked raises the CheckedChanged handlers below, which already fill the
			// preview list and enable bt_berechnen. The selected-only option is disabled when
			// nothing is selected, because it would give an empty list.
			if(artikelListView.SelectedItems.Count>0)
			    rb_artikel_selektierte.Checked           = true;
			else
			{
			    rb_artikel_alle.Checked                  = true;
				rb_artikel_selektierte.Enabled           = false;
			}
			
			// Raises rb_art_prozentual_CheckedChanged, which also sets the unit label; the next
			// line sets it again explicitly.
			rb_art_prozentual.Checked                    = true;
			lb_einheit.Text                              = "%";
			rb_rundung_10cent.Checked                    = true;
			// Must come after the Checked assignments above, because their handlers enabled the
			// button; the user should first enter a value.
			bt_berechnen.Enabled                         = false;
			
			// Builds the preview once more from the final radio state, even though the handlers
			// above may already have filled it.
			fillArtikelListe();
		}
		
		
		/// <summary>
		/// Computes a new price for every preview row from the entered value and the chosen kind
		/// and rounding. It stores each price in the row's artikelPreis, so speichern saves exactly
		/// what was shown. It returns true on success, which enables OK, and false on a parse or
		/// calculation error. An empty preview list still returns true.
		/// </summary>
		private bool berechnungAnzeige()
		{
		    artikelPreis                 artikelPreisObj = null;
			System.Windows.Forms.ListViewItem listItem   = null;
			System.Globalization.NumberFormatInfo cultPriceInfo = null;		
			System.Globalization.CultureInfo ci          = null;
			int i                                        = 0;
			decimal dChange                              = 0.0M;
			
			try
			{
			    // The value is parsed with German number rules, so the decimal separator is a
			    // comma: "2,5" gives 2.5.
			    ci                                       = new System.Globalization.CultureInfo("de-DE");
				cultPriceInfo                            = ci.NumberFormat;
				try
				{
					dChange                         = decimal.Parse(tb_preisChangeWert.Text, cultPriceInfo);
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(this, "Fehlerhafter Wert.\r\n" + ex.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					tb_preisChangeWert.Focus();
					// An unparsable value shows a message, puts focus back in the text box and
					// returns false without touching any price.
					return false;
				}
				
				for(i=0;i<artikelVorschauListView.Items.Count;i++)
				{
				    listItem                               = artikelVorschauListView.Items[i];
				    artikelPreisObj                        = (artikelPreis)listItem.Tag;
		           
				    // Preis bestimmen
				    if(rb_art_prozentual.Checked)
				    {
				        // Percent change: preis + preis/100 * dChange, then rounded half away from
				        // zero to 2, 1 or 0 decimals. For preis 12.34 and 10, the raw value is
				        // 13.574, which rounds to 13.57, 13.6 or 14. For -5 on 10.00 the raw value
				        // is 9.50, and euro rounding gives 10.
				        if(rb_rundung_keine.Checked)
					        artikelPreisObj.newPreis         = decimal.Round(artikelPreisObj.artikelObj.preis + Decimal.Divide(artikelPreisObj.artikelObj.preis, 100) * dChange, 2, MidpointRounding.AwayFromZero);
				        else if(rb_rundung_10cent.Checked)
					        artikelPreisObj.newPreis         = decimal.Round(artikelPreisObj.artikelObj.preis + Decimal.Divide(artikelPreisObj.artikelObj.preis, 100) * dChange, 1, MidpointRounding.AwayFromZero);
				        else
					        artikelPreisObj.newPreis         = decimal.Round(artikelPreisObj.artikelObj.preis + Decimal.Divide(artikelPreisObj.artikelObj.preis, 100) * dChange, 0, MidpointRounding.AwayFromZero);
				    }
				    else
				    {
				        // Fixed change adds dChange directly. For 9.95 + 0.50 = 10.45 this gives
				        // 10.45, then 10.5 (the midpoint goes away from zero), then 10.
				        if(rb_rundung_keine.Checked)
					        artikelPreisObj.newPreis         = decimal.Round(artikelPreisObj.artikelObj.preis + dChange, 2, MidpointRounding.AwayFromZero);
				        else if(rb_rundung_10cent.Checked)
					        artikelPreisObj.newPreis         = decimal.Round(artikelPreisObj.artikelObj.preis + dChange, 1, MidpointRounding.AwayFromZero);
				        else
					        artikelPreisObj.newPreis         = decimal.Round(artikelPreisObj.artikelObj.preis + dChange, 0, MidpointRounding.AwayFromZero);
				    }

				    // Index 3 is the "neuer Preis" column, matching the order in which
				    // fillArtikelListe adds the subitems. F2 always shows two decimals, so 13.6
				    // appears as 13.60.
				    listItem.SubItems[3].Text               = String.Format("{0:F2}",artikelPreisObj.newPreis);
				}
				return true;
			}			
			catch (Exception ex)
			{
				logError("Fehler beim Berechnen der Preise.\r\n" + ex.Message);
				System.Windows.Forms.MessageBox.Show(this, "Fehler beim Berechnen der Preise.\r\n" + ex.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			return false;
		}
		
		
		/// <summary>
		/// Writes every previewed newPreis into its article and saves it, returning true only if
		/// all articles were written. The loop stops at the first failed read or write. Articles
		/// before that one have already been saved, and the method returns false.
		/// </summary>
		private bool speichern()
		{
		    artikelPreis                 artikelPreisObj = null;
			string                       preisChangeBezeich    = "";
			bool                         erg             = false;
			int                          i               = 0;

			try
			{

			    // Historieneintrag vorbereiten
			    if(rb_art_prozentual.Checked)
					preisChangeBezeich                   = "Preisänderung " + tb_preisChangeWert.Text + " %";
				else
					preisChangeBezeich                   = "Preisänderung " + tb_preisChangeWert.Text + " EUR";

				for(i=0;i<artikelVorschauListView.Items.Count;i++)
				{
				    artikelPreisObj                        = (artikelPreis)artikelVorschauListView.Items[i].Tag;
					// den ganzen Artikel lesen, die Liste haelt nur einen Teil der Daten
					if(artikelPreisObj.artikelObj.readById()==false)
					{
						throw new Exception(artikelPreisObj.artikelObj.getUserErrorText() + "\r\n" + artikelPreisObj.artikelObj.getInternErrorText());
					}

				    artikelPreisObj.artikelObj.preis       = artikelPreisObj.newPreis;
					// Wenn etwas geändert wurde, dann Artikeldatensatz speichern
					artikelPreisObj.artikelObj.setModify(true);
					// Webdaten als veraltet markieren
					if(artikelPreisObj.artikelObj.webStamp.Length>0)
						artikelPreisObj.artikelObj.mustWebChange=true;
					// Historieneintrag anfügen
					artikelPreisObj.artikelObj.historieListe.addEintrag(preisChangeBezeich);
					// Artikel-Satz speichern
					if(artikelPreisObj.artikelObj.write()==false)
					{
						throw new Exception(artikelPreisObj.artikelObj.getUserErrorText() + "\r\n" + artikelPreisObj.artikelObj.getInternErrorText());
					}
				}
				erg                                      = true;
			}
			
			catch (Exception ex)
			{
				logError("Fehler beim Speichern der Preise.\r\n" + ex.Message);
				System.Windows.Forms.MessageBox.Show(this, "Fehler beim Berechnen der Preise.\r\n" + ex.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}

			return erg;
		}

		
		/// <summary>
		/// Artikel auflisten, je nach eingestelltem Radiobutton, alle oder nur markierte Aritkel
		/// </summary>
		private void fillArtikelListe()
		{
            artikelPreis                 artikelPreisObj = null;
			System.Windows.Forms.ListViewItem listItem   = null;
			int i                                        = 0;

			try
			{
			    // die angezeigte Liste löschen
			    artikelVorschauListView.Items.Clear();

				// je nach Einstellung, alle Items oder die selektierten der Liste adden
				if(rb_artikel_alle.Checked)
				{
				    for(i=0;i<artikelListView.Items.Count;i++)
					{
					    artikelPreisObj                       = new artikelPreis();
					    // The Tag of every source row is cast to DatArtikel; any other Tag type
					    // throws here and ends in the catch below.
					    artikelPreisObj.artikelObj            = (DatArtikel)artikelListView.Items[i].Tag;
					    artikelPreisObj.newPreis              = artikelPreisObj.artikelObj.preis;
					    					    
						listItem                             = new System.Windows.Forms.ListViewItem();
						listItem.Tag                         = artikelPreisObj;
						listItem.Text                        = artikelPreisObj.artikelObj.lagerNr;
						listItem.SubItems.Add(artikelPreisObj.artikelObj.bezeichnung);
						// Prices are shown with the default decimal ToString at this point, so the
						// new-price column only gets the F2 format after a calculation.
						listItem.SubItems.Add(artikelPreisObj.artikelObj.preis.ToString());
						listItem.SubItems.Add(artikelPreisObj.newPreis.ToString());

						artikelVorschauListView.Items.Add(listItem);
					}
				}
				else
				{
				    // Only the selected source rows are used, in the order of the SelectedItems
				    // collection.
				    for(i=0;i<artikelListView.SelectedItems.Count;i++)
						{
					    artikelPreisObj                       = new artikelPreis();
					    artikelPreisObj.artikelObj            = (DatArtikel)artikelListView.SelectedItems[i].Tag;
					    artikelPreisObj.newPreis              = artikelPreisObj.artikelObj.preis;
					    
						listItem                             = new System.Windows.Forms.ListViewItem();
						listItem.Tag                         = artikelPreisObj;
						listItem.Text                        = artikelPreisObj.artikelObj.lagerNr;
						listItem.SubItems.Add(artikelPreisObj.artikelObj.bezeichnung);
						listItem.SubItems.Add(artikelPreisObj.artikelObj.preis.ToString());
						listItem.SubItems.Add(artikelPreisObj.newPreis.ToString());

						artikelVorschauListView.Items.Add(listItem);
					}
				}
			}
			
			catch (Exception ex)
			{
				logError("Fehler beim Eintragen der Artikel.\r\n" + ex.Message);
				System.Windows.Forms.MessageBox.Show(this, "Fehler beim Eintragen der Artikel.\r\n" + ex.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			
		}
		#endregion
	
		#region events
		//
		// rb_artikel_alle_CheckedChanged-Ereignis
		//
		private void rb_artikel_alle_CheckedChanged(object sender, System.EventArgs e)
		{
		    // CheckedChanged fires for the button losing the check as well as the one gaining it,
		    // so a switch rebuilds the list on each event. The rebuild drops the calculated
		    // prices, which is why OK is disabled until the next calculation.
		    fillArtikelListe();
			bt_berechnen.Enabled                         = true;
			bt_ok.Enabled                                = false;
		}
		
		//
		// rb_artikel_selektierte_CheckedChanged-Ereignis
		//
		private void rb_artikel_selektierte_CheckedChanged(object sender, System.EventArgs e)
		{
		    fillArtikelListe();
			bt_berechnen.Enabled                         = true;
			bt_ok.Enabled                                = false;
		}

		//
		// rb_art_fix_CheckedChanged-Ereignis
		//
		private void rb_art_fix_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the unit label and the button states change here; the price formula is chosen
			// from the radio state when Berechnen is pressed.
			lb_einheit.Text                              = "EUR";
			bt_berechnen.Enabled                         = true;
			bt_ok.Enabled                                = false;
		}
		
		//
		// rb_art_prozentual_CheckedChanged-Ereignis
		//
		private void rb_art_prozentual_CheckedChanged(object sender, System.EventArgs e)
		{
			lb_einheit.Text                              = "%";
			bt_berechnen.Enabled                         = true;
			bt_ok.Enabled                                = false;
		}
		
		//
		// rb_rundung_keine_CheckedChanged-Ereignis
		//
		private void rb_rundung_keine_CheckedChanged(object sender, System.EventArgs e)
		{
			// The rounding handlers only re-enable Berechnen; they leave the state of OK
			// unchanged.
			bt_berechnen.Enabled                         = true;
		}
		
		//
		// rb_rundung_10cent_CheckedChanged-Ereignis
		//
		private void rb_rundung_10cent_CheckedChanged(object sender, System.EventArgs e)
		{
			bt_berechnen.Enabled                         = true;
		}

		//
		// rb_rundung_volle_euro_CheckedChanged-Ereignis
		//
		private void rb_rundung_volle_euro_CheckedChanged(object sender, System.EventArgs e)
		{
			bt_berechnen.Enabled                         = true;
		}
		
		//
		// tb_preisChangeWert_TextChanged-Ereignis
		//
		private void tb_preisChangeWert_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit makes the shown prices stale, so OK waits for a new calculation.
			bt_berechnen.Enabled                         = true;
			bt_ok.Enabled                                = false;
		}
		
		//
		// rb_berechnen_Click-Ereignis
		//
		private void rb_berechnen_Click(object sender, System.EventArgs e)
		{
			// OK follows the calculation result. Berechnen is disabled until some input changes
			// again.
			bt_ok.Enabled                                = berechnungAnzeige();
			bt_berechnen.Enabled                         = false;
		}
		
		//
		// bt_ok_Click-Ereignis
		//
		private void bt_ok_Click(object sender, System.EventArgs e)
		{
			// The DialogResult set here replaces the OK result that the designer assigned to
			// bt_ok, so a failed save reports Cancel to the caller.
			if(speichern()==true)
			{
			    // Dialogbox wird geschlossen
			    DialogResult = DialogResult.OK;
			}
			else
			{
				// Dialogbox wird geschlossen
				DialogResult = DialogResult.Cancel;
			}
			this.Close();
		}
		
		//
		// bt_hilfe_Click-Ereignis
		//
		private void bt_hilfe_Click(object sender, System.EventArgs e)
		{
			// Opens the same help file and topic that Load set up for F1 through helpProvider1.
			Help.ShowHelp(this,helpProvider1.HelpNamespace, System.Windows.Forms.HelpNavigator.Topic, helpProvider1.GetHelpKeyword(this));
		}
		#endregion
		
		#region interface IError Members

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
		    // Besides storing the text, a user error is written to the error log.
		    err.setUserError(fehlerText);
		    logError(fehlerText);
		}
		
		public void addInternErrorText(string fehlerText)
		{
		    err.addInternErrorText(fehlerText);
		    logError(fehlerText);
		}

		#endregion

		#region interface ILogging Members
		// Klassenweites Objekt
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public void logInfo(string text)
		{
		    // Exceptions from logging are swallowed so that a logging problem never interrupts the
		    // dialog; the same pattern is used in every log method.
		    try
			{
				if(log.IsInfoEnabled)
					log.Info(text);
			}
			catch (Exception)
			{
				// wenn es danebengeht, dann weitermachen
			}
		}
		
		public void logDebug(string text)
		{
		    try
			{
				if(log.IsDebugEnabled)
					log.Debug(text);
			}
			catch (Exception)
			{
				// wenn es danebengeht, dann weitermachen
			}
		}

		public void logError(string text)
		{
		    try
			{
				if(log.IsErrorEnabled)
					log.Error(text);
			}
			catch (Exception)
			{
				// wenn es danebengeht, dann weitermachen
			}
		}

		public void logFatal(string text)
		{
		    try
			{
				if(log.IsFatalEnabled)
					log.Fatal(text);
			}
			catch (Exception)
			{
				// wenn es danebengeht, dann weitermachen
			}
		}

		public void logWarning(string text)
		{
		    try
			{
				if(log.IsWarnEnabled)
					log.Warn(text);
			}
			catch (Exception)
			{
				// wenn es danebengeht, dann weitermachen
			}
		}
		
		#endregion
	}
	
	
	/// <summary>
	/// Pairs an article from the source list with the price proposed for it; instances live in the
	/// Tag of the preview rows.
	/// </summary>
	public class artikelPreis
	{
	    public DatArtikel	artikelObj;
		public decimal      newPreis;
		public bool         isChanged;
		
		public artikelPreis()
		{
			artikelObj       = null;
			// newPreis starts at zero, but fillArtikelListe sets it to the article's current price
			// right after construction.
			newPreis         = 0.0M;
			isChanged        = false;
		}
	}
}
