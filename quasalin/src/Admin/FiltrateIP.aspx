<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.FiltrateIP" %>
<html>
<head><meta charset="utf-8" /><title>IP 过滤</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<p>IP：<asp:TextBox ID="txtIP" runat="server" /> <asp:Button ID="btnSubmit" runat="server" Text="添加" /></p>
	<asp:DataGrid ID="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="FiltrateIPID" AllowPaging="true" PageSize="10">
		<PagerStyle Mode="NumericPages" />
		<Columns>
			<asp:BoundColumn DataField="IP" HeaderText="IP" />
			<asp:BoundColumn DataField="AddTime" HeaderText="添加时间" />
			<asp:ButtonColumn Text="删除" CommandName="Delete" ButtonType="PushButton" />
		</Columns>
	</asp:DataGrid>
</form>
</body>
</html>
