<%@ Page Language="C#" AutoEventWireup="true" Codebehind="FundPerformanceReport.aspx.cs" Inherits="Bralerio.Web.UI.MF.FundPerformanceReport" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" />
<script type="text/javascript">
// The report list already shows this page (report 1): GO stays here.
function CheckCurrentPage() {
    return document.getElementById('cmbReports').value != '1';
}
// Shows the fund of a grid row in the chart frame: ChartFund.aspx reads the row's cells joined by
// '@' after one leading field (the row's position); a return the fund has no value for goes as NaN.
function ShowFundChart(row) {
    var fields = [row.sectionRowIndex];
    for (var i = 0; i < row.cells.length; i++) {
        var text = row.cells[i].textContent;
        fields.push(i >= 6 && i <= 13 && text == '' ? 'NaN' : text);
    }
    document.getElementById('frame1').src = 'ChartFund.aspx?x=' + encodeURIComponent(fields.join('@'));
}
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
  <table id="Table2" runat="server" width="100%">
    <tr><td class="trebeuchet13black">Fund Performance</td>
      <td align="right">Rank by
        <asp:DropDownList ID="cmbDefualtPeriod" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbDefualtPeriod_SelectedIndexChanged" />
        <asp:RadioButton ID="rdoAbs" runat="server" Text="Absolute" GroupName="ReturnType" AutoPostBack="true" OnCheckedChanged="rdoAbs_CheckedChanged" />
        <asp:RadioButton ID="rdoCAGR" runat="server" Text="CAGR" GroupName="ReturnType" Checked="true" AutoPostBack="true" OnCheckedChanged="rdoCAGR_CheckedChanged" />
      </td></tr>
    <tr><td colspan="2"><igtbl:UltraWebGrid ID="grdFundPerformance" runat="server" Width="100%" /></td></tr>
    <tr><td colspan="2"><iframe id="frame1" width="100%" height="330" frameborder="0"></iframe></td></tr>
  </table>
<script type="text/javascript">
var grid = document.getElementById('grdFundPerformance');
if (grid && grid.tBodies.length > 0) {
    var rows = grid.tBodies[0].rows;
    for (var i = 0; i < rows.length; i++)
        rows[i].onclick = function () { ShowFundChart(this); };
    if (rows.length > 0)
        ShowFundChart(rows[0]);
}
</script>
</form>
</body>
</html>
