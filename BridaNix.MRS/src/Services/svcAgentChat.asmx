<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcAgentChat" CodeBehind="svcAgentChat.asmx.cs" %>
