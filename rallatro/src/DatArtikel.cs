/*
 * Represents one article row of the artikel table, together with its picture and history lists,
 * and moves it between the local OleDb database, the web service's artikel object and an in-memory
 * filter check. readById loads the row for the id set beforehand and then loads both child lists
 * over the same connection. write turns the base class's new, modify and deleted flags into one
 * INSERT, UPDATE or DELETE, and saves the child lists in the same transaction. fillToWebArtikel
 * and fillFromWebArtikel carry prices as German-formatted text in both directions, and isKriterium
 * tests the article against a DatArtikelVorgaben filter. Database errors are not thrown; they are
 * recorded through setUserError and addInternErrorText, and the method returns false.
 */
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Windows.Forms;

namespace RallaTro
{
    /// <summary>
    /// The public fields map onto the columns of the artikel table. readById reads them by column
    /// position 0 to 29, in the same order as the fields are declared here, so the table's column
    /// order must stay as it is.
    /// </summary>
    public class DatArtikel : DatBasisClass
    {
        public int id;
        /// <summary>
        /// Id of the article on the web side; isWebIdExist searches the table by this value.
        /// </summary>
        public int webId;
        public int kategorieId;
        /// <summary>
        /// Stock number; isLagernummerExist checks whether another row already uses it.
        /// </summary>
        public string lagerNr = "";
        public string bezeichnung = "";
        /// <summary>
        /// Prices are decimals here but travel to and from the web as text with two decimals and a
        /// comma, for example 12.5 as "12,50".
        /// </summary>
        public decimal preis = new decimal(0.00);
        public int mwst;
        public decimal versandKosten = new decimal(0.00);
        public int bestandMenge;
        /// <summary>
        /// Status code 0 to 5, turned into a label by getArtikelStatusText and filtered in
        /// isKriterium; any other value is shown as "???".
        /// </summary>
        public int status;
        public string beschreibung = "";
        public string zustand = "";
        public string schlagworte = "";
        public string versandZusatz = "";
        public string zahlungZusatz = "";
        /// <summary>
        /// Stored locally as a boolean, but sent to and read from the web as the integers 1 and 0.
        /// </summary>
        public bool adminTop;
        public bool userTop;
        public string userFeld1Name = "";
        public string userFeld1Inhalt = "";
        public string userFeld2Name = "";
        public string userFeld2Inhalt = "";
        public string userFeld3Name = "";
        public string userFeld3Inhalt = "";
        public string gekauftBei = "";
        public decimal gekauftPreis = new decimal(0.00);
        public string inKommission = "";
        /// <summary>
        /// Stamp taken from the web in fillFromWebArtikel or read from column 26; isWebIdExist
        /// loads it without loading the rest of the row.
        /// </summary>
        public string webStamp = "";
        /// <summary>
        /// Pending web sync markers, stored in columns 27 to 29; write saves them as they are.
        /// </summary>
        public bool mustWebChange;
        public bool mustWebDelete;
        public bool mustWebAdd;
        /// <summary>
        /// Child lists loaded after the row in readById and saved inside the transaction of write,
        /// both keyed by id.
        /// </summary>
        public DatArtikelBildListe bildListe;
        public DatArtikelHistorieListe historieListe;

        /// <summary>
        /// Sets every field back to its empty value and creates both child lists empty, with the
        /// same Konfig object.
        /// </summary>
        public DatArtikel(Konfig konfigObjekt)
            : base(konfigObjekt)
        {
            id = 0;
            webId = 0;
            kategorieId = 0;
            lagerNr = "";
            bezeichnung = "";
            preis = new decimal(0.00);
            mwst = 0;
            versandKosten = new decimal(0.00);
            bestandMenge = 0;
            status = 0;
            beschreibung = "";
            zustand = "";
            schlagworte = "";
            versandZusatz = "";
            zahlungZusatz = "";
            adminTop = false;
            userTop = false;
            userFeld1Name = "";
            userFeld1Inhalt = "";
            userFeld2Name = "";
            userFeld2Inhalt = "";
            userFeld3Name = "";
            userFeld3Inhalt = "";
            gekauftBei = "";
            gekauftPreis = new decimal(0.00);
            inKommission = "";
            webStamp = "";
            mustWebChange = false;
            mustWebDelete = false;
            mustWebAdd = false;
            bildListe = new DatArtikelBildListe(konfigObjekt);
            historieListe = new DatArtikelHistorieListe(konfigObjekt);
        }

        /// <summary>
        /// Copies the descriptive and purchase data for a duplicated article. It leaves id, webId,
        /// lagerNr, bestandMenge, status, webStamp, the three mustWeb flags and both child lists
        /// untouched. The copy therefore keeps its own identity, stock number, stock and
        /// publication state, and does not take over the source's pictures or history.
        /// </summary>
        public void copyFromForDuplikat(DatArtikel artikel)
        {
            kategorieId = artikel.kategorieId;
            bezeichnung = artikel.bezeichnung;
            preis = artikel.preis;
            mwst = artikel.mwst;
            versandKosten = artikel.versandKosten;
            beschreibung = artikel.beschreibung;
            zustand = artikel.zustand;
            schlagworte = artikel.schlagworte;
            versandZusatz = artikel.versandZusatz;
            zahlungZusatz = artikel.zahlungZusatz;
            adminTop = artikel.adminTop;
            userTop = artikel.userTop;
            userFeld1Name = artikel.userFeld1Name;
            userFeld1Inhalt = artikel.userFeld1Inhalt;
            userFeld2Name = artikel.userFeld2Name;
            userFeld2Inhalt = artikel.userFeld2Inhalt;
            userFeld3Name = artikel.userFeld3Name;
            userFeld3Inhalt = artikel.userFeld3Inhalt;
            gekauftBei = artikel.gekauftBei;
            gekauftPreis = artikel.gekauftPreis;
            inKommission = artikel.inKommission;
        }

        /// <summary>
        /// Fills the caller's web service object for an upload. Every single quote in a text field
        /// is doubled, for example O'Neil becomes O''Neil, and booleans become 1 or 0. The picture
        /// list is sorted before its order string is built, so webBilder follows the sorted order.
        /// </summary>
        public void fillToWebArtikel(ref webservices.artikel webArtikel)
        {
            webArtikel.adminTop = Convert.ToInt32(adminTop);
            webArtikel.beschreibung = beschreibung.Replace("'", "''");
            webArtikel.bestandMenge = bestandMenge;
            webArtikel.bezeichnung = bezeichnung.Replace("'", "''");
            webArtikel.kategorieId = kategorieId;
            webArtikel.lagerNr = lagerNr.Replace("'", "''");
            webArtikel.mwst = mwst;
            // Preise deutsch, wie fillFromWebArtikel sie liest
            webArtikel.preis = String.Format(new CultureInfo("de-DE"), "{0:F2}", preis);
            webArtikel.schlagworte = schlagworte.Replace("'", "''");
            webArtikel.status = status;
            webArtikel.userFeld1Inhalt = userFeld1Inhalt.Replace("'", "''");
            webArtikel.userFeld1Name = userFeld1Name.Replace("'", "''");
            webArtikel.userFeld2Inhalt = userFeld2Inhalt.Replace("'", "''");
            webArtikel.userFeld2Name = userFeld2Name.Replace("'", "''");
            webArtikel.userFeld3Inhalt = userFeld3Inhalt.Replace("'", "''");
            webArtikel.userFeld3Name = userFeld3Name.Replace("'", "''");
            webArtikel.userTop = Convert.ToInt32(userTop);
            // Same format as preis: F2 writes two decimals with a comma and no thousands
            // separator, so 4.9 becomes "4,90" and 1234.5 becomes "1234,50".
            webArtikel.versandKosten = String.Format(new CultureInfo("de-DE"), "{0:F2}", versandKosten);
            webArtikel.versandZusatz = versandZusatz.Replace("'", "''");
            webArtikel.zahlungZusatz = zahlungZusatz.Replace("'", "''");
            webArtikel.zustand = zustand.Replace("'", "''");
                
            bildListe.sortBilder();
            webArtikel.webBilder = bildListe.buildBildReihenfolgeString();
        }

        /// <summary>
        /// Takes over article data received from the web. Prices are parsed with the de-DE number
        /// format, which also accepts a dot as thousands separator, so "1.234,50" yields 1234.5. A
        /// price that does not parse, or a null price, throws out of this method because there is
        /// no catch here. id, webId, the purchase fields, inKommission, the mustWeb flags and the
        /// child lists keep their values, and text fields are taken exactly as received.
        /// </summary>
        public void fillFromWebArtikel(webservices.artikel webArtikel)
        {
            NumberFormatInfo numberFormat = null; 
            CultureInfo cuInfo = null;

            cuInfo = new CultureInfo("de-DE");
            numberFormat = cuInfo.NumberFormat;

            // Any nonzero integer becomes true; zero becomes false.
            adminTop = Convert.ToBoolean(webArtikel.adminTop);
            beschreibung = webArtikel.beschreibung;
            bestandMenge = webArtikel.bestandMenge;
            bezeichnung = webArtikel.bezeichnung;
            kategorieId = webArtikel.kategorieId;
            lagerNr = webArtikel.lagerNr;
            mwst = webArtikel.mwst;
            preis = decimal.Parse(webArtikel.preis, numberFormat);
            schlagworte = webArtikel.schlagworte;
            status = webArtikel.status;
            userFeld1Inhalt = webArtikel.userFeld1Inhalt;
            userFeld1Name = webArtikel.userFeld1Name;
            userFeld2Inhalt = webArtikel.userFeld2Inhalt;
            userFeld2Name = webArtikel.userFeld2Name;
            userFeld3Inhalt = webArtikel.userFeld3Inhalt;
            userFeld3Name = webArtikel.userFeld3Name;
            userTop = Convert.ToBoolean(webArtikel.userTop);
            versandKosten = decimal.Parse(webArtikel.versandKosten, numberFormat);
            versandZusatz = webArtikel.versandZusatz;
            zahlungZusatz = webArtikel.zahlungZusatz;
            zustand = webArtikel.zustand;
            webStamp = webArtikel.webStamp;  
        }

        /// <summary>
        /// Maps the status code to the German label shown to the user: 0 not published, 1
        /// published, 2 reserved, 3 sold, 4 blocked, 5 deactivated. Every other value gives "???".
        /// </summary>
        public string getArtikelStatusText()
        {
            string retVal = "";

            switch (status)
            {
                case 0:
                    retVal = "n. veröffentlicht";
                    break;

                case 1:
                    retVal = "veröffentlicht";
                    break;

                case 2:
                    retVal = "reserviert";
                    break;

                case 3:
                    retVal = "verkauft";
                    break;

                case 4:
                    retVal = "gesperrt";
                    break;

                case 5:
                    retVal = "deaktiviert";
                    break;

                default:
                    retVal = "???";
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Reports whether lagerNr is already used by a different article. It reads the first row
        /// with that stock number and returns true only when that row's id in column 0 differs from
        /// artikelNr. Passing the article's own id lets it keep its number: with "A7" stored on row
        /// 12, artikelNr 12 gives false and artikelNr 0 gives true. Only the first matching row is
        /// checked. No match, or a database error, returns false, and the error is recorded, not
        /// thrown.
        /// </summary>
        public bool isLagernummerExist(string lagerNr, int artikelNr)
        {
            bool retVal = false;
            string sqlString = "";

            reset();

            try
            {
                oleDbConn = new System.Data.OleDb.OleDbConnection(konfigObj.dbConnectString);

                sqlString = "SELECT * FROM artikel WHERE lagerNr=?";

                oleDbConn.Open();

                oleDbCmd = new System.Data.OleDb.OleDbCommand(sqlString, oleDbConn);
                // OleDb binds ? markers by position, so the parameter name is only a label; a null
                // argument is searched as an empty string.
                oleDbCmd.Parameters.AddWithValue("@lagerNr", lagerNr ?? "");
                oleDbReader = oleDbCmd.ExecuteReader();

                if (oleDbReader.Read())
                {
                    if (artikelNr != oleDbReader.GetInt32(0))
                    {
                        retVal = true;
                    }
                }

            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Prüfen der Lagernummer");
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

            return retVal;
        }

        /// <summary>
        /// Looks up a row by web id. When one exists, its id and webStamp are loaded into this
        /// object and all other fields are left untouched. The method returns false both when no
        /// row exists and when the query fails; only a failure records an error. If several rows
        /// share the web id, the first row read wins.
        /// </summary>
        public bool isWebIdExist(int webId)
        {
            bool retVal = false;
            string sqlString = "";

            reset();

            try
            {
                oleDbConn = new System.Data.OleDb.OleDbConnection(konfigObj.dbConnectString);

                sqlString = "SELECT * FROM artikel WHERE webId=" + webId.ToString();

                oleDbConn.Open();

                oleDbCmd = new System.Data.OleDb.OleDbCommand(sqlString, oleDbConn);
                oleDbReader = oleDbCmd.ExecuteReader();

                if (oleDbReader.Read())
                {
                    this.id = oleDbReader.GetInt32(0);
                    // Column 26 holds webStamp; a NULL stamp leaves the previous value in the
                    // field.
                    if (!oleDbReader.IsDBNull(26))
                    {
                        webStamp = oleDbReader.GetString(26);
                    }
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Prüfen der Artikelwebid");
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

            return retVal;
        }

        /// <summary>
        /// Loads the row whose id is already set in this object, then the picture and history lists
        /// on the same open connection. Text columns are null-checked, and a NULL text column keeps
        /// whatever the field held before. A NULL in any other column makes its Get call throw,
        /// which ends in the catch with false. Returns true only if the row was found and both
        /// child lists loaded; a missing row records "nicht gefunden" and returns false.
        /// </summary>
        public bool readById()
        {
            bool retVal = false;
            string sqlString = "";
            
            reset();

            try
            {
                oleDbConn = new System.Data.OleDb.OleDbConnection(konfigObj.dbConnectString);

                sqlString = "SELECT * FROM artikel WHERE id=" + id.ToString();

                oleDbConn.Open();

                oleDbCmd = new System.Data.OleDb.OleDbCommand(sqlString, oleDbConn);
                oleDbReader = oleDbCmd.ExecuteReader();

                if (oleDbReader.Read())
                {
                    this.id = oleDbReader.GetInt32(0);
                    this.webId = oleDbReader.GetInt32(1);
                    this.kategorieId = oleDbReader.GetInt32(2);

                    if (!oleDbReader.IsDBNull(3)) this.lagerNr = oleDbReader.GetString(3);
                    if (!oleDbReader.IsDBNull(4)) this.bezeichnung = oleDbReader.GetString(4);

                    this.preis = oleDbReader.GetDecimal(5);
                    this.mwst = oleDbReader.GetInt32(6);
                    this.versandKosten = oleDbReader.GetDecimal(7);
                    this.bestandMenge = oleDbReader.GetInt32(8);
                    this.status = oleDbReader.GetInt32(9);

                    if (!oleDbReader.IsDBNull(10)) this.beschreibung = oleDbReader.GetString(10);
                    if (!oleDbReader.IsDBNull(11)) this.zustand = oleDbReader.GetString(11);
                    if (!oleDbReader.IsDBNull(12)) this.schlagworte = oleDbReader.GetString(12);
                    if (!oleDbReader.IsDBNull(13)) this.versandZusatz = oleDbReader.GetString(13);
                    if (!oleDbReader.IsDBNull(14)) this.zahlungZusatz = oleDbReader.GetString(14);

                    this.adminTop = oleDbReader.GetBoolean(15);
                    this.userTop = oleDbReader.GetBoolean(16);

                    if (!oleDbReader.IsDBNull(17)) this.userFeld1Name = oleDbReader.GetString(17);
                    if (!oleDbReader.IsDBNull(18)) this.userFeld1Inhalt = oleDbReader.GetString(18);
                    if (!oleDbReader.IsDBNull(19)) this.userFeld2Name = oleDbReader.GetString(19);
                    if (!oleDbReader.IsDBNull(20)) this.userFeld2Inhalt = oleDbReader.GetString(20);
                    if (!oleDbReader.IsDBNull(21)) this.userFeld3Name = oleDbReader.GetString(21);
                    if (!oleDbReader.IsDBNull(22)) this.userFeld3Inhalt = oleDbReader.GetString(22);
                    if (!oleDbReader.IsDBNull(23)) this.gekauftBei = oleDbReader.GetString(23);

                    this.gekauftPreis = oleDbReader.GetDecimal(24);

                    if (!oleDbReader.IsDBNull(25)) this.inKommission = oleDbReader.GetString(25);
                    if (!oleDbReader.IsDBNull(26)) this.webStamp = oleDbReader.GetString(26);

                    this.mustWebChange = oleDbReader.GetBoolean(27);
                    this.mustWebDelete = oleDbReader.GetBoolean(28);
                    this.mustWebAdd = oleDbReader.GetBoolean(29);

                    // The reader is closed here, so no reader of this query is still open on
                    // oleDbConn when the child lists query it; the Close in finally then runs on a
                    // reader that is already closed.
                    oleDbReader.Close();
                    
                    retVal = true;

                    // Both child lists are tried even if the first one fails; each failure adds
                    // its own texts to this object's error texts.
                    if (!bildListe.readForArtikel(id, oleDbConn))
                    {
                        retVal = false;
                        setUserError("Fehler beim Lesen des Artikels mit der id="+id.ToString());
                        addInternErrorText(bildListe.getUserErrorText());
                        addInternErrorText(bildListe.getInternErrorText());
                    }

                    if (!historieListe.readForArtikel(id, oleDbConn))
                    {
                        retVal = false;
                        setUserError("Fehler beim Lesen des Artikels mit der id=" + id.ToString());
                        addInternErrorText(historieListe.getUserErrorText());
                        addInternErrorText(historieListe.getInternErrorText());
                    }
                }
                else
                {
                    setUserError("Artikel mit der id=" + id.ToString() + " nicht gefunden");
                }

            }
            catch (Exception ex)
            {
                setUserError("Fehler beim Lesen des Artikels mit der id=" + id.ToString());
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

            return retVal;
        }

        /// <summary>
        /// Saves the article according to the base class flags. New and not deleted gives an
        /// INSERT, modified and not deleted gives an UPDATE by id, and deleted in any other
        /// combination gives a DELETE by id. With no flag set, no row statement runs, but the
        /// picture and history lists are still written. The row statement and both child lists
        /// share one transaction, which is committed only when all of them succeed and is rolled
        /// back otherwise. Returns true only on commit.
        /// </summary>
        public bool write()
        {
            bool retVal = false;
            string sqlString = "";

            reset();

            if (getIsNew() && !getIsDeleted())
            {
                sqlString = "INSERT INTO artikel (webId,kategorieId,lagerNr,bezeichnung,preis,mwst,versandKosten,bestandMenge,status,beschreibung,zustand,";
                sqlString += "schlagworte,versandZusatz,zahlungZusatz,adminTop,userTop,userFeld1Name,userFeld1Inhalt,userFeld2Name,userFeld2Inhalt,userFeld3Name,";
                sqlString += "userFeld3Inhalt,gekauftBei,gekauftPreis,inKommission,webStamp,mustWebChange,mustWebDelete,mustWebAdd) VALUES (";

                sqlString += webId.ToString() + ",";
                sqlString += kategorieId.ToString() + ",";
                // Text values are built into the SQL as literals with each single quote doubled,
                // so a bezeichnung of Tom's is written as 'Tom''s'.
                sqlString += "'" + lagerNr.Replace("'", "''") + "',";
                sqlString += "'" + bezeichnung.Replace("'", "''") + "',";
                // Decimals are written in quotes with decimal.ToString, so their text follows the
                // current culture.
                sqlString += "'" + preis.ToString() + "',";
                sqlString += mwst.ToString() + ",";
                sqlString += "'" + versandKosten.ToString() + "',";
                sqlString += bestandMenge.ToString() + ",";
                sqlString += status.ToString() + ",";
                sqlString += "'" + beschreibung.Replace("'", "''") + "',";
                sqlString += "'" + zustand.Replace("'", "''") + "',";
                sqlString += "'" + schlagworte.Replace("'", "''") + "',";
                sqlString += "'" + versandZusatz.Replace("'", "''") + "',";
                sqlString += "'" + zahlungZusatz.Replace("'", "''") + "',";
                // bool.ToString writes True or False, without quotes, as the value of the boolean
                // column.
                sqlString += adminTop.ToString() + ",";
                sqlString += userTop.ToString() + ",";
                sqlString += "'" + userFeld1Name.Replace("'", "''") + "',";
                sqlString += "'" + userFeld1Inhalt.Replace("'", "''") + "',";
                sqlString += "'" + userFeld2Name.Replace("'", "''") + "',";
                sqlString += "'" + userFeld2Inhalt.Replace("'", "''") + "',";
                sqlString += "'" + userFeld3Name.Replace("'", "''") + "',";
                sqlString += "'" + userFeld3Inhalt.Replace("'", "''") + "',";
                sqlString += "'" + gekauftBei.Replace("'", "''") + "',";
                sqlString += "'" + gekauftPreis.ToString() + "',";
                sqlString += "'" + inKommission.Replace("'", "''") + "',";
                // A null webStamp is written as an empty string.
                sqlString += "'" + (webStamp ?? "").Replace("'", "''") + "',";
                sqlString += mustWebChange.ToString() + ",";
                sqlString += mustWebDelete.ToString() + ",";
                sqlString += mustWebAdd.ToString() + ")"; 
            }
            else if (getIsModify() && !getIsDeleted())
            {
                sqlString = "UPDATE artikel SET ";
                sqlString += "webId=" + webId.ToString() + ",";
                sqlString += "kategorieId=" + kategorieId.ToString() + ",";
                sqlString += "lagerNr='" + lagerNr.Replace("'", "''") + "',";
                sqlString += "bezeichnung='" + bezeichnung.Replace("'", "''") + "',";
                sqlString += "preis='" + preis.ToString() + "',";
                sqlString += "mwst=" + mwst.ToString() + ",";
                sqlString += "versandKosten='" + versandKosten.ToString() + "',";
                sqlString += "bestandMenge=" + bestandMenge.ToString() + ",";
                sqlString += "status=" + status.ToString() + ",";
                sqlString += "beschreibung='" + beschreibung.Replace("'", "''") + "',";
                sqlString += "zustand='" + zustand.Replace("'", "''") + "',";
                sqlString += "schlagworte='" + schlagworte.Replace("'", "''") + "',";
                sqlString += "versandZusatz='" + versandZusatz.Replace("'", "''") + "',";
                sqlString += "zahlungZusatz='" + zahlungZusatz.Replace("'", "''") + "',";
                sqlString += "adminTop=" + adminTop.ToString() + ",";
                sqlString += "userTop=" + userTop.ToString() + ",";
                sqlString += "userFeld1Name='" + userFeld1Name.Replace("'", "''") + "',";
                sqlString += "userFeld1Inhalt='" + userFeld1Inhalt.Replace("'", "''") + "',";
                sqlString += "userFeld2Name='" + userFeld2Name.Replace("'", "''") + "',";
                sqlString += "userFeld2Inhalt='" + userFeld2Inhalt.Replace("'", "''") + "',";
                sqlString += "userFeld3Name='" + userFeld3Name.Replace("'", "''") + "',";
                sqlString += "userFeld3Inhalt='" + userFeld3Inhalt.Replace("'", "''") + "',";
                sqlString += "gekauftBei='" + gekauftBei.Replace("'", "''") + "',";
                sqlString += "gekauftPreis='" + gekauftPreis.ToString() + "',";
                sqlString += "inKommission='" + inKommission.Replace("'", "''") + "',";
                sqlString += "webStamp='" + (webStamp ?? "").Replace("'", "''") + "',";
                sqlString += "mustWebChange=" + mustWebChange.ToString() + ",";
                sqlString += "mustWebDelete=" + mustWebDelete.ToString() + ",";
                sqlString += "mustWebAdd=" + mustWebAdd.ToString();
                // The WHERE clause matches on id alone.
                sqlString += " WHERE id=" + id.ToString();
            }
            else if (getIsDeleted())
            {
                // Also reached for an object flagged both new and deleted, using whatever id it
                // holds.
                sqlString = "DELETE FROM artikel WHERE id=" + id.ToString();
            }

            try
            {
                oleDbConn = new OleDbConnection(konfigObj.dbConnectString);
                oleDbConn.Open();

                // The transaction is opened even when there is no row statement, because the child
                // lists are always written inside it.
                oleDbTrans = oleDbConn.BeginTransaction();

                if (sqlString.Length > 0)
                {
                    oleDbCmd = new OleDbCommand(sqlString, oleDbConn);
                    oleDbCmd.Transaction = oleDbTrans;
                    oleDbCmd.ExecuteNonQuery();

                    // For an insert, @@Identity on the same connection and transaction returns the
                    // key just generated. It is stored in id before the child lists are written,
                    // so pictures and history are saved under the new article's id.
                    if (getIsNew() && !getIsDeleted())
                    {
                        oleDbCmd = null;
                        sqlString = "SELECT @@Identity";
                        oleDbCmd = new OleDbCommand(sqlString, oleDbConn);
                        oleDbCmd.Transaction = oleDbTrans;
                        this.id = Convert.ToInt32(oleDbCmd.ExecuteScalar());
                    }

                    // Only a plain delete, with neither new nor modify set, marks the history list
                    // and all its entries for deletion before the history list is written below.
                    if (getIsDeleted() && !getIsNew() && !getIsModify())
                    {
                        historieListe.setDeleted(true);
                        historieListe.setDeleteFlagsForAll();
                    }

                    // The flags are cleared once the row statement has run, so a repeated call
                    // does not send the same statement again unless new flags are set.
                    this.setModify(false);
                    this.setNew(false);
                    this.setDeleted(false);
                }

                retVal = true;
                // Either child list failing sets retVal to false, which rolls back everything,
                // including the row statement.
                if (!bildListe.writeForArtikel(id, oleDbConn, oleDbTrans))
                {
                    retVal = false;
                    setUserError("Fehler beim Speichern des Artikels mit der id="+id.ToString());
                    addInternErrorText(bildListe.getUserErrorText());
                    addInternErrorText(bildListe.getInternErrorText());
                }
                
                if (!historieListe.writeForArtikel(id, oleDbConn, oleDbTrans))
                {
                    retVal = false;
                    setUserError("Fehler beim Speichern des Artikels mit der id=" + id.ToString());
                    addInternErrorText(historieListe.getUserErrorText());
                    addInternErrorText(historieListe.getInternErrorText());
                }
                
                if (retVal)
                {
                    oleDbTrans.Commit();
                }
                else
                {
                    oleDbTrans.Rollback();
                }
            }
            catch (Exception ex)
            {
                // The null check covers exceptions raised before BeginTransaction has assigned a
                // transaction.
                if (oleDbTrans != null)
                {
                    oleDbTrans.Rollback();
                }
                if (getIsDeleted())
                {
                    setUserError("Fehler beim Löschen des Artikels mit der id=" + id.ToString());
                }
                else
                {
                    setUserError("Fehler beim Speichern eines Artikels.");
                }
                addInternErrorText(ex.Message);
            }
            finally
            {
                if (oleDbConn != null)
                {
                    oleDbConn.Close();
                }
                oleDbCmd = null;
                oleDbTrans = null;
            }

            return retVal;
        }

        /// <summary>
        /// Decides whether the article passes the filter; the first failing test returns false. Its
        /// category must be in the selection and its status must be enabled. If the commission
        /// filter is on, inKommission must not be empty. The price must lie within the optional
        /// bounds, and any search text must occur in at least one of the thirteen text fields
        /// listed below.
        /// </summary>
        public Boolean isKriterium(DatArtikelVorgaben vorgaben)
        {
            Boolean retVal = true;

            if (!vorgaben.isKategorieIdInAuswahlListe(kategorieId))
            {
                return false;
            }

            // Status 4 and unknown codes have no case, so articles with them are never excluded at
            // this step.
            switch (status)
            {
                case 0: // nicht veröffentlicht
                    if (!vorgaben.statusNichtVeroeffentlicht)
                    {
                        return false;
                    }
                    break;

                case 1: // veröffentlicht
                    if (!vorgaben.statusVeroeffentlicht)
                    {
                        return false;
                    }
                    break;

                case 3: // verkauft
                    if (!vorgaben.statusVerkauft)
                    {
                        return false;
                    }
                    break;

                case 2: // vorgemerkt
                    if (!vorgaben.statusVorgemerkt)
                    {
                        return false;
                    }
                    break;

                case 5: // deaktiviert
                    if (!vorgaben.statusDeaktiviert)
                    {
                        return false;
                    }
                    break;
            }

            // Kommission muss gefüllt sein
            if (vorgaben.statusKommission && inKommission.Length == 0)
            {
                return false;
            }

            // Preisvon:
            if (vorgaben.preisVon.Length > 0)
            {
                try
                {
                    // The bound is parsed with Convert.ToDecimal in the current culture and is
                    // inclusive: preisVon "10" keeps a price of exactly 10 and drops 9.99. A bound
                    // that does not parse is ignored through the empty catch and excludes nothing.
                    if (this.preis < Convert.ToDecimal(vorgaben.preisVon))
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    // nichts
                }
            }

            // Preisbis:
            if (vorgaben.preisBis.Length > 0)
            {
                try
                {
                    // Also inclusive: preisBis "50" keeps 50 and drops 50.01.
                    if (this.preis > Convert.ToDecimal(vorgaben.preisBis))
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    // nichts
                }
            }


            // Enthaltener Text
            if (vorgaben.enthaltenerText.Length > 0)
            {
                Boolean gefunden = false;

                // IndexOf with a string argument compares culture-sensitively and
                // case-sensitively, so "Lampe" does not match "lampe".
                if (lagerNr.IndexOf(vorgaben.enthaltenerText)>=0) gefunden = true;
                if (bezeichnung.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (beschreibung.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (zustand.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (schlagworte.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (userFeld1Name.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (userFeld2Name.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (userFeld3Name.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (userFeld1Inhalt.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (userFeld2Inhalt.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (userFeld3Inhalt.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (gekauftBei.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;
                if (inKommission.IndexOf(vorgaben.enthaltenerText) >= 0) gefunden = true;

                if (!gefunden)
                {
                    return false;
                }
            }

            return retVal;
        }

    }
}
