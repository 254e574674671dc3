/*
 * Reads an article's history rows from the table historie into DatArtikelHistorieEintrag objects,
 * shows them in a ListView and writes them back within the caller's transaction. addEintrag
 * appends entries stamped with the current time and flagged new, setDeleteFlagsForAll flags every
 * entry deleted, and writeForArtikel turns the base class's new, modify and deleted flags into
 * INSERT, UPDATE or DELETE statements.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace RallaTro
{

	/// <summary>
	/// One history row; the constructor does not set zeitPunkt, so it stays at DateTime's default
	/// until it is read or set.
	/// </summary>
	public class DatArtikelHistorieEintrag : DatBasisClass
	{
		public int			id;
		public int			artikelId;
		public DateTime		zeitPunkt;
		public string		aktion = "";

		public DatArtikelHistorieEintrag(Konfig konfigObjekt) :
			base (konfigObjekt)
		{
			this.id = 0;
			this.artikelId = 0;
			this.aktion = "";
		}
	}


	/// <summary>
	/// Diese Klasse dient zur Aufnahme der Historieneinträge eines Artikels
	/// </summary>
	public class DatArtikelHistorieListe : DatBasisClass
	{
		public ArrayList	historieListe;
		
		public DatArtikelHistorieListe(Konfig konfigObjekt) :
			base (konfigObjekt)
		{
            historieListe = new ArrayList();
		}

		/// <summary>
		/// Bildet aus einem DB-Recordset die DatArtikelHistorieEintrag-Objekte
		/// </summary>
		public bool readForArtikel(int artikelId, OleDbConnection openOleDbConn)
		{
			bool				rc = false;
			string				sqlStr = "";
			DatArtikelHistorieEintrag		eintragObj = null;

			historieListe.Clear();
			reset();

			// Columns are read by position: 0 id, 1 artikelId, 2 zeitpunkt, 3 aktion; the
			// connection belongs to the caller and stays open.
			sqlStr = "SELECT * FROM historie WHERE artikelId=" + artikelId;

			try
			{
				oleDbCmd = new OleDbCommand(sqlStr, openOleDbConn);
				oleDbReader = oleDbCmd.ExecuteReader();

				while(oleDbReader.Read()) 
				{
					eintragObj = new DatArtikelHistorieEintrag(konfigObj);

					eintragObj.id = oleDbReader.GetInt32(0);
					eintragObj.artikelId = oleDbReader.GetInt32(1);
					if (oleDbReader.IsDBNull(2) == false)
					{
						// A date that GetDateTime cannot read is ignored, leaving zeitPunkt at its
						// default instead of failing the whole read.
						try
						{
							eintragObj.zeitPunkt = oleDbReader.GetDateTime(2);
						}
						catch (Exception)
						{
						}
					}
					if (oleDbReader.IsDBNull(3) == false)
					{
						eintragObj.aktion = oleDbReader.GetString(3);
					}
					historieListe.Add(eintragObj);
				}
				rc = true;
			}
			catch(Exception ex) 
			{
				setUserError("Fehler beim Lesen der Historie des Artikels mit der id=" 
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

		public bool writeForArtikel(int artikelId, OleDbConnection openOleDbConn, OleDbTransaction openOleDbTrans)
		{
			// An empty list returns true without any statement; the caller's transaction is used
			// but neither committed nor rolled back here.
			bool							rc = false;
			int								i = 0;
			string							sqlStr = "";
			string							aktionWert = null;
			DatArtikelHistorieEintrag		eintragObj = null;

			reset();
			if (historieListe.Count == 0)
			{
				return true;
			}

			try
			{
				for (i = 0; i < historieListe.Count; i++)
				{
					eintragObj = (DatArtikelHistorieEintrag)historieListe[i];
					eintragObj.artikelId = artikelId;
					sqlStr = "";
					// The deleted flag wins: a deleted entry gets a DELETE by id even if it is
					// also new or modified.
					if (eintragObj.getIsNew() && ! eintragObj.getIsDeleted())
					{
						// einfügen des Datensatzes 
						sqlStr = "INSERT INTO historie (artikelId,zeitpunkt,aktion) VALUES (";
						sqlStr = sqlStr + eintragObj.artikelId + ",";
						// Only aktion goes through a parameter; zeitPunkt is quoted as text in
						// DateTime's default string format for the current culture.
						sqlStr = sqlStr + "'" + eintragObj.zeitPunkt + "',";
						sqlStr = sqlStr + "?)";
						aktionWert = eintragObj.aktion ?? "";
					}
					else if (eintragObj.getIsModify() && ! eintragObj.getIsDeleted())
					{
						// update des Datensatzes 
						sqlStr = "UPDATE historie SET ";
						sqlStr = sqlStr + "artikelId=" + eintragObj.artikelId + ",";
						sqlStr = sqlStr + "zeitpunkt='" + eintragObj.zeitPunkt + "',";
						sqlStr = sqlStr + "aktion=?";
						sqlStr = sqlStr + " WHERE id=" + eintragObj.id;
						aktionWert = eintragObj.aktion ?? "";
					}
					else if (eintragObj.getIsDeleted())
					{
						// Datensatz entfernen
						sqlStr = "DELETE FROM historie WHERE id=" + eintragObj.id;
						// With aktionWert null no parameter is added, as the DELETE has no
						// placeholder.
						aktionWert = null;
					}
						
					if (sqlStr.Length > 0)
					{
						oleDbCmd = new OleDbCommand(sqlStr, openOleDbConn);
						oleDbCmd.Transaction = openOleDbTrans;
						if (aktionWert != null)
						{
							oleDbCmd.Parameters.AddWithValue("@aktion", aktionWert);
						}
						oleDbCmd.ExecuteNonQuery();

						// Wenn ein neuer Satz angelegt wurde, die Id (identity) aus der DB holen
						if (eintragObj.getIsNew() && !eintragObj.getIsDeleted())
						{
							oleDbCmd = null;
							sqlStr = "SELECT @@Identity";
							aktionWert = null;
							oleDbCmd = new OleDbCommand(sqlStr, openOleDbConn);
							oleDbCmd.Transaction = openOleDbTrans;
							eintragObj.id = Convert.ToInt32(oleDbCmd.ExecuteScalar());
						}

						// The entry's new, modify and deleted flags stay as they are after the
						// write.
						rc = true;
					}
					else
					{
						rc = true;
					}
				}
			}
			catch(Exception ex) 
			{
				setUserError("Fehler beim Speichern der Historie des Artikels mit der id=" 
					+ artikelId.ToString());
				addInternErrorText(ex.Message);
			}
			finally
			{
				oleDbCmd = null;
			}	

			return rc;
		}

		public bool addEintrag(string aktion)
		{
			// Appends an entry stamped with DateTime.Now and flagged new; it reaches the table
			// only when writeForArtikel runs.
			bool					rc = false;
			DatArtikelHistorieEintrag	eintragObj = null;

			reset();
			
			try
			{
				eintragObj = new DatArtikelHistorieEintrag(konfigObj);
				eintragObj.setNew(true);
				eintragObj.zeitPunkt = DateTime.Now;
				eintragObj.aktion = aktion;
				this.historieListe.Add(eintragObj);
				rc = true;
			}
			catch(Exception ex) 
			{
				setUserError("Fehler beim Hinzufügen eines Historieneintrags");
				addInternErrorText(ex.Message);
			}	
			return rc;
		}

		public void fillToListView(ListView listView)
		{
			DatArtikelHistorieEintrag		eintragObj = null;
			ListViewItem			itemObj = null;

			int i;

			// listView leeren
			listView.Items.Clear();

			for (i = 0; i < historieListe.Count; i++)
			{
				eintragObj = (DatArtikelHistorieEintrag)historieListe[i];
				itemObj = new ListViewItem();
				itemObj.Tag = eintragObj;
				// The time is shown in its default ToString format and aktion in the second
				// column; deleted entries are listed too.
				itemObj.Text = eintragObj.zeitPunkt.ToString();
				itemObj.SubItems.Add(eintragObj.aktion);
				listView.Items.Add(itemObj);
			}
		}
		
		/// <summary>
		/// Flags every entry deleted, so the next writeForArtikel issues a DELETE for each one by
		/// id.
		/// </summary>
		public void setDeleteFlagsForAll()
		{
			DatArtikelHistorieEintrag		eintragObj = null;

			int i;

			for (i = 0; i < historieListe.Count; i++)
			{
				eintragObj = (DatArtikelHistorieEintrag)historieListe[i];
				eintragObj.setDeleted(true);
			}
		}

        
    }
}
