<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.NewsShow" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Helper" Src="Modules/Helper.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<%@ Register TagPrefix="uc" TagName="NewsCatNav" Src="Modules/NewsCatNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="News" Src="Modules/News.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= article.Title %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<table width="100%">
	<tr valign="top">
		<td width="20%"><uc:NewsCatNav ID="ucNewsCatNav" runat="server" /><uc:News ID="ucNews" runat="server" /></td>
		<td>
			<div><a href='NewsCat.aspx?CatID=<%= article.CategoryID %>'><%= category.CategoryName %></a></div>
			<h2><%= article.Title %></h2>
			<div><%= article.AddTime.ToString(GetResourceString("DateTimeFormatYMD")) %></div>
			<% if (article.images != "") { %><div><img src='<%= article.images %>' alt='' /></div><% } %>
			<div><%= article.Content %></div>
		</td>
	</tr>
</table>
<uc:Helper ID="ucHelper" runat="server" />
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
