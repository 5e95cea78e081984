/*
 * Writes a four-row DataTable to a temporary CSV file through CSVReport.CreateCSVfile, compares
 * the whole file text against the expected quoting, and deletes the file afterwards.
 */
using System;
using System.Data;
using System.IO;
using PrinoVex.Gadgets;
using Xunit;

namespace Outlook_Reporter.Tests
{
    /// <summary>
    /// CSVReport.CreateCSVfile, as the export writes a report table.
    /// </summary>
    public class CsvReportTests
    {
        [Fact]
        public void CellsWithCommasQuotesOrLineBreaksStayOneField()
        {
            DataTable objTable = new DataTable();
            objTable.Columns.Add("Sender");
            objTable.Columns.Add("Count", typeof(int));
            objTable.Rows.Add("Doe, John", 2);
            objTable.Rows.Add("The \"boss\"", 1);
            objTable.Rows.Add("two\r\nlines", 3);
            objTable.Rows.Add("a@x.com", 4);
            string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                new CSVReport().CreateCSVfile(objTable, strFile, true);
                // Each field holding a comma, a quote or a line break is wrapped in quotes, and
                // any inner quote is doubled. The CRLF stays inside its quoted field, plain fields
                // are left bare, and the empty last element means the file ends with a newline.
                Assert.Equal(string.Join(Environment.NewLine, "Sender,Count", "\"Doe, John\",2", "\"The \"\"boss\"\"\",1", "\"two\r\nlines\",3", "a@x.com,4", ""),
                    File.ReadAllText(strFile));
            }
            finally
            {
                File.Delete(strFile);
            }
        }
    }
}
