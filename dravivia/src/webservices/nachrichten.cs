//------------------------------------------------------------------------------
// Nachrichten des Webservice des dorvador-Portals (Webverweis, wie generiert)
//------------------------------------------------------------------------------
namespace dravivia.webservices
{
	using System.Xml.Serialization;

	/// <summary>
	/// Program package in a reply: a version text plus program and help contents as bytes, which
	/// XmlSerializer carries as base64.
	/// </summary>
	[XmlType(Namespace = "urn:dorvador")]
	public class programm
	{
		public string progVers;
		public byte[] progDaten;
		public byte[] helpDaten;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultGetProgramm
	{
		public int resultCode;
		public string resultText;
		/// <summary>
		/// Despite its name, this field holds a programm object, not bytes.
		/// </summary>
		public programm progDaten;
	}
}
