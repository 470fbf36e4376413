/*
 * Builds and runs the voucher listing. Main vouchers are joined to their visa lines, and plan and
 * outlay names are looked up by each line's outlay year. The rows are limited to one work year and
 * a date range, then narrowed by optional filters. AddFilter appends each condition with its
 * parameter name and value to the list that DBSQLTool.GetCommand reads in pairs. Report7 passes
 * its arguments to GetRpt06DT in another order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using MyDBTools;
using ToolsFun;

namespace DB.CDCFun5.DAT
{
    public static class Report6
    {
        // 清冊:工作年度、日期區間內的傳票明細;空值代表不篩選
        public static DataTable GetRpt06DT(string EDate, string BDate, int WorkYear, int PlanYear, string BgtUnitNo, string WorkUnitNo
            , string PlanCode, string OulCode, string WordNum, string SelectField, ref string strErrMsg, ref IDataParameterCollection Params
            , int StartRow, int MaxRows, string Filter, string OrderField, string PayName, string PassFlag, string WorkUserName
            , string ExchNo, string ExchNoFlag)
        {
            string strSQL = "Select M.acmDate, M.acmWordNum, V.acvPlanCode, P.plnPlanName, V.acvOutlayCode, O.oulOutlayName"
                + ", V.acvPayName, V.acvMoney, M.acmWorkUserName, V.acvExchNo"
                + " From actMain M Join actVisa V On V.acmYear=M.acmYear And V.acmNo=M.acmNo"
                + " Left Join codPlanCode P On P.codCodeVer=V.acvOutlayYear And P.plnPlanCode=V.acvPlanCode"
                + " Left Join codOutlayCode O On O.codCodeVer=V.acvOutlayYear And O.oulOutlayCode=V.acvOutlayCode"
                + " Where M.acmYear=@Year And M.acmDate Between @BDate And @EDate";
            // Names and values alternate in this list because GetCommand reads it two items at a
            // time, so every addition must be a pair.
            List<object> lstParams = new List<object> { "@Year", WorkYear };
            try
            {
                // Missing days are filled so that a month-only BDate starts on day 1 and a
                // month-only EDate ends on the last day, e.g. EDate "113/02" gives "2024/02/29".
                lstParams.AddRange(new object[] { "@BDate", WebDateFun.StrToDate(BDate, 1), "@EDate", WebDateFun.StrToDate(EDate, 31) });
                // Outlay and plan codes match as prefixes: OulCode "04" binds "04%", so both 0401
                // and 0402 qualify.
                AddFilter(ref strSQL, lstParams, OulCode, " And V.acvOutlayCode Like @OulCode", OulCode + "%");
                // PlanYear is an int, so any non-empty text switches its filter on when the year
                // is non-zero; zero leaves the outlay year open.
                AddFilter(ref strSQL, lstParams, PlanYear == 0 ? null : "Y", " And V.acvOutlayYear=@PlanYear", PlanYear);
                AddFilter(ref strSQL, lstParams, PlanCode, " And V.acvPlanCode Like @PlanCode", PlanCode + "%");
                AddFilter(ref strSQL, lstParams, WordNum, " And M.acmWordNum=@WordNum", WordNum);
                AddFilter(ref strSQL, lstParams, BgtUnitNo, " And M.acmBgtUnitNo=@BgtUnitNo", BgtUnitNo);
                AddFilter(ref strSQL, lstParams, WorkUnitNo, " And M.acmWorkUnitNo=@WorkUnitNo", WorkUnitNo);
                // The payee name matches anywhere in the field, e.g. "基金" binds "%基金%".
                AddFilter(ref strSQL, lstParams, PayName, " And V.acvPayName Like @PayName", "%" + PayName + "%");
                AddFilter(ref strSQL, lstParams, WorkUserName, " And M.acmWorkUserName=@WorkUserName", WorkUserName);
                AddFilter(ref strSQL, lstParams, PassFlag, " And M.acmPassFlag=@PassFlag", PassFlag);
                // 批號標記:Y 已有批號,N 尚無批號
                AddFilter(ref strSQL, lstParams, ExchNoFlag, " And (Case When COALESCE(V.acvExchNo,'')='' Then 'N' Else 'Y' End)=@ExchNoFlag", ExchNoFlag);

                DbCommand cmd = DBSQLTool.GetCommand(strSQL + " Order By M.acmDate, M.acmNo", lstParams.ToArray());
                Params = cmd.Parameters;
                return DBSQLTool.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                // The ref message is set before the rethrow, and throw keeps the original stack
                // trace.
                strErrMsg = ex.Message;
                throw;
            }
        }

        // 有值時加入條件與其參數(參數名取條件中最後的 @名稱)
        private static void AddFilter(ref string strSQL, List<object> lstParams, string Value, string Condition, object ParamValue)
        {
            if (!string.IsNullOrEmpty(Value))
            {
                strSQL += Condition;
                // The parameter name runs from the last '@' to the end of the condition, e.g.
                // "@OulCode", so each condition must end with its parameter.
                lstParams.Add(Condition.Substring(Condition.LastIndexOf('@')));
                lstParams.Add(ParamValue);
            }
        }
    }

    public class Report7
    {
        // 獎補助清冊:與 Report6 同一清單,參數順序不同
        public DataTable LoadDataSetRpt07(int WorkYear, string BDate, string EDate, string OulCode, int PlanYear, string WordNum
            , string BgtUnitNo, string WorkUnitNo, string PlanCode, string SelectField, string PayName, string PassFlag
            , string WorkUserName, string ExchNo, string ExchNoFlag)
        {
            string strErrMsg = null;
            IDataParameterCollection Params = null;
            // The local strErrMsg and Params are discarded, so a failure reaches the caller only
            // as the rethrown exception.
            return Report6.GetRpt06DT(EDate, BDate, WorkYear, PlanYear, BgtUnitNo, WorkUnitNo, PlanCode, OulCode, WordNum, SelectField
                , ref strErrMsg, ref Params, -1, -1, null, null, PayName, PassFlag, WorkUserName, ExchNo, ExchNoFlag);
        }
    }
}
