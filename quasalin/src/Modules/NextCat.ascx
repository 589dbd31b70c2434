<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.NextCat" %>
<asp:Repeater ID="rptNextCategory" runat="server">
	<ItemTemplate><a href='List.aspx?CatID=<%# Eval("CategoryID") %>'><%# Eval("Name") %></a> </ItemTemplate>
</asp:Repeater>
