<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.ListOther" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="CatNav" Src="Modules/CatNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="LeftNav" Src="Modules/LeftNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="LeftNavTop2Level" Src="Modules/LeftNavTop2Level.ascx" %>
<%@ Register TagPrefix="uc" TagName="LeftAD" Src="Modules/LeftAD.ascx" %>
<%@ Register TagPrefix="uc" TagName="NextCat" Src="Modules/NextCat.ascx" %>
<%@ Register TagPrefix="uc" TagName="Helper" Src="Modules/Helper.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<html>
<head>
<meta charset="utf-8" />
</head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<div><%= GetCurrentPosition() %></div>
<table width="100%">
	<tr valign="top">
		<td width="20%">
			<uc:CatNav ID="ucCatNav" runat="server" />
			<uc:LeftNav ID="ucLeftNav" runat="server" />
			<uc:LeftNavTop2Level ID="ucLeftNavTop2Level" runat="server" />
			<uc:LeftAD ID="ucLeftAD" runat="server" />
		</td>
		<td>
			<uc:NextCat ID="ucNextCat" runat="server" />
			<% BindProductList(); %>
			<asp:DataList ID="dlProducts" runat="server" RepeatColumns="4">
				<ItemTemplate>
					<a href='Show.aspx?PID=<%# Eval("ProductID") %>'><img src='upload/<%# Eval("ThumbnailImg") %>' alt="" border="0" /><br /><%# Eval("Name") %></a><br />
					<%# GetResourceString("MarketPrice") %><%# quasalin.WebUtils.GetCurrency(Eval("MarketPrice").ToString()) %><br />
					<%# GetResourceString("MemberPrice") %><%# quasalin.WebUtils.GetCurrency(Eval("MemberPrice").ToString()) %>
				</ItemTemplate>
			</asp:DataList>
		</td>
	</tr>
</table>
<uc:Helper ID="ucHelper" runat="server" />
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
