<%@ Application Inherits="PreciseTime.MvcApplication" %>
