/*
 * Parses a leading signed integer after whitespace; null, no leading digits or int overflow yield
 * 0.
 */
using System.Text.RegularExpressions;

namespace MyCoreTools
{
    public static class StrFun
    {
        // 取字串開頭的整數,沒有時為0
        public static int atoi(string str)
        {
            int intVal;
            return int.TryParse(Regex.Match(str ?? "", @"^\s*[-+]?\d+").Value, out intVal) ? intVal : 0;
        }
    }
}
