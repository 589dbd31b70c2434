<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.CustomProducts" %>
<% BindCustomProductList(0, 8, "dlCustomProductts", "New"); %>
<asp:DataList ID="dlCustomProductts" runat="server" Visible="false" RepeatColumns="4">
	<HeaderTemplate><b><%# getCategoryName(0, 2) %></b></HeaderTemplate>
	<ItemTemplate>
		<a href='Show.aspx?PID=<%# Eval("ProductID") %>'><img src='upload/<%# Eval("ThumbnailImg") %>' alt="" border="0" /><br /><%# GetProductName(Eval("Name").ToString(), 12) %></a><br />
		<%# GetResourceString("MemberPrice") %><%# GetCurrency() %><%# getMemberPrice(Eval("ProductID").ToString()).ToString("f") %>
	</ItemTemplate>
</asp:DataList>
