using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace RallaTro
{
	/// <summary>
	/// Die Klasse BitmapClass speichert ein Bild
	/// </summary>
	public class BitmapClass:IError, ILogging
	{
		/// <summary>
		/// Attribut bitMap enthält das Bild handelt es sind die .Net-Klasse Bitmap
		/// </summary>
		private System.Drawing.Bitmap bitMap;
		/// <summary>
		/// Attribut err für die Fehlerbehandlung
		/// </summary>
		private Error err;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public BitmapClass()
		{
			bitMap = null;
			err = new Error();
		}
		/// <summary>
		/// Getter von bitMap
		/// </summary>
		/// <returns></returns>
		public System.Drawing.Bitmap getBitMap()
		{
			return ( bitMap );
		}
		/// <summary>
		/// die Methode setFromFile läd von der fileName übergebenen Datei das Bild in bitMap 
		/// </summary>
		/// <param name="fileName"></param>
		public void setFromFile(string fileName)
		{
			reset();
			try
			{
				// The previous image is disposed before loading, so if loading fails, bitMap stays
				// null rather than keeping the old picture.
				if(  bitMap != null )
				{
					bitMap.Dispose();
					bitMap = null;
				}
				bitMap = (System.Drawing.Bitmap)(Image.FromFile( fileName ));
				// Every loaded image is limited to 800x600. Because resize replaces the FromFile
				// image with a copy and disposes the original, the lock FromFile keeps on the file
				// is also released.
				resize( 800, 600 );
			}
			catch(Exception Ex)
			{
				setUserError("Fehler beim Laden der Datei " + fileName + ".");
				addInternErrorText(Ex.Message);
				return;
			}
		}
		/// <summary>
		/// bitMap wird skaliert, aber so dass das Seitenverhältnis erhalten bleibt.
		/// width x height
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public void resize(int width, int height)
		{
			int tmpBeforeHeight = 0, tmpBeforeWidth = 0;
			decimal tmpAfterWidth = 0, tmpAfterHeight = 0;
			tmpBeforeHeight = bitMap.Height;
			tmpBeforeWidth = bitMap.Width;
			tmpAfterWidth = tmpBeforeWidth;
			tmpAfterHeight = tmpBeforeHeight;
			if( tmpBeforeWidth > width || tmpBeforeHeight > height )
			{
				if( tmpBeforeWidth >= tmpBeforeHeight )
				{
					tmpAfterWidth = width;
					tmpAfterHeight = (decimal)tmpBeforeHeight/(decimal)tmpBeforeWidth * tmpAfterWidth;
					// A wide image can still be too tall, so height becomes the limit. Example:
					// 1000x900 first gives 800x720, which is over 600, so the result is 666x600.
					if( tmpAfterHeight > height )
					{
						tmpAfterHeight = height;
						tmpAfterWidth = (decimal)tmpBeforeWidth / (decimal)tmpBeforeHeight * tmpAfterHeight;
					}
				}
				else
				{
					tmpAfterHeight = height;
					tmpAfterWidth = (decimal)tmpBeforeWidth / (decimal)tmpBeforeHeight * tmpAfterHeight;
					if( tmpAfterWidth > width )
					{
						tmpAfterWidth = width;
						tmpAfterHeight = (decimal)tmpBeforeHeight/(decimal)tmpBeforeWidth * tmpAfterWidth;
					}
				}
			}
			// The casts truncate, so 666.67 becomes 666. Images already inside the limits are
			// still copied at their own size.
			Size newSize = new Size((int)tmpAfterWidth, (int)tmpAfterHeight );
			Bitmap newBitMap = new Bitmap(bitMap, newSize);
			// The original is disposed only after the copy exists, so bitMap always ends up
			// holding a new Bitmap object.
			bitMap.Dispose();
			bitMap = null;
			GC.Collect();
			GC.WaitForPendingFinalizers();
			bitMap = newBitMap;
		}
		/// <summary>
		/// schreibt das Bild ind die fileName übergebene Datei in 
		/// Typ JPEG
		/// Qualität des JPEG-Bildes in quality (0 bis 100, sonst 75)
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="quality"></param>
		/// <returns>true, wenn OK, sonst false</returns>
		public bool writeToJpegFile( string fileName, int quality)
		{
			bool				retValue = false;
			ImageCodecInfo		myImageCodecInfo = null;
			ImageCodecInfo[]	myImageCodecInfoArr;
			Encoder				myEncoder;
			EncoderParameter	myEncoderParameter;
			EncoderParameters	myEncoderParameters;
			int					i = 0;
			reset();
			// Out-of-range quality falls back to 75. For example, -5 and 120 both become 75, while
			// 0 and 100 are kept.
			if( quality < 0 || quality > 100 )
			{
				quality = 75;
			}
			try
			{
				myImageCodecInfoArr = ImageCodecInfo.GetImageEncoders();
				// The loop does not stop at the first match, so the last encoder with MIME type
				// image/jpeg is used.
				for(i = 0; i < myImageCodecInfoArr.Length; i++)
				{
					if(myImageCodecInfoArr[i].MimeType == "image/jpeg")
					{
						myImageCodecInfo = myImageCodecInfoArr[i];
					}
				}
				if( myImageCodecInfo == null )
				{
					this.setUserError("Fehler beim Speichern der Datei " + fileName + ".");
					this.addInternErrorText("MIME-Typ image/jpeg nicht gefunden");
					return ( false );
				}
				myEncoder = Encoder.Quality;
				myEncoderParameters = new EncoderParameters(1);
				myEncoderParameter = new EncoderParameter( myEncoder, (long)quality);
				myEncoderParameters.Param[0] = myEncoderParameter;
				// Throws if no image is loaded; this is caught and reported as false.
				bitMap.Save(fileName, myImageCodecInfo, myEncoderParameters);
				retValue = true;
			}
			catch(Exception Ex)
			{
				this.setUserError("Fehler beim Speichern der Datei " + fileName + ".");
				this.addInternErrorText(Ex.Message);
			}
			return ( retValue );
		}

#region Fehlerbehandlung
		/// <summary>
		/// in der Methode reset wird der Fehlerspiecher gelöscht
		/// </summary>
		public void reset()
		{
			err.reset();
		}
		/// <summary>
		/// in der Methode getIsError wird ermittelt ob ein Fehler vorhanden ist
		/// </summary>
		/// <returns></returns>
		public bool getIsError()
		{
			return ( err.getIsError() );
		}
		/// <summary>
		/// in der Methode getUserErrorText wird die für den Anwender gedachte Fehlermeldung zurück gegeben
		/// </summary>
		/// <returns></returns>
		public string getUserErrorText()
		{
			return ( err.getUserErrorText() );
		}
		/// <summary>
		/// in der Methode getInternErrorText wird die für den Programmierer eventuell gedachte Fehlermeldung zurück gegeben
		/// </summary>
		/// <returns></returns>
		public string getInternErrorText()
		{
			return ( err.getInternErrorText() );
		}
		/// <summary>
		/// in der Methode setUserError wird die für den Anwender gedachte Fehlermeldung spezifiziert
		/// </summary>
		/// <param name="fehlerText"></param>
		public void setUserError(string fehlerText)
		{
			// Every user error text is also written to the error log.
			err.setUserError(fehlerText);
			logError(fehlerText);
		}
		/// <summary>
		/// in der Methode addInternErrorText wird die für den Programmierer eventuell gedachte Fehlermeldung bzw. Fehlermeldungen spezifiziert
		/// </summary>
		/// <param name="fehlerText"></param>
		public void addInternErrorText(string fehlerText)
		{
			err.addInternErrorText(fehlerText);
			logError(fehlerText);
		}
		/// <summary>
		/// The logging methods swallow their own exceptions, so a logging failure never breaks the
		/// calling operation.
		/// </summary>
		public void logInfo(string text)
		{
			try
			{
				if( log.IsInfoEnabled == true )
				{
					log.Info(text);
				}
			}
			catch( Exception)
			{
				;
			}
		}
		public void logDebug(string text)
		{
			try
			{
				if( log.IsDebugEnabled == true )
				{
					log.Debug(text);
				}
			}
			catch( Exception)
			{
				;
			}
		}
		public void logError(string text)
		{
			try
			{
				if( log.IsErrorEnabled == true )
				{
					log.Error(text);
				}
			}
			catch( Exception)
			{
				;
			}
		}
		public void logFatal(string text)
		{
			try
			{
				if( log.IsFatalEnabled == true )
				{
					log.Fatal(text);
				}
			}
			catch( Exception)
			{
				;
			}
		}
		public void logWarning(string text)
		{
			try
			{
				if( log.IsWarnEnabled == true )
				{
					log.Warn(text);
				}
			}
			catch( Exception)
			{
				;
			}
		}
		/// <summary>
		/// The logger is named after BitmapClass, so the configured log4net settings for that name
		/// decide which levels are written.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );
#endregion Fehlerbehandlung
	}
}
