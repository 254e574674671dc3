//------------------------------------------------------------------------------
// Proxy des Webservice des dorvador-Portals (Webverweis, wie generiert)
// Die Adresse steht in der .config des Programms unter appSettings "dravivia.webservices.dorvador".
//------------------------------------------------------------------------------
namespace dravivia.webservices
{
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System.Web.Services.Description;

	/// <summary>
	/// SOAP client for the dorvadorSoap binding in urn:dorvador; each call goes through the base
	/// class's Invoke.
	/// </summary>
	[WebServiceBinding(Name = "dorvadorSoap", Namespace = "urn:dorvador")]
	public class dorvador : SoapHttpClientProtocol
	{
		public dorvador()
		{
			// When the appSettings key is missing, Url is left as the base class has it, and the
			// caller may still assign one before calling.
			string urlSetting = System.Configuration.ConfigurationManager.AppSettings["dravivia.webservices.dorvador"];
			if (urlSetting != null)
			{
				this.Url = urlSetting;
			}
		}

		[SoapDocumentMethod("urn:dorvador/getProgramm", RequestNamespace = "urn:dorvador", ResponseNamespace = "urn:dorvador", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public resultGetProgramm getProgramm(string version)
		{
			// Sends version as the only element of the wrapped literal request; the single return
			// value arrives in results[0].
			object[] results = this.Invoke("getProgramm", new object[] {version});
			return ((resultGetProgramm)(results[0]));
		}
	}
}
