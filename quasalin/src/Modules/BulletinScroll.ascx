<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.BulletinScroll" %>
<marquee direction="up" scrollamount="1" onmouseover="this.stop()" onmouseout="this.start()">
<asp:Repeater ID="rptBulletin" runat="server">
	<ItemTemplate><a href='Bulletin.aspx?id=<%# Eval("ArticleID") %>'><%# Eval("Title") %></a> [<%# Eval("AddTime", "{0:yyyy-MM-dd}") %>]<br /></ItemTemplate>
</asp:Repeater>
</marquee>
