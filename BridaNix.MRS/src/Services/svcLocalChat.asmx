<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcLocalChat" CodeBehind="svcLocalChat.asmx.cs" %>
