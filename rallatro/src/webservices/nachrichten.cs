//------------------------------------------------------------------------------
// Nachrichten des Webservice des dorvador-Portals (Webverweis, wie generiert)
//------------------------------------------------------------------------------
namespace RallaTro.webservices
{
	using System.Xml.Serialization;

	/// <summary>
	/// Article record sent to the web service. XmlSerializer writes its public fields as elements
	/// in the urn:dorvador namespace. Price and shipping costs travel as strings, while tax,
	/// category, status and the two top values are ints.
	/// </summary>
	[XmlType(Namespace = "urn:dorvador")]
	public class artikel
	{
		public int adminTop;
		public string beschreibung;
		public int bestandMenge;
		public string bezeichnung;
		public int kategorieId;
		public string lagerNr;
		public int mwst;
		public string preis;
		public string schlagworte;
		public int status;
		public string userFeld1Name;
		public string userFeld1Inhalt;
		public string userFeld2Name;
		public string userFeld2Inhalt;
		public string userFeld3Name;
		public string userFeld3Inhalt;
		public int userTop;
		public string versandKosten;
		public string versandZusatz;
		public string zahlungZusatz;
		public string zustand;
		public string webBilder;
		public string webStamp;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class artikelBild
	{
		public int lfdId;
		public int lfdNr;
		public string bildUrl;
		/// <summary>
		/// XmlSerializer writes a byte array as base64 text, so the picture bytes travel inside the
		/// XML message.
		/// </summary>
		public byte[] bildDaten;
		public string webStamp;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class artikelStatus
	{
		public int webId;
		public string webStamp;
		public string webBilder;
		public string webBildStamp;
	}

	/// <summary>
	/// A category whose katElternId is 0 becomes a top node of the category tree, and one whose
	/// katElternId is another category's katId becomes that category's child, as the category tree
	/// test shows with the pairs 1/0, 2/1 and 3/0.
	/// </summary>
	[XmlType(Namespace = "urn:dorvador")]
	public class artikelKategorie
	{
		public int katId;
		public int katElternId;
		public string katName;
	}

	/// <summary>
	/// Every result type here starts with resultCode and resultText. The statistics test takes
	/// resultCode 0 from addArtikelBild as success.
	/// </summary>
	[XmlType(Namespace = "urn:dorvador")]
	public class resultGetStatus
	{
		public int resultCode;
		public string resultText;
		public int katStat;
	}

	/// <summary>
	/// The tests pass this whole result to DatKategorieListe.webCompare. Its datenListe array is
	/// written by XmlSerializer as a sequence of artikelKategorie elements.
	/// </summary>
	[XmlType(Namespace = "urn:dorvador")]
	public class resultArtikelKategorien
	{
		public int resultCode;
		public string resultText;
		public string wText;
		public artikelKategorie[] datenListe;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultArtikelStatus
	{
		public int resultCode;
		public string resultText;
		public string wText;
		public artikelStatus[] datenListe;
	}

	/// <summary>
	/// webId is the id the portal gives the new article. The statistics test uses it to add that
	/// article's pictures through addArtikelBild.
	/// </summary>
	[XmlType(Namespace = "urn:dorvador")]
	public class resultAddArtikel
	{
		public int resultCode;
		public string resultText;
		public int webId;
		public string webStamp;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultChangeArtikel
	{
		public int resultCode;
		public string resultText;
		public string webStamp;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultDeleteArtikel
	{
		public int resultCode;
		public string resultText;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultGetArtikel
	{
		public int resultCode;
		public string resultText;
		public artikel artikelDaten;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultAddArtikelBild
	{
		public int resultCode;
		public string resultText;
		public string webStamp;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultChangeArtikelBild
	{
		public int resultCode;
		public string resultText;
		public string webStamp;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultDeleteArtikelBild
	{
		public int resultCode;
		public string resultText;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultGetArtikelBild
	{
		public int resultCode;
		public string resultText;
		public artikelBild bildDaten;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultGetProgrammVersion
	{
		public int resultCode;
		public string resultText;
		public string pVersion;
	}
}
