/*
 * Holds the program settings and moves them between the public fields and config.xml in the given
 * folder. checkConfigFile only tests that the file loads as XML. readFromConfigFile copies the
 * known child elements of the root into the fields. writeToConfigFile rebuilds the file from the
 * fields, but only while mustSave is true. Errors go into an Error object and the log4net error
 * log, as in the data classes.
 */
using System;
using System.Xml;
using log4net;
using System.Reflection;

namespace RallaTro
{
	/// <summary>
	/// Enthaelt die momentan gueltigen Konfigurationseinstellungen
	/// </summary>
	public class Konfig : IError, ILogging
	{
		// public Daten
		public string dbConnectString = "";
		public string bildPath = "";
		public string webServiceUrl = "";
		public int defaultMwst;
		public decimal defaultVersandKosten = 0.00M;
		public bool nullPreisErlaubt;
		public string werbeText = "";
		public string userName = "";
		public string userKw = "";

		// interne Daten
		public bool mustSave;

		private Error err = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public Konfig()
		{
			this.dbConnectString = "";
			this.webServiceUrl = "";
			this.bildPath = "";
			this.defaultMwst = 0;
			this.defaultVersandKosten = 0.00M;
			this.nullPreisErlaubt = false;
			this.werbeText = "";
			this.userName = "";
			this.userKw = "";
			// mustSave starts false and readFromConfigFile sets it false again, so
			// writeToConfigFile writes nothing until something sets it to true.
			this.mustSave = false;

			err = new Error();
		}

		/// <summary>
		/// Prueft ob die Konfigurationsdatei vorhanden ist und lesbar ist
		/// </summary>
		/// <param name="appPath"></param>
		/// <returns></returns>
		public bool checkConfigFile(string appPath)
		{
			// appPath is joined without a separator, so it must already end with one.
			string file = appPath + "config.xml";
			bool isOK = false;
			XmlDocument doc = null;

			this.reset();

			try
			{
				doc = new XmlDocument();
				// With no resolver, Load does not fetch external DTDs or entities.
				doc.XmlResolver = null;
				doc.Load(file);

				// Only well-formedness is tested here; the root name and the values are checked by
				// readFromConfigFile.
				isOK = true;
			}
			catch (Exception e)
			{
				this.setUserError("Fehler beim Prüfen der Konfigurationsdatei.");
				this.addInternErrorText(e.Message);
			}

			return isOK;
		}

		/// <summary>
		/// Liest die Konfigurationseinstellungen aus der Datei
		/// </summary>
		/// <param name="appPath">Aktuelles Applikationsverzeichnis inkl backslash am Ende.</param>
		/// <returns></returns>
		public bool readFromConfigFile(string appPath)
		{
			string file = appPath + "config.xml";
			bool isOK = false;

			XmlDocument doc = null;
			XmlElement rootElement = null;
			XmlNode aktNode = null;

			this.reset();

			try
			{
				doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(file);

				rootElement = doc.DocumentElement;

				// A root with any other name returns false without setting an error and leaves
				// every field as it was.
				if (rootElement.Name == "DorvadorServiceClient")
				{
					if (rootElement.HasChildNodes)
					{
						aktNode = rootElement.FirstChild;
						while (aktNode != null)
						{
							// Children are matched by exact name; unknown elements are ignored and
							// missing ones leave their field at its current value. If a name
							// appears twice, the later element wins.
							if (aktNode.Name == "W")
							{
								this.werbeText = aktNode.InnerText;
							}
							if (aktNode.Name == "DBConnectString")
							{
								this.dbConnectString = aktNode.InnerText;
							}
							if (aktNode.Name == "WebServiceUrl")
							{
								this.webServiceUrl = aktNode.InnerText;
							}
							if (aktNode.Name == "BildPath")
							{
								this.bildPath = aktNode.InnerText;
							}
							if (aktNode.Name == "DefaultMWST")
							{
								// Convert parses with the current culture, which matches the
								// ToString used by writeToConfigFile on the same machine. A value
								// that fails to parse throws. Fields set from earlier elements
								// then keep their new values and the method returns false.
								this.defaultMwst = Convert.ToInt32(aktNode.InnerXml);
							}
							if (aktNode.Name == "DefaultVersandkosten")
							{
								this.defaultVersandKosten = Convert.ToDecimal(aktNode.InnerXml);
							}
							if (aktNode.Name == "NullPreisErlaubt")
							{
								this.nullPreisErlaubt = Convert.ToBoolean(aktNode.InnerXml);
							}
							if (aktNode.Name == "u1")
							{
								this.userName = aktNode.InnerText;
							}
							if (aktNode.Name == "u2")
							{
								this.userKw = aktNode.InnerText;
							}

							aktNode = aktNode.NextSibling;
						}
					}

					// A state freshly read from the file counts as saved.
					mustSave = false;

					isOK = true;
				}
			}
			catch (Exception e)
			{
				this.setUserError("Fehler beim Lesen aus der Konfigurationsdatei.");
				this.addInternErrorText(e.Message);
			}

			return isOK;
		}

		/// <summary>
		/// Schreibt die Konfigurationseinstellungen in die Datei
		/// </summary>
		/// <param name="appPath"></param>
		public void writeToConfigFile(string appPath)
		{
			string file = appPath + "config.xml";
			XmlDocument doc = null;
			XmlElement elem = null;
			XmlNode objNode = null;

			// reset runs before the mustSave check, so even a skipped save clears earlier error
			// texts.
			this.reset();

			// nichts tun, falls ueberhaupt nichts geaendert wurde
			if (this.mustSave == false)
			{
				return;
			}

			try
			{
				doc = new XmlDocument();
				// The whole document is rebuilt from the fields, and Save replaces any existing
				// file, so elements not written here are not kept.
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));

				elem = doc.CreateElement("DorvadorServiceClient");
				objNode = doc.AppendChild(elem);

				elem = doc.CreateElement("W");
				elem.InnerText = this.werbeText;
				objNode.AppendChild(elem);

				elem = doc.CreateElement("DBConnectString");
				elem.InnerText = this.dbConnectString;
				objNode.AppendChild(elem);

				elem = doc.CreateElement("WebServiceUrl");
				elem.InnerText = this.webServiceUrl;
				objNode.AppendChild(elem);

				elem = doc.CreateElement("DefaultMWST");
				// InnerXml receives ToString output, which is plain text for int, decimal and
				// bool.
				elem.InnerXml = this.defaultMwst.ToString();
				objNode.AppendChild(elem);

				elem = doc.CreateElement("DefaultVersandkosten");
				elem.InnerXml = this.defaultVersandKosten.ToString();
				objNode.AppendChild(elem);

				elem = doc.CreateElement("NullPreisErlaubt");
				elem.InnerXml = this.nullPreisErlaubt.ToString();
				objNode.AppendChild(elem);

				elem = doc.CreateElement("u1");
				elem.InnerText = this.userName;
				objNode.AppendChild(elem);

				elem = doc.CreateElement("u2");
				elem.InnerText = this.userKw;
				objNode.AppendChild(elem);

				// mustSave is cleared only after Save succeeds, so a failed write leaves it set
				// for another attempt.
				doc.Save(file);

				// eventuelles Flag zuruecksetzen
				mustSave = false;

				logInfo("Konfiguration geschrieben");
			}
			catch (Exception e)
			{
				this.setUserError("Fehler beim Schreiben der Konfigurationsdatei.");
				this.addInternErrorText(e.Message);
			}
		}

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
			// As in DatBasisClass, each error text is stored in the Error object and also written
			// to the error log.
			err.setUserError(fehlerText);
			logError(fehlerText);
		}
		public void addInternErrorText(string fehlerText)
		{
			err.addInternErrorText(fehlerText);
			logError(fehlerText);
		}

		/// <summary>
		/// This logger is named after Konfig, and the log methods below swallow any exception from
		/// logging so it never aborts the caller.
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
			try
			{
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
	}
}
