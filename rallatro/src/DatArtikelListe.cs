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
                sql = "SELECT COUNT(*) FROM artikel WHERE mustWebDelete=false";
                oleDbConn.Open();
                oleDbCmd = new OleDbCommand(sql, oleDbConn);
                intReturn = System.Convert.ToInt32(oleDbCmd.ExecuteScalar());        
            }
            catch(Exception e)
            {
                setUserError("Fehler beim Ermitteln der Artikelanzahl.");
                addInternErrorText(e.Message);
            }
            finally
            {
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
                this.artikelListe.Clear();

                // Verbindung zur Datenbank öffnen
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                sql = "SELECT * FROM artikel ORDER BY id";
                oleDbConn.Open();
                oleDbCmd = new OleDbCommand(sql, oleDbConn);
                oleDbRbReader = oleDbCmd.ExecuteReader();

                while(oleDbRbReader.Read())
                {            
                    objArtikel = new DatArtikel(this.konfigObj);
                    objArtikel.id = oleDbRbReader.GetInt32(0);
                    // webId ist NOT NULL
                    objArtikel.webId = oleDbRbReader.GetInt32(1);
                    // kategorieId ist NOT NULL
                    objArtikel.kategorieId = oleDbRbReader.GetInt32(2);
                    // auch lagerNr NOT NULL
                    if(!oleDbRbReader.IsDBNull(3)) objArtikel.lagerNr = oleDbRbReader.GetString(3);
                    if(!oleDbRbReader.IsDBNull(4)) objArtikel.bezeichnung = oleDbRbReader.GetString(4);
                    // preis NOT NULL
                    objArtikel.preis = oleDbRbReader.GetDecimal(5);           
                    objArtikel.bestandMenge = oleDbRbReader.GetInt32(8);
                    objArtikel.status = oleDbRbReader.GetInt32(9);
                    if(!oleDbRbReader.IsDBNull(10)) objArtikel.beschreibung = oleDbRbReader.GetString(10);
                    if(!oleDbRbReader.IsDBNull(11)) objArtikel.zustand = oleDbRbReader.GetString(11);
                    if(!oleDbRbReader.IsDBNull(12)) objArtikel.schlagworte = oleDbRbReader.GetString(12);
                    if(!oleDbRbReader.IsDBNull(13)) objArtikel.versandZusatz = oleDbRbReader.GetString(13);;
                    if(!oleDbRbReader.IsDBNull(14)) objArtikel.zahlungZusatz = oleDbRbReader.GetString(14);
                    if(!oleDbRbReader.IsDBNull(17)) objArtikel.userFeld1Name = oleDbRbReader.GetString(17);
                    if(!oleDbRbReader.IsDBNull(18)) objArtikel.userFeld1Inhalt = oleDbRbReader.GetString(18);
                    if(!oleDbRbReader.IsDBNull(19)) objArtikel.userFeld2Name = oleDbRbReader.GetString(19);
                    if(!oleDbRbReader.IsDBNull(20)) objArtikel.userFeld2Inhalt = oleDbRbReader.GetString(20);
                    if(!oleDbRbReader.IsDBNull(21)) objArtikel.userFeld3Name = oleDbRbReader.GetString(21);
                    if(!oleDbRbReader.IsDBNull(22)) objArtikel.userFeld3Inhalt = oleDbRbReader.GetString(22);
                    if(!oleDbRbReader.IsDBNull(23)) objArtikel.gekauftBei = oleDbRbReader.GetString(23);
                    if(!oleDbRbReader.IsDBNull(25)) objArtikel.inKommission = oleDbRbReader.GetString(25);                   
                    if(!oleDbRbReader.IsDBNull(26)) objArtikel.webStamp = oleDbRbReader.GetString(26);
                    // mustWebChange ist NOT NULL
                    objArtikel.mustWebChange = oleDbRbReader.GetBoolean(27);
                    // mustWebDelete ist NOT NULL
                    objArtikel.mustWebDelete = oleDbRbReader.GetBoolean(28);
                    // mustWebAdd ist NOT NULL
                    objArtikel.mustWebAdd = oleDbRbReader.GetBoolean(29);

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
                if(oleDbRbReader != null) oleDbRbReader.Close();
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

            listView.Items.Clear();

            for(i=0; i<this.artikelListe.Count; i++)
            {
                artikel = (DatArtikel)this.artikelListe[i];

                listItem = new ListViewItem();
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
                sql = "SELECT * FROM artikel ORDER BY id";
                oleDbConn.Open();
                oleDbCmd = new OleDbCommand(sql, oleDbConn);
                oleDbRbReader = oleDbCmd.ExecuteReader();

                while(oleDbRbReader.Read())
                {            
                    objAbgleich = new DatArtikelForWebabgleich(this.konfigObj);
                    objAbgleich.id = oleDbRbReader.GetInt32(0);
                    // webId ist NOT NULL
                    objAbgleich.webId = oleDbRbReader.GetInt32(1);
                  
                    if(!oleDbRbReader.IsDBNull(26)) objAbgleich.webStamp = oleDbRbReader.GetString(26);
                    // mustWebChange ist NOT NULL
                    objAbgleich.mustWebChange = oleDbRbReader.GetBoolean(27);
                    // mustWebDelete ist NOT NULL
                    objAbgleich.mustWebDelete = oleDbRbReader.GetBoolean(28);
                    // mustWebAdd ist NOT NULL
                    objAbgleich.mustWebAdd = oleDbRbReader.GetBoolean(29);
                    artikelListe.Add(objAbgleich);
                }
                oleDbRbReader.Close();
                blnReturn=true;

                // Alle Artikel sind gelesen 
                progress.Maximum=artikelListe.Count;
                progress.Value=0;

                for(i=0; i<this.artikelListe.Count; i++)
                {
                    objAbgleich = (DatArtikelForWebabgleich)artikelListe[i];
                    if(!objBilder.readAllForArtikelRecordOnlyOpenDb(objAbgleich.id, oleDbConn))
                    {
                        blnReturn = false;
                        throw new Exception(objBilder.getUserErrorText()+"\r\n" + objBilder.getInternErrorText());
                    }
                    objAbgleich.bildCount = objBilder.bildListe.Count;
                    objBilder.sortBilder();
                    objAbgleich.bildIds = objBilder.buildBildReihenfolgeString();
                    objAbgleich.bildStamps = objBilder.buildBildStampString();
                    progress.Value=i;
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
                if(oleDbRbReader != null) oleDbRbReader.Close();
                if(oleDbConn != null) oleDbConn.Close();
                oleDbCmd = null;
            }
            return blnReturn;
        }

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
