<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ChartFund.aspx.cs" Inherits="Bralerio.Web.UI.MF.ChartFund" %>
<html>
<head><title>Fund Returns</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <table width="100%">
    <tr><td>Fund</td><td colspan="3"><asp:TextBox ID="txtFundFullName" runat="server" ReadOnly="true" Width="95%" /></td></tr>
    <tr><td>Type</td><td><asp:TextBox ID="txtFundType" runat="server" ReadOnly="true" /></td>
      <td>Investment Option</td><td><asp:TextBox ID="txtInvstOption" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Category</td><td><asp:TextBox ID="txtCategory" runat="server" ReadOnly="true" /></td>
      <td>Sub Category</td><td><asp:TextBox ID="txtSubCat" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Class</td><td><asp:TextBox ID="txtClass" runat="server" ReadOnly="true" /></td><td></td><td></td></tr>
  </table>
  <igchart:UltraChart ID="UltraChartFund" runat="server" Width="100%" />
</form>
</body>
</html>
