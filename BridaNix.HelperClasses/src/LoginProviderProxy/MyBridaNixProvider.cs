using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace BridaNix.HelperClasses.LoginProviderProxy
{
    /// <summary>
    /// SOAP client of a customer's own provider web service (login, ticket, chat and custom field
    /// provider settings). The caller sets Url from the settings. Inputs and outputs are
    /// "name=value" strings.
    /// </summary>
    [WebServiceBinding(Name = "MyBridaNixProviderSoap", Namespace = ProviderNamespace)]
    public class MyBridaNixProvider : SoapHttpClientProtocol
    {
        private const string ProviderNamespace = "http://tempuri.org/";

        [SoapDocumentMethod(ProviderNamespace + "Authenticate", RequestNamespace = ProviderNamespace, ResponseNamespace = ProviderNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ExternalLoginProviderResult Authenticate(ExternalLoginProviderInputs inputs)
        {
            return (ExternalLoginProviderResult)Invoke("Authenticate", new object[] { inputs })[0];
        }

        [SoapDocumentMethod(ProviderNamespace + "GetSignInCookieInfo", RequestNamespace = ProviderNamespace, ResponseNamespace = ProviderNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ExternalLoginProviderResult GetSignInCookieInfo(ExternalLoginProviderInputs inputs)
        {
            return (ExternalLoginProviderResult)Invoke("GetSignInCookieInfo", new object[] { inputs })[0];
        }

        [SoapDocumentMethod(ProviderNamespace + "StartTicket", RequestNamespace = ProviderNamespace, ResponseNamespace = ProviderNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ExternalTicketProviderResult StartTicket(ExternalTicketProviderInputs inputs)
        {
            return (ExternalTicketProviderResult)Invoke("StartTicket", new object[] { inputs })[0];
        }

        [SoapDocumentMethod(ProviderNamespace + "StartChat", RequestNamespace = ProviderNamespace, ResponseNamespace = ProviderNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ExternalChatProviderResult StartChat(ExternalChatProviderInputs inputs)
        {
            return (ExternalChatProviderResult)Invoke("StartChat", new object[] { inputs })[0];
        }

        [SoapDocumentMethod(ProviderNamespace + "GetCustomFieldOptions", RequestNamespace = ProviderNamespace, ResponseNamespace = ProviderNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ExternalCustomFieldProviderResult GetCustomFieldOptions(ExternalCustomFieldProviderInputs inputs)
        {
            return (ExternalCustomFieldProviderResult)Invoke("GetCustomFieldOptions", new object[] { inputs })[0];
        }
    }

    public class ExternalProviderInputs
    {
        public string[] InputVariables;
    }

    public class ExternalProviderResult
    {
        public bool Success;
        public string Message;
        public string[] OutputVariables = new string[0];
    }

    public class ExternalLoginProviderInputs : ExternalProviderInputs { }
    public class ExternalLoginProviderResult : ExternalProviderResult { }
    public class ExternalTicketProviderInputs : ExternalProviderInputs { }
    public class ExternalTicketProviderResult : ExternalProviderResult { }
    public class ExternalChatProviderInputs : ExternalProviderInputs { }
    public class ExternalChatProviderResult : ExternalProviderResult { }
    public class ExternalCustomFieldProviderInputs : ExternalProviderInputs { }

    public class ExternalCustomFieldProviderResult : ExternalProviderResult
    {
        public ExternalCustomFieldData[] CustomFieldDataItems = new ExternalCustomFieldData[0];
    }

    /// <summary>
    /// The provider's changes to one custom field, named by its display name.
    /// </summary>
    public class ExternalCustomFieldData
    {
        public string CustomFieldName;
        public bool ChangeVisible;
        public bool NewVisibleValue;
        public bool ChangeRequired;
        public bool NewRequiredValue;
        public bool ChangeListOptions;
        public string[] ListOptions;
        public bool DisplayWithInformationLookup;
    }

    public class AuthenticateCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal AuthenticateCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class GetCustomFieldOptionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetCustomFieldOptionsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class GetSignInCookieInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetSignInCookieInfoCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class StartChatCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal StartChatCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class StartTicketCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal StartTicketCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
}
