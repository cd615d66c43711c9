using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace BridaNix.HelperClasses.LoginProviderProxy
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void AuthenticateCompletedEventHandler(object sender, AuthenticateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void GetCustomFieldOptionsCompletedEventHandler(object sender, GetCustomFieldOptionsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void GetSignInCookieInfoCompletedEventHandler(object sender, GetSignInCookieInfoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void StartChatCompletedEventHandler(object sender, StartChatCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void StartTicketCompletedEventHandler(object sender, StartTicketCompletedEventArgs e);
}
