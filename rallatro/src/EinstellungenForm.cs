/*
 * Dialog that edits the defaults for new articles, the portal login and the input templates. On
 * Load it copies the values of sysMainObj.konfig into the fields and reads the template list from
 * a file in the program folder. The add, change and delete buttons work on that list in memory and
 * mark it with mustSave. OK parses the VAT and shipping fields, writes any changed values back to
 * konfig and then writes the template list. Input errors are kept in the Error object and are also
 * logged through log4net.
 */
using System;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Programmeinstellungen: Vorgaben fuer neue Artikel, Anmeldung am Portal und Eingabevorlagen.
	/// </summary>
	public class EinstellungenForm : System.Windows.Forms.Form, IError, ILogging
	{
		/// <summary>
		/// Must be set by the caller before the form is shown, because Load reads from its konfig
		/// and OK writes back to it.
		/// </summary>
		public sysMainDaten sysMainObj;
		/// <summary>
		/// Built in Load. The list box holds the same objects as vorlagen, so changing the selected
		/// item changes the entry in the list itself.
		/// </summary>
		private DatEingabeVorlageListe vorlagenListe;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tb_mwst;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tb_versandKosten;
		private System.Windows.Forms.CheckBox cb_nullPreis;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tb_userName;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tb_userKw;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ListBox lb_vorlagen;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tb_vorlageName;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tb_vorlageInhalt;
		private System.Windows.Forms.Button bt_vorlageNeu;
		private System.Windows.Forms.Button bt_vorlageAendern;
		private System.Windows.Forms.Button bt_vorlageLoeschen;
		private System.Windows.Forms.Button bt_ok;
		private System.Windows.Forms.Button bt_cancel;
		private System.Windows.Forms.Button bt_hilfe;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds the user and internal error texts behind the IError members. It is created in the
		/// constructor, so those members only work on a constructed form.
		/// </summary>
		private Error err = null;
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		public EinstellungenForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EinstellungenForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tb_mwst = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tb_versandKosten = new System.Windows.Forms.TextBox();
			this.cb_nullPreis = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tb_userName = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tb_userKw = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lb_vorlagen = new System.Windows.Forms.ListBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tb_vorlageName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tb_vorlageInhalt = new System.Windows.Forms.TextBox();
			this.bt_vorlageNeu = new System.Windows.Forms.Button();
			this.bt_vorlageAendern = new System.Windows.Forms.Button();
			this.bt_vorlageLoeschen = new System.Windows.Forms.Button();
			this.bt_ok = new System.Windows.Forms.Button();
			this.bt_cancel = new System.Windows.Forms.Button();
			this.bt_hilfe = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.tb_mwst);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.tb_versandKosten);
			this.groupBox1.Controls.Add(this.cb_nullPreis);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(472, 112);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Vorgaben für neue Artikel";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Mehrwertsteuer (%):";
			// 
			// tb_mwst
			// 
			this.tb_mwst.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_mwst.Location = new System.Drawing.Point(184, 24);
			this.tb_mwst.Name = "tb_mwst";
			this.tb_mwst.Size = new System.Drawing.Size(80, 22);
			this.tb_mwst.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(16, 54);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Versandkosten:";
			// 
			// tb_versandKosten
			// 
			this.tb_versandKosten.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_versandKosten.Location = new System.Drawing.Point(184, 52);
			this.tb_versandKosten.Name = "tb_versandKosten";
			this.tb_versandKosten.Size = new System.Drawing.Size(80, 22);
			this.tb_versandKosten.TabIndex = 3;
			// 
			// cb_nullPreis
			// 
			this.cb_nullPreis.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cb_nullPreis.Location = new System.Drawing.Point(16, 82);
			this.cb_nullPreis.Name = "cb_nullPreis";
			this.cb_nullPreis.Size = new System.Drawing.Size(440, 20);
			this.cb_nullPreis.TabIndex = 4;
			this.cb_nullPreis.Text = "Preis von 0,00 erlaubt";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.tb_userName);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.tb_userKw);
			this.groupBox2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(8, 128);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(472, 88);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Anmeldung am Portal";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(16, 26);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(160, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Benutzername:";
			// 
			// tb_userName
			// 
			this.tb_userName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_userName.Location = new System.Drawing.Point(184, 24);
			this.tb_userName.Name = "tb_userName";
			this.tb_userName.Size = new System.Drawing.Size(200, 22);
			this.tb_userName.TabIndex = 1;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(16, 58);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(160, 16);
			this.label4.TabIndex = 2;
			this.label4.Text = "Passwort:";
			// 
			// tb_userKw
			// 
			this.tb_userKw.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_userKw.PasswordChar = '*';
			this.tb_userKw.Location = new System.Drawing.Point(184, 56);
			this.tb_userKw.Name = "tb_userKw";
			this.tb_userKw.Size = new System.Drawing.Size(200, 22);
			this.tb_userKw.TabIndex = 3;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lb_vorlagen);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.tb_vorlageName);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.tb_vorlageInhalt);
			this.groupBox3.Controls.Add(this.bt_vorlageNeu);
			this.groupBox3.Controls.Add(this.bt_vorlageAendern);
			this.groupBox3.Controls.Add(this.bt_vorlageLoeschen);
			this.groupBox3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox3.Location = new System.Drawing.Point(8, 224);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(472, 216);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Eingabevorlagen";
			// 
			// lb_vorlagen
			// 
			this.lb_vorlagen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_vorlagen.ItemHeight = 16;
			this.lb_vorlagen.SelectedIndexChanged += new System.EventHandler(this.lb_vorlagen_SelectedIndexChanged);
			this.lb_vorlagen.Location = new System.Drawing.Point(16, 24);
			this.lb_vorlagen.Name = "lb_vorlagen";
			this.lb_vorlagen.Size = new System.Drawing.Size(160, 180);
			this.lb_vorlagen.TabIndex = 0;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(184, 26);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(60, 16);
			this.label5.TabIndex = 1;
			this.label5.Text = "Name:";
			// 
			// tb_vorlageName
			// 
			this.tb_vorlageName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_vorlageName.Location = new System.Drawing.Point(248, 24);
			this.tb_vorlageName.Name = "tb_vorlageName";
			this.tb_vorlageName.Size = new System.Drawing.Size(208, 22);
			this.tb_vorlageName.TabIndex = 2;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(184, 54);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(60, 16);
			this.label6.TabIndex = 3;
			this.label6.Text = "Text:";
			// 
			// tb_vorlageInhalt
			// 
			this.tb_vorlageInhalt.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tb_vorlageInhalt.Multiline = true;
			this.tb_vorlageInhalt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tb_vorlageInhalt.Location = new System.Drawing.Point(248, 52);
			this.tb_vorlageInhalt.Name = "tb_vorlageInhalt";
			this.tb_vorlageInhalt.Size = new System.Drawing.Size(208, 116);
			this.tb_vorlageInhalt.TabIndex = 4;
			// 
			// bt_vorlageNeu
			// 
			this.bt_vorlageNeu.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_vorlageNeu.Click += new System.EventHandler(this.bt_vorlageNeu_Click);
			this.bt_vorlageNeu.Location = new System.Drawing.Point(184, 180);
			this.bt_vorlageNeu.Name = "bt_vorlageNeu";
			this.bt_vorlageNeu.Size = new System.Drawing.Size(88, 23);
			this.bt_vorlageNeu.TabIndex = 5;
			this.bt_vorlageNeu.Text = "&Hinzufügen";
			// 
			// bt_vorlageAendern
			// 
			this.bt_vorlageAendern.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_vorlageAendern.Click += new System.EventHandler(this.bt_vorlageAendern_Click);
			this.bt_vorlageAendern.Location = new System.Drawing.Point(276, 180);
			this.bt_vorlageAendern.Name = "bt_vorlageAendern";
			this.bt_vorlageAendern.Size = new System.Drawing.Size(88, 23);
			this.bt_vorlageAendern.TabIndex = 6;
			this.bt_vorlageAendern.Text = "Än&dern";
			// 
			// bt_vorlageLoeschen
			// 
			this.bt_vorlageLoeschen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_vorlageLoeschen.Click += new System.EventHandler(this.bt_vorlageLoeschen_Click);
			this.bt_vorlageLoeschen.Location = new System.Drawing.Point(368, 180);
			this.bt_vorlageLoeschen.Name = "bt_vorlageLoeschen";
			this.bt_vorlageLoeschen.Size = new System.Drawing.Size(88, 23);
			this.bt_vorlageLoeschen.TabIndex = 7;
			this.bt_vorlageLoeschen.Text = "&Löschen";
			// 
			// bt_ok
			// 
			this.bt_ok.Click += new System.EventHandler(this.bt_ok_Click);
			this.bt_ok.Location = new System.Drawing.Point(8, 448);
			this.bt_ok.Name = "bt_ok";
			this.bt_ok.Size = new System.Drawing.Size(88, 23);
			this.bt_ok.TabIndex = 3;
			this.bt_ok.Text = "&OK";
			// 
			// bt_cancel
			// 
			this.bt_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_cancel.Location = new System.Drawing.Point(199, 448);
			this.bt_cancel.Name = "bt_cancel";
			this.bt_cancel.Size = new System.Drawing.Size(88, 23);
			this.bt_cancel.TabIndex = 4;
			this.bt_cancel.Text = "&Abbrechen";
			// 
			// bt_hilfe
			// 
			this.bt_hilfe.Click += new System.EventHandler(this.bt_hilfe_Click);
			this.bt_hilfe.Location = new System.Drawing.Point(384, 448);
			this.bt_hilfe.Name = "bt_hilfe";
			this.bt_hilfe.Size = new System.Drawing.Size(96, 23);
			this.bt_hilfe.TabIndex = 5;
			this.bt_hilfe.Text = "&Hilfe";
			// 
			// EinstellungenForm
			// 
			this.AcceptButton = this.bt_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.bt_cancel;
			this.ClientSize = new System.Drawing.Size(486, 479);
			this.Controls.Add(this.bt_hilfe);
			this.Controls.Add(this.bt_cancel);
			this.Controls.Add(this.bt_ok);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EinstellungenForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Programmeinstellungen";
			this.Load += new System.EventHandler(this.EinstellungenForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void EinstellungenForm_Load(object sender, System.EventArgs e)
		{
			tb_mwst.Text = sysMainObj.konfig.defaultMwst.ToString();
			// Shows the amount with exactly two decimals, so 4.5 appears as "4.50", using the
			// decimal separator of the current culture.
			tb_versandKosten.Text = String.Format("{0:F2}", sysMainObj.konfig.defaultVersandKosten);
			cb_nullPreis.Checked = sysMainObj.konfig.nullPreisErlaubt;
			tb_userName.Text = sysMainObj.konfig.userName;
			tb_userKw.Text = sysMainObj.konfig.userKw;

			vorlagenListe = new DatEingabeVorlageListe(sysMainObj.konfig);
			// A failed read only shows a message. The dialog stays usable with whatever entries
			// the list object holds.
			if (!vorlagenListe.readFromFile(Application.StartupPath + "\\"))
			{
				MessageBox.Show(this, vorlagenListe.getUserErrorText() + "\r\n" + vorlagenListe.getInternErrorText(),
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			vorlagenAnzeigen(-1);

			helpProvider1.HelpNamespace = "dorvador.chm";
			helpProvider1.SetShowHelp(this, true);
			helpProvider1.SetHelpNavigator(this, HelpNavigator.TableOfContents);
		}

		/// <summary>
		/// Rebuilds the list box from vorlagen in list order and selects the index given, or
		/// nothing for -1. Keeping both in the same order lets a list box index be used directly as
		/// a list index.
		/// </summary>
		private void vorlagenAnzeigen(int auswahl)
		{
			lb_vorlagen.Items.Clear();
			lb_vorlagen.Items.AddRange(vorlagenListe.vorlagen.ToArray());
			lb_vorlagen.SelectedIndex = auswahl;
		}

		private void lb_vorlagen_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DatEingabeVorlage vorlage = (DatEingabeVorlage)lb_vorlagen.SelectedItem;
			// With no selection SelectedItem is null and the text boxes keep their contents, which
			// is why delete clears them itself.
			if (vorlage != null)
			{
				tb_vorlageName.Text = vorlage.name;
				tb_vorlageInhalt.Text = vorlage.inhalt;
			}
		}

		private bool isVorlageVollstaendig()
		{
			// Only the name is trimmed before the check, so a text made only of spaces still
			// passes.
			if (tb_vorlageName.Text.Trim().Length == 0 || tb_vorlageInhalt.Text.Length == 0)
			{
				MessageBox.Show(this, "Eine Eingabevorlage braucht einen Namen und einen Text.",
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private void bt_vorlageNeu_Click(object sender, System.EventArgs e)
		{
			DatEingabeVorlage vorlage = null;

			if (isVorlageVollstaendig())
			{
				vorlage = new DatEingabeVorlage();
				vorlage.name = tb_vorlageName.Text.Trim();
				vorlage.inhalt = tb_vorlageInhalt.Text;
				// Appended at the end, so Count - 1 selects the new entry. A name that already
				// exists is accepted again.
				vorlagenListe.vorlagen.Add(vorlage);
				vorlagenListe.mustSave = true;
				vorlagenAnzeigen(vorlagenListe.vorlagen.Count - 1);
			}
		}

		private void bt_vorlageAendern_Click(object sender, System.EventArgs e)
		{
			DatEingabeVorlage vorlage = (DatEingabeVorlage)lb_vorlagen.SelectedItem;

			if (vorlage != null && isVorlageVollstaendig())
			{
				vorlage.name = tb_vorlageName.Text.Trim();
				vorlage.inhalt = tb_vorlageInhalt.Text;
				vorlagenListe.mustSave = true;
				// Rebuilding the list box makes it show the changed name, and the same index keeps
				// the entry selected.
				vorlagenAnzeigen(lb_vorlagen.SelectedIndex);
			}
		}

		private void bt_vorlageLoeschen_Click(object sender, System.EventArgs e)
		{
			if (lb_vorlagen.SelectedIndex >= 0)
			{
				// This index matches the list because vorlagenAnzeigen filled the box in list
				// order.
				vorlagenListe.vorlagen.RemoveAt(lb_vorlagen.SelectedIndex);
				vorlagenListe.mustSave = true;
				tb_vorlageName.Text = "";
				tb_vorlageInhalt.Text = "";
				vorlagenAnzeigen(-1);
			}
		}

		private void bt_ok_Click(object sender, System.EventArgs e)
		{
			int mwst;
			decimal versandKosten;
			Konfig konfig = sysMainObj.konfig;

			// Clears an error from an earlier attempt so that only this attempt's text is shown.
			reset();

			try
			{
				// Both conversions share one catch. Empty text, or a value such as "19,5" for the
				// VAT, throws and keeps the dialog open with nothing changed.
				mwst = Convert.ToInt32(tb_mwst.Text);
				versandKosten = Convert.ToDecimal(tb_versandKosten.Text);
			}
			catch (Exception ex)
			{
				setUserError("Bitte geben Sie für die Mehrwertsteuer eine ganze Zahl und für die Versandkosten einen Betrag ein.");
				addInternErrorText(ex.Message);
				MessageBox.Show(this, getUserErrorText(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// konfig is marked for saving only when at least one value differs from the input.
			if (konfig.defaultMwst != mwst || konfig.defaultVersandKosten != versandKosten
				|| konfig.nullPreisErlaubt != cb_nullPreis.Checked
				|| konfig.userName != tb_userName.Text || konfig.userKw != tb_userKw.Text)
			{
				konfig.defaultMwst = mwst;
				konfig.defaultVersandKosten = versandKosten;
				konfig.nullPreisErlaubt = cb_nullPreis.Checked;
				konfig.userName = tb_userName.Text;
				konfig.userKw = tb_userKw.Text;
				konfig.mustSave = true;
			}

			// The template list is written on every OK. If writing fails, the dialog stays open,
			// but the konfig values already assigned above are kept.
			vorlagenListe.writeToConfigFile(Application.StartupPath + "\\");
			if (vorlagenListe.getIsError())
			{
				MessageBox.Show(this, vorlagenListe.getUserErrorText() + "\r\n" + vorlagenListe.getInternErrorText(),
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Setting DialogResult closes the modal dialog with OK.
			DialogResult = DialogResult.OK;
		}

		private void bt_hilfe_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.TableOfContents);
		}

		#region ILogging Member

		public void logInfo(string text)
		{
			// Any exception from log4net is caught and dropped, so logging cannot stop the dialog.
			// The four log methods below follow the same pattern.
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
			// Every error text is also written to the log at error level.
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
