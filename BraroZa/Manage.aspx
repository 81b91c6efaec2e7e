<%@ Page Title="Manage" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="src/Manage.aspx.cs" Inherits="BraroZa.Manage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ul id="menuList" runat="server">
        <li><a id="GroupLink" runat="server" href="Group.aspx">Groups</a></li>
        <li><a id="ClassLink" runat="server" href="Classes.aspx">Classes</a></li>
        <li><a id="UnixLink" runat="server" href="Unix.aspx">Unix</a></li>
        <li><a id="OneclickLink" runat="server" href="OneClick.aspx">One Click</a></li>
        <li><a id="SubscriptLink" runat="server" href="Subscription.aspx">Subscriptions</a></li>
        <li><a id="ManageLink" runat="server" href="Manage.aspx">Manage</a></li>
    </ul>
    <h2>Scheduled Jobs</h2>
    <asp:ListBox ID="listBox1" runat="server" Rows="10" AutoPostBack="true" OnSelectedIndexChanged="listBox1_SelectedIndexChanged" />
    <p>
        Enabled:
        <asp:Button ID="yesBtn" runat="server" Text="Yes" Enabled="false" />
        <asp:Button ID="disableBtn" runat="server" Text="Disable" OnClick="disableBtn_Click" />
        <asp:Button ID="noBTN" runat="server" Text="No" Enabled="false" Visible="false" />
        <asp:Button ID="enableBtn" runat="server" Text="Enable" OnClick="enableBtn_Click" Visible="false" />
    </p>
    <p>Next Run Time: <asp:TextBox ID="nextRuntimeBox" runat="server" ReadOnly="true" /></p>
    <p>Last Run Time: <asp:TextBox ID="lastRuntimeBox" runat="server" ReadOnly="true" /></p>
    <p>Schedule: <asp:TextBox ID="scheduleBox" runat="server" ReadOnly="true" TextMode="MultiLine" /></p>
    <p>Program: <asp:TextBox ID="programBox" runat="server" ReadOnly="true" TextMode="MultiLine" /></p>
    <p>Objects: <asp:TextBox ID="ObjectBox" runat="server" ReadOnly="true" TextMode="MultiLine" /></p>
    <p>Comment: <asp:TextBox ID="txtComments" runat="server" ReadOnly="true" TextMode="MultiLine" /></p>
    <p>
        <asp:Button ID="deleteBtn" runat="server" Text="Delete" OnClick="deleteBtn_Click" />
        <asp:Button ID="stopMMBtn" runat="server" Text="Stop Maintenance Mode" OnClick="stopMMBtn_Click" />
    </p>
    <asp:Label ID="Label10" runat="server" />
    <asp:Label ID="Label11" runat="server" />
</asp:Content>
