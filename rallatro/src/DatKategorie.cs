/*
 * Holds one row of the kategorien table together with the subtree of categories below it. readById
 * opens and closes its own connection to load one row by id. write runs an INSERT, UPDATE or
 * DELETE on a connection the caller has already opened, choosing the statement from the flags
 * inherited from DatBasisClass. addChildKategorie hangs a category under the matching node
 * anywhere in childKat, and addChildToTreeNode copies that subtree into TreeView nodes.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace RallaTro
{
	/// <summary>
	/// Enthaelt die Daten der Tabelle Kategorien
	/// </summary>
	public class DatKategorie : DatBasisClass
    {
        // public Datan
        public int id;
        public int elternId;
        public string bezeichnung = "";
        /// <summary>
        /// Holds the direct child categories as DatKategorie objects. Only addChildKategorie fills
        /// it; readById and write leave it untouched.
        /// </summary>
        public ArrayList childKat;

		#region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="konfigObjekt"></param>
        public DatKategorie(Konfig konfigObjekt)
            :base(konfigObjekt)
        {
            id = 0;
            elternId = 0;
            bezeichnung = "";
            childKat = new ArrayList();
        }

		#endregion

        #region Lesen

        /// <summary>
        /// Lesen anhand der ID
        /// </summary>
        /// <returns></returns>
        public bool readById()
        {
            bool isOk = false;
            string sql = "";

            this.reset();

            try
            {
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);

                // Only id selects the row, so set it before the call. Columns are then read by
                // position, which requires the table to hold id, parent id and name in that order.
                sql = "SELECT * FROM kategorien WHERE id=" + this.id.ToString();

                oleDbConn.Open();

                oleDbCmd = new OleDbCommand(sql, oleDbConn);
                oleDbReader = oleDbCmd.ExecuteReader();

                // When no row matches, the fields stay unchanged and the method returns false
                // without setting an error text.
                if (oleDbReader.Read())
                {
                    this.id = oleDbReader.GetInt32(0);
                    this.elternId = oleDbReader.GetInt32(1);
                    // Bezeichnung
                    if (!oleDbReader.IsDBNull(2))
                    {
                        // A NULL name keeps the current value instead of clearing it.
                        this.bezeichnung = oleDbReader.GetString(2);
                    }

                    isOk = true;
                }
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim Lesen einer Kategorie.");
                this.addInternErrorText(e.Message);
            }
            finally
            {
                // Both are closed in finally, so the connection is released after a read error
                // too.
                if (oleDbReader != null)
                {
                    oleDbReader.Close();
                }
                if (oleDbConn != null)
                {
                    oleDbConn.Close();
                }
            }

            return isOk;
        }

        #endregion

		#region Schreiben

        /// <summary>
        /// Schreibt einen Datensatz in die DB
        /// </summary>
        /// <param name="openOleDbConn"></param>
        /// <returns></returns>
        public bool write(OleDbConnection openOleDbConn)
        {
            bool isOk = false;
            string sql = "";

            this.reset();

            // Checks run in this order: new and not deleted inserts, modified and not deleted
            // updates, and deleted deletes whatever the other flags say. With no flag set, sql
            // stays empty, nothing runs and the method still returns true.
            if (this.getIsNew() && !this.getIsDeleted())
            {
                sql = "INSERT INTO kategorien (id,eltern_id,kategorie_name) VALUES (";

                // Artikel-Nummer
                sql = sql + this.id.ToString() + ",";

                // Eltern_id
                sql = sql + this.elternId.ToString() + ",";

                // bezeichnung
                sql = sql + "?)";
            }
            else if (this.getIsModify() && !this.getIsDeleted())
            {
                sql = "UPDATE kategorien SET ";

                // Eltern_id
                sql = sql + "eltern_id=" + this.elternId.ToString() + ",";

                // bezeichnung
                sql = sql + "kategorie_name=?";

                sql = sql + " WHERE id=" + this.id.ToString();
            }
            else if (this.getIsDeleted())
            {
                sql = "DELETE FROM kategorien WHERE id=" + this.id.ToString();
            }

            try
            {
                if (sql.Length > 0)
                {
                    // The connection belongs to the caller. It must already be open, and it is
                    // neither opened nor closed here, so several writes can share it.
                    this.oleDbConn = openOleDbConn;
                    this.oleDbCmd = new OleDbCommand(sql, this.oleDbConn);
                    if (!this.getIsDeleted())
                    {
                        // OleDb binds parameters by position, so this value fills the single ?
                        // whatever name it is given; a null name is sent as DBNull. DELETE has no
                        // placeholder, so it gets no parameter.
                        this.oleDbCmd.Parameters.AddWithValue("@kategorie_name", (object)this.bezeichnung ?? DBNull.Value);
                    }
                    this.oleDbCmd.ExecuteNonQuery();
                }
                isOk = true;
            }
            catch (Exception e)
            {
                if (this.getIsDeleted())
                {
                    this.setUserError("Fehler beim Löschen der Kategorie mit der id=" + this.id.ToString());
                }
                else
                {
                    this.setUserError("Fehler beim Speichern einer Kategorie.");
                }
                this.addInternErrorText(e.Message);
            }
            finally
            {
                // Only the command is dropped; oleDbConn still points at the caller's connection.
                this.oleDbCmd = null;
            }

            return isOk;
        }


        #endregion

        #region Hilfslesen

        /// <summary>
        /// Sucht rekursiv Kategorien herunter
        /// </summary>
        /// <param name="kategorie"></param>
        public void addChildKategorie(DatKategorie kategorie)
        {
            DatKategorie tKat = null;
            int xKat = 0;

            try
            {
                // The search is depth first. Each direct child is tested as the parent: on a match
                // the category is added and the search stops, otherwise the child's own subtree is
                // searched. The loop is not told whether a deeper call succeeded, so it goes on to
                // later siblings. A category with no matching parent anywhere is added nowhere,
                // and exceptions are swallowed.
                for (xKat = 0; xKat < this.childKat.Count; xKat++)
                {
                    tKat = (DatKategorie)this.childKat[xKat];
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fuellt einen TreeNode rekursiv mit den Unterkategorien
        /// </summary>
        /// <param name="node"></param>
        public void addChildToTreeNode(TreeNode node)
        {

            DatKategorie tKat = null;
            TreeNode childNode = null;
            int xKat = 0;

            try
            {
                // Each child gets a node whose Tag holds the DatKategorie, so a selected node
                // leads back to its data; the recursion then fills that node with the child's own
                // subtree. Names are used as they are, without decodeUnicode.
                for (xKat = 0; xKat < this.childKat.Count; xKat++)
                {
                    tKat = (DatKategorie)this.childKat[xKat];
                    childNode = new TreeNode(tKat.bezeichnung);
                    childNode.Tag = tKat;
                    node.Nodes.Add(childNode);
                    tKat.addChildToTreeNode(childNode);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
