/*
 * Dialog that collects the portal login and the choice between fetching categories and syncing
 * articles, then calls doAbgleich on a webAbgleichThread directly from the click handler and
 * applies what it returns. The caller sets sysMainObj before showing the dialog. Load fills the
 * login from its konfig, and a successful run writes a changed login and advertising text back
 * there with mustSave set. After a good run the dialog flags mustKategorienRefresh if categories
 * were fetched, shows any result message, opens WebAbgleichToDoForm when work is left over, and
 * closes with OK.
 */
using System;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Datenabgleich mit dem Portal: Kategorien abholen, Artikel und Bilder abgleichen.
	/// </summary>
	public class AbgleichForm : System.Windows.Forms.Form, IError, ILogging
	{
		/// <summary>
		/// Must be set by the caller before the form loads, because Load dereferences it without a
		/// check.
		/// </summary>
		public sysMainDaten sysMainObj;
		public DatArtikelListe artikelListe;
		/// <summary>
		/// The caller reads this after the dialog closes; it becomes true only after a successful
		/// run that included the category fetch.
		/// </summary>
		public bool mustKategorienRefresh;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox cb_kategorien;
		private System.Windows.Forms.CheckBox cb_artikel;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tb_userName;
		private System.Windows.Forms.TextBox tb_userPwd;
		private System.Windows.Forms.ProgressBar progressBarAbgleich;
		private System.Windows.Forms.Label lb_status;
		private System.Windows.Forms.Button bt_start;
		private System.Windows.Forms.Button bt_cancel;
		private System.Windows.Forms.Button bt_hilfe;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.ComponentModel.Container components = null;

		private Error err = null;
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		public AbgleichForm()
		{
			InitializeComponent();
			err = new Error();
			mustKategorienRefresh = false;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AbgleichForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cb_kategorien = new System.Windows.Forms.CheckBox();
			this.cb_artikel = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tb_userName = new System.Windows.Forms.TextBox();
			this.tb_userPwd = new System.Windows.Forms.TextBox();
			this.progressBarAbgleich = new System.Windows.Forms.ProgressBar();
			this.lb_status = new System.Windows.Forms.Label();
			this.bt_start = new System.Windows.Forms.Button();
			this.bt_cancel = new System.Windows.Forms.Button();
			this.bt_hilfe = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cb_kategorien);
			this.groupBox1.Controls.Add(this.cb_artikel);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(472, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Was soll abgeglichen werden?";
			// 
			// cb_kategorien
			// 
			this.cb_kategorien.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cb_kategorien.Location = new System.Drawing.Point(16, 24);
			this.cb_kategorien.Name = "cb_kategorien";
			this.cb_kategorien.Size = new System.Drawing.Size(440, 20);
			this.cb_kategorien.TabIndex = 0;
			this.cb_kategorien.Text = "Artikel&kategorien vom Portal abholen";
			// 
			// cb_artikel
			// 
			this.cb_artikel.Checked = true;
			this.cb_artikel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cb_artikel.Location = new System.Drawing.Point(16, 48);
			this.cb_artikel.Name = "cb_artikel";
			this.cb_artikel.Size = new System.Drawing.Size(440, 20);
			this.cb_artikel.TabIndex = 1;
			this.cb_artikel.Text = "&Artikel und Bilder abgleichen";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.tb_userName);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.tb_userPwd);
			this.groupBox2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(8, 96);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(472, 88);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Anmeldung am Portal";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Benutzername:";
			// 
			// tb_userName
			// 
			this.tb_userName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_userName.Location = new System.Drawing.Point(144, 24);
			this.tb_userName.Name = "tb_userName";
			this.tb_userName.Size = new System.Drawing.Size(200, 22);
			this.tb_userName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(16, 58);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Passwort:";
			// 
			// tb_userPwd
			// 
			this.tb_userPwd.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_userPwd.Location = new System.Drawing.Point(144, 56);
			this.tb_userPwd.Name = "tb_userPwd";
			this.tb_userPwd.PasswordChar = '*';
			this.tb_userPwd.Size = new System.Drawing.Size(200, 22);
			this.tb_userPwd.TabIndex = 3;
			// 
			// progressBarAbgleich
			// 
			this.progressBarAbgleich.Location = new System.Drawing.Point(10, 196);
			this.progressBarAbgleich.Name = "progressBarAbgleich";
			this.progressBarAbgleich.Size = new System.Drawing.Size(300, 8);
			this.progressBarAbgleich.TabIndex = 2;
			// 
			// lb_status
			// 
			this.lb_status.Location = new System.Drawing.Point(320, 192);
			this.lb_status.Name = "lb_status";
			this.lb_status.Size = new System.Drawing.Size(160, 16);
			this.lb_status.TabIndex = 3;
			// 
			// bt_start
			// 
			this.bt_start.Location = new System.Drawing.Point(8, 216);
			this.bt_start.Name = "bt_start";
			this.bt_start.Size = new System.Drawing.Size(152, 23);
			this.bt_start.TabIndex = 4;
			this.bt_start.Text = "Abgleich &starten";
			this.bt_start.Click += new System.EventHandler(this.bt_start_Click);
			// 
			// bt_cancel
			// 
			this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_cancel.Location = new System.Drawing.Point(199, 216);
			this.bt_cancel.Name = "bt_cancel";
			this.bt_cancel.Size = new System.Drawing.Size(88, 23);
			this.bt_cancel.TabIndex = 5;
			this.bt_cancel.Text = "&Abbrechen";
			// 
			// bt_hilfe
			// 
			this.bt_hilfe.Location = new System.Drawing.Point(384, 216);
			this.bt_hilfe.Name = "bt_hilfe";
			this.bt_hilfe.Size = new System.Drawing.Size(96, 23);
			this.bt_hilfe.TabIndex = 6;
			this.bt_hilfe.Text = "&Hilfe";
			this.bt_hilfe.Click += new System.EventHandler(this.bt_hilfe_Click);
			// 
			// AbgleichForm
			// 
			this.AcceptButton = this.bt_start;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.bt_cancel;
			this.ClientSize = new System.Drawing.Size(486, 247);
			this.Controls.Add(this.bt_hilfe);
			this.Controls.Add(this.bt_cancel);
			this.Controls.Add(this.bt_start);
			this.Controls.Add(this.lb_status);
			this.Controls.Add(this.progressBarAbgleich);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AbgleichForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Webportal - Datenabgleich";
			this.Load += new System.EventHandler(this.AbgleichForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The help topic is registered for F1 through HelpProvider, and bt_hilfe_Click reads the
		/// same keyword back, so both open the same page.
		/// </summary>
		private void AbgleichForm_Load(object sender, System.EventArgs e)
		{
			tb_userName.Text = sysMainObj.konfig.userName;
			tb_userPwd.Text = sysMainObj.konfig.userKw;
			// ohne Kategorien muessen sie zuerst geholt werden
			cb_kategorien.Checked = !sysMainObj.isStammdatenKomplett;

			helpProvider1.HelpNamespace = "dorvador.chm";
			helpProvider1.SetShowHelp(this, true);
			helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
			helpProvider1.SetHelpKeyword(this, "html/oldt4nfs.htm");
		}

		private void bt_start_Click(object sender, System.EventArgs e)
		{
			webAbgleichThread abgleich = null;
			WebAbgleichToDoForm toDoForm = null;

			// Only a blank user name is rejected here; an empty password is passed on to the
			// portal.
			if (tb_userName.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Bitte geben Sie Ihren Benutzernamen für das Portal ein.",
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				tb_userName.Focus();
				return;
			}
			if (!cb_kategorien.Checked && !cb_artikel.Checked)
			{
				MessageBox.Show(this, "Bitte wählen Sie aus, was abgeglichen werden soll.",
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Anmeldung merken
			if (sysMainObj.konfig.userName != tb_userName.Text || sysMainObj.konfig.userKw != tb_userPwd.Text)
			{
				sysMainObj.konfig.userName = tb_userName.Text;
				sysMainObj.konfig.userKw = tb_userPwd.Text;
				sysMainObj.konfig.mustSave = true;
			}

			// The form stays disabled while doAbgleich runs, so no second run can start. The
			// finally block re-enables it even if the run throws, and in that case the exception
			// leaves the handler before any result is read.
			try
			{
				this.Enabled = false;
				this.Cursor = Cursors.WaitCursor;

				abgleich = new webAbgleichThread(sysMainObj.konfig);
				abgleich.sysMainObj = sysMainObj;
				// The run gets this form's status label, progress bar and the form itself. The
				// login is taken from the text boxes, not from konfig, so edits are used as typed.
				abgleich.statusLabel = lb_status;
				abgleich.progressBar = progressBarAbgleich;
				abgleich.parentForm = this;
				abgleich.userName = tb_userName.Text;
				abgleich.userPwd = tb_userPwd.Text;
				abgleich.kategorieAbgleich = cb_kategorien.Checked;
				abgleich.artikelAbgleich = cb_artikel.Checked;
				abgleich.doAbgleich();
			}
			finally
			{
				this.Cursor = Cursors.Default;
				this.Enabled = true;
			}

			// Fehler hat der Abgleich bereits gemeldet
			if (abgleich.getIsError())
			{
				logError(abgleich.getUserErrorText() + "\r\n" + abgleich.getInternErrorText());
				return;
			}

			// The flag follows the run's own kategorieAbgleich value, not the checkbox.
			if (abgleich.kategorieAbgleich)
			{
				mustKategorienRefresh = true;
			}
			// A null werbeText means the run delivered none and the stored text is kept. Only a
			// changed text marks the configuration for saving.
			if (abgleich.werbeText != null && abgleich.werbeText != sysMainObj.konfig.werbeText)
			{
				sysMainObj.konfig.werbeText = abgleich.werbeText;
				sysMainObj.konfig.mustSave = true;
			}
			sysMainObj.lastWebabgleich = DateTime.Now;

			if (abgleich.resultMessage.Length > 0)
			{
				MessageBox.Show(this, abgleich.resultMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			// The to-do form gets the same login the run used, read back from the run object.
			if (abgleich.artikelAbgleichToDoListe.Count > 0)
			{
				toDoForm = new WebAbgleichToDoForm();
				toDoForm.toDoListe = abgleich.artikelAbgleichToDoListe;
				toDoForm.sysMainObj = sysMainObj;
				toDoForm.userName = abgleich.userName;
				toDoForm.userPwd = abgleich.userPwd;
				toDoForm.ShowDialog(this);
			}

			// Setting DialogResult closes the modal dialog with OK. The error return above leaves
			// the dialog open for another try.
			DialogResult = DialogResult.OK;
		}

		private void bt_hilfe_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Topic,
				helpProvider1.GetHelpKeyword(this));
		}

		#region ILogging Member

		/// <summary>
		/// Every logging method swallows its own exceptions, so a failing logger never interrupts
		/// the dialog.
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
		/// Stores the error and also writes it to the log at error level; addInternErrorText does
		/// the same for internal details.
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
