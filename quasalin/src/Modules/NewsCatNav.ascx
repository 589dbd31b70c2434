<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.NewsCatNav" %>
<div><b><%= GetResourceString("NewsCategory") %></b></div>
<% BindLeftNewsNav(); %>
<asp:DataList ID="dlLeftNav" runat="server">
	<ItemTemplate><a href='NewsCat.aspx?CatID=<%# Eval("CategoryID") %>'><%# Eval("CategoryName") %></a></ItemTemplate>
</asp:DataList>
