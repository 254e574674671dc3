/*
 * Compares the pictures of one article as listed on the web with the picture ids and stamps stored
 * locally, and turns each difference into a webAbgleichTodo entry appended to the caller's list.
 * bildIds and bildStamps hold the local side as comma-separated texts, where each id is paired
 * with the stamp at the same position. The web side comes in as two arrays paired the same way. A
 * local picture that is missing on the web is either deleted in the database at once or queued for
 * upload, depending on its mustWebAdd flag. Errors are recorded on this object rather than thrown.
 */
using System;
using System.Data.OleDb;

namespace RallaTro
{
    public class DatArtikelForWebabgleich : DatBasisClass
    {
        public int id;
        public int webId;
        public string webStamp = "";
        public bool mustWebChange;
        public bool mustWebDelete;
        public bool mustWebAdd;
        /// <summary>
        /// Comma-separated local picture ids and stamps at matching positions, for example "4,9,"
        /// and "a,b,". The comparison loops stop before the last element, which for such text is
        /// the empty piece after the final comma.
        /// </summary>
        public string bildIds = "";
        public string bildStamps = "";
        public int bildCount;

        public DatArtikelForWebabgleich(Konfig konfigObjekt)
            : base(konfigObjekt)
        {
            id = 0;
            webId = 0;
            webStamp = "";
            mustWebChange = false;
            mustWebDelete = false;
            mustWebAdd = false;
            bildCount = 0;
        }

        public void buildWebTodoForRelevanteBilder(string[] webBildListe, string[] webBildStamps, ref System.Collections.ArrayList todoListe,
            int webArtikelNr, System.Data.OleDb.OleDbConnection openOleDbConn)
        {
            DatArtikelBild datBild = null;
            DatArtikelBildListe datBildListe = null;
            webAbgleichTodo abgleichTodo = null;

            string[] bildIdsArr = null;
            string[] bildStampsArr = null;

            int i = 0;
            int j = 0;
            int idx = 0;
            int webBildId = 0;
            bool istVorhanden = false;

            try
            {
                bildIdsArr = bildIds.Split(',');
                bildStampsArr = bildStamps.Split(',');

                for (i = 0; i < webBildListe.Length - 1; i++)
                {
                    try
                    {
                        webBildId = Convert.ToInt32(webBildListe[i]);
                        istVorhanden = false;
                        for (j = 0; j < bildIdsArr.Length - 1; j++)
                        {
                            try
                            {
                                if (Convert.ToInt32(bildIdsArr[j]) == webBildId)
                                {
                                    idx = j;
                                    istVorhanden = true;
                                    break;
                                }
                            }
                            catch (Exception)
                            {
                                ;
                            }
                        }

                        if (!istVorhanden)
                        {
                            // Bild für diesen Artikel bisher lokal nicht vorhanden
                            // -> Todo für diesen bild Stamp    
                            abgleichTodo = new webAbgleichTodo(konfigObj);

                            abgleichTodo.artikelInternId = id;
                            abgleichTodo.artikelWebId = webArtikelNr;
                            abgleichTodo.bildId = webBildId;
                            // bildLfdNr is the picture's 1-based position in the web list.
                            abgleichTodo.bildLfdNr = i + 1;
                            abgleichTodo.abgleichArt = web_abgleich_art.web_abgleich_art_bildGet;
                            todoListe.Add(abgleichTodo);
                        }
                        else
                        {
                            if (bildStampsArr[idx] != webBildStamps[i])
                            {
                                // Bild-Stamp ist verschieden -> Bild wird neu geholt
                                abgleichTodo = new webAbgleichTodo(konfigObj);

                                abgleichTodo.artikelInternId = id;
                                abgleichTodo.artikelWebId = webArtikelNr;
                                abgleichTodo.bildId = webBildId;
                                abgleichTodo.webGewinnt = true;
                                abgleichTodo.abgleichArt = web_abgleich_art.web_abgleich_art_bildGet;
                                todoListe.Add(abgleichTodo);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        ;
                    }
                }

                // nun noch die lokalen Webids durchlaufen und ggf. die Bilder löschen
                for (i = 0; i < bildIdsArr.Length - 1; i++)
                {
                    istVorhanden = false;

                    try
                    {
                        webBildId = Convert.ToInt32(bildIdsArr[i]);
                        for (j = 0; j < webBildListe.Length - 1; j++)
                        {
                            try
                            {
                                if (Convert.ToInt32(webBildListe[j]) == webBildId)
                                {
                                    idx = j;
                                    istVorhanden = true;
                                    break;
                                }
                            }
                            catch (Exception)
                            {
                                ;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        ;
                    }

                    if (!istVorhanden)
                    {
                        // das lokale Bild besitzt keine Webid, ist vorher aus dem Web gelöscht worden
                        datBildListe = new DatArtikelBildListe(konfigObj);
                        // For each missing id, the article's pictures are read fresh from the
                        // database and the picture is looked up by that id.
                        if (datBildListe.readForArtikel(id, openOleDbConn))
                        {
                            datBild = datBildListe.getBildForId(webBildId);
                            if (datBild != null)
                            {
                                // A picture not waiting for upload but carrying a web stamp has
                                // been on the web before, so it is marked deleted locally and
                                // saved at once. One without a stamp is left alone.
                                if (!datBild.mustWebAdd)
                                {
                                    if (datBild.webStamp.Length > 0)
                                    {
                                        // das Bild einfach löschen wg. fehlender Webid
                                        datBild.webStamp = "";
                                        datBild.mustWebAdd = false;
                                        datBild.mustWebChange = false;
                                        datBild.mustWebDelete = false;
                                        datBild.setDeleted(true);
                                        datBild.imageChanged = true;

                                        if (!datBildListe.writeForArtikelEinzeln(datBild.artikelId))
                                        {
                                            throw new Exception(this.getInternErrorText());
                                        }
                                    }
                                }
                                else
                                {
                                    // ein Upload ist trotzdem noch nötig
                                    abgleichTodo = new webAbgleichTodo(konfigObj);

                                    // A picture still flagged mustWebAdd is queued for upload
                                    // instead of being deleted, with webGewinnt false so the local
                                    // side wins.
                                    abgleichTodo.artikelInternId = id;
                                    abgleichTodo.artikelWebId = webArtikelNr;
                                    abgleichTodo.bildId = webBildId;
                                    abgleichTodo.webGewinnt = false;
                                    abgleichTodo.abgleichArt = web_abgleich_art.web_abgleich_art_bildAdd;
                                    todoListe.Add(abgleichTodo);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.setUserError("Fehler beim Vergleich der Web-Bilder mit den lokalen Bildern");
                addInternErrorText(ex.Message);
            }
        }


    }
}
