<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.LoginCode" %>
