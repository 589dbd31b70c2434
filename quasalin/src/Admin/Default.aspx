<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin._Default" %>
<html>
<head><meta charset="utf-8" /><title>管理后台</title></head>
<frameset cols="180,*">
	<frame name="left" src="Left.aspx" />
	<frame name="main" src="Main.aspx" />
</frameset>
</html>
