<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.NewsItemTranslationList" CodeBehind="NewsItemTranslationList.ascx.cs" %>
<asp:PlaceHolder ID="phResults" runat="server" />
<hc:HyperGrid ID="HyperGridTranslations" runat="server" />
<div id="NoResultsDiv" runat="server" visible="false"><asp:Label ID="NoResults" runat="server" /></div>
