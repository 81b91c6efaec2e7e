<%@ Page Title="One Click" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="src/OneClick.aspx.cs" Inherits="BraroZa.OneClick" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        <a id="OneclickLink" runat="server" href="OneClick.aspx">One Click</a>
        <a id="GroupLink" runat="server" href="Group.aspx">Groups</a>
        <a id="ClassLink" runat="server" href="Classes.aspx">Classes</a>
        <a id="SubscriptLink" runat="server" href="Subscription.aspx">Subscriptions</a>
        <a id="ManageLink" runat="server" href="Manage.aspx">Manage</a>
    </div>
    <div id="LicenseLink" runat="server" visible="false"><asp:Label ID="Label2" runat="server" /> <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="http://www.vendor.example/shop" /></div>
    <p><asp:Label ID="Label1" runat="server" /></p>
</asp:Content>
