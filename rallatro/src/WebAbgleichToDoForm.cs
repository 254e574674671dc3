using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Webabgleichliste für alle anstehenden (noch zu erledigenden) Webabgleich-Aufgaben.
	/// </summary>
	public class WebAbgleichToDoForm : System.Windows.Forms.Form, IError, ILogging
	{
		public sysMainDaten sysMainObj;
		public System.Collections.ArrayList toDoListe;
		public string  userName = "";
		public string  userPwd = "";
		private bool canClose;
		private ListView toDoListView;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private GroupBox groupBox1;
		private ColumnHeader columnHeader3;
		private Button bt_cancel;
		private Button bt_hilfe;
		private System.Windows.Forms.ProgressBar progressBarAbgleich;
		private System.Windows.Forms.Label lb_status;
		private System.Windows.Forms.Button bt_abgleich;
		private System.Windows.Forms.Button bt_close;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Static, so all instances share one Error. Each constructor call replaces it, which
		/// resets the error state for any form already open.
		/// </summary>
		static Error err = null;
		/// <summary>
		/// The logger is named after this class, found by reflection.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		public WebAbgleichToDoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			err = new Error();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebAbgleichToDoForm));
			this.toDoListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.bt_abgleich = new System.Windows.Forms.Button();
			this.bt_cancel = new System.Windows.Forms.Button();
			this.bt_hilfe = new System.Windows.Forms.Button();
			this.progressBarAbgleich = new System.Windows.Forms.ProgressBar();
			this.lb_status = new System.Windows.Forms.Label();
			this.bt_close = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// toDoListView
			// 
			this.toDoListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.columnHeader1,
																						   this.columnHeader2,
																						   this.columnHeader3});
			this.toDoListView.FullRowSelect = true;
			this.toDoListView.GridLines = true;
			this.toDoListView.Location = new System.Drawing.Point(16, 32);
			this.toDoListView.MultiSelect = false;
			this.toDoListView.Name = "toDoListView";
			this.toDoListView.Size = new System.Drawing.Size(648, 248);
			this.toDoListView.TabIndex = 0;
			this.toDoListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Element";
			this.columnHeader1.Width = 200;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Was zu tun ist";
			this.columnHeader2.Width = 230;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Status";
			this.columnHeader3.Width = 190;
			// 
			// groupBox1
			// 
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(664, 280);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Liste der durchzuführenden Abgleichaufgaben";
			// 
			// bt_abgleich
			// 
			this.bt_abgleich.Location = new System.Drawing.Point(8, 320);
			this.bt_abgleich.Name = "bt_abgleich";
			this.bt_abgleich.Size = new System.Drawing.Size(152, 23);
			this.bt_abgleich.TabIndex = 2;
			this.bt_abgleich.Text = "Abgleich durchführen";
			this.bt_abgleich.Click += new System.EventHandler(this.bt_abgleich_Click);
			// 
			// bt_cancel
			// 
			this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_cancel.Location = new System.Drawing.Point(320, 320);
			this.bt_cancel.Name = "bt_cancel";
			this.bt_cancel.Size = new System.Drawing.Size(80, 23);
			this.bt_cancel.TabIndex = 3;
			this.bt_cancel.Text = "&Abbrechen";
			// 
			// bt_hilfe
			// 
			this.bt_hilfe.Location = new System.Drawing.Point(576, 320);
			this.bt_hilfe.Name = "bt_hilfe";
			this.bt_hilfe.Size = new System.Drawing.Size(96, 23);
			this.bt_hilfe.TabIndex = 36;
			this.bt_hilfe.Text = "&Hilfe";
			this.bt_hilfe.Click += new System.EventHandler(this.bt_hilfe_Click);
			// 
			// progressBarAbgleich
			// 
			this.progressBarAbgleich.Location = new System.Drawing.Point(10, 296);
			this.progressBarAbgleich.Name = "progressBarAbgleich";
			this.progressBarAbgleich.Size = new System.Drawing.Size(542, 8);
			this.progressBarAbgleich.TabIndex = 37;
			this.progressBarAbgleich.Visible = false;
			// 
			// lb_status
			// 
			this.lb_status.Location = new System.Drawing.Point(560, 292);
			this.lb_status.Name = "lb_status";
			this.lb_status.Size = new System.Drawing.Size(112, 16);
			this.lb_status.TabIndex = 38;
			this.lb_status.Text = "Abgleich läuft ...";
			this.lb_status.Visible = false;
			// 
			// bt_close
			// 
			this.bt_close.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_close.ForeColor = System.Drawing.Color.Red;
			this.bt_close.Location = new System.Drawing.Point(8, 320);
			this.bt_close.Name = "bt_close";
			this.bt_close.Size = new System.Drawing.Size(80, 23);
			this.bt_close.TabIndex = 39;
			this.bt_close.Text = "&Schließen";
			this.bt_close.Visible = false;
			this.bt_close.Click += new System.EventHandler(this.bt_close_Click);
			// 
			// WebAbgleichToDoForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(678, 347);
			this.Controls.Add(this.bt_close);
			this.Controls.Add(this.lb_status);
			this.Controls.Add(this.progressBarAbgleich);
			this.Controls.Add(this.bt_hilfe);
			this.Controls.Add(this.bt_cancel);
			this.Controls.Add(this.bt_abgleich);
			this.Controls.Add(this.toDoListView);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "WebAbgleichToDoForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Webabgleich Artikel";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WebAbgleichToDoForm_Closing);
			this.Load += new System.EventHandler(this.WebAbgleichToDoForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void WebAbgleichToDoForm_Load(object sender, System.EventArgs e)
		{
			fillToDoListe();
			// Closing stays allowed until a run starts.
			canClose = true;

			helpProvider1.HelpNamespace = "dorvador.chm";
			helpProvider1.SetShowHelp(this, true);
			helpProvider1.SetHelpNavigator(this,HelpNavigator.Topic);
			// F1 opens this topic of the help file, and bt_hilfe_Click reads the same keyword
			// back.
			helpProvider1.SetHelpKeyword(this,"html/oldt4nfs.htm");
		}


		/// <summary>
		/// Builds one row per task: the first column names the item and the second says what will
		/// be done. The task's anzeigeText gets the same first-column text and is used later in log
		/// lines. Example: an artikelGet task with web id 42 and internal id 7 shows "Web-Artikel
		/// 42" with "geänderte Daten vom Portal abholen". With internal id 0 it shows only "vom
		/// Portal abholen".
		/// </summary>
		private void fillToDoListe()
		{
			webAbgleichTodo toDoObj;
			ListViewItem lvItem = null;
			int i;
			
			try
			{
				for (i = 0; i < toDoListe.Count; i++)
				{
					toDoObj = (webAbgleichTodo) toDoListe[i];
					lvItem = new ListViewItem();
					lvItem.Tag = toDoObj;

					switch (toDoObj.abgleichArt)
					{ 
						case web_abgleich_art.web_abgleich_art_artikelAdd:
							toDoObj.anzeigeText = "lokaler Artikel " + toDoObj.artikelInternId.ToString();
							lvItem.Text =   "lokaler Artikel " + toDoObj.artikelInternId.ToString();
							lvItem.SubItems.Add("neu - zum Portal übertragen");
							break;
						case web_abgleich_art.web_abgleich_art_artikelChange:
							toDoObj.anzeigeText = "lokaler Artikel " + toDoObj.artikelInternId.ToString();
							lvItem.Text =   "lokaler Artikel " + toDoObj.artikelInternId.ToString();
							lvItem.SubItems.Add("geändert - zum Portal übertragen");
							break;
						case web_abgleich_art.web_abgleich_art_artikelDelete:
							toDoObj.anzeigeText = "lokaler Artikel " + toDoObj.artikelInternId.ToString();
							lvItem.Text =   "lokaler Artikel " + toDoObj.artikelInternId.ToString();
							lvItem.SubItems.Add("im Portal löschen");
							break;
						case web_abgleich_art.web_abgleich_art_artikelGet:
							toDoObj.anzeigeText = "Web-Artikel " + toDoObj.artikelWebId.ToString();
							lvItem.Text =   "Web-Artikel " + toDoObj.artikelWebId.ToString();
							if (toDoObj.artikelInternId > 0)
							{
								lvItem.SubItems.Add("geänderte Daten vom Portal abholen");								
							}
							else
							{
								lvItem.SubItems.Add("vom Portal abholen");
							}
							break;
						case web_abgleich_art.web_abgleich_art_bildAdd:
							toDoObj.anzeigeText = "lokales Artikelbild " + toDoObj.artikelInternId.ToString() + "/" + toDoObj.bildId;
							lvItem.Text =   "lokales Artikelbild " + toDoObj.artikelInternId.ToString() + "/" + toDoObj.bildId;
							lvItem.SubItems.Add("neu - zum Portal übertragen");
							break;
						case web_abgleich_art.web_abgleich_art_bildChange:
							toDoObj.anzeigeText = "lokales Artikelbild " + toDoObj.artikelInternId.ToString() + "/" + toDoObj.bildId;
							lvItem.Text =   "lokales Artikelbild " + toDoObj.artikelInternId.ToString() + "/" + toDoObj.bildId;
							lvItem.SubItems.Add("geändert - zum Portal übertragen");
							break;
						case web_abgleich_art.web_abgleich_art_bildDelete:
							toDoObj.anzeigeText = "lokales Artikelbild " + toDoObj.artikelInternId.ToString() + "/" + toDoObj.bildId;
							lvItem.Text =   "lokales Artikelbild " + toDoObj.artikelInternId.ToString() + "/" + toDoObj.bildId;
							lvItem.SubItems.Add("im Portal löschen");
							break;
						case web_abgleich_art.web_abgleich_art_bildGet:
							toDoObj.anzeigeText = "Web-Artikelbild " + toDoObj.artikelWebId.ToString() + "/" + toDoObj.bildId;
							lvItem.Text =   "Web-Artikelbild " + toDoObj.artikelWebId.ToString() + "/" + toDoObj.bildId;
							lvItem.SubItems.Add("vom Portal abholen");
							break;
						case web_abgleich_art.web_abgleich_art_artikelLokalDelete:
							toDoObj.anzeigeText = "lokaler Artikel " + toDoObj.artikelInternId.ToString();
							lvItem.Text =   "lokaler Artikel " + toDoObj.artikelInternId.ToString();
							lvItem.SubItems.Add("lokal löschen (nicht mehr im Portal)");
							break;
					}

					// A task whose kind matches no case leaves Text empty and gets no row, so the
					// run never reaches it.
					if (lvItem.Text.Length > 0)
					{
						toDoListView.Items.Add(lvItem);
					}
				}
			}
			catch (System.Exception)
			{
				;
			}
		}

		private void bt_abgleich_Click(object sender, System.EventArgs e)
		{
			webAbgleichTodo toDoObj;
			ListViewItem lvItem = null;
			int i;
			bool ok;
			
			progressBarAbgleich.Visible = true;
			lb_status.Visible = true;
			
			// Value is set to the row index before each task, so with 5 rows the bar moves through
			// 0 to 4.
			progressBarAbgleich.Maximum = toDoListView.Items.Count;
			progressBarAbgleich.Minimum = 0;
			progressBarAbgleich.Step    = 1;

			toDoListView.SelectedItems.Clear();
			// Disabling the form blocks input during the synchronous loop, and canClose false
			// makes Closing cancel any close attempt.
			this.Enabled = false;
			canClose = false;
			bt_abgleich.Enabled = false;

			try
			{
				for (i = 0; i < toDoListView.Items.Count; i++)
				{
					lvItem = toDoListView.Items[i];
					// Selecting and focusing the row highlights the task that is running. It is
					// deselected once its result is written.
					lvItem.Selected = true;
					toDoListView.Select();
					toDoObj = (webAbgleichTodo) lvItem.Tag;
					progressBarAbgleich.Value = i;
					// Tasks run one by one on the UI thread. A false result does not stop the
					// loop, so later tasks still run.
					ok = toDoObj.doAbgleich(sysMainObj.konfig, toDoListView, userName, userPwd);
					if (ok)
					{
						// The appended subitem fills the third column, Status.
						lvItem.SubItems.Add("OK");
						logInfo(toDoObj.anzeigeText);
					}
					else
					{
						lvItem.SubItems.Add(toDoObj.getUserErrorText());
						logError(toDoObj.anzeigeText + " / " + toDoObj.getUserErrorText());
					}
					// Repaints the list immediately, since the running loop holds up normal
					// painting.
					toDoListView.Update();
					toDoListView.EnsureVisible(i);
					lvItem.Selected = false;
				}
			}
			catch (System.Exception ex)
			{
				// Only an exception re-enables closing here. After a normal run, canClose stays
				// false until bt_close is clicked.
				this.canClose = true;
				logError("Fehler beim Webabgleich.\r\n" + ex.Message);
				MessageBox.Show(this, "Fehler beim Webabgleich.\r\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally 
			{
				// After any run, another one cannot start: the sync button is hidden, Cancel is
				// disabled, and the close button appears at the same location.
				progressBarAbgleich.Visible = false;
				lb_status.Visible = false;
				this.Enabled = true;
				bt_abgleich.Visible = false;
				bt_close.Visible = true;
				bt_cancel.Enabled = false;
			}
		}

		/// <summary>
		/// While canClose is false, every close is cancelled, including the Cancel button and the
		/// window's close box.
		/// </summary>
		private void WebAbgleichToDoForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!canClose)
			{
				e.Cancel = true;
			}
		}

		private void bt_close_Click(object sender, System.EventArgs e)
		{
			canClose = true;
			// Setting DialogResult on a modal form closes it. canClose has to be true first, or
			// Closing would cancel the close.
			DialogResult = DialogResult.OK;
		}

		private void bt_hilfe_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(this,helpProvider1.HelpNamespace,HelpNavigator.Topic,	helpProvider1.GetHelpKeyword(this));
		}


		#region ILogging Member

		/// <summary>
		/// Each log method checks its level before writing and swallows any exception from logging,
		/// so a logging failure never reaches the caller.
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

		/// <summary>
		/// All IError members delegate to the shared static err.
		/// </summary>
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
		/// Unlike Error itself, these also write the text to the error log.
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

	/// <summary>
	/// Keeps one user-facing message and a list of internal messages. setUserError overwrites the
	/// user text and sets the flag, while internal texts pile up until reset.
	/// </summary>
	public class Error
	{
		public  bool isError;
		public  System.Collections.ArrayList internErrorListe;
		public  string userErrorText = "";

		public Error()
		{
			isError = false;
			userErrorText = "";
			internErrorListe = new System.Collections.ArrayList();
		}

		public void reset()
		{
			isError = false;
			userErrorText = "";
			internErrorListe.Clear();
		}

		public void setUserError(string fehlerText)
		{
			isError = true;
			userErrorText = fehlerText;
		}

		public void addInternErrorText(string fehlerText)
		{
			internErrorListe.Add(fehlerText);		
		}

		public bool getIsError()
		{
			return isError;
		}

		public string getUserErrorText()
		{
			return userErrorText;
		}

		/// <summary>
		/// Joins the internal texts, each followed by CRLF. For example, "a" and "b" give
		/// "a\r\nb\r\n", and an empty list gives "".
		/// </summary>
		public string getInternErrorText()
		{
			string ret = "";
			int i;

			try
			{
				for (i = 0; i < internErrorListe.Count; i++)
				{
					ret += internErrorListe[i];
					ret += "\r\n";
				}
			}
			catch (System.Exception)
			{
				
				;
			}
			return ret;
		}

	}
}
