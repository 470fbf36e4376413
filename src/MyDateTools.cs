/*
 * Produces the default end date of a work year as a ROC date string.
 */
using System;

namespace MyDateTools
{
    public static class DateTool
    {
        // 工作年度為今年時取今天,否則取該年度最後一天(民國日期)
        public static string GetChtWorkSysDate(int Year, bool ZeroPadFlag)
        {
            DateTime dtmDate = DateTime.Today;
            if (Year + 1911 != dtmDate.Year)
            {
                dtmDate = new DateTime(Year + 1911, 12, 31);
            }
            // Month and day get two digits and the year none: 2023-03-05 gives "112/03/05".
            return string.Format("{0}/{1:00}/{2:00}", dtmDate.Year - 1911, dtmDate.Month, dtmDate.Day);
        }
    }
}
