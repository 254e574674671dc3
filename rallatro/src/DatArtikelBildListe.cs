/*
 * Keeps the pictures of one article, or the pictures waiting for web sync, as DatArtikelBild
 * objects in bildListe and moves them between the table bilder, each picture's own loadBild/write,
 * and a ListView with its ImageList. Every read method clears the list and refills it from SELECT
 * * rows; some load images, some keep only rows with a pending web flag, some open their own
 * connection and others use the caller's open one. Editing methods such as addBild, sortBilder and
 * setFlagsForWrite change entries and their new, modify and deleted flags. The two write methods
 * turn these flags into DELETE, INSERT and UPDATE statements. The command, reader, connection and
 * error text live in the base class and are overwritten by each call.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace RallaTro
{
	/// <summary>
	/// Diese Klasse dient zur Aufnahme der Artikelbilder
	/// </summary>
	public class DatArtikelBildListe : DatBasisClass
	{
		/// <summary>
		/// Holds only DatArtikelBild objects; every method casts its entries to that type, so
		/// adding anything else makes those casts throw. Its order is what fillToImageListView,
		/// sortBilder and the two build...String methods follow.
		/// </summary>
		public ArrayList	bildListe;
        
		public DatArtikelBildListe(Konfig konfigObjekt) :
			base (konfigObjekt)
		{
			bildListe = new ArrayList();
		}

        //
		// Arbeitsmethoden
        //
        /// <summary>
        /// Leert das Feld mit den Bildern und gibt den Speicher frei<para/>
        /// Wenn alle = false, werden nur die Bilder entfernt, die nicht neu aufgenommen wurden
        /// </summary>
        public void free(bool alle)
        {
            // Disposes and removes entries in place; with alle false, entries whose getIsNew() is
            // true stay in the list with their images, so only pictures not yet written are kept.
            DatArtikelBild bildObj = null;
            int i;
			for (i = 0; i < bildListe.Count; i++)
			{
				bildObj = (DatArtikelBild)bildListe[i];
                if (alle || bildObj.getIsNew() == false)
                {
                    if (bildObj.image != null)
                    {
                        bildObj.image.Dispose();
                        bildObj.image = null;
                    }
                    bildListe.Remove(bildObj);
                    bildObj = null;
                    // Remove shifts later entries down by one, so the index steps back to visit
                    // the entry that moved into this slot; e.g. with [A, B] and A removed, B moves
                    // to index 0, i goes to -1 and the loop's i++ brings it back to 0.
                    i--;
                }
            }

            // Runs after all images are disposed, so the method returns only once a full
            // collection has run and pending finalizers have finished.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Leert das Feld mit den Bildern und gibt den Speicher frei,<para/>
        /// jedoch ohne das Feld der Liste zu leeren.
        /// </summary>
        public void freeImages()
        {
            // Unlike free, every entry stays in the list with its data and flags; only the images
            // are disposed and set to null, so code reading image afterwards gets null.
            DatArtikelBild bildObj = null;
            int i;
			for (i = 0; i < bildListe.Count; i++)
			{
				bildObj = (DatArtikelBild)bildListe[i];
                if (bildObj.image != null)
                {
                    bildObj.image.Dispose();
                    bildObj.image = null;
                }
                bildObj = null;
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

		/// <summary>
		/// Bildet aus einem DB-Recordset ein DatArtikelBild-Objekt
		/// </summary>
		public bool readForArtikel(int artikelId, OleDbConnection openOleDbConn)
		{
			// Uses the caller's open connection and leaves it open, closing only the reader; each
			// row becomes a DatArtikelBild whose picture is loaded through loadBild.
			bool				rc = false;
			string				sqlStr = "";
			DatArtikelBild		bildObj = null;

			// The list is cleared before the query, so after an exception it holds only the rows
			// read before the failure and rc stays false.
			bildListe.Clear();
			reset();

			// artikelId is an int, so the concatenation yields a plain number literal in the SQL.
			sqlStr = "SELECT * FROM bilder WHERE artikelId=" + artikelId;

			try
			{
				oleDbCmd = new OleDbCommand(sqlStr, openOleDbConn);
				oleDbReader = oleDbCmd.ExecuteReader();

				while(oleDbReader.Read()) 
				{
					bildObj = new DatArtikelBild(konfigObj);

					// SELECT * is read by position: 0 id, 1 artikelId, 2 lfdId, 3 lfdNr, 4
					// fileNameExt, 5 webStamp, 6 mustWebChange, 7 mustWebDelete, 8 mustWebAdd;
					// every read method here depends on this column order of the table.
					bildObj.id = oleDbReader.GetInt32(0);
					bildObj.artikelId = oleDbReader.GetInt32(1);
					bildObj.lfdId = oleDbReader.GetInt32(2);
					bildObj.lfdNr = oleDbReader.GetInt32(3);
                    // A NULL in column 4 or 5 leaves the field at the value the new object was
                    // constructed with.
                    if (oleDbReader.IsDBNull(4) == false)
                    {
                        bildObj.fileNameExt = oleDbReader.GetString(4);
                    }
                    if (oleDbReader.IsDBNull(5) == false)
                    {
                        bildObj.webStamp = oleDbReader.GetString(5);
                    }
                    bildObj.mustWebChange = oleDbReader.GetBoolean(6);
                    bildObj.mustWebDelete = oleDbReader.GetBoolean(7);
                    bildObj.mustWebAdd = oleDbReader.GetBoolean(8);

					// A row whose picture cannot be loaded is only logged and left out of the
					// list; the method still returns true.
					if(bildObj.loadBild() == false)
					{
						logDebug(bildObj.getUserErrorText() 
							+ "\r\n" + bildObj.getInternErrorText());
					}
					else
					{
						bildListe.Add(bildObj);
					}
				}
				rc = true;
			}
			catch(Exception ex) 
			{
				setUserError("Fehler beim Lesen der Bilder des Artikels mit der id=" 
					+ artikelId.ToString());
				addInternErrorText(ex.Message);
			}
			finally 
			{
				if(oleDbReader != null) 
				{
					oleDbReader.Close();
				}
				oleDbCmd = null;
			}		

			return rc;
		}


        /// <summary>
		/// Bildet aus einem DB-Recordset ein DatArtikelBild-Objekt,<para/>
        /// aber nur wenn ein Versand an den Webserver aussibt wurde
		/// </summary>
		public bool readForWebabgleich()
		{
			// Reads the whole table across all articles on a connection it opens from
			// konfigObj.dbConnectString and closes in finally; images are not loaded, and only
			// rows with at least one pending web flag are kept.
			bool				rc = false;
			string				sqlStr = "";
			DatArtikelBild		bildObj = null;

			bildListe.Clear();
			reset();

            sqlStr = "SELECT * FROM bilder";

			try
			{
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                oleDbConn.Open();

                oleDbCmd = new OleDbCommand(sqlStr, oleDbConn);
				oleDbReader = oleDbCmd.ExecuteReader();

				while(oleDbReader.Read()) 
				{
					bildObj = new DatArtikelBild(konfigObj);

					bildObj.id = oleDbReader.GetInt32(0);
					bildObj.artikelId = oleDbReader.GetInt32(1);
					bildObj.lfdId = oleDbReader.GetInt32(2);
					bildObj.lfdNr = oleDbReader.GetInt32(3);
                    if (oleDbReader.IsDBNull(4) == false)
                    {
                        bildObj.fileNameExt = oleDbReader.GetString(4);
                    }
                    if (oleDbReader.IsDBNull(5) == false)
                    {
                        bildObj.webStamp = oleDbReader.GetString(5);
                    }
                    bildObj.mustWebChange = oleDbReader.GetBoolean(6);
                    bildObj.mustWebDelete = oleDbReader.GetBoolean(7);
					bildObj.mustWebAdd = oleDbReader.GetBoolean(8);
					
					// es ist nicht notwendig die Bilder zu laden
                    // alle Bilder in die Liste, 
                    // die noch nicht gesynct sind!
					if (bildObj.mustWebAdd || bildObj.mustWebChange || bildObj.mustWebDelete)
					{
						bildListe.Add(bildObj);
					}
				}
				rc = true;
            }
			catch(Exception ex) 
			{
                setUserError("Fehler beim Lesen der Bilder für den Webabgleich.");
				addInternErrorText(ex.Message);
			}
			finally 
			{
				if(oleDbReader != null) 
				{
					oleDbReader.Close();
				}
				// Closes the connection this method opened, also after an exception.
				if (oleDbConn != null)
				{
					oleDbConn.Close();
				}
				oleDbCmd = null;
			}		

			return rc;
        }

        /// <summary>
        /// Bildet aus einem DB-Recordset ein DatArtikelBild-Objekt,<para/>
        /// aber nur wenn ein Versand an den Webserver aussibt wurde
        /// und nur für einen Artikel abgleichen
        /// </summary>
        public bool readForArtikelForWebabgleich(int artikelNr)
        {
            // Same filter as readForWebabgleich but limited to one article; artikelNr is compared
            // with the artikelId column.
            bool rc = false;
            string sqlStr = "";
            DatArtikelBild bildObj = null;

            bildListe.Clear();
            reset();

            sqlStr = "SELECT * FROM bilder WHERE artikelId=" + artikelNr;

            try
            {
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                oleDbConn.Open();

                oleDbCmd = new OleDbCommand(sqlStr, oleDbConn);
                oleDbReader = oleDbCmd.ExecuteReader();

                while (oleDbReader.Read())
                {
                    bildObj = new DatArtikelBild(konfigObj);

                    bildObj.id = oleDbReader.GetInt32(0);
                    bildObj.artikelId = oleDbReader.GetInt32(1);
                    bildObj.lfdId = oleDbReader.GetInt32(2);
                    bildObj.lfdNr = oleDbReader.GetInt32(3);
                    if (oleDbReader.IsDBNull(4) == false)
                    {
                        bildObj.fileNameExt = oleDbReader.GetString(4);
                    }
                    if (oleDbReader.IsDBNull(5) == false)
                    {
                        bildObj.webStamp = oleDbReader.GetString(5);
                    }
                    bildObj.mustWebChange = oleDbReader.GetBoolean(6);
                    bildObj.mustWebDelete = oleDbReader.GetBoolean(7);
                    bildObj.mustWebAdd = oleDbReader.GetBoolean(8);

                    // es ist nicht notwendig die Bilder zu laden
                    // alle Bilder in die Liste, 
                    // die noch nicht gesynct sind!
                    if (bildObj.mustWebAdd || bildObj.mustWebChange || bildObj.mustWebDelete)
                    {
                        bildListe.Add(bildObj);
                    }
                }
                rc = true;
            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Lesen der Bilder für den Webabgleich.");
                addInternErrorText(ex.Message);
            }
            finally
            {
                if (oleDbReader != null)
                {
                    oleDbReader.Close();
                }
                if (oleDbConn != null)
                {
                    oleDbConn.Close();
                }
                oleDbCmd = null;
            }

            return rc;
        }

        /// <summary>
		/// Bildet aus einem DB-Recordset ein DatArtikelBild-Objekt<para/>
        /// !!! mit einem bereits offenen Connection-Objekt !!!
		/// </summary>
		public bool readAllForArtikelRecordOnlyOpenDb(int artikelNr
            , OleDbConnection openOleDbConn)
		{
			// Same rows as readForArtikel, but images are not loaded and every row is kept
			// regardless of its web flags; the caller's open connection stays open.
			bool				rc = false;
			string				sqlStr = "";
			DatArtikelBild		bildObj = null;

			bildListe.Clear();
			reset();

            sqlStr = "SELECT * FROM bilder WHERE artikelId=" + artikelNr;

			try
			{
                oleDbCmd = new OleDbCommand(sqlStr, openOleDbConn);
				oleDbReader = oleDbCmd.ExecuteReader();

				while(oleDbReader.Read()) 
				{
					bildObj = new DatArtikelBild(konfigObj);

					bildObj.id = oleDbReader.GetInt32(0);
					bildObj.artikelId = oleDbReader.GetInt32(1);
					bildObj.lfdId = oleDbReader.GetInt32(2);
					bildObj.lfdNr = oleDbReader.GetInt32(3);
                    if (oleDbReader.IsDBNull(4) == false)
                    {
                        bildObj.fileNameExt = oleDbReader.GetString(4);
                    }
                    if (oleDbReader.IsDBNull(5) == false)
                    {
                        bildObj.webStamp = oleDbReader.GetString(5);
                    }
                    bildObj.mustWebChange = oleDbReader.GetBoolean(6);
                    bildObj.mustWebDelete = oleDbReader.GetBoolean(7);
					bildObj.mustWebAdd = oleDbReader.GetBoolean(8);
						
					// es ist nicht notwendig die Bilder zu laden
					bildListe.Add(bildObj);
				}
				rc = true;
            }
			catch(Exception ex) 
			{
                setUserError("Fehler beim Lesen der Bilder für den Webabgleich.");
				addInternErrorText(ex.Message);
			}
			finally 
			{
				if(oleDbReader != null) 
				{
					oleDbReader.Close();
				}
				oleDbCmd = null;
			}		

			return rc;
        }

        /// <summary>
        /// Bildet aus einem DB-Recordset ein DatArtikelBild-Objekt
        /// </summary>
        public bool readAllForArtikel(int artikelNr)
        {
            // Like readAllForArtikelRecordOnlyOpenDb, but opens and closes its own connection from
            // konfigObj.dbConnectString.
            bool rc = false;
            string sqlStr = "";
            DatArtikelBild bildObj = null;

            bildListe.Clear();
            reset();

            sqlStr = "SELECT * FROM bilder WHERE artikelId=" + artikelNr;

            try
            {
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                oleDbConn.Open();

                oleDbCmd = new OleDbCommand(sqlStr, oleDbConn);
                oleDbReader = oleDbCmd.ExecuteReader();

                while (oleDbReader.Read())
                {
                    bildObj = new DatArtikelBild(konfigObj);

                    bildObj.id = oleDbReader.GetInt32(0);
                    bildObj.artikelId = oleDbReader.GetInt32(1);
                    bildObj.lfdId = oleDbReader.GetInt32(2);
                    bildObj.lfdNr = oleDbReader.GetInt32(3);
                    if (oleDbReader.IsDBNull(4) == false)
                    {
                        bildObj.fileNameExt = oleDbReader.GetString(4);
                    }
                    if (oleDbReader.IsDBNull(5) == false)
                    {
                        bildObj.webStamp = oleDbReader.GetString(5);
                    }
                    bildObj.mustWebChange = oleDbReader.GetBoolean(6);
                    bildObj.mustWebDelete = oleDbReader.GetBoolean(7);
                    bildObj.mustWebAdd = oleDbReader.GetBoolean(8);

                    // es ist nicht notwendig die Bilder zu laden
                    bildListe.Add(bildObj);
                }
                rc = true;
            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Lesen der Bilder für den Webabgleich.");
                addInternErrorText(ex.Message);
            }
            finally
            {
                if (oleDbReader != null)
                {
                    oleDbReader.Close();
                }
                if (oleDbConn != null)
                {
                    oleDbConn.Close();
                }
                oleDbCmd = null;
            }

            return rc;
        }

		public bool fillToImageListView(ListView listView, ImageList imageList )
		{
			// Rebuilds both controls from bildListe: the old images in imageList are disposed and
			// cleared, then each entry that is neither deleted nor flagged mustWebDelete adds its
			// image and a ListViewItem labelled with lfdNr. Returns false with the error text set
			// if adding fails.
			bool				rc = false;
			DatArtikelBild		bildObj = null;
			ListViewItem		itemObj = null;

			int i;
			int j;

			reset();

			// listView leeren
			listView.Items.Clear();
			listView.SelectedItems.Clear();

			// imageList leeren
			for (i = 0; i < imageList.Images.Count; i++)
			{
				imageList.Images[i].Dispose();
			}
			imageList.Images.Clear();

            try
            {
               
                // j counts only the images actually added, so ImageIndex points at the image just
                // added even when entries are skipped; e.g. [A deleted, B, C] gives B index 0 and
                // C index 1.
                j = 0;
                for (i = 0; i < bildListe.Count; i++)
                {
                    bildObj = (DatArtikelBild)bildListe[i];
                    if (bildObj.getIsDeleted() == false && bildObj.mustWebDelete == false)
                    {
                        imageList.Images.Add(bildObj.image);
                        itemObj = new ListViewItem();
                        // Tag keeps the picture object so a selected item leads back to its entry
                        // in bildListe.
                        itemObj.Tag = bildObj;
						itemObj.Text = bildObj.lfdNr.ToString();
						itemObj.ImageIndex = j;
						j++;
                        listView.Items.Add(itemObj);
                    }
                }
                listView.Refresh();
                rc = true;
            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Eintragen der Bilder des Artikels mit der id="
                    + bildObj.artikelId.ToString());
                addInternErrorText(ex.Message);
            }	

			return rc;
		}

        /// <summary>
        /// Methode zum Entfernen der mustWeb... Flags<para/>
        /// aufgrund des Datums im artikelObj
        /// </summary>
        public void setFlagsForWrite(DatArtikel artikelObj)
        {
            // Carries the article's state down to each picture before saving. An article that is
            // deleted and has an empty webStamp, or one that is modified with mustWebDelete, marks
            // every picture deleted, clears its webStamp and its pending web delete and change;
            // mustWebAdd is not touched there. A new article with mustWebAdd marks every picture
            // for web add.
            int i = 0;
            DatArtikelBild bildObj = null;
			
            for (i = 0; i < this.bildListe.Count; i++)
            {
                bildObj = (DatArtikelBild)this.bildListe[i];

                // ist das Artikelobj gelöscht, 
                // und hat es selbst kein Web-Tag, dann kann es gelöscht werden
                if (artikelObj.getIsDeleted() && artikelObj.webStamp.Length == 0)
                {
                    bildObj.setDeleted(true);
                    bildObj.webStamp = "";
                    bildObj.mustWebDelete = false;
                    bildObj.mustWebChange = false;
                }
                else if (artikelObj.getIsModify() && artikelObj.mustWebDelete)
                {
                    bildObj.setDeleted(true);
                    bildObj.webStamp = "";
                    bildObj.mustWebDelete = false;
                    bildObj.mustWebChange = false;
                }


                if (artikelObj.getIsNew() && artikelObj.mustWebAdd)
                {
                    bildObj.mustWebAdd = true;
                }

                // Set for every picture, whichever branch ran or none.
                bildObj.imageChanged = true;
            }
        }

		public bool writeForArtikel(int artikelId, OleDbConnection openOleDbConn,
            OleDbTransaction openOleDbTrans)
		{
			// Saves the list inside the caller's connection and transaction; it neither commits
			// nor rolls back, and the connection stays open. Every command gets openOleDbTrans
			// because OleDb rejects a command on a connection with a pending transaction unless
			// the command carries it.
			bool				rc = false;
			int					i = 0;
			string				sqlStr = "";
			DatArtikelBild		bildObj = null;

			reset();

			// An empty list writes nothing and counts as success.
			if (bildListe.Count == 0)
			{
				return true;
			}

			try
			{
				// Erst löschen, damit JavaScript auf dem Client JA die Reihenfolge richtig bekommt
				for (i = 0; i < bildListe.Count; i++)
				{
					bildObj = (DatArtikelBild)bildListe[i];
					bildObj.artikelId = artikelId;

					// Deleted entries are handled in this first pass: the row is removed by id and
					// write() is called on the picture; a write() failure jumps to the catch and
					// stops both passes.
					if (bildObj.getIsDeleted())
					{
						// Datensatz entfernen
						sqlStr = "DELETE FROM bilder WHERE id=" + bildObj.id;
						oleDbCmd = new OleDbCommand(sqlStr, openOleDbConn);
						oleDbCmd.Transaction = openOleDbTrans;
						oleDbCmd.ExecuteNonQuery();
						// Bild entfernen
						if(bildObj.write() == false)
						{
							rc = false;
							throw new Exception(bildObj.getUserErrorText() + "\r\n" + bildObj.getInternErrorText());
						}
					}
				}


				// Second pass: new entries are inserted, modified ones updated; an entry with
				// neither flag produces no statement and only sets rc to true.
				for (i = 0; i < bildListe.Count; i++)
				{
					bildObj = (DatArtikelBild)bildListe[i];
					bildObj.artikelId = artikelId;
					sqlStr = "";
					if (bildObj.getIsNew())
					{
						// einfügen des Datensatzes 
						sqlStr = "INSERT INTO bilder (artikelId,lfdId,lfdNr,fileNameExt,"
                            + "webStamp,mustWebChange,mustWebDelete,mustWebAdd) VALUES ("
							+ bildObj.artikelId + ",";
						sqlStr = sqlStr + bildObj.lfdId + ",";
						sqlStr = sqlStr + bildObj.lfdNr + ",";
						// The two ? placeholders are bound by position, not by name, so the
						// parameters added below must stay in this order: fileNameExt first, then
						// webStamp.
						sqlStr = sqlStr + "?,";
						sqlStr = sqlStr + "?,";
                        // The bools are concatenated into the SQL as the text True or False.
                        sqlStr = sqlStr + bildObj.mustWebChange + ",";
					    sqlStr = sqlStr + bildObj.mustWebDelete + ",";
						sqlStr = sqlStr + bildObj.mustWebAdd + ")";
					}
					else if (bildObj.getIsModify())
					{
						// update des Datensatzes 
						sqlStr = "UPDATE bilder SET ";
						sqlStr = sqlStr + "artikelId=" + bildObj.artikelId + ",";
						sqlStr = sqlStr + "lfdId=" + bildObj.lfdId + ",";
						sqlStr = sqlStr + "lfdNr=" + bildObj.lfdNr + ",";
						sqlStr = sqlStr + "fileNameExt=?,";
						sqlStr = sqlStr + "webStamp=?,";
                        sqlStr = sqlStr + "mustWebChange=" + bildObj.mustWebChange + ",";
                        sqlStr = sqlStr + "mustWebDelete=" + bildObj.mustWebDelete + ",";
                        sqlStr = sqlStr + "mustWebAdd=" + bildObj.mustWebAdd;
						sqlStr = sqlStr + " WHERE id=" + bildObj.id;
					}

					if (sqlStr.Length > 0)
					{
						oleDbCmd = new OleDbCommand(sqlStr, openOleDbConn);
						oleDbCmd.Transaction = openOleDbTrans;
						// Null texts are sent as empty strings, so this method writes empty text
						// rather than NULL into these columns.
						oleDbCmd.Parameters.AddWithValue("@fileNameExt", bildObj.fileNameExt ?? "");
						oleDbCmd.Parameters.AddWithValue("@webStamp", bildObj.webStamp ?? "");
                        oleDbCmd.ExecuteNonQuery();

						// Wenn ein neuer Satz angelegt wurde, die Id (identity) aus der DB holen
						if (bildObj.getIsNew() && ! bildObj.getIsDeleted())
						{
							oleDbCmd = null;
							sqlStr = "SELECT @@Identity";
                            oleDbCmd = new OleDbCommand(sqlStr, openOleDbConn);
							oleDbCmd.Transaction = openOleDbTrans;
							bildObj.id = Convert.ToInt32(oleDbCmd.ExecuteScalar());
						}

						rc = true;

						// jetzt das Bild wegschreiben
						if(bildObj.write() == false)
						{
							rc = false;
							throw new Exception(bildObj.getUserErrorText() + "\r\n" + bildObj.getInternErrorText());
						}

						// Clearing the flags after a successful write keeps a later call from
						// inserting or updating the same entry again.
						bildObj.setModify(false);
						bildObj.setNew(false);
						bildObj.setDeleted(false);
					}
					else
					{
						rc = true;
					}
				}
            }
			catch(Exception ex) 
			{
				// The error text names the article id passed in; no rollback is done here.
				setUserError("Fehler beim Speichern der Bilder des Artikels mit der id=" 
					+ artikelId.ToString());
				addInternErrorText(ex.Message);
			}
			finally
			{
                oleDbCmd = null;
			}	

			return rc;
        }

        public bool writeForArtikelEinzeln(int artikelId)
        {
            // Same two passes as writeForArtikel, but on a connection opened here from
            // konfigObj.dbConnectString and closed in finally, and without a transaction, so
            // statements that ran before a failure are not undone by this method.
            bool rc = false;
            int i = 0;
            string sqlStr = "";
            DatArtikelBild bildObj = null;

            reset();

            if (bildListe.Count == 0)
            {
                return true;
            }

            try
            {
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                oleDbConn.Open();

                // Erst löschen, damit JavaScript auf dem Client JA die Reihenfolge richtig bekommt
                for (i = 0; i < bildListe.Count; i++)
                {
                    bildObj = (DatArtikelBild)bildListe[i];
                    bildObj.artikelId = artikelId;

                    if (bildObj.getIsDeleted())
                    {
                        // Datensatz entfernen
                        sqlStr = "DELETE FROM bilder WHERE id=" + bildObj.id;
                        oleDbCmd = new OleDbCommand(sqlStr, oleDbConn);
                        oleDbCmd.ExecuteNonQuery();
                        // Bild entfernen
                        if (bildObj.write() == false)
                        {
                            rc = false;
                            throw new Exception(bildObj.getUserErrorText() + "\r\n" + bildObj.getInternErrorText());
                        }
                    }
                }


                for (i = 0; i < bildListe.Count; i++)
                {
                    bildObj = (DatArtikelBild)bildListe[i];
                    bildObj.artikelId = artikelId;
                    sqlStr = "";
                    if (bildObj.getIsNew())
                    {
                        // einfügen des Datensatzes 
                        sqlStr = "INSERT INTO bilder (artikelId,lfdId,lfdNr,fileNameExt,"
                            + "webStamp,mustWebChange,mustWebDelete,mustWebAdd) VALUES ("
                            + bildObj.artikelId + ",";
                        sqlStr = sqlStr + bildObj.lfdId + ",";
                        sqlStr = sqlStr + bildObj.lfdNr + ",";
                        sqlStr = sqlStr + "?,";
                        sqlStr = sqlStr + "?,";
                        sqlStr = sqlStr + bildObj.mustWebChange + ",";
                        sqlStr = sqlStr + bildObj.mustWebDelete + ",";
                        sqlStr = sqlStr + bildObj.mustWebAdd + ")";
                    }
                    else if (bildObj.getIsModify())
                    {
                        // update des Datensatzes 
                        sqlStr = "UPDATE bilder SET ";
                        sqlStr = sqlStr + "artikelId=" + bildObj.artikelId + ",";
                        sqlStr = sqlStr + "lfdId=" + bildObj.lfdId + ",";
                        sqlStr = sqlStr + "lfdNr=" + bildObj.lfdNr + ",";
                        sqlStr = sqlStr + "fileNameExt=?,";
                        sqlStr = sqlStr + "webStamp=?,";
                        sqlStr = sqlStr + "mustWebChange=" + bildObj.mustWebChange + ",";
                        sqlStr = sqlStr + "mustWebDelete=" + bildObj.mustWebDelete + ",";
                        sqlStr = sqlStr + "mustWebAdd=" + bildObj.mustWebAdd;
                        sqlStr = sqlStr + " WHERE id=" + bildObj.id;
                    }

                    if (sqlStr.Length > 0)
                    {
                        oleDbCmd = new OleDbCommand(sqlStr, oleDbConn);
                        oleDbCmd.Parameters.AddWithValue("@fileNameExt", bildObj.fileNameExt ?? "");
                        oleDbCmd.Parameters.AddWithValue("@webStamp", bildObj.webStamp ?? "");
                        oleDbCmd.ExecuteNonQuery();

                        // Wenn ein neuer Satz angelegt wurde, die Id (identity) aus der DB holen
                        if (bildObj.getIsNew() && !bildObj.getIsDeleted())
                        {
                            oleDbCmd = null;
                            sqlStr = "SELECT @@Identity";
                            // Must stay on the same connection as the INSERT so @@Identity returns
                            // that row's id.
                            oleDbCmd = new OleDbCommand(sqlStr, oleDbConn);
                            bildObj.id = Convert.ToInt32(oleDbCmd.ExecuteScalar());
                        }

                        rc = true;

                        // jetzt das Bild wegschreiben
                        if (bildObj.write() == false)
                        {
                            rc = false;
                            throw new Exception(bildObj.getUserErrorText() + "\r\n" + bildObj.getInternErrorText());
                        }

                        bildObj.setModify(false);
                        bildObj.setNew(false);
                        bildObj.setDeleted(false);
                    }
                    else
                    {
                        rc = true;
                    }
                }
            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Speichern der Bilder des Artikels mit der id="
                    + artikelId.ToString());
                addInternErrorText(ex.Message);
            }
            finally
            {
                if (oleDbConn != null)
                {
                    oleDbConn.Close();
                }
                oleDbCmd = null;
            }

            return rc;
        }


        /// <summary>
        /// Search bild with id and if Found, Pointer on this Element is returned<para/>
        /// else if not found null is returned
        /// </summary>
        public DatArtikelBild getBildForId(int id)
        {
            // Matches id against lfdId, not against the id column, and returns the first entry
            // that matches.
            DatArtikelBild bildObj = null;

            int i;
            bool istWert = false;

            for (i = 0; i < this.bildListe.Count; i++)
            {
                bildObj = (DatArtikelBild)this.bildListe[i];
                if (bildObj.lfdId == id)
                {
                    istWert = true;
                    break;
                }
            }

            // istWert is needed because after a loop without a match bildObj still points at the
            // last entry inspected.
            if (istWert == true)
            {
                return bildObj;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// liefert eine Id für den Artikel zwischen 0 und 9 zurück
        /// </summary>
        public int getNextFreeBildNummer()
        {
            // Marks each lfdId from 0 to 9 as used, then returns the lowest unused one, or -1 when
            // all ten are used; e.g. lfdIds {0, 1, 3} give 2. Deleted entries still occupy their
            // number.
            int i;
            DatArtikelBild bildObj = null;
            bool[] bildNummer = new bool[10];
            int nummer = -1;

            for (i = 0; i < 10; i++)
            {
                bildNummer[i] = false;
            }

            for (i = 0; i < bildListe.Count; i++)
            {
                bildObj = (DatArtikelBild)bildListe[i];
                // Entries with a negative lfdId take no number.
                if (bildObj.lfdId >= 0)
                {
                    bildNummer[bildObj.lfdId] = true;
                }
            }

            for (i = 0; i < 10; i++)
            {
                if (bildNummer[i] == false)
                {
                    nummer = i;
                    break;
                }
            }

            return nummer;
        }

        public void sortBilder()
        {
            // Sorts with the entries' own comparison, then numbers the visible entries 1, 2, 3 ...
            // in that order and marks only the changed ones modified. Deleted or mustWebDelete
            // entries keep their lfdNr and take no number; e.g. A(1), B deleted (2), C(3) gives C
            // lfdNr 2 and the modify flag.
            int i;
            int lfdNr = 1;
            DatArtikelBild bildObj = null;

            this.bildListe.Sort();

            for (i = 0; i < bildListe.Count; i++)
            {
                bildObj = (DatArtikelBild)bildListe[i];
                if (bildObj.getIsDeleted() == false && bildObj.mustWebDelete == false)
                {
                    if (bildObj.lfdNr != lfdNr)
                    {
                        bildObj.lfdNr = lfdNr;
                        bildObj.setModify(true);
                    }
                    lfdNr++;
                }
            }
        } 

		public bool addBild(int lfdNr, string fileName, bool isWebbild, string bildUrl)
		{
			// Creates an entry flagged new and mustWebAdd with the next free lfdId and the
			// caller's lfdNr, which is not checked. Nothing is added when all ten numbers are used
			// or setBild fails; the method then returns false with the error text set.
			DatArtikelBild			bildObj = null;
			int						lfdId = 0;
			bool					rc = false;

			reset();
			
			try
			{
				lfdId = getNextFreeBildNummer();
				if (lfdId < 0)
				{
					setUserError("Fehler beim Hinzufügen eines Bildes");
					addInternErrorText("Maximale Bildanzahl (10) je Artikel erreicht!");
					return false;
				}
				bildObj = new DatArtikelBild(konfigObj);
				bildObj.lfdId = lfdId;
				bildObj.lfdNr = lfdNr;
				bildObj.setNew(true);
                bildObj.mustWebAdd = true;

                if (bildObj.setBild(fileName) == false)
				{
					setUserError("Fehler beim Hinzufügen eines Bildes");
					addInternErrorText(bildObj.getUserErrorText());
					addInternErrorText(bildObj.getInternErrorText());
					return false;
				}
				// tmpFileName keeps the path that setBild was given.
				bildObj.tmpFileName = fileName;

				// For a web picture, fileNameExt takes bildUrl; otherwise it keeps the value from
				// the constructor.
				if (isWebbild == true)
				{
					bildObj.fileNameExt = bildUrl;
				}
				
				this.bildListe.Add(bildObj);
                bildObj.imageChanged = true;
				rc = true;
			}
			catch(Exception ex) 
			{
				setUserError("Fehler beim Hinzufügen eines Bildes");
				addInternErrorText(ex.Message);
			}	
			return rc;
        }

        public void buildWebTodoForAllBilder(ref ArrayList todoListe, int artikelNr, int webArtikelNr)
        {
            DatArtikelBild bildObj = null;
            webAbgleichTodo todoObj = null;
            
            int i;

            for (i = 0; i < bildListe.Count; i++)
            {
                bildObj = (DatArtikelBild)bildListe[i];

                if (bildObj.mustWebAdd == false)
                {
                    todoObj = new webAbgleichTodo(konfigObj);
                    todoObj.artikelInternId = artikelNr;
                    todoObj.artikelWebId = webArtikelNr;
                    todoObj.bildId = bildObj.lfdId;
                    todoObj.bildLfdNr = bildObj.lfdNr;
                    todoObj.abgleichArt = web_abgleich_art.web_abgleich_art_bildAdd;
                    todoListe.Add(todoObj);
                }
            }
        }

        /// <summary>
        /// baut eine Liste der Bild-Ids zusammen, 
        /// die für den Artikel im Format id1,id2, ....
        /// </summary>
        public string buildBildReihenfolgeString()
        {
            // Joins the lfdIds in list order, each followed by a comma, so there is a trailing
            // comma; e.g. lfdIds 2, 0, 5 give "2,0,5," and an empty list gives an empty string.
            // Deleted entries are included.
            string reihenfolgeString = "";
            DatArtikelBild bildObj = null;

            int i;
            try
            {
                for (i = 0; i < bildListe.Count; i++)
                {
                    bildObj = (DatArtikelBild)bildListe[i];
                    reihenfolgeString = reihenfolgeString + bildObj.lfdId.ToString() + ",";
                }
            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Bilden der Bildreihenfolgeliste");
                addInternErrorText(ex.Message);
            }
            return reihenfolgeString;
        }

        /// <summary>
        /// baut eine Liste der Bild-Stamps zusammen, 
        /// die für den Artikel im Format stamp1,stamp2, ....
        /// </summary>
        public string buildBildStampString()
        {
            // Same pattern with webStamp; a null stamp adds nothing before its comma, e.g. stamps
            // s1 and null give "s1,,".
            string stampString = "";
            DatArtikelBild bildObj = null;

            int i;
            try
            {
                for (i = 0; i < bildListe.Count; i++)
                {
                    bildObj = (DatArtikelBild)bildListe[i];
                    stampString = stampString + bildObj.webStamp + ",";
                }
            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Bilden der Bildstampliste");
                addInternErrorText(ex.Message);
            }
            return stampString;
        }

	}
}
