/*
 * Opens the workbook named by the first argument read-only, reads its first listed sheet with
 * header row 1, and prints one cell. The remaining arguments pick which of three CellReader
 * overloads runs: two arguments mean an address, while a numeric second argument means column and
 * row numbers. Anything else is taken as a header title. All three paths fill the same cellValue
 * and hasValue.
 */
using System;
using System.Linq;
using Dial.ExcelLibrary.CellReading;
using Dial.ExcelLibrary.Conversions;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.Example
{
    /// <summary>
    /// Prints one cell of the first worksheet, read by address, by column and row numbers, or by
    /// header title (header row 1) and a row counted from it.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no cell argument there is nothing to read, so it exits with code 1.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: <file.xlsx> <address> | <file.xlsx> <column> <row> | <file.xlsx> <header> <row>");

                return 1;
            }

            // The using declaration keeps the document open until Main returns, which the reads
            // below need because the model holds it.
            using var spreadsheetDocument = SpreadsheetDocument.Open(args[0], false);
            var workbookPart = spreadsheetDocument.WorkbookPart;
            // First throws if the workbook lists no sheets.
            var firstSheet = workbookPart.Workbook.Sheets.Elements<Sheet>().First();
            // The sheet's Id is a relationship id, which GetPartById resolves to the worksheet
            // part.
            var excelLibraryModel = new ExcelLibraryModel
            {
                SpreadsheetDocument = spreadsheetDocument,
                CurrentWorksheet = ((WorksheetPart)workbookPart.GetPartById(firstSheet.Id)).Worksheet,
                HeaderRowIndex = 1
            };

            var representationConverter = new RepresentationConverter();
            var cellReader = new CellReader(new CellReaderServices(representationConverter), representationConverter);

            string cellValue;
            bool hasValue;

            if (args.Length == 2)
            {
                hasValue = cellReader.TryGetCellValue(args[1], out cellValue, excelLibraryModel);
            }
            else if (uint.TryParse(args[1], out var columnIndex))
            {
                // For example, "28 3" reads column AB (26 + 2), row 3; uint.Parse throws on a
                // non-numeric row.
                hasValue = cellReader.TryGetCellValue(columnIndex, uint.Parse(args[2]), out cellValue, excelLibraryModel);
            }
            else
            {
                // The row counts from the header row, so with header row 1, "Name 1" reads row 2.
                hasValue = cellReader.TryGetCellValue(args[1], uint.Parse(args[2]), out cellValue, excelLibraryModel);
            }

            Console.WriteLine(hasValue ? cellValue : "The cell has no value.");

            // Returns 0 even when the cell had no value.
            return 0;
        }
    }
}
