<%@ Page Language="C#" %>
<%-- Stand-in for the sign-in system: signs any user in (Forms authentication), fills SessionManager
     (user, work unit, default year: the current ROC year when left empty) and returns to ReturnUrl. --%>
<script runat="server">
    protected void BtnLogin_Click(object sender, EventArgs e)
    {
        MySessionTools.SessionManager.Login_UserName = TBUser.Text;
        MySessionTools.SessionManager.Default_UserName = TBUser.Text;
        MySessionTools.SessionManager.Default_UnitNo = TBUnit.Text;
        MySessionTools.SessionManager.Default_Year = TBYear.Text != "" ? TBYear.Text : ToolsFun.WebDateFun.GetWorkCYear(null, 0).ToString();
        FormsAuthentication.RedirectFromLoginPage(TBUser.Text, false);
    }
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>登入</title></head>
<body>
<form id="form1" runat="server">
帳號 <asp:TextBox ID="TBUser" runat="server" />
單位 <asp:TextBox ID="TBUnit" runat="server" />
預設年度 <asp:TextBox ID="TBYear" runat="server" />
<asp:Button ID="BtnLogin" runat="server" Text="登入" OnClick="BtnLogin_Click" />
</form>
</body>
</html>
