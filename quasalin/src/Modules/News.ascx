<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.News" %>
<div><b><%= GetResourceString("News") %></b></div>
<% BindNews(0, 10); %>
<asp:DataList ID="dlNews" runat="server">
	<ItemTemplate><a href='NewsShow.aspx?NewsID=<%# Eval("ArticleID") %>'><%# Eval("Title") %></a> [<%# Eval("AddTime", "{0:yyyy-MM-dd}") %>]</ItemTemplate>
</asp:DataList>
