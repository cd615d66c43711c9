<%@ Application Language="C#" Inherits="BridaNix.MRS.Global" %>
