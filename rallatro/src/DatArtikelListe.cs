/*
 * Reads rows of the artikel table through OleDb into artikelListe and hands them to the list view
 * and to web synchronisation. getAnzahl counts rows not marked for web deletion. read fills
 * DatArtikel objects, filtered either for web sync or by the given criteria. readForWebabgleich
 * fills DatArtikelForWebabgleich objects and then adds each article's picture data over the same
 * connection, and getAbgleichObjektForWebId searches that list. All methods use the base class's
 * connection, command and reader fields and report failures through its error texts instead of
 * throwing.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Collections;
using System.Web.Services;

namespace RallaTro
{
    /// <summary>
    /// Zusammenfassende Beschreibung für DatArtikelListe.
    /// </summary>
    public class DatArtikelListe : DatBasisClass
    {
        /// <summary>
        /// Untyped list whose element type depends on the last reader called: read stores
        /// DatArtikel, readForWebabgleich stores DatArtikelForWebabgleich.
        /// </summary>
        public ArrayList artikelListe;

        public DatArtikelListe(Konfig konfigObjekt): base(konfigObjekt)
        {
            artikelListe = new ArrayList();
        }

        public int getAnzahl()
        {
            string sql = "";
            int intReturn = 0;

            // Fehlermeldungen initialisieren
            reset();

            try
            {
                // Verbindung zur Datenbank öffnen
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                // Rows marked mustWebDelete are left out, matching read when not reading for sync,
                // but no vorgaben criteria are applied, so the count can exceed the list that read
                // builds.
                sql = "SELECT COUNT(*) FROM artikel WHERE mustWebDelete=false";
                oleDbConn.Open();
                oleDbCmd = new OleDbCommand(sql, oleDbConn);
                // On any error the method returns 0 with the error texts set, so a result of 0
                // alone does not tell an empty table from a failure.
                intReturn = System.Convert.ToInt32(oleDbCmd.ExecuteScalar());        
            }
            catch(Exception e)
            {
                setUserError("Fehler beim Ermitteln der Artikelanzahl.");
                addInternErrorText(e.Message);
            }
            finally
            {
                // Runs after success and failure alike, so the connection never stays open.
                if(oleDbConn != null) oleDbConn.Close();
                oleDbCmd = null;
            }

            return intReturn;
        }

        /**
         * Lese Artikel aus der Datenbank
         * 
         * @param DatArtikelVorgaben vorgaben
         * @param bool forWebAbgleich   Lesen fuer Webabgleich, dann alle Artikel lesen
         **/
        public bool read(DatArtikelVorgaben vorgaben, bool forWebAbgleich)
        {
            bool blnReturn = false;
            DatArtikel objArtikel = null;
            string sql = "";
        
            // Fehlermeldungen initialisieren
            reset();
           
            try
            {
                // The list is cleared before the query; if a row later throws, it keeps the
                // articles added up to that point while the method returns false.
                this.artikelListe.Clear();

                // Verbindung zur Datenbank öffnen
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                // Columns are read by position from SELECT *, so this code depends on the column
                // order of the artikel table. Positions 6, 7, 15, 16 and 24 are not read.
                sql = "SELECT * FROM artikel ORDER BY id";
                oleDbConn.Open();
                oleDbCmd = new OleDbCommand(sql, oleDbConn);
                oleDbReader = oleDbCmd.ExecuteReader();

                while(oleDbReader.Read())
                {            
                    objArtikel = new DatArtikel(this.konfigObj);
                    // Columns read without an IsDBNull check throw on NULL, which aborts the whole
                    // read and returns false.
                    objArtikel.id = oleDbReader.GetInt32(0);
                    // webId ist NOT NULL
                    objArtikel.webId = oleDbReader.GetInt32(1);
                    // kategorieId ist NOT NULL
                    objArtikel.kategorieId = oleDbReader.GetInt32(2);
                    // auch lagerNr NOT NULL
                    if(!oleDbReader.IsDBNull(3)) objArtikel.lagerNr = oleDbReader.GetString(3);
                    if(!oleDbReader.IsDBNull(4)) objArtikel.bezeichnung = oleDbReader.GetString(4);
                    // preis NOT NULL
                    objArtikel.preis = oleDbReader.GetDecimal(5);           
                    objArtikel.bestandMenge = oleDbReader.GetInt32(8);
                    objArtikel.status = oleDbReader.GetInt32(9);
                    if(!oleDbReader.IsDBNull(10)) objArtikel.beschreibung = oleDbReader.GetString(10);
                    if(!oleDbReader.IsDBNull(11)) objArtikel.zustand = oleDbReader.GetString(11);
                    if(!oleDbReader.IsDBNull(12)) objArtikel.schlagworte = oleDbReader.GetString(12);
                    if(!oleDbReader.IsDBNull(13)) objArtikel.versandZusatz = oleDbReader.GetString(13);
                    if(!oleDbReader.IsDBNull(14)) objArtikel.zahlungZusatz = oleDbReader.GetString(14);
                    if(!oleDbReader.IsDBNull(17)) objArtikel.userFeld1Name = oleDbReader.GetString(17);
                    if(!oleDbReader.IsDBNull(18)) objArtikel.userFeld1Inhalt = oleDbReader.GetString(18);
                    if(!oleDbReader.IsDBNull(19)) objArtikel.userFeld2Name = oleDbReader.GetString(19);
                    if(!oleDbReader.IsDBNull(20)) objArtikel.userFeld2Inhalt = oleDbReader.GetString(20);
                    if(!oleDbReader.IsDBNull(21)) objArtikel.userFeld3Name = oleDbReader.GetString(21);
                    if(!oleDbReader.IsDBNull(22)) objArtikel.userFeld3Inhalt = oleDbReader.GetString(22);
                    if(!oleDbReader.IsDBNull(23)) objArtikel.gekauftBei = oleDbReader.GetString(23);
                    if(!oleDbReader.IsDBNull(25)) objArtikel.inKommission = oleDbReader.GetString(25);                   
                    if(!oleDbReader.IsDBNull(26)) objArtikel.webStamp = oleDbReader.GetString(26);
                    // mustWebChange ist NOT NULL
                    objArtikel.mustWebChange = oleDbReader.GetBoolean(27);
                    // mustWebDelete ist NOT NULL
                    objArtikel.mustWebDelete = oleDbReader.GetBoolean(28);
                    // mustWebAdd ist NOT NULL
                    objArtikel.mustWebAdd = oleDbReader.GetBoolean(29);

                    // For sync, an article is kept if it has any pending web action or a webId
                    // above 0, and vorgaben is ignored. Example: webId 0 with all flags false is
                    // skipped; webId 5 with all flags false is kept.
                    if(forWebAbgleich)
                    {
                        if(objArtikel.mustWebDelete||objArtikel.mustWebChange||objArtikel.mustWebAdd||objArtikel.webId>0)
                            artikelListe.Add(objArtikel);
                    }
                    else
                    { 
                        // Pruefen ob wegen der Kriterien die Liste aufgenommen wird
                        if(objArtikel.isKriterium(vorgaben) && !objArtikel.mustWebDelete)
                            artikelListe.Add(objArtikel);
                    }
                }
                blnReturn=true;
            }
            catch(Exception e)
            {
                setUserError("Fehler beim Lesen der Artikel.");
                addInternErrorText(e.Message);
            }
            finally
            {
                if(oleDbReader != null) oleDbReader.Close();
                if(oleDbConn != null) oleDbConn.Close();
                oleDbCmd = null;
            }
            return blnReturn;
        }

        public void fillToListView(ListView listView)
        {
            DatArtikel artikel = null;
            ListViewItem listItem = null;
            int i = 0;

            // The view is cleared first, so it shows exactly the current artikelListe in list
            // order.
            listView.Items.Clear();

            for(i=0; i<this.artikelListe.Count; i++)
            {
                // The cast requires entries of type DatArtikel, as read produces.
                artikel = (DatArtikel)this.artikelListe[i];

                listItem = new ListViewItem();
                // The article object travels with the row, so a selected item leads straight back
                // to its data.
                listItem.Tag = artikel;

                // LagerNr
                listItem.Text = artikel.lagerNr;
                // Bezeichnung
                listItem.SubItems.Add(artikel.bezeichnung);
                // Bestand
                listItem.SubItems.Add(artikel.bestandMenge.ToString());
                // Preis
                listItem.SubItems.Add(String.Format("{0:F2}",artikel.preis));
                // Status
                listItem.SubItems.Add(artikel.getArtikelStatusText());

                listView.Items.Add(listItem);
            }
        }

        /// <summary>
        /// ref only passes the caller's progress bar in; the method updates that control.
        /// </summary>
        public bool readForWebabgleich(ref ProgressBar progress)
        {
            bool blnReturn = false;
            DatArtikelForWebabgleich objAbgleich = null;
            DatArtikelBildListe objBilder = null; 
            string sql = "";
            int i=0;

            // Fehlermeldungen initialisieren
            reset();
           
            try
            {
                this.artikelListe.Clear();
                objBilder = new DatArtikelBildListe(konfigObj);

                // Verbindung zur Datenbank öffnen
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                // The first pass reads every row without filtering and takes only the key, stamp
                // and flag columns at the same positions that read uses.
                sql = "SELECT * FROM artikel ORDER BY id";
                oleDbConn.Open();
                oleDbCmd = new OleDbCommand(sql, oleDbConn);
                oleDbReader = oleDbCmd.ExecuteReader();

                while(oleDbReader.Read())
                {            
                    objAbgleich = new DatArtikelForWebabgleich(this.konfigObj);
                    objAbgleich.id = oleDbReader.GetInt32(0);
                    // webId ist NOT NULL
                    objAbgleich.webId = oleDbReader.GetInt32(1);
                  
                    if(!oleDbReader.IsDBNull(26)) objAbgleich.webStamp = oleDbReader.GetString(26);
                    // mustWebChange ist NOT NULL
                    objAbgleich.mustWebChange = oleDbReader.GetBoolean(27);
                    // mustWebDelete ist NOT NULL
                    objAbgleich.mustWebDelete = oleDbReader.GetBoolean(28);
                    // mustWebAdd ist NOT NULL
                    objAbgleich.mustWebAdd = oleDbReader.GetBoolean(29);
                    artikelListe.Add(objAbgleich);
                }
                // The reader is closed before the picture queries, which run over the same
                // still-open connection.
                oleDbReader.Close();
                blnReturn=true;

                // Alle Artikel sind gelesen 
                progress.Maximum=artikelListe.Count;
                progress.Value=0;

                for(i=0; i<this.artikelListe.Count; i++)
                {
                    objAbgleich = (DatArtikelForWebabgleich)artikelListe[i];
                    // A single picture-list object is reused for all articles. If it fails, its
                    // user and internal error texts are thrown together, caught below, and stored
                    // as this object's internal error text, so the method returns false.
                    if(!objBilder.readAllForArtikelRecordOnlyOpenDb(objAbgleich.id, oleDbConn))
                    {
                        blnReturn = false;
                        throw new Exception(objBilder.getUserErrorText()+"\r\n" + objBilder.getInternErrorText());
                    }
                    // The count is taken before sortBilder, and the id and stamp strings are built
                    // after it.
                    objAbgleich.bildCount = objBilder.bildListe.Count;
                    objBilder.sortBilder();
                    objAbgleich.bildIds = objBilder.buildBildReihenfolgeString();
                    objAbgleich.bildStamps = objBilder.buildBildStampString();
                    progress.Value=i;
                    // Lets the window repaint and handle input between articles during this long
                    // loop.
                    Application.DoEvents();
                }
                blnReturn = true;
            }
            catch(Exception e)
            {
                setUserError("Fehler beim Lesen der Artikel für den Webabgleich.");
                addInternErrorText(e.Message);
            }
            finally
            {
                // Also closes the connection when the picture pass throws, since it is not closed
                // inside the try.
                if(oleDbReader != null) oleDbReader.Close();
                if(oleDbConn != null) oleDbConn.Close();
                oleDbCmd = null;
            }
            return blnReturn;
        }

        /// <summary>
        /// Linear search in list order that returns the first entry with the given webId, or null
        /// if none matches. The cast expects the list built by readForWebabgleich.
        /// </summary>
        public DatArtikelForWebabgleich getAbgleichObjektForWebId(int webId)
        {
            DatArtikelForWebabgleich objAbgleich = null;
            bool blnGefunden = false;
            int i = 0;
            for(i=0;i<artikelListe.Count; i++)
            {
                objAbgleich = (DatArtikelForWebabgleich) artikelListe[i];
                if(objAbgleich.webId == webId)
                {
                    blnGefunden = true;
                    break;
                }
            }
            if(blnGefunden)
                return objAbgleich;
            else
                return null;
        }
    }
}
