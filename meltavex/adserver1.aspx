<%@ Page Inherits="meltavex.adserver1" AutoEventWireup="false" %>
