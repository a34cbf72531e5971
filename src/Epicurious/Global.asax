<%@ Application Inherits="Epicurious.MvcApplication" %>
