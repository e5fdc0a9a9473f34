<%@ Page Language="C#" %>
<html><body><p>An application error has occurred. Please try again later.</p></body></html>
