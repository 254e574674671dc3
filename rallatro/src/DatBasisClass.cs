/*
 * Serves as the base for data classes that work against the OleDb database. It holds the shared
 * Konfig and the connection, command, reader and transaction fields that subclasses fill. It also
 * holds three flags that a later write reads to choose between insert, update and delete, and an
 * Error object. setUserError and addInternErrorText each store the text in that Error and also
 * write it to the log4net error log, so a failure is recorded in both places. Callers reset before
 * an operation and read the texts through the getters after a false result.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using log4net;
 
namespace RallaTro
{
    /// <summary>
    /// Hilfsklasse fuer die Datenbankarbeit, Errorhandling und Unicode-DeCoder
    /// </summary>
	public class DatBasisClass : IError, ILogging
	{
        // public Datan
        public Konfig konfigObj;

        // interne Datan
        private bool isModify;
        /// <summary>
        /// Subclass write methods read isNew, isModify and isDeleted to pick the statement;
        /// resetFlags after a successful write returns the object to the unchanged state.
        /// </summary>
        private bool isDeleted;
        private bool isNew;

        // interne Datan
        private Error err = null;

        // interne Datan
        protected OleDbConnection oleDbConn;
        protected OleDbCommand oleDbCmd;
        protected OleDbDataReader oleDbReader;
        protected OleDbTransaction oleDbTrans;

		#region Constructor

        /// <summary>
        /// Konstruktor der Klasse, setzt default-Werte
        /// </summary>
        /// <param name="konfigObjekt"></param>
        public DatBasisClass(Konfig konfigObjekt)
        {
            this.konfigObj = konfigObjekt;

            this.isModify = false;
            this.isDeleted = false;
            this.isNew = false;

            this.err = new Error();
        }

		#endregion

        #region Behandlung des DB-Flags fuer Modifikation, geloescht, neu

        public bool getIsModify()
        {
            return isModify;
        }
        public bool getIsDeleted()
        {
            return isDeleted;
        }
        public bool getIsNew()
        {
            return isNew;
        }

        public void setModify(bool wert)
        {
            this.isModify = wert;
        }
        public void setDeleted(bool wert)
        {
            this.isDeleted = wert;
        }
        /// <summary>
        /// Marking an object new also clears modify and deleted, so a following write inserts.
        /// setNew(false) leaves the other two flags as they are.
        /// </summary>
        public void setNew(bool wert)
        {
            this.isNew = wert;
            if (wert == true)
            {
                this.isModify = false;
                this.isDeleted = false;
            }
        }

        public void resetFlags()
        {
            this.isModify = false;
            this.isDeleted = false;
            this.isNew = false;
        }

        #endregion

        #region Hilfsfunktionen

        public string decodeUnicode(string text)
        {
            // The text is read back through a StringReader, so the result equals the input. A null
            // text makes the StringReader constructor throw ArgumentNullException.
            StringReader tReader = new StringReader(text);

            return tReader.ReadToEnd();
        }

        #endregion

	    #region Errorhandling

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
		/// The static initializer runs in DatBasisClass, so the declaring type is the base class.
		/// Subclasses such as DatKategorie therefore log under this class's name.
		/// </summary>
		private static readonly log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public void logInfo(string text)
		{
			// Every exception from logging is swallowed, so a logging problem never aborts the
			// caller. The Is...Enabled check skips the call when that level is switched off, and
			// the four sibling methods follow the same pattern.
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

	    #endregion
	}
}
