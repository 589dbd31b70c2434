<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.DownCatNav" %>
<div><b><%= GetResourceString("SoftCategory") %></b></div>
<% BindDownCatNavTopCategory(); %>
<asp:Repeater ID="rptTopCategory" runat="server">
	<ItemTemplate><%# Eval("CategoryName") %> (<%# Eval("SoftwareNum") %>)<br /></ItemTemplate>
</asp:Repeater>
