<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.Helper" %>
<%= GetHelp("#cccccc", "#ffffff", "#eeeeee", "#000000", "#000000") %>
