/*
 * Two lookups on one code version (year): plans keyed "year:code" with "code name" labels, and
 * outlay rows whose columns and extra conditions come from the caller; Year is bound as a
 * parameter in both.
 */
using System.Data;
using System.Data.Common;
using MyDBTools;
using ToolsFun;

namespace DB.LSBAct.DAT
{
    public static class BaseCodeDT
    {
        // 計畫清單(年度:計畫代碼, 代碼 名稱):本年度的計畫,及以前年度在該日仍在執行(已成立、未停止)的計畫
        public static DataTable GetDepPlanDT(string DepCode, int Year, string TeamKind, string Code, string DateStr, string LevelStr
            , string JoinCodeFlag, bool FullNameFlag, string GetFlag, string SelectField, string Filter, bool OnlyYearFlag, bool OrderByNameFlag)
        {
            // Current-year plans come first, then older ones by code; a date given only as year
            // and month counts from day 1, e.g. "2023/5" binds "2023/05/01".
            DbCommand cmd = DBSQLTool.GetCommand(
                "Select LTRIM(STR(codCodeVer))+':'+plnPlanCode as Code, plnPlanCode+' '+plnPlanName as Name From codPlanCode"
                + " Where codCodeVer=@Year Or (codCodeVer<@Year And COALESCE(plnCreateDate,'')<=@Date"
                + " And (COALESCE(plnStopFlag,'')<>'Y' Or plnStopDate>@Date))"
                + " Order By codCodeVer Desc, plnPlanCode"
                , "@Year", Year, "@Date", WebDateFun.StrToDate(DateStr, 1));
            return DBSQLTool.GetDataTable(cmd);
        }

        // 科目清單:以呼叫端的選取欄位與條件查該年度的科目(codOutlayCode A)
        public static DataTable GetDepPlanOutlayDT(string SelectField, int Year, string DepCode, string PlanCode, string TeamKind, string LevelStr
            , string DateStr, string JoinCodeFlag, bool AllOutlayFlag, string Code, string Filter, string OrderField)
        {
            DbCommand cmd = DBSQLTool.GetCommand(
                "Select " + SelectField + " From codOutlayCode A Where A.codCodeVer=@Year " + Filter + " Order By 1", "@Year", Year);
            return DBSQLTool.GetDataTable(cmd);
        }
    }
}
