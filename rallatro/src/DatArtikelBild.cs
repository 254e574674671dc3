/*
 * Keeps one article picture's keys, web-sync flags and an in-memory Image, and moves the picture
 * between a chosen source file, memory and a cache file named from artikelId and lfdId. setBild
 * loads any file into image, and loadBild reloads the cache file. write acts only when
 * imageChanged is set: it saves, replaces or deletes the cache file according to the base class's
 * new/modify/deleted states and mustWebDelete, then clears those states. The finalizer removes
 * tmpFileName, and CompareTo orders pictures by lfdNr.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.IO;

namespace RallaTro
{
	/// <summary>
	/// Zusammenfassende Beschreibung für DatArtikelBild.
	/// </summary>
	public class DatArtikelBild: DatBasisClass, System.IComparable
	{
        public int id = 0;
        public int artikelId = 0;
        /// <summary>
        /// Second part of the cache file name; together with artikelId it decides which .jpg file
        /// is read, written or deleted.
        /// </summary>
        public int lfdId = 0; 
        /// <summary>
        /// Sort key used by CompareTo; it is not part of the file name.
        /// </summary>
        public int lfdNr = 0; 
        public string fileNameExt = "";
		public string webStamp = "";
        public bool mustWebChange = false;
        public bool mustWebDelete = false;
        public bool mustWebAdd = false;
        public Image image = null;
        /// <summary>
        /// Gate for write: while false, write returns true without touching the file or the state
        /// flags.
        /// </summary>
        public bool imageChanged = false;
        /// <summary>
        /// Source file for the modify branch of write; the finalizer deletes it when non-empty.
        /// </summary>
        public string tmpFileName = "";

		public DatArtikelBild(Konfig konfigObjekt): base(konfigObjekt)
		{
            this.id = 0;
            this.artikelId = 0;
            this.lfdId = 0;
            this.lfdNr = 0;
            this.fileNameExt = "";
			this.webStamp = "";
            this.mustWebChange = false;
            this.mustWebDelete = false;
            this.mustWebAdd = false;
            this.image = null;
            this.imageChanged = false;
            this.tmpFileName = "";
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DatArtikelBild()
        {            
            // Errors are logged rather than thrown, since an exception escaping a finalizer would
            // end the process.
            if(this.tmpFileName.Length > 0)
            {
                try
                {
                    FileInfo flInfo = new FileInfo(this.tmpFileName);
                    if(flInfo.Exists)
                        flInfo.Delete();
                }
                catch(Exception e)
                {
                    logError(e.Message);
                }
            }
        }

		/**
		 * Setze Bild als temporäres Bild und lade dies in "image"
		 * 
		 * @param string fileName
		 **/
		public bool setBild(string fileName)
		{
			bool blnReturn = false;

			// Fehlermeldungen initialisieren
			reset();
           
			try
			{
				// Bitmap.FromFile keeps its file locked until the Image is disposed, so the
				// previous image is released before it is replaced.
				if(this.image != null) this.image.Dispose();
				this.image = Bitmap.FromFile(fileName);
				blnReturn = true;
			}
			catch(Exception e)
			{
				setUserError("Fehler beim Laden des Bildes von " +fileName);
				addInternErrorText(e.Message);
			}
			return blnReturn;
		}

		/** 
		 * Baue den aktuellen Bildpfadnamen zusammen
		 **/
		public string getBildFileName()
		{
			string fileName = "";
			// Example: bildPath "bilder", artikelId 12, lfdId 3 gives "bilder\12_3.jpg". The
			// Replace turns every backslash, including any inside bildPath, into the platform
			// separator.
			fileName = this.konfigObj.bildPath + "\\" + this.artikelId.ToString() + "_" + this.lfdId.ToString() + ".jpg";
			return fileName.Replace('\\', Path.DirectorySeparatorChar);
		}

        /**
         * Bilddatei aus dem Bildcache in image laden
         * 
         **/
        public bool loadBild()
        {
            string fileName = "";
            bool blnReturn = false;

            // Fehlermeldungen initialisieren
            reset();

            try
            {
                fileName = getBildFileName();
                if(this.image != null) this.image.Dispose();
                this.image = null;
                // Forces collection and finalization so that unreferenced Image objects still
                // locking the cache file release it before it is opened again.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                this.image = Bitmap.FromFile(fileName);
                blnReturn = true;
            }
            catch(Exception e)
            {
                setUserError("Fehler beim Laden des Bildes "+fileName);
                addInternErrorText(e.Message);
            }
            return blnReturn;
        }

        /// <summary>
        /// Returns true on success or when nothing changed, and false with the error texts set if
        /// any file step throws.
        /// </summary>
        public bool write()
        {
            string fileName = "";
            bool blnReturn = false;

            // Fehlermeldungen initialisieren
            reset();

            // Nur wenn geändert auch speichern
            if(!this.imageChanged) return true;

            try
            {
                fileName = getBildFileName();
                // Branches are tested in order, so a picture that is both new and modified takes
                // this branch, and one that is new and deleted takes the delete branch. A new
                // picture is saved straight from the image already in memory.
                if(this.getIsNew() && !this.getIsDeleted() && !this.mustWebDelete)
                {
                    this.image.Save(fileName);
                    this.image.Dispose();
                    this.image = null;
            
                }
                else if(this.getIsModify() && !this.getIsDeleted() && !this.mustWebDelete)
                {
                    // Freigeben, sonst klappt -> löschen nicht
                    if(this.image != null) this.image.Dispose();
                    this.image = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    // The old cache file is removed and rebuilt from tmpFileName, so tmpFileName
                    // must name a readable image here.
                    FileInfo deleteFileInfo = new FileInfo(fileName);
                    if(deleteFileInfo.Exists)
                        deleteFileInfo.Delete();
                    this.image = Bitmap.FromFile(this.tmpFileName);
                    this.image.Save(fileName);
                    this.image.Dispose();
                    this.image = null;
                }
                else if(this.getIsDeleted() || this.mustWebDelete)
                {
                    // Freigeben, sonst klappt -> löschen nicht
                    if(this.image != null) this.image.Dispose();
                    this.image = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    // Deleting a file that is already gone is not an error; the existence check
                    // skips it.
                    FileInfo deleteFileInfo2 = new FileInfo(fileName);
                    if(deleteFileInfo2.Exists)
                        deleteFileInfo2.Delete();
                }
                // The states are cleared after any branch, and also when none of them matched.
                this.setModify(false);
                this.setNew(false);
                this.setDeleted(false);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                blnReturn = true;
            }
            catch(Exception e)
            {
                setUserError("Fehler beim Speichern des Bildes "+fileName);
                addInternErrorText(e.Message);
            }
            return blnReturn;
        }

        /// <summary>
        /// Sortieren nach lfdNr
        /// </summary>
        public int CompareTo(object obj)
        {
            // Throws if obj is not a DatArtikelBild; equal lfdNr values compare as 0.
            return lfdNr.CompareTo(((DatArtikelBild)obj).lfdNr);
        }

    }
}
