/*
 * Dialog that creates a new article or shows an existing one, working directly on the artikelObj
 * that the caller sets together with sysMainObj and isNew before showing it. ArtikelForm_Load
 * fills the category tree, status combo, text boxes, image list and history from artikelObj; in
 * edit mode all inputs stay locked until bt_change_Click unlocks them. Each edit handler sets
 * artikelDatenChanged and enables saving, while the image buttons change artikelObj.bildListe at
 * once and set their own flags. bt_speichern_Click validates, copies the inputs into artikelObj,
 * adds history entries and closes with DialogResult.OK. Enter/Leave handlers track the focused
 * text box so that an input template chosen from the menu is inserted at its caret.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace RallaTro
{
	/// <summary>
	/// Beschreibung für ArtikelForm.
	/// </summary>
	public class ArtikelForm : System.Windows.Forms.Form, IError, ILogging
	{
		/// <summary>
		/// Must be set by the caller before the form loads: ArtikelForm_Load reads konfig and
		/// kategorieListe from it straight away.
		/// </summary>
		public  sysMainDaten sysMainObj;						// empfangen vom Aufrufer
		/// <summary>
		/// Chooses between new mode (editable, with default values) and edit mode (read-only until
		/// bt_change_Click).
		/// </summary>
		public  bool         isNew;								// empfangen vom Aufrufer
		/// <summary>
		/// Edited in place. bt_speichern_Click assigns fields one by one while validating, so a
		/// save that fails partway can leave the earlier fields of this object already updated.
		/// </summary>
		public  DatArtikel   artikelObj;							// empfangen vom Aufrufer
		/// <summary>
		/// Created in the constructor and filled in ArtikelForm_Load by makeForNew or
		/// makeForChange, depending on isNew.
		/// </summary>
		public  DatArtikelStatusListe artikelStati;					// empfangen vom Aufrufer
		
		/// <summary>
		/// Set by every TextChanged, CheckedChanged and selection handler for the article data.
		/// bt_speichern_Click validates and copies the inputs only while it is true. Load clears it
		/// before filling the boxes, but each assignment that changes a box's text raises
		/// TextChanged and sets it again.
		/// </summary>
		public  bool         artikelDatenChanged;
		/// <summary>
		/// Set by adding, replacing or deleting an image. In edit mode, saving then marks the image
		/// list as modified and writes a history entry.
		/// </summary>
		public  bool		 artikelBildListeChanged;
		/// <summary>
		/// Set by the move-up and move-down buttons. In edit mode, saving then marks the article as
		/// modified and logs the change of order.
		/// </summary>
		public  bool		 artikelBildReihenfolgeChanged;
		/// <summary>
		/// Read by kategorieTreeView_BeforeSelect: while it is false and an original node exists,
		/// every attempt to select another category is cancelled.
		/// </summary>
		public  bool		 isKategorieChangeEnable;
		/// <summary>
		/// When true, selecting an image enables the move, replace and delete buttons. It is true
		/// in new mode and after bt_change_Click.
		/// </summary>
		public  bool		 canBildListeChange;
		/// <summary>
		/// Tree node of the article's category as selected at load. BeforeSelect restores it while
		/// the category is locked; it stays null when the article has no category.
		/// </summary>
		public  TreeNode	 orgSelKategorieSelNode;

		/// <summary>
		/// Text box that currently has focus among those wired with Enter/Leave handlers, or null.
		/// It is the target of template insertion and drives enabling of the template menu.
		/// </summary>
		private TextBox  lastFokus = null;
		/// <summary>
		/// Created in ArtikelForm_Load. The Index of a clicked template menu item is used as the
		/// position in its vorlagen list.
		/// </summary>
		private DatEingabeVorlageListe vorlagenListe;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TreeView kategorieTreeView;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tb_bezeichnung;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tb_preis;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tb_mwst;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tb_versandkosten;
		private System.Windows.Forms.TextBox tb_anzahl;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox tb_beschreibung;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox tb_zustand;
		private System.Windows.Forms.TextBox tb_zahlungsbedingungen;
		private System.Windows.Forms.TextBox tb_versandbedingungen;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox tb_lagernummer;
		private System.Windows.Forms.Button bt_speichern;
		private System.Windows.Forms.Button bt_abbrechen;
		private System.Windows.Forms.ListView imageListView;
		private System.Windows.Forms.PictureBox imageBox;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button bt_change;
		private System.Windows.Forms.TextBox tb_schlagworte;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.CheckBox cb_topArtikel;
		private System.Windows.Forms.TextBox tb_gekauftPreis;
		private System.Windows.Forms.TextBox tb_gekauftBei;
		private System.Windows.Forms.TextBox tb_inKommission;
		private System.Windows.Forms.ListView historieListView;
		private System.Windows.Forms.ImageList artikelImageList;
		private System.Windows.Forms.Button bt_bildHinzu;
		private System.Windows.Forms.Button bt_bildLoeschen;
		private System.Windows.Forms.Button bt_bildErsetzen;
		private System.Windows.Forms.Button bt_bildNachUnten;
		private System.Windows.Forms.Button bt_bildNachOben;
		private System.Windows.Forms.ComboBox comboBoxStatus;
		private System.Windows.Forms.CheckBox cb_zusatzText1;
		private System.Windows.Forms.TextBox tb_zusatzTextName1;
		private System.Windows.Forms.TextBox tb_zusatzTextInhalt1;
		private System.Windows.Forms.TextBox tb_zusatzTextInhalt2;
		private System.Windows.Forms.TextBox tb_zusatzTextName2;
		private System.Windows.Forms.CheckBox cb_zusatzText2;
		private System.Windows.Forms.TextBox tb_zusatzTextInhalt3;
		private System.Windows.Forms.TextBox tb_zusatzTextName3;
		private System.Windows.Forms.CheckBox cb_zusatzText3;
		private System.Windows.Forms.CheckBox cb_abweichendeZahlungsbedingungen;
		private System.Windows.Forms.CheckBox cb_abweichendeVersandbedingungen;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Button bt_hilfe;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MainMenu mainMenu2;
		private System.Windows.Forms.MenuItem menuArtikelItemEingabevorlage;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// One logger per class, named after the declaring type.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


		#region Fehlercode

		// ************************** Methoden für Fehlerbehandlung ****************************
		public void reset()
		{
			// The IError members delegate to the Error instance created in the constructor; the
			// two setters further down also write their text to the log at error level.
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
		
		public void setUserError( string fehlerText )
		{
			err.setUserError( fehlerText );
			// Every user-visible error text is also written to the log.
			logError(fehlerText);
		}
		
		public void addInternErrorText( string fehlerText )
		{
			err.addInternErrorText( fehlerText );
			logError(fehlerText);
		}
		
		#endregion

		#region Loggingroutinen
		/// <summary>
		/// Each logging method checks its level first and swallows any exception, so that a logging
		/// failure cannot break the UI handler that called it.
		/// </summary>
		public void logInfo(string text)
		{
			try 
			{
				if ( log.IsInfoEnabled ) 
				{ 
					log.Info( text ); 
				} 
			}
			catch (Exception) {}
		}

		public void logDebug(string text)
		{
			try
			{
				if ( log.IsDebugEnabled ) 
				{ 
					log.Debug( text ); 
				} 
			}
			catch (Exception) {}
		}

		public void logError(string text)
		{
			try 
			{
				if ( log.IsErrorEnabled ) 
				{ 
					log.Error( text ); 
				} 
			}
			catch (Exception) {}
		}

		public void logFatal(string text)
		{
			try 
			{
				if ( log.IsFatalEnabled ) 
				{ 
					log.Fatal( text ); 
				} 
			}
			catch (Exception) {}
		}

		public void logWarning(string text)
		{
			try 
			{
				if ( log.IsWarnEnabled ) 
				{ 
					log.Warn( text ); 
				} 
			}
			catch (Exception) {}
		}
		#endregion

		/// <summary>
		/// Error state behind the IError members; assigned in the constructor.
		/// </summary>
		private Error 			err;
		/// <summary>
		/// Runs whenever the message loop goes idle, so the template menu follows focus changes
		/// without any extra event. The menu is enabled only if at least one template exists and a
		/// tracked text box has focus.
		/// </summary>
		private void artikelForm_IdleHandler(object sender,System.EventArgs e) 
		{
			// With no templates loaded, the menu stays disabled wherever the focus is.
			if ( vorlagenListe.vorlagen.Count == 0 ) 
			{
				menuArtikelItemEingabevorlage.Enabled = false;
				return;
			}

			// lastFokus is null whenever focus is on a control without Enter/Leave tracking, such
			// as the price boxes.
			if ( lastFokus == null ) 
			{
				menuArtikelItemEingabevorlage.Enabled = false;
				return;
			}

			menuArtikelItemEingabevorlage.Enabled = true;
		}


		#region Konstruktoren
		/// <summary>
		/// Builds the controls and the error and status objects only; the caller assigns the public
		/// fields afterwards, and ArtikelForm_Load uses them.
		/// </summary>
		public ArtikelForm()
		{
			//
			// Erforderlich für die Unterstützung des Windows Form-Designers.
			//
			InitializeComponent();

			// Fehlerklasse bereitstellen
			err = new Error();
			// Created here so that ArtikelForm_Load can fill it for either mode.
			artikelStati = new DatArtikelStatusListe();
		}
		#endregion

		#region Bereinigung aller verwendeten Ressourcen
		/// <summary>
		/// On explicit disposal, releases the designer container that owns components such as
		/// artikelImageList.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// sind noch Komponenten definiert so entsorgen
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ArtikelForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cb_topArtikel = new System.Windows.Forms.CheckBox();
			this.comboBoxStatus = new System.Windows.Forms.ComboBox();
			this.label19 = new System.Windows.Forms.Label();
			this.tb_lagernummer = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.tb_beschreibung = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tb_anzahl = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.tb_versandkosten = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.tb_mwst = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tb_preis = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tb_bezeichnung = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.kategorieTreeView = new System.Windows.Forms.TreeView();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.cb_abweichendeVersandbedingungen = new System.Windows.Forms.CheckBox();
			this.cb_abweichendeZahlungsbedingungen = new System.Windows.Forms.CheckBox();
			this.tb_schlagworte = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.tb_versandbedingungen = new System.Windows.Forms.TextBox();
			this.tb_zahlungsbedingungen = new System.Windows.Forms.TextBox();
			this.tb_zustand = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.tb_inKommission = new System.Windows.Forms.TextBox();
			this.tb_gekauftPreis = new System.Windows.Forms.TextBox();
			this.tb_gekauftBei = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tb_zusatzTextInhalt3 = new System.Windows.Forms.TextBox();
			this.tb_zusatzTextName3 = new System.Windows.Forms.TextBox();
			this.cb_zusatzText3 = new System.Windows.Forms.CheckBox();
			this.tb_zusatzTextInhalt2 = new System.Windows.Forms.TextBox();
			this.tb_zusatzTextName2 = new System.Windows.Forms.TextBox();
			this.cb_zusatzText2 = new System.Windows.Forms.CheckBox();
			this.tb_zusatzTextInhalt1 = new System.Windows.Forms.TextBox();
			this.tb_zusatzTextName1 = new System.Windows.Forms.TextBox();
			this.cb_zusatzText1 = new System.Windows.Forms.CheckBox();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.bt_bildHinzu = new System.Windows.Forms.Button();
			this.bt_bildLoeschen = new System.Windows.Forms.Button();
			this.bt_bildErsetzen = new System.Windows.Forms.Button();
			this.bt_bildNachUnten = new System.Windows.Forms.Button();
			this.bt_bildNachOben = new System.Windows.Forms.Button();
			this.imageBox = new System.Windows.Forms.PictureBox();
			this.imageListView = new System.Windows.Forms.ListView();
			this.artikelImageList = new System.Windows.Forms.ImageList(this.components);
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.historieListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.bt_speichern = new System.Windows.Forms.Button();
			this.bt_abbrechen = new System.Windows.Forms.Button();
			this.bt_change = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.bt_hilfe = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.mainMenu2 = new System.Windows.Forms.MainMenu();
			this.menuArtikelItemEingabevorlage = new System.Windows.Forms.MenuItem();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(450, 504);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.cb_topArtikel);
			this.tabPage1.Controls.Add(this.comboBoxStatus);
			this.tabPage1.Controls.Add(this.label19);
			this.tabPage1.Controls.Add(this.tb_lagernummer);
			this.tabPage1.Controls.Add(this.label15);
			this.tabPage1.Controls.Add(this.tb_beschreibung);
			this.tabPage1.Controls.Add(this.label10);
			this.tabPage1.Controls.Add(this.tb_anzahl);
			this.tabPage1.Controls.Add(this.label9);
			this.tabPage1.Controls.Add(this.label8);
			this.tabPage1.Controls.Add(this.tb_versandkosten);
			this.tabPage1.Controls.Add(this.label7);
			this.tabPage1.Controls.Add(this.label6);
			this.tabPage1.Controls.Add(this.tb_mwst);
			this.tabPage1.Controls.Add(this.label5);
			this.tabPage1.Controls.Add(this.label4);
			this.tabPage1.Controls.Add(this.tb_preis);
			this.tabPage1.Controls.Add(this.label3);
			this.tabPage1.Controls.Add(this.tb_bezeichnung);
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Controls.Add(this.kategorieTreeView);
			this.tabPage1.Location = new System.Drawing.Point(4, 25);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(442, 475);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Grunddaten";
			// 
			// cb_topArtikel
			// 
			this.cb_topArtikel.Location = new System.Drawing.Point(344, 448);
			this.cb_topArtikel.Name = "cb_topArtikel";
			this.cb_topArtikel.Size = new System.Drawing.Size(88, 24);
			this.cb_topArtikel.TabIndex = 9;
			this.cb_topArtikel.Text = "Topartikel";
			this.cb_topArtikel.CheckedChanged += new System.EventHandler(this.cb_topArtikel_CheckedChanged);
			// 
			// comboBoxStatus
			// 
			this.comboBoxStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxStatus.Location = new System.Drawing.Point(72, 448);
			this.comboBoxStatus.Name = "comboBoxStatus";
			this.comboBoxStatus.Size = new System.Drawing.Size(256, 24);
			this.comboBoxStatus.TabIndex = 8;
			this.comboBoxStatus.SelectedIndexChanged += new System.EventHandler(this.comboBoxStatus_SelectedIndexChanged);
			// 
			// label19
			// 
			this.label19.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label19.Location = new System.Drawing.Point(8, 448);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(56, 16);
			this.label19.TabIndex = 21;
			this.label19.Text = "Status:";
			// 
			// tb_lagernummer
			// 
			this.tb_lagernummer.Location = new System.Drawing.Point(152, 136);
			this.tb_lagernummer.Name = "tb_lagernummer";
			this.tb_lagernummer.TabIndex = 1;
			this.tb_lagernummer.Text = "";
			this.tb_lagernummer.TextChanged += new System.EventHandler(this.tb_lagernummer_TextChanged);
			// 
			// label15
			// 
			this.label15.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label15.Location = new System.Drawing.Point(8, 136);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(144, 16);
			this.label15.TabIndex = 19;
			this.label15.Text = "interne Lagernummer:";
			// 
			// tb_beschreibung
			// 
			this.tb_beschreibung.Location = new System.Drawing.Point(8, 232);
			this.tb_beschreibung.Multiline = true;
			this.tb_beschreibung.Name = "tb_beschreibung";
			this.tb_beschreibung.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tb_beschreibung.Size = new System.Drawing.Size(424, 136);
			this.tb_beschreibung.TabIndex = 3;
			this.tb_beschreibung.Text = "";
			this.tb_beschreibung.TextChanged += new System.EventHandler(this.tb_beschreibung_TextChanged);
			this.tb_beschreibung.Leave += new System.EventHandler(this.tb_beschreibung_Leave);
			this.tb_beschreibung.Enter += new System.EventHandler(this.tb_beschreibung_Enter);
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.Location = new System.Drawing.Point(8, 216);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(96, 16);
			this.label10.TabIndex = 15;
			this.label10.Text = "Beschreibung:";
			// 
			// tb_anzahl
			// 
			this.tb_anzahl.Location = new System.Drawing.Point(376, 400);
			this.tb_anzahl.Name = "tb_anzahl";
			this.tb_anzahl.Size = new System.Drawing.Size(56, 22);
			this.tb_anzahl.TabIndex = 7;
			this.tb_anzahl.Text = "0";
			this.tb_anzahl.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tb_anzahl.TextChanged += new System.EventHandler(this.tb_anzahl_TextChanged);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.Location = new System.Drawing.Point(376, 384);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(56, 16);
			this.label9.TabIndex = 13;
			this.label9.Text = "Anzahl:";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(328, 400);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(40, 16);
			this.label8.TabIndex = 12;
			this.label8.Text = "EUR";
			// 
			// tb_versandkosten
			// 
			this.tb_versandkosten.Location = new System.Drawing.Point(240, 400);
			this.tb_versandkosten.Name = "tb_versandkosten";
			this.tb_versandkosten.Size = new System.Drawing.Size(88, 22);
			this.tb_versandkosten.TabIndex = 6;
			this.tb_versandkosten.Text = "0";
			this.tb_versandkosten.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tb_versandkosten.TextChanged += new System.EventHandler(this.tb_versandkosten_TextChanged);
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(240, 384);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 16);
			this.label7.TabIndex = 10;
			this.label7.Text = "Versandkosten:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(208, 400);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(16, 16);
			this.label6.TabIndex = 9;
			this.label6.Text = "%";
			// 
			// tb_mwst
			// 
			this.tb_mwst.Location = new System.Drawing.Point(152, 400);
			this.tb_mwst.Name = "tb_mwst";
			this.tb_mwst.Size = new System.Drawing.Size(56, 22);
			this.tb_mwst.TabIndex = 5;
			this.tb_mwst.Text = "19";
			this.tb_mwst.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tb_mwst.TextChanged += new System.EventHandler(this.tb_mwst_TextChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(96, 400);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 16);
			this.label5.TabIndex = 7;
			this.label5.Text = "EUR";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(152, 384);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "MWSt.:";
			// 
			// tb_preis
			// 
			this.tb_preis.Location = new System.Drawing.Point(8, 400);
			this.tb_preis.Name = "tb_preis";
			this.tb_preis.Size = new System.Drawing.Size(88, 22);
			this.tb_preis.TabIndex = 4;
			this.tb_preis.Text = "0";
			this.tb_preis.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tb_preis.TextChanged += new System.EventHandler(this.tb_preis_TextChanged);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 384);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Einzelpreis:";
			// 
			// tb_bezeichnung
			// 
			this.tb_bezeichnung.Location = new System.Drawing.Point(8, 184);
			this.tb_bezeichnung.MaxLength = 255;
			this.tb_bezeichnung.Name = "tb_bezeichnung";
			this.tb_bezeichnung.Size = new System.Drawing.Size(424, 22);
			this.tb_bezeichnung.TabIndex = 2;
			this.tb_bezeichnung.Text = "";
			this.tb_bezeichnung.TextChanged += new System.EventHandler(this.tb_bezeichnung_TextChanged);
			this.tb_bezeichnung.Leave += new System.EventHandler(this.tb_bezeichnung_Leave);
			this.tb_bezeichnung.Enter += new System.EventHandler(this.tb_bezeichnung_Enter);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 168);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Bezeichnung:";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Kategorie:";
			// 
			// kategorieTreeView
			// 
			this.kategorieTreeView.FullRowSelect = true;
			this.kategorieTreeView.HideSelection = false;
			this.kategorieTreeView.ImageIndex = -1;
			this.kategorieTreeView.Location = new System.Drawing.Point(8, 24);
			this.kategorieTreeView.Name = "kategorieTreeView";
			this.kategorieTreeView.SelectedImageIndex = -1;
			this.kategorieTreeView.Size = new System.Drawing.Size(424, 97);
			this.kategorieTreeView.Sorted = true;
			this.kategorieTreeView.TabIndex = 0;
			this.kategorieTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.kategorieTreeView_AfterSelect);
			this.kategorieTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.kategorieTreeView_BeforeSelect);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.cb_abweichendeVersandbedingungen);
			this.tabPage2.Controls.Add(this.cb_abweichendeZahlungsbedingungen);
			this.tabPage2.Controls.Add(this.tb_schlagworte);
			this.tabPage2.Controls.Add(this.label14);
			this.tabPage2.Controls.Add(this.tb_versandbedingungen);
			this.tabPage2.Controls.Add(this.tb_zahlungsbedingungen);
			this.tabPage2.Controls.Add(this.tb_zustand);
			this.tabPage2.Controls.Add(this.label11);
			this.tabPage2.Location = new System.Drawing.Point(4, 25);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(442, 475);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Beschreibungstexte";
			// 
			// cb_abweichendeVersandbedingungen
			// 
			this.cb_abweichendeVersandbedingungen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cb_abweichendeVersandbedingungen.Location = new System.Drawing.Point(10, 352);
			this.cb_abweichendeVersandbedingungen.Name = "cb_abweichendeVersandbedingungen";
			this.cb_abweichendeVersandbedingungen.Size = new System.Drawing.Size(240, 24);
			this.cb_abweichendeVersandbedingungen.TabIndex = 14;
			this.cb_abweichendeVersandbedingungen.Text = "ergänzende Versandbedingungen";
			this.cb_abweichendeVersandbedingungen.CheckedChanged += new System.EventHandler(this.cb_abweichendeVersandbedingungen_CheckedChanged);
			// 
			// cb_abweichendeZahlungsbedingungen
			// 
			this.cb_abweichendeZahlungsbedingungen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cb_abweichendeZahlungsbedingungen.Location = new System.Drawing.Point(10, 232);
			this.cb_abweichendeZahlungsbedingungen.Name = "cb_abweichendeZahlungsbedingungen";
			this.cb_abweichendeZahlungsbedingungen.Size = new System.Drawing.Size(264, 24);
			this.cb_abweichendeZahlungsbedingungen.TabIndex = 12;
			this.cb_abweichendeZahlungsbedingungen.Text = "ergänzende Zahlungsbedingungen:";
			this.cb_abweichendeZahlungsbedingungen.CheckedChanged += new System.EventHandler(this.cb_abweichendeZahlungsbedingungen_CheckedChanged);
			// 
			// tb_schlagworte
			// 
			this.tb_schlagworte.Location = new System.Drawing.Point(9, 192);
			this.tb_schlagworte.MaxLength = 255;
			this.tb_schlagworte.Name = "tb_schlagworte";
			this.tb_schlagworte.Size = new System.Drawing.Size(424, 22);
			this.tb_schlagworte.TabIndex = 11;
			this.tb_schlagworte.Text = "";
			this.tb_schlagworte.TextChanged += new System.EventHandler(this.tb_schlagworte_TextChanged);
			this.tb_schlagworte.Leave += new System.EventHandler(this.tb_schlagworte_Leave);
			this.tb_schlagworte.Enter += new System.EventHandler(this.tb_schlagworte_Enter);
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label14.Location = new System.Drawing.Point(9, 176);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(88, 16);
			this.label14.TabIndex = 22;
			this.label14.Text = "Schlagworte:";
			// 
			// tb_versandbedingungen
			// 
			this.tb_versandbedingungen.Location = new System.Drawing.Point(10, 376);
			this.tb_versandbedingungen.Multiline = true;
			this.tb_versandbedingungen.Name = "tb_versandbedingungen";
			this.tb_versandbedingungen.Size = new System.Drawing.Size(424, 88);
			this.tb_versandbedingungen.TabIndex = 15;
			this.tb_versandbedingungen.Text = "";
			this.tb_versandbedingungen.TextChanged += new System.EventHandler(this.tb_versandbedingungen_TextChanged);
			this.tb_versandbedingungen.Leave += new System.EventHandler(this.tb_versandbedingungen_Leave);
			this.tb_versandbedingungen.Enter += new System.EventHandler(this.tb_versandbedingungen_Enter);
			// 
			// tb_zahlungsbedingungen
			// 
			this.tb_zahlungsbedingungen.Location = new System.Drawing.Point(10, 256);
			this.tb_zahlungsbedingungen.Multiline = true;
			this.tb_zahlungsbedingungen.Name = "tb_zahlungsbedingungen";
			this.tb_zahlungsbedingungen.Size = new System.Drawing.Size(424, 88);
			this.tb_zahlungsbedingungen.TabIndex = 13;
			this.tb_zahlungsbedingungen.Text = "";
			this.tb_zahlungsbedingungen.TextChanged += new System.EventHandler(this.tb_zahlungsbedingungen_TextChanged);
			this.tb_zahlungsbedingungen.Leave += new System.EventHandler(this.tb_zahlungsbedingungen_Leave);
			this.tb_zahlungsbedingungen.Enter += new System.EventHandler(this.tb_zahlungsbedingungen_Enter);
			// 
			// tb_zustand
			// 
			this.tb_zustand.Location = new System.Drawing.Point(9, 32);
			this.tb_zustand.Multiline = true;
			this.tb_zustand.Name = "tb_zustand";
			this.tb_zustand.Size = new System.Drawing.Size(424, 136);
			this.tb_zustand.TabIndex = 10;
			this.tb_zustand.Text = "";
			this.tb_zustand.TextChanged += new System.EventHandler(this.tb_zustand_TextChanged);
			this.tb_zustand.Leave += new System.EventHandler(this.tb_zustand_Leave);
			this.tb_zustand.Enter += new System.EventHandler(this.tb_zustand_Enter);
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label11.Location = new System.Drawing.Point(8, 8);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(80, 16);
			this.label11.TabIndex = 2;
			this.label11.Text = "Zustand:";
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.tb_inKommission);
			this.tabPage5.Controls.Add(this.tb_gekauftPreis);
			this.tabPage5.Controls.Add(this.tb_gekauftBei);
			this.tabPage5.Controls.Add(this.groupBox1);
			this.tabPage5.Controls.Add(this.label18);
			this.tabPage5.Controls.Add(this.label17);
			this.tabPage5.Controls.Add(this.label16);
			this.tabPage5.Location = new System.Drawing.Point(4, 25);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(442, 475);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = "Zusatzangaben";
			// 
			// tb_inKommission
			// 
			this.tb_inKommission.Location = new System.Drawing.Point(8, 88);
			this.tb_inKommission.Multiline = true;
			this.tb_inKommission.Name = "tb_inKommission";
			this.tb_inKommission.Size = new System.Drawing.Size(424, 56);
			this.tb_inKommission.TabIndex = 18;
			this.tb_inKommission.Text = "";
			this.tb_inKommission.TextChanged += new System.EventHandler(this.tb_inKommission_TextChanged);
			this.tb_inKommission.Leave += new System.EventHandler(this.tb_inKommission_Leave);
			this.tb_inKommission.Enter += new System.EventHandler(this.tb_inKommission_Enter);
			// 
			// tb_gekauftPreis
			// 
			this.tb_gekauftPreis.Location = new System.Drawing.Point(320, 24);
			this.tb_gekauftPreis.Name = "tb_gekauftPreis";
			this.tb_gekauftPreis.Size = new System.Drawing.Size(112, 22);
			this.tb_gekauftPreis.TabIndex = 17;
			this.tb_gekauftPreis.Text = "0";
			this.tb_gekauftPreis.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tb_gekauftPreis.TextChanged += new System.EventHandler(this.tb_gekauftPreis_TextChanged);
			// 
			// tb_gekauftBei
			// 
			this.tb_gekauftBei.Location = new System.Drawing.Point(8, 24);
			this.tb_gekauftBei.Multiline = true;
			this.tb_gekauftBei.Name = "tb_gekauftBei";
			this.tb_gekauftBei.Size = new System.Drawing.Size(288, 40);
			this.tb_gekauftBei.TabIndex = 16;
			this.tb_gekauftBei.Text = "";
			this.tb_gekauftBei.TextChanged += new System.EventHandler(this.tb_gekauftBei_TextChanged);
			this.tb_gekauftBei.Leave += new System.EventHandler(this.tb_gekauftBei_Leave);
			this.tb_gekauftBei.Enter += new System.EventHandler(this.tb_gekauftBei_Enter);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tb_zusatzTextInhalt3);
			this.groupBox1.Controls.Add(this.tb_zusatzTextName3);
			this.groupBox1.Controls.Add(this.cb_zusatzText3);
			this.groupBox1.Controls.Add(this.tb_zusatzTextInhalt2);
			this.groupBox1.Controls.Add(this.tb_zusatzTextName2);
			this.groupBox1.Controls.Add(this.cb_zusatzText2);
			this.groupBox1.Controls.Add(this.tb_zusatzTextInhalt1);
			this.groupBox1.Controls.Add(this.tb_zusatzTextName1);
			this.groupBox1.Controls.Add(this.cb_zusatzText1);
			this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 152);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(424, 312);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Eigene Zusatztexte";
			// 
			// tb_zusatzTextInhalt3
			// 
			this.tb_zusatzTextInhalt3.Enabled = false;
			this.tb_zusatzTextInhalt3.Font = new System.Drawing.Font("Arial", 9.75F);
			this.tb_zusatzTextInhalt3.Location = new System.Drawing.Point(40, 240);
			this.tb_zusatzTextInhalt3.Multiline = true;
			this.tb_zusatzTextInhalt3.Name = "tb_zusatzTextInhalt3";
			this.tb_zusatzTextInhalt3.Size = new System.Drawing.Size(368, 64);
			this.tb_zusatzTextInhalt3.TabIndex = 8;
			this.tb_zusatzTextInhalt3.Text = "";
			this.tb_zusatzTextInhalt3.TextChanged += new System.EventHandler(this.tb_zusatzTextInhalt3_TextChanged);
			this.tb_zusatzTextInhalt3.Leave += new System.EventHandler(this.tb_zusatzTextInhalt3_Leave);
			this.tb_zusatzTextInhalt3.Enter += new System.EventHandler(this.tb_zusatzTextInhalt3_Enter);
			// 
			// tb_zusatzTextName3
			// 
			this.tb_zusatzTextName3.Enabled = false;
			this.tb_zusatzTextName3.Font = new System.Drawing.Font("Arial", 9.75F);
			this.tb_zusatzTextName3.Location = new System.Drawing.Point(40, 216);
			this.tb_zusatzTextName3.Name = "tb_zusatzTextName3";
			this.tb_zusatzTextName3.Size = new System.Drawing.Size(368, 22);
			this.tb_zusatzTextName3.TabIndex = 7;
			this.tb_zusatzTextName3.Text = "Bezeichnung";
			this.tb_zusatzTextName3.TextChanged += new System.EventHandler(this.tb_zusatzTextName3_TextChanged);
			this.tb_zusatzTextName3.Leave += new System.EventHandler(this.tb_zusatzTextName3_Leave);
			this.tb_zusatzTextName3.Enter += new System.EventHandler(this.tb_zusatzTextName3_Enter);
			// 
			// cb_zusatzText3
			// 
			this.cb_zusatzText3.Font = new System.Drawing.Font("Arial", 9.75F);
			this.cb_zusatzText3.Location = new System.Drawing.Point(10, 216);
			this.cb_zusatzText3.Name = "cb_zusatzText3";
			this.cb_zusatzText3.Size = new System.Drawing.Size(24, 16);
			this.cb_zusatzText3.TabIndex = 6;
			this.cb_zusatzText3.CheckedChanged += new System.EventHandler(this.cb_zusatzText3_CheckedChanged);
			// 
			// tb_zusatzTextInhalt2
			// 
			this.tb_zusatzTextInhalt2.Enabled = false;
			this.tb_zusatzTextInhalt2.Font = new System.Drawing.Font("Arial", 9.75F);
			this.tb_zusatzTextInhalt2.Location = new System.Drawing.Point(40, 144);
			this.tb_zusatzTextInhalt2.Multiline = true;
			this.tb_zusatzTextInhalt2.Name = "tb_zusatzTextInhalt2";
			this.tb_zusatzTextInhalt2.Size = new System.Drawing.Size(368, 64);
			this.tb_zusatzTextInhalt2.TabIndex = 5;
			this.tb_zusatzTextInhalt2.Text = "";
			this.tb_zusatzTextInhalt2.TextChanged += new System.EventHandler(this.tb_zusatzTextInhalt2_TextChanged);
			this.tb_zusatzTextInhalt2.Leave += new System.EventHandler(this.tb_zusatzTextInhalt2_Leave);
			this.tb_zusatzTextInhalt2.Enter += new System.EventHandler(this.tb_zusatzTextInhalt2_Enter);
			// 
			// tb_zusatzTextName2
			// 
			this.tb_zusatzTextName2.Enabled = false;
			this.tb_zusatzTextName2.Font = new System.Drawing.Font("Arial", 9.75F);
			this.tb_zusatzTextName2.Location = new System.Drawing.Point(40, 120);
			this.tb_zusatzTextName2.Name = "tb_zusatzTextName2";
			this.tb_zusatzTextName2.Size = new System.Drawing.Size(368, 22);
			this.tb_zusatzTextName2.TabIndex = 4;
			this.tb_zusatzTextName2.Text = "Bezeichnung";
			this.tb_zusatzTextName2.TextChanged += new System.EventHandler(this.tb_zusatzTextName2_TextChanged);
			this.tb_zusatzTextName2.Leave += new System.EventHandler(this.tb_zusatzTextName2_Leave);
			this.tb_zusatzTextName2.Enter += new System.EventHandler(this.tb_zusatzTextName2_Enter);
			// 
			// cb_zusatzText2
			// 
			this.cb_zusatzText2.Font = new System.Drawing.Font("Arial", 9.75F);
			this.cb_zusatzText2.Location = new System.Drawing.Point(10, 120);
			this.cb_zusatzText2.Name = "cb_zusatzText2";
			this.cb_zusatzText2.Size = new System.Drawing.Size(24, 16);
			this.cb_zusatzText2.TabIndex = 3;
			this.cb_zusatzText2.CheckedChanged += new System.EventHandler(this.cb_zusatzText2_CheckedChanged);
			// 
			// tb_zusatzTextInhalt1
			// 
			this.tb_zusatzTextInhalt1.Enabled = false;
			this.tb_zusatzTextInhalt1.Font = new System.Drawing.Font("Arial", 9.75F);
			this.tb_zusatzTextInhalt1.Location = new System.Drawing.Point(40, 48);
			this.tb_zusatzTextInhalt1.Multiline = true;
			this.tb_zusatzTextInhalt1.Name = "tb_zusatzTextInhalt1";
			this.tb_zusatzTextInhalt1.Size = new System.Drawing.Size(368, 64);
			this.tb_zusatzTextInhalt1.TabIndex = 2;
			this.tb_zusatzTextInhalt1.Text = "";
			this.tb_zusatzTextInhalt1.TextChanged += new System.EventHandler(this.tb_zusatzTextInhalt1_TextChanged);
			this.tb_zusatzTextInhalt1.Leave += new System.EventHandler(this.tb_zusatzTextInhalt1_Leave);
			this.tb_zusatzTextInhalt1.Enter += new System.EventHandler(this.tb_zusatzTextInhalt1_Enter);
			// 
			// tb_zusatzTextName1
			// 
			this.tb_zusatzTextName1.Enabled = false;
			this.tb_zusatzTextName1.Font = new System.Drawing.Font("Arial", 9.75F);
			this.tb_zusatzTextName1.Location = new System.Drawing.Point(40, 22);
			this.tb_zusatzTextName1.Name = "tb_zusatzTextName1";
			this.tb_zusatzTextName1.Size = new System.Drawing.Size(368, 22);
			this.tb_zusatzTextName1.TabIndex = 1;
			this.tb_zusatzTextName1.Text = "Bezeichnung";
			this.tb_zusatzTextName1.TextChanged += new System.EventHandler(this.tb_zusatzTextName1_TextChanged);
			this.tb_zusatzTextName1.Leave += new System.EventHandler(this.tb_zusatzTextName1_Leave);
			this.tb_zusatzTextName1.Enter += new System.EventHandler(this.tb_zusatzTextName1_Enter);
			// 
			// cb_zusatzText1
			// 
			this.cb_zusatzText1.Font = new System.Drawing.Font("Arial", 9.75F);
			this.cb_zusatzText1.Location = new System.Drawing.Point(10, 24);
			this.cb_zusatzText1.Name = "cb_zusatzText1";
			this.cb_zusatzText1.Size = new System.Drawing.Size(24, 16);
			this.cb_zusatzText1.TabIndex = 0;
			this.cb_zusatzText1.CheckedChanged += new System.EventHandler(this.cb_zusatzText1_CheckedChanged);
			// 
			// label18
			// 
			this.label18.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label18.Location = new System.Drawing.Point(312, 8);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(128, 16);
			this.label18.TabIndex = 2;
			this.label18.Text = "zum Preis von EUR:";
			// 
			// label17
			// 
			this.label17.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label17.Location = new System.Drawing.Point(8, 72);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(128, 16);
			this.label17.TabIndex = 1;
			this.label17.Text = "in Kommission:";
			// 
			// label16
			// 
			this.label16.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label16.Location = new System.Drawing.Point(8, 8);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(88, 16);
			this.label16.TabIndex = 0;
			this.label16.Text = "gekauft bei:";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.bt_bildHinzu);
			this.tabPage3.Controls.Add(this.bt_bildLoeschen);
			this.tabPage3.Controls.Add(this.bt_bildErsetzen);
			this.tabPage3.Controls.Add(this.bt_bildNachUnten);
			this.tabPage3.Controls.Add(this.bt_bildNachOben);
			this.tabPage3.Controls.Add(this.imageBox);
			this.tabPage3.Controls.Add(this.imageListView);
			this.tabPage3.Location = new System.Drawing.Point(4, 25);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(442, 475);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Bilder";
			// 
			// bt_bildHinzu
			// 
			this.bt_bildHinzu.Enabled = false;
			this.bt_bildHinzu.Location = new System.Drawing.Point(352, 224);
			this.bt_bildHinzu.Name = "bt_bildHinzu";
			this.bt_bildHinzu.Size = new System.Drawing.Size(80, 40);
			this.bt_bildHinzu.TabIndex = 28;
			this.bt_bildHinzu.Text = "Bild hinzufügen";
			this.bt_bildHinzu.Click += new System.EventHandler(this.bt_bildHinzu_Click);
			// 
			// bt_bildLoeschen
			// 
			this.bt_bildLoeschen.Enabled = false;
			this.bt_bildLoeschen.Location = new System.Drawing.Point(264, 224);
			this.bt_bildLoeschen.Name = "bt_bildLoeschen";
			this.bt_bildLoeschen.Size = new System.Drawing.Size(72, 40);
			this.bt_bildLoeschen.TabIndex = 27;
			this.bt_bildLoeschen.Text = "Bild löschen";
			this.bt_bildLoeschen.Click += new System.EventHandler(this.bt_bildLoeschen_Click);
			// 
			// bt_bildErsetzen
			// 
			this.bt_bildErsetzen.Enabled = false;
			this.bt_bildErsetzen.Location = new System.Drawing.Point(192, 224);
			this.bt_bildErsetzen.Name = "bt_bildErsetzen";
			this.bt_bildErsetzen.Size = new System.Drawing.Size(72, 40);
			this.bt_bildErsetzen.TabIndex = 26;
			this.bt_bildErsetzen.Text = "Bild ersetzen";
			this.bt_bildErsetzen.Click += new System.EventHandler(this.bt_bildErsetzen_Click);
			// 
			// bt_bildNachUnten
			// 
			this.bt_bildNachUnten.Enabled = false;
			this.bt_bildNachUnten.Location = new System.Drawing.Point(104, 432);
			this.bt_bildNachUnten.Name = "bt_bildNachUnten";
			this.bt_bildNachUnten.Size = new System.Drawing.Size(80, 23);
			this.bt_bildNachUnten.TabIndex = 25;
			this.bt_bildNachUnten.Text = "nach unten";
			this.bt_bildNachUnten.Click += new System.EventHandler(this.bt_bildNachUnten_Click);
			// 
			// bt_bildNachOben
			// 
			this.bt_bildNachOben.Enabled = false;
			this.bt_bildNachOben.Location = new System.Drawing.Point(8, 432);
			this.bt_bildNachOben.Name = "bt_bildNachOben";
			this.bt_bildNachOben.Size = new System.Drawing.Size(80, 23);
			this.bt_bildNachOben.TabIndex = 24;
			this.bt_bildNachOben.Text = "nach oben";
			this.bt_bildNachOben.Click += new System.EventHandler(this.bt_bildNachOben_Click);
			// 
			// imageBox
			// 
			this.imageBox.Location = new System.Drawing.Point(192, 24);
			this.imageBox.Name = "imageBox";
			this.imageBox.Size = new System.Drawing.Size(240, 184);
			this.imageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.imageBox.TabIndex = 1;
			this.imageBox.TabStop = false;
			// 
			// imageListView
			// 
			this.imageListView.AutoArrange = false;
			this.imageListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.imageListView.HideSelection = false;
			this.imageListView.LabelWrap = false;
			this.imageListView.LargeImageList = this.artikelImageList;
			this.imageListView.Location = new System.Drawing.Point(8, 16);
			this.imageListView.MultiSelect = false;
			this.imageListView.Name = "imageListView";
			this.imageListView.Size = new System.Drawing.Size(176, 408);
			this.imageListView.TabIndex = 23;
			this.imageListView.SelectedIndexChanged += new System.EventHandler(this.imageListView_SelectedIndexChanged);
			// 
			// artikelImageList
			// 
			this.artikelImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.artikelImageList.ImageSize = new System.Drawing.Size(80, 80);
			this.artikelImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.historieListView);
			this.tabPage4.Location = new System.Drawing.Point(4, 25);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(442, 475);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Artikelhistorie";
			// 
			// historieListView
			// 
			this.historieListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.columnHeader1,
																								this.columnHeader2});
			this.historieListView.FullRowSelect = true;
			this.historieListView.GridLines = true;
			this.historieListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.historieListView.HideSelection = false;
			this.historieListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							 new System.Windows.Forms.ListViewItem(new string[] {
																																					 "25.03.2007",
																																					 "Bestellung eingegangen"}, -1),
																							 new System.Windows.Forms.ListViewItem(new string[] {
																																					 "22.03.2007",
																																					 "Zum Portal übertragen"}, -1),
																							 new System.Windows.Forms.ListViewItem(new string[] {
																																					 "20.03.2007",
																																					 "Artikel angelegt"}, -1)});
			this.historieListView.Location = new System.Drawing.Point(8, 8);
			this.historieListView.MultiSelect = false;
			this.historieListView.Name = "historieListView";
			this.historieListView.Size = new System.Drawing.Size(424, 456);
			this.historieListView.TabIndex = 0;
			this.historieListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Datum";
			this.columnHeader1.Width = 130;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Vorgang";
			this.columnHeader2.Width = 270;
			// 
			// bt_speichern
			// 
			this.bt_speichern.Location = new System.Drawing.Point(67, 520);
			this.bt_speichern.Name = "bt_speichern";
			this.bt_speichern.Size = new System.Drawing.Size(96, 23);
			this.bt_speichern.TabIndex = 1;
			this.bt_speichern.Text = "&Speichern";
			this.bt_speichern.Click += new System.EventHandler(this.bt_speichern_Click);
			// 
			// bt_abbrechen
			// 
			this.bt_abbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_abbrechen.Location = new System.Drawing.Point(187, 520);
			this.bt_abbrechen.Name = "bt_abbrechen";
			this.bt_abbrechen.Size = new System.Drawing.Size(96, 23);
			this.bt_abbrechen.TabIndex = 31;
			this.bt_abbrechen.Text = "&Abbrechen";
			// 
			// bt_change
			// 
			this.bt_change.Location = new System.Drawing.Point(67, 520);
			this.bt_change.Name = "bt_change";
			this.bt_change.Size = new System.Drawing.Size(96, 23);
			this.bt_change.TabIndex = 30;
			this.bt_change.Text = "&Ändern";
			this.bt_change.Visible = false;
			this.bt_change.Click += new System.EventHandler(this.bt_change_Click);
			// 
			// bt_hilfe
			// 
			this.bt_hilfe.Location = new System.Drawing.Point(307, 520);
			this.bt_hilfe.Name = "bt_hilfe";
			this.bt_hilfe.Size = new System.Drawing.Size(96, 23);
			this.bt_hilfe.TabIndex = 32;
			this.bt_hilfe.Text = "&Hilfe";
			this.bt_hilfe.Click += new System.EventHandler(this.bt_hilfe_Click);
			// 
			// mainMenu2
			// 
			this.mainMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuArtikelItemEingabevorlage});
			// 
			// menuArtikelItemEingabevorlage
			// 
			this.menuArtikelItemEingabevorlage.Index = 0;
			this.menuArtikelItemEingabevorlage.Text = "Eingabevorlage einfügen";
			this.menuArtikelItemEingabevorlage.Click += new System.EventHandler(this.menuArtikelItemEingabevorlage_Click);
			// 
			// ArtikelForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(470, 547);
			this.Controls.Add(this.bt_hilfe);
			this.Controls.Add(this.bt_change);
			this.Controls.Add(this.bt_abbrechen);
			this.Controls.Add(this.bt_speichern);
			this.Controls.Add(this.tabControl1);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu2;
			this.Name = "ArtikelForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Artikel bearbeiten";
			this.Load += new System.EventHandler(this.ArtikelForm_Load);
			this.Closed += new System.EventHandler(this.ArtikelForm_Closed);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Formular laden
		/// <summary>
		/// Order matters here: templates and the menu first, then the tree, the mode-specific
		/// setup, the category selection, copying the data into the controls, images and history,
		/// and the Idle subscription last.
		/// </summary>
		private void ArtikelForm_Load(object sender, System.EventArgs e)
		{
			// Templates are read from the application's startup directory. buildVorlagenMenue adds
			// their menu entries with the same click handler, which later finds a template by the
			// item's Index.
			vorlagenListe = new DatEingabeVorlageListe(sysMainObj.konfig);
			vorlagenListe.readFromFile( Application.StartupPath + @"\" );
			vorlagenListe.buildVorlagenMenue(this.menuArtikelItemEingabevorlage,new System.EventHandler(this.menuArtikelItemEingabevorlage_Click));

			// The tree must be filled before selectKategorieNodeForKategorieId can find the
			// article's category node.
			sysMainObj.kategorieListe.fillToTreeCtrl(kategorieTreeView);
			
			if ( isNew ) 
			{
				this.Text = "neuen Artikel aufnehmen";
				canBildListeChange = true;
				bt_bildHinzu.Enabled = true;
				isKategorieChangeEnable = true;
				// fillToCombo gets 0 here and artikelObj.status in edit mode.
				artikelStati.makeForNew();
				artikelStati.fillToCombo( comboBoxStatus, 0 );
				// A new article takes its VAT from the configuration and a stock of 1. Shipping
				// costs are taken from the configuration only when the caller left them at 0.
				artikelObj.mwst = sysMainObj.konfig.defaultMwst;
				artikelObj.bestandMenge = 1;
				if ( artikelObj.versandKosten == 0 ) 
				{
					artikelObj.versandKosten = sysMainObj.konfig.defaultVersandKosten;
				}
			}
			else
			{
				// Edit mode: every input is made read-only or disabled until bt_change_Click. The
				// tree itself stays enabled; the category is locked through
				// isKategorieChangeEnable instead.
				this.Text = "Artikel bearbeiten";
				artikelStati.makeForChange(artikelObj);
				artikelStati.fillToCombo( comboBoxStatus, artikelObj.status );
				// bt_change and bt_speichern sit at the same position, so only one of them is
				// shown at a time.
				bt_change.Visible = true;
				bt_speichern.Visible = false;
				tb_lagernummer.ReadOnly = true;
				tb_bezeichnung.ReadOnly = true;
				tb_beschreibung.ReadOnly = true;
				tb_preis.ReadOnly = true;
				tb_mwst.ReadOnly = true;
				tb_versandkosten.ReadOnly = true;
				tb_anzahl.ReadOnly = true;
				comboBoxStatus.Enabled = false;
				cb_topArtikel.Enabled = false;
				tb_zustand.ReadOnly = true;
				tb_schlagworte.ReadOnly = true;
				cb_abweichendeVersandbedingungen.Enabled = false;
				tb_zahlungsbedingungen.ReadOnly = true;
				cb_abweichendeZahlungsbedingungen.Enabled = false;
				tb_versandbedingungen.ReadOnly = true;
				tb_gekauftBei.ReadOnly = true;
				tb_gekauftPreis.ReadOnly = true;
				tb_inKommission.ReadOnly = true;
				cb_zusatzText1.Enabled = false;
				tb_zusatzTextName1.ReadOnly = true;
				tb_zusatzTextInhalt1.ReadOnly = true;
				cb_zusatzText2.Enabled = false;
				tb_zusatzTextName2.ReadOnly = true;
				tb_zusatzTextInhalt2.ReadOnly = true;
				cb_zusatzText3.Enabled = false;
				tb_zusatzTextName3.ReadOnly = true;
				tb_zusatzTextInhalt3.ReadOnly = true;
			}

			// Kategorie Artikel selektieren falls vorhanden
			isKategorieChangeEnable = true;
			// isKategorieChangeEnable was forced to true just above, so that the programmatic
			// selection below passes BeforeSelect. A kategorieId of 0 or less means no category:
			// orgSelKategorieSelNode then stays null and the tree is never locked.
			if ( artikelObj.kategorieId > 0 ) 
			{
				// Selecting the node also raises AfterSelect, which marks the data as changed.
				if ( !selectKategorieNodeForKategorieId( kategorieTreeView.Nodes, artikelObj.kategorieId ) )
				{
					logError("Kategorie mit dem Id: " + artikelObj.kategorieId + " konnte nicht selektiert werden" );
				}
				// Remembered even if the search failed, in which case it is whatever node the tree
				// has selected, possibly null.
				orgSelKategorieSelNode = kategorieTreeView.SelectedNode;
			}
			// From here on the category is locked in edit mode and free in new mode.
			isKategorieChangeEnable = isNew;

			// Artikeldaten eintragen
			artikelDatenChanged			 = false;
			// Each assignment that changes a box's text raises its TextChanged handler.
			tb_lagernummer.Text         = artikelObj.lagerNr;
			tb_bezeichnung.Text         = artikelObj.bezeichnung;
			tb_beschreibung.Text        = artikelObj.beschreibung;
			// Preise deutsch, wie bt_speichern_Click sie liest
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo( "de-DE" );
			// F2 with de-DE always gives two decimals with a comma, for example 12.5 becomes
			// "12,50". bt_speichern_Click reads it back with the same culture.
			tb_preis.Text               = String.Format( ci, "{0:F2}", artikelObj.preis );
			tb_mwst.Text                = artikelObj.mwst.ToString();
			tb_versandkosten.Text       = String.Format( ci, "{0:F2}", artikelObj.versandKosten );
			tb_anzahl.Text              = artikelObj.bestandMenge.ToString();
			cb_topArtikel.Checked       = artikelObj.userTop;
			tb_zustand.Text             = artikelObj.zustand;
			tb_schlagworte.Text         = artikelObj.schlagworte;
			tb_zahlungsbedingungen.Text = artikelObj.zahlungZusatz;
			// Setting Checked to false when it is already false raises no CheckedChanged, so the
			// text box has to be disabled explicitly here. The zusatz strings must not be null.
			if ( artikelObj.zahlungZusatz.Length > 0 ) 
			{
				cb_abweichendeZahlungsbedingungen.Checked=true;
			} 
			else 
			{
				cb_abweichendeZahlungsbedingungen.Checked=false;
				tb_zahlungsbedingungen.Enabled = false;
			}
			tb_versandbedingungen.Text  = artikelObj.versandZusatz;
			// Same rule as for the payment terms: with an empty text the checkbox stays off and
			// the box is disabled directly.
			if ( artikelObj.versandZusatz.Length > 0 )
			{
				cb_abweichendeVersandbedingungen.Checked=true;
			} 
			else 
			{
				cb_abweichendeVersandbedingungen.Checked=false;
				tb_versandbedingungen.Enabled = false;
			}
			tb_gekauftBei.Text          = artikelObj.gekauftBei;
			// Uses the German decimal comma but no fixed number of decimals, unlike the two fields
			// above.
			tb_gekauftPreis.Text        = artikelObj.gekauftPreis.ToString( ci );
			tb_inKommission.Text        = artikelObj.inKommission;
			// A user field is restored only when its content is non-empty. Checking the box
			// enables its two text boxes through cb_zusatzText1_CheckedChanged.
			if ( artikelObj.userFeld1Inhalt.Length > 0 ) 
			{
				cb_zusatzText1.Checked      = true;
				tb_zusatzTextName1.Text     = artikelObj.userFeld1Name;
				tb_zusatzTextInhalt1.Text   = artikelObj.userFeld1Inhalt;
			}
			if ( artikelObj.userFeld2Inhalt.Length > 0 )
			{
				cb_zusatzText2.Checked      = true;
				tb_zusatzTextName2.Text     = artikelObj.userFeld2Name;
				tb_zusatzTextInhalt2.Text   = artikelObj.userFeld2Inhalt;
			}
			if ( artikelObj.userFeld3Inhalt.Length > 0 )
			{
				cb_zusatzText3.Checked      = true;
				tb_zusatzTextName3.Text     = artikelObj.userFeld3Name;
				tb_zusatzTextInhalt3.Text   = artikelObj.userFeld3Inhalt;
			}
			// A false return means the images could not be added to the view. The error texts are
			// read from artikelObj.
			if ( !artikelObj.bildListe.fillToImageListView( imageListView, artikelImageList ) ) 
			{
				MessageBox.Show("Fehler beim Eintragen der Bilder:\r\n" + artikelObj.getUserErrorText()+ "\r\n" + artikelObj.getInternErrorText(),Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			// imageListView sortieren
			imageListView.ListViewItemSorter = new ImageListViewItemComparer();
			// The sorter assigned here stays attached, so the Sort calls in the delete and move
			// handlers reuse it.
			imageListView.Sort();

			artikelObj.historieListe.fillToListView(historieListView);

			// Hilfe bereitstellen
			helpProvider1.HelpNamespace = "dorvador.chm";
			// F1 on the form opens this help topic; bt_hilfe_Click reads the same namespace and
			// keyword back from helpProvider1.
			helpProvider1.SetShowHelp( this, true );
			helpProvider1.SetHelpNavigator( this, HelpNavigator.Topic );
			helpProvider1.SetHelpKeyword( this, "html/oldt72w7.htm" );

			// Subscribed last because the handler dereferences vorlagenListe, which exists only
			// from this point on.
			System.Windows.Forms.Application.Idle += new System.EventHandler(this.artikelForm_IdleHandler);
		}
		#endregion

		/// <summary>
		/// Unhooks the Idle handler, releases the thumbnails, then disposes the child controls and
		/// the form itself.
		/// </summary>
		private void ArtikelForm_Closed(object sender, System.EventArgs e)
		{
			int i = 0;

			// A newly created delegate for the same method and target compares equal to the one
			// added in Load, so this removes the subscription. Without it, the static Idle event
			// would keep calling into the closed form.
			System.Windows.Forms.Application.Idle -= new System.EventHandler(this.artikelForm_IdleHandler);

			// imageListe entsorgen
			for ( i=0; i < artikelImageList.Images.Count ; i++ ) 
			{
				// Releases each thumbnail bitmap held by artikelImageList.
				artikelImageList.Images[i].Dispose();
			}

			// alle Unter-Objekte aufräumen
			for ( i=0; i < this.Controls.Count; i++ ) 
			{						
				this.Controls[i].Dispose();
			}
			this.Dispose(true);
		}

		/// <summary>
		/// Depth-first search through the tree; it stops at the first match, selects that node and
		/// scrolls it into view. Returns true once a node is selected. Any exception, such as a Tag
		/// that is not a DatKategorie, is logged and ends the search with the flag as it stands.
		/// </summary>
		private bool selectKategorieNodeForKategorieId( TreeNodeCollection node, int katId )
		{
			IEnumerator    myEnumerator = null;
			DatKategorie   kat = null;
			TreeNode 	   chNode = null;
			bool		   isNodeSelected = false;
			
			try
			{
				myEnumerator = node.GetEnumerator();
				while ( myEnumerator.MoveNext() )
				{
					chNode = (TreeNode)myEnumerator.Current;
					kat = (DatKategorie)chNode.Tag;
					// Compares against artikelObj.kategorieId; the katId parameter is only passed
					// on to the recursive calls.
					if ( kat.id == artikelObj.kategorieId ) 
					{
						kategorieTreeView.SelectedNode = chNode;

						// Tree so scrollen das Wurzelknoten der Selektion sichbar ist
						chNode.EnsureVisible();

						isNodeSelected = true;
						break;
					}

					if ( chNode.Nodes.Count > 0 ) 
					{
						// A match found in a subtree ends every enclosing level at once through
						// this return.
						isNodeSelected = selectKategorieNodeForKategorieId( chNode.Nodes, katId );
						if ( isNodeSelected ) 
						{
							return isNodeSelected; // Hier ist eine rekursive Methode also rekursiv beendigen
						}
					}
				}
				
			}
			catch ( Exception e ) 
			{
				// Failures are only logged; ArtikelForm_Load learns of them through the false
				// result.
				logError("Fehler beim Selektieren der Kategorie\r\n" + e.Message );
			}
			return isNodeSelected;
		}
		#region Dialogbehandlung

		/// <summary>
		/// Switches edit mode to editable. Save is shown but stays disabled until an edit or image
		/// action enables it again. Clearing artikelDatenChanged discards the changes that the
		/// TextChanged events raised during Load.
		/// </summary>
		private void bt_change_Click(object sender, System.EventArgs e)
		{
			// Das Ändern des Artikeln ist jetzt erlaubt
			bt_change.Visible = false;
			bt_speichern.Visible = true;
			bt_speichern.Enabled = false;
			kategorieTreeView.Enabled = true;
			tb_lagernummer.ReadOnly = false;
			tb_bezeichnung.ReadOnly = false;
			tb_beschreibung.ReadOnly = false;
			tb_preis.ReadOnly = false;
			tb_mwst.ReadOnly = false;
			tb_versandkosten.ReadOnly = false;
			tb_anzahl.ReadOnly = false;
			comboBoxStatus.Enabled = true;
			cb_topArtikel.Enabled = true;
			tb_zustand.ReadOnly = false;
			tb_schlagworte.ReadOnly = false;
			cb_abweichendeZahlungsbedingungen.Enabled = true;
			cb_abweichendeVersandbedingungen.Enabled = true;
			tb_zahlungsbedingungen.ReadOnly = false;
			tb_versandbedingungen.ReadOnly = false;
			tb_gekauftBei.ReadOnly = false;
			tb_gekauftPreis.ReadOnly = false;
			tb_inKommission.ReadOnly = false;
			cb_zusatzText1.Enabled = true;
			tb_zusatzTextName1.ReadOnly = false;
			tb_zusatzTextInhalt1.ReadOnly = false;
			cb_zusatzText2.Enabled = true;
			tb_zusatzTextName2.ReadOnly = false;
			tb_zusatzTextInhalt2.ReadOnly = false;
			cb_zusatzText3.Enabled = true;
			tb_zusatzTextName3.ReadOnly = false;
			tb_zusatzTextInhalt3.ReadOnly = false;
			canBildListeChange = true;
			// With the selection cleared, the next image selection re-evaluates the buttons with
			// canBildListeChange now true.
			imageListView.SelectedItems.Clear();
			bt_bildHinzu.Enabled = true;
			isKategorieChangeEnable = true;
			artikelDatenChanged = false;
		}

		/// <summary>
		/// Adds an image through ArtikelBildForm. The new image gets the next running number: for
		/// example, with 3 images shown it gets 4. The list is then sorted, and the view is
		/// rebuilt.
		/// </summary>
		private void bt_bildHinzu_Click(object sender, System.EventArgs e)
		{
			// Test ob schon 10 Bilder vorhanden sind
			if ( imageListView.Items.Count == 10 ) 
			{
				// The limit is checked against the items in the view, so 10 thumbnails block any
				// further image.
				MessageBox.Show("Es können maximal 10 Bilder je Artikel aufgenommen werden.",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}

			// Dialog öffnen
			ArtikelBildForm dlg = new ArtikelBildForm();
			try
			{
				dlg.sysMainObj = sysMainObj;
				if ( dlg.ShowDialog() == DialogResult.OK )	
				{
					// Ergebnis übernehmen
					string bildname = dlg.bildFileName;
					// The position passed in is the current item count plus one.
					artikelObj.bildListe.addBild( imageListView.Items.Count+1, bildname , dlg.isWebBild, dlg.webBildUrl );
					dlg.Dispose();
					dlg = null;

					artikelObj.bildListe.sortBilder();
					artikelObj.bildListe.fillToImageListView( imageListView, artikelImageList );
					artikelBildListeChanged = true;
					bt_speichern.Enabled = true;
				}
				else
				{
					// Dialog aufräumen
					dlg.Dispose();
					dlg = null;
				}
			}
			catch ( Exception ioe )
			{
				// Any error while the dialog runs or the image is added is logged and shown.
				logError("Fehler beim Laden des Bilddialoges\r\n" + ioe.Message );
				MessageBox.Show("Fehler beim Laden des Bilddialoges\r\n" + ioe.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);			
			}
		}

		/// <summary>
		/// Replaces the selected image's content with a file chosen in ArtikelBildForm. The image
		/// is flagged as changed and modified; if it has a web stamp, it is also marked for a web
		/// update. Does nothing when no image is selected.
		/// </summary>
		private void bt_bildErsetzen_Click(object sender, System.EventArgs e)
		{
			// Dialog öffnen
			ArtikelBildForm   dlg    = null;
			DatArtikelBild    bild   = null;
			int				  selIdx = -1;
			string            bildname = "";

			// Verarbeitung
			try
			{
				// The preview is cleared first, so it no longer shows the image being replaced.
				imageBox.Image = null;
				if ( imageListView.SelectedIndices.Count > 0 ) 
				{
					selIdx = imageListView.SelectedIndices[0];
					bild = (DatArtikelBild)imageListView.Items[selIdx].Tag;
			
					dlg = new ArtikelBildForm();
					dlg.sysMainObj = sysMainObj;
					if ( dlg.ShowDialog() == DialogResult.OK )	
					{
						// Ergebnis übernehmen
						bildname = dlg.bildFileName;
						// A false result from setBild is turned into an exception, so the catch
						// block below reports it.
						if ( !bild.setBild( bildname ) ) 
						{
							throw new Exception("Fehler beim Ersetzen des Bildes\r\n" + bild.getUserErrorText()+ "\r\n" + bild.getInternErrorText());
						}
						bild.tmpFileName  = bildname;
						bild.imageChanged = true;
						bild.setModify( true );
						// A web image keeps its URL in fileNameExt; a local file clears it.
						if ( dlg.isWebBild ) 
						{
							bild.fileNameExt  = dlg.webBildUrl;
						}
						else
						{
							bild.fileNameExt = "";
						}
						dlg.Dispose();
						dlg = null;

						// Only images with a web stamp get mustWebChange.
						if ( bild.webStamp.Length > 0 ) 
						{
							bild.mustWebChange = true;
						}
						artikelObj.bildListe.fillToImageListView( imageListView, artikelImageList );
						artikelBildListeChanged = true;
						bt_speichern.Enabled = true;
					}
					else
					{
						// Dialog aufräumen
						dlg.Dispose();
						dlg = null;
					}
				}
			}
			catch ( Exception ioe )
			{
				if ( dlg != null )
				{
					dlg.Dispose();
				}
				logError("Fehler beim Laden des Bilddialoges\r\n" + ioe.Message );
				MessageBox.Show("Fehler beim Laden des Bilddialoges\r\n" + ioe.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);			
			}
		}

		/// <summary>
		/// Deletes the selected image after a Yes; both No and Cancel do nothing. An image with a
		/// web stamp is kept in the list, flagged as modified and marked for web deletion. Any
		/// other image is marked as deleted.
		/// </summary>
		private void bt_bildLoeschen_Click(object sender, System.EventArgs e)
		{
			DatArtikelBild    bild   = null;
			int				  selIdx = -1;
			ListViewItem	  itm    = null;

			if ( imageListView.SelectedIndices.Count > 0 ) 
			{
				selIdx = imageListView.SelectedIndices[0];
				itm    = imageListView.Items[selIdx];
				bild = (DatArtikelBild)imageListView.Items[selIdx].Tag;
			
				// Bild Löschen
				if ( MessageBox.Show("Möchten Sie das Bild wirklich löschen?",Application.ProductName,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question) == DialogResult.Yes ) 
				{
					bild.imageChanged = true;
					// The image's bitmap is disposed immediately, even though the object itself
					// stays in the list.
					bild.image.Dispose();
					if ( bild.webStamp.Length > 0 ) 
					{
						bild.setModify( true );
						bild.mustWebDelete = true;
		 			} 
					else 
					{
						bild.setDeleted( true );
					}

					artikelObj.bildListe.sortBilder();
					artikelObj.bildListe.fillToImageListView( imageListView, artikelImageList );
					imageListView.Sort(); 
					artikelBildListeChanged = true;
					bt_speichern.Enabled = true;
				} // End if Yes
			}
		}

		/// <summary>
		/// Swaps the running number with the previous item, then sorts. Example: if the selected
		/// image has 3 and the previous one 2, they become 2 and 3. Index 0 is never used here,
		/// because imageListView_SelectedIndexChanged disables this button for the first item.
		/// </summary>
		private void bt_bildNachOben_Click(object sender, System.EventArgs e)
		{
			DatArtikelBild    bildObj     = null;
			DatArtikelBild    bildObjPrev = null;
			int				  selIdx = -1;
			int			  lfdNrTmp = 0;

			if ( imageListView.SelectedIndices.Count > 0 ) 
			{
				selIdx      = imageListView.SelectedIndices[0];
				bildObj     = (DatArtikelBild)imageListView.Items[selIdx].Tag;
				bildObjPrev = (DatArtikelBild)imageListView.Items[selIdx-1].Tag;

				// letzte laufende Nummer merken
				lfdNrTmp = bildObj.lfdNr;
				
				// laufende Nummer aktuelle Bild auf Vorgänger setzen
				bildObj.lfdNr = bildObjPrev.lfdNr; 
				// laufende Nummer Vorgänger Bild auf aktuelle setzen
				bildObjPrev.lfdNr = lfdNrTmp; 

				bildObj.setModify(true);
				bildObjPrev.setModify(true);

				imageListView.Sort();

				// Both move buttons stay disabled until the user selects an image again, which
				// recomputes the bounds for the new position.
				imageListView.SelectedItems.Clear();
				bt_bildNachOben.Enabled = false;
				bt_bildNachUnten.Enabled = false;
				artikelBildReihenfolgeChanged = true;
				bt_speichern.Enabled = true;
			}		
		}

		/// <summary>
		/// Mirror of bt_bildNachOben_Click, swapping with the next item. The selection handler
		/// disables this button for the last item, so selIdx+1 is always in range.
		/// </summary>
		private void bt_bildNachUnten_Click(object sender, System.EventArgs e)
		{
			DatArtikelBild    bildObj     = null;
			DatArtikelBild    bildObjNext = null;
			int				  selIdx = -1;
			int				  lfdNrTmp = 0;

			if ( imageListView.SelectedIndices.Count > 0 ) 
			{
				selIdx      = imageListView.SelectedIndices[0];
				bildObj     = (DatArtikelBild)imageListView.Items[selIdx].Tag;
				bildObjNext = (DatArtikelBild)imageListView.Items[selIdx+1].Tag;

				// letzte laufende Nummer merken
				lfdNrTmp = bildObj.lfdNr;
				
				// laufende Nummer aktuelle Bild auf Nachfolger setzen
				bildObj.lfdNr = bildObjNext.lfdNr; 
				// laufende Nummer Nachfolger Bild auf aktuelle setzen
				bildObjNext.lfdNr = lfdNrTmp; 

				bildObj.setModify(true);
				bildObjNext.setModify(true);

				imageListView.Sort();

				imageListView.SelectedItems.Clear();
				bt_bildNachOben.Enabled = false;
				bt_bildNachUnten.Enabled = false;
				artikelBildReihenfolgeChanged = true;
				bt_speichern.Enabled = true;
			}					
		}

		/// <summary>
		/// Validation and copying run only if artikelDatenChanged is set; if only images changed,
		/// it goes straight to the history entries. Every failure is raised as an exception that
		/// the catch block shows, using tabIdx and tb to jump to the offending field.
		/// </summary>
		private void bt_speichern_Click(object sender, System.EventArgs e)
		{
			// Validieren der Eingaben
			// 1. Kategorie
			// 2. Bezeichnung
			// 3. Beschreibung
			// 4. Preis
			// 5. Versandkosten
			// 6. Anzahl

			TextBox  tb = null;
			// Tab to show on error, in the order the tab control holds its pages: 0 basic data, 1
			// description texts, 2 additional details (tabPage5).
			int tabIdx=0;

			DatKategorie kat;

			System.Globalization.NumberFormatInfo localFormat;
			// The same culture that ArtikelForm_Load uses for formatting. decimal.Parse allows
			// group separators here, so "12,50" gives 12.50 while "12.50" gives 1250.
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo( "de-DE" );

			try
			{
				localFormat = ci.NumberFormat;
				if ( artikelDatenChanged )
				{
					tabIdx = 0;

					// on error goto tabPage1;
					if ( kategorieTreeView.SelectedNode == null ) 
					{
						// No text box belongs to the category, so only the tab is switched.
						tb = null;
						throw new Exception( "Bitte wählen Sie eine Kategorie aus." );
					} 			
					// The stock number is optional; if one is given, it must not belong to any
					// article other than this one.
					if ( tb_lagernummer.Text.Length > 0 ) 
					{
						tb = tb_lagernummer;
						if ( artikelObj.isLagernummerExist( tb_lagernummer.Text, artikelObj.id ) ) 
						{
							throw new Exception( "Die eingegebene Lagernummer ist bereits vergeben" );
						}
					} 			
					if ( tb_bezeichnung.Text.Length == 0 ) 
					{
						tb = tb_bezeichnung;
						throw new Exception( "Bitte geben Sie eine Bezeichnung für den Artikel ein." );
					} 			
					if ( tb_beschreibung.Text.Length == 0 ) 
					{
						tb = tb_beschreibung;
						throw new Exception( "Bitte geben Sie eine Beschreibung für den Artikel ein." );
					} 			

					tabIdx = 1;
					if ( tb_zustand.Text.Length == 0 ) 
					{
						tb = tb_zustand;
						throw new Exception( "Bitte geben Sie eine Angabe zum Zustand für den Artikel ein." );
					} 	

					tabIdx = 2;
					if (cb_zusatzText1.Checked ) 
					{
						if ( tb_zusatzTextInhalt1.Text.Length == 0 ) 
						{
							tb = tb_zusatzTextInhalt1;
							throw new Exception( "Bitte geben Sie Inhalt in den Zusatztext ein." );
						} 	
					} 
					if (cb_zusatzText2.Checked ) 
					{
						if ( tb_zusatzTextInhalt2.Text.Length == 0 ) 
						{
							tb = tb_zusatzTextInhalt2;
							throw new Exception( "Bitte geben Sie Inhalt in den Zusatztext ein." );
						} 	
					} 
					if (cb_zusatzText3.Checked ) 
					{
						if ( tb_zusatzTextInhalt3.Text.Length == 0 ) 
						{
							tb = tb_zusatzTextInhalt3;
							throw new Exception( "Bitte geben Sie Inhalt in den Zusatztext ein." );
						} 	
					} 
					tabIdx = 0;
	  
					kat = (DatKategorie)kategorieTreeView.SelectedNode.Tag;
					artikelObj.kategorieId     = kat.id;
					artikelObj.lagerNr         = tb_lagernummer.Text;
					// Line breaks in single-line fields are flattened to spaces, so "a\r\nb"
					// becomes "a b".
					artikelObj.bezeichnung     = tb_bezeichnung.Text.Replace("\r\n"," ");
					artikelObj.beschreibung    = tb_beschreibung.Text.Replace("\r\n"," ");


					// on error goto  tb_mwst;
					tb = tb_mwst;
					// Non-numeric text or a value outside the Int16 range makes Convert throw; the
					// catch block then focuses tb_mwst, because tb was set just before.
					artikelObj.mwst            = Convert.ToInt16( tb_mwst.Text );
					if ( artikelObj.mwst < 0 ) 
					{
						throw new Exception( "Bitte geben Sie einen positiven Wert oder 0 ein." );
					} 	

					// on error goto  tb_preis;
					tb = tb_preis;
					artikelObj.preis           = decimal.Parse( tb_preis.Text, localFormat );			
					// A price of zero passes only if the configuration allows it; negative prices
					// are always rejected.
					if ( !sysMainObj.konfig.nullPreisErlaubt && artikelObj.preis == ((decimal)0.0) ) 
					{
						tb = tb_preis;
						throw new Exception( "Bitte geben Sie einen Preis > 0 ein." );
					} 	
					if ( artikelObj.preis < 0 ) 
					{
						throw new Exception( "Negative Preise sind nicht erlaubt." );
					} 	

					// on error goto  tb_versandkosten;
					tb = tb_versandkosten;
					artikelObj.versandKosten   = decimal.Parse( tb_versandkosten.Text, localFormat );
					if ( artikelObj.versandKosten < 0 ) 
					{
						throw new Exception( "Bitte geben Sie einen positiven Wert oder 0 ein." );
					} 	

					// on error goto  tb_anzahl;
					tb = tb_anzahl;
					// Stock quantity follows the same Int16 rules as VAT.
					artikelObj.bestandMenge    = Convert.ToInt16( tb_anzahl.Text );
					if ( artikelObj.bestandMenge < 0 ) 
					{
						throw new Exception( "Bitte geben Sie einen positiven Wert oder 0 ein." );
					} 	

					tb = null;
					artikelObj.userTop         = cb_topArtikel.Checked;
					artikelObj.status          = ((DatArtikelStatus)comboBoxStatus.SelectedItem).statusId;

					// The description texts belong to tab 1; tb follows each field being copied.
					tabIdx = 1;
					tb = tb_zustand;
					artikelObj.zustand         = tb_zustand.Text.Replace("\r\n"," ");
					tb = tb_schlagworte;
					artikelObj.schlagworte     = tb_schlagworte.Text.Replace("\r\n"," ");
					tb = tb_zahlungsbedingungen;
					artikelObj.zahlungZusatz   = tb_zahlungsbedingungen.Text.Replace("\r\n"," ");
					tb = tb_versandbedingungen;
					artikelObj.versandZusatz   = tb_versandbedingungen.Text.Replace("\r\n"," ");

					tabIdx = 2;
					tb = tb_gekauftBei;
					// gekauftBei and inKommission keep their line breaks, unlike the other text
					// fields.
					artikelObj.gekauftBei      = tb_gekauftBei.Text;
					tb = tb_gekauftPreis;
					artikelObj.gekauftPreis    = decimal.Parse( tb_gekauftPreis.Text, localFormat );			
					if ( artikelObj.gekauftPreis < 0 ) 
					{
						throw new Exception( "Bitte geben Sie einen positiven Wert oder 0 ein." );
					} 	
					tb = tb_inKommission;
					artikelObj.inKommission    = tb_inKommission.Text;

					// Unchecked user fields are stored empty, so ArtikelForm_Load will not show
					// them the next time.
					if (cb_zusatzText1.Checked ) 
					{
						artikelObj.userFeld1Name   = tb_zusatzTextName1.Text.Replace("\r\n"," ");
						artikelObj.userFeld1Inhalt = tb_zusatzTextInhalt1.Text.Replace("\r\n"," ");
					} 
					else 
					{
						artikelObj.userFeld1Name   = "";
						artikelObj.userFeld1Inhalt = "";
					}
					if (cb_zusatzText2.Checked ) 
					{
						artikelObj.userFeld2Name   = tb_zusatzTextName2.Text.Replace("\r\n"," ");
						artikelObj.userFeld2Inhalt = tb_zusatzTextInhalt2.Text.Replace("\r\n"," ");
					} 
					else 
					{
						artikelObj.userFeld2Name   = "";
						artikelObj.userFeld2Inhalt = "";
					}
					if (cb_zusatzText3.Checked ) 
					{
						artikelObj.userFeld3Name   = tb_zusatzTextName3.Text.Replace("\r\n"," ");
						artikelObj.userFeld3Inhalt = tb_zusatzTextInhalt3.Text.Replace("\r\n"," ");
					} 
					else 
					{
						artikelObj.userFeld3Name   = "";
						artikelObj.userFeld3Inhalt = "";
					}			

				} 
				// erst nach der Pruefung: ein abgelehnter Versuch hinterlaesst keine Historie
				if ( isNew ) 
				{
					// A new article gets only the creation entry; the image and order flags and
					// setModify are not used in this branch.
					artikelObj.historieListe.addEintrag("Artikel angelegt");
				}
				else
				{
					// In edit mode, each kind of change adds its own history entry. mustWebChange
					// is set only when the article has a webId greater than 0.
					if ( artikelBildListeChanged )
					{
						artikelObj.bildListe.setModify( true );
						artikelObj.historieListe.addEintrag("Artikelbild(er) geändert");
						artikelObj.bildListe.sortBilder();
					}
					if ( artikelBildReihenfolgeChanged ) 
					{
						if ( artikelObj.webId > 0 )
						{
							artikelObj.mustWebChange = true;
						}
						artikelObj.setModify( true );
						artikelObj.historieListe.addEintrag("Bildreihenfolge geändert");
					}
					if ( artikelDatenChanged ) 
					{
						if (artikelObj.webId > 0 )
						{
							artikelObj.mustWebChange = true;
						}
						artikelObj.setModify( true );
						artikelObj.historieListe.addEintrag("Artikel geändert");
					}
				}
				// Reached only after all checks passed; the caller sees DialogResult.OK.
				this.DialogResult = DialogResult.OK;
				this.Close();			
			}
			catch ( Exception ioe )
			{
				// Shows the exception text, switches to the tab of the failing section, and
				// focuses the field if there is one.
				MessageBox.Show("Fehlerhafter Wert:\r\n" + ioe.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);			
				tabControl1.SelectedIndex = tabIdx;

				if ( tb != null ) 
				{
					tb.Focus();
				}
			}
		}

		private void bt_hilfe_Click(object sender, System.EventArgs e)
		{
			// Opens the same help file and topic that F1 uses.
			Help.ShowHelp( this, helpProvider1.HelpNamespace, HelpNavigator.Topic, helpProvider1.GetHelpKeyword( this ) );
		}

		/// <summary>
		/// While the category is locked, re-selects the original node and cancels the change. With
		/// no original node, nothing is blocked.
		/// </summary>
		private void kategorieTreeView_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			if ( !isKategorieChangeEnable && orgSelKategorieSelNode != null ) 
			{
				kategorieTreeView.SelectedNode = orgSelKategorieSelNode;
				orgSelKategorieSelNode.EnsureVisible();
				e.Cancel = true;
			}
		}
	
		/// <summary>
		/// Only leaf categories are accepted: selecting a node that has children clears the
		/// selection, so saving fails until a leaf is chosen.
		/// </summary>
		private void kategorieTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if ( e.Node.Nodes.Count > 0 ) 
			{
				kategorieTreeView.SelectedNode = null;				
			} 
			else 
			{
				artikelDatenChanged = true;
				bt_speichern.Enabled = true;				
			}
		}

		/// <summary>
		/// Unchecking clears the box, which raises TextChanged. Saving always copies this box, so
		/// the stored payment terms become empty.
		/// </summary>
		private void cb_abweichendeZahlungsbedingungen_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( cb_abweichendeZahlungsbedingungen.Checked ) 
			{
				tb_zahlungsbedingungen.Enabled = true;
			} 
			else 
			{
				tb_zahlungsbedingungen.Enabled = false;
				tb_zahlungsbedingungen.Text = "";
			}
		}

		/// <summary>
		/// Same behaviour as the payment-terms checkbox, applied to the shipping terms.
		/// </summary>
		private void cb_abweichendeVersandbedingungen_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( cb_abweichendeVersandbedingungen.Checked ) 
			{
				tb_versandbedingungen.Enabled = true;
			} 
			else 
			{
				tb_versandbedingungen.Enabled = false;
				tb_versandbedingungen.Text = "";
			}
		}

		/// <summary>
		/// Unchecking resets the name to the default text and clears the content.
		/// bt_speichern_Click ignores both boxes while the checkbox is off.
		/// </summary>
		private void cb_zusatzText1_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( cb_zusatzText1.Checked ) 
			{
				tb_zusatzTextName1.Enabled = true;
				tb_zusatzTextInhalt1.Enabled = true;
			} 
			else 
			{
				tb_zusatzTextName1.Enabled = false;
				tb_zusatzTextName1.Text = "Bezeichnung";
				tb_zusatzTextInhalt1.Enabled = false;
				tb_zusatzTextInhalt1.Text = "";
			}
		}

		private void cb_zusatzText2_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( cb_zusatzText2.Checked ) 
			{
				tb_zusatzTextName2.Enabled = true;
				tb_zusatzTextInhalt2.Enabled = true;
			} 
			else 
			{
				tb_zusatzTextName2.Enabled = false;
				tb_zusatzTextName2.Text = "Bezeichnung";
				tb_zusatzTextInhalt2.Enabled = false;
				tb_zusatzTextInhalt2.Text = "";
			}
		}

		private void cb_zusatzText3_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( cb_zusatzText3.Checked ) 
			{
				tb_zusatzTextName3.Enabled = true;
				tb_zusatzTextInhalt3.Enabled = true;
			} 
			else 
			{
				tb_zusatzTextName3.Enabled = false;
				tb_zusatzTextName3.Text = "Bezeichnung";
				tb_zusatzTextInhalt3.Enabled = false;
				tb_zusatzTextInhalt3.Text = "";
			}
		}

		/// <summary>
		/// All the following change handlers do the same thing: they mark the article data as
		/// changed and enable saving. They also fire during the programmatic filling in
		/// ArtikelForm_Load.
		/// </summary>
		private void tb_lagernummer_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_bezeichnung_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_beschreibung_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_preis_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_mwst_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_versandkosten_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_anzahl_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		/// <summary>
		/// Also raised while fillToCombo selects the initial status during load.
		/// </summary>
		private void comboBoxStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void cb_topArtikel_CheckedChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_zustand_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_schlagworte_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_zahlungsbedingungen_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_versandbedingungen_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_gekauftBei_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_gekauftPreis_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_inKommission_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_zusatzTextName1_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_zusatzTextInhalt1_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_zusatzTextName2_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_zusatzTextInhalt2_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_zusatzTextName3_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		private void tb_zusatzTextInhalt3_TextChanged(object sender, System.EventArgs e)
		{
   			artikelDatenChanged = true;
			bt_speichern.Enabled = true;
		}

		/// <summary>
		/// Shows the selected image in the preview and sets the image buttons for its position.
		/// When the selection is cleared, nothing changes, and the buttons keep their previous
		/// state.
		/// </summary>
		private void imageListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DatArtikelBild  bildObj = null;
			Image           altesBild = null;
			
			try
			{
				if ( imageListView.SelectedItems.Count > 0 ) 
				{
					bildObj = ((DatArtikelBild)imageListView.SelectedItems[0].Tag);
					altesBild = imageBox.Image;
					// The preview gets a clone, so disposing it later does not touch
					// bildObj.image. The old preview is disposed only after it has been replaced.
					imageBox.Image = (Image)bildObj.image.Clone();
					if ( altesBild != null )
					{
						altesBild.Dispose();
					}
					sysMainObj.passImageToBox( imageBox );
					if ( canBildListeChange ) 
					{						
						// The first item cannot move up and the last cannot move down; a single
						// image disables both buttons.
						if ( imageListView.SelectedIndices[0] == 0 ) 
						{
							bt_bildNachOben.Enabled = false;
						}
						else
						{
							bt_bildNachOben.Enabled = true;
						}		
				
						if ( imageListView.SelectedIndices[0] == (imageListView.Items.Count - 1) ) 
						{
							bt_bildNachUnten.Enabled = false;
						}
						else
						{
							bt_bildNachUnten.Enabled = true;
						}		
						bt_bildErsetzen.Enabled = true;
						bt_bildLoeschen.Enabled = true;
					}				
					else
					{
						// In locked edit mode, selecting an image only previews it.
						bt_bildNachOben.Enabled = false;
						bt_bildNachUnten.Enabled = false;
						bt_bildErsetzen.Enabled = false;
						bt_bildLoeschen.Enabled = false;
					}
				}
			}
			catch ( Exception ex ) 
			{
				logError( ex.Message );
				MessageBox.Show("Fehler beim Selektieren eines Bildes\r\n" + ex.Message,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);			
			}
		}

		#region Mit Focus verbundene Methoden für die Übernahme einer Eingabevorlage
		/// <summary>
		/// Each Enter/Leave pair sets lastFokus to its box and clears it again. Only these text
		/// boxes can receive templates.
		/// </summary>
		private void tb_bezeichnung_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_bezeichnung;
		}

		private void tb_bezeichnung_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_beschreibung_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_beschreibung;
		}

		private void tb_beschreibung_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_zustand_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_zustand;
		}

		private void tb_zustand_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_schlagworte_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_schlagworte;
		}

		private void tb_schlagworte_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_zahlungsbedingungen_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_zahlungsbedingungen;
		}

		private void tb_zahlungsbedingungen_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_versandbedingungen_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_versandbedingungen;
		}

		private void tb_versandbedingungen_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_gekauftBei_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_gekauftBei;
		}

		private void tb_gekauftBei_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_inKommission_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_inKommission;
		}

		private void tb_inKommission_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_zusatzTextName1_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_zusatzTextName1;
		}

		private void tb_zusatzTextName1_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_zusatzTextInhalt1_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_zusatzTextInhalt1;
		}

		private void tb_zusatzTextInhalt1_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_zusatzTextName2_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_zusatzTextName2;
		}

		private void tb_zusatzTextName2_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_zusatzTextInhalt2_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_zusatzTextInhalt2;
		}

		private void tb_zusatzTextInhalt2_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_zusatzTextName3_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_zusatzTextName3;
		}

		private void tb_zusatzTextName3_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}

		private void tb_zusatzTextInhalt3_Enter(object sender, System.EventArgs e)
		{
			lastFokus = tb_zusatzTextInhalt3;
		}

		private void tb_zusatzTextInhalt3_Leave(object sender, System.EventArgs e)
		{
			lastFokus = null;
		}
		#endregion

		/// <summary>
		/// Replaces the current selection in lastFokus with the template's text. Example: in "Hallo
		/// Welt" with the caret at 6 and nothing selected, template "X" gives t1=6 and t2=4, so the
		/// result is "Hallo XWelt". Errors are only recorded through setUserError and
		/// addInternErrorText, which also log them; no message is shown.
		/// </summary>
		private void menuArtikelItemEingabevorlage_Click(object sender, System.EventArgs e)
		{
			string       fokusText = "";
			int          t1        = 0;
			int          t2        = 0;
			MenuItem     mi        = null;
			DatEingabeVorlage eingabeVorlage = null;

			if ( lastFokus != null ) 
			{
				try 
				{
					mi               = (MenuItem)sender;
					// The item's Index is its position in its parent menu, so the order of the
					// menu items must match the order of vorlagen.
					eingabeVorlage   = (DatEingabeVorlage)vorlagenListe.vorlagen[mi.Index];
					t1           = lastFokus.SelectionStart + lastFokus.SelectionLength;
					t2           = lastFokus.Text.Length - lastFokus.SelectionStart - lastFokus.SelectionLength;
					
					fokusText = lastFokus.Text.Substring( 0, lastFokus.SelectionStart ) + 
						eingabeVorlage.inhalt +
						lastFokus.Text.Substring(  t1, t2);

					// Single-line boxes get the template's line breaks flattened to spaces.
					if ( !lastFokus.Multiline ) 
					{
						fokusText = fokusText.Replace("\r\n"," ");
					}
			
					// The new text raises TextChanged, which marks the article as changed; the
					// caret is then put at the start.
					lastFokus.Text = fokusText;
					lastFokus.Focus();
					lastFokus.SelectionStart = 0;
					lastFokus.SelectionLength = 0;
				}
				catch ( Exception ex ) 
				{
					setUserError("Fehler beim Einfügen einer Eingabevorlage.");
					addInternErrorText( ex.Message );					
				}
			}	
		}
		#endregion
	}
}
