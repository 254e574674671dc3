/*
 * Main window of an article-management client. The constructor creates the shared data objects.
 * The Load handler initialises them from the program folder and fills the category tree, then
 * shows the articles that match the filter panel. Editing any filter only sets isAuswahlChanged,
 * and the idle handler reads that flag to switch between "refresh needed" and "list usable". Menu
 * items, toolbar buttons, function keys and the context menu all lead into the same menu handlers,
 * which open modal dialogs, write DatArtikel objects and patch the ListView in place. Closing
 * saves status and configuration, and the IError and ILogging members delegate to an Error object
 * and log4net.
 */
namespace RallaTro
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Security.Permissions;
	using System.Windows.Forms;
	// logger
	using log4net;
	using System.Reflection;

	/// <summary>
	/// The main form also acts as its own error holder and logger, so helpers can report into it
	/// like any other IError/ILogging object.
	/// </summary>
	public class mainForm : System.Windows.Forms.Form, IError, ILogging
	{
		// für Nachrichtenbehandlung für den Programmaufruf
		private const int WM_CLOSE = 0x0010;
		// generell die Webadresse
		public const string webKz = "portal.example:5036";
		/// <summary>
		/// Shared with every dialog this form opens (settings, article, sync, print, backup,
		/// statistics), so changes made there are seen here without copying back.
		/// </summary>
		public sysMainDaten sysMainObj = null;
		/// <summary>
		/// Filter settings that artikelAnzeigeAktualisieren copies from the filter panel and
		/// category tree before each read.
		/// </summary>
		public DatArtikelVorgaben vorgaben = null;
		/// <summary>
		/// Articles currently loaded. New, duplicated and deleted articles are added to or removed
		/// from its inner artikelListe directly, alongside the ListView.
		/// </summary>
		public DatArtikelListe artikelListe = null;
		/// <summary>
		/// Filled in mainForm_Load as the startup folder plus a trailing backslash. It stays empty
		/// until then, and the close paths pass it to writeToConfigFile.
		/// </summary>
		public string appPath = "";
		/// <summary>
		/// Set by every filter control and by tree checks, and cleared only at the end of a
		/// successful artikelAnzeigeAktualisieren. While true, the idle handler enables the refresh
		/// button and disables the list.
		/// </summary>
		private bool isAuswahlChanged = false;
		/// <summary>
		/// Once set, later WM_CLOSE messages skip the save-and-exit block, so status and config are
		/// written only once through this path.
		/// </summary>
		private bool isBeendet = false;		// Application.Exit schickt unter Mono erneut WM_CLOSE
		// Logger deklarieren
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		// Fehlerobjekt
		private Error err = null;
		/// <summary>
		/// Controls below are created and laid out in InitializeComponent. The event handlers
		/// further down read and change their Enabled, Text and selection state.
		/// </summary>
		private System.Windows.Forms.Panel panelSuche;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemProgramm;
		private System.Windows.Forms.MenuItem menuItemArtikel;
		private System.Windows.Forms.MenuItem menuItemWeb;
		private System.Windows.Forms.MenuItem menuItemHilfe;
		private System.Windows.Forms.MenuItem menuItemProgrammEinstellungen;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemProgrammBeenden;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar mainToolBar;
		private System.Windows.Forms.ToolBarButton toolBarButton11;
		private System.Windows.Forms.ToolBarButton toolBarButton13;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		private System.Windows.Forms.ToolBarButton toolBarButton12;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton8;
		private System.Windows.Forms.ToolBarButton toolBarButton9;
		private System.Windows.Forms.ToolBarButton toolBarButton10;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.TreeView kategorieTreeView;
		private System.Windows.Forms.ListView artikelListView;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.MenuItem menuItemArtikelNeu;
		private System.Windows.Forms.MenuItem menuItemArtikelDuplizieren;
		private System.Windows.Forms.MenuItem menuItemArtikelBearbeiten;
		private System.Windows.Forms.MenuItem menuItemArtikelDelete;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItemArtikelListe;
		private System.Windows.Forms.MenuItem menuItemWebAnzeige;
		private System.Windows.Forms.MenuItem menuItemWebDatenabgleich;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tb_preisBis;
		private System.Windows.Forms.TextBox tb_preisVon;
		private System.Windows.Forms.TextBox tb_suchText;
		private System.Windows.Forms.CheckBox cb_notOnline;
		private System.Windows.Forms.CheckBox cb_verkauft;
		private System.Windows.Forms.CheckBox cb_kommission;
		private System.Windows.Forms.CheckBox cb_online;
		private System.Windows.Forms.CheckBox cb_vorgemerkt;
		private System.Windows.Forms.Button bt_anzeigeAktualisieren;
		private System.Windows.Forms.Label label_anzahlArtikel;
		private System.Windows.Forms.Button bt_keineKategorie;
		private System.Windows.Forms.Button bt_alleKategorien;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label lb_lastChange;
		private System.Windows.Forms.Label lb_lastWebabgleich;
		private System.Windows.Forms.MenuItem menuItemHilfeInhalt;
		private System.Windows.Forms.MenuItem menuItemHilfeAbout;
		private System.Windows.Forms.MenuItem menuItemArtikelPreischange;
		private System.Windows.Forms.MenuItem menuItemHilfeGrundbild;
		private System.Windows.Forms.CheckBox cb_deaktive;
		private System.Windows.Forms.ContextMenu contextMenuArtikelListe;
		private System.Windows.Forms.MenuItem contextMenuArtikelBearbeiten;
		private System.Windows.Forms.MenuItem contextMenuArtikelDelete;
		private System.Windows.Forms.MenuItem contextMenuArtikelDuplizieren;
		private System.Windows.Forms.MenuItem contextMenuArtikelStatusChange;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemProgrammAktualisieren;
		private System.Windows.Forms.MenuItem menuItemProgrammDatensicherung;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lb_lastBackup;
		private System.Windows.Forms.MenuItem menuItemWebStatistik;
        /// <summary>
        /// Container that owns designer components such as imageList1, and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Order matters here. The controls must exist before the data objects, and artikelListe is
		/// built from sysMainObj.konfig, so sysMainObj has to be created first.
		/// </summary>
		public mainForm()
		{
			//
			// Für Unterstützung bei Windows Form-Designer erforderlich
			//
			InitializeComponent();
			// Holds the user and internal error texts behind the IError members at the end of the
			// class.
			err = new Error();
			sysMainObj = new sysMainDaten();
			vorgaben = new DatArtikelVorgaben();
			artikelListe = new DatArtikelListe(sysMainObj.konfig);
			
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form disposes its child controls.
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(mainForm));
			this.panelSuche = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cb_deaktive = new System.Windows.Forms.CheckBox();
			this.tb_suchText = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tb_preisBis = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tb_preisVon = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cb_notOnline = new System.Windows.Forms.CheckBox();
			this.cb_verkauft = new System.Windows.Forms.CheckBox();
			this.cb_kommission = new System.Windows.Forms.CheckBox();
			this.cb_online = new System.Windows.Forms.CheckBox();
			this.cb_vorgemerkt = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lb_lastBackup = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lb_lastWebabgleich = new System.Windows.Forms.Label();
			this.lb_lastChange = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.bt_anzeigeAktualisieren = new System.Windows.Forms.Button();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemProgramm = new System.Windows.Forms.MenuItem();
			this.menuItemProgrammEinstellungen = new System.Windows.Forms.MenuItem();
			this.menuItemProgrammAktualisieren = new System.Windows.Forms.MenuItem();
			this.menuItemProgrammDatensicherung = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemProgrammBeenden = new System.Windows.Forms.MenuItem();
			this.menuItemArtikel = new System.Windows.Forms.MenuItem();
			this.menuItemArtikelNeu = new System.Windows.Forms.MenuItem();
			this.menuItemArtikelDuplizieren = new System.Windows.Forms.MenuItem();
			this.menuItemArtikelBearbeiten = new System.Windows.Forms.MenuItem();
			this.menuItemArtikelDelete = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemArtikelListe = new System.Windows.Forms.MenuItem();
			this.menuItemArtikelPreischange = new System.Windows.Forms.MenuItem();
			this.menuItemWeb = new System.Windows.Forms.MenuItem();
			this.menuItemWebAnzeige = new System.Windows.Forms.MenuItem();
			this.menuItemWebDatenabgleich = new System.Windows.Forms.MenuItem();
			this.menuItemWebStatistik = new System.Windows.Forms.MenuItem();
			this.menuItemHilfe = new System.Windows.Forms.MenuItem();
			this.menuItemHilfeInhalt = new System.Windows.Forms.MenuItem();
			this.menuItemHilfeGrundbild = new System.Windows.Forms.MenuItem();
			this.menuItemHilfeAbout = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mainToolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButton11 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton13 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton12 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton8 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton9 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton10 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.kategorieTreeView = new System.Windows.Forms.TreeView();
			this.bt_keineKategorie = new System.Windows.Forms.Button();
			this.bt_alleKategorien = new System.Windows.Forms.Button();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label_anzahlArtikel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.artikelListView = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.contextMenuArtikelListe = new System.Windows.Forms.ContextMenu();
			this.contextMenuArtikelBearbeiten = new System.Windows.Forms.MenuItem();
			this.contextMenuArtikelDelete = new System.Windows.Forms.MenuItem();
			this.contextMenuArtikelDuplizieren = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.contextMenuArtikelStatusChange = new System.Windows.Forms.MenuItem();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.panelSuche.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSuche
			// 
			this.panelSuche.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelSuche.Controls.Add(this.groupBox2);
			this.panelSuche.Controls.Add(this.groupBox1);
			this.panelSuche.Controls.Add(this.statusBar1);
			this.panelSuche.Controls.Add(this.splitter2);
			this.panelSuche.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelSuche.Location = new System.Drawing.Point(0, 403);
			this.panelSuche.Name = "panelSuche";
			this.panelSuche.Size = new System.Drawing.Size(792, 150);
			this.panelSuche.TabIndex = 1;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cb_deaktive);
			this.groupBox2.Controls.Add(this.tb_suchText);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.tb_preisBis);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.tb_preisVon);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.cb_notOnline);
			this.groupBox2.Controls.Add(this.cb_verkauft);
			this.groupBox2.Controls.Add(this.cb_kommission);
			this.groupBox2.Controls.Add(this.cb_online);
			this.groupBox2.Controls.Add(this.cb_vorgemerkt);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(250, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(538, 121);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Filtereinstellungen";
			// 
			// cb_deaktive
			// 
			this.cb_deaktive.Checked = true;
			this.cb_deaktive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cb_deaktive.Location = new System.Drawing.Point(8, 84);
			this.cb_deaktive.Name = "cb_deaktive";
			this.cb_deaktive.Size = new System.Drawing.Size(136, 16);
			this.cb_deaktive.TabIndex = 9;
			this.cb_deaktive.Text = "deaktivierte Artikel";
			this.cb_deaktive.CheckedChanged += new System.EventHandler(this.cb_deaktive_CheckedChanged);
			// 
			// tb_suchText
			// 
			this.tb_suchText.Location = new System.Drawing.Point(288, 88);
			this.tb_suchText.Name = "tb_suchText";
			this.tb_suchText.Size = new System.Drawing.Size(240, 22);
			this.tb_suchText.TabIndex = 16;
			this.tb_suchText.Text = "";
			this.tb_suchText.TextChanged += new System.EventHandler(this.tb_suchText_TextChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(288, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 16);
			this.label3.TabIndex = 15;
			this.label3.Text = "enthaltener Text:";
			// 
			// tb_preisBis
			// 
			this.tb_preisBis.Location = new System.Drawing.Point(472, 16);
			this.tb_preisBis.Name = "tb_preisBis";
			this.tb_preisBis.Size = new System.Drawing.Size(56, 22);
			this.tb_preisBis.TabIndex = 14;
			this.tb_preisBis.Text = "";
			this.tb_preisBis.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tb_preisBis.TextChanged += new System.EventHandler(this.tb_preisBis_TextChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(432, 20);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 16);
			this.label5.TabIndex = 13;
			this.label5.Text = "bis:";
			// 
			// tb_preisVon
			// 
			this.tb_preisVon.Location = new System.Drawing.Point(360, 16);
			this.tb_preisVon.Name = "tb_preisVon";
			this.tb_preisVon.Size = new System.Drawing.Size(56, 22);
			this.tb_preisVon.TabIndex = 12;
			this.tb_preisVon.Text = "";
			this.tb_preisVon.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tb_preisVon.TextChanged += new System.EventHandler(this.tb_preisVon_TextChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(288, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 16);
			this.label4.TabIndex = 11;
			this.label4.Text = "Preis von:";
			// 
			// cb_notOnline
			// 
			this.cb_notOnline.Checked = true;
			this.cb_notOnline.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cb_notOnline.Location = new System.Drawing.Point(8, 36);
			this.cb_notOnline.Name = "cb_notOnline";
			this.cb_notOnline.Size = new System.Drawing.Size(144, 16);
			this.cb_notOnline.TabIndex = 6;
			this.cb_notOnline.Text = "nicht veröffentlicht";
			this.cb_notOnline.CheckedChanged += new System.EventHandler(this.cb_notOnline_CheckedChanged);
			// 
			// cb_verkauft
			// 
			this.cb_verkauft.Checked = true;
			this.cb_verkauft.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cb_verkauft.Location = new System.Drawing.Point(8, 52);
			this.cb_verkauft.Name = "cb_verkauft";
			this.cb_verkauft.Size = new System.Drawing.Size(104, 16);
			this.cb_verkauft.TabIndex = 7;
			this.cb_verkauft.Text = "verkauft";
			this.cb_verkauft.CheckedChanged += new System.EventHandler(this.cb_verkauft_CheckedChanged);
			// 
			// cb_kommission
			// 
			this.cb_kommission.Location = new System.Drawing.Point(8, 100);
			this.cb_kommission.Name = "cb_kommission";
			this.cb_kommission.Size = new System.Drawing.Size(136, 16);
			this.cb_kommission.TabIndex = 10;
			this.cb_kommission.Text = "nur in Kommission";
			this.cb_kommission.CheckedChanged += new System.EventHandler(this.cb_kommission_CheckedChanged);
			// 
			// cb_online
			// 
			this.cb_online.Checked = true;
			this.cb_online.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cb_online.Location = new System.Drawing.Point(8, 20);
			this.cb_online.Name = "cb_online";
			this.cb_online.Size = new System.Drawing.Size(112, 16);
			this.cb_online.TabIndex = 5;
			this.cb_online.Text = "veröffentlicht";
			this.cb_online.CheckedChanged += new System.EventHandler(this.cb_online_CheckedChanged);
			// 
			// cb_vorgemerkt
			// 
			this.cb_vorgemerkt.Checked = true;
			this.cb_vorgemerkt.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cb_vorgemerkt.Location = new System.Drawing.Point(8, 68);
			this.cb_vorgemerkt.Name = "cb_vorgemerkt";
			this.cb_vorgemerkt.Size = new System.Drawing.Size(143, 16);
			this.cb_vorgemerkt.TabIndex = 8;
			this.cb_vorgemerkt.Text = "reservierte Artikel";
			this.cb_vorgemerkt.CheckedChanged += new System.EventHandler(this.cb_vorgemerkt_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lb_lastBackup);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.lb_lastWebabgleich);
			this.groupBox1.Controls.Add(this.lb_lastChange);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupBox1.Location = new System.Drawing.Point(0, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(250, 121);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Status";
			// 
			// lb_lastBackup
			// 
			this.lb_lastBackup.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lb_lastBackup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_lastBackup.Location = new System.Drawing.Point(110, 88);
			this.lb_lastBackup.Name = "lb_lastBackup";
			this.lb_lastBackup.Size = new System.Drawing.Size(136, 16);
			this.lb_lastBackup.TabIndex = 6;
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(7, 87);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(105, 16);
			this.label7.TabIndex = 5;
			this.label7.Text = "Datensicherung:";
			// 
			// lb_lastWebabgleich
			// 
			this.lb_lastWebabgleich.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lb_lastWebabgleich.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_lastWebabgleich.Location = new System.Drawing.Point(110, 56);
			this.lb_lastWebabgleich.Name = "lb_lastWebabgleich";
			this.lb_lastWebabgleich.Size = new System.Drawing.Size(136, 16);
			this.lb_lastWebabgleich.TabIndex = 4;
			// 
			// lb_lastChange
			// 
			this.lb_lastChange.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lb_lastChange.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_lastChange.Location = new System.Drawing.Point(110, 25);
			this.lb_lastChange.Name = "lb_lastChange";
			this.lb_lastChange.Size = new System.Drawing.Size(136, 16);
			this.lb_lastChange.TabIndex = 3;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 55);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 16);
			this.label6.TabIndex = 1;
			this.label6.Text = "Webabgleich:";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(7, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "letzte Änderung:";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 124);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(788, 22);
			this.statusBar1.TabIndex = 2;
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter2.Location = new System.Drawing.Point(0, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(788, 3);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// bt_anzeigeAktualisieren
			// 
			this.bt_anzeigeAktualisieren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bt_anzeigeAktualisieren.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_anzeigeAktualisieren.Location = new System.Drawing.Point(4, 308);
			this.bt_anzeigeAktualisieren.Name = "bt_anzeigeAktualisieren";
			this.bt_anzeigeAktualisieren.Size = new System.Drawing.Size(156, 23);
			this.bt_anzeigeAktualisieren.TabIndex = 17;
			this.bt_anzeigeAktualisieren.Text = "Anzeige aktualisieren";
			this.bt_anzeigeAktualisieren.Click += new System.EventHandler(this.bt_anzeigeAktualisieren_Click);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItemProgramm,
																					 this.menuItemArtikel,
																					 this.menuItemWeb,
																					 this.menuItemHilfe});
			// 
			// menuItemProgramm
			// 
			this.menuItemProgramm.Index = 0;
			this.menuItemProgramm.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItemProgrammEinstellungen,
																							 this.menuItemProgrammAktualisieren,
																							 this.menuItemProgrammDatensicherung,
																							 this.menuItem3,
																							 this.menuItemProgrammBeenden});
			this.menuItemProgramm.Text = "&Programm";
			// 
			// menuItemProgrammEinstellungen
			// 
			this.menuItemProgrammEinstellungen.Index = 0;
			this.menuItemProgrammEinstellungen.Text = "&Einstellungen";
			this.menuItemProgrammEinstellungen.Click += new System.EventHandler(this.menuItemProgrammEinstellungen_Click);
			// 
			// menuItemProgrammAktualisieren
			// 
			this.menuItemProgrammAktualisieren.Index = 1;
			this.menuItemProgrammAktualisieren.Text = "&Aktualisieren";
			this.menuItemProgrammAktualisieren.Click += new System.EventHandler(this.menuItemProgrammAktualisieren_Click);
			// 
			// menuItemProgrammDatensicherung
			// 
			this.menuItemProgrammDatensicherung.Index = 2;
			this.menuItemProgrammDatensicherung.Text = "&Datensicherung";
			this.menuItemProgrammDatensicherung.Click += new System.EventHandler(this.menuItemProgrammDatensicherung_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			this.menuItem3.Text = "-";
			// 
			// menuItemProgrammBeenden
			// 
			this.menuItemProgrammBeenden.Index = 4;
			this.menuItemProgrammBeenden.Text = "&Beenden";
			this.menuItemProgrammBeenden.Click += new System.EventHandler(this.menuItemProgrammBeenden_Click);
			// 
			// menuItemArtikel
			// 
			this.menuItemArtikel.Index = 1;
			this.menuItemArtikel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemArtikelNeu,
																							this.menuItemArtikelDuplizieren,
																							this.menuItemArtikelBearbeiten,
																							this.menuItemArtikelDelete,
																							this.menuItem6,
																							this.menuItemArtikelListe,
																							this.menuItemArtikelPreischange});
			this.menuItemArtikel.Text = "&Artikel";
			// 
			// menuItemArtikelNeu
			// 
			this.menuItemArtikelNeu.Index = 0;
			this.menuItemArtikelNeu.Text = "&Neuaufnahme";
			this.menuItemArtikelNeu.Click += new System.EventHandler(this.menuItemArtikelNeu_Click);
			// 
			// menuItemArtikelDuplizieren
			// 
			this.menuItemArtikelDuplizieren.Index = 1;
			this.menuItemArtikelDuplizieren.Text = "&Duplizieren";
			this.menuItemArtikelDuplizieren.Click += new System.EventHandler(this.menuItemArtikelDuplizieren_Click);
			// 
			// menuItemArtikelBearbeiten
			// 
			this.menuItemArtikelBearbeiten.Index = 2;
			this.menuItemArtikelBearbeiten.Text = "&Bearbeiten";
			this.menuItemArtikelBearbeiten.Click += new System.EventHandler(this.menuItemArtikelBearbeiten_Click);
			// 
			// menuItemArtikelDelete
			// 
			this.menuItemArtikelDelete.Index = 3;
			this.menuItemArtikelDelete.Text = "&Löschen";
			this.menuItemArtikelDelete.Click += new System.EventHandler(this.menuItemArtikelDelete_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 4;
			this.menuItem6.Text = "-";
			// 
			// menuItemArtikelListe
			// 
			this.menuItemArtikelListe.Index = 5;
			this.menuItemArtikelListe.Text = "L&istenausgabe";
			this.menuItemArtikelListe.Click += new System.EventHandler(this.menuItemArtikelListe_Click);
			// 
			// menuItemArtikelPreischange
			// 
			this.menuItemArtikelPreischange.Index = 6;
			this.menuItemArtikelPreischange.Text = "&Preisänderung";
			this.menuItemArtikelPreischange.Click += new System.EventHandler(this.menuItemArtikelPreischange_Click);
			// 
			// menuItemWeb
			// 
			this.menuItemWeb.Index = 2;
			this.menuItemWeb.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemWebAnzeige,
																						 this.menuItemWebDatenabgleich,
																						 this.menuItemWebStatistik});
			this.menuItemWeb.Text = "&Webportal";
			// 
			// menuItemWebAnzeige
			// 
			this.menuItemWebAnzeige.Index = 0;
			this.menuItemWebAnzeige.Text = "&Anzeigen";
			this.menuItemWebAnzeige.Click += new System.EventHandler(this.menuItemWebAnzeige_Click);
			// 
			// menuItemWebDatenabgleich
			// 
			this.menuItemWebDatenabgleich.Index = 1;
			this.menuItemWebDatenabgleich.Text = "&Datenabgleich";
			this.menuItemWebDatenabgleich.Click += new System.EventHandler(this.menuItemWebDatenabgleich_Click);
			// 
			// menuItemWebStatistik
			// 
			this.menuItemWebStatistik.Index = 2;
			this.menuItemWebStatistik.Text = "&Statistik abrufen";
			this.menuItemWebStatistik.Click += new System.EventHandler(this.menuItemWebStatistik_Click);
			// 
			// menuItemHilfe
			// 
			this.menuItemHilfe.Index = 3;
			this.menuItemHilfe.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemHilfeInhalt,
																						  this.menuItemHilfeGrundbild,
																						  this.menuItemHilfeAbout});
			this.menuItemHilfe.Text = "&Hilfe";
			// 
			// menuItemHilfeInhalt
			// 
			this.menuItemHilfeInhalt.Index = 0;
			this.menuItemHilfeInhalt.Text = "&Inhalt";
			this.menuItemHilfeInhalt.Click += new System.EventHandler(this.menuItemHilfeInhalt_Click);
			// 
			// menuItemHilfeGrundbild
			// 
			this.menuItemHilfeGrundbild.Index = 1;
			this.menuItemHilfeGrundbild.Text = "&Grundbild";
			this.menuItemHilfeGrundbild.Click += new System.EventHandler(this.menuItemHilfeGrundbild_Click);
			// 
			// menuItemHilfeAbout
			// 
			this.menuItemHilfeAbout.Index = 2;
			this.menuItemHilfeAbout.Text = "&Über den dorvador-Client";
			this.menuItemHilfeAbout.Click += new System.EventHandler(this.menuItemHilfeAbout_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// mainToolBar
			// 
			this.mainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.toolBarButton11,
																							this.toolBarButton13,
																							this.toolBarButton1,
																							this.toolBarButton2,
																							this.toolBarButton3,
																							this.toolBarButton7,
																							this.toolBarButton12,
																							this.toolBarButton4,
																							this.toolBarButton5,
																							this.toolBarButton8,
																							this.toolBarButton9,
																							this.toolBarButton10,
																							this.toolBarButton6});
			this.mainToolBar.ButtonSize = new System.Drawing.Size(55, 55);
			this.mainToolBar.DropDownArrows = true;
			this.mainToolBar.ImageList = this.imageList1;
			this.mainToolBar.Location = new System.Drawing.Point(0, 0);
			this.mainToolBar.Name = "mainToolBar";
			this.mainToolBar.ShowToolTips = true;
			this.mainToolBar.Size = new System.Drawing.Size(792, 61);
			this.mainToolBar.TabIndex = 2;
			this.mainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.mainToolBar_ButtonClick);
			// 
			// toolBarButton11
			// 
			this.toolBarButton11.ImageIndex = 7;
			this.toolBarButton11.Text = "F1";
			this.toolBarButton11.ToolTipText = "Hilfe";
			// 
			// toolBarButton13
			// 
			this.toolBarButton13.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton1.Text = "F2";
			this.toolBarButton1.ToolTipText = "neuen Artikel erfassen";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 1;
			this.toolBarButton2.Text = "F3";
			this.toolBarButton2.ToolTipText = "Artikel bearbeiten";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 2;
			this.toolBarButton3.Text = "F7";
			this.toolBarButton3.ToolTipText = "Artikel löschen";
			// 
			// toolBarButton7
			// 
			this.toolBarButton7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton12
			// 
			this.toolBarButton12.ImageIndex = 9;
			this.toolBarButton12.Text = "F9";
			this.toolBarButton12.ToolTipText = "Einstellungen";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.ImageIndex = 3;
			this.toolBarButton5.Text = "F10";
			this.toolBarButton5.ToolTipText = "Abgleich Webportal";
			// 
			// toolBarButton8
			// 
			this.toolBarButton8.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton9
			// 
			this.toolBarButton9.ImageIndex = 6;
			this.toolBarButton9.Text = "F11";
			this.toolBarButton9.ToolTipText = "Katalogausgabe";
			// 
			// toolBarButton10
			// 
			this.toolBarButton10.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.ImageIndex = 4;
			this.toolBarButton6.Text = "F12";
			this.toolBarButton6.ToolTipText = "Programm beenden";
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Enabled = false;
			this.splitter1.Location = new System.Drawing.Point(0, 400);
			this.splitter1.MinSize = 150;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(792, 3);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.kategorieTreeView);
			this.panel1.Controls.Add(this.bt_keineKategorie);
			this.panel1.Controls.Add(this.bt_alleKategorien);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 61);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(250, 339);
			this.panel1.TabIndex = 4;
			// 
			// kategorieTreeView
			// 
			this.kategorieTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.kategorieTreeView.CheckBoxes = true;
			this.kategorieTreeView.FullRowSelect = true;
			this.kategorieTreeView.HideSelection = false;
			this.kategorieTreeView.HotTracking = true;
			this.kategorieTreeView.ImageIndex = -1;
			this.kategorieTreeView.Location = new System.Drawing.Point(0, 0);
			this.kategorieTreeView.Name = "kategorieTreeView";
			this.kategorieTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																						  new System.Windows.Forms.TreeNode("Möbel", new System.Windows.Forms.TreeNode[] {
																																											 new System.Windows.Forms.TreeNode("Schränke", new System.Windows.Forms.TreeNode[] {
																																																																  new System.Windows.Forms.TreeNode("2 türig"),
																																																																  new System.Windows.Forms.TreeNode("3 türig")}),
																																											 new System.Windows.Forms.TreeNode("Stühle")})});
			this.kategorieTreeView.SelectedImageIndex = -1;
			this.kategorieTreeView.Size = new System.Drawing.Size(248, 300);
			this.kategorieTreeView.Sorted = true;
			this.kategorieTreeView.TabIndex = 11;
			this.kategorieTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.kategorieTreeView_AfterCheck);
			// 
			// bt_keineKategorie
			// 
			this.bt_keineKategorie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bt_keineKategorie.Location = new System.Drawing.Point(139, 308);
			this.bt_keineKategorie.Name = "bt_keineKategorie";
			this.bt_keineKategorie.Size = new System.Drawing.Size(104, 23);
			this.bt_keineKategorie.TabIndex = 10;
			this.bt_keineKategorie.Text = "alle abwählen";
			this.bt_keineKategorie.Click += new System.EventHandler(this.bt_keineKategorie_Click);
			// 
			// bt_alleKategorien
			// 
			this.bt_alleKategorien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bt_alleKategorien.Location = new System.Drawing.Point(3, 308);
			this.bt_alleKategorien.Name = "bt_alleKategorien";
			this.bt_alleKategorien.Size = new System.Drawing.Size(112, 23);
			this.bt_alleKategorien.TabIndex = 9;
			this.bt_alleKategorien.Text = "alle auswählen";
			this.bt_alleKategorien.Click += new System.EventHandler(this.bt_alleKategorien_Click);
			// 
			// splitter3
			// 
			this.splitter3.Location = new System.Drawing.Point(250, 61);
			this.splitter3.MinSize = 250;
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(3, 339);
			this.splitter3.TabIndex = 5;
			this.splitter3.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.label_anzahlArtikel);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.artikelListView);
			this.panel2.Controls.Add(this.bt_anzeigeAktualisieren);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.ForeColor = System.Drawing.Color.Red;
			this.panel2.Location = new System.Drawing.Point(253, 61);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(539, 339);
			this.panel2.TabIndex = 6;
			// 
			// label_anzahlArtikel
			// 
			this.label_anzahlArtikel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label_anzahlArtikel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_anzahlArtikel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label_anzahlArtikel.Location = new System.Drawing.Point(352, 310);
			this.label_anzahlArtikel.Name = "label_anzahlArtikel";
			this.label_anzahlArtikel.Size = new System.Drawing.Size(48, 16);
			this.label_anzahlArtikel.TabIndex = 12;
			this.label_anzahlArtikel.Text = "3";
			this.label_anzahlArtikel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label1.Location = new System.Drawing.Point(168, 310);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 16);
			this.label1.TabIndex = 11;
			this.label1.Text = "angezeigte Artikel gesamt:";
			// 
			// artikelListView
			// 
			this.artikelListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.artikelListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							   this.columnHeader3,
																							   this.columnHeader1,
																							   this.columnHeader4,
																							   this.columnHeader2,
																							   this.columnHeader5});
			this.artikelListView.ContextMenu = this.contextMenuArtikelListe;
			this.artikelListView.FullRowSelect = true;
			this.artikelListView.GridLines = true;
			this.artikelListView.Location = new System.Drawing.Point(3, 0);
			this.artikelListView.Name = "artikelListView";
			this.artikelListView.Size = new System.Drawing.Size(533, 300);
			this.artikelListView.TabIndex = 6;
			this.artikelListView.View = System.Windows.Forms.View.Details;
			this.artikelListView.DoubleClick += new System.EventHandler(this.artikelListView_DoubleClick);
			this.artikelListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.artikelListView_ColumnClick);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Lager-Nr.";
			this.columnHeader3.Width = 70;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Artikelbezeichnung";
			this.columnHeader1.Width = 220;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Anzahl";
			this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Preis";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Status";
			this.columnHeader5.Width = 100;
			// 
			// contextMenuArtikelListe
			// 
			this.contextMenuArtikelListe.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.contextMenuArtikelBearbeiten,
																									this.contextMenuArtikelDelete,
																									this.contextMenuArtikelDuplizieren,
																									this.menuItem1,
																									this.contextMenuArtikelStatusChange});
			this.contextMenuArtikelListe.Popup += new System.EventHandler(this.contextMenuArtikelListe_Popup);
			// 
			// contextMenuArtikelBearbeiten
			// 
			this.contextMenuArtikelBearbeiten.Index = 0;
			this.contextMenuArtikelBearbeiten.Text = "Artikel Bearbeiten";
			this.contextMenuArtikelBearbeiten.Click += new System.EventHandler(this.contextMenuArtikelBearbeiten_Click);
			// 
			// contextMenuArtikelDelete
			// 
			this.contextMenuArtikelDelete.Index = 1;
			this.contextMenuArtikelDelete.Text = "Artikel Löschen";
			this.contextMenuArtikelDelete.Click += new System.EventHandler(this.contextMenuArtikelDelete_Click);
			// 
			// contextMenuArtikelDuplizieren
			// 
			this.contextMenuArtikelDuplizieren.Index = 2;
			this.contextMenuArtikelDuplizieren.Text = "Artikel Duplizieren";
			this.contextMenuArtikelDuplizieren.Click += new System.EventHandler(this.contextMenuArtikelDuplizieren_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 3;
			this.menuItem1.Text = "-";
			// 
			// contextMenuArtikelStatusChange
			// 
			this.contextMenuArtikelStatusChange.Index = 4;
			this.contextMenuArtikelStatusChange.Text = "Artikel Status - Deaktiviert";
			this.contextMenuArtikelStatusChange.Click += new System.EventHandler(this.contextMenuArtikelStatusChange_Click);
			// 
			// mainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(792, 553);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter3);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.mainToolBar);
			this.Controls.Add(this.panelSuche);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Menu = this.mainMenu;
			this.MinimumSize = new System.Drawing.Size(800, 580);
			this.Name = "mainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "dorvador - Artikelverwaltung";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mainForm_KeyDown);
			this.SizeChanged += new System.EventHandler(this.mainForm_SizeChanged);
			this.Load += new System.EventHandler(this.mainForm_Load);
			this.panelSuche.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The message loop is started on splashForm. This method does not construct mainForm
			// itself.
			Application.Run(new splashForm());
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++
		// Programmbehandlung
		//++++++++++++++++++++++++++++++++++++++++++++++++
		[PermissionSet(SecurityAction.Demand, Name="FullTrust")]
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Only WM_CLOSE is intercepted. Every message, WM_CLOSE included, still reaches the
			// base WndProc, so the window closes normally.
			switch (m.Msg) 
			{
				// Reached whenever the window is asked to close, whether by the title-bar button,
				// this.Close() or a repeated WM_CLOSE.
				case WM_CLOSE:      
					// On a second WM_CLOSE the save is skipped, but the message still falls
					// through to base.WndProc.
					if (isBeendet) break;
					// The flag is set before any saving, so re-entrant WM_CLOSE messages raised
					// during Application.Exit find it already true.
					isBeendet = true;
					logDebug("WM_CLOSE");
					logInfo("Programm beendet");
					// The close time becomes the "last change" timestamp written to the status
					// file.
					sysMainObj.lastChange = DateTime.Now;
					sysMainObj.writeStatusToFile();
					// Written to the program folder captured in mainForm_Load.
					sysMainObj.konfig.writeToConfigFile(appPath);
					Application.Exit();
					break; 
			}
			// Default handling runs for every message, after the custom close handling.
			base.WndProc(ref m);
		}
		//++++++++++++++++++++++++++++++++++++++++++++++++++
		private void mainForm_IdleHandler(object sender, System.EventArgs e)
		{
			// Runs on every Application.Idle after mainForm_Load registers it, so control states
			// are recomputed continually instead of in each event. With a pending filter change,
			// the refresh button is enabled and the list is disabled until the user refreshes.
			bt_anzeigeAktualisieren.Enabled = isAuswahlChanged;
			artikelListView.Enabled = !isAuswahlChanged;
			// Without complete master data, article creation, editing, the filters and the
			// category tree are all disabled. Only the web sync and other program functions stay
			// usable.
			if (!sysMainObj.isStammdatenKomplett)
			{
				menuItemArtikelNeu.Enabled = false;
				menuItemArtikelBearbeiten.Enabled = false;
				menuItemArtikelDelete.Enabled = false;
				menuItemArtikelDuplizieren.Enabled = false;
				toolBarButton1.Enabled = false;
				toolBarButton2.Enabled = false;
				toolBarButton3.Enabled = false;
				cb_kommission.Enabled = false;
				cb_notOnline.Enabled = false;
				cb_online.Enabled = false;
				cb_verkauft.Enabled = false;
				cb_vorgemerkt.Enabled = false;
				tb_preisBis.Enabled = false;
				tb_preisVon.Enabled = false;
				tb_suchText.Enabled = false;
				kategorieTreeView.Enabled = false;
			}
			else
			{
				menuItemArtikelNeu.Enabled = true;
				toolBarButton1.Enabled = true;
				// Edit, delete and duplicate act on exactly one article. With 0 or 2 or more
				// selected they are disabled, but "new" stays enabled.
				if (artikelListView.SelectedItems.Count > 0)
				{
					if (artikelListView.SelectedItems.Count > 1)
					{
						menuItemArtikelBearbeiten.Enabled = false;
						menuItemArtikelDelete.Enabled = false;
						menuItemArtikelDuplizieren.Enabled = false;
						toolBarButton2.Enabled = false;
						toolBarButton3.Enabled = false;
					}
					else
					{
						menuItemArtikelBearbeiten.Enabled = true;
						menuItemArtikelDelete.Enabled = true;
						menuItemArtikelDuplizieren.Enabled = true;
						toolBarButton2.Enabled = true;
						toolBarButton3.Enabled = true;
					}
				}
				else
				{
					menuItemArtikelBearbeiten.Enabled = false;
					menuItemArtikelDelete.Enabled = false;
					menuItemArtikelDuplizieren.Enabled = false;
					toolBarButton2.Enabled = false;
					toolBarButton3.Enabled = false;
				}
				cb_kommission.Enabled = true;
				cb_notOnline.Enabled = true;
				cb_online.Enabled = true;
				cb_verkauft.Enabled = true;
				cb_vorgemerkt.Enabled = true;
				tb_preisBis.Enabled = true;
				tb_preisVon.Enabled = true;
				tb_suchText.Enabled = true;
				kategorieTreeView.Enabled = true;
			}

			// The list output (menu and toolbar button 9) needs at least one visible row.
			if (artikelListView.Items.Count == 0)
			{
				menuItemArtikelListe.Enabled = false;
				toolBarButton9.Enabled = false;
			}
			else
			{
				menuItemArtikelListe.Enabled = true;
				toolBarButton9.Enabled = true;
			}
			// A DateTime that was never set has Ticks == 0. In that case the label keeps its
			// current text instead of showing the minimum date.
			if (sysMainObj.lastChange.Ticks > 0)
			{
				lb_lastChange.Text = sysMainObj.lastChange.ToString();
			}
			if (sysMainObj.lastWebabgleich.Ticks > 0)
			{
				lb_lastWebabgleich.Text = sysMainObj.lastWebabgleich.ToString();
			}
			if (sysMainObj.lastBackup.Ticks > 0)
			{
				lb_lastBackup.Text = sysMainObj.lastBackup.ToString();
			}		
		}


		/// <summary>
		/// Startup sequence: initialise the data object, read stored status, force a web sync if
		/// master data is missing, set up help, then fill and select the categories and load the
		/// list. The idle handler is attached last, so it never runs against half-initialised data.
		/// </summary>
		private void mainForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				logInfo("Programm gestartet");

				// All file paths the data objects use are built from this folder plus a trailing
				// backslash.
				appPath = Application.StartupPath + "\\";
				logDebug("AppPath = " + appPath);

				// If initialisation fails, the user sees both error texts and the application
				// exits before anything else is loaded.
				if( !sysMainObj.init(appPath) )
				{
					MessageBox.Show(this, sysMainObj.getUserErrorText() + "\r\n" + sysMainObj.getInternErrorText(), 
						Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					Application.Exit();
					return;
				}
				logInfo("Hauptdatenobjekt initialisiert");
				
				// Statusdaten auslesen
				sysMainObj.readStatusFromFile();

				// Opens the sync dialog right away. That dialog may set isStammdatenKomplett once
				// categories have been received.
				if (!sysMainObj.isStammdatenKomplett)
				{
					MessageBox.Show(this, "Die Stammdaten sind unvollständig. Führen Sie zunächst einen Webabgleich durch!", Application.ProductName,
										MessageBoxButtons.OK, MessageBoxIcon.Warning);
					menuItemWebDatenabgleich_Click(null, new EventArgs());
				}
				
				

				// Hilfe Initialisieren
				helpProvider1.HelpNamespace = "dorvador.chm";
				// The form-level help keyword set below is also what menuItemHilfeGrundbild_Click
				// (F1) opens.
				helpProvider1.SetShowHelp(this, true);
				helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic );

				// Startpunkt auf
				helpProvider1.SetHelpKeyword(this, "html/oldt2wh0.htm" );

				// Kategorien einlesen
				sysMainObj.kategorieListe.fillToTreeCtrl(kategorieTreeView);
				// Checking all root nodes fires AfterCheck, which cascades to child nodes and sets
				// isAuswahlChanged. The next line clears the flag so the initial load does not
				// show a pending change.
				this.bt_alleKategorien_Click(null, new System.EventArgs());
				isAuswahlChanged = false;
				this.artikelAnzeigeAktualisieren();
				
				// Registered only once, here. Because it is an instance handler on a static event,
				// it stays attached for the whole application run.
				Application.Idle += new EventHandler(mainForm_IdleHandler);
			}
			catch (Exception ex)
			{
				// Any exception in the startup sequence ends up here. The texts are stored in err,
				// logged through setUserError and addInternErrorText, and the form stays open.
				this.setUserError("Fehler beim Laden des Hauptformulars.");
				this.addInternErrorText(ex.Message);
				MessageBox.Show(this, getUserErrorText() + "\r\n" + getInternErrorText(), 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Widens or narrows the description column (index 1) so all columns together fill the
		/// list. Example: the other widths are 70, 60, 60 and 100 (the two unset columns default to
		/// 60), which sum to 290. Adding 25 gives 315, and a 533-pixel list leaves 218 for the
		/// description.
		/// </summary>
		private void mainForm_SizeChanged(object sender, System.EventArgs e)
		{
			int w = 0;
			int i = 0;
			Size formSize;

			formSize = this.Size;
			// Nothing is resized while the reported height is below the minimum height, for
			// example during minimise.
			if (formSize.Height >= this.MinimumSize.Height)			
			{
				w = 0;
				for (i=0; i<this.artikelListView.Columns.Count; i++)
				{
					if (i != 1)
					{
						w += this.artikelListView.Columns[i].Width;
					}
				}
				// Extra margin so the sized columns fit within the visible width.
				w += 25;
				artikelListView.Columns[1].Width = artikelListView.Size.Width - w;
				artikelListView.Refresh();
			}
			
		}

		/// <summary>
		/// Checking or unchecking a node applies the same state to its whole subtree and marks the
		/// filter as changed.
		/// </summary>
		private void kategorieTreeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode node = null;
			
			try
			{
				node = e.Node;
				// Setting Checked on each child raises AfterCheck for that child as well, so
				// deeper levels are also reached through the event.
				this.checkUncheckSubNodes(node, node.Checked);
				isAuswahlChanged = true;
			}
			catch (Exception ex)
			{
				this.logError("Fehler Check Treeview:" + ex.Message);
			}
		}

		/// <summary>
		/// Depth-first walk that gives every descendant of node the same checked state.
		/// </summary>
		private void checkUncheckSubNodes(TreeNode node, bool checkState)
		{
			int i = 0;
			for (i=0; i<node.Nodes.Count; i++)
			{
				node.Nodes[i].Checked = checkState;
				if (node.Nodes[i].Nodes.Count > 0)
				{
					checkUncheckSubNodes(node.Nodes[i], checkState);
				}
			}
		}

		/// <summary>
		/// The filter handlers below only flag a change. The article list is re-read only when the
		/// user presses the refresh button.
		/// </summary>
		private void cb_online_CheckedChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;
		}

		private void cb_notOnline_CheckedChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;
		}

		private void cb_verkauft_CheckedChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;
		}

		private void cb_vorgemerkt_CheckedChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;
		}

		private void cb_deaktive_CheckedChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;		
		}

		private void cb_kommission_CheckedChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;		
		}

		private void tb_preisVon_TextChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;		
		}

		private void tb_preisBis_TextChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;
		}

		private void tb_suchText_TextChanged(object sender, System.EventArgs e)
		{
			isAuswahlChanged = true;
		}

		/// <summary>
		/// Copies the filter panel into vorgaben, validates the price bounds, re-reads the articles
		/// and refills the list. On an invalid price it returns early with isAuswahlChanged still
		/// set, so the refresh button stays active.
		/// </summary>
		private void artikelAnzeigeAktualisieren()
		{
			int nr = 0;
			System.Globalization.NumberFormatInfo nfi = null;
			System.Globalization.CultureInfo culture = null;
				
			
			// Category selection comes from the checked nodes of the tree.
			vorgaben.fillKategorieAuswahl(kategorieTreeView);

			vorgaben.statusVeroeffentlicht = cb_online.Checked;
			vorgaben.statusNichtVeroeffentlicht = cb_notOnline.Checked;
			vorgaben.statusVerkauft = cb_verkauft.Checked;
			vorgaben.statusVorgemerkt = cb_vorgemerkt.Checked;
			vorgaben.statusDeaktiviert = cb_deaktive.Checked;
			vorgaben.statusKommission = cb_kommission.Checked;
			// The price is kept as text. Parsing only checks that it is valid, and the parsed
			// value is discarded.
			vorgaben.preisVon = tb_preisVon.Text;

			// German number format: for example "12,50" is accepted as 12.50, while "abc" fails
			// and leads to the error message below.
			culture = new System.Globalization.CultureInfo("de-DE");
			nfi = culture.NumberFormat;
			// An empty field means no lower bound and is not parsed.
			if (vorgaben.preisVon.Length > 0)
			{
				try
				{
					decimal.Parse(vorgaben.preisVon, nfi);
				}
				catch (Exception)
				{
					MessageBox.Show(this, "Fehlerhafter Wert.", Application.ProductName, 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.tb_preisVon.Focus();
					return;
				}
			}
			vorgaben.preisBis = tb_preisBis.Text;			
			if (vorgaben.preisBis.Length > 0)
			{
				try
				{
					decimal.Parse(vorgaben.preisBis, nfi);
				}
				catch (Exception)
				{
					MessageBox.Show(this, "Fehlerhafter Wert.", Application.ProductName, 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.tb_preisBis.Focus();
					return;
				}
			}

			vorgaben.enthaltenerText = tb_suchText.Text;

			// When the read fails, the error is shown, but the list is still filled from whatever
			// artikelListe now holds.
			if (!artikelListe.read(vorgaben, false))
			{
				MessageBox.Show(this, artikelListe.getUserErrorText() + "\r\n" + artikelListe.getInternErrorText(), 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			artikelListe.fillToListView(artikelListView);

			nr = artikelListe.getAnzahl();
			// Shows visible rows against the article count reported by artikelListe, for example
			// "12/40".
			this.label_anzahlArtikel.Text = this.artikelListView.Items.Count.ToString() + "/" + nr.ToString();
			// Reached only when both prices are valid, which turns the refresh button off again
			// through the idle handler.
			isAuswahlChanged = false;
			return;
							
		}
		
		/// <summary>
		/// Only root nodes are set. AfterCheck then passes the state down to every child and marks
		/// the filter as changed.
		/// </summary>
		private void bt_alleKategorien_Click(object sender, System.EventArgs e)
		{
			int loop = 0;
			for (loop=0; loop<this.kategorieTreeView.Nodes.Count; loop++)
			{
				this.kategorieTreeView.Nodes[loop].Checked = true;
			}
			
		}

		private void bt_keineKategorie_Click(object sender, System.EventArgs e)
		{
			int loop = 0;
			for (loop=0; loop<this.kategorieTreeView.Nodes.Count; loop++)
			{
				this.kategorieTreeView.Nodes[loop].Checked = false;
			}
			
		}

		private void bt_anzeigeAktualisieren_Click(object sender, System.EventArgs e)
		{
			artikelAnzeigeAktualisieren();
		}

		/// <summary>
		/// Maps toolbar buttons to the matching menu handlers. Separators and button 13 have no
		/// branch, so clicks on them do nothing.
		/// </summary>
		private void mainToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Equals(toolBarButton6))
			{
				logDebug("Toolbar Schaltfläche Beenden");
				// Close triggers WM_CLOSE, which already saves status and config. The repeated
				// save below runs after that.
				this.Close();
				sysMainObj.lastChange = DateTime.Now;
				sysMainObj.writeStatusToFile();
				sysMainObj.konfig.writeToConfigFile(appPath);
				Application.Exit();
			}
			else if (e.Button.Equals(toolBarButton1))
			{
				menuItemArtikelNeu_Click(null, new EventArgs());
			}
			else if (e.Button.Equals(toolBarButton2))
			{
				menuItemArtikelBearbeiten_Click(null, new EventArgs());
			}
			else if (e.Button.Equals(toolBarButton3))
			{
				menuItemArtikelDelete_Click(null, new EventArgs());
			}
			else if (e.Button.Equals(toolBarButton5))
			{
				menuItemWebDatenabgleich_Click(null, new EventArgs());
			}
			else if (e.Button.Equals(toolBarButton9))
			{
				menuItemArtikelListe_Click(null, new EventArgs());
			}
			else if (e.Button.Equals(toolBarButton12))
			{
				menuItemProgrammEinstellungen_Click(null, new EventArgs());
			}
			else if (e.Button.Equals(toolBarButton11))
			{
				menuItemHilfeGrundbild_Click(null, new EventArgs());
			}
		}

		/// <summary>
		/// KeyPreview is set, so these function keys reach the form before the focused control. Any
		/// modifier (Alt, Ctrl, Shift) disables the mapping.
		/// </summary>
		private void mainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bool keyFound = false;
			if (!e.Alt && !e.Control && !e.Shift)
			{
				switch (e.KeyData)
				{
					case Keys.F1:
						keyFound = true;
						this.menuItemHilfeGrundbild_Click(null, new System.EventArgs());
						break;
					case Keys.F2:
						keyFound = true;
						// The same preconditions the idle handler uses to enable the buttons are
						// repeated here, because key presses bypass the disabled controls.
						if (sysMainObj.isStammdatenKomplett)
							this.menuItemArtikelNeu_Click(null, new System.EventArgs());
						break;
					case Keys.F3:
						keyFound = true;
						if (sysMainObj.isStammdatenKomplett)
						{
							if (this.artikelListView.SelectedItems.Count > 0)
								this.menuItemArtikelBearbeiten_Click(null, new System.EventArgs());
						}
						break;
					case Keys.F7:
						keyFound = true;
						if (sysMainObj.isStammdatenKomplett)
						{
							if (this.artikelListView.SelectedItems.Count > 0)
								this.menuItemArtikelDelete_Click(null, new System.EventArgs());
						}
						break;
					case Keys.F9:
						keyFound = true;
						this.menuItemProgrammEinstellungen_Click(null, new System.EventArgs());
						break;
					case Keys.F10:
						keyFound = true;
						this.menuItemWebDatenabgleich_Click(null, new System.EventArgs());
						break;
					case Keys.F11:
						keyFound = true;
						if (this.artikelListView.Items.Count > 0)
							this.menuItemArtikelListe_Click(null, new System.EventArgs());
						break;
					case Keys.F12:
						keyFound = true;
						this.menuItemProgrammBeenden_Click(null, new System.EventArgs());
						break;
				}
			}
			// Mapped keys are marked handled even when a guard skipped the action, so the focused
			// control never sees them.
			e.Handled = keyFound;
		}

		/// <summary>
		/// The sort direction is toggled per click for the whole list, not per column. Example: the
		/// first click (Sorting is None) sorts ascending, and a click on any other column then
		/// sorts descending.
		/// </summary>
		private void artikelListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			if (artikelListView.Sorting == SortOrder.Ascending) 
				artikelListView.Sorting = SortOrder.Descending;
			else 
				artikelListView.Sorting = SortOrder.Ascending;

			// A new comparer is created for the clicked column and the new direction before
			// sorting.
			artikelListView.ListViewItemSorter = new ArtikelListViewItemComparer(e.Column, artikelListView.Sorting);

			artikelListView.Sort();
			
		}

		private void artikelListView_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click goes through the same path as the edit menu. That path does nothing
			// without a selection.
			menuItemArtikelBearbeiten_Click(null, new EventArgs());
		}

		private void menuItemProgrammBeenden_Click(object sender, System.EventArgs e)
		{
			// Close sends WM_CLOSE, whose handler saves and exits. The explicit save and
			// Application.Exit below then run again.
			this.Close();
			sysMainObj.lastChange = DateTime.Now;
			sysMainObj.writeStatusToFile();
			sysMainObj.konfig.writeToConfigFile(appPath);
			Application.Exit();
		}

		private void menuItemProgrammEinstellungen_Click(object sender, System.EventArgs e)
		{
			EinstellungenForm form = null;
			try
			{
				// The dialog gets the shared sysMainObj and edits it directly. Its result is not
				// checked.
				form = new EinstellungenForm();
				form.sysMainObj = this.sysMainObj;
				form.ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Fehler beim Laden des Programmeinstellungs-Dialogs.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Creates a new article through the article dialog. Once saved, it is added to the
		/// in-memory list and to the ListView directly, without re-reading with the current filter.
		/// </summary>
		private void menuItemArtikelNeu_Click(object sender, System.EventArgs e)
		{
			ArtikelForm form = null;
			DatArtikel artObj = null;
			ListViewItem listItem = null;

			try
			{
				// Neuen Artikel anlegen
				artObj = new DatArtikel(sysMainObj.konfig);
				// Marks the object as new, so write() has to insert rather than update.
				artObj.setNew(true);

				form = new ArtikelForm();
				form.isNew = true;
				form.artikelObj = artObj;
				form.sysMainObj = this.sysMainObj;
				// The dialog edits artObj in place, so after OK the object already holds the
				// user's input.
				if (form.ShowDialog() == DialogResult.OK)
				{
					form.Dispose();
					form = null;
					// The dialog is disposed and a collection is forced right away, before the
					// article is written.
					GC.Collect();
					GC.WaitForPendingFinalizers();

					// For an article with status 0, the article and its images are flagged to be
					// added to the web portal on the next sync.
					if (artObj.status == 0)
					{
						artObj.mustWebAdd = true;
						artObj.bildListe.setFlagsForWrite(artObj);
					}
					
					if (artObj.write())
					{
						artikelListe.artikelListe.Add(artObj);
						listItem = new ListViewItem();
						listItem.Tag = artObj;
						listItem.Text = artObj.lagerNr;
						listItem.SubItems.Add(artObj.bezeichnung);
						listItem.SubItems.Add(artObj.bestandMenge.ToString());
						// Subitems follow the column order: number, description, quantity, price
						// with two decimals, status text.
						listItem.SubItems.Add(string.Format("{0:F2}", artObj.preis));
						listItem.SubItems.Add(artObj.getArtikelStatusText());
						artikelListView.SelectedItems.Clear();
						listItem.Selected = true;
						// Green marks rows added in this session. A later refresh rebuilds the
						// list and removes the highlight.
						listItem.BackColor = Color.LightGreen;
						artikelListView.Items.Add(listItem);
						MessageBox.Show(this, "Der neue Artikel wurde erfolgreich gespeichert und wird in die Liste eingetragen,\r\nauch wenn er evtl. nicht den eingestellten Vorgaben entspricht.", Application.ProductName, 
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						artikelListView.Select();
						// After an addition the label shows only the visible row count, without
						// the "/total" part.
						this.label_anzahlArtikel.Text = artikelListView.Items.Count.ToString();
					}
					else
					{
						MessageBox.Show(this, "Fehler beim Speichern des neuen Artikels.\r\n" + artObj.getUserErrorText() + "\r\n" + artObj.getInternErrorText(), 
							Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					// The article's images are released whether or not the write succeeded.
					artObj.bildListe.free(true);
				}
				else
				{
					form.Dispose();
					form = null;
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Fehler beim Laden des Artikelformulars.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Duplicates the first selected article. The original is re-read from storage so the copy
		/// starts from current data, not from the list snapshot.
		/// </summary>
		private void menuItemArtikelDuplizieren_Click(object sender, System.EventArgs e)
		{
			ArtikelForm form = null;
			DatArtikel origArtObj = null;
			ListViewItem listItem = null;
			int index = -1;
			DatArtikel duplikatArtObj = null;
     
			
			if (artikelListView.SelectedItems.Count > 0)
			{
				try
				{
					// With several rows selected, only the first selected index is used.
					index = artikelListView.SelectedIndices[0];
					listItem = artikelListView.Items[index];
					origArtObj = (DatArtikel) artikelListView.Items[index].Tag;

					// A read failure is turned into an exception so that the catch block below
					// reports it.
					if (!origArtObj.readById())
					{
						throw new Exception(origArtObj.getUserErrorText() + "\r\n" + origArtObj.getInternErrorText());
					}

					duplikatArtObj = new DatArtikel(sysMainObj.konfig);
					duplikatArtObj.copyFromForDuplikat(origArtObj);
					// The copy is marked new, so write() inserts it as a separate article.
					duplikatArtObj.setNew(true);

					form = new ArtikelForm();
					form.isNew = true;
					form.sysMainObj = this.sysMainObj;
					form.artikelObj = duplikatArtObj;
					if (form.ShowDialog() == DialogResult.OK)
					{
						form.Dispose();
						form = null;
						GC.Collect();
						GC.WaitForPendingFinalizers();

						if (duplikatArtObj.status == 0)
						{
							duplikatArtObj.mustWebAdd = true;
							duplikatArtObj.bildListe.setFlagsForWrite(duplikatArtObj);
						}
						// The copy's history gets an entry before the first write, so the entry is
						// saved with it.
						duplikatArtObj.historieListe.addEintrag("Dulikat angelegt");
						if (duplikatArtObj.write())
						{
							artikelListe.artikelListe.Add(duplikatArtObj);
							listItem = new ListViewItem();
							listItem.Tag = duplikatArtObj;
							listItem.Text = duplikatArtObj.lagerNr;
							listItem.SubItems.Add(duplikatArtObj.bezeichnung);
							listItem.SubItems.Add(duplikatArtObj.bestandMenge.ToString());
							listItem.SubItems.Add(string.Format("{0:F2}", duplikatArtObj.preis));
							listItem.SubItems.Add(duplikatArtObj.getArtikelStatusText());
							artikelListView.SelectedItems.Clear();
							listItem.Selected = true;
							listItem.BackColor = Color.LightGreen;
							artikelListView.Items.Add(listItem);
							MessageBox.Show(this, "Der neue Artikel wurde erfolgreich gespeichert und wird in die Liste eingetragen,\r\nauch wenn er evtl. nicht den eingestellten Vorgaben entspricht.", Application.ProductName, 
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
							artikelListView.Select();
							this.label_anzahlArtikel.Text = artikelListView.Items.Count.ToString();
						}
						else
						{
							MessageBox.Show(this, "Fehler beim Speichern des neuen Artikels.\r\n" + duplikatArtObj.getUserErrorText() + "\r\n" + duplikatArtObj.getInternErrorText(), 
								Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						duplikatArtObj.bildListe.free(true);
					}
					else
					{
						form.Dispose();
						form = null;
						GC.Collect();
						GC.WaitForPendingFinalizers();
					}
					// The original's images were loaded by readById and are released whether the
					// dialog was confirmed or cancelled.
					origArtObj.bildListe.free(true);
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "Fehler beim Laden des Artikelformulars.\r\n" + ex.Message, 
						Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			
		}

		/// <summary>
		/// Edits the first selected article. It is re-read first so the dialog sees current data.
		/// After a successful write, its existing row is updated in place.
		/// </summary>
		private void menuItemArtikelBearbeiten_Click(object sender, System.EventArgs e)
		{
			ArtikelForm form = null;
			DatArtikel artObj = null;
			ListViewItem listItem = null;
			int index = -1;

			if (artikelListView.SelectedItems.Count > 0)
			{
				try
				{
					index = artikelListView.SelectedIndices[0];
					listItem = artikelListView.Items[index];
					artObj = (DatArtikel) artikelListView.Items[index].Tag;

					if (!artObj.readById())
					{
						throw new Exception(artObj.getUserErrorText() + "\r\n" + artObj.getInternErrorText());
					}

					form = new ArtikelForm();
					form.isNew = false;
					form.sysMainObj = this.sysMainObj;
					form.artikelObj = artObj;
					if (form.ShowDialog() == DialogResult.OK)
					{
						form.Dispose();
						form = null;
						GC.Collect();
						GC.WaitForPendingFinalizers();

						if ( artObj.write() )
						{
							// Subitem indices 1 to 4 match the column order set in
							// InitializeComponent.
							listItem.Text = artObj.lagerNr;
							listItem.SubItems[1].Text = artObj.bezeichnung;
							listItem.SubItems[2].Text = artObj.bestandMenge.ToString();
							listItem.SubItems[3].Text = string.Format("{0:F2}", artObj.preis);
							listItem.SubItems[4].Text = artObj.getArtikelStatusText();
							artikelListView.SelectedItems.Clear();
							listItem.Selected = true;
							artikelListView.Select();
						}
						else
						{
							MessageBox.Show(this, "Fehler beim Speichern des Artikels.\r\n" + artObj.getUserErrorText() + "\r\n" + artObj.getInternErrorText(), 
								Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					else
					{
						form.Dispose();
						form = null;
						GC.Collect();
						GC.WaitForPendingFinalizers();
					}
					// Images are released on every path that got past readById, including cancel
					// and a failed write.
					artObj.bildListe.free(true);
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "Fehler beim Laden des Artikelformulars.\r\n" + ex.Message, 
						Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Deletes the first selected article after confirmation. An article with a web stamp is
		/// only flagged for web deletion, while one without is marked deleted locally.
		/// </summary>
		private void menuItemArtikelDelete_Click(object sender, System.EventArgs e)
		{
			DatArtikel artObj = null;
			int index = -1;
  
			if (artikelListView.SelectedItems.Count > 0)
			{
				
				try
				{
					index = artikelListView.SelectedIndices[0];
					artObj = (DatArtikel) artikelListView.Items[index].Tag;

					if (!artObj.readById())
					{
						throw new Exception(artObj.getUserErrorText() + "\r\n" + artObj.getInternErrorText());
					}
					if (MessageBox.Show(this, "Möchten Sie den Artikel '" + artObj.bezeichnung + "' wirklich löschen?", Application.ProductName, 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					{
						// On "No" the images loaded by readById are released before returning.
						artObj.bildListe.free(true);
						return;
					}
					else
					{
						// A non-empty webStamp means the article exists on the portal. It is kept
						// as a modified record so the next sync can remove it there.
						if (artObj.webStamp.Length > 0)
						{
							artObj.setModify(true);
							artObj.mustWebDelete = true;
						}
						else
						{
							artObj.setDeleted(true);
						}
						artObj.bildListe.setFlagsForWrite(artObj);
						// Image data is released before the write, while setFlagsForWrite above
						// has already marked the images for the write.
						artObj.bildListe.freeImages();
						if (artObj.write())
						{
							artikelListe.artikelListe.Remove(artObj);
							// The whole list is re-read with the current filter instead of
							// removing a single row.
							artikelAnzeigeAktualisieren();
						}
						else
						{
							MessageBox.Show(this, "Fehler beim Speichern des Artikels.\r\n" + artObj.getUserErrorText() + "\r\n" + artObj.getInternErrorText(), 
								Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "Fehler beim Löschen des Artikels.\r\n" + ex.Message, 
						Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void menuItemArtikelDeaktivieren_Click(object sender, System.EventArgs e)
		{
			// Passes null as sender and acts on the current ListView selection.
			this.contextMenuArtikelStatusChange_Click(null, new System.EventArgs());
		}

		/// <summary>
		/// Opens the sync dialog with the shared system data and article list. After OK, it reloads
		/// categories if the dialog asks for it and refreshes the article view.
		/// </summary>
		private void menuItemWebDatenabgleich_Click(object sender, System.EventArgs e)
		{
			AbgleichForm form = null;
			
			try
			{
				form = new AbgleichForm();
				form.sysMainObj = this.sysMainObj;
				form.artikelListe = this.artikelListe;
			
				if (form.ShowDialog() == DialogResult.OK)
				{
					if (form.mustKategorienRefresh)
					{
						if (!sysMainObj.kategorieListe.readFromDb(false))
						{
							MessageBox.Show(this, "Fehler beim Lesen der Kategorien.\r\n" + sysMainObj.kategorieListe.getUserErrorText() + "\r\n" 
								+ sysMainObj.kategorieListe.getInternErrorText(), Application.ProductName, 
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						// Master data counts as complete once at least one category is known. This
						// unlocks the controls the idle handler disables.
						if (sysMainObj.kategorieListe.katListe.Count > 0)
						{
							sysMainObj.isStammdatenKomplett = true;
							sysMainObj.kategorieListe.fillToTreeCtrl(kategorieTreeView);
							// Re-selecting all categories sets isAuswahlChanged through
							// AfterCheck. The refresh below clears it again.
							bt_alleKategorien_Click(null, new EventArgs());
						}
					}
					this.artikelAnzeigeAktualisieren();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Fehler beim Aufruf des Webabgleichdialogs.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuItemArtikelListe_Click(object sender, System.EventArgs e)
		{
			ArtikelDruckForm form = null;
			
			try
			{
				form = new ArtikelDruckForm();
				form.sysMainObj = this.sysMainObj;
				// The print dialog receives the ListView itself and so prints what is currently
				// shown, including the current sort.
				form.listView = this.artikelListView;
				form.ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Fehler beim Aufruf des Druckdialoges.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuItemHilfeInhalt_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelpIndex(this, "dorvador.chm");
		}

		private void menuItemHilfeGrundbild_Click(object sender, System.EventArgs e)
		{
			// Opens the start topic set up in mainForm_Load, using the help file and keyword
			// stored in helpProvider1.
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Topic, 
				helpProvider1.GetHelpKeyword(this) );
		}

		private void menuItemHilfeAbout_Click(object sender, System.EventArgs e)
		{
			AboutForm form = null;
			try
			{
				form = new AboutForm();
				form.ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Fehler beim Aufruf des Programminfo-Dialoges.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		private void menuItemArtikelPreischange_Click(object sender, System.EventArgs e)
		{
			PreisChangeForm form = null;

			try
			{
				form = new PreisChangeForm();
				form.sysMainObj = sysMainObj;
				// The dialog receives the ListView itself. After OK the list is re-read so changed
				// prices are shown.
				form.artikelListView = artikelListView;
				if (form.ShowDialog() == DialogResult.OK)
				{
					artikelAnzeigeAktualisieren();
				}
				form.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Fehler beim Aufruf des Preisänderungs-Dialoges.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Sets up the context menu each time it opens. Edit, delete and duplicate need exactly one
		/// selected row. The status item label switches between deactivate and reactivate depending
		/// on the selected articles.
		/// </summary>
		private void contextMenuArtikelListe_Popup(object sender, System.EventArgs e)
		{
			DatArtikel artObj = null;
			int index = -1;
			int loop = 0;
			bool activeEntryFound = false;
			bool inaktiveEntryFound = false;

			if (artikelListView.SelectedItems.Count > 0)
			{
				if (artikelListView.SelectedItems.Count == 1)
				{
					this.contextMenuArtikelBearbeiten.Enabled = true;
					this.contextMenuArtikelDelete.Enabled = true;
					this.contextMenuArtikelDuplizieren.Enabled = true;
	
					index = artikelListView.SelectedIndices[0];
					artObj = (DatArtikel) artikelListView.Items[index].Tag;
					// Status 5 is the status that contextMenuArtikelStatusChange_Click sets when
					// deactivating, so such an article is offered reactivation.
					if (artObj.status == 5)
					{
						this.contextMenuArtikelStatusChange.Text = "Artikel Status - Deaktivierung aufheben";
						this.contextMenuArtikelStatusChange.Enabled = true;
					}
					else
					{
						this.contextMenuArtikelStatusChange.Text = "Artikel Status - Deaktiviert";
						// For a single article, deactivation is offered only when its status is 1.
						// Any other status disables the item.
						if (artObj.status == 1)
							this.contextMenuArtikelStatusChange.Enabled = true;
						else
							this.contextMenuArtikelStatusChange.Enabled = false;
					}
				}
				else
				{
					this.contextMenuArtikelBearbeiten.Enabled = false;
					this.contextMenuArtikelDelete.Enabled = false;
					this.contextMenuArtikelDuplizieren.Enabled = false;
					
					activeEntryFound = false;
					inaktiveEntryFound = false;

					// Sorts the selection into articles that can be reactivated (status 5) and
					// articles that can be deactivated (not 5, with webId > 0 and a web stamp).
					// Other articles count for neither.
					for (loop=0; loop<artikelListView.SelectedItems.Count; loop++)
					{
						artObj = (DatArtikel) artikelListView.SelectedItems[loop].Tag;
						if (artObj.status == 5)
						{
							inaktiveEntryFound = true;
						}
						else if (artObj.webId > 0 && artObj.webStamp.Length > 0)
						{
							activeEntryFound = true;
						}
					}
					// A mixed selection cannot be toggled in one step. Example: three articles
					// with status 5, status 1 with web data, and status 0 set both flags, so the
					// item is disabled.
					if (activeEntryFound && inaktiveEntryFound)
					{
						this.contextMenuArtikelStatusChange.Enabled = false;
					}
					else if (!activeEntryFound && !inaktiveEntryFound)
					{
						this.contextMenuArtikelStatusChange.Enabled = false;
					}
					else
					{
						if (activeEntryFound)
						{
							this.contextMenuArtikelStatusChange.Text = "Artikel Status - Deaktiviert";
						}
						else
						{
							this.contextMenuArtikelStatusChange.Text = "Artikel Status - Deaktivierung aufheben";
						}
						this.contextMenuArtikelStatusChange.Enabled = true;
					}
				}
			}
			else
			{
				this.contextMenuArtikelBearbeiten.Enabled = false;
				this.contextMenuArtikelDelete.Enabled = false;
				this.contextMenuArtikelDuplizieren.Enabled = false;
				this.contextMenuArtikelStatusChange.Enabled = false;
			}
			
		}

		private void contextMenuArtikelBearbeiten_Click(object sender, System.EventArgs e)
		{
			this.menuItemArtikelBearbeiten_Click(null, new EventArgs());
		}

		private void contextMenuArtikelDelete_Click(object sender, System.EventArgs e)
		{
			this.menuItemArtikelDelete_Click(null, new EventArgs());
		}

		private void contextMenuArtikelDuplizieren_Click(object sender, System.EventArgs e)
		{
			this.menuItemArtikelDuplizieren_Click(null, new EventArgs());
		}

		/// <summary>
		/// Toggles deactivation for the selection. The single-article path flips between status 1
		/// and 5. The multi path decides once, for the whole selection, whether to deactivate or to
		/// reactivate, skips articles that do not fit, and reports how many it changed.
		/// </summary>
		private void contextMenuArtikelStatusChange_Click(object sender, System.EventArgs e)
		{
			DatArtikel artObj = null;
			ListViewItem listItem = null;
			int index = -1;
			int loop = 0;
			bool mustDeaktivate = false;
			int count = 0;
			
			try
			{
				if (artikelListView.SelectedItems.Count > 0)
				{
					if (artikelListView.SelectedItems.Count == 1)
					{					
						index = artikelListView.SelectedIndices[0];
						listItem = artikelListView.Items[index];
						artObj = (DatArtikel) artikelListView.Items[index].Tag;
						if (!artObj.readById())
						{
							throw new Exception("Fehler beim Lesen des Artikels '" + artObj.bezeichnung + "'.");
						}
						if (artObj.status == 5)
						{
							// An article with no web stamp and no web id goes back to status 0
							// instead of 1.
							if (artObj.webStamp.Length == 0 && artObj.webId == 0)
							{
								artObj.status = 0;
							}
							else
							{
								artObj.status = 1;
							}
							artObj.historieListe.addEintrag("Artikel Deaktivierung aufgehoben");
						}
						else if (artObj.status == 1)
						{
							artObj.status = 5;
							artObj.historieListe.addEintrag("Artikel Deaktiviert");
						}
						// The article is marked modified and written even when its status was
						// neither 5 nor 1.
						artObj.setModify(true);
						// Articles already on the portal are flagged so the next sync sends the
						// status change.
						if (artObj.webStamp.Length > 0)
						{
							artObj.mustWebChange = true;
						}
						if (!artObj.write())
						{
							throw new Exception("Fehler beim Speichern des Artikels '" + artObj.bezeichnung + "'.\r\n" 
								+ artObj.getUserErrorText() + "\r\n" + artObj.getInternErrorText());
						}
						listItem.SubItems[4].Text = artObj.getArtikelStatusText();
					}
					else
					{
						this.contextMenuArtikelBearbeiten.Enabled = false;
						this.contextMenuArtikelDelete.Enabled = false;
						
						mustDeaktivate = false;
						// If any selected article has status 1, the whole run deactivates.
						// Otherwise it reactivates.
						for (loop=0; loop<artikelListView.SelectedItems.Count; loop++)
						{
							artObj = (DatArtikel) artikelListView.SelectedItems[loop].Tag;
							if (artObj.status == 1)
							{
								mustDeaktivate = true;
							}
						}
						
						this.Cursor = Cursors.WaitCursor;
						
						for(loop=0; loop<artikelListView.SelectedIndices.Count; loop++)
						{
							index = artikelListView.SelectedIndices[loop];
							listItem = artikelListView.Items[index];
							artObj = (DatArtikel) artikelListView.Items[index].Tag;
							if (!artObj.readById())
							{
								throw new Exception("Fehler beim Lesen des Artikels '" + artObj.bezeichnung + "'.");
							}
							if (mustDeaktivate)
							{
								// Only articles with both a web id and a web stamp are
								// deactivated. Others are skipped and not counted.
								if (artObj.webId > 0 && artObj.webStamp.Length > 0)
								{
									artObj.status = 5;
									artObj.historieListe.addEintrag("Artikel Deaktiviert");
								}
								else
								{
									continue;
								}
							}
							else
							{
								// When reactivating, only status-5 articles are changed, and they
								// return to status 1.
								if (artObj.status != 5)
								{
									continue;
								}
								else
								{
									artObj.status = 1;
									artObj.historieListe.addEintrag("Artikel Deaktivierung aufgehoben");
								}
							}
							artObj.setModify(true);
							if (artObj.webStamp.Length > 0)
							{
								artObj.mustWebChange = true;
							}
							// A failed write stops the loop through the catch block. Articles
							// written before it keep their new status, and no summary is shown.
							if (!artObj.write())
							{
								throw new Exception("Fehler beim Speichern des Artikels '" + artObj.bezeichnung + "'.\r\n" 
									+ artObj.getUserErrorText() + "\r\n" + artObj.getInternErrorText());
							}
							count++;
							listItem.SubItems[4].Text = artObj.getArtikelStatusText();
						}
						// Example: 4 selected, 2 changed, giving "Es wurden 2 von 4 selektierten
						// Artikel deaktiviert".
						String text = "Es wurden " + count.ToString() + " von " + artikelListView.SelectedItems.Count.ToString() + " selektierten Artikel ";
						if (mustDeaktivate)
						{
							text += "deaktiviert";
						}
						else
						{
							text += "reaktiviert";
						}
						MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);

					}
				}
			}
			catch (Exception ex)
			{
				logError(ex.Message);
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Restores the cursor on every path, including the error path.
				this.Cursor = Cursors.Default;
			}
			
		}

		private void menuItemWebAnzeige_Click(object sender, System.EventArgs e)
		{
			String urlpfad = "";

			try
			{
				urlpfad = "http://www.dorvador.example";
				// Opens the portal address with the system's default handler for URLs.
				System.Diagnostics.Process.Start(urlpfad);
			}
			catch (Exception ex)
			{
				logError("Fehler beim Aufruf des Portals im Browser.\r\n" + ex.Message);
				MessageBox.Show("Fehler beim Aufruf des Portals im Browser.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Asks the web service for the current version. If a newer one exists and the user agrees,
		/// it starts the updater from the program folder with that version as argument, then quits.
		/// </summary>
		private void menuItemProgrammAktualisieren_Click(object sender, System.EventArgs e)
		{
			String localpath = "";
			RallaTro.webservices.resultGetProgrammVersion result = null;
			RallaTro.webservices.dorvador webservice = null;

			try
			{
				webservice = new RallaTro.webservices.dorvador();
				
				result = webservice.getProgrammVersion(Application.ProductVersion);
				// A result code other than 0 is reported as an error and ends the check.
				if (result.resultCode != 0)
				{
					logError("Fehler beim Prüfen der Programmversion.\r\n" + result.resultText);
					MessageBox.Show("Fehler beim Prüfen der Programmversion.\r\n" + result.resultText, 
						Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				else
				{
					// Versions are compared component by component, so "1.2.10" counts as newer
					// than "1.2.9". A malformed version string throws and is reported by the catch
					// block.
					if (new Version(result.pVersion).CompareTo(new Version(Application.ProductVersion)) > 0)
					{
						
						string message = "";
						message = "Es liegt eine neue Programmversion vor.\r\n" +
							"lokale Version: "+ Application.ProductVersion +"\r\n" +
							"vorhandene Version: "+ result.pVersion +"\r\n" +
							"Möchten Sie die lokale Version updaten?";
						if(MessageBox.Show(message, Application.ProductName, 
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							localpath = System.IO.Path.Combine(Application.StartupPath, "dravivia.exe");
							System.Diagnostics.Process.Start(localpath, result.pVersion);
							// The application quits through the normal exit path, which also saves
							// status and config.
							menuItemProgrammBeenden_Click(null, new EventArgs());
						}
					}
					else
					{
						MessageBox.Show("Es liegt keine neuere Programmversion vor.", 
							Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			catch (Exception ex)
			{
				logError("Fehler beim Aufruf des Updateprogramms.\r\n" + ex.Message);
				MessageBox.Show("Fehler beim Aufruf des Updateprogramms.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		private void menuItemProgrammDatensicherung_Click(object sender, System.EventArgs e)
		{
			BackupForm form = null;
			
			try
			{
				form = new BackupForm();
				form.sysMainObj = this.sysMainObj;
				form.ShowDialog();
			}
			catch (Exception ex)
			{
				logError("Fehler beim Aufruf des Backupdialoges.\r\n" + ex.Message);
				MessageBox.Show("Fehler beim Aufruf des Backupdialoges.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuItemWebStatistik_Click(object sender, System.EventArgs e)
		{
			WebStatistikForm form = null;
			
			try
			{
				form = new WebStatistikForm();
				form.sysMainObj = this.sysMainObj;
				form.ShowDialog();
				
			}
			catch (Exception ex)
			{
				logError("Fehler beim Aufruf des Statistikdialoges.\r\n" + ex.Message);
				MessageBox.Show("Fehler beim Aufruf des Statistikdialoges.\r\n" + ex.Message, 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}



		//++++++++++++++++++++++++++++++++++++++++++++++++++
		public void reset()
		{
			// The IError members delegate to the Error object created in the constructor.
			this.err.reset();
		}

		public bool getIsError()
		{
			return this.err.getIsError();
		}

		public string getUserErrorText()
		{
			return this.err.getUserErrorText();
		}

		public string getInternErrorText()
		{
			return this.err.getInternErrorText();
		}

		/// <summary>
		/// Storing an error also logs it, so each user-visible error appears in the log.
		/// </summary>
		public void setUserError(string fehlerText)
		{
			this.err.setUserError(fehlerText);
			this.logError(fehlerText);
		}

		public void addInternErrorText(string fehlerText)
		{
			err.addInternErrorText(fehlerText);
			this.logError(fehlerText);
		}

		/// <summary>
		/// The log methods check the level before writing and swallow any logging exception, so a
		/// logging failure never disturbs the UI.
		/// </summary>
		public void logInfo(string text)
		{
			try
			{
				if(log.IsInfoEnabled) 
				{ 
					log.Info(text); 
				}
			}
			catch(Exception)
			{
			}
		}

		public void logDebug(string text)
		{
			try
			{
				if(log.IsDebugEnabled) 
				{ 
					log.Debug(text); 
				}
			}
			catch(Exception)
			{
			}
		}

		public void logError(string text)
		{
			try
			{
				if(log.IsErrorEnabled) 
				{ 
					log.Error(text); 
				}
			}
			catch(Exception)
			{
			}
		}

		public void logFatal(string text)
		{
			try
			{
				if(log.IsFatalEnabled) 
				{ 
					log.Fatal(text); 
				}
			}
			catch(Exception)
			{
			}
		}

		public void logWarning(string text)
		{
			try
			{
				if(log.IsWarnEnabled) 
				{ 
					log.Warn(text); 
				}
			}
			catch(Exception)
			{
			}
		}

	}
}
