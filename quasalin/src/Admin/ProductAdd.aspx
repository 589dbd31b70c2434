<%@ Page Language="C#" AutoEventWireup="false" ValidateRequest="false" Inherits="quasalin.Admin.ProductAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="quasalin" %>
<html>
<head><meta charset="utf-8" /><title>商品</title>
<script>
function SetThumbnail() { document.getElementById('txtPicWidth').disabled = !document.getElementById('cbxFromBigPic').checked; }
function CheckAlert() { document.getElementById('txtMininum').disabled = !document.getElementById('cbxNeedAlert').checked; }
function SelectFieldValue(i) {
	var list = document.getElementById('dlProductFields').getElementsByTagName('select')[i];
	document.getElementById(list.id.replace('ddlFieldValues', 'txtFieldValue')).disabled = list.value != '0';
}
</script>
</head>
<body>
<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
	<h3><asp:Label ID="lblTitleInfo" runat="server" Text="商品添加" /></h3>
	<table>
		<tr><td>商品名称</td><td><asp:TextBox ID="txtName" runat="server" Columns="50" /></td></tr>
		<tr><td>商品分类</td><td><asp:ListBox ID="lbxCategories" runat="server" SelectionMode="Multiple" Rows="8" AutoPostBack="true" /></td></tr>
		<tr><td>商品编号</td><td><asp:TextBox ID="txtProductNo" runat="server" /></td></tr>
		<tr><td>品牌</td><td><asp:TextBox ID="txtBrand" runat="server" /></td></tr>
		<tr><td>简介</td><td><asp:TextBox ID="txtShortDesc" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
		<tr><td>单位</td><td><asp:TextBox ID="txtUnit" runat="server" Text="件" /></td></tr>
		<tr><td>单位重量</td><td><asp:TextBox ID="txtWeight" runat="server" Text="0" /></td></tr>
		<tr><td>市场价格</td><td><asp:TextBox ID="txtMarketPrice" runat="server" /></td></tr>
		<tr><td>会员价格</td><td><asp:TextBox ID="txtMemberPrice" runat="server" /></td></tr>
		<tr><td>积分</td><td><asp:TextBox ID="txtScore" runat="server" Text="0" /></td></tr>
		<tr><td>最低购买量</td><td><asp:TextBox ID="txtMin" runat="server" Text="1" /></td></tr>
		<tr><td>商品属性</td><td>
			<asp:DataList ID="dlProductFields" runat="server" DataKeyField="FieldID">
				<ItemTemplate><%# Eval("FieldName") %> <asp:DropDownList ID="ddlFieldValues" runat="server" /> <asp:TextBox ID="txtFieldValue" runat="server" /></ItemTemplate>
			</asp:DataList>
			<asp:DataList ID="dlChoice" runat="server" DataKeyField="FieldID">
				<ItemTemplate><%# Eval("FieldName") %> <%# GetCustomChoice(Container.ItemIndex) %></ItemTemplate>
			</asp:DataList>
			<asp:Label ID="lblCustomField" runat="server" />
		</td></tr>
		<tr><td>商品大图</td><td><input id="File2" type="file" runat="server" /></td></tr>
		<tr><td>缩略图</td><td><input id="File1" type="file" runat="server" />
			<asp:CheckBox ID="cbxFromBigPic" runat="server" Text="由大图生成，宽度" /> <asp:TextBox ID="txtPicWidth" runat="server" Text="120" Columns="5" /></td></tr>
		<tr><td>水印</td><td><asp:RadioButton ID="rbNoWatermark" runat="server" GroupName="watermark" Text="无" Checked="true" />
			<asp:RadioButton ID="rbPicWatermark" runat="server" GroupName="watermark" Text="图片水印" />
			<asp:RadioButton ID="rbFontWatermark" runat="server" GroupName="watermark" Text="文字水印" /></td></tr>
		<tr><td>相关图片</td><td>
			<asp:DataGrid ID="dgRelatedImgs" runat="server" AutoGenerateColumns="false" DataKeyField="img" ShowHeader="false">
				<Columns>
					<asp:TemplateColumn><ItemTemplate><img src="../Upload/relatedImgs/<%# Eval("img") %>" height="60" alt="" /> <%# Eval("img") %></ItemTemplate></asp:TemplateColumn>
					<asp:ButtonColumn CommandName="Delete" Text="删除" />
				</Columns>
			</asp:DataGrid>
			<input type="file" name="relatedImg1" /><br /><input type="file" name="relatedImg2" /><br /><input type="file" name="relatedImg3" />
		</td></tr>
		<tr><td>库存</td><td>现有 <asp:Label ID="lblStorage" runat="server" Text="0" />，最新入库数量 <asp:TextBox ID="txtStorage" runat="server" Text="0" Columns="5" />
			<asp:CheckBox ID="cbxNeedAlert" runat="server" Text="库存警告，数量" /> <asp:TextBox ID="txtMininum" runat="server" Text="0" Columns="5" /></td></tr>
		<tr><td>选项</td><td><asp:CheckBox ID="cbxForSale" runat="server" Text="上架" Checked="true" />
			<asp:CheckBox ID="cbxIsCard" runat="server" Text="虚拟商品" />
			<asp:CheckBox ID="cbxCommend" runat="server" Text="推荐" />
			<asp:CheckBox ID="cbxSpecialOffer" runat="server" Text="特价" />
			<asp:CheckBox ID="cbxHot" runat="server" Text="热卖" />
			<asp:CheckBox ID="cbxCanReview" runat="server" Text="允许评论" Checked="true" />
			<asp:CheckBox ID="cbxDiscount" runat="server" Text="折扣" /></td></tr>
		<tr><td>详细介绍</td><td><FTB:FreeTextBox ID="ftbContent" runat="server" /></td></tr>
		<tr><td>关联商品</td><td>
			<asp:DataGrid ID="dgAbout" runat="server" AutoGenerateColumns="false" DataKeyField="ProductID">
				<Columns>
					<asp:TemplateColumn><ItemTemplate><asp:CheckBox ID="chkItem1" runat="server" /></ItemTemplate></asp:TemplateColumn>
					<asp:BoundColumn DataField="Name" HeaderText="商品" />
				</Columns>
			</asp:DataGrid>
			<asp:TextBox ID="txtAboutKey" runat="server" /> <asp:Button ID="btnAbout" runat="server" Text="搜索商品" />
			<asp:DataGrid ID="dgProductList" runat="server" AutoGenerateColumns="false" DataKeyField="ProductID">
				<Columns>
					<asp:TemplateColumn>
						<HeaderTemplate><asp:CheckBox ID="chkAll" runat="server" /></HeaderTemplate>
						<ItemTemplate><asp:CheckBox ID="chkItem" runat="server" /></ItemTemplate>
					</asp:TemplateColumn>
					<asp:BoundColumn DataField="Name" HeaderText="商品" />
				</Columns>
			</asp:DataGrid>
		</td></tr>
		<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="保存" /> <asp:Button ID="btnCancel" runat="server" Text="取消" /></td></tr>
	</table>
</form>
</body>
</html>
