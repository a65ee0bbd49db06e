<%@ Control Language="C#" AutoEventWireup="true" Codebehind="HeaderControl.ascx.cs" Inherits="Bralerio.Web.UI.MF.HeaderControl" %>
<table id="Table5" runat="server" width="100%" class="header">
  <tr>
    <td><asp:Image ID="customerLogo" runat="server" AlternateText="" /></td>
    <td align="right">
      <asp:Label ID="lblDistributorName" runat="server" CssClass="trebeuchet13black" /><br />
      <asp:Label ID="lblHeader" runat="server" CssClass="trebeuchet11black" /><br />
      <asp:Label ID="lblWebInfo" runat="server" CssClass="trebeuchet11black" />
    </td>
  </tr>
</table>
