<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Price" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= config.SiteTitle %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<asp:DataList ID="dlProducts" runat="server">
	<ItemTemplate>
		<a href='Show.aspx?PID=<%# Eval("ProductID") %>'><%# Eval("Name") %></a>
		<%# GetResourceString("MarketPrice") %><%# quasalin.WebUtils.GetCurrency(Eval("MarketPrice").ToString()) %>
		<%# GetResourceString("MemberPrice") %><%# quasalin.WebUtils.GetCurrency(getMemberPrice(Eval("ProductID").ToString()).ToString()) %>
	</ItemTemplate>
</asp:DataList>
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
