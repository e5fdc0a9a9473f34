<%@ Application ClassName="GlobalApplication" Inherits="ASP.global_asax" %>
