/*
 * Dialog in which the user picks an article picture from a local file or a web address and sees it
 * previewed. The two load buttons and OK all go through bildLaden. It copies or downloads the
 * source into a new temporary file, decodes it, and on success replaces both the preview and the
 * previous temporary file. After OK the caller reads bildFileName, isWebBild and webBildUrl.
 * sysMainObj must be set before any picture is loaded.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Auswahl eines Artikelbildes aus einer Datei oder von einer Internetadresse.
	/// </summary>
	public class ArtikelBildForm : System.Windows.Forms.Form, IError, ILogging
	{
		public sysMainDaten sysMainObj;
		/// <summary>
		/// Path of the temporary file holding the current picture, or empty. The caller owns the
		/// file only when the dialog ends with OK; otherwise Dispose deletes it.
		/// </summary>
		public string bildFileName = "";
		public bool isWebBild;
		public string webBildUrl = "";
		/// <summary>
		/// Source key built by herkunft() for the picture in bildFileName, so OK can tell whether
		/// the fields changed since that picture was loaded.
		/// </summary>
		private string bildHerkunft = "";
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rb_datei;
		private System.Windows.Forms.TextBox tb_datei;
		private System.Windows.Forms.Button bt_dateiAuswahl;
		private System.Windows.Forms.RadioButton rb_web;
		private System.Windows.Forms.TextBox tb_webUrl;
		private System.Windows.Forms.Button bt_webLaden;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.PictureBox imageBox;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button bt_ok;
		private System.Windows.Forms.Button bt_cancel;
		private System.ComponentModel.Container components = null;

		private Error err = null;
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		public ArtikelBildForm()
		{
			InitializeComponent();
			err = new Error();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// ohne OK gehoert die temporaere Datei niemandem
				if (DialogResult != DialogResult.OK && bildFileName.Length > 0)
				{
					File.Delete(bildFileName);
				}
				// The preview holds a Bitmap copy that belongs to this form, so the form disposes
				// it here.
				if (imageBox.Image != null)
				{
					imageBox.Image.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ArtikelBildForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rb_datei = new System.Windows.Forms.RadioButton();
			this.tb_datei = new System.Windows.Forms.TextBox();
			this.bt_dateiAuswahl = new System.Windows.Forms.Button();
			this.rb_web = new System.Windows.Forms.RadioButton();
			this.tb_webUrl = new System.Windows.Forms.TextBox();
			this.bt_webLaden = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.imageBox = new System.Windows.Forms.PictureBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.bt_ok = new System.Windows.Forms.Button();
			this.bt_cancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rb_datei);
			this.groupBox1.Controls.Add(this.tb_datei);
			this.groupBox1.Controls.Add(this.bt_dateiAuswahl);
			this.groupBox1.Controls.Add(this.rb_web);
			this.groupBox1.Controls.Add(this.tb_webUrl);
			this.groupBox1.Controls.Add(this.bt_webLaden);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(472, 136);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Herkunft des Bildes";
			// 
			// rb_datei
			// 
			this.rb_datei.Checked = true;
			this.rb_datei.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rb_datei.Location = new System.Drawing.Point(16, 20);
			this.rb_datei.Name = "rb_datei";
			this.rb_datei.Size = new System.Drawing.Size(440, 20);
			this.rb_datei.TabIndex = 0;
			this.rb_datei.TabStop = true;
			this.rb_datei.Text = "Bild aus einer &Datei";
			// 
			// tb_datei
			// 
			this.tb_datei.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_datei.Location = new System.Drawing.Point(32, 44);
			this.tb_datei.Name = "tb_datei";
			this.tb_datei.Size = new System.Drawing.Size(328, 22);
			this.tb_datei.TabIndex = 1;
			// 
			// bt_dateiAuswahl
			// 
			this.bt_dateiAuswahl.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_dateiAuswahl.Location = new System.Drawing.Point(368, 43);
			this.bt_dateiAuswahl.Name = "bt_dateiAuswahl";
			this.bt_dateiAuswahl.Size = new System.Drawing.Size(88, 23);
			this.bt_dateiAuswahl.TabIndex = 2;
			this.bt_dateiAuswahl.Text = "Aus&wählen";
			this.bt_dateiAuswahl.Click += new System.EventHandler(this.bt_dateiAuswahl_Click);
			// 
			// rb_web
			// 
			this.rb_web.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rb_web.Location = new System.Drawing.Point(16, 76);
			this.rb_web.Name = "rb_web";
			this.rb_web.Size = new System.Drawing.Size(440, 20);
			this.rb_web.TabIndex = 3;
			this.rb_web.Text = "Bild von einer &Internetadresse";
			// 
			// tb_webUrl
			// 
			this.tb_webUrl.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_webUrl.Location = new System.Drawing.Point(32, 100);
			this.tb_webUrl.Name = "tb_webUrl";
			this.tb_webUrl.Size = new System.Drawing.Size(328, 22);
			this.tb_webUrl.TabIndex = 4;
			this.tb_webUrl.Text = "http://";
			// 
			// bt_webLaden
			// 
			this.bt_webLaden.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_webLaden.Location = new System.Drawing.Point(368, 99);
			this.bt_webLaden.Name = "bt_webLaden";
			this.bt_webLaden.Size = new System.Drawing.Size(88, 23);
			this.bt_webLaden.TabIndex = 5;
			this.bt_webLaden.Text = "&Laden";
			this.bt_webLaden.Click += new System.EventHandler(this.bt_webLaden_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.imageBox);
			this.groupBox2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(8, 152);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(472, 256);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Vorschau";
			// 
			// imageBox
			// 
			this.imageBox.Location = new System.Drawing.Point(76, 20);
			this.imageBox.Name = "imageBox";
			this.imageBox.Size = new System.Drawing.Size(320, 226);
			this.imageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.imageBox.TabIndex = 0;
			this.imageBox.TabStop = false;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Bilder (*.jpg;*.jpeg;*.gif;*.png;*.bmp)|*.jpg;*.jpeg;*.gif;*.png;*.bmp|Alle Dateien (*.*)|*.*";
			this.openFileDialog1.Title = "Bild auswählen";
			// 
			// bt_ok
			// 
			this.bt_ok.Location = new System.Drawing.Point(8, 416);
			this.bt_ok.Name = "bt_ok";
			this.bt_ok.Size = new System.Drawing.Size(88, 23);
			this.bt_ok.TabIndex = 2;
			this.bt_ok.Text = "&OK";
			this.bt_ok.Click += new System.EventHandler(this.bt_ok_Click);
			// 
			// bt_cancel
			// 
			this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_cancel.Location = new System.Drawing.Point(392, 416);
			this.bt_cancel.Name = "bt_cancel";
			this.bt_cancel.Size = new System.Drawing.Size(88, 23);
			this.bt_cancel.TabIndex = 3;
			this.bt_cancel.Text = "&Abbrechen";
			// 
			// ArtikelBildForm
			// 
			this.AcceptButton = this.bt_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.bt_cancel;
			this.ClientSize = new System.Drawing.Size(486, 447);
			this.Controls.Add(this.bt_cancel);
			this.Controls.Add(this.bt_ok);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ArtikelBildForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Artikelbild";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void bt_dateiAuswahl_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				tb_datei.Text = openFileDialog1.FileName;
				// The radio button is switched first so that bildLaden reads the file source.
				rb_datei.Checked = true;
				bildLaden();
			}
		}

		private void bt_webLaden_Click(object sender, System.EventArgs e)
		{
			rb_web.Checked = true;
			bildLaden();
		}

		private void bt_ok_Click(object sender, System.EventArgs e)
		{
			// nur mit einem Bild, das sich laden laesst; ein schon geladenes wird nicht noch einmal geholt
			if ((bildFileName.Length > 0 && herkunft() == bildHerkunft) || bildLaden())
			{
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Die gewaehlte Herkunft: Datei oder Internetadresse
		/// </summary>
		private string herkunft()
		{
			// The prefixes keep the two sources apart. For example, the file b.jpg gives "datei
			// b.jpg", and editing the path or switching to web produces a different key.
			return rb_web.Checked ? "web " + tb_webUrl.Text.Trim() : "datei " + tb_datei.Text.Trim();
		}

		/// <summary>
		/// Laedt das Bild der gewaehlten Herkunft in die Vorschau; Datei wie Internetadresse werden in eine temporaere Datei geholt
		/// </summary>
		private bool bildLaden()
		{
			// Each load gets a new temporary file. The previous file is deleted only after the new
			// picture has decoded, so a failed load keeps the old preview and file.
			string datei = Path.GetTempFileName();
			Image bild = null;

			reset();

			try
			{
				if (rb_web.Checked)
				{
					using (WebClient wClient = new WebClient())
					{
						wClient.DownloadFile(tb_webUrl.Text.Trim(), datei);
					}
				}
				else
				{
					File.Copy(tb_datei.Text.Trim(), datei, true);
				}
				// The decoded image is copied into a new Bitmap. The stream and the temporary file
				// are therefore closed when the using blocks end, and the file can later be
				// deleted or handed on.
				using (FileStream stream = new FileStream(datei, FileMode.Open, FileAccess.Read))
				using (Image geladen = Image.FromStream(stream))
				{
					bild = new Bitmap(geladen);
				}
			}
			catch (Exception ex)
			{
				// On any failure only the new temporary file is removed and the user sees the
				// error; bildFileName and the preview stay as they were.
				File.Delete(datei);
				setUserError(rb_web.Checked ? "Von der Adresse '" + tb_webUrl.Text + "' kommt kein Bild."
					: "Die Datei '" + tb_datei.Text.Trim() + "' ist kein Bild.");
				addInternErrorText(ex.Message);
				MessageBox.Show(this, getUserErrorText(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if (imageBox.Image != null)
			{
				imageBox.Image.Dispose();
			}
			imageBox.Image = bild;
			sysMainObj.passImageToBox(imageBox);
			if (bildFileName.Length > 0)
			{
				File.Delete(bildFileName);
			}
			// These fields are set together and only here, so after OK they always describe the
			// picture in bildFileName.
			bildFileName = datei;
			bildHerkunft = herkunft();
			isWebBild = rb_web.Checked;
			webBildUrl = isWebBild ? tb_webUrl.Text.Trim() : "";
			return true;
		}

		#region ILogging Member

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
