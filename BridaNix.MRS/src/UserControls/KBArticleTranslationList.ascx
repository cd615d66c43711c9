<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.KbArticleTranslationList" CodeBehind="KBArticleTranslationList.ascx.cs" %>
<asp:PlaceHolder ID="phResults" runat="server" />
<hc:HyperGrid ID="HyperGridTranslations" runat="server" />
<div id="NoResultsDiv" runat="server" visible="false"><asp:Label ID="KBSearchNoResults" runat="server" /></div>
