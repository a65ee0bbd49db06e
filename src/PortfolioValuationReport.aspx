<%@ Page Language="C#" AutoEventWireup="true" Codebehind="PortfolioValuationReport.aspx.cs" Inherits="Bralerio.Web.UI.MF.PortfolioValuationReport" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" /></head>
<body>
<script type="text/javascript">
  // GO does nothing when the list shows this page (valuation: 6, and 0 which opens it too).
  function CheckCurrentPage() {
    var report = document.getElementById('cmbReports').value;
    return report != '6' && report != '0';
  }
</script>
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
  <h3>Portfolio Valuation Report</h3>
  <asp:CheckBox ID="chkCalCulateXIRR" runat="server" Text="Calculate XIRR" AutoPostBack="true" OnCheckedChanged="chkCalCulateXIRR_CheckedChanged" />
  <asp:LinkButton ID="btnRedirect" runat="server" Text="Group members' details" OnClick="btnRedirect_Click" CausesValidation="false" />
  <igtbl:UltraWebGrid ID="grdPortfolioReport" runat="server" Width="100%" />
</form>
</body>
</html>
