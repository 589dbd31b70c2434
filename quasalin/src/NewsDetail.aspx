<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.NewsDetail" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Helper" Src="Modules/Helper.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= article.Title %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<table width="100%">
	<tr valign="top">
		<td width="20%"><%= BindLeftNav() %></td>
		<td>
			<div><a href='NewsList.aspx?id=<%= article.ArticleCategoryID %>'><%= GetNewsCategoryName("") %></a></div>
			<h2><%= article.Title %></h2>
			<div><%= article.AddTime.ToString(GetResourceString("DateTimeFormatYMD")) %></div>
			<div><%= article.Content %></div>
			<div><%= PrevNextPage() %></div>
		</td>
	</tr>
</table>
<uc:Helper ID="ucHelper" runat="server" />
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
