<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ReportFilter.aspx.cs" Inherits="Bralerio.Web.UI.MF.ReportFilter" %>
<html>
<head><title>Report period</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="reportFilter" runat="server">
  <table>
    <tr><td>From</td><td><igsch:WebDateChooser ID="tranFromDate" runat="server" />
      <asp:RequiredFieldValidator ID="fromDtReqValid" runat="server" ControlToValidate="tranFromDate" ErrorMessage="Please enter the From date" Text="*" CssClass="error" /></td></tr>
    <tr><td>To</td><td><igsch:WebDateChooser ID="tranToDate" runat="server" />
      <asp:RequiredFieldValidator ID="toDtReqValid" runat="server" ControlToValidate="tranToDate" ErrorMessage="Please enter the To date" Text="*" CssClass="error" /></td></tr>
    <tr><td></td><td><asp:CompareValidator ID="dtCompare" runat="server" ControlToValidate="tranFromDate" ControlToCompare="tranToDate" Operator="LessThanEqual" Type="Date" ErrorMessage="The From date must not be after the To date" Text="*" CssClass="error" />
      <asp:Button ID="btnPreview" runat="server" Text="Preview" OnClick="btnPreview_Click" /></td></tr>
  </table>
  <asp:ValidationSummary ID="datefilterValidationSummary" runat="server" CssClass="error" />
  <asp:Label ID="lblMessage" runat="server" CssClass="error" />
</form>
</body>
</html>
