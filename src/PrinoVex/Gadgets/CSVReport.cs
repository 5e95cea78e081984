// Create a CSV file from a datatable
using System;
using System.Data;
using System.IO;
using Outlook_Reporter.Common;
namespace PrinoVex.Gadgets
{
    /// <summary>
    /// Writes a DataTable as comma-separated text: one header line of column names, then one line
    /// per row.
    /// </summary>
    class CSVReport
    {
        #region "Properties"
        #endregion

        // Create a csv file from a datatable by row by row
        internal void CreateCSVfile(DataTable dtable, string strFilePath, bool append)
        {
            StreamWriter sw = null;
            try
            {
                string tmp = null;
                // With append true, the header line is written again on every call, so each call
                // adds a header followed by its rows.
                sw = new StreamWriter(strFilePath,append);

                int iColCount = dtable.Columns.Count;
                for (int i = 0; i < iColCount; i++)
                {
                    sw.Write(dtable.Columns[i]);
                    if (i < iColCount - 1)
                    {
                        sw.Write(",");
                    }
                }

                sw.Write(sw.NewLine);
                foreach (DataRow dr in dtable.Rows)
                {
                    for (int i = 0; i < iColCount; i++)
                    {
                        // A DBNull cell writes nothing, leaving an empty field between the commas.
                        if (!Convert.IsDBNull(dr[i]))
                        {
                            tmp = dr[i].ToString();
                            // Turns escaped sequences back into characters. "%25" is replaced
                            // last, so "a%252Fb" becomes "a%2Fb", not "a/b", and "a%255C"
                            // becomes "a%5C", not "a\".
                            tmp = tmp.Replace("%2F","/");
                            tmp = tmp.Replace("%5C", "\\");
                            tmp = tmp.Replace("%25", "%");
                            // A field holding a comma, a double quote or a line break is put in
                            // double quotes, with its own double quotes doubled.
                            if (tmp.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                                tmp = "\"" + tmp.Replace("\"", "\"\"") + "\"";
                            sw.Write(tmp);
                        }
                        if (i < iColCount - 1)
                        {
                            sw.Write(",");
                        }
                    }
                    sw.Write(sw.NewLine);
                }
                sw.Close();                
            }
            catch (Exception ex)
            {
                // Errors are logged and passed on, so the caller knows the file was not written
                // (it may be left partly written).
                ExceptionLogger.LogError("CSVReport::", "CreateCSV", ex);
                throw;
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }
    }
}
