<%@ Page Language="C#" %>
<p>Status: <%: Request.QueryString["status"] %></p><p>Error: <%: Request.QueryString["expError"] %></p>
