<%@ Page Language="C#" %>
<html><body><p>Served by the Page route.</p></body></html>
