<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Show" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= product.Name %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<h2><%= product.Name %></h2>
<div><img src='upload/<%= product.ProductImg %>' alt='' /></div>
<div><%= product.ProductNo %> <%= product.Brand %> <%= product.Unit %></div>
<div><%= GetResourceString("MarketPrice") %><%= quasalin.WebUtils.GetCurrency(product.MarketPrice.ToString()) %></div>
<div><%= GetResourceString("MemberPrice") %><%= quasalin.WebUtils.GetCurrency(getMemberPrice(product.ProductID.ToString()).ToString()) %></div>
<div><%= product.ShortDesc %></div>
<div><%= product.Description %></div>
<% foreach (string img in (product.RelatedImgs ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) { %><img src='upload/relatedImgs/<%= img %>' alt='' /><% } %>
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
