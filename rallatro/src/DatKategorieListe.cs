/*
 * Loads the categories from the local database into katListe. The list is either a tree of
 * top-level categories with nested childKat lists or, for the web comparison, one flat list of
 * every row. fillToTreeCtrl and getKategorieForId read that list. webCompare reloads it flat, then
 * for each category from the web service inserts the missing ones and updates those whose parent
 * or name differs. All of webCompare's writes go over one connection it opens and closes itself.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using RallaTro.webservices;

namespace RallaTro
{
	/// <summary>
	/// Enthaelt die Liste der Kategorien
	/// </summary>
	public class DatKategorieListe : DatBasisClass
    {
        // public Datan
        public ArrayList katListe;
        /// <summary>
        /// Both counters are set to 0 at the start of webCompare and raised once per inserted or
        /// updated category, so they describe only the last run.
        /// </summary>
        public int anzahlAdd;
        public int anzahlUpdate;

		#region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="konfigObjekt"></param>
        public DatKategorieListe(Konfig konfigObjekt)
            :base(konfigObjekt)
        {
            this.katListe = new ArrayList();
        }

		#endregion

		#region Lesen

        /// <summary>
        /// liest alle Kategorien aus der lokalen Datenbank
        /// </summary>
        /// <param name="forWebAbgleich"></param>
        /// <returns></returns>
        public bool readFromDb(bool forWebAbgleich)
        {
            bool isOk = false;
            DatKategorie tKat = null;
            string sql = "";

            this.reset();

            // Clearing first makes a repeated call replace the list instead of adding to it.
            this.katListe.Clear();

            try
            {
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);

                // ORDER BY id shapes the tree, because a child can be attached only to a parent
                // read earlier. A child whose parent has a higher id finds no parent yet and is
                // added nowhere.
                sql = "SELECT * FROM kategorien ORDER BY id";

                oleDbConn.Open();

                oleDbCmd = new OleDbCommand(sql, oleDbConn);
                oleDbReader = oleDbCmd.ExecuteReader();

                while (oleDbReader.Read())
                {
                    // ID
                    tKat = new DatKategorie(konfigObj);
                    tKat.id = oleDbReader.GetInt32(0);
                    tKat.elternId = oleDbReader.GetInt32(1);

                    // Bezeichnung
                    if (!oleDbReader.IsDBNull(2))
                    {
                        tKat.bezeichnung = oleDbReader.GetString(2);
                    }

                    // forWebAbgleich puts every row at the top level, giving a flat list in id
                    // order. Otherwise only rows with elternId 0 go to the top level, and the rest
                    // go under their parent.
                    if (tKat.elternId == 0 || forWebAbgleich == true)
                    {
                        this.katListe.Add(tKat);
                    }
                    else
                    {
                        addChildKategorie(tKat);
                    }
                }
                isOk = true;
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim Lesen der Kategorien.");
                this.addInternErrorText(e.Message);
            }
            finally
            {
                if (oleDbReader != null)
                {
                    oleDbReader.Close();
                }
                if (oleDbConn != null)
                {
                    // The connection is closed even when a row fails to convert, and the command
                    // is dropped right after.
                    oleDbConn.Close();
                }

                this.oleDbCmd = null;
            }

            return isOk;
        }


        #endregion

        #region Hilfslesen

        /// <summary>
        /// Sucht Kategorien von oben herunter
        /// </summary>
        /// <param name="kategorie"></param>
        public void addChildKategorie(DatKategorie kategorie)
        {
            DatKategorie tKat = null;
            int xKat = 0;

            this.reset();

            try
            {
                // This is the same search as DatKategorie.addChildKategorie, started at the
                // top-level list. Example: rows (1,0), (2,1), (3,2). Row 2 matches 1 directly and
                // joins its childKat. Row 3 does not match 1, so 1's subtree is searched and 3
                // ends up under 2.
                for (xKat = 0; xKat < this.katListe.Count; xKat++)
                {
                    tKat = (DatKategorie)this.katListe[xKat];
                    if (tKat.id == kategorie.elternId)
                    {
                        tKat.childKat.Add(kategorie);
                        break;
                    }
                    else
                    {
                        tKat.addChildKategorie(kategorie);
                    }
                }
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim Hinzufügen einer Unterkategorie.");
                this.addInternErrorText(e.Message);
            }
        }

        /// <summary>
        /// Fuellt einen TreeView mit den Kategorien, Top-Down aufgebaut
        /// </summary>
        /// <param name="tree"></param>
        public void fillToTreeCtrl(TreeView tree)
        {

            TreeNode node = null;
            DatKategorie tKat;
            int xKat = 0;

            // erstmal aufraeumen
            tree.Nodes.Clear();

            // Top-Down
            for (xKat = 0; xKat < this.katListe.Count; xKat++)
            {
                // After readFromDb(false) every entry has elternId 0, so each gets a root node
                // whose text passes through decodeUnicode. addChildToTreeNode then builds the
                // subtree under that node.
                tKat = (DatKategorie)this.katListe[xKat];

                // nur die Knoten am obersten Level koennen direkt zum TreeView
                // hinzugefuegt werden
                if (tKat.elternId == 0)
                {
                    node = new TreeNode(decodeUnicode(tKat.bezeichnung));
                    node.Tag = tKat;
                    tree.Nodes.Add(node);
                }

                // Unterkategorien rekursiv zum Knoten hinzufuegen
                tKat.addChildToTreeNode(node);
            }
        }

        /// <summary>
        /// Liefert die Katgeorie anhand der ID (sucht in der Liste der Hauptkategorien
        /// </summary>
        /// <param name="id">KategorieID</param>
        /// <returns></returns>
        public DatKategorie getKategorieForId(int id)
        {
            DatKategorie tKat = null;
            int xKat = 0;
            Boolean found = false;

            try
            {
                // Only katListe itself is searched, not the childKat subtrees. After
                // readFromDb(true) the list is flat, so any local id can be found; no match
                // returns null.
                for (xKat = 0; xKat < this.katListe.Count; xKat++)
                {
                    tKat = (DatKategorie)this.katListe[xKat];
                    if (tKat.id == id)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    return tKat;
                }

                return null;
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim Suchen einer Kategorien");
                this.addInternErrorText(e.Message);
            }

            return null;
        }

        #endregion

        #region Webabgleich

        /// <summary>
        /// Vergleicht das Ergebnis der WebKategorien mit den lokalen Kategorien
        /// </summary>
        /// <param name="webResult"></param>
        /// <returns></returns>
        public bool webCompare(resultArtikelKategorien webResult, ProgressBar progressBar)
        {
            bool isOk = false;
            DatKategorie existingKat = null;
            DatKategorie newKat = null;
            artikelKategorie webKat = null;
            int xWeb = 0;

            try
            {
                // die lokalen Kategorien (auf oberster Ebene einlesen
                this.reset();

                this.anzahlUpdate = 0;
                this.anzahlAdd = 0;

                // The list is reloaded flat so that getKategorieForId below sees every local
                // category, not only the top level.
                if (!this.readFromDb(true))
                {
                    throw new Exception(this.getUserErrorText() + "\r\n" + this.getInternErrorText());
                }

                this.reset();

                // die Datenbankverbindung fuer alle folgenden Updates oeffnen
                this.oleDbConn = new OleDbConnection(this.konfigObj.dbConnectString);
                // One connection serves every write in the loop. Each DatKategorie.write uses it
                // without opening or closing it, and the finally block below closes it.
                this.oleDbConn.Open();

                // An empty datenListe skips the loop, so nothing is written and the method returns
                // true with both counters at 0.
                progressBar.Maximum = webResult.datenListe.Length;
                progressBar.Minimum = 0;

                for (xWeb = 0; xWeb < webResult.datenListe.Length; xWeb++)
                {
                    webKat = webResult.datenListe[xWeb];

                    progressBar.Value = xWeb;
                    // DoEvents lets the form repaint and handle input between items, since this
                    // loop runs on the UI thread.
                    Application.DoEvents();

                    // Vergleich gegen vorhanden?
                    existingKat = null;
                    existingKat = this.getKategorieForId(webKat.katId);
                    
                    // falls nicht vorhanden, dann hinzufuegen
                    if (existingKat == null)
                    {
                        // New categories are written at once and appended to katListe. A later
                        // item with the same katId in the same response is therefore treated as
                        // existing and compared instead of inserted twice.
                        newKat = new DatKategorie(this.konfigObj);
                        newKat.id = Convert.ToInt32(webKat.katId);
                        newKat.elternId = Convert.ToInt32(webKat.katElternId);
                        newKat.bezeichnung = webKat.katName;
                        
                        // setNew makes write choose INSERT, and resetFlags afterwards leaves the
                        // object unchanged.
                        newKat.setNew(true);
                        if (!newKat.write(this.oleDbConn))
                        {
                            // A failed write throws and ends the loop. Rows written before it stay
                            // in the database, and the counters keep their values.
                            throw new Exception(newKat.getUserErrorText() + "\r\n" + newKat.getInternErrorText());
                        }
                        newKat.resetFlags();

                        this.katListe.Add(newKat);

                        this.anzahlAdd++;
                    }
                    else
                    {
                        // falls gefunden: check fuer alle Werte, bei Unterschied Feld in lokale Liste setzen
                        if (existingKat.elternId !=  Convert.ToInt32(webKat.katElternId))
                        {
                            // Each differing field is copied and marks the category modified, and
                            // one write then updates both fields. Example: local parent 0, web
                            // parent 4 and equal names gives one UPDATE and raises anzahlUpdate by
                            // 1.
                            existingKat.elternId = Convert.ToInt32(webKat.katElternId);
                            existingKat.setModify(true);
                        }

                        if (existingKat.bezeichnung != webKat.katName)
                        {
                            existingKat.bezeichnung = webKat.katName;
                            existingKat.setModify(true);
                        }

                        // bei Aenderung: Daten geaendert: Kategorie modifizieren
                        if (existingKat.getIsModify() == true)
                        {
                            if (!existingKat.write(this.oleDbConn))
                            {
                                throw new Exception(existingKat.getUserErrorText() + "\r\n" + existingKat.getInternErrorText());
                            }
                            // Clearing the flags keeps a later write of this object from repeating
                            // the update.
                            existingKat.resetFlags();

                            this.anzahlUpdate++;
                        }

                    }
                }

                isOk = true;
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim Verarbeiten der Kategorien");
                this.addInternErrorText(e.Message);
            }
            finally
            {
                if (this.oleDbConn != null)
                {
                    this.oleDbConn.Close();
                }
            }

            return isOk;
        }

        #endregion
    }
}
