<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcTickets" CodeBehind="svcTickets.asmx.cs" %>
