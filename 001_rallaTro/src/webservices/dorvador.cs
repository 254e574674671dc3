//------------------------------------------------------------------------------
// Proxy des Webservice des dorvador-Portals (Webverweis, wie generiert)
// Die Adresse steht in der .config des Programms unter appSettings "RallaTro.webservices.dorvador".
//------------------------------------------------------------------------------
namespace RallaTro.webservices
{
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System.Web.Services.Description;
	using System.Xml.Serialization;

	[WebServiceBinding(Name = "dorvadorSoap", Namespace = "urn:dorvador")]
	public class dorvador : SoapHttpClientProtocol
	{
		public dorvador()
		{
			string urlSetting = System.Configuration.ConfigurationManager.AppSettings["RallaTro.webservices.dorvador"];
			if (urlSetting != null)
			{
				this.Url = urlSetting;
			}
		}

		[SoapDocumentMethod("urn:dorvador/getKategorieStatus", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultGetStatus getKategorieStatus(string userName, string userPwd, string partnerKey)
		{
			object[] results = this.Invoke("getKategorieStatus", new object[] {userName, userPwd, partnerKey});
			return ((resultGetStatus)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/getArtikelKategorien", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultArtikelKategorien getArtikelKategorien(string userName, string userPwd, string partnerKey)
		{
			object[] results = this.Invoke("getArtikelKategorien", new object[] {userName, userPwd, partnerKey});
			return ((resultArtikelKategorien)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/getArtikelStatus", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultArtikelStatus getArtikelStatus(string userName, string userPwd, string partnerKey)
		{
			object[] results = this.Invoke("getArtikelStatus", new object[] {userName, userPwd, partnerKey});
			return ((resultArtikelStatus)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/addArtikel", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultAddArtikel addArtikel(string userName, string userPwd, string partnerKey, artikel artikelDaten)
		{
			object[] results = this.Invoke("addArtikel", new object[] {userName, userPwd, partnerKey, artikelDaten});
			return ((resultAddArtikel)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/changeArtikel", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultChangeArtikel changeArtikel(string userName, string userPwd, string partnerKey, int webId, artikel artikelDaten)
		{
			object[] results = this.Invoke("changeArtikel", new object[] {userName, userPwd, partnerKey, webId, artikelDaten});
			return ((resultChangeArtikel)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/deleteArtikel", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultDeleteArtikel deleteArtikel(string userName, string userPwd, string partnerKey, int webId)
		{
			object[] results = this.Invoke("deleteArtikel", new object[] {userName, userPwd, partnerKey, webId});
			return ((resultDeleteArtikel)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/getArtikel", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultGetArtikel getArtikel(string userName, string userPwd, string partnerKey, int webId)
		{
			object[] results = this.Invoke("getArtikel", new object[] {userName, userPwd, partnerKey, webId});
			return ((resultGetArtikel)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/addArtikelBild", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultAddArtikelBild addArtikelBild(string userName, string userPwd, string partnerKey, int webId, artikelBild bildDaten)
		{
			object[] results = this.Invoke("addArtikelBild", new object[] {userName, userPwd, partnerKey, webId, bildDaten});
			return ((resultAddArtikelBild)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/changeArtikelBild", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultChangeArtikelBild changeArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId, artikelBild bildDaten)
		{
			object[] results = this.Invoke("changeArtikelBild", new object[] {userName, userPwd, partnerKey, webId, lfdId, bildDaten});
			return ((resultChangeArtikelBild)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/deleteArtikelBild", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultDeleteArtikelBild deleteArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId)
		{
			object[] results = this.Invoke("deleteArtikelBild", new object[] {userName, userPwd, partnerKey, webId, lfdId});
			return ((resultDeleteArtikelBild)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/getArtikelBild", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultGetArtikelBild getArtikelBild(string userName, string userPwd, string partnerKey, int webId, int lfdId)
		{
			object[] results = this.Invoke("getArtikelBild", new object[] {userName, userPwd, partnerKey, webId, lfdId});
			return ((resultGetArtikelBild)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/getProgrammVersion", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultGetProgrammVersion getProgrammVersion(string version)
		{
			object[] results = this.Invoke("getProgrammVersion", new object[] {version});
			return ((resultGetProgrammVersion)(results[0]));
		}
	}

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

	[XmlType(Namespace = "urn:dorvador")]
	public class artikelKategorie
	{
		public int katId;
		public int katElternId;
		public string katName;
	}

	[XmlType(Namespace = "urn:dorvador")]
	public class resultGetStatus
	{
		public int resultCode;
		public string resultText;
		public int katStat;
	}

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
