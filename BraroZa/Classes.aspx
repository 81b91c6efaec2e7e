<%@ Page Title="Classes" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="src/Classes.aspx.cs" Inherits="BraroZa.Classes" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        <a id="OneclickLink" runat="server" href="OneClick.aspx">One Click</a>
        <a id="GroupLink" runat="server" href="Group.aspx">Groups</a>
        <a id="ClassLink" runat="server" href="Classes.aspx">Classes</a>
        <a id="UnixLink" runat="server" href="Unix.aspx">Unix</a>
        <a id="SubscriptLink" runat="server" href="Subscription.aspx">Subscriptions</a>
        <a id="ManageLink" runat="server" href="Manage.aspx">Manage</a>
    </div>
    <div id="LicenseLink" runat="server" visible="false"><asp:Label ID="Label1" runat="server" /> <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="http://www.mm-vendor.example/shop" /></div>
    <p>Class:<br /><asp:ListBox ID="classesDDList1" runat="server" Rows="10" AutoPostBack="true" OnSelectedIndexChanged="classesDDList1_SelectedIndexChanged" /></p>
    <p>Objects:<br /><asp:ListBox ID="objectrDDList1" runat="server" SelectionMode="Multiple" Rows="10" /></p>
    <p>Start: <asp:TextBox ID="txtDate" runat="server" Visible="false" /><asp:TextBox ID="txtDate3" runat="server" Visible="false" /><asp:TextBox ID="txtDate5" runat="server" Visible="false" />
        End: <asp:TextBox ID="txtDate2" runat="server" Visible="false" /><asp:TextBox ID="txtDate4" runat="server" Visible="false" /><asp:TextBox ID="txtDate6" runat="server" Visible="false" /></p>
    <p>How often:
        <asp:DropDownList ID="howOftenDDL" runat="server" AutoPostBack="true" OnSelectedIndexChanged="howOftenDDL_SelectedIndexChanged">
            <asp:ListItem Value="1">One Time</asp:ListItem><asp:ListItem Value="2">Daily</asp:ListItem><asp:ListItem Value="3">Weekly</asp:ListItem><asp:ListItem Value="4">Monthly</asp:ListItem>
        </asp:DropDownList></p>
    <div id="monthlyDiv" runat="server" visible="false">
        <asp:Label ID="Label4" runat="server" Text="Months:" />
        <asp:ListBox ID="MonthsListBox" runat="server" SelectionMode="Multiple" Rows="12"><asp:ListItem Value="1">January</asp:ListItem><asp:ListItem Value="2">February</asp:ListItem><asp:ListItem Value="3">March</asp:ListItem><asp:ListItem Value="4">April</asp:ListItem><asp:ListItem Value="5">May</asp:ListItem><asp:ListItem Value="6">June</asp:ListItem><asp:ListItem Value="7">July</asp:ListItem><asp:ListItem Value="8">August</asp:ListItem><asp:ListItem Value="9">September</asp:ListItem><asp:ListItem Value="10">October</asp:ListItem><asp:ListItem Value="11">November</asp:ListItem><asp:ListItem Value="12">December</asp:ListItem></asp:ListBox>
        <asp:RadioButton ID="DayOfMonthRadio" runat="server" GroupName="MonthlyMode" Checked="true" AutoPostBack="true" OnCheckedChanged="DayOfMonthRadio_CheckedChanged" />
        <asp:Label ID="Label12" runat="server" Text="Days:" />
        <asp:ListBox ID="monthlyDaysBox" runat="server" SelectionMode="Multiple" Rows="8"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem></asp:ListBox>
        <asp:RadioButton ID="OnWeekRadio" runat="server" GroupName="MonthlyMode" AutoPostBack="true" OnCheckedChanged="OnWeekRadio_CheckedChanged" />
        <asp:Label ID="Label2" runat="server" Text="On:" />
        <asp:ListBox ID="WeekOfMonthBox" runat="server" SelectionMode="Multiple" Visible="false"><asp:ListItem Value="1">First</asp:ListItem><asp:ListItem Value="2">Second</asp:ListItem><asp:ListItem Value="4">Third</asp:ListItem><asp:ListItem Value="8">Fourth</asp:ListItem><asp:ListItem Value="16">Last</asp:ListItem></asp:ListBox>
        <asp:ListBox ID="DayOfWeekBox" runat="server" SelectionMode="Multiple" Visible="false"><asp:ListItem Value="1">Sunday</asp:ListItem><asp:ListItem Value="2">Monday</asp:ListItem><asp:ListItem Value="4">Tuesday</asp:ListItem><asp:ListItem Value="8">Wednesday</asp:ListItem><asp:ListItem Value="16">Thursday</asp:ListItem><asp:ListItem Value="32">Friday</asp:ListItem><asp:ListItem Value="64">Saturday</asp:ListItem></asp:ListBox>
    </div>
    <div id="recurrenceDiv" runat="server" visible="false">
        <asp:CheckBox ID="EndRecurrenceChk" runat="server" AutoPostBack="true" OnCheckedChanged="EndRecurrenceChk_CheckedChanged" />
        <asp:Label ID="Label3" runat="server" Text="End recurrence:" />
        <asp:TextBox ID="RecEndDate" runat="server" Visible="false" Enabled="false" /><asp:TextBox ID="RecEndDate2" runat="server" Visible="false" Enabled="false" /><asp:TextBox ID="RecEndDate3" runat="server" Visible="false" Enabled="false" />
    </div>
    <p>Reason:
        <asp:DropDownList ID="categoryBox" runat="server">
            <asp:ListItem>PlannedOther</asp:ListItem><asp:ListItem>UnplannedOther</asp:ListItem><asp:ListItem>PlannedHardwareMaintenance</asp:ListItem><asp:ListItem>UnplannedHardwareMaintenance</asp:ListItem><asp:ListItem>PlannedHardwareInstallation</asp:ListItem><asp:ListItem>UnplannedHardwareInstallation</asp:ListItem><asp:ListItem>PlannedOperatingSystemReconfiguration</asp:ListItem><asp:ListItem>UnplannedOperatingSystemReconfiguration</asp:ListItem><asp:ListItem>PlannedApplicationMaintenance</asp:ListItem><asp:ListItem>UnplannedApplicationMaintenance</asp:ListItem><asp:ListItem>ApplicationInstallation</asp:ListItem><asp:ListItem>ApplicationUnresponsive</asp:ListItem><asp:ListItem>ApplicationUnstable</asp:ListItem><asp:ListItem>SecurityIssue</asp:ListItem><asp:ListItem>LossOfNetworkConnectivity</asp:ListItem>
        </asp:DropDownList></p>
    <p>Comment: <asp:TextBox ID="commentBox" runat="server" /></p>
    <p><asp:Button ID="classesCreate" runat="server" Text="Create" OnClick="classesCreate_Click" />
        <asp:Button ID="classesCancel" runat="server" Text="Cancel" OnClick="classesCancel_Click" /></p>
    <p><asp:Label ID="Label10" runat="server" /></p>
    <p><asp:Label ID="Label11" runat="server" /></p>
</asp:Content>
