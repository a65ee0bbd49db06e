<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ReportViewer.aspx.cs" Inherits="Bralerio.Web.UI.MF.ReportViewer" %>
<html>
<head><title>Report</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
  <p>The report opens in a new window.</p>
</body>
</html>
