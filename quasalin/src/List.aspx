<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.List" %>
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
<title><%= categoryname %></title>
</head>
<body>
<form id="Form1" runat="server">
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<div><%= GetCurrentPosition() %></div>
<div><%= GetResourceString("ShoppingCart") %><%= GetTotalQuantity() %> <%= GetResourceString("CartTotal") %><%= quasalin.WebUtils.GetCurrency(GetTotal()) %></div>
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
			<asp:DataList ID="dlNavList" runat="server" />
			<% BindSubCatList(); %>
			<asp:DataList ID="dlSubCatList" runat="server" RepeatDirection="Horizontal">
				<ItemTemplate><a href='List.aspx?CatID=<%# Eval("CategoryID") %>'><%# Eval("Name") %></a></ItemTemplate>
			</asp:DataList>
			<% BindProductList(); %>
			<asp:DataList ID="dlProducts" runat="server" RepeatColumns="4">
				<ItemTemplate>
					<a href='Show.aspx?PID=<%# Eval("ProductID") %>'><img src='upload/<%# Eval("ThumbnailImg") %>' width='<%# GetStyle(Eval("ThumbnailImg").ToString(), 1, 100, 100) %>' height='<%# GetStyle(Eval("ThumbnailImg").ToString(), 2, 100, 100) %>' alt="" border="0" /><br /><%# Eval("Name") %></a><br />
					<%# GetResourceString("MarketPrice") %><%# quasalin.WebUtils.GetCurrency(Eval("MarketPrice").ToString()) %><br />
					<%# GetResourceString("MemberPrice") %><%# quasalin.WebUtils.GetCurrency(getMemberPrice(Eval("ProductID").ToString()).ToString()) %><br />
					<%# GetAliPayButton(Eval("ProductID").ToString()) %>
				</ItemTemplate>
			</asp:DataList>
			<div>
				<asp:Label ID="lblPagerInfo" runat="server" />
				<asp:HyperLink ID="hplPrev" runat="server"><%= GetResourceString("PrevPage") %></asp:HyperLink>
				<asp:Label ID="lbPage" runat="server" />
				<asp:HyperLink ID="hplNext" runat="server"><%= GetResourceString("NextPage") %></asp:HyperLink>
				<asp:Label ID="lblCurrentPage" runat="server" />
				<asp:Label ID="lblTotalPage" runat="server" />
				<asp:TextBox ID="txtGOPage" runat="server" Columns="3" />
				<asp:Button ID="btnGo" runat="server" Text="GO" OnClientClick="return goPage();" />
				<script type="text/javascript">
				function goPage() {
					var p = parseInt(document.getElementById('<%= txtGOPage.ClientID %>').value);
					if (p > 0 && p <= <%= totalpage %>) location.href = 'List.aspx?CatID=<%= catid %>&Page=' + p;
					return false;
				}
				</script>
			</div>
		</td>
	</tr>
</table>
<uc:Helper ID="ucHelper" runat="server" />
<uc:Footer ID="ucFooter" runat="server" />
</form>
</body>
</html>
