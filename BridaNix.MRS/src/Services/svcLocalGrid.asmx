<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcLocalGrid" CodeBehind="svcLocalGrid.asmx.cs" %>
