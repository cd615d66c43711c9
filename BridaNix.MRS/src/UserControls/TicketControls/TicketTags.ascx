<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.TicketControls.TicketTags" CodeBehind="TicketTags.ascx.cs" %>
