<%@ Page Language="C#" %>
<html>
<head><meta charset="utf-8" /><title>管理后台</title></head>
<body>
<h2>管理后台</h2>
<div><%= new quasalin.Utility.ConfigDB().GetSystemConfig().SiteName %></div>
</body>
</html>
