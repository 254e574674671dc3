using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RallaTro
{
	public class BackupForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be assigned before the form is shown, because Load and Closing dereference it.
		/// </summary>
		public sysMainDaten sysMainObj;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lb_backupPath;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.Button bt_pfadAuswahl;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ListBox backupFileListBox;
		private System.Windows.Forms.Button bt_start;
		private System.Windows.Forms.Button bt_close;
		private System.Windows.Forms.HelpProvider helpProvider1;

		private System.Windows.Forms.Button bt_hilfe;
		private System.Windows.Forms.Button bt_cancel;
		private System.ComponentModel.Container components = null;

		public BackupForm()
		{
			InitializeComponent();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BackupForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.bt_pfadAuswahl = new System.Windows.Forms.Button();
			this.lb_backupPath = new System.Windows.Forms.Label();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.backupFileListBox = new System.Windows.Forms.ListBox();
			this.bt_start = new System.Windows.Forms.Button();
			this.bt_close = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.bt_hilfe = new System.Windows.Forms.Button();
			this.bt_cancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.bt_pfadAuswahl);
			this.groupBox1.Controls.Add(this.lb_backupPath);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(472, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Sicherungsverzeichnis";
			// 
			// bt_pfadAuswahl
			// 
			this.bt_pfadAuswahl.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_pfadAuswahl.Location = new System.Drawing.Point(376, 48);
			this.bt_pfadAuswahl.Name = "bt_pfadAuswahl";
			this.bt_pfadAuswahl.Size = new System.Drawing.Size(88, 23);
			this.bt_pfadAuswahl.TabIndex = 1;
			this.bt_pfadAuswahl.Text = "Aus&wählen";
			this.bt_pfadAuswahl.Click += new System.EventHandler(this.bt_pfadAuswahl_Click);
			// 
			// lb_backupPath
			// 
			this.lb_backupPath.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lb_backupPath.Location = new System.Drawing.Point(8, 24);
			this.lb_backupPath.Name = "lb_backupPath";
			this.lb_backupPath.Size = new System.Drawing.Size(456, 20);
			this.lb_backupPath.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.backupFileListBox);
			this.groupBox2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(8, 96);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(472, 136);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Sicherung der Dateien";
			// 
			// backupFileListBox
			// 
			this.backupFileListBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.backupFileListBox.ItemHeight = 16;
			this.backupFileListBox.Location = new System.Drawing.Point(8, 24);
			this.backupFileListBox.Name = "backupFileListBox";
			this.backupFileListBox.Size = new System.Drawing.Size(456, 100);
			this.backupFileListBox.TabIndex = 0;
			// 
			// bt_start
			// 
			this.bt_start.Location = new System.Drawing.Point(8, 240);
			this.bt_start.Name = "bt_start";
			this.bt_start.Size = new System.Drawing.Size(88, 23);
			this.bt_start.TabIndex = 2;
			this.bt_start.Text = "&Start";
			this.bt_start.Click += new System.EventHandler(this.bt_start_Click);
			// 
			// bt_close
			// 
			this.bt_close.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bt_close.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_close.ForeColor = System.Drawing.Color.Red;
			this.bt_close.Location = new System.Drawing.Point(8, 240);
			this.bt_close.Name = "bt_close";
			this.bt_close.Size = new System.Drawing.Size(88, 23);
			this.bt_close.TabIndex = 3;
			this.bt_close.Text = "&Schließen";
			this.bt_close.Visible = false;
			// 
			// bt_hilfe
			// 
			this.bt_hilfe.Location = new System.Drawing.Point(384, 240);
			this.bt_hilfe.Name = "bt_hilfe";
			this.bt_hilfe.Size = new System.Drawing.Size(96, 23);
			this.bt_hilfe.TabIndex = 34;
			this.bt_hilfe.Text = "&Hilfe";
			this.bt_hilfe.Click += new System.EventHandler(this.bt_hilfe_Click);
			// 
			// bt_cancel
			// 
			this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_cancel.Location = new System.Drawing.Point(199, 240);
			this.bt_cancel.Name = "bt_cancel";
			this.bt_cancel.Size = new System.Drawing.Size(88, 23);
			this.bt_cancel.TabIndex = 35;
			this.bt_cancel.Text = "&Abbrechen";
			// 
			// BackupForm
			// 
			this.AcceptButton = this.bt_close;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.bt_cancel;
			this.ClientSize = new System.Drawing.Size(486, 275);
			this.Controls.Add(this.bt_cancel);
			this.Controls.Add(this.bt_hilfe);
			this.Controls.Add(this.bt_close);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.bt_start);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "BackupForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "rallaTro - Datensicherung";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BackupForm_Closing);
			this.Load += new System.EventHandler(this.BackupForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void BackupForm_Load(object sender, System.EventArgs e)
		{
			this.lb_backupPath.Text = this.sysMainObj.lastBackupPath;
			// Sichern in aktuellem Verzeichnis
			if (this.lb_backupPath.Text.Length == 0) 
			{
				this.lb_backupPath.Text = Application.StartupPath + "\\";
			}
			// Help initialisieren
			this.helpProvider1.HelpNamespace = "dorvador.chm";
			this.helpProvider1.SetShowHelp(this, true);
			this.helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
			// bt_hilfe_Click reads this keyword back, so F1 and the Hilfe button open the same
			// topic.
			this.helpProvider1.SetHelpKeyword(this, "html/oldt8bku.htm");
		}

		private void bt_pfadAuswahl_Click(object sender, System.EventArgs e)
		{
			this.folderBrowserDialog1.SelectedPath = this.lb_backupPath.Text;
			// Sichern in aktuellem Verzeichnis
			if (this.lb_backupPath.Text.Length == 0) 
			{
				this.folderBrowserDialog1.SelectedPath = Application.StartupPath + "\\";
			}
			if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK) 
			{
				lb_backupPath.Text = this.folderBrowserDialog1.SelectedPath;
			}
		}

		private void bt_start_Click(object sender, System.EventArgs e)
		{
			string backupPath = "";
			DatBackup datBakObj = null;

			try 
			{
				backupPath = this.lb_backupPath.Text;
				datBakObj = new DatBackup(sysMainObj.konfig);
				// Blocks further clicks and input while doBackup runs.
				this.Enabled = false;
				// Datensicherung durchführen
				if (!datBakObj.doBackup(backupPath, ref this.backupFileListBox)) 
				{
					MessageBox.Show(datBakObj.getUserErrorText()+"\r\n"+datBakObj.getInternErrorText(),
						Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				} 
				else 
				{
					// Erstellung des Backup ohne Fehler, Datensicherungsdatum setzen
					sysMainObj.lastBackup = DateTime.Now;
				}
				// The buttons swap whether or not doBackup succeeded, so each dialog run allows
				// one backup. bt_close takes bt_start's place and returns OK. An exception skips
				// this swap, leaving Start available for another try.
				bt_start.Visible = false;
				bt_cancel.Visible = false;
				bt_close.Visible = true;
			} 
			catch (Exception ex) 
			{
				MessageBox.Show("Fehler beim Aufruf der Datensicherung.\r\n"+ex.Message,
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			} 
			finally 
			{
				// Runs after an exception too, so the form never stays disabled.
				this.Enabled = true;
			}
		}

		private void BackupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Stores the path on every close, including Cancel, so the next opening starts there.
			sysMainObj.lastBackupPath = lb_backupPath.Text;
		}
		private void bt_hilfe_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Topic,
				helpProvider1.GetHelpKeyword(this));
		}
	}
}
