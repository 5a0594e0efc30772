using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.Modeling
{
    /// <summary>
    /// The workbook the caller has opened, the worksheet it reads, and the row that holds the headers.
    /// </summary>
    public class ExcelLibraryModel
    {
        public SpreadsheetDocument SpreadsheetDocument { get; set; }

        public Worksheet CurrentWorksheet { get; set; }

        public uint HeaderRowIndex { get; set; }
    }
}
