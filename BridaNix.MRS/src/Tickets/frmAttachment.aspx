<%@ Page Language="C#" Inherits="BridaNix.MRS.Tickets.frmAttachment" CodeBehind="frmAttachment.aspx.cs" %>
