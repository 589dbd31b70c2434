<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Step2" EnableSessionState="false" %>
<html>
<head><meta charset="utf-8" /><title>安装向导 - 创建数据库</title>
<script type="text/javascript">
var answers = ["虚拟目录下没有 Install 目录，请检查虚拟目录!", "无法连接数据库，请检查服务器和数据库名!", "无法写入 web.config，请检查文件权限!", "安装成功!"];
function setup(form) {
	var query = "";
	for (var i = 0; i < form.elements.length; i++)
		if (form.elements[i].name) query += "&" + form.elements[i].name + "=" + encodeURIComponent(form.elements[i].value);
	var xhr = new XMLHttpRequest();
	xhr.open("GET", "Step2.aspx?" + query.substring(1), true);
	xhr.onload = function () {
		var text = xhr.responseText, alerted = /alert\("([^"]*)"\)/.exec(text);
		if (alerted) alert(alerted[1]);
		document.getElementById("msg").innerHTML = answers[text.charAt(text.length - 1)] || text;
	};
	xhr.send();
	return false;
}
</script>
</head>
<body>
<h2>第二步：创建数据库</h2>
<form method="get" action="Step2.aspx" onsubmit="return setup(this)">
	<input type="hidden" name="type" value="setup" />
	<table>
		<tr><td>虚拟目录</td><td><input type="text" name="virtual" value="" /></td></tr>
		<tr><td>数据库服务器</td><td><input type="text" name="ip" value="App_Data" /></td></tr>
		<tr><td>数据库名</td><td><input type="text" name="name" value="quasalin.db" /></td></tr>
		<tr><td>帐号</td><td><input type="text" name="account" value="" /></td></tr>
		<tr><td>密码</td><td><input type="password" name="pass" value="" /></td></tr>
	</table>
	<input type="submit" value="安装" />
</form>
<div id="msg"></div>
</body>
</html>
