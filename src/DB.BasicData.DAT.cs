/*
 * Reads departments from basDep as Code and Name columns through DBSQLTool, with the code bound as
 * a parameter when only one department is wanted.
 */
using System.Data;
using System.Data.Common;
using MyDBTools;

namespace DB.BasicData.DAT
{
    public static class BasicDataDT
    {
        // 科部清單(Code, Name);指定 DepCode 時只取該科部
        public static DataTable GetDepDT(string SelectField, string DepCode, string DepName, string Filter, int Level, bool AllFlag, string OrderField, string JoinCodeFlag)
        {
            string strSQL = "Select depDepCode as Code, depDepName as Name From basDep";
            // Only null lists every department; an empty DepCode still takes the Where branch.
            DbCommand cmd = DepCode == null
                ? DBSQLTool.GetCommand(strSQL + " Order By depDepCode")
                : DBSQLTool.GetCommand(strSQL + " Where depDepCode=@DepCode", "@DepCode", DepCode);
            return DBSQLTool.GetDataTable(cmd);
        }
    }
}
