<%@ Page Language="C#" Inherits="BridaNix.MRS.About.CheckUp" CodeBehind="CheckUp.aspx.cs" %>
