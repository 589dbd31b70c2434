<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.Left" %>
<html>
<head><meta charset="utf-8" /><title>管理菜单</title></head>
<body>
<ul>
<% if (IsPowerIncluded("SystemConfig")) { %><li><a href="SystemConfig.aspx" target="main">系统设置</a></li><% } %>
<% if (IsPowerIncluded("Currency")) { %><li><a href="Currency.aspx?Action=Manage" target="main">货币管理</a></li><% } %>
<% if (IsPowerIncluded("Email")) { %><li><a href="Email.aspx?type=1" target="main">邮件模板</a></li><% } %>
<% if (IsPowerIncluded("IP")) { %><li><a href="FiltrateIP.aspx" target="main">IP 过滤</a></li><% } %>
<% if (IsPowerIncluded("Link")) { %><li><a href="Link.aspx?type=pass" target="main">友情链接</a></li><% } %>
<% if (IsPowerIncluded("HelpCategory")) { %><li><a href="HelpCategory.aspx" target="main">帮助分类</a></li><% } %>
<% if (IsPowerIncluded("Help")) { %><li><a href="Help.aspx" target="main">帮助管理</a></li><% } %>
<% if (IsPowerIncluded("Product")) { %><li><a href="ProductAdd.aspx" target="main">添加商品</a></li><% } %>
<% if (IsPowerIncluded("Review")) { %><li><a href="Review.aspx?type=product" target="main">商品评论</a></li><li><a href="Review.aspx?type=guest" target="main">留言管理</a></li><% } %>
<% if (IsPowerIncluded("FlashAD")) { %><li><a href="FlashADManager.aspx" target="main">Flash 广告</a></li><% } %>
<% if (IsPowerIncluded("SystemBackup")) { %><li><a href="SystemBackup.aspx" target="main">数据备份</a></li><% } %>
<% if (IsPowerIncluded("CreateStaticPage")) { %><li><a href="CreateStaticPage.aspx" target="main">生成静态页</a></li><% } %>
</ul>
</body>
</html>
