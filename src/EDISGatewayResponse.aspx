<%@ Page Language="C#" %>
<html><body><p>Status: <%: Request.QueryString["status"] %></p><p>Error: <%: Request.QueryString["expError"] %></p></body></html>
