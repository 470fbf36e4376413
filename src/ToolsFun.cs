/*
 * WebDDListFun forwards to DDLTools; WebDateFun reads date parts with StrFun.atoi and treats years
 * below 1911 as ROC years.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using MyCoreTools;
using MyWebTools;

namespace ToolsFun
{
    public static class WebDDListFun
    {
        public static void SetItems(ref DropDownList ddl, ref DataTable dt, string BlankText, string BlankValue, bool NoBlankFlag, bool AutoPostBack)
        {
            DDLTools.BindData(ref ddl, ref dt, BlankText, BlankValue, NoBlankFlag, AutoPostBack);
        }

        public static int FindIdx(ref ListItemCollection Items, string Value, bool ByText)
        {
            return DDLTools.FindIndex(ref Items, Value, ByText);
        }
    }

    public static class WebDateFun
    {
        // 民國或西元日期(可不補零)轉西元 yyyy/MM/dd;缺日時取 DefaultDay,但不超過當月天數
        public static string StrToDate(string strDate, int DefaultDay)
        {
            if (string.IsNullOrEmpty(strDate))
            {
                return "";
            }
            string[] arrDate = strDate.Trim().Split('/');
            int intYear = StrFun.atoi(arrDate[0]);
            if (intYear < 1911)
            {
                // "112" becomes 2023, while "2023" is kept.
                intYear += 1911;
            }
            int intMonth = StrFun.atoi(arrDate[1]);
            // A string without '/' throws on the month, and a month outside 1-12 makes DaysInMonth
            // throw.
            int intDays = DateTime.DaysInMonth(intYear, intMonth);
            // Only a missing day is capped; a given day is used as is, so "112/2/30" throws.
            int intDay = arrDate.Length > 2 ? StrFun.atoi(arrDate[2]) : Math.Min(DefaultDay, intDays);
            return new DateTime(intYear, intMonth, intDay).ToString("yyyy'/'MM'/'dd");
        }

        // 日期的民國年度(沒有日期時取今天)
        public static int GetWorkCYear(string DateStr, int AddYear)
        {
            // Only the leading number is read, so "112/01/01,112/06/30" gives 112, and an empty or
            // null string gives 0.
            int intYear = StrFun.atoi(DateStr);
            if (intYear == 0)
            {
                intYear = DateTime.Today.Year;
            }
            return (intYear >= 1911 ? intYear - 1911 : intYear) + AddYear;
        }
    }
}
