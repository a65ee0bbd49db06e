<%@ Page Language="C#" AutoEventWireup="true" Codebehind="PortfolioExposureReport.aspx.cs" Inherits="Bralerio.Web.UI.MF.PortfolioExposureReport" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" />
<script type="text/javascript">
// GO does nothing when the report list shows this report (5).
function CheckCurrentPage() { return document.getElementById('cmbReports').value != '5'; }
</script>
</head>
<body>
<form id="PortfolioSummary" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <table width="100%" class="toolbar"><tr>
    <td><asp:Label ID="lblCustName" runat="server" CssClass="trebeuchet13black" /><br />
      <asp:Label ID="lblNAV" runat="server" CssClass="trebeuchet11black" /> <asp:Label ID="lblLastUpdated" runat="server" /></td>
    <td align="right">
      <asp:DropDownList ID="cmbReports" runat="server" />
      <asp:ImageButton ID="btnGO" runat="server" AlternateText="GO" CausesValidation="false" />
      <asp:CheckBox ID="chkDefaultPage" runat="server" Text="Make this my default page" AutoPostBack="true" OnCheckedChanged="chkDefaultPage_CheckedChanged" />
      <asp:ImageButton ID="btnHome" runat="server" AlternateText="Home" CausesValidation="false" />
      <asp:ImageButton ID="btnChanLogi" runat="server" AlternateText="Change Login" CausesValidation="false" />
      <asp:ImageButton ID="btnChanPass" runat="server" AlternateText="Change Password" CausesValidation="false" />
      <asp:ImageButton ID="btnPDF" runat="server" AlternateText="PDF" CausesValidation="false" /><img id="imgPDF" runat="server" alt="" />
      <asp:ImageButton ID="btnLogOff" runat="server" AlternateText="Log Off" CausesValidation="false" />
      <asp:Button ID="btntech" runat="server" Text="Tech" OnClick="btntech_Click" CausesValidation="false" />
    </td></tr></table>
  <h3>Portfolio Exposure</h3>
  <igtbl:UltraWebGrid ID="grdPortExpo" runat="server" Width="100%" />
  <igchart:UltraChart ID="UltraChartExpo" runat="server" />
</form>
</body>
</html>
