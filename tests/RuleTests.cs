/*
 * Checks the SQL text from FrmPrint01.GetLastPlanCodeSQL, the number and date parsing rules, and
 * how BindData keeps a selection. The constants hold the expected select list, the join of voucher
 * lines to plans, and the join to child plans.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using MyCoreTools;
using MyWebTools;
using ToolsFun;
using UI.ExtraFun1.Web;
using Xunit;

public class RuleTests
{
    private const string Select = "SELECT DISTINCT LTRIM(STR(A.codCodeVer))+':'+A.plnPlanCode as Code,A.plnPlanCode +' '+'('+Convert(varchar(3) ,A.codCodeVer)+'年度)'+A.plnPlanName as Name";
    private const string From = " FROM actVisa W JOIN actMain M ON M.acmYear=W.acmYear and M.acmNo=W.acmNo And W.acmYear>W.acvOutlayYear JOIN codPlanCode A ON (W.acvOutlayYear=0 or W.acvOutlayYear=A.codCodeVer) AND (W.acvPlanCode='' or  W.acvPlanCode Like A.plnPlanCode+'%')";
    /// <summary>
    /// B is a longer code under A in the same year, so requiring B to be null keeps only plans with
    /// nothing beneath them.
    /// </summary>
    private const string JoinB = " LEFT OUTER JOIN codPlanCode B ON A.codCodeVer=B.codCodeVer AND B.plnPlanCode LIKE A.plnPlanCode + '_%'";

    [Fact]
    public void GetLastPlanCodeSQL_BuildsLastPlansOfEarlierYears()
    {
        // The range "112/1/1,112/6" gives 2023/01/01 to 2023/06/30, with June's 30 days capping
        // the default 31. The year prefixes of "111:P1%" and "111:04%" are dropped, and level "2"
        // becomes ">=2" in both the join and the filter.
        string strFilter = " W.acmYear=112  AND (ISNULL( A.plnCreateDate,'')<='2023/06/30' AND ( ISNULL(A.plnStopFlag,'')<>'Y' OR A.plnStopDate>'2023/01/01'))  AND A.plnPlanCode Like 'P1%'  AND A.plnLevel >=2  AND (IsNull(NullIF(M.acmBgtUnitNo,''),acmWorkUnitNo)='D01') AND (W.acvOutlayCode='' OR W.acvOutlayCode Like '04%')";
        Assert.Equal(Select + From + JoinB + " AND A.plnLevel >=2  WHERE (" + strFilter + ") AND B.plnPlanCode IS NULL",
            FrmPrint01.GetLastPlanCodeSQL(112, "D01", null, "111:04%", "2", "112/1/1,112/6", 0, "111:P1%", null, null, 1, false, ":"));
    }

    [Fact]
    public void GetLastPlanCodeSQL_Branches()
    {
        // GetFlag 0 leaves out the child join and filters by year only.
        Assert.Equal(Select + From + " WHERE ( W.acmYear=112)", FrmPrint01.GetLastPlanCodeSQL(112, GetFlag: 0));
        // GetFlag 2 matches the code either on the plan itself or on a child.
        Assert.Equal(Select + From + JoinB + " WHERE ( W.acmYear=112 AND A.plnPlanCode Like 'P1' ) OR ( W.acmYear=112 AND B.plnPlanCode Like 'P1' )",
            FrmPrint01.GetLastPlanCodeSQL(112, Code: "P1", GetFlag: 2));
        // FullNameFlag joins the parent one level up and prefixes its name, keeping rows that have
        // a parent or are leaves.
        string strFull = FrmPrint01.GetLastPlanCodeSQL(112, FullNameFlag: true);
        Assert.Contains("C.plnPlanName + '－' + A.plnPlanName END As Name  FROM", strFull);
        Assert.Contains(JoinB + " LEFT OUTER JOIN codPlanCode C ON A.codCodeVer=C.codCodeVer AND A.plnPlanCode LIKE C.plnPlanCode + '_%' AND A.plnLevel = C.plnLevel + 1 WHERE", strFull);
        Assert.EndsWith(" AND (C.plnPlanCode IS NOT NULL OR B.plnPlanCode IS NULL)", strFull);

        // An empty JoinCodeFlag drops the year prefix from Code.
        Assert.StartsWith("SELECT DISTINCT A.plnPlanCode as Code", FrmPrint01.GetLastPlanCodeSQL(112, JoinCodeFlag: ""));
        Assert.StartsWith(Select + ",A.plnLevel FROM", FrmPrint01.GetLastPlanCodeSQL(112, SelectField: ",A.plnLevel"));
        // A SelectField starting with a comma is appended to the default columns; any other
        // replaces them and drops DISTINCT.
        Assert.StartsWith("SELECT A.plnPlanCode FROM", FrmPrint01.GetLastPlanCodeSQL(112, SelectField: "A.plnPlanCode"));
        Assert.Contains(" AND A.plnLevel =3  WHERE", FrmPrint01.GetLastPlanCodeSQL(112, LevelStr: "=3"));
        // With no '%' given, the Like matches the code exactly.
        Assert.Contains("(W.acvOutlayCode='' OR W.acvOutlayCode Like '0251')", FrmPrint01.GetLastPlanCodeSQL(112, OutlayCode: "0251"));
        // Year 0 takes the year from the date, and a month-only date spans that month, 2023/05/01
        // to 2023/05/31.
        Assert.Contains(" W.acmYear=112  AND (ISNULL( A.plnCreateDate,'')<='2023/05/31' AND ( ISNULL(A.plnStopFlag,'')<>'Y' OR A.plnStopDate>'2023/05/01'))",
            FrmPrint01.GetLastPlanCodeSQL(0, DateStr: "2023/5"));
        Assert.Contains(" W.acmYear=" + (DateTime.Today.Year - 1911) + ")", FrmPrint01.GetLastPlanCodeSQL(0));
    }

    [Fact]
    public void NumberAndDateRules()
    {
        Assert.Equal(112, StrFun.atoi(" 112:P1"));
        // ">=2" starts with no digit, so atoi gives 0.
        Assert.Equal(0, StrFun.atoi(">=2"));
        Assert.Equal(0, StrFun.atoi(null));

        Assert.Equal("2023/03/05", WebDateFun.StrToDate("112/3/5", 1));
        Assert.Equal("2023/03/05", WebDateFun.StrToDate("2023/03/05", 31));
        // 113 is 2024, a leap year, so the default 31 is capped at 29.
        Assert.Equal("2024/02/29", WebDateFun.StrToDate("113/02", 31));
        Assert.Equal("2023/06/01", WebDateFun.StrToDate("2023/6", 1));
        Assert.Equal("", WebDateFun.StrToDate("", 1));

        Assert.Equal(112, WebDateFun.GetWorkCYear("2023/12/31", 0));
        Assert.Equal(112, WebDateFun.GetWorkCYear("112/01/01,112/06/30", 0));
        Assert.Equal(DateTime.Today.Year - 1911, WebDateFun.GetWorkCYear(null, 0));
    }

    [Fact]
    public void BindData_KeepsSelectionOnlyWhileItsValueIsListed()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Code");
        dt.Columns.Add("Name");
        dt.Rows.Add("112:P1", "P1 計畫一");
        dt.Rows.Add("112:P2", "P2 計畫二");
        DropDownList ddl = new DropDownList();
        DDLTools.BindData(ref ddl, ref dt, "......", "", false, false);
        ddl.SelectedValue = "112:P2";
        DDLTools.BindData(ref ddl, ref dt, "......", "", false, false);
        Assert.Equal("112:P2", ddl.SelectedValue);
        Assert.Equal(new[] { "......", "P1 計畫一", "P2 計畫二" }, new[] { ddl.Items[0].Text, ddl.Items[1].Text, ddl.Items[2].Text });

        // Without P2 the old value is gone, so the blank item at index 0 is selected.
        dt.Rows.RemoveAt(1);
        DDLTools.BindData(ref ddl, ref dt, "......", "", false, false);
        Assert.Equal("", ddl.SelectedValue);
    }
}
