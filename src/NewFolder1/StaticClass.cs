/*
 * Holds static helpers for startup, for exporting a DataTable or a DataGridView to a single-sheet
 * .xls workbook through NPOI, and for reading one column back from an .xls or .xlsx file. Both
 * exports write a header row of nine column names, then one row per data row holding every column
 * except the last three. With is3 set, they first copy column 3 into column 4 of the source.
 * NpoiReadExcel returns column 4 of each row below the header, the column those exports fill.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;

namespace 串口测试.NewFolder1
{
    class StaticClass
    {
        public static string AppPath = Application.StartupPath;

        public static void Init()
        {
            ParameterCSForm.dgvPnUnNameEn();
            LanguageClass.InitAlarm();
        }


        public static void NpoiSaveToExcel(DataTable dt1, String fileName, bool is3)
        {
            if (dt1 == null) return;
            if(is3)
            {
                foreach(DataRow dr in dt1.Rows)
                {
                    // This writes into the caller's table, so the copy of column 3 stays in dt1
                    // after the export.
                    dr[4] = dr[3];
                }
            }
            HSSFWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");

            HSSFSheet sheet = (HSSFSheet)book.GetSheet("Sheet1");

            int m = dt1.Rows.Count;
            int n = dt1.Columns.Count;
            // Row 0 takes the header and rows 1 to m the data; with 5 data rows, rows 0 to 5 are
            // created.
            for (int i = 0; i < m + 1; i++)
            {
                sheet.CreateRow(i);
            }
            HSSFRow row = (HSSFRow)sheet.GetRow(0);
            HSSFCell[] cell = new HSSFCell[9];

            // The header always takes nine names, so the source needs at least nine columns.
            for (int i = 0; i < 9; i++)
            {
                cell[i] = (HSSFCell)row.CreateCell(i);
                cell[i].SetCellValue(dt1.Columns[i].ColumnName);
            }

            for (int i = 0; i < m; i++)
            {
                row = (HSSFRow)sheet.GetRow(i + 1);
                // With 12 columns, j runs from 0 to 8, matching the nine header cells.
                for (int j = 0; j < n - 3; j++)
                {

                    cell[j] = (HSSFCell)row.CreateCell(j);
                    cell[j].SetCellValue(dt1.Rows[i][j].ToString());
                }
            }

            // FileMode.Create replaces any existing file of that name.
            FileStream file = new FileStream(fileName, FileMode.Create);
            book.Write(file);
            file.Close();
        }

        public static void NpoiSaveToExcel(DataGridView dgv,DataTable dt1, String fileName, bool is3)
        {
            if (dt1 == null) return;
            if(is3)
            {
                foreach (DataGridViewRow dgvr in dgv.Rows)
                {
                    dgvr.Cells[4].Value = dgvr.Cells[3].Value;
                }
            }
            HSSFWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");

            HSSFSheet sheet = (HSSFSheet)book.GetSheet("Sheet1");

            int m = dgv.Rows.Count;
            int n = dgv.Columns.Count;
            for (int i = 0; i < m + 1; i++)
            {
                sheet.CreateRow(i);
            }
            HSSFRow row = (HSSFRow)sheet.GetRow(0);
            HSSFCell[] cell = new HSSFCell[9];

            for (int i = 0; i < 9; i++)
            {
                cell[i] = (HSSFCell)row.CreateCell(i);
                // Header text comes from each grid column's header cell rather than from a data
                // table column name.
                cell[i].SetCellValue(dgv.Columns[i].HeaderCell.Value.ToString());
            }

            for (int i = 0; i < m; i++)
            {
                row = (HSSFRow)sheet.GetRow(i + 1);
                for (int j = 0; j < n - 3; j++)
                {

                    cell[j] = (HSSFCell)row.CreateCell(j);
                    // An empty cell, such as one of the new-row placeholder at the end of the grid,
                    // is written as an empty text.
                    cell[j].SetCellValue(Convert.ToString(dgv.Rows[i].Cells[j].Value));
                }
            }

            FileStream file = new FileStream(fileName, FileMode.Create);
            book.Write(file);
            file.Close();
        }


        public static void NpoiReadExcel(string strFileName, out string[] val)
        {
            IWorkbook book = null;
            ISheet sheet;
            IRow row;

            //文件名，绝对或者相对路径
            FileStream fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
            try
            {
                // The .xlsx test runs first because ".xls" is also found inside ".xlsx"; a name
                // such as "a.xlsx" takes the XSSF branch.
                if (strFileName.IndexOf(".xlsx") > 0)
                {
                    //把xlsx文件读入workbook变量里，之后就可以关闭了
                    book = new XSSFWorkbook(fs);
                }
                else if (strFileName.IndexOf(".xls") > 0)
                {
                    //把xls文件读入workbook变量里，之后就可以关闭了
                    book = new HSSFWorkbook(fs);
                }
                sheet = book.GetSheetAt(0);

                //一行一行读取
                int rowNum = sheet.LastRowNum;
                // LastRowNum is the zero-based index of the last row. With a header at row 0 and
                // data in rows 1 to 5, it is 5, giving five entries read from rows 1 to 5.
                val = new string[rowNum];
                for (int i = 0; i < rowNum; i++)
                {
                    row = sheet.GetRow(i + 1);
                    if (row != null)
                    {
                        // Only column 4 is read back, the column the save methods fill from column 3
                        // when is3 is set. A missing row leaves its entry null, a blank cell empty.
                        val[i] = Convert.ToString(row.GetCell(4));
                    }
                }
            }
            finally
            {
                fs.Close();
            }
        }


    }
}
