<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.NavBar" %>
<div>
	<a href="Default.aspx"><%= GetNavName(1) %></a> |
	<a href="List.aspx"><%= GetNavName(2) %></a> |
	<a href="Price.aspx"><%= GetNavName(3) %></a> |
	<a href="List.aspx?CatID=19"><%= GetNavName(4) %></a> |
	<a href="NewsList.aspx?id=12"><%= GetNavName(5) %></a> |
	<a href="NewsList.aspx?id=13"><%= GetNavName(6) %></a> |
	<a href="NewsList.aspx?id=14"><%= GetNavName(7) %></a> |
	<a href="NewsList.aspx?id=16"><%= GetNavName(8) %></a> |
	<a href="<%= quasalin.WebUtils.UseBBS() %>"><%= GetNavName(9) %></a> |
	<a href="List.aspx?CatID=18"><%= GetNavName(10) %></a>
</div>
<% BindTopNav(); %>
<asp:DataList ID="dlTopNav" runat="server" RepeatDirection="Horizontal">
	<ItemTemplate><a href='List.aspx?CatID=<%# Eval("CategoryID") %>'><%# Eval("Name") %></a></ItemTemplate>
</asp:DataList>
