/*
 * Shows a dialog that compares the portal's article and image counts for the configured user with
 * the local database's article counts per status. On Load the local figures are computed first and
 * the portal is queried second. Both steps write failures into lb_meldung, so a portal message
 * replaces a local one. The caller must assign sysMainObj before the form is shown. Errors are
 * kept in the wrapped Error object and also go to a log4net logger shared by all instances of this
 * class.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Statistik: Artikel und Bilder im Portal neben den lokalen Artikeln je Status.
	/// </summary>
	public class WebStatistikForm : System.Windows.Forms.Form, IError, ILogging
	{
		/// <summary>
		/// Read by both statistics steps during Load, so it has to be assigned before the form is
		/// shown.
		/// </summary>
		public sysMainDaten sysMainObj;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lb_portalArtikel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lb_portalBilder;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lb_lokalArtikel;
		private System.Windows.Forms.ListView lv_status;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label lb_meldung;
		private System.Windows.Forms.Button bt_close;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Backs every IError member; created in the constructor, so those members depend on it
		/// having run.
		/// </summary>
		private Error err = null;
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		public WebStatistikForm()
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
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebStatistikForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lb_portalArtikel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lb_portalBilder = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lb_lokalArtikel = new System.Windows.Forms.Label();
			this.lv_status = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.lb_meldung = new System.Windows.Forms.Label();
			this.bt_close = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.lb_portalArtikel);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.lb_portalBilder);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(472, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Im Portal";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Artikel:";
			// 
			// lb_portalArtikel
			// 
			this.lb_portalArtikel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_portalArtikel.Location = new System.Drawing.Point(184, 26);
			this.lb_portalArtikel.Name = "lb_portalArtikel";
			this.lb_portalArtikel.Size = new System.Drawing.Size(80, 16);
			this.lb_portalArtikel.TabIndex = 1;
			this.lb_portalArtikel.Text = "-";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(16, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Bilder:";
			// 
			// lb_portalBilder
			// 
			this.lb_portalBilder.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_portalBilder.Location = new System.Drawing.Point(184, 52);
			this.lb_portalBilder.Name = "lb_portalBilder";
			this.lb_portalBilder.Size = new System.Drawing.Size(80, 16);
			this.lb_portalBilder.TabIndex = 3;
			this.lb_portalBilder.Text = "-";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.lb_lokalArtikel);
			this.groupBox2.Controls.Add(this.lv_status);
			this.groupBox2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(8, 96);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(472, 200);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Lokal";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(16, 26);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(160, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Artikel:";
			// 
			// lb_lokalArtikel
			// 
			this.lb_lokalArtikel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_lokalArtikel.Location = new System.Drawing.Point(184, 26);
			this.lb_lokalArtikel.Name = "lb_lokalArtikel";
			this.lb_lokalArtikel.Size = new System.Drawing.Size(80, 16);
			this.lb_lokalArtikel.TabIndex = 1;
			this.lb_lokalArtikel.Text = "-";
			// 
			// lv_status
			// 
			this.lv_status.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1,
																						this.columnHeader2});
			this.lv_status.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lv_status.FullRowSelect = true;
			this.lv_status.GridLines = true;
			this.lv_status.View = System.Windows.Forms.View.Details;
			this.lv_status.Location = new System.Drawing.Point(16, 52);
			this.lv_status.Name = "lv_status";
			this.lv_status.Size = new System.Drawing.Size(440, 136);
			this.lv_status.TabIndex = 2;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Status";
			this.columnHeader1.Width = 300;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Anzahl";
			this.columnHeader2.Width = 100;
			// 
			// lb_meldung
			// 
			this.lb_meldung.ForeColor = System.Drawing.Color.Red;
			this.lb_meldung.Location = new System.Drawing.Point(8, 304);
			this.lb_meldung.Name = "lb_meldung";
			this.lb_meldung.Size = new System.Drawing.Size(472, 36);
			this.lb_meldung.TabIndex = 2;
			// 
			// bt_close
			// 
			this.bt_close.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bt_close.Location = new System.Drawing.Point(8, 348);
			this.bt_close.Name = "bt_close";
			this.bt_close.Size = new System.Drawing.Size(88, 23);
			this.bt_close.TabIndex = 3;
			this.bt_close.Text = "&Schließen";
			// 
			// WebStatistikForm
			// 
			this.AcceptButton = this.bt_close;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.bt_close;
			this.ClientSize = new System.Drawing.Size(486, 379);
			this.Controls.Add(this.bt_close);
			this.Controls.Add(this.lb_meldung);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WebStatistikForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Webportal - Statistik";
			this.Load += new System.EventHandler(this.WebStatistikForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void WebStatistikForm_Load(object sender, System.EventArgs e)
		{
			lokaleStatistik();
			portalStatistik();
		}

		/// <summary>
		/// Artikel der lokalen Datenbank, gesamt und je Status
		/// </summary>
		private void lokaleStatistik()
		{
			DatArtikelListe liste = new DatArtikelListe(sysMainObj.konfig);
			DatArtikelVorgaben vorgaben = new DatArtikelVorgaben();
			TreeView kategorien = new TreeView();
			SortedList anzahlJeStatus = new SortedList();
			DatArtikel artikel = null;

			// Taken from getAnzahl before read runs, so it does not come from the list that is
			// counted per status below.
			lb_lokalArtikel.Text = liste.getAnzahl().ToString();

			// alle Kategorien, alle Status
			sysMainObj.kategorieListe.fillToTreeCtrl(kategorien);
			// Checks every node at every depth, so the selection handed to the read covers all
			// categories.
			alleAuswaehlen(kategorien.Nodes);
			vorgaben.setDefaults();
			vorgaben.fillKategorieAuswahl(kategorien);
			if (!liste.read(vorgaben, false))
			{
				lb_meldung.Text = liste.getUserErrorText();
				logError(liste.getInternErrorText());
				return;
			}
			foreach (object eintrag in liste.artikelListe)
			{
				artikel = (DatArtikel)eintrag;
				// Counts per status in a SortedList keyed by the status number, so rows appear in
				// ascending order; statuses 2, 1, 2 give 1 → 1 and 2 → 2.
				anzahlJeStatus[artikel.status] = (anzahlJeStatus.ContainsKey(artikel.status) ? (int)anzahlJeStatus[artikel.status] : 0) + 1;
			}
			lv_status.Items.Clear();
			foreach (DictionaryEntry anzahl in anzahlJeStatus)
			{
				// Reuses the last article that was read only to format text: its status is
				// overwritten so getArtikelStatusText yields the text for each key. With an empty
				// list this loop has no entries, so the null artikel is never touched.
				artikel.status = (int)anzahl.Key;
				lv_status.Items.Add(new ListViewItem(new string[] { artikel.getArtikelStatusText(), anzahl.Value.ToString() }));
			}
		}

		private void alleAuswaehlen(TreeNodeCollection knoten)
		{
			foreach (TreeNode node in knoten)
			{
				node.Checked = true;
				alleAuswaehlen(node.Nodes);
			}
		}

		/// <summary>
		/// Artikel und Bilder, die das Portal fuer den Benutzer fuehrt
		/// </summary>
		private void portalStatistik()
		{
			webservices.resultArtikelStatus result = null;
			int bilder = 0;

			// Without a user name the portal is not contacted at all.
			if (sysMainObj.konfig.userName.Length == 0)
			{
				lb_meldung.Text = "Für den Abruf fehlen die Zugangsdaten zum Portal (Programm - Einstellungen).";
				return;
			}

			try
			{
				result = new webservices.dorvador().getArtikelStatus(sysMainObj.konfig.userName, sysMainObj.konfig.userKw, "vendor.example:5036");
				if (result.resultCode != 0)
				{
					setUserError(result.resultText);
					lb_meldung.Text = result.resultText;
					return;
				}
				foreach (webservices.artikelStatus status in result.datenListe)
				{
					// Counts the commas in webBilder: "4,7," splits into three parts and adds 2,
					// and an empty string adds 0.
					bilder += status.webBilder.Split(',').Length - 1;
				}
				lb_portalArtikel.Text = result.datenListe.Length.ToString();
				lb_portalBilder.Text = bilder.ToString();
			}
			catch (Exception ex)
			{
				// Any exception from the call, such as a transport or SOAP error, ends here; the
				// label shows the fixed user text followed by the exception message.
				setUserError("Fehler beim Abruf der Statistik vom Portal.");
				addInternErrorText(ex.Message);
				lb_meldung.Text = getUserErrorText() + " " + ex.Message;
			}
		}

		#region ILogging Member

		/// <summary>
		/// Each log method checks its level first and swallows any exception from log4net, so
		/// logging never interrupts the form.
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

		/// <summary>
		/// Both setters record the text in err and also log it at error level.
		/// </summary>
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
