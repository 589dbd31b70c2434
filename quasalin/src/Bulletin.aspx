<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Bulletin" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= bulletin.Title %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<h2><%= bulletin.Title %></h2>
<div><%= bulletin.AddTime.ToString(quasalin.WebUtils.GetString("DateTimeFormatYMD")) %></div>
<div><%= bulletin.Content %></div>
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
