<%@ Control Language="C#" Inherits="BridaNix.MRS.Reports.FilterProperties" CodeBehind="FilterProperties.ascx.cs" %>
<asp:DropDownList ID="FilterList" runat="server" />
<asp:Label ID="FilterTypeValue" runat="server" Visible="false" />
