//------------------------------------------------------------------------------
// Proxy des Webservice des dorvador-Portals (Webverweis, wie generiert)
// Die Adresse steht in der .config des Programms unter appSettings "RallaTro.webservices.dorvador".
//------------------------------------------------------------------------------
namespace RallaTro.webservices
{
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System.Web.Services.Description;

	/// <summary>
	/// Binding name and namespace must match the service description; each operation below uses
	/// namespace urn:dorvador in literal, wrapped document style.
	/// </summary>
	[WebServiceBinding(Name = "dorvadorSoap", Namespace = "urn:dorvador")]
	public class dorvador : SoapHttpClientProtocol
	{
		/// <summary>
		/// Uses the address from appSettings when the key exists; when it is missing, Url keeps
		/// whatever the base class holds. Every new proxy object reads the setting again.
		/// </summary>
		public dorvador()
		{
			string urlSetting = System.Configuration.ConfigurationManager.AppSettings["RallaTro.webservices.dorvador"];
			if (urlSetting != null)
			{
				this.Url = urlSetting;
			}
		}

		/// <summary>
		/// Each operation packs its arguments in declared order into an object array, because
		/// Invoke matches them by position to this method's parameters. It then returns the first
		/// element of the reply, cast to the result type. All calls except getProgrammVersion begin
		/// with the same user name, password and partner key.
		/// </summary>
		[SoapDocumentMethod("urn:dorvador/getKategorieStatus", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultGetStatus getKategorieStatus(string userName, string userPwd, string partnerKey)
		{
			// Invoke is synchronous: it blocks until the reply arrives and throws on transport
			// errors or SOAP faults, so callers need their own try/catch.
			object[] results = this.Invoke("getKategorieStatus", new object[] {userName, userPwd, partnerKey});
			return ((resultGetStatus)(results[0]));
		}

		[SoapDocumentMethod("urn:dorvador/getArtikelKategorien", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultArtikelKategorien getArtikelKategorien(string userName, string userPwd, string partnerKey)
		{
			object[] results = this.Invoke("getArtikelKategorien", new object[] {userName, userPwd, partnerKey});
			return ((resultArtikelKategorien)(results[0]));
		}

		/// <summary>
		/// WebStatistikForm reads resultCode, resultText and datenListe from this result and treats
		/// a nonzero resultCode as failure.
		/// </summary>
		[SoapDocumentMethod("urn:dorvador/getArtikelStatus", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultArtikelStatus getArtikelStatus(string userName, string userPwd, string partnerKey)
		{
			object[] results = this.Invoke("getArtikelStatus", new object[] {userName, userPwd, partnerKey});
			return ((resultArtikelStatus)(results[0]));
		}

		/// <summary>
		/// Sends the article data without a webId; the change, delete and get calls below address
		/// an existing article by webId.
		/// </summary>
		[SoapDocumentMethod("urn:dorvador/addArtikel", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultAddArtikel addArtikel(string userName, string userPwd, string partnerKey, artikel artikelDaten)
		{
			object[] results = this.Invoke("addArtikel", new object[] {userName, userPwd, partnerKey, artikelDaten});
			return ((resultAddArtikel)(results[0]));
		}

		/// <summary>
		/// webId selects the portal article whose data is replaced by artikelDaten.
		/// </summary>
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

		/// <summary>
		/// Image calls address the article by webId; change, delete and get also take lfdId to
		/// select the image.
		/// </summary>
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

		/// <summary>
		/// The only call without credentials: it sends just a version string, so it can run before
		/// any account is configured.
		/// </summary>
		[SoapDocumentMethod("urn:dorvador/getProgrammVersion", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultGetProgrammVersion getProgrammVersion(string version)
		{
			object[] results = this.Invoke("getProgrammVersion", new object[] {version});
			return ((resultGetProgrammVersion)(results[0]));
		}
	}
}
