<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.FlashADManager" %>
<html>
<head><meta charset="utf-8" /><title>Flash 广告管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<a href="FlashAD.aspx">添加 Flash 广告</a>
	<asp:DataGrid ID="dgFlash" runat="server" AutoGenerateColumns="false" DataKeyField="FlashID" AllowPaging="true" PageSize="20">
		<Columns>
			<asp:TemplateColumn HeaderText="图片">
				<ItemTemplate><img src="../Upload/flashAD/<%# Eval("FlashImg") %>" height="60" alt="" /></ItemTemplate>
			</asp:TemplateColumn>
			<asp:BoundColumn DataField="FlashLink" HeaderText="链接" />
			<asp:TemplateColumn HeaderText="排序">
				<ItemTemplate><input name="sort<%# Container.ItemIndex + 1 %>" value="<%# Eval("Sort") %>" size="4" /></ItemTemplate>
			</asp:TemplateColumn>
			<asp:TemplateColumn>
				<ItemTemplate><a href="FlashAD.aspx?FlashID=<%# Eval("FlashID") %>">修改</a></ItemTemplate>
			</asp:TemplateColumn>
			<asp:ButtonColumn CommandName="Delete" Text="删除" />
		</Columns>
	</asp:DataGrid>
	<asp:Button ID="btnSaveSort" runat="server" Text="保存排序" />
</form>
</body>
</html>
