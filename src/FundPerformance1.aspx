<%@ Page Language="C#" AutoEventWireup="true" Codebehind="FundPerformance1.aspx.cs" Inherits="Bralerio.Web.UI.MF.FundPerformance1" %>
<html>
<head><title>Fund Performance</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <asp:Label ID="Label9" runat="server" CssClass="trebeuchet11bold" Text="Fund Performance" />
  <asp:RadioButton ID="rdoAbsolute" runat="server" Text="Absolute" GroupName="ReturnType" AutoPostBack="true" OnCheckedChanged="rdoAbsolute_CheckedChanged" />
  <asp:RadioButton ID="rdoCAGR" runat="server" Text="CAGR" GroupName="ReturnType" Checked="true" AutoPostBack="true" OnCheckedChanged="rdoCAGR_CheckedChanged" />
  <igtbl:UltraWebGrid ID="grdFundPerformance" runat="server" Width="100%" />
  <igchart:UltraChart ID="UltraChart1" runat="server" Width="100%" />
</form>
</body>
</html>
