/*
 * Carries out one queued synchronisation step between the local article database and the web
 * portal. Each webAbgleichTodo instance holds one step: abgleichArt picks the kind of action, and
 * the id fields name the article and image it concerns. doAbgleich reloads the local article and
 * calls the matching portal service method with the user's credentials and the partner key. On a
 * result code of 0 it clears the pending web flags, stores the returned web id or stamp, and
 * writes the article. After an article add or get, it copies the new id into the matching image
 * entries in the ListView, so those image entries must run after the article entry.
 * resizeWebImageToMaxSize scales an image to fit 640x480 for landscape or 480x640 for portrait.
 */
using RallaTro.webservices;
using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace RallaTro
{
    /// <summary>
    /// One entry in the sync list; doAbgleich reads the other entries back from ListView item Tags
    /// as webAbgleichTodo objects, so the list items carry instances of this class.
    /// </summary>
    public class webAbgleichTodo : DatBasisClass
    {
        /// <summary>
        /// Sent as the third argument of every portal service call, together with the user name and
        /// password passed to doAbgleich.
        /// </summary>
        private const string partnerKey = "YOUR_PARTNER_KEY";

        /// <summary>
        /// Selects the case run by doAbgleich; web_abgleich_art_none or any kind without a case
        /// leaves the switch untouched, so doAbgleich returns false without setting an error.
        /// </summary>
        public web_abgleich_art abgleichArt;
        /// <summary>
        /// Portal id of the article, used by the get, image and image-delete calls; article change
        /// and delete use the webId stored in the local record instead.
        /// </summary>
        public int artikelWebId;
        /// <summary>
        /// Local article id used for readById; 0 in the artikelGet case means the article does not
        /// exist locally yet and a new record is created.
        /// </summary>
        public int artikelInternId;
        /// <summary>
        /// Image id used both to find the local image through getBildForId and as the image id in
        /// the portal change and delete calls.
        /// </summary>
        public int bildId;
        public int bildLfdNr;
        /// <summary>
        /// Only read in the bildGet case: true updates the local image that has the portal's lfdId,
        /// false creates and appends a new local image.
        /// </summary>
        public bool webGewinnt;
        public string anzeigeText = "";
        /// <summary>
        /// Starts every entry as web_abgleich_art_none with zero ids and empty text; the caller
        /// sets the fields before calling doAbgleich.
        /// </summary>
        public webAbgleichTodo(Konfig konfigObjekt)
            : base(konfigObjekt)
        {
            abgleichArt = web_abgleich_art.web_abgleich_art_none;
            artikelWebId = 0;
            artikelInternId = 0;
            bildId = 0;
            bildLfdNr = 0;
            webGewinnt = false;
            anzeigeText = "";
        }

        /// <summary>
        /// Returns true only when the final write() of the local record succeeds. Portal errors and
        /// write errors are reported through setUserError and leave false. A failed read or any
        /// exception is caught at the end with a generic message plus the exception text. Every
        /// ListView item Tag must hold a webAbgleichTodo, because the add and get cases cast each
        /// one.
        /// </summary>
        public bool doAbgleich(Konfig konfigObj, ListView listView, string userName, string pwd)
        {
            dorvador dorvaDorService = null;
            artikel tmpArtikel = null;
            artikelBild tmpArtikelBild = null;
            resultAddArtikel inResultAddArtikel = null;
            resultChangeArtikel inResultChangeArtikel = null;
            resultDeleteArtikel inResultDeleteArtikel = null;
            resultGetArtikel inResultGetArtikel = null;
            resultGetArtikelBild inResultGetArtikelBild = null;
            resultDeleteArtikelBild inResultDeleteArtikelBild = null;
            resultAddArtikelBild inResultAddArtikelBild = null;
            resultChangeArtikelBild inResultChangeArtikelBild = null;
            DatArtikel tmpDatArtikel = null;
            DatArtikelBild tmpDatArtikelBild = null;
            webAbgleichTodo tmpTodo = null;
            int lauf = 0;
            bool retValue = false;

            try
            {
                // WebService initiieren
                dorvaDorService = new dorvador();
                // Replaced in every case by a fresh DatArtikel, so each step starts from a newly
                // read record and not from this first object.
                tmpDatArtikel = new DatArtikel(konfigObj);

                // Empty portal article object that fillToWebArtikel fills in the add and change
                // cases; the other cases never use it.
                tmpArtikel = new artikel();
                // **********************************
                switch (abgleichArt)
                {
                    // *******************************
                    case web_abgleich_art.web_abgleich_art_artikelLokalDelete:
                        // Drops the previous DatArtikel and runs a full collection that waits for
                        // finalizers, so the discarded object is finalized before a new one is
                        // built for this step.
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        tmpDatArtikel.id = artikelInternId;
                        // A missing or unreadable local article throws, and the catch at the end
                        // of doAbgleich turns that into the generic user error plus the read error
                        // texts.
                        if (!tmpDatArtikel.readById())
                        {
                            throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                        }
                        // Purely local deletion: the portal is never called. The web id and stamp
                        // are cleared so the record is no longer linked to a portal article.
                        tmpDatArtikel.setDeleted(true);
                        tmpDatArtikel.webId = 0;
                        tmpDatArtikel.webStamp = "";
                        // As in the artikelDelete case, the image list's write flags are set from
                        // the article before the single write() call.
                        tmpDatArtikel.bildListe.setFlagsForWrite(tmpDatArtikel);
                        if (tmpDatArtikel.write())
                        {
                            retValue = true;
                        }
                        else
                        {
                            setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                        }
                        break;

                    // *******************************
                    case web_abgleich_art.web_abgleich_art_artikelAdd:
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        tmpDatArtikel.id = artikelInternId;
                        if (!tmpDatArtikel.readById())
                        {
                            throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                        }
                        // Copies the local article data into tmpArtikel, passed by ref, which is
                        // then sent unchanged to addArtikel.
                        tmpDatArtikel.fillToWebArtikel(ref tmpArtikel);
                        // AddArtikel 
                        inResultAddArtikel = dorvaDorService.addArtikel(userName, pwd, partnerKey, tmpArtikel);
                        // A result code of 0 means success; any other code is shown to the user
                        // together with the portal's result text, and the local record is left
                        // unchanged.
                        if (inResultAddArtikel.resultCode == 0)
                        {
                            tmpDatArtikel.webId = inResultAddArtikel.webId;
                            tmpDatArtikel.webStamp = inResultAddArtikel.webStamp;
                            // A status of 0 becomes 1 once the article has been sent to the
                            // portal; any other status is kept as it is.
                            if (tmpDatArtikel.status == 0)
                            {
                                tmpDatArtikel.status = 1;
                            }
                            // All three pending web flags are cleared, so the article no longer
                            // counts as waiting for add, change or delete.
                            tmpDatArtikel.mustWebAdd = false;
                            tmpDatArtikel.mustWebChange = false;
                            tmpDatArtikel.mustWebDelete = false;
                            tmpDatArtikel.historieListe.addEintrag("Webabgleich - zum Portal übertragen");
                            tmpDatArtikel.setModify(true);
                            if (tmpDatArtikel.write())
                            {
                                retValue = true;
                                // web-Id des Artikel kann sich geändert haben und muss in evtl. todo-Einträge von Bildern mit gleicher Artikel-Id übernommen werden
                                artikelWebId = inResultAddArtikel.webId;
                                // Every bildAdd entry with the same local article id gets the new
                                // portal id, because addArtikelBild sends artikelWebId as the
                                // target article.
                                for (lauf = 0; lauf < listView.Items.Count; lauf++)
                                {
                                    // The cast fails for a Tag that is not a webAbgleichTodo, and
                                    // a null Tag fails on the next line; both cases end in the
                                    // catch.
                                    tmpTodo = (webAbgleichTodo)listView.Items[lauf].Tag;
                                    if (tmpTodo.abgleichArt == web_abgleich_art.web_abgleich_art_bildAdd && tmpTodo.artikelInternId == artikelInternId)
                                    {
                                        tmpTodo.artikelWebId = artikelWebId;
                                    }
                                }
                            }
                            else
                            {
                                setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                            }
                        }
                        else
                        {
                            setUserError("Fehler: " + inResultAddArtikel.resultCode.ToString() + " " + inResultAddArtikel.resultText);
                        }
                        break;

                    // *******************************
                    case web_abgleich_art.web_abgleich_art_artikelChange:
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        tmpDatArtikel.id = artikelInternId;
                        if (!tmpDatArtikel.readById())
                        {
                            throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                        }
                        tmpDatArtikel.fillToWebArtikel(ref tmpArtikel);
                        // Uses the web id read from the local record, not the entry's
                        // artikelWebId, and only the returned stamp is stored because the id does
                        // not change.
                        inResultChangeArtikel = dorvaDorService.changeArtikel(userName, pwd, partnerKey, tmpDatArtikel.webId, tmpArtikel);
                        if (inResultChangeArtikel.resultCode == 0)
                        {
                            tmpDatArtikel.webStamp = inResultChangeArtikel.webStamp;
                            tmpDatArtikel.mustWebAdd = false;
                            tmpDatArtikel.mustWebChange = false;
                            tmpDatArtikel.mustWebDelete = false;
                            tmpDatArtikel.historieListe.addEintrag("Webabgleich - geänderte Daten zum Portal übertragen");
                            tmpDatArtikel.setModify(true);
                            if (tmpDatArtikel.write())
                            {
                                retValue = true;
                            }
                            else
                            {
                                setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                            }
                        }
                        else
                        {
                            setUserError("Fehler: " + inResultChangeArtikel.resultCode.ToString() + " " + inResultChangeArtikel.resultText);
                        }
                        break;



                    // *******************************
                    case web_abgleich_art.web_abgleich_art_artikelDelete:
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        tmpDatArtikel.id = artikelInternId;
                        // Artikel zurück holen
                        if (!tmpDatArtikel.readById())
                        {
                            throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                        }
                        // DeleteArtikel 
                        inResultDeleteArtikel = dorvaDorService.deleteArtikel(userName, pwd, partnerKey, tmpDatArtikel.webId);
                        // The local record is only marked deleted after the portal has confirmed
                        // the delete; a nonzero code leaves it untouched.
                        if (inResultDeleteArtikel.resultCode == 0)
                        {
                            tmpDatArtikel.mustWebAdd = false;
                            tmpDatArtikel.mustWebChange = false;
                            tmpDatArtikel.mustWebDelete = false;
                            // Unlinks the record from the portal so that it no longer refers to
                            // the deleted portal article.
                            tmpDatArtikel.webId = 0;
                            tmpDatArtikel.webStamp = "";
                            tmpDatArtikel.setDeleted(true);
                            tmpDatArtikel.bildListe.setFlagsForWrite(tmpDatArtikel);
                            if (tmpDatArtikel.write())
                            {
                                retValue = true;
                            }
                            else
                            {
                                setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                            }
                        }
                        else
                        {
                            setUserError("Fehler: " + inResultDeleteArtikel.resultCode.ToString() + " " + inResultDeleteArtikel.resultText);
                        }
                        break;

                    // *******************************
                    case web_abgleich_art.web_abgleich_art_artikelGet:
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        // No id is set here because the portal data is fetched first; the local
                        // record is only read or created after a successful getArtikel.
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        // GetArtikel 
                        inResultGetArtikel = dorvaDorService.getArtikel(userName, pwd, partnerKey, artikelWebId);
                        if (inResultGetArtikel.resultCode == 0)
                        {
                            // The local id decides between insert and update: 0 marks the record
                            // as new, otherwise the existing record is read and marked as modified
                            // before the portal data overwrites it.
                            if (artikelInternId == 0)
                            {
                                // neuer Artikel
                                tmpDatArtikel.setNew(true);
                            }
                            else
                            {
                                // geänderter oder gelöschter Artikel
                                tmpDatArtikel.id = artikelInternId;
                                if (!tmpDatArtikel.readById())
                                {
                                    throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                                }
                                tmpDatArtikel.setModify(true);
                            }
                            // Runs after setNew or readById, so for an existing article the portal
                            // values replace the fields that were just read.
                            tmpDatArtikel.fillFromWebArtikel(inResultGetArtikel.artikelDaten);
                            // weitere Flags und Text
                            tmpDatArtikel.webId = artikelWebId;
                            // The portal copy has just been taken over, so nothing is left to send
                            // back and all pending web flags are cleared.
                            tmpDatArtikel.mustWebAdd = false;
                            tmpDatArtikel.mustWebChange = false;
                            tmpDatArtikel.mustWebDelete = false;
                            tmpDatArtikel.historieListe.addEintrag("Webabgleich - vom Portal übertragen");
                            if (tmpDatArtikel.write())
                            {
                                retValue = true;
                                // web-Id des Artikel kann sich geändert haben und muss in evtl. todo-Einträge von Bildern mit gleicher Artikel-Id übernommen werden
                                if (artikelInternId == 0)
                                {
                                    // The id of tmpDatArtikel after write() is taken as the new
                                    // local id and stored on this entry.
                                    artikelInternId = tmpDatArtikel.id;
                                    for (lauf = 0; lauf < listView.Items.Count; lauf++)
                                    {
                                        tmpTodo = (webAbgleichTodo)listView.Items[lauf].Tag;
                                        // bildGet entries are matched by portal article id,
                                        // because they were queued before a local id existed; each
                                        // match gets the new local id so its readById finds the
                                        // article.
                                        if (tmpTodo.abgleichArt == web_abgleich_art.web_abgleich_art_bildGet && tmpTodo.artikelWebId == artikelWebId)
                                        {
                                            tmpTodo.artikelInternId = artikelInternId;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                            }
                        }
                        else
                        {
                            setUserError("Fehler: " + inResultGetArtikel.resultCode.ToString() + " " + inResultGetArtikel.resultText);
                        }
                        break;

                    // *******************************
                    case web_abgleich_art.web_abgleich_art_bildGet:
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        tmpDatArtikel.id = artikelInternId;
                        if (!tmpDatArtikel.readById())
                        {
                            throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                        }
                        // GetArtikelBild 
                        inResultGetArtikelBild = dorvaDorService.getArtikelBild(userName, pwd, partnerKey, artikelWebId, bildId);
                        // All image handling below runs only on result code 0; otherwise only the
                        // portal error is reported.
                        if (inResultGetArtikelBild.resultCode == 0)
                        {
                            // neu oder Änderung? (web-Id gewinnt?)
                            if (webGewinnt)
                            {
                                // With webGewinnt the portal image updates the local image that
                                // has the same lfdId.
                                tmpDatArtikelBild = tmpDatArtikel.bildListe.getBildForId(inResultGetArtikelBild.bildDaten.lfdId);
                            }
                            else
                            {
                                // Without webGewinnt a new local image is built from the portal's
                                // lfdId and lfdNr and linked to this article's local id.
                                tmpDatArtikelBild = new DatArtikelBild(konfigObj);
                                tmpDatArtikelBild.lfdId = inResultGetArtikelBild.bildDaten.lfdId;
                                tmpDatArtikelBild.lfdNr = inResultGetArtikelBild.bildDaten.lfdNr;
                                tmpDatArtikelBild.artikelId = tmpDatArtikel.id;
                            }
                            // The portal's stamp is stored in both branches so the local image
                            // matches the version just fetched.
                            tmpDatArtikelBild.webStamp = inResultGetArtikelBild.bildDaten.webStamp;
                            // Bild muss in eine temporäre Datei gespeichert werden
                            if (inResultGetArtikelBild.bildDaten.bildUrl.Length == 0)
                            {
                                // Speichern und verkleinern
                                tmpDatArtikelBild.tmpFileName = Path.GetTempFileName();
                                Stream tmpfile = null;
                                // Path.GetTempFileName already creates an empty file, so
                                // OpenOrCreate opens it and the image bytes sent inline by the
                                // portal are written into it.
                                tmpfile = new FileStream(tmpDatArtikelBild.tmpFileName,System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.Write,System.IO.FileShare.Write);
                                tmpfile.Write(inResultGetArtikelBild.bildDaten.bildDaten, 0, inResultGetArtikelBild.bildDaten.bildDaten.Length);
                                tmpfile.Close();
                                tmpfile = null;
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                // The temp file becomes the local image; imageChanged is set on
                                // the next lines, so the image counts as changed whatever its
                                // size.
                                tmpDatArtikelBild.setBild(tmpDatArtikelBild.tmpFileName);
                                // Bild wurde evtl. vergrössert. Immer verkleinern.
                                tmpDatArtikelBild.imageChanged = true;
                            }
                            else
                            {
                                // A non-empty URL means the portal sent only a link; the URL is
                                // kept in fileNameExt and the file is downloaded into a new temp
                                // file.
                                tmpDatArtikelBild.fileNameExt = inResultGetArtikelBild.bildDaten.bildUrl;
                                // runterladen
                                WebClient wClient = new WebClient();
                                tmpDatArtikelBild.tmpFileName = Path.GetTempFileName();
                                wClient.DownloadFile(tmpDatArtikelBild.fileNameExt, tmpDatArtikelBild.tmpFileName);
                                wClient = null;
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                // direkt verkleinern
                                BitmapClass tmpBmp = new BitmapClass();
                                // setFromFile already scales into 800x600, and the next branch
                                // scales again. A 1600x1200 image becomes 800x600 and then
                                // 640x480. A 900x1200 image becomes 450x600, which already fits
                                // 480x640 and stays the same. A load failure is only stored in
                                // tmpBmp's own error data; getBitMap() then returns null, the
                                // Width access throws, and the outer catch reports it.
                                tmpBmp.setFromFile(tmpDatArtikelBild.tmpFileName);
                                // Hoch- oder Querformat
                                if (tmpBmp.getBitMap().Width > tmpBmp.getBitMap().Height)
                                {
                                    // Querformat
                                    tmpBmp.resize(640, 480);
                                }
                                else
                                {
                                    // Hochformat
                                    tmpBmp.resize(480, 640);
                                }
                                // File löschen
                                FileInfo tmpFile = null;
                                // The downloaded original is deleted; only the scaled copy written
                                // below is kept as the image file.
                                tmpFile = new FileInfo(tmpDatArtikelBild.tmpFileName);
                                if (tmpFile.Exists)
                                {
                                    tmpFile.Delete();
                                }
                                tmpFile = null;
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                // neues File schreiben
                                tmpDatArtikelBild.tmpFileName = Path.GetTempFileName();
                                // Saved as JPEG with quality 80 into a second temp file, which
                                // then becomes the local image through setBild.
                                tmpBmp.writeToJpegFile(tmpDatArtikelBild.tmpFileName, 80);
                                tmpDatArtikelBild.setBild(tmpDatArtikelBild.tmpFileName);
                                // Bild wurde evtl. vergrössert. Immer verkleinern.
                                tmpDatArtikelBild.imageChanged = true;
                            }

                            // An updated image is marked modified with its pending web flags
                            // cleared; a new image is marked new, appended to the article's image
                            // list and the list sorted again.
                            if (webGewinnt)
                            {
                                tmpDatArtikelBild.setModify(true);
                                tmpDatArtikelBild.mustWebAdd = false;
                                tmpDatArtikelBild.mustWebChange = false;
                                tmpDatArtikelBild.mustWebDelete = false;
                            }
                            else
                            {
                                tmpDatArtikelBild.setNew(true);
                                tmpDatArtikel.bildListe.bildListe.Add(tmpDatArtikelBild);
                                tmpDatArtikel.bildListe.sortBilder();
                            }
                            // The image is saved through the owning article's write(), not through
                            // the image object itself.
                            if (tmpDatArtikel.write())
                            {
                                retValue = true;
                            }
                            else
                            {
                                setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                            }
                            // The image list is freed after the write attempt, whether or not the
                            // write succeeded.
                            tmpDatArtikel.bildListe.free(true);
                        }
                        else
                        {
                            setUserError("Fehler: " + inResultGetArtikelBild.resultCode.ToString() + " " + inResultGetArtikelBild.resultText);
                        }
                        break;
                    // *******************************
                    case web_abgleich_art.web_abgleich_art_bildAdd:
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        tmpDatArtikel.id = artikelInternId;
                        if (!tmpDatArtikel.readById())
                        {
                            throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                        }
                        // A missing image throws a descriptive exception that the catch at the end
                        // reports as the internal error text.
                        tmpDatArtikelBild = tmpDatArtikel.bildListe.getBildForId(bildId);
                        if (tmpDatArtikelBild == null)
                        {
                            throw new Exception("Das Bild " + this.bildId.ToString() + "für Artikel " + this.artikelInternId.ToString() + " wurde nicht gefunden.");
                        }
                        tmpArtikelBild = new artikelBild();
                        tmpArtikelBild.lfdId = tmpDatArtikelBild.lfdId;
                        tmpArtikelBild.lfdNr = tmpDatArtikelBild.lfdNr;
                        tmpArtikelBild.bildUrl = tmpDatArtikelBild.fileNameExt;
                        // An empty external URL means the image is stored locally, so its file
                        // bytes are sent inline; when a URL exists only the link goes to the
                        // portal.
                        if (tmpArtikelBild.bildUrl.Length == 0)
                        {
                            Stream bildStream = null;
                            FileInfo tmpFile = null;
                            tmpFile = new FileInfo(tmpDatArtikelBild.getBildFileName());
                            // BildDaten belegen
                            tmpArtikelBild.bildDaten = new byte[tmpFile.Length];
                            // The byte array was sized from FileInfo.Length; a single Read call
                            // fills it, with the length cast to int.
                            bildStream = new FileStream(tmpDatArtikelBild.getBildFileName(), FileMode.Open, FileAccess.Read, FileShare.Read);
                            bildStream.Read(tmpArtikelBild.bildDaten, 0, (int)tmpFile.Length);
                            bildStream.Close();
                            bildStream = null;
                            // File loslassen
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }
                        // artikelWebId may have been set by an earlier artikelAdd entry for the
                        // same article, which copies the new portal id into the bildAdd entries.
                        inResultAddArtikelBild = dorvaDorService.addArtikelBild(userName, pwd, partnerKey, artikelWebId, tmpArtikelBild);
                        if (inResultAddArtikelBild.resultCode == 0)
                        {
                            tmpDatArtikelBild.webStamp = inResultAddArtikelBild.webStamp;
                            tmpDatArtikelBild.mustWebAdd = false;
                            tmpDatArtikelBild.mustWebChange = false;
                            tmpDatArtikelBild.mustWebDelete = false;
                            tmpDatArtikelBild.setModify(true);
                            // The image was changed through its setModify flag, and the owning
                            // article's write() saves that change.
                            if (tmpDatArtikel.write())
                            {
                                retValue = true;
                            }
                            else
                            {
                                setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                            }
                        }
                        else
                        {
                            setUserError("Fehler: " + inResultAddArtikelBild.resultCode.ToString() + " " + inResultAddArtikelBild.resultText);
                        }
                        break;

                    // *******************************
                    case web_abgleich_art.web_abgleich_art_bildChange:
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        tmpDatArtikel.id = artikelInternId;
                        if (!tmpDatArtikel.readById())
                        {
                            throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                        }
                        tmpDatArtikelBild = tmpDatArtikel.bildListe.getBildForId(bildId);
                        if (tmpDatArtikelBild == null)
                        {
                            throw new Exception("Das Bild " + this.bildId.ToString() + "für Artikel " + this.artikelInternId.ToString() + " wurde nicht gefunden.");
                        }
                        tmpArtikelBild = new artikelBild();
                        tmpArtikelBild.lfdId = tmpDatArtikelBild.lfdId;
                        tmpArtikelBild.lfdNr = tmpDatArtikelBild.lfdNr;
                        tmpArtikelBild.bildUrl = tmpDatArtikelBild.fileNameExt;
                        if (tmpArtikelBild.bildUrl.Length == 0)
                        {
                            Stream bildStream = null;
                            FileInfo tmpFile = null;
                            tmpFile = new FileInfo(tmpDatArtikelBild.getBildFileName());
                            // BildDaten belegen
                            tmpArtikelBild.bildDaten = new byte[tmpFile.Length];
                            bildStream = new FileStream(tmpDatArtikelBild.getBildFileName(), FileMode.Open, FileAccess.Read, FileShare.Read);
                            bildStream.Read(tmpArtikelBild.bildDaten, 0, (int)tmpFile.Length);
                            bildStream.Close();
                            bildStream = null;
                            // File loslassen
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }
                        // Same as bildAdd except that the existing portal image is named by bildId
                        // and replaced with the new data.
                        inResultChangeArtikelBild = dorvaDorService.changeArtikelBild(userName, pwd, partnerKey, artikelWebId, bildId, tmpArtikelBild);
                        if (inResultChangeArtikelBild.resultCode == 0)
                        {
                            tmpDatArtikelBild.webStamp = inResultChangeArtikelBild.webStamp;
                            tmpDatArtikelBild.mustWebAdd = false;
                            tmpDatArtikelBild.mustWebChange = false;
                            tmpDatArtikelBild.mustWebDelete = false;
                            tmpDatArtikelBild.setModify(true);
                            if (tmpDatArtikel.write())
                            {
                                retValue = true;
                            }
                            else
                            {
                                setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                            }
                        }
                        else
                        {
                            setUserError("Fehler: " + inResultChangeArtikelBild.resultCode.ToString() + " " + inResultChangeArtikelBild.resultText);
                        }
                        break;

                    // *******************************
                    case web_abgleich_art.web_abgleich_art_bildDelete:
                        tmpDatArtikel = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        tmpDatArtikel = new DatArtikel(konfigObj);
                        tmpDatArtikel.id = artikelInternId;
                        if (!tmpDatArtikel.readById())
                        {
                            throw new Exception(tmpDatArtikel.getUserErrorText() + "\r\n" + tmpDatArtikel.getInternErrorText());
                        }
                        // DeleteArtikelBild 
                        inResultDeleteArtikelBild = dorvaDorService.deleteArtikelBild(userName, pwd, partnerKey, artikelWebId, bildId);
                        // -404 means the portal no longer has the image; this is also treated as
                        // success, so the local image is still marked deleted.
                        if (inResultDeleteArtikelBild.resultCode == 0 || inResultDeleteArtikelBild.resultCode == -404)
                        {
                            // 404 not found ist auch OK
                            tmpDatArtikel.bildListe.readForArtikelForWebabgleich(artikelInternId);
                            // The image list is read again with readForArtikelForWebabgleich
                            // first. If the image is no longer there, nothing is written and
                            // doAbgleich returns false without an error.
                            tmpDatArtikelBild = tmpDatArtikel.bildListe.getBildForId(bildId);
                            if (tmpDatArtikelBild != null)
                            {
                                tmpDatArtikelBild.mustWebDelete = false;
                                tmpDatArtikelBild.mustWebChange = false;
                                tmpDatArtikelBild.mustWebAdd = false;
                                tmpDatArtikelBild.webStamp = "";
                                tmpDatArtikelBild.setDeleted(true);
                                if (tmpDatArtikel.write())
                                {
                                    retValue = true;
                                }
                                else
                                {
                                    setUserError("Fehler: " + tmpDatArtikel.getUserErrorText() + " " + tmpDatArtikel.getInternErrorText());
                                }
                                // The list is freed only when the image was found; on the other
                                // paths it stays as it was loaded.
                                tmpDatArtikel.bildListe.free(true);
                            }
                        }
                        else
                        {
                            setUserError("Fehler: " + inResultDeleteArtikelBild.resultCode.ToString() + " " + inResultDeleteArtikelBild.resultText);
                        }
                        break;
                }
            }
            catch (Exception Ex)
            {
                // Any exception from the switch, including the readById and missing-image throws
                // and file or download errors, ends up here and leaves retValue false.
                setUserError("Fehler beim Abgleich eines Artikels/ Bildes.");
                addInternErrorText(Ex.Message);
            }
            // True only when the last write() of the chosen case succeeded.
            return (retValue);
        }
        /// <summary>
        /// Scales the image down with its aspect ratio kept, to at most 640 by 480 for landscape or
        /// square images and 480 by 640 for portrait. It always returns a new Bitmap; the image
        /// passed in is neither replaced nor disposed.
        /// </summary>
        public Image resizeWebImageToMaxSize(ref Image image)
        {
            int tmpBeforeHeight = 0, tmpBeforeWidth = 0;
            decimal tmpAfterWidth = 0, tmpAfterHeight = 0;
            tmpBeforeHeight = image.Height;
            tmpBeforeWidth = image.Width;
            tmpAfterWidth = tmpBeforeWidth;
            tmpAfterHeight = tmpBeforeHeight;

            // Bilder können maximal 640x480 oder 480x640 Pixel groß sein.

            if (tmpBeforeHeight > tmpBeforeWidth)
            {
                // Hochformat
                if (tmpBeforeHeight > 640)
                {
                    // Höhe 640 Pixel maximal
                    tmpAfterHeight = 640;
                    // Portrait example: 900x1200 gives height 640 and width 900/1200*640 = 480,
                    // which passes the next check unchanged, so the result is 480x640.
                    tmpAfterWidth = (decimal)tmpBeforeWidth / (decimal)tmpBeforeHeight * tmpAfterHeight;
                }
                // Also reached when no height scaling happened, with the original width.
                if (tmpAfterWidth > 480)
                {
                    // Breite 480 Pixel maximal
                    tmpAfterWidth = 480;
                    tmpAfterHeight = (decimal)tmpBeforeHeight / (decimal)tmpBeforeWidth * tmpAfterWidth;
                }
            }
            else
            {
                // Querformat
                if (tmpBeforeWidth > 640)
                {
                    // Breite 640 Pixel maximal
                    tmpAfterWidth = 640;
                    // Landscape example: 2000x1000 gives width 640 and height 1000/2000*640 = 320,
                    // so the result is 640x320.
                    tmpAfterHeight = (decimal)tmpBeforeHeight / (decimal)tmpBeforeWidth * tmpAfterWidth;
                }
                // A square image goes through the landscape branch: 1000x1000 first becomes
                // 640x640, then this check caps the height at 480 and the width becomes 480,
                // giving 480x480.
                if (tmpAfterHeight > 480)
                {
                    // Höhe 480 Pixel maximal
                    tmpAfterHeight = 480;
                    tmpAfterWidth = (decimal)tmpBeforeWidth / (decimal)tmpBeforeHeight * tmpAfterHeight;
                }
            }

            // The int cast cuts off fractions, so 333.9 becomes 333 pixels; an image already
            // inside the limits keeps its size but is still copied into a new Bitmap.
            Size newSize = new Size((int)tmpAfterWidth, (int)tmpAfterHeight);
            Image newImage = new Bitmap(image, newSize);
            return (newImage);
        }
    }
}
