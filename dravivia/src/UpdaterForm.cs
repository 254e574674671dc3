/*
 * Downloads one program version from a web service and swaps it in for rallatro.exe and
 * dorvador.chm in the startup folder. Main passes the version from the command line into
 * updateVersion before the form runs, and the Load handler shows it. All update work runs in the
 * button click on the UI thread. Existing files are first renamed to .ex_ and .ch_ backups, the
 * new files are moved into place, and the backups are deleted last. If any step throws, the
 * renamed backups are restored, and the program exits after the click whether the update succeeded
 * or not.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace dravivia
{
	public class UpdaterForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lb_version;
		/// <summary>
		/// Filled by Main from the first command-line argument. Sent to the web service as the
		/// requested version.
		/// </summary>
		public string updateVersion="";
		private System.Windows.Forms.ProgressBar progressBar1;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button bt_updateStart;

		public UpdaterForm()
		{
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designers
			//
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UpdaterForm));
			this.label1 = new System.Windows.Forms.Label();
			this.lb_version = new System.Windows.Forms.Label();
			this.bt_updateStart = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Update auf Version:";
			// 
			// lb_version
			// 
			this.lb_version.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_version.Location = new System.Drawing.Point(144, 16);
			this.lb_version.Name = "lb_version";
			this.lb_version.Size = new System.Drawing.Size(128, 16);
			this.lb_version.TabIndex = 1;
			// 
			// bt_updateStart
			// 
			this.bt_updateStart.Location = new System.Drawing.Point(312, 8);
			this.bt_updateStart.Name = "bt_updateStart";
			this.bt_updateStart.Size = new System.Drawing.Size(104, 23);
			this.bt_updateStart.TabIndex = 2;
			this.bt_updateStart.Text = "Update starten";
			this.bt_updateStart.Click += new System.EventHandler(this.bt_updateStart_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 48);
			this.progressBar1.Maximum = 4;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(400, 16);
			this.progressBar1.TabIndex = 3;
			this.progressBar1.Visible = false;
			// 
			// UpdaterForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(432, 69);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.bt_updateStart);
			this.Controls.Add(this.lb_version);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "UpdaterForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "dorvador-Client - Updateprogramm";
			this.Load += new System.EventHandler(this.UpdaterForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			// Without a version argument there is nothing to request, so the program shows an
			// error and returns before any form is created.
			if (args.Length == 0)
			{
				MessageBox.Show("Das Programm wurde nicht ordnungsgemäß aufgerufen.",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
				Application.Exit();
				return;
			}

			UpdaterForm updaterForm = new UpdaterForm();
			// Must be set before Application.Run, because the Load handler copies it into
			// lb_version.
			updaterForm.updateVersion=args[0];
			Application.Run(updaterForm);	
		}

		private void UpdaterForm_Load(object sender, System.EventArgs e)
		{
			lb_version.Text=updateVersion;
		}

		/// <summary>
		/// The progress bar runs from 0 to 4. It is set to 1 before the web call, 2 before the exe
		/// is written, 3 before the help file is written, and 4 after the swap.
		/// </summary>
		private void bt_updateStart_Click(object sender, System.EventArgs e)
		{
			webservices.resultGetProgramm rgp=null;
			webservices.dorvador dorvador=null;
			string exefile="";
			string helpfile="";
			System.IO.FileStream fs=null;
			System.IO.FileInfo fi=null;
			bool exeUmbenannt=false;
			bool hilfeUmbenannt=false;

			try
			{
				progressBar1.Visible=true;
				progressBar1.Value=1;
				// Work runs on the UI thread, so DoEvents is needed for the bar to repaint before
				// the blocking web call.
				Application.DoEvents();

				dorvador = new dravivia.webservices.dorvador();
				
				rgp=dorvador.getProgramm(updateVersion);
				// A nonzero resultCode becomes an exception carrying the server's text. At that
				// point nothing on disk has been touched.
				if (rgp.resultCode!=0)
				{
					throw new Exception(rgp.resultText);
				}

				// Files are named after the returned progVers. For example, progVers "2.1" gives
				// "2.1.exe" and "2.1.chm" in the startup folder.
				exefile=Application.StartupPath+"\\"+rgp.progDaten.progVers+".exe";
				helpfile=Application.StartupPath+"\\"+rgp.progDaten.progVers+".chm";

				progressBar1.Value=2;
				fs=new System.IO.FileStream(exefile,System.IO.FileMode.Create,System.IO.FileAccess.Write,System.IO.FileShare.Write);
				fs.Write(rgp.progDaten.progDaten,0,rgp.progDaten.progDaten.Length);
				fs.Close();
				fs=null;

				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();

				progressBar1.Value=3;
				fs=new System.IO.FileStream(helpfile,System.IO.FileMode.Create,System.IO.FileAccess.Write,System.IO.FileShare.Write);
				fs.Write(rgp.progDaten.helpDaten,0,rgp.progDaten.helpDaten.Length);
				fs.Close();
				fs=null;

				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();

				// Each flag is set right after its rename succeeds. The catch block uses these
				// flags to restore only the backups that actually exist.
				fi=new System.IO.FileInfo(Application.StartupPath+"\\rallatro.exe");
				if (!fi.Exists) throw new Exception("Fehler beim Umbennen der bestehenden Programmdatei");
				fi.MoveTo(Application.StartupPath+"\\rallatro.ex_");
				exeUmbenannt=true;
				fi=null;

				fi=new System.IO.FileInfo(Application.StartupPath+"\\dorvador.chm");
				if (!fi.Exists) throw new Exception("Fehler beim Umbennen der bestehenden Hilfedatei");
				fi.MoveTo(Application.StartupPath+"\\dorvador.ch_");
				hilfeUmbenannt=true;
				fi=null;

				fi=new System.IO.FileInfo(exefile);
				if (!fi.Exists) throw new Exception("Fehler beim Umbennen der neuen Programmdatei");
				fi.MoveTo(Application.StartupPath+"\\rallatro.exe");
				fi=null;

				fi=new System.IO.FileInfo(helpfile);
				if (!fi.Exists) throw new Exception("Fehler beim Umbennen der neuen Programmdatei");
				fi.MoveTo(Application.StartupPath+"\\dorvador.chm");
				fi=null;

				// Backups are deleted only after both new files sit under the original names.
				fi=new System.IO.FileInfo(Application.StartupPath+"\\rallatro.ex_");
				if (!fi.Exists) throw new Exception("Fehler beim Löschen der bestehenden Programmdatei");
				fi.Delete();
				fi=null;
				fi=new System.IO.FileInfo(Application.StartupPath+"\\dorvador.ch_");
				if (!fi.Exists) throw new Exception("Fehler beim Löschen der bestehenden Hilfedatei");
				fi.Delete();

				progressBar1.Value=4;
				if (MessageBox.Show("Das Update wurde erfolgreich durchgeführt\r\n"+
					"Soll das aktualisierte Programm gestartet werden?",
					Application.ProductName,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// exefile is rebuilt because its file was already moved to rallatro.exe.
					exefile=System.IO.Path.Combine(Application.StartupPath, "rallatro.exe");
					System.Diagnostics.Process.Start(exefile);
				}
			}
			catch (Exception ex)
			{
				// bestehende Dateien wieder an ihren Platz, damit das Programm weiter startet
				if (exeUmbenannt && System.IO.File.Exists(Application.StartupPath+"\\rallatro.ex_"))
				{
					// Any new file already moved in under the original name is removed first, so
					// the backup can be moved back.
					System.IO.File.Delete(Application.StartupPath+"\\rallatro.exe");
					System.IO.File.Move(Application.StartupPath+"\\rallatro.ex_",Application.StartupPath+"\\rallatro.exe");
				}
				if (hilfeUmbenannt && System.IO.File.Exists(Application.StartupPath+"\\dorvador.ch_"))
				{
					System.IO.File.Delete(Application.StartupPath+"\\dorvador.chm");
					System.IO.File.Move(Application.StartupPath+"\\dorvador.ch_",Application.StartupPath+"\\dorvador.chm");
				}
				MessageBox.Show("Fehler beim Update.\r\n"+ex.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
				progressBar1.Visible=false;
				// Because Exit runs in finally, the updater closes after a single attempt.
				Application.Exit();
			}
		}
	}
}
