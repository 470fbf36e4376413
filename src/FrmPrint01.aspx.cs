/*
 * Lets a user pick filters and export one of two detail reports as an Excel file. Each request
 * copies the default year, unit and user names from the session. The first request also picks the
 * report from the RptFlag parameter, sets default dates and fills the department lists according
 * to the access mode. Every request then rebinds the plan list and, from the selected plan, the
 * outlay list; both carry values shaped "year:code". The print button splits those values, runs
 * the query for the selected report, stamps a title and column heading on the first row and sends
 * the table out as a spreadsheet. A static helper assembles a plan-code SQL query from the visa,
 * main and plan-code tables.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.VisualBasic;
using MyExtensionsTools;
using MyWebTools;
using System.Data.SqlClient;
using DB.LSBAct.DAT;
using MyCoreTools;
using MySessionTools;
using DB.CDCFun5.DAT;
using ExcelHelper;
using ToolsFun;

namespace UI.ExtraFun1.Web
{
    /// <summary>
    /// The four private fields are filled in Page_Load and read by LoadPlanData, LoadOulData and
    /// BtnPrint_Click. This works because ASP.NET runs Load before postback event handlers such as
    /// the button click.
    /// </summary>
    public class FrmPrint01 : MyBasePage 
    {
        private int intDefYear; //系統預設年度
        private string strDefWorkDepCode; //系統預設的承辦單位代碼
        private string strDefUserName; //預設承辦人
        private string strLoginUserName; //登入者

        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox TBBDate;
        protected System.Web.UI.WebControls.TextBox TBEDate;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList DDLBgtDepName;
        protected System.Web.UI.WebControls.TextBox TBAcmWordNum;
        protected System.Web.UI.WebControls.DropDownList DDLWorkDepName;
        protected System.Web.UI.WebControls.TextBox TBAcmWorkUserName;
        protected System.Web.UI.WebControls.DropDownList DDLPassFlag;
        protected System.Web.UI.WebControls.DropDownList DDLAcvExchNoFlag;
        protected System.Web.UI.WebControls.DropDownList DDLPlanName;
        protected System.Web.UI.WebControls.DropDownList DDLOul;
        protected System.Web.UI.WebControls.TextBox TBPayName;
        protected System.Web.UI.WebControls.DropDownList DDLRptName;
        protected System.Web.UI.WebControls.Button BtnPrint;
        protected ComponentArt.Web.UI.Calendar UCEDate;
        protected ComponentArt.Web.UI.Calendar UCBDate;
        protected System.Web.UI.WebControls.DataGrid DataGrid1;
        protected System.Web.UI.WebControls.DataGrid DataGrid2;
                
        protected void Page_Init(object sender, EventArgs e)
        {
            // Both flags are set on the base page during Init, before Page_Load below reads
            // session values.
            base.CheckAuthentication = true;
            base.CheckSession = true;
        }     
        protected void Page_Load(object sender, EventArgs e)
        {
            // The fields belong to this page instance only, so they are read again from the
            // session on every request, postbacks included.
            intDefYear = SessionManager.Default_Year.ToMyInteger();
            strDefWorkDepCode = SessionManager.Default_UnitNo;
            strDefUserName = SessionManager.Default_UserName;
            strLoginUserName = SessionManager.Login_UserName;
           
            // Defaults are applied only on the first request, so postbacks do not overwrite what
            // the user entered or picked.
            if (!IsPostBack)
            {
                //依參數選擇報表
                ListItemCollection rptitems =DDLRptName.Items;
                // The RptFlag request parameter chooses the initial report. LoadOulData reads the
                // same parameter, not this dropdown, for its outlay filter.
                DDLRptName.SelectedIndex = DDLTools.FindIndex(ref rptitems, objParamBox.Item("RptFlag"), false);

                //取系統預設年度及預設開始結束日期
                TBBDate.Text = intDefYear.ToString() + "/01/01";
                TBEDate.Text = MyDateTools.DateTool.GetChtWorkSysDate(intDefYear, true);

                #region ----- 權限判斷 begin -----
                // Mode "2" loads departments with no unit restriction. Any other mode passes the
                // default unit code so only that unit's rows come back. In both cases the same
                // table feeds both dropdowns.
                if (objParamBox.Get_Mode == "2")
                {//檢視權限,則會計科部只有全部科部之權限&承辦單位&設定人:可全選
                    DataTable dt = DB.BasicData.DAT.BasicDataDT.GetDepDT(null, null, null, null, 0, false, null, null);
                    //會計科部全部
                    MyWebTools.DDLTools.BindData(ref DDLBgtDepName, ref dt, "......", "", false, false);
                    //承辦單位全部
                    MyWebTools.DDLTools.BindData(ref DDLWorkDepName, ref dt, "......", "", false, false);
                }
                else
                {//預算/槓存的權限:只取出本身可用之科部
                    DataTable dt = DB.BasicData.DAT.BasicDataDT.GetDepDT(null, strDefWorkDepCode, null, null, 0, false, null, null);
                    //會計科部
                    MyWebTools.DDLTools.BindData(ref DDLBgtDepName, ref dt, "......", "", false, false);
                    //承辦單位全部
                    MyWebTools.DDLTools.BindData(ref DDLWorkDepName, ref dt, "......", "", false, false);
                }            
                #endregion ----- 權限判斷 end -----
 
            }
            // Order matters: LoadOulData reads DDLPlanName.SelectedValue, so the plan list must be
            // bound first. Both run on postbacks as well.
            LoadPlanData();
            LoadOulData();
        }

        /// <summary>
        /// 依現在的年度篩結案計畫
        /// </summary>
        private void LoadPlanData()
        {
            // Builds today's date with 1911 added to the default year, without zero padding. For
            // example, year 113 on 5 March gives "2024/3/5".
            string strDate = (intDefYear + 1911) + "/" + System.DateTime.Today.Month + "/" + System.DateTime.Today.Day;                
            // The ":" argument is the join text that LoadOulData and BtnPrint_Click later split
            // the selected plan value on.
            DataTable dtTmp = BaseCodeDT.GetDepPlanDT(null, intDefYear, null, null, strDate,
                  "1", ":", false, "2", null, null, false, false);
            ToolsFun.WebDDListFun.SetItems(ref DDLPlanName, ref dtTmp
                , "......", "", false, true);
        }

        /// <summary>
        /// 複製GetPlan過來,尋找有沒有以前計畫存在DDL內
        /// </summary>
        private void GetPreviousPlan() {

            DataTable dt = null;

            // Requests the query in GetFlag 2 mode (matching plans or their children) with ":"
            // joining year and code.
            string strPlanSQL = GetLastPlanCodeSQL(0,null,null,null,null,null,0,null,null,null,2,false, ":");
            
            int intItem = 0;
            for (intItem=0;intItem<= dt.Rows.Count - 1;intItem++) {
            }
            ListItem IT = null;
            IT = new ListItem();
            IT.Value = "A";
            IT.Text = "全部(本年度)";
            // Insert puts the item after whatever sits at index 0, so the list needs at least one
            // item first. "A" and "B" contain no ":". LoadOulData therefore treats them as the
            // default year with no plan code, and BtnPrint_Click passes them through as the plan
            // code with year 0.
            DDLPlanName.Items.Insert(1, IT);
            ListItem Im = null;
            Im = new ListItem();
            Im.Value = "B";
            Im.Text = "全部(以前年度)";
            DDLPlanName.Items.Insert(2, Im);
        }


        /// <summary>
        /// 由可用分支計畫連到用分支預算
        /// </summary>
        private void LoadOulData(string parOulCode = null)
        {
            #region ---- 宣告變數 BeginFunction ----
            int intYear = 0;
            string strPlanCode = "";
            //加入條件:動工(0251稅)或採辦設備(04)
            string strWhere = null;
            #endregion ---- 宣告變數 EndFunction ----
            #region ---- 取值 BeginFunction ----
            // Flag "6" keeps outlay codes starting with 0251 and flag "7" those starting with 04.
            // Any other flag leaves strWhere null, so no outlay prefix filter is added.
            switch (objParamBox.Item("RptFlag")) 
            {
                case"6":
                    strWhere =" And  A.oulOutlayCode Like '0251%' "; 
                    break;
                case "7":
                    strWhere = " And  A.oulOutlayCode Like '04%'  ";
                    break;
            }

            if (!string.IsNullOrEmpty(DDLPlanName.SelectedValue))
            {
                // Example: "113:A01" gives intYear 113 and strPlanCode "A01". If the year part is
                // not numeric, TryParse leaves intYear at 0.
                String[] arrData = DDLPlanName.SelectedValue.Split(':');
                // UBound 1 means the split gave exactly two parts, a year and a plan code. Any
                // other shape falls back to the default year.
                if (Information.UBound(arrData,1) == 1)
                {
                    Int32.TryParse(arrData[0], out intYear);
                    strPlanCode = arrData[1];
                }
                else
                {
                    intYear=intDefYear;
                    strPlanCode = "";
                }

            }
            else
            {
                intYear = intDefYear;
                strPlanCode = "";

            }
            #endregion ---- 取值 EndFunction ----

            #region ---- 選擇欄位 BeginFunction ----
            // The Code column joins the plan-code version and the outlay code with ":". LTRIM
            // removes the padding STR adds, so version 113 with code 0401 gives "113:0401". Name
            // is the code, three spaces, then the outlay name.
            DataTable dt2 = BaseCodeDT.GetDepPlanOutlayDT(
            " DISTINCT  LTRIM(STR(A.codCodeVer))+':'+A.oulOutlayCode as Code, A.oulOutlayCode+ '   '+ A.oulOutlayName as Name "
                , intYear, null, strPlanCode, null, null, null, ":", true/*代表顯示全部科目*/, null, strWhere, null);
            #endregion ---- 選擇欄位 EndFunction ----
            ToolsFun.WebDDListFun.SetItems(ref DDLOul, ref dt2, "......", "", false, false);

            //點選清冊需要顯示特定科目
            if (parOulCode != null) 
            {
                ListItemCollection itmLst = DDLOul.Items;
                // The lookup key is built the same way as the Code column above. If the plan's
                // year part failed to parse (intYear 0), the default year is used instead.
                DDLOul.SelectedIndex = ToolsFun.WebDDListFun.FindIdx(ref itmLst, intYear == 0 ? intDefYear.ToString() + ":" + parOulCode : intYear.ToString() + ":" + parOulCode, false);
            }
        }

        /// <summary>
        /// 取最後的計畫代號，用於年度執行檢核用或在預算單預設選項用
        /// </summary>
        /// <param name="DepCode">指定執行科部(空白代表全部科部都搜尋)</param>
        /// <param name="TeamKind">團隊類型</param>
        /// <param name="OutlayCode">科目代碼</param>
        /// <param name="LevelStr">最大層次要限制,null或"" 代表不限計畫層次,需含條件請傳入運算式格式, ex:>=設定起始層, <=設定結束層, =設定層, <>設定層</param>
        /// <param name="DateStr">符合之日期(起始和結束日期可用逗號連接)</param>
        /// <param name="oulYear">科目搜尋之年度</param>
        /// <param name="Code">限定搜尋之計畫代碼
        /// 可含年度+連接字(如":"),也可以使用萬用字元</param>
        /// <param name="SelectField">篩選欄位,可連接...,或改變顯示字串</param>
        /// <param name="Filter">運算式形態</param>
        /// <param name="GetFlag">指定當父階與子階的比較處理</param>
        /// <param name="FullNameFlag">顯示名稱是要全名(含母子階名稱),或不含</param>
        /// <param name="JoinCodeFlag">年度與計畫碼之連接字串</param>
        /// <returns></returns>
        public static string GetLastPlanCodeSQL(int WorkYear = 0
            , string DepCode = null
            , string TeamKind = null, string OutlayCode = null, string LevelStr = null
            , string DateStr = null
            , int oulYear = 0
            , string Code = null
            , string SelectField = null, string Filter = null, int GetFlag = 1, bool FullNameFlag = false
            , string JoinCodeFlag = ":")
        {
            #region 基本指定
            // The method only returns SQL text; callers run it. Arguments are pasted straight into
            // the text, except that single quotes in Code, DepCode and OutlayCode are doubled.
            string strSQL = null;

            // When SelectField is null or starts with ",", the default Code/Name columns are
            // written and SelectField is appended as extra columns. Any other SelectField replaces
            // the column list entirely.
            if (SelectField == null || SelectField.StartsWith(","))
            {

                if (!String.IsNullOrEmpty(JoinCodeFlag))
                {
                    // With ":" as the join text, Code comes out as, for example, "113:A01".
                    strSQL = "SELECT DISTINCT LTRIM(STR(A.codCodeVer))+'" + JoinCodeFlag + "'+";
                }
                else
                {
                    strSQL = "SELECT DISTINCT ";
                }

                if (FullNameFlag) //計畫完整名稱 (父階+自己)
                {
                    // When a parent row C is found, the name becomes the parent name, "－", then
                    // the plan name; otherwise only the plan name is shown.
                    strSQL += "A.plnPlanCode as Code,A.plnPlanCode +' '+'('+ Convert(varchar(3) ,A.codCodeVer)+'年度)'+CASE WHEN C.plnPlanCode IS NULL THEN A.plnPlanName WHEN C.plnPlanCode IS NOT NULL THEN C.plnPlanName + '－' + A.plnPlanName END As Name ";
                }
                else
                {
                    strSQL += "A.plnPlanCode as Code,A.plnPlanCode +' '+'('+Convert(varchar(3) ,A.codCodeVer)+'年度)'+A.plnPlanName as Name";
                }
                if (SelectField != null)
                {
                    strSQL += SelectField;
                }
            }
            else
            {
                // In this branch, JoinCodeFlag and FullNameFlag have no effect on the column list.
                strSQL = "SELECT " + SelectField;
            }
            // Keeps only visas whose main-record year is later than their outlay year. A visa with
            // outlay year 0 or an empty plan code matches every plan row. Otherwise the visa's
            // plan code must start with A's code, so A can be any ancestor level of the visa's
            // plan.
            strSQL += " FROM actVisa W JOIN actMain M ON M.acmYear=W.acmYear and M.acmNo=W.acmNo And W.acmYear>W.acvOutlayYear JOIN codPlanCode A ON (W.acvOutlayYear=0 or W.acvOutlayYear=A.codCodeVer) AND (W.acvPlanCode='' or  W.acvPlanCode Like A.plnPlanCode+'%')";

            if (GetFlag > 0) //分辨模式
            {
                // B is any plan of the same version whose code extends A's code by at least one
                // character. A null B therefore means A has no sub-plans.
                strSQL += " LEFT OUTER JOIN codPlanCode B ON A.codCodeVer=B.codCodeVer AND B.plnPlanCode LIKE A.plnPlanCode + '_%'";

                if (LevelStr != null)
                {
                    // When StrFun.atoi reads a nonzero number, the level test becomes ">=" that
                    // number; for example, "3" gives ">=3". Otherwise LevelStr is pasted as
                    // written, so it must carry its own operator. The condition limits the B join
                    // here and is applied again in WHERE further down.
                    if (StrFun.atoi(LevelStr) != 0)
                    {
                        strSQL += " AND A.plnLevel >=" + StrFun.atoi(LevelStr) + " ";
                    }
                    else
                    {
                        strSQL += " AND A.plnLevel " + LevelStr + " ";
                    }
                }
            }

            if (FullNameFlag) //顯示完整結構
            {
                // C is the direct parent of A: same version, a code that prefixes A's code, and a
                // level exactly one lower.
                strSQL += " LEFT OUTER JOIN codPlanCode C ON A.codCodeVer=C.codCodeVer AND A.plnPlanCode LIKE C.plnPlanCode + '_%' AND A.plnLevel = C.plnLevel + 1";
            }
            #region 搜尋條件初始化
            String strFilter = "";
            if (!String.IsNullOrEmpty(JoinCodeFlag))
            {
                int intOulYear = 0;

                if (Code != null && Code.IndexOf(JoinCodeFlag) > -1)
                {
                    intOulYear = StrFun.atoi(Code);
                }
                else
                {
                    if (OutlayCode != null && OutlayCode.IndexOf(JoinCodeFlag) > -1)
                    {
                        intOulYear = StrFun.atoi(OutlayCode);
                    }
                }

                if (intOulYear != 0)
                {
                    oulYear = intOulYear;
                }
            }

            if (WorkYear == 0) //工作年度?是預設值
            {
                // A zero year is taken from DateStr through WebDateFun.GetWorkCYear.
                WorkYear = WebDateFun.GetWorkCYear(DateStr, 0);
            }

            strFilter = " W.acmYear=" + WorkYear;

            if (DateStr != null) //限定用的日期時間年月日範圍
            {
                string strDate1 = null;
                string strDate2 = null;

                // "d1,d2" uses d1 as the lower bound and d2 as the upper. A single date feeds
                // both, passed with 1 and 31 as the second argument.
                if (DateStr.IndexOf(",") > -1) //*註*可獨立予一個參數也可用逗號連接左右兩日期*註*
                {
                    String[] arrDate = DateStr.Split(',');
                    strDate1 = WebDateFun.StrToDate(arrDate[0], 1);
                    strDate2 = WebDateFun.StrToDate(arrDate[1], 31);
                }
                else //否則,即將此一日期物件輸入左日期與右日期
                {
                    strDate1 = WebDateFun.StrToDate(DateStr, 1);
                    strDate2 = WebDateFun.StrToDate(DateStr, 31);
                }

                // Keeps plans created by the upper date that are either not stopped or stopped
                // after the lower date, so the plan was active somewhere in the range.
                strFilter  +=
                    "  AND (ISNULL( A.plnCreateDate,'')<='" + strDate2 + "'" //此計畫允許在此日期止,可進入執行狀態
                    + " AND ( ISNULL(A.plnStopFlag,'')<>'Y' OR A.plnStopDate>'" + strDate1 + "')) ";//且此計畫未在此日期,結束執行
            }
            
            if (Code != null)
            {
                // With a join text present, only the part after it is matched. For example,
                // "113:A0%" becomes LIKE 'A0%', so SQL wildcards pass through.
                if (JoinCodeFlag != null && Code != null && Code.IndexOf(JoinCodeFlag) > -1)
                {
                    strFilter += " AND A.plnPlanCode Like '" + Code.Split(new string[] { JoinCodeFlag }, StringSplitOptions.None)[1].Replace("'", "''") + "' ";
                }
                else
                {
                    strFilter += " AND A.plnPlanCode Like '" + Code.Replace("'", "''") + "' ";
                }
            }

            if (LevelStr != null)
            {
                if (StrFun.atoi(LevelStr) != 0)
                {
                    strFilter += " AND A.plnLevel >=" + StrFun.atoi(LevelStr) + " ";
                }
                else
                {
                    strFilter += " AND A.plnLevel " + LevelStr + " ";
                }
            }

            if (DepCode != null)
            {
                // Matches the budget unit number, falling back to the work unit number when the
                // budget unit is empty or null.
                strFilter += " AND (IsNull(NullIF(M.acmBgtUnitNo,''),acmWorkUnitNo)='" + DepCode.Replace("'", "''") + "')";
            }

            if (OutlayCode != null)
            {
                if (JoinCodeFlag != null && OutlayCode != null && OutlayCode.IndexOf(JoinCodeFlag) > -1)
                {
                    // A visa with an empty outlay code matches any requested outlay code.
                    strFilter += " AND (W.acvOutlayCode='' OR W.acvOutlayCode Like '" + OutlayCode.Split(new string[] { JoinCodeFlag }, StringSplitOptions.None)[1].Replace("'", "''") + "')";
                }
                else
                {
                    strFilter += " AND (W.acvOutlayCode='' OR W.acvOutlayCode Like '" + OutlayCode.Replace("'", "''") + "')";
                }
            }
            #endregion
            if (Filter != null) //額外限定運算式(言下之意即:"其他運算條件,請於此輸入")
            {
                // Filter is appended verbatim as one more AND condition.
                strFilter += " AND " + Filter;
            }
            #endregion

            #region 加入搜尋條件
            if (strFilter != null)
            {
                // strFilter always starts with the W.acmYear condition, so a WHERE clause with
                // that year test is always written.
                strSQL += " WHERE (" + strFilter + ")";
            }
            else
            {
                strSQL += " WHERE 1=1 ";
            }
            if (GetFlag == 2)
            {//父+本階
                // The OR branch repeats the filter with " A." replaced by " B.", so a row also
                // qualifies when one of A's sub-plans matches. For example, " AND A.plnPlanCode
                // Like 'A01' " is repeated as " AND B.plnPlanCode Like 'A01' ". Occurrences of
                // "A." without a leading space are left unchanged.
                strSQL += " OR (" + strFilter.Replace(" A.", " B.") + ")";
            }
            else
            {
                if (GetFlag == 1)
                {//只本階
                    if (FullNameFlag) //篩選只限基礎計畫
                    {
                        // GetFlag 1 keeps only plans without sub-plans. With full names, it also
                        // keeps any plan that has a direct parent.
                        strSQL += " AND (C.plnPlanCode IS NOT NULL OR B.plnPlanCode IS NULL)";
                    }
                    else
                    {
                        strSQL += " AND B.plnPlanCode IS NULL";
                    }
                }
            }
            #endregion

            return strSQL;
        }
        #region 檢視按鈕
        /// <summary>
        /// 應用程式報表呈現鈕
        /// </summary>
        protected void BtnPrint_Click(object sender, EventArgs e)
        {
            //分支計畫編號
            int planYear = 0;
            string planCode = null;

            // Example: "113:A01" gives planYear 113 and planCode "A01". A value without ":" is
            // passed through unchanged, with year 0.
            planCode = this.DDLPlanName.SelectedValue;
            if (!String.IsNullOrEmpty(planCode) && planCode.IndexOf(":") > -1)
            {
                planYear = planCode.Split(':')[0].ToMyInteger();
                planCode = planCode.Split(':')[1];
            }
            //分支預算編號
            string strOul = null;
            
            strOul = DDLOul.SelectedValue;
            if (!String.IsNullOrEmpty(strOul) && strOul.IndexOf(":") > -1)
            {
                // If the outlay value also contains ":", its year replaces the plan's year, so the
                // outlay year wins.
                planYear = strOul.Split(':')[0].ToMyInteger();
                strOul = strOul.Split(':')[1];
            }

            DataTable dt = null;
            string strErrMsg = null;
            IDataParameterCollection Params = null;

            try
            {

                // Any selection other than "6", including an empty one, goes to Report7.
                if (DDLRptName.SelectedValue != "6")
                {
                    #region 當應用程式報表呈現鈕下達之應用程式報表是獎補助清冊           

                    if (string.IsNullOrEmpty(strOul))
                    {
                        // With no outlay chosen, this report defaults to "04", the same prefix
                        // LoadOulData filters on for flag "7".
                        strOul = "04";
                    }
                    Report7 objReport7 = new Report7();

                    dt = objReport7.LoadDataSetRpt07
                        (
                        intDefYear                                                             //工作年度
                          , TBBDate.Text                                                         //起始日期
                          , TBEDate.Text                                                         //結束日期
                          , strOul                                                               //工作科目
                          , planYear                                                            //工作計畫

                          , TBAcmWordNum.Text                                                    //編號
                          , DDLBgtDepName.SelectedValue
                          , DDLWorkDepName.SelectedValue                                         //各工作單位
                          , planCode
                          , null
                          , TBPayName.Text                                                           //付款對象及用途
                          , DDLPassFlag.SelectedValue                                            //付款標記
                          , TBAcmWorkUserName.Text                                               //歸當人
                          , null, DDLAcvExchNoFlag.SelectedValue                                 //待付款項及批號
                        );
                    #endregion
                }
                else 
                {
                    #region 當應用程式報表呈現鈕下達之應用程式報表是業務獎補助清冊           
                    if (string.IsNullOrEmpty(strOul))
                    {
                        // Defaults to "0251", matching LoadOulData's filter for flag "6".
                        strOul = "0251";
                    }
                    // This report takes the end date first.
                    dt = DB.CDCFun5.DAT.Report6.GetRpt06DT(
                           TBEDate.Text                                                         //結束日期
                        , TBBDate.Text                                                          //起始日期
                         , intDefYear                                                           //工作年度
                         , planYear                                                             //工作計畫
                         , DDLBgtDepName.SelectedValue
                         , DDLWorkDepName.SelectedValue                                         //各工作單位
                         , planCode
                         , strOul                                                              //工作科目
                         , TBAcmWordNum.Text//編號
                         , null, ref strErrMsg, ref Params, -1, -1
                         , null, null
                         , TBPayName.Text                                                           //付款對象及用途
                         , DDLPassFlag.SelectedValue                                            //標記判斷
                         , TBAcmWorkUserName.Text                                               //歸當人
                         ,null  ,DDLAcvExchNoFlag.SelectedValue                                   //待付款項及批號


                       );
                    #endregion
                }

                    #region 產生Excel
                // The title columns are added after the query so they exist whatever columns the
                // report returned. Only row 0 receives values.
                dt.Columns.Add("ReportTitle");
                dt.Columns.Add("TitleName");
                // 當筆數為0時,塞一空白列,避免輸出檔案為空
                if (dt.Rows.Count == 0)
                {
                    // The blank row gives the title assignment below a row 0 to write to when the
                    // query returns nothing.
                    dt.Rows.Add(dt.NewRow());
                }
                string strOrgName = MyDBTools.DBSQLTool.GetDBVal("Select Top 1  sysOrgName From basBaseData", null).ToString();
                string strTitleName = "";
                string strTitleName1 = "";

                string strDate1 = MyExtensionsTools.ExtenDate.ToMyWesternDate(TBBDate.Text);
                string strDate2 = MyExtensionsTools.ExtenDate.ToMyWesternDate(TBEDate.Text);
                if (DDLRptName.SelectedValue == "6")
                {
                    strTitleName = "委託辦理";
                    strTitleName1 = "受委辦單位";
                }
                else
                {
                    strTitleName = "獎補助";
                    strTitleName1 = "受補助單位";
                }

                int intSMONTH = 0;
                int intEMONTH = 0;

                if (!string.IsNullOrEmpty(strDate1) && strDate1.IndexOf("/") > -1)
                {
                    // The second "/"-separated part of each converted date is read as the month.
                    // For example, "2024/01/01" and "2024/03/31" give 1 and 3.
                    intSMONTH = strDate1.Split('/')[1].ToMyInteger();
                }

                if (!string.IsNullOrEmpty(strDate2) && strDate2.IndexOf("/") > -1)
                {
                    intEMONTH = strDate2.Split('/')[1].ToMyInteger();
                }


                // With default year 113 and months 1 and 3, the title reads the organization name
                // followed by "113年度1月至3月底", the report wording and "明細表". For example:
                // "…113年度1月至3月底獎補助明細表".
                dt.Rows[0]["ReportTitle"] = strOrgName
                    + intDefYear + "年度"
                    + intSMONTH
                    + "月至"
                    + intEMONTH
                    + "月底"
                    + strTitleName + "明細表";
                dt.Rows[0]["TitleName"] = strTitleName1;
                // The table, with its title row, is handed to ShowExcelObj.ShowExcel under the
                // name "Report15.xls" for both reports.
                ShowExcelObj.ShowExcel(dt, "Report15.xls", null, true, null, true, null, 1, 0, "1", null, null);
                #endregion

            }
            catch (Exception ex)
            {
                // Any failure in the query, title building or export is only shown as its message,
                // and no file is sent.
                WebMsgBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
