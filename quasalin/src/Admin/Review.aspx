<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.Review" %>
<html>
<head><meta charset="utf-8" /><title>评论管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<h3><asp:Label ID="lbTitle" runat="server" Text="商品评论管理" /></h3>
	<asp:DataGrid ID="dgReviews" runat="server" AutoGenerateColumns="false" DataKeyField="ReviewID" AllowPaging="true" PageSize="20">
		<Columns>
			<asp:TemplateColumn>
				<ItemTemplate><asp:CheckBox ID="deleteCheckbox" runat="server" /></ItemTemplate>
			</asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="商品">
				<ItemTemplate><%# GetProductName(Eval("ProductID").ToString()) %></ItemTemplate>
			</asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="内容">
				<ItemTemplate>
					<%# Eval("Name") %> (<%# GetMemberName(Eval("MemberID").ToString()) %>) <%# Eval("Email") %> <%# Eval("AddTime") %><%# GetScore(Eval("Score").ToString()) %>
					<br /><%# Eval("Body") %>
					<br />回复：<%# Eval("Reply") %>
					<br /><%# Eval("Status").ToString() == "1" ? "已审核" : "未审核" %>
				</ItemTemplate>
				<EditItemTemplate>
					<asp:TextBox ID="txtBody" runat="server" TextMode="MultiLine" Rows="4" Columns="60" Text='<%# Eval("Body") %>' />
					<br />回复：<asp:TextBox ID="txtReply" runat="server" TextMode="MultiLine" Rows="4" Columns="60" Text='<%# Eval("Reply") %>' />
					<br /><asp:CheckBox ID="cbxActive" runat="server" Text="审核通过" /> <asp:CheckBox ID="cbxSendEmail" runat="server" Text="邮件通知" />
				</EditItemTemplate>
			</asp:TemplateColumn>
			<asp:EditCommandColumn EditText="编辑" UpdateText="保存" CancelText="取消" />
			<asp:ButtonColumn CommandName="Delete" Text="删除" />
		</Columns>
	</asp:DataGrid>
	<asp:Button ID="btnDelete" runat="server" Text="删除所选" />
</form>
</body>
</html>
