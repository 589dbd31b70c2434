<%@ Page Language="C#" AutoEventWireup="false" ValidateRequest="false" Inherits="quasalin.Admin.SystemConfig" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="quasalin" %>
<html>
<head><meta charset="utf-8" /><title>系统设置</title>
<script>
function ShopStop(){document.getElementById('trStopWords').style.display=document.getElementById('ddlShopStop').value=='1'?'':'none'}
function CacheTime(){document.getElementById('trCacheTime').style.display=document.getElementById('ddlUseCache').value=='1'?'':'none'}
</script>
</head>
<body>
<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
	<table>
		<tr><td>网站名称*</td><td><asp:TextBox ID="txtSiteName" runat="server" /></td></tr>
		<tr><td>网站标题</td><td><asp:TextBox ID="txtSiteTitle" runat="server" /></td></tr>
		<tr><td>网站地址</td><td><asp:TextBox ID="txtSiteUrl" runat="server" /></td></tr>
		<tr><td>公司名称</td><td><asp:TextBox ID="txtCompanyName" runat="server" /></td></tr>
		<tr><td>联系人</td><td><asp:TextBox ID="txtLinkman" runat="server" /></td></tr>
		<tr><td>电话</td><td><asp:TextBox ID="txtPhone" runat="server" /></td></tr>
		<tr><td>手机</td><td><asp:TextBox ID="txtMobile" runat="server" /></td></tr>
		<tr><td>电子邮件</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
		<tr><td>邮编</td><td><asp:TextBox ID="txtPostalcode" runat="server" /></td></tr>
		<tr><td>地址</td><td><asp:TextBox ID="txtAddress" runat="server" /></td></tr>
		<tr><td>网站标志</td><td><FTB:FreeTextBox ID="ftbLogo" runat="server" /></td></tr>
		<tr><td>版权信息</td><td><FTB:FreeTextBox ID="ftbCopyright" runat="server" /></td></tr>
		<tr><td>头部广告</td><td><FTB:FreeTextBox ID="ftbAD" runat="server" /></td></tr>
		<tr><td>Meta 描述</td><td><asp:TextBox ID="txtMetaDesc" runat="server" /></td></tr>
		<tr><td>Meta 关键字</td><td><asp:TextBox ID="txtMetaKeywords" runat="server" /></td></tr>
		<tr><td>暂停营业</td><td><asp:DropDownList ID="ddlShopStop" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList></td></tr>
		<tr id="trStopWords"><td>暂停说明</td><td><asp:TextBox ID="txtShopStopWords" runat="server" /></td></tr>
		<tr><td>积分单位</td><td><asp:DropDownList ID="ddlScores" runat="server"><asp:ListItem>0</asp:ListItem><asp:ListItem>1</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>100</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td>前台语言</td><td><asp:DropDownList ID="ddlLanguages" runat="server"><asp:ListItem Value="zh-cn">简体中文</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td>模板</td><td><asp:DropDownList ID="ddlTemplates" runat="server" /></td></tr>
		<tr><td>使用缓存</td><td><asp:DropDownList ID="ddlUseCache" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList></td></tr>
		<tr id="trCacheTime"><td>缓存时间</td><td><asp:TextBox ID="txtCacheTime" runat="server" /></td></tr>
		<tr><td>静态页面</td><td><asp:DropDownList ID="ddlhtml" runat="server"><asp:ListItem Value="">动态</asp:ListItem><asp:ListItem Value="html">静态</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td>每页商品数*</td><td><asp:TextBox ID="txtProductPageSize" runat="server" /></td></tr>
		<tr><td>允许申请链接</td><td><asp:DropDownList ID="ddlLinkAllowApply" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td>链接标志高*</td><td><asp:TextBox ID="txtLinkLogoHeight" runat="server" /></td></tr>
		<tr><td>链接标志宽*</td><td><asp:TextBox ID="txtLinkLogoWidth" runat="server" /></td></tr>
		<tr><td>首页公告数*</td><td><asp:TextBox ID="txtBulletinSizeInIndex" runat="server" /></td></tr>
		<tr><td>首页推荐商品数*</td><td><asp:TextBox ID="txtCommendProductSizeInIndex" runat="server" /></td></tr>
		<tr><td>首页热卖商品数*</td><td><asp:TextBox ID="txtHotProductSizeInIndex" runat="server" /></td></tr>
		<tr><td>首页新品数*</td><td><asp:TextBox ID="txtNewProductSizeInIndex" runat="server" /></td></tr>
		<tr><td>首页特价商品数*</td><td><asp:TextBox ID="txtDiscountProductSizeInIndex" runat="server" /></td></tr>
		<tr><td>首页商品类别</td><td><asp:TextBox ID="txtDefaultCategory" runat="server" /> (类别编号，以 | 分隔)</td></tr>
		<tr><td>SMTP 服务器</td><td><asp:TextBox ID="txtSmtpServer" runat="server" /></td></tr>
		<tr><td>SMTP 端口</td><td><asp:TextBox ID="txtSmtpPort" runat="server" /></td></tr>
		<tr><td>SMTP 帐号</td><td><asp:TextBox ID="txtSmtpAccount" runat="server" /></td></tr>
		<tr><td>SMTP 密码</td><td><asp:TextBox ID="txtSmtpPassword" runat="server" /></td></tr>
		<tr><td>发件邮箱</td><td><asp:TextBox ID="txtSmtpMailbox" runat="server" /></td></tr>
		<tr><td>SMTP 验证</td><td><asp:DropDownList ID="ddlSmtpValidation" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td>库存报警</td><td><asp:RadioButton ID="rb1" runat="server" GroupName="StorageAlert" Text="不处理" /> <asp:RadioButton ID="rb2" runat="server" GroupName="StorageAlert" Text="清理购物车" /> <asp:RadioButton ID="rb3" runat="server" GroupName="StorageAlert" Text="清理购物车和收藏夹" /></td></tr>
		<tr><td>留言审核</td><td><asp:DropDownList ID="ddlReviewPass" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td>后台登录验证码</td><td><asp:DropDownList ID="ddlCode" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td>其它设置</td><td><asp:DropDownList ID="Dropdownlist1" runat="server" AutoPostBack="true"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList>
			<asp:RadioButton ID="RadioButton1" runat="server" GroupName="Other" Text="选项一" Visible="false" /> <asp:RadioButton ID="RadioButton2" runat="server" GroupName="Other" Text="选项二" Visible="false" /></td></tr>
		<tr><td>会员才显示价格</td><td><asp:DropDownList ID="ddlMemberShowPrice" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td>安全码</td><td><asp:TextBox ID="txtsafecode" runat="server" /> <asp:LinkButton ID="lkb_code" runat="server">生成新安全码</asp:LinkButton></td></tr>
		<tr><td>短信帐号</td><td><asp:TextBox ID="txtMessageUser" runat="server" /> 剩余短信：<%= messageNum %></td></tr>
		<tr><td>短信密码</td><td><asp:TextBox ID="txtMessagePW" runat="server" /></td></tr>
		<tr><td>接收手机</td><td><asp:TextBox ID="txtMobileNum" runat="server" /></td></tr>
		<tr><td>启用 UKey</td><td><asp:CheckBox ID="cbxUKeyEnabled" runat="server" /></td></tr>
		<tr><td>水印文字</td><td><asp:TextBox ID="txtWatermarkWord" runat="server" /></td></tr>
		<tr><td>大图水印 (.gif)</td><td><input type="file" id="File1" runat="server" /></td></tr>
		<tr><td>小图水印 (.gif)</td><td><input type="file" id="File2" runat="server" /></td></tr>
		<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="保存" /> <asp:Button ID="btnCancel" runat="server" Text="取消" /></td></tr>
	</table>
</form>
</body>
</html>
