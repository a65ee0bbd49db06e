<%@ Application Codebehind="Global.asax.cs" Inherits="Bralerio.Web.UI.MF.Global" %>
