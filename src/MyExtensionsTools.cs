/*
 * Integer and date helpers for strings, the latter passing to WebDateFun.StrToDate.
 */
namespace MyExtensionsTools
{
    public static class ExtenString
    {
        // 轉成整數,無法轉換時為0
        public static int ToMyInteger(this string str)
        {
            int intVal;
            // Unlike atoi, the whole trimmed text must be a number: "12a" gives 0.
            return int.TryParse((str ?? "").Trim(), out intVal) ? intVal : 0;
        }
    }

    public static class ExtenDate
    {
        // 民國日期轉西元日期 yyyy/MM/dd
        public static string ToMyWesternDate(string strDate)
        {
            return ToolsFun.WebDateFun.StrToDate(strDate, 1);
        }
    }
}
