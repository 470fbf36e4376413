/*
 * Page base class and web helpers. MyBasePage redirects to sign-in before any load handler when
 * its checks fail, using the request's authentication and SessionManager.Login_UserName. ParamBox
 * reads query values, giving "" for missing ones. DDLTools rebinds drop-downs while keeping a
 * selection that is still listed, and WebMsgBox queues an alert on the current page.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySessionTools;

namespace MyWebTools
{
    public class MyBasePage : Page
    {
        /// <summary>
        /// Both checks default to false, so a page must set them before OnLoad runs to be guarded.
        /// </summary>
        public bool CheckAuthentication { get; set; }
        public bool CheckSession { get; set; }

        protected ParamBox objParamBox
        {
            get { return new ParamBox(Request.QueryString); }
        }

        // 未登入或 Session 已失效時,先導向登入頁(登入後回到本頁),不執行 Page_Load
        protected override void OnLoad(EventArgs e)
        {
            if ((CheckAuthentication && !Request.IsAuthenticated)
                || (CheckSession && string.IsNullOrEmpty(SessionManager.Login_UserName)))
            {
                // ReturnUrl carries the raw path and query, so sign-in returns to e.g.
                // "?RptFlag=7&Mode=2"; passing true ends the response here.
                Response.Redirect(FormsAuthentication.LoginUrl + "?ReturnUrl=" + HttpUtility.UrlEncode(Request.RawUrl), true);
            }
            base.OnLoad(e);
        }
    }

    // 頁面參數(QueryString)
    public class ParamBox
    {
        private NameValueCollection colParams;

        public ParamBox(NameValueCollection Params)
        {
            colParams = Params;
        }

        public string Item(string Name)
        {
            return colParams[Name] ?? "";
        }

        public string Get_Mode
        {
            get { return Item("Mode"); }
        }
    }

    public static class DDLTools
    {
        // 依值(或文字)找項目索引,找不到為-1
        public static int FindIndex(ref ListItemCollection Items, string Value, bool ByText)
        {
            for (int intItem = 0; intItem < Items.Count; intItem++)
            {
                // The comparison is exact and case-sensitive, and the first of duplicate entries
                // wins.
                if ((ByText ? Items[intItem].Text : Items[intItem].Value) == Value)
                {
                    return intItem;
                }
            }
            return -1;
        }

        // 第一欄為值,第二欄為文字;原選取值仍在清單中時保留選取
        public static void BindData(ref DropDownList ddl, ref DataTable dt, string BlankText, string BlankValue, bool NoBlankFlag, bool AutoPostBack)
        {
            // Read before Clear, which drops the selection.
            string strSelected = ddl.SelectedValue;
            ddl.Items.Clear();
            if (!NoBlankFlag)
            {
                ddl.Items.Add(new ListItem(BlankText, BlankValue));
            }
            foreach (DataRow dr in dt.Rows)
            {
                ddl.Items.Add(new ListItem(dr[1].ToString(), dr[0].ToString()));
            }
            ListItemCollection Items = ddl.Items;
            // A value no longer listed gives -1, raised to 0: the blank item, or the first row
            // when NoBlankFlag is set.
            ddl.SelectedIndex = Math.Max(FindIndex(ref Items, strSelected, false), 0);
            ddl.AutoPostBack = AutoPostBack;
        }
    }

    public static class WebMsgBox
    {
        // 在頁面上以 alert 顯示訊息
        public static void Show(string Message)
        {
            Page page = (Page)HttpContext.Current.Handler;
            // The encoded message is quoted and escaped for script; with a fixed key only the
            // first message registered in a request is shown.
            page.ClientScript.RegisterStartupScript(typeof(WebMsgBox), "WebMsgBox", "alert(" + HttpUtility.JavaScriptStringEncode(Message, true) + ");", true);
        }
    }
}
