<%@ Page Title="Instant Maintenance Mode" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="src/InstantMM.aspx.cs" Inherits="BraroZa.InstantMM" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="myHeader" runat="server">
        <asp:Image ID="myImage1" runat="server" AlternateText="Instant Maintenance Mode" />
        <a id="InstantMMLink" runat="server" href="InstantMM.aspx">Instant</a>
        <a id="GroupLink" runat="server" href="1_Groups.aspx">Groups</a>
        <a id="ClassLink" runat="server" href="Class.aspx">Classes</a>
        <a id="UnixLink" runat="server" href="Unix.aspx">Unix</a>
        <a id="ManageLink" runat="server" href="Manage.aspx">Manage</a>
    </div>
    <span id="smallImage" runat="server"></span>
    <div id="LicenseLink" runat="server" visible="false"><asp:Label ID="Label1" runat="server" /> <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="http://www.licensing-vendor.example/shop" /></div>
    <p><asp:Label ID="MessageLabel" runat="server" /></p>
    <div id="optionPanel" runat="server" visible="false">
        <asp:Label ID="Label2" runat="server" Text="Extend to" />
        <asp:DropDownList ID="HoursDDList" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>24</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label3" runat="server" Text="hour(s)" />
        <asp:Button ID="SetBtn" runat="server" Text="Set" OnClick="SetBtn_Click" />
        <asp:Label ID="Label5" runat="server" Text="or" />
        <asp:Button ID="StopBtn" runat="server" Text="Stop Maintenance Mode" OnClick="StopBtn_Click" />
    </div>
</asp:Content>
