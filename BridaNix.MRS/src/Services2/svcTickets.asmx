<%@ WebService Language="C#" Class="BridaNix.MRS.Services2.svcTickets" CodeBehind="svcTickets.asmx.cs" %>
