/*
 * Borderless start window that shows the assembly's product name and version, waits one 2000 ms
 * timer interval, then opens mainForm and hides itself.
 */
using System;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Startbild mit Programmname und Version; oeffnet nach kurzer Zeit das Hauptfenster.
	/// Das Programm endet mit dem Hauptfenster (Application.Exit).
	/// </summary>
	public class splashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lb_programm;
		private System.Windows.Forms.Label lb_version;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		public splashForm()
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(splashForm));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lb_programm = new System.Windows.Forms.Label();
			this.lb_version = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(400, 240);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// lb_programm
			// 
			this.lb_programm.BackColor = System.Drawing.Color.White;
			this.lb_programm.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_programm.Location = new System.Drawing.Point(16, 160);
			this.lb_programm.Name = "lb_programm";
			this.lb_programm.Size = new System.Drawing.Size(368, 32);
			this.lb_programm.TabIndex = 1;
			this.lb_programm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lb_version
			// 
			this.lb_version.BackColor = System.Drawing.Color.White;
			this.lb_version.Location = new System.Drawing.Point(16, 196);
			this.lb_version.Name = "lb_version";
			this.lb_version.Size = new System.Drawing.Size(368, 20);
			this.lb_version.TabIndex = 2;
			this.lb_version.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timer1
			// 
			this.timer1.Interval = 2000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// splashForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(400, 240);
			this.Controls.Add(this.lb_version);
			this.Controls.Add(this.lb_programm);
			this.Controls.Add(this.pictureBox1);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "splashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "dorvador";
			this.Load += new System.EventHandler(this.splashForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void splashForm_Load(object sender, System.EventArgs e)
		{
			lb_programm.Text = Application.ProductName;
			lb_version.Text = "Version " + Application.ProductVersion;
			timer1.Start();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Stopped first so the tick runs only once and only one mainForm is created; the
			// splash is hidden, not closed.
			timer1.Stop();
			new mainForm().Show();
			this.Hide();
		}
	}
}
