<%@ Page Language="C#" %>
<p>An application error has occurred.</p>
