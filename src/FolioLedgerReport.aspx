<%@ Page Language="C#" AutoEventWireup="true" Codebehind="FolioLedgerReport.aspx.cs" Inherits="Bralerio.Web.UI.MF.FolioLedgerReport" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" /></head>
<body>
<script type="text/javascript">
  // GO does nothing when the list shows this page (ledger: 3) for the whole group's ledger.
  function CheckCurrentPage(folio) {
    return !(document.getElementById('cmbReports').value == '3' && folio == 0);
  }
  // Stops the Go button when a date is missing or From is after To (dd/MM/yyyy).
  function ValidateDate() {
    var from = ParseDate(document.getElementById('tranFromDate').value);
    var to = ParseDate(document.getElementById('tranToDate').value);
    var error = from == null || to == null ? 'Please enter the From and To dates as dd/mm/yyyy'
      : from > to ? 'The From date must not be after the To date' : '';
    document.getElementById('lblError').innerHTML = error;
    return error == '';
  }
  function ParseDate(text) {
    var parts = /^(\d{1,2})\/(\d{1,2})\/(\d{4})$/.exec(text);
    return parts == null ? null : new Date(parts[3], parts[2] - 1, parts[1]);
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
  <h3>Folio Ledger Report</h3>
  <table id="Table12" runat="server"><tr>
    <td>From</td><td><igsch:WebDateChooser ID="tranFromDate" runat="server" /></td>
    <td>To</td><td><igsch:WebDateChooser ID="tranToDate" runat="server" /></td>
    <td><asp:ImageButton ID="btnGoData" runat="server" AlternateText="Go" /></td>
    <td><asp:Label ID="lblError" runat="server" CssClass="error" /></td>
  </tr></table>
  <asp:CheckBox ID="chkCalCulateXIRR" runat="server" Text="Calculate XIRR" AutoPostBack="true" OnCheckedChanged="chkCalCulateXIRR_CheckedChanged" />
  <igtbl:UltraWebGrid ID="grdLedgerReport" runat="server" Width="100%" />
</form>
</body>
</html>
