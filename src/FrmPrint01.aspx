<%@ Page Language="C#" AutoEventWireup="true" Inherits="UI.ExtraFun1.Web.FrmPrint01" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>獎補助/委託辦理清冊</title></head>
<body>
<form id="form1" runat="server">
報表 <asp:DropDownList ID="DDLRptName" runat="server">
    <asp:ListItem Value="7">獎補助清冊</asp:ListItem>
    <asp:ListItem Value="6">委託辦理清冊</asp:ListItem>
</asp:DropDownList><br />
日期 <asp:TextBox ID="TBBDate" runat="server" /> 至 <asp:TextBox ID="TBEDate" runat="server" /><br />
會計科部 <asp:DropDownList ID="DDLBgtDepName" runat="server" />
承辦單位 <asp:DropDownList ID="DDLWorkDepName" runat="server" /><br />
計畫 <asp:DropDownList ID="DDLPlanName" runat="server" />
科目 <asp:DropDownList ID="DDLOul" runat="server" /><br />
編號 <asp:TextBox ID="TBAcmWordNum" runat="server" />
承辦人 <asp:TextBox ID="TBAcmWorkUserName" runat="server" />
付款對象及用途 <asp:TextBox ID="TBPayName" runat="server" /><br />
付款標記 <asp:DropDownList ID="DDLPassFlag" runat="server">
    <asp:ListItem Value="">全部</asp:ListItem>
    <asp:ListItem Value="Y">已付款</asp:ListItem>
    <asp:ListItem Value="N">未付款</asp:ListItem>
</asp:DropDownList>
批號 <asp:DropDownList ID="DDLAcvExchNoFlag" runat="server">
    <asp:ListItem Value="">全部</asp:ListItem>
    <asp:ListItem Value="Y">已有批號</asp:ListItem>
    <asp:ListItem Value="N">尚無批號</asp:ListItem>
</asp:DropDownList><br />
<asp:Button ID="BtnPrint" runat="server" Text="列印" OnClick="BtnPrint_Click" />
</form>
</body>
</html>
