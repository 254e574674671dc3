/*
 * Serves as the central holder for the running program's shared data: the settings, the category
 * tree, the timestamps kept in status.dat, and helpers that shrink pictures to fit a box or
 * rectangle. init must run first. It checks and reads config.xml, fills in a default picture
 * folder, loads the category tree and sets isStammdatenKomplett when at least one top-level
 * category exists. reReadSysdaten reloads the tree later. A failing step copies the failing
 * object's user and internal error texts into this object's own Error and returns false, so
 * callers look in one place.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using log4net;
using System.Reflection;

namespace RallaTro
{
    public class sysMainDaten : IError, ILogging
    {
        #region Global

        // public Daten
        public Konfig konfig;
        public DatKategorieListe kategorieListe;
        /// <summary>
        /// lastChange, lastWebabgleich, lastBackup and lastBackupPath only pass between status.dat
        /// and the callers; no method in this class sets them except readStatusFromFile.
        /// </summary>
        public DateTime lastChange;
        public DateTime lastWebabgleich;
        public DateTime lastBackup;
        public string lastBackupPath = "";
        /// <summary>
        /// Set true by init and true or false by reReadSysdaten, depending on whether the category
        /// list has any top-level entry.
        /// </summary>
        public bool isStammdatenKomplett;

        // interne Daten
        private Error err = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public sysMainDaten()
        {
            this.konfig = new Konfig();
            this.isStammdatenKomplett = false;
            this.lastBackupPath = "";
            this.err = new Error();
        }

        #endregion

        /// <summary>
        /// Liest die Config-File
        /// </summary>
        /// <param name="appPath"></param>
        /// <returns></returns>
        public bool checkKonfigFile(string appPath)
        {
            bool isOK = false;

            // Unlike init, a failure here leaves its texts in konfig and does not copy them into
            // this object.
            isOK = konfig.checkConfigFile(appPath);

            return isOK;
        }

        /// <summary>
        /// Fuel die globale Instanz der Systemdaten (inkl Konfiguration und Liste der Kategorien
        /// </summary>
        /// <param name="appPath">Aktuelles Applikationsverzeichnis</param>
        /// <returns></returns>
        public bool init(string appPath)
        {
            try
            {
                // Konfigurationsdatei vorhanden oder lesbar?
                if (!konfig.checkConfigFile(appPath))
                {
                    // The texts are copied so that callers find them through this object's
                    // getters; the copy also logs them a second time under this class.
                    this.setUserError(konfig.getUserErrorText());
                    this.addInternErrorText(konfig.getInternErrorText());

                    return false;
                }
                // Each successful step is logged at debug level, so the log shows how far init got
                // before a failure.
                logDebug("Konfigurationsdatei vorhanden");

                // Konfigurationsdatei lesen
                if (!konfig.readFromConfigFile(appPath))
                {
                    this.setUserError(konfig.getUserErrorText());
                    this.addInternErrorText(konfig.getInternErrorText());

                    return false;
                }
                logDebug("Konfigurationsdatei gelesen");

                // eventueller Default fuer Pfad der Bilderablage
                if (konfig.bildPath.Length == 0)
                {
                    // No separator is added before images, so a correct folder relies on appPath
                    // ending with one, as config.xml's path does.
                    konfig.bildPath = appPath + "images";
                }

                // Liste der Kategorien fuellen
                this.kategorieListe = new DatKategorieListe(konfig);
                // false asks for the tree form, with only top-level categories in katListe and the
                // rest nested below them.
                if (!kategorieListe.readFromDb(false))
                {
                    this.setUserError(kategorieListe.getUserErrorText());
                    this.addInternErrorText(kategorieListe.getInternErrorText());

                    return false;
                }
                logDebug("Kategorien erfolgreich gelesen - Anzahl Hauptkategorien:"
                            + kategorieListe.katListe.Count.ToString());


                // Ist alles vorhanden was zum Arbeiten gebraucht wird?
                if (kategorieListe.katListe.Count > 0)
                {
                    // init only ever sets the flag to true. With no categories it stays false from
                    // the constructor, and the method still returns true.
                    this.isStammdatenKomplett = true;
                }

                return true;
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim Initialisieren des Hauptdatenobjektes.");
                this.addInternErrorText(e.Message);

                return false;
            }
        }

        /// <summary>
        /// Liest die Liste der Kategorien erneut aus der Datenbank
        /// </summary>
        /// <returns></returns>
        public bool reReadSysdaten(ListBox statusListe)
        {
            // kategorieListe exists only after init has run. Without it the call throws, the catch
            // stores the error and false is returned.
            try
            {
                // Liste loeschen
                this.kategorieListe.katListe.Clear();

                // Liste der Kategorien fuellen
                if (!kategorieListe.readFromDb(false))
                {
                    this.setUserError(kategorieListe.getUserErrorText());
                    this.addInternErrorText(kategorieListe.getInternErrorText());

                    return false;
                }
                logDebug("Kategorien erfolgreich neu gelesen - Anzahl Hauptkategorien:"
                            + kategorieListe.katListe.Count.ToString());


                // Ist alles vorhanden was zum Arbeiten gebraucht wird?
                if (kategorieListe.katListe.Count > 0)
                {
                    this.isStammdatenKomplett = true;
                }
                else
                {
                    // Unlike init, this also clears the flag, so removing every category is
                    // noticed.
                    this.isStammdatenKomplett = false;
                }

                return true;
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim erneuten Lesen der Systemdaten.");
                this.addInternErrorText(e.Message);

                return false;
            }
        }

        /// <summary>
        /// Liest die Status-Datei in interne Variable
        /// </summary>
        public void readStatusFromFile()
        {
            XmlTextReader reader = null;

            FileInfo fInfo = null;

            // The file is read from the program's start folder, not from the appPath that init
            // receives.
            string statusDatei = Application.StartupPath + "\\status.dat";

            this.reset();

            try
            {

                // wenn es keine Datei gibt, dann auch nichts tun
                fInfo = new FileInfo(statusDatei);

                // A missing file is not an error; the fields keep their values and no error text
                // is set.
                if (fInfo.Exists)
                {
                    reader = new XmlTextReader(statusDatei);
                    // With no resolver, the reader does not fetch external DTDs or entities.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name == "LastChange")
                            {
                                // ReadElementString returns the element text and moves the reader
                                // past its end tag. Convert.ToDateTime parses with the current
                                // culture, which is the culture DateTime.ToString used when
                                // writing. A bad value throws, so fields read before it keep their
                                // new values.
                                this.lastChange = Convert.ToDateTime(reader.ReadElementString());
                            }
                            if (reader.Name == "LastWebabgleich")
                            {
                                this.lastWebabgleich = Convert.ToDateTime(reader.ReadElementString());
                            }
                            if (reader.Name == "LastBackup")
                            {
                                this.lastBackup = Convert.ToDateTime(reader.ReadElementString());
                            }
                            if (reader.Name == "LastBackupPath")
                            {
                                this.lastBackupPath = reader.ReadElementString();
                            }
                        }
                    }

                    this.logInfo("Statusdatei gelesen");
                }
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim Lesen aus der Statusinformationsdatei.");
                this.addInternErrorText(e.Message);
            }
            finally
            {
                if (reader != null)
                {
                    // Closing in finally releases the file even after a parse error.
                    reader.Close();
                }
            }

        }

        /// <summary>
        /// Schreibt die Statusinformationen in die Statusdatei
        /// </summary>
        public void writeStatusToFile()
        {
            // XML-Writer
            XmlTextWriter writer = null;

            // Datei-Name
            string statusDatei = Application.StartupPath + "\\status.dat";

            this.reset();

            try
            {
                // Creating the writer replaces any existing status.dat. Fields never set are
                // written with DateTime's default value.
                writer = new XmlTextWriter(statusDatei, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;

                // Passing true adds standalone="yes" to the XML declaration.
                writer.WriteStartDocument(true);
                writer.WriteStartElement("DorvadorStatus");

                // letzte Aenderung
                writer.WriteStartElement("LastChange");
                writer.WriteString(this.lastChange.ToString());
                writer.WriteEndElement();

                // letzter Webabgleich
                writer.WriteStartElement("LastWebabgleich");
                writer.WriteString(this.lastWebabgleich.ToString());
                writer.WriteEndElement();

                // letztes Backup
                writer.WriteStartElement("LastBackup");
                writer.WriteString(this.lastBackup.ToString());
                writer.WriteEndElement();

                // Pfad als letztes Backup
                writer.WriteStartElement("LastBackupPath");
                // A path that was never set is written as an empty element.
                writer.WriteString(this.lastBackupPath);
                writer.WriteEndElement();

                // Closes DorvadorStatus. readStatusFromFile finds the four children by name.
                writer.WriteEndElement();
                writer.WriteEndDocument();

                this.logInfo("Statusdatei geschrieben");
            }
            catch (Exception e)
            {
                this.setUserError("Fehler beim Schreiben in die Statusdatei.");
                this.addInternErrorText(e.Message);
            }
            finally
            {
                if (writer != null)
                {
                    // Close flushes the writer and releases the file, including after an error
                    // part way through.
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Skaliert das Bild in die InfoBox
        /// </summary>
        /// <param name="imageBox"></param>
        public void passImageToBox(PictureBox imageBox)
        {
            int pHeight = 0, pWidth = 0;
            int bHeight = 0, bWidth = 0;
            decimal picW = 0;
            decimal picH = 0;

            // imageBox.Image must be set; a null image throws when its size is read below.
            bHeight = imageBox.Height;
            bWidth = imageBox.Width;

            pHeight = imageBox.Image.Height;
            pWidth = imageBox.Image.Width;

            // The size starts at the original. A picture that already fits keeps that size and is
            // still copied into a new Bitmap below.
            picW = pWidth;
            picH = pHeight;

            // falls das Bild zu gross ist, dann muss es skaliert werden
            if (pWidth > bWidth || pHeight > bHeight)
            {
                // ist das Bild breiter als hoch, dann wird die Breite auf die BoxBreite skaliert
                // und die Hoehe passend eingestellt. Ansonsten andersrum
                if (pWidth >= pHeight)
                {
                    // The width is fitted first, then the height if it still overflows. Example:
                    // box 200x100 and picture 400x300. picW becomes 200 and picH 300/400*200 =
                    // 150, which is above 100. So picH becomes 100 and picW 400/300*100 = 133.33.
                    picW = bWidth;
                    picH = (decimal)pHeight / (decimal)pWidth * picW;

                    // falls die Hoehe immer noch nicht passt
                    if (picH > bHeight)
                    {
                        picH = bHeight;
                        picW = (decimal)pWidth / (decimal)pHeight * picH;
                    }

                }
                else
                {
                    // A picture taller than wide is fitted by height first. Example: box 200x100
                    // and picture 300x600 give picH 100 and picW 300/600*100 = 50, which already
                    // fits.
                    picH = bHeight;
                    picW = (decimal)pWidth / (decimal)pHeight * picH;

                    // falls die Breite immer noch nicht passt
                    if (picW > bWidth)
                    {
                        picW = bWidth;
                        picH = (decimal)pHeight / (decimal)pWidth * picW;
                    }
                }
            }

            // The casts drop fractions, so 133.33 becomes 133 and the result never exceeds the
            // box.
            Size aSize = new Size((int)picW, (int)picH);

            // Aktuelles Bild skalieren
            Image akImage = new Bitmap(imageBox.Image, aSize);
            // The scaled copy replaces the box image and the old one is disposed, so callers must
            // not keep using the image they put in the box.
            Image altImage = imageBox.Image;
            imageBox.Image = akImage;
            altImage.Dispose();
        }

        /// <summary>
        /// Fits the image into a RectangleF the same way passImageToBox fits a box. The first size
        /// check uses the float width and height, while the target sizes are cut to whole numbers.
        /// The image passed in is neither changed nor disposed; a new Bitmap is returned, which the
        /// caller owns, and rect's Width and Height become the scaled size while X and Y stay.
        /// </summary>
        public Image passImageToRect(ref Image image, ref RectangleF rect) {
            int pHeight = 0, pWidth = 0;
            decimal picW = 0;
            decimal picH = 0;

            pHeight = image.Height;
            pWidth = image.Width;
            picW = pWidth;
            picH = pHeight;

            // falls das Bild zu gross ist, dann muss es skaliert werden
            if (pWidth > rect.Width || pHeight > rect.Height)
            {
                // ist das Bild breiter als hoch, dann wird die Breite auf die BoxBreite skaliert
                // und die Hoehe passend eingestellt. Ansonsten andersrum
                if (pWidth >= pHeight)
                {
                    // Example: rect 150.7x80.2 and image 300x100. picW becomes 150 and picH
                    // 100/300*150 = 50, which fits under 80, so the result is 150x50.
                    picW = (int)rect.Width;
                    picH = (decimal)pHeight / (decimal)pWidth * picW;

                    // falls die Hoehe immer noch nicht passt
                    if (picH > (int)rect.Height)
                    {
                        picH = (int)rect.Height;
                        picW = (decimal)pWidth / (decimal)pHeight * picH;
                    }

                }
                else
                {
                    picH = (int)rect.Height;
                    picW = (decimal)pWidth / (decimal)pHeight * picH;

                    // falls die Breite immer noch nicht passt
                    if (picW > (int)rect.Width)
                    {
                        picW = (int)rect.Width;
                        picH = (decimal)pHeight / (decimal)pWidth * picW;
                    }
                }
            }

            Size aSize = new Size((int)picW, (int)picH);

            // Aktuelles Bild skalieren
            Image akImage = new Bitmap(image, aSize);
            // rect gets the unrounded values, so it can carry a fraction such as 133.33 while the
            // bitmap is 133 wide.
            rect.Height = (float)picH;
            rect.Width = (float)picW;

            return akImage;
        }

        #region Errorhandling

        /// <summary>
        /// As in DatBasisClass and Konfig, errors go into the Error object and each stored text is
        /// also written to the error log.
        /// </summary>
        public void reset()
        {
            err.reset();
        }
        public bool getIsError()
        {
            return err.getIsError();
        }
        public string getUserErrorText()
        {
            return err.getUserErrorText();
        }
        public string getInternErrorText()
        {
            return err.getInternErrorText();
        }
        public void setUserError(string fehlerText)
        {
            err.setUserError(fehlerText);
            logError(fehlerText);
        }
        public void addInternErrorText(string fehlerText)
        {
            err.addInternErrorText(fehlerText);
            logError(fehlerText);
        }

        /// <summary>
        /// This logger is named after sysMainDaten, and the log methods below swallow any exception
        /// from logging so it never aborts the caller.
        /// </summary>
        private static readonly log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void logInfo(string text)
        {
            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info(text);
                }
            }
            catch (Exception)
            {
            }
        }
        public void logDebug(string text)
        {
            try
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(text);
                }
            }
            catch (Exception)
            {
            }
        }
        public void logError(string text)
        {
            try {
                if (log.IsErrorEnabled)
                {
                    log.Error(text);
                }
            }
            catch (Exception)
            {
            }
        }
        public void logFatal(string text)
        {
            try
            {
                if (log.IsFatalEnabled)
                {
                    log.Fatal(text);
                }
            }
            catch (Exception)
            {
            }
        }
        public void logWarning(string text)
        {
            try
            {
                if (log.IsWarnEnabled)
                {
                    log.Warn(text);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
