<%@ Page Language="C#" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Guest" Src="Modules/Guest.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= quasalin.WebUtils.GetString("Guest") %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<uc:Guest ID="ucGuest" runat="server" />
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
