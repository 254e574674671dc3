/*
 * Small modal dialog that shows the program name and version. OK is both the accept and the cancel
 * button, so Enter and Escape each close it.
 */
using System;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Programminfo: Name und Version des Programms.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lb_programm;
		private System.Windows.Forms.Label lb_version;
		private System.Windows.Forms.Button bt_ok;
		private System.ComponentModel.Container components = null;

		public AboutForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
			this.lb_programm = new System.Windows.Forms.Label();
			this.lb_version = new System.Windows.Forms.Label();
			this.bt_ok = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lb_programm
			// 
			this.lb_programm.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_programm.Location = new System.Drawing.Point(16, 16);
			this.lb_programm.Name = "lb_programm";
			this.lb_programm.Size = new System.Drawing.Size(296, 24);
			this.lb_programm.TabIndex = 0;
			this.lb_programm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lb_version
			// 
			this.lb_version.Location = new System.Drawing.Point(16, 48);
			this.lb_version.Name = "lb_version";
			this.lb_version.Size = new System.Drawing.Size(296, 16);
			this.lb_version.TabIndex = 1;
			this.lb_version.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// bt_ok
			// 
			this.bt_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bt_ok.Location = new System.Drawing.Point(120, 80);
			this.bt_ok.Name = "bt_ok";
			this.bt_ok.Size = new System.Drawing.Size(88, 23);
			this.bt_ok.TabIndex = 2;
			this.bt_ok.Text = "&OK";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.bt_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.bt_ok;
			this.ClientSize = new System.Drawing.Size(328, 115);
			this.Controls.Add(this.bt_ok);
			this.Controls.Add(this.lb_version);
			this.Controls.Add(this.lb_programm);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Über den dorvador-Client";
			this.Load += new System.EventHandler(this.AboutForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void AboutForm_Load(object sender, System.EventArgs e)
		{
			// Both texts come from the assembly attributes that Application reads, filled in each
			// time the form loads.
			lb_programm.Text = Application.ProductName;
			lb_version.Text = "Version " + Application.ProductVersion;
		}
	}
}
