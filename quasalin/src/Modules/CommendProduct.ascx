<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.CommendProduct" %>
<div><%= GetTitlePic("", GetResourceString("CommendProduct")) %></div>
<% BindCommendProductList(config.CommendProductSizeInIndex); %>
<asp:DataList ID="dlCommendProductts" runat="server" Visible="false" RepeatColumns="4">
	<ItemTemplate>
		<a href='Show.aspx?PID=<%# Eval("ProductID") %>'><img src='upload/<%# Eval("ThumbnailImg") %>' alt="" border="0" /><br /><%# Eval("Name") %></a><br />
		<%# GetResourceString("MarketPrice") %><%# GetCurrency() %><%# Eval("MarketPrice", "{0:f}") %><br />
		<%# GetResourceString("MemberPrice") %><%# GetCurrency() %><%# getMemberPrice(Eval("ProductID").ToString()).ToString("f") %><br />
		<%# GetAliPayButton(Eval("ProductID").ToString()) %>
	</ItemTemplate>
</asp:DataList>
