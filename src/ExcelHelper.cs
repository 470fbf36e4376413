/*
 * Fills an .xls template with a DataTable and sends it as a download. The template is read from
 * the application path, and placeholder cells in the rows up to HeadRowIndex are replaced. Data
 * rows are then written below, and the workbook is written to memory and sent before the request
 * is completed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ExcelHelper
{
    public static class ShowExcelObj
    {
        // 依範本輸出 Excel 並下載:標題與欄名列中寫著欄位名稱的儲存格,換成第一筆的該欄值(此類欄位不列入資料),
        // 資料由欄名列的下一列、StartColIndex 欄開始
        public static void ShowExcel(DataTable dt, string TemplateFile, string FileName, bool DownloadFlag, string Password, bool AutoSizeFlag
            , string[] HideColumns, int HeadRowIndex, int StartColIndex, string SheetName, string Footer, string Filter)
        {
            HttpContext ctx = HttpContext.Current;
            HSSFWorkbook wb;
            using (FileStream fs = File.OpenRead(ctx.Server.MapPath(TemplateFile)))
            {
                wb = new HSSFWorkbook(fs);
            }
            ISheet sheet = wb.GetSheet(SheetName);
            List<string> lstTitleCols = new List<string>();
            for (int intRow = 0; intRow <= HeadRowIndex; intRow++)
            {
                foreach (ICell cell in sheet.GetRow(intRow).Cells)
                {
                    if (cell.CellType == CellType.String && dt.Columns.Contains(cell.StringCellValue))
                    {
                        lstTitleCols.Add(cell.StringCellValue);
                        // The value comes from the first row, so a table with no rows fails here
                        // once any placeholder matches.
                        cell.SetCellValue(dt.Rows[0][cell.StringCellValue].ToString());
                    }
                }
            }
            // Data starts right under the heading row: HeadRowIndex 1 puts the first record on row
            // index 2.
            int intRowNo = HeadRowIndex + 1;
            foreach (DataRow dr in dt.Rows)
            {
                IRow row = sheet.CreateRow(intRowNo++);
                int intCol = StartColIndex;
                foreach (DataColumn dc in dt.Columns)
                {
                    if (lstTitleCols.Contains(dc.ColumnName))
                    {
                        continue;
                    }
                    // The cell is created before the DBNull check, so a null still takes its
                    // column and leaves the cell blank.
                    ICell cell = row.CreateCell(intCol++);
                    if (dr[dc] == DBNull.Value)
                    {
                        continue;
                    }
                    if (dc.DataType == typeof(string))
                    {
                        cell.SetCellValue(dr[dc].ToString());
                    }
                    else
                    {
                        cell.SetCellValue(Convert.ToDouble(dr[dc]));
                    }
                }
            }
            MemoryStream ms = new MemoryStream();
            wb.Write(ms);
            HttpResponse res = ctx.Response;
            res.Clear();
            res.ContentType = "application/vnd.ms-excel";
            res.AddHeader("Content-Disposition", "attachment; filename=" + Path.GetFileName(TemplateFile));
            res.BinaryWrite(ms.ToArray());
            res.Flush();
            // SuppressContent and CompleteRequest end the response after the file without
            // Response.End, so no page markup follows the bytes.
            res.SuppressContent = true;
            ctx.ApplicationInstance.CompleteRequest();
        }
    }
}
