<%@ Control Language="C#" AutoEventWireup="true" Codebehind="FooterControl.ascx.cs" Inherits="Bralerio.Web.UI.MF.FooterControl" %>
<div class="footer">
  <asp:Label ID="lbl1" runat="server" /><asp:Label ID="lbl2" runat="server" />
  &nbsp;&nbsp;<asp:Label ID="lbl3" runat="server" /><asp:Label ID="lbl4" runat="server" />
</div>
