/*
 * Uses the running site and its sample data as a user would: sign in through the redirect, change
 * form fields, press print and read the downloaded sheet. In each listing, row 0 is the title and
 * row 1 the headings; data starts at row 2, with the voucher number in column 1. Because Browser
 * keeps only HTML pages as state, each print posts the last page's form plus only its own changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

// 透過啟動中的網站,以使用者的方式開啟頁面、回傳與列印(範例資料:stubs/sample.sql)
public class SiteTests
{
    private static readonly int y = Browser.Year;
    private const string Page = "/src/FrmPrint01.aspx";

    private static Browser SignedIn(string query, string unit = "D01")
    {
        return new Browser().Open(Page + query).SignIn(unit);
    }

    private static string[] WordNums(System.Net.Http.HttpResponseMessage res)
    {
        return Browser.Sheet(res).Skip(2).Select(r => r[1]).ToArray();
    }

    // 登入後把結束日期設為年底並列印:標題、受款單位欄名與各筆編號
    private static List<string[]> PrintYear(string query, string strName, string strHeading, out Browser b, params string[] wordNums)
    {
        b = SignedIn(query);
        // Ends the range at year end so the listing does not depend on today's date.
        b.Post("TBEDate", y + "/12/31");
        List<string[]> rows = Browser.Sheet(b.Post("BtnPrint", "列印"));
        Assert.Equal("範例市政府" + y + "年度1月至12月底" + strName + "明細表", rows[0][0]);
        Assert.Equal(strHeading, rows[1][6]);
        Assert.Equal(wordNums, rows.Skip(2).Select(r => r[1]));
        return rows;
    }

    [Fact]
    public void OpenSignedIn_SetsDefaultsAndListsByModeAndReport()
    {
        // Before sign-in, the page redirects to the sign-in page.
        Browser b = new Browser().Open(Page + "?RptFlag=7&Mode=2");
        Assert.Contains("/stubs/Login.aspx?ReturnUrl=", b.Url);
        b.SignIn("D01");
        Assert.EndsWith(Page + "?RptFlag=7&Mode=2", b.Url);
        Assert.Equal("7", b.Selected("DDLRptName"));
        Assert.Equal(y + "/01/01", b.Fields()["TBBDate"]);
        // The default end date is today when the work year is the current year.
        Assert.Equal(MyDateTools.DateTool.GetChtWorkSysDate(y, true), b.Fields()["TBEDate"]);
        Assert.Equal(new[] { "", "D01", "D02", "D03" }, b.Options("DDLBgtDepName"));
        Assert.Equal(new[] { "", "D01", "D02", "D03" }, b.Options("DDLWorkDepName"));
        // 前年度停止的 Q2 不列出
        Assert.Equal(new[] { "", y + ":P1", y + ":P11", y + ":P2", (y - 1) + ":Q1" }, b.Options("DDLPlanName"));
        Assert.Equal(new[] { "", y + ":0401", y + ":0402" }, b.Options("DDLOul"));

        // Signing in as D02 with Mode 1 narrows both department lists to D02, and report 6 lists
        // only subject 0251.
        b = SignedIn("?RptFlag=6&Mode=1", "D02");
        Assert.Equal("6", b.Selected("DDLRptName"));
        Assert.Equal(new[] { "", "D02" }, b.Options("DDLBgtDepName"));
        Assert.Equal(new[] { "", "D02" }, b.Options("DDLWorkDepName"));
        Assert.Equal(new[] { "", y + ":0251" }, b.Options("DDLOul"));
    }

    [Fact]
    public void SessionGone_SendsToSignIn()
    {
        Browser b = SignedIn("?RptFlag=7&Mode=2");
        Browser other = new Browser();
        foreach (Cookie c in b.Cookies.GetCookies(new System.Uri(Browser.Site)))
        {
            // Every cookie but the session cookie is copied, so the new browser is still
            // authenticated but has no session; the assert checks that something was copied.
            if (c.Name != "ASP.NET_SessionId") other.Cookies.Add(c);
        }
        Assert.NotEqual(0, other.Cookies.Count);
        other.Open(Page + "?RptFlag=7&Mode=2");
        Assert.Contains("/stubs/Login.aspx?ReturnUrl=", other.Url);
    }

    [Fact]
    public void PickPlan_ListsThatYearsSubjectsAndKeepsChoices()
    {
        Browser b = SignedIn("?RptFlag=7&Mode=2");
        // Setting __EVENTTARGET imitates the drop-down's auto-postback.
        b.Post("__EVENTTARGET", "DDLPlanName", "DDLPlanName", (y - 1) + ":Q1");
        Assert.Equal((y - 1) + ":Q1", b.Selected("DDLPlanName"));
        Assert.Equal(new[] { "", (y - 1) + ":0405" }, b.Options("DDLOul"));
        // A subject and a work department chosen together survive the postback.
        b.Post("__EVENTTARGET", "DDLOul", "DDLOul", (y - 1) + ":0405", "DDLWorkDepName", "D02");
        Assert.Equal((y - 1) + ":Q1", b.Selected("DDLPlanName"));
        Assert.Equal((y - 1) + ":0405", b.Selected("DDLOul"));
        Assert.Equal("D02", b.Selected("DDLWorkDepName"));
        // 換到本年度計畫,前年度的科目已不在清單中,不再選取
        b.Post("__EVENTTARGET", "DDLPlanName", "DDLPlanName", y + ":P1");
        Assert.Equal("", b.Selected("DDLOul"));
    }

    [Fact]
    public void PrintGrants_GivesTitledListingNarrowedByFilters()
    {
        Browser b;
        List<string[]> rows = PrintYear("?RptFlag=7&Mode=2", "獎補助", "受補助單位", out b, "A001", "A002", "A004");
        Assert.Equal("100000", rows[2][7]);
        // 起始日期前的傳票不列出
        Assert.Equal(new[] { "A002", "A004" }, WordNums(b.Post("TBBDate", y + "/3/1", "BtnPrint", "列印")));

        // Prints do not stack, since the page form still spans the whole year: only 0401 gives
        // A001, though the 3/1 start above had excluded it.
        Assert.Equal(new[] { "A001" }, WordNums(b.Post("DDLOul", y + ":0401", "BtnPrint", "列印")));
        // A Western year is accepted too: (y+1911)/3/5 ends the range on 5 March.
        Assert.Equal(new[] { "A001", "A002" }, WordNums(b.Post("TBEDate", (y + 1911) + "/3/5", "BtnPrint", "列印")));
        Assert.Equal(new[] { "A002", "A004" }, WordNums(b.Post("DDLWorkDepName", "D02", "BtnPrint", "列印")));
        Assert.Equal(new[] { "A004" }, WordNums(b.Post("TBPayName", "基金", "BtnPrint", "列印")));
        Assert.Equal(new[] { "A001" }, WordNums(b.Post("DDLAcvExchNoFlag", "Y", "BtnPrint", "列印")));
        // This postback returns a page, so plan P2 stays set for the prints that follow.
        b.Post("__EVENTTARGET", "DDLPlanName", "DDLPlanName", y + ":P2");
        Assert.Equal(new[] { "A002" }, WordNums(b.Post("BtnPrint", "列印")));

        rows = Browser.Sheet(b.Post("TBPayName", "無此對象", "BtnPrint", "列印"));
        Assert.Equal("範例市政府" + y + "年度1月至12月底獎補助明細表", rows[0][0]);
        // No match still gives a titled sheet whose data cells are all blank.
        Assert.All(rows.Skip(2).SelectMany(r => r), cell => Assert.Equal("", cell));
    }

    [Fact]
    public void PrintCommissions_GivesListingOf0251()
    {
        Browser b;
        PrintYear("?RptFlag=6&Mode=2", "委託辦理", "受委辦單位", out b, "A003", "A005");
        // An end of 4/1 keeps only A003, and a start of 5/1 keeps only A005.
        Assert.Equal(new[] { "A003" }, WordNums(b.Post("TBEDate", y + "/4/1", "BtnPrint", "列印")));
        Assert.Equal(new[] { "A005" }, WordNums(b.Post("TBBDate", y + "/5/1", "BtnPrint", "列印")));
    }

    [Fact]
    public void PrintFailure_ShowsAlertAndSendsNoFile()
    {
        Browser b = SignedIn("?RptFlag=7&Mode=2");
        // Month 13 makes the date parsing throw, and the reply is a page with an alert instead of
        // a workbook.
        Assert.Equal("text/html", b.Post("TBEDate", y + "/13/01", "BtnPrint", "列印").Content.Headers.ContentType.MediaType);
        Assert.Contains("alert(\"", b.Html);
    }
}
