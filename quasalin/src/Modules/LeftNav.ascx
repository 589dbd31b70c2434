<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.LeftNav" %>
<div><%= GetTitlePic("", GetResourceString("ProductCategory")) %></div>
<% BindLeftNavTopCategory(); %>
<asp:Repeater ID="rptTopCategory" runat="server">
	<ItemTemplate><a href='List.aspx?CatID=<%# Eval("CategoryID") %>'><b><%# Eval("Name") %></b></a> </ItemTemplate>
</asp:Repeater>
<% BindLeftNav(); %>
<asp:DataList ID="dlLeftNav" runat="server">
	<ItemTemplate><%# new string('　', (int)Eval("Depth")) %><a href='List.aspx?CatID=<%# Eval("CategoryID") %>'><%# Eval("Name") %></a> (<%# Eval("ProductNum") %>)</ItemTemplate>
</asp:DataList>
