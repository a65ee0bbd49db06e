<%@ Page Language="C#" AutoEventWireup="true" Codebehind="FundSnapShot.aspx.cs" Inherits="Bralerio.Web.UI.MF.FundSnapShot" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head><title>Fund Snapshot</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <table width="100%">
    <tr><td><asp:Label ID="lblFundName" runat="server" CssClass="trebeuchet13black" /></td>
      <td align="right">NAV (<asp:Label ID="lblNavDate" runat="server" />): <asp:Label ID="lblFundPerformance" runat="server" CssClass="trebeuchet13black" />
        <asp:Image ID="imgUpDown" runat="server" AlternateText="" />
        <asp:Label ID="lblChngFromPrev" runat="server" Text="Change:" /></td></tr>
  </table>
  <table width="100%">
    <tr valign="top"><td width="50%">
      <table width="100%">
        <tr><td class="trebeuchet11bold" colspan="2"><asp:Label ID="Label1" runat="server" Text="Fund Details" /></td></tr>
        <tr><td>Fund Type</td><td><asp:TextBox ID="txtFundType" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Plan</td><td><asp:TextBox ID="txtPlan" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Fund Class</td><td><asp:TextBox ID="txtFundClass" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Launch Date</td><td><asp:TextBox ID="txtLaunchDate" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>NFO Close Date</td><td><asp:TextBox ID="txtNFODate" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Inception Date</td><td><asp:TextBox ID="txtInceDate" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Minimum Investment</td><td><asp:TextBox ID="txtMinInvt" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Fund Manager</td><td><asp:TextBox ID="txtFundManager" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Loads</td><td><asp:TextBox ID="txtLoads" runat="server" ReadOnly="true" Width="95%" /></td></tr>
        <tr><td class="trebeuchet11bold" colspan="2"><asp:Label ID="Label2" runat="server" Text="Objective" /></td></tr>
        <tr><td colspan="2"><asp:TextBox ID="txtFundObjective" runat="server" ReadOnly="true" TextMode="MultiLine" Rows="3" Width="95%" /></td></tr>
      </table></td>
    <td width="50%">
      <table width="100%">
        <tr><td><asp:Label ID="Label3" runat="server" Text="Last Dividend" /></td><td><asp:Label ID="lblLastDividend" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" Text="52 Week High NAV" /></td><td><asp:Label ID="lblHighNAV" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label5" runat="server" Text="Last Bonus" /></td><td><asp:Label ID="lblLastBonus" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label7" runat="server" Text="52 Week Low NAV" /></td><td><asp:Label ID="lblLowNAV" runat="server" /></td></tr>
      </table>
      <igchart:UltraChart ID="ultraChartNAV" runat="server" Width="100%" /></td></tr>
    <tr valign="top"><td>
      <asp:Label ID="Label20" runat="server" Text="Returns as on" CssClass="trebeuchet11bold" /> <asp:Label ID="lblReturnDate" runat="server" /><br />
      <iframe id="Frame1" src="FundPerformance1.aspx" width="100%" height="420" frameborder="0"></iframe></td>
    <td><asp:Label ID="Label10" runat="server" Text="Dividend History" CssClass="trebeuchet11bold" />
      <igtbl:UltraWebGrid ID="grdDividendHistory" runat="server" Width="100%" /></td></tr>
    <tr valign="top"><td>
      <asp:Label ID="Label11" runat="server" Text="Top Holdings" CssClass="trebeuchet11bold" /> <asp:Label ID="lblAssetDate" runat="server" /><br />
      <asp:Label ID="Label13" runat="server" Text="Top 5 Holdings:" /> <asp:Label ID="lblTopHoldings" runat="server" />
      <igtbl:UltraWebGrid ID="grdCompanyAllocation" runat="server" Width="100%" />
      <igchart:UltraChart ID="ultraChartCompany" runat="server" Width="100%" /></td>
    <td><asp:Label ID="Label12" runat="server" Text="Sectors" CssClass="trebeuchet11bold" /> <asp:Label ID="lblAssetDateSector" runat="server" /><br />
      <asp:Label ID="Label15" runat="server" Text="Top 3 Sectors:" /> <asp:Label ID="lblTopSector" runat="server" />
      <igtbl:UltraWebGrid ID="grdSectorAllocation" runat="server" Width="100%" />
      <igchart:UltraChart ID="ultraChartSector" runat="server" Width="100%" /></td></tr>
    <tr valign="top"><td colspan="2">
      <iframe id="Frame2" src="BenchmarkSnap.aspx" width="100%" height="420" frameborder="0"></iframe></td></tr>
    <tr valign="top"><td>
      <table width="100%">
        <tr><td class="trebeuchet11bold" colspan="2"><asp:Label ID="Label16" runat="server" Text="AMC" /></td></tr>
        <tr><td>Address</td><td><asp:TextBox ID="txtAdd1" runat="server" ReadOnly="true" Width="95%" /><br />
          <asp:TextBox ID="txtAdd2" runat="server" ReadOnly="true" Width="95%" /><br />
          <asp:TextBox ID="txtAdd3" runat="server" ReadOnly="true" Width="95%" /></td></tr>
        <tr><td>Telephone</td><td><asp:TextBox ID="txtTele" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Fax</td><td><asp:TextBox ID="txtFax" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>E-mail</td><td><asp:TextBox ID="txtEmail" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Web site</td><td><asp:TextBox ID="txtWebsite" runat="server" ReadOnly="true" /></td></tr>
      </table></td>
    <td>
      <table width="100%">
        <tr><td class="trebeuchet11bold" colspan="2"><asp:Label ID="Label17" runat="server" Text="Registrar" /></td></tr>
        <tr><td><asp:Label ID="lblRegi" runat="server" Text="Name" /></td><td><asp:Label ID="lblRegitrar" runat="server" /></td></tr>
        <tr><td>Address</td><td><asp:TextBox ID="txtRegiAdd1" runat="server" ReadOnly="true" Width="95%" /><br />
          <asp:TextBox ID="txtRegiAdd2" runat="server" ReadOnly="true" Width="95%" /><br />
          <asp:TextBox ID="txtRegiAdd3" runat="server" ReadOnly="true" Width="95%" /><br />
          <asp:TextBox ID="txtRegiAdd4" runat="server" ReadOnly="true" Width="95%" /></td></tr>
        <tr><td>Telephone</td><td><asp:TextBox ID="txtRegiTele" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>E-mail</td><td><asp:TextBox ID="txtRegiEmail" runat="server" ReadOnly="true" /></td></tr>
      </table></td></tr>
  </table>
</form>
</body>
</html>
