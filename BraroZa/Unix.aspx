<%@ Page Title="Unix" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="src/Unix.aspx.cs" Inherits="BraroZa.Unix" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="myHeader" runat="server">
        <asp:Image ID="myImage1" runat="server" AlternateText="Unix" />
        <a id="InstantMMLink" runat="server" href="InstantMM.aspx">Instant</a>
        <a id="GroupLink" runat="server" href="1_Groups.aspx">Groups</a>
        <a id="ClassLink" runat="server" href="Class.aspx">Classes</a>
        <a id="UnixLink" runat="server" href="Unix.aspx">Unix</a>
        <a id="ManageLink" runat="server" href="Manage.aspx">Manage</a>
    </div>
    <div id="LicenseLink" runat="server" visible="false"><asp:Label ID="Label1" runat="server" /> <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="http://www.licensing-vendor.example/shop" /></div>
    <p>Unix computers:<br /><asp:ListBox ID="ObjectDDList1" runat="server" SelectionMode="Multiple" Rows="10" /></p>
    <div id="HideAdvanced" runat="server" visible="false"><asp:Label ID="Label6" runat="server" Text="Select from a CSV file of names:" /> <input type="file" id="MyFileUpload" runat="server" /></div>
    <p>Start: <asp:TextBox ID="txtDate" runat="server" /> End: <asp:TextBox ID="txtDate2" runat="server" /></p>
    <p>How often:
        <asp:DropDownList ID="howOftenDDL" runat="server" AutoPostBack="true" OnSelectedIndexChanged="howOftenDDL_SelectedIndexChanged">
            <asp:ListItem Value="1">One Time</asp:ListItem><asp:ListItem Value="2">Daily</asp:ListItem><asp:ListItem Value="3">Weekly</asp:ListItem><asp:ListItem Value="4">Monthly</asp:ListItem>
        </asp:DropDownList></p>
    <div id="xDaysDiv" runat="server" visible="false">
        <asp:Label ID="Label3" runat="server" Text="Every" />
        <asp:DropDownList ID="NumDaysOrWeeksBox" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>
        <asp:Label ID="DaysOrWeeksLbl" runat="server" Text="Day(s)" />
        <div id="WeekDaysDiv" runat="server" visible="false">
            <asp:ListBox ID="DaysBox" runat="server" SelectionMode="Multiple" Rows="7"><asp:ListItem Value="1">Sunday</asp:ListItem><asp:ListItem Value="2">Monday</asp:ListItem><asp:ListItem Value="4">Tuesday</asp:ListItem><asp:ListItem Value="8">Wednesday</asp:ListItem><asp:ListItem Value="16">Thursday</asp:ListItem><asp:ListItem Value="32">Friday</asp:ListItem><asp:ListItem Value="64">Saturday</asp:ListItem></asp:ListBox>
        </div>
    </div>
    <div id="monthlyDiv" runat="server" visible="false">
        <p><asp:RadioButton ID="DayOfMonthRadio" runat="server" GroupName="MonthlyMode" Checked="true" AutoPostBack="true" OnCheckedChanged="DayOfMonthRadio_CheckedChanged" Text="Day" />
            <asp:DropDownList ID="monthlyDaysBox" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem></asp:DropDownList>
            <asp:Label ID="OfEveryLbl" runat="server" Text="of every" />
            <asp:DropDownList ID="BiMonthlyBox" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>
            <asp:Label ID="MonthsLbl" runat="server" Text="month(s)" /></p>
        <p><asp:RadioButton ID="OnWeekRadio" runat="server" GroupName="MonthlyMode" AutoPostBack="true" OnCheckedChanged="OnWeekRadio_CheckedChanged" Text="The" />
            <asp:DropDownList ID="WeekOfMonthBox" runat="server" Visible="false"><asp:ListItem Value="1">First</asp:ListItem><asp:ListItem Value="2">Second</asp:ListItem><asp:ListItem Value="4">Third</asp:ListItem><asp:ListItem Value="8">Fourth</asp:ListItem><asp:ListItem Value="16">Last</asp:ListItem></asp:DropDownList>
            <asp:DropDownList ID="DayOfWeekBox" runat="server" Visible="false"><asp:ListItem Value="1">Sunday</asp:ListItem><asp:ListItem Value="2">Monday</asp:ListItem><asp:ListItem Value="4">Tuesday</asp:ListItem><asp:ListItem Value="8">Wednesday</asp:ListItem><asp:ListItem Value="16">Thursday</asp:ListItem><asp:ListItem Value="32">Friday</asp:ListItem><asp:ListItem Value="64">Saturday</asp:ListItem></asp:DropDownList>
            <asp:Label ID="OnMonthlyWeekLbl1" runat="server" Text="of every" Visible="false" />
            <asp:DropDownList ID="OnMonthlyWeekBiMonthlyBox" runat="server" Visible="false"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>
            <asp:Label ID="OnMonthlyWeekLbl2" runat="server" Text="month(s)" Visible="false" /></p>
    </div>
    <div id="recurrenceDiv" runat="server" visible="false">End recurrence: <asp:TextBox ID="RecEndDate" runat="server" /></div>
    <p>Reason:
        <asp:DropDownList ID="categoryBox" runat="server">
            <asp:ListItem>PlannedOther</asp:ListItem><asp:ListItem>UnplannedOther</asp:ListItem><asp:ListItem>PlannedHardwareMaintenance</asp:ListItem><asp:ListItem>UnplannedHardwareMaintenance</asp:ListItem><asp:ListItem>PlannedHardwareInstallation</asp:ListItem><asp:ListItem>UnplannedHardwareInstallation</asp:ListItem><asp:ListItem>PlannedOperatingSystemReconfiguration</asp:ListItem><asp:ListItem>UnplannedOperatingSystemReconfiguration</asp:ListItem><asp:ListItem>PlannedApplicationMaintenance</asp:ListItem><asp:ListItem>UnplannedApplicationMaintenance</asp:ListItem><asp:ListItem>ApplicationInstallation</asp:ListItem><asp:ListItem>ApplicationUnresponsive</asp:ListItem><asp:ListItem>ApplicationUnstable</asp:ListItem><asp:ListItem>SecurityIssue</asp:ListItem><asp:ListItem>LossOfNetworkConnectivity</asp:ListItem>
        </asp:DropDownList></p>
    <p>Comment: <asp:TextBox ID="commentBox" runat="server" /></p>
    <div id="AdvJobNameDiv" runat="server" visible="false">Job name: <asp:TextBox ID="JobNameBox" runat="server" /></div>
    <p><asp:Button ID="objectCreate" runat="server" Text="Create" OnClick="objectCreate_Click" />
        <asp:Button ID="objectCancel" runat="server" Text="Cancel" OnClick="objectCancel_Click" />
        <asp:LinkButton ID="LinkButton2" runat="server" Text="Advanced.." OnClick="LinkButton1_Click" /></p>
    <div id="OutMessage" runat="server" visible="false"><asp:Label ID="Label10" runat="server" /></div>
</asp:Content>
