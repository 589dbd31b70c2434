<%@ Page Language="C#" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Bulletin" Src="Modules/Bulletin.ascx" %>
<%@ Register TagPrefix="uc" TagName="BulletinScroll" Src="Modules/BulletinScroll.ascx" %>
<%@ Register TagPrefix="uc" TagName="CommendProduct" Src="Modules/CommendProduct.ascx" %>
<%@ Register TagPrefix="uc" TagName="HotProduct" Src="Modules/HotProduct.ascx" %>
<%@ Register TagPrefix="uc" TagName="NewProduct" Src="Modules/NewProduct.ascx" %>
<%@ Register TagPrefix="uc" TagName="CustomProducts" Src="Modules/CustomProducts.ascx" %>
<%@ Register TagPrefix="uc" TagName="DefaultCat" Src="Modules/DefaultCat.ascx" %>
<%@ Register TagPrefix="uc" TagName="Guest" Src="Modules/Guest.ascx" %>
<%@ Register TagPrefix="uc" TagName="Link" Src="Modules/Link.ascx" %>
<%@ Register TagPrefix="uc" TagName="Poll" Src="Modules/Poll.ascx" %>
<%@ Register TagPrefix="uc" TagName="LoginForm" Src="Modules/LoginForm.ascx" %>
<%@ Register TagPrefix="uc" TagName="News" Src="Modules/News.ascx" %>
<%@ Register TagPrefix="uc" TagName="NewsList" Src="Modules/NewsList.ascx" %>
<%@ Register TagPrefix="uc" TagName="Helper" Src="Modules/Helper.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<%@ Register TagPrefix="uc" TagName="MemberMenu" Src="Modules/MemberMenu.ascx" %>
<%@ Register TagPrefix="uc" TagName="DownCatNav" Src="Modules/DownCatNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="DownHotList" Src="Modules/DownHotList.ascx" %>
<html>
<head>
<meta charset="utf-8" />
<script type="text/javascript">
function pophtml(id) { window.open('pollView.aspx?pollID=' + id, 'poll', 'resizable=yes,scrollbars=yes,width=500,height=400'); }
</script>
</head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<uc:Bulletin ID="ucBulletin" runat="server" />
<div><% string[] flashImgs = quasalin.WebUtils.GetflashADsImg().Split('|'), flashLinks = quasalin.WebUtils.GetflashADsLink().Split('|');
for (int i = 0; i < flashImgs.Length && flashImgs[i] != ""; i++) { %><a href='<%= flashLinks[i] %>'><img src='<%= flashImgs[i] %>' alt='' /></a><% } %></div>
<table width="100%">
	<tr valign="top">
		<td width="20%">
			<uc:LoginForm ID="ucLoginForm" runat="server" />
			<uc:MemberMenu ID="ucMemberMenu" runat="server" />
			<uc:DefaultCat ID="ucDefaultCat" runat="server" />
			<uc:Poll ID="ucPoll" runat="server" />
			<uc:DownCatNav ID="ucDownCatNav" runat="server" />
			<uc:DownHotList ID="ucDownHotList" runat="server" />
		</td>
		<td>
			<uc:CommendProduct ID="ucCommendProduct" runat="server" />
			<uc:NewProduct ID="ucNewProduct" runat="server" />
			<uc:HotProduct ID="ucHotProduct" runat="server" />
			<uc:CustomProducts ID="ucCustomProducts" runat="server" />
		</td>
		<td width="25%">
			<uc:BulletinScroll ID="ucBulletinScroll" runat="server" />
			<uc:News ID="ucNews" runat="server" />
			<uc:NewsList ID="ucNewsList" runat="server" />
			<uc:Guest ID="ucGuest" runat="server" />
			<uc:Link ID="ucLink" runat="server" />
		</td>
	</tr>
</table>
<uc:Helper ID="ucHelper" runat="server" />
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
