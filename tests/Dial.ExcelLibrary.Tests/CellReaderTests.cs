/*
 * Each test builds a fresh in-memory workbook from a shared string table, a stylesheet and one
 * worksheet given as XML. It then reads cells through all three CellReader overloads and checks
 * the text returned. Separate cases cover conversion by data type and number format, and how
 * missing cells, empty cells and unknown headers are reported.
 */
using System.Globalization;
using System.IO;
using Dial.ExcelLibrary.CellReading;
using Dial.ExcelLibrary.Conversions;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Dial.ExcelLibrary.Tests
{
    /// <summary>
    /// Reads cells of a workbook built in memory through CellReader, wired as the README wires it.
    /// </summary>
    public class CellReaderTests
    {
        /// <summary>
        /// Both XML strings use this as their default namespace, so their elements parse as
        /// SpreadsheetML.
        /// </summary>
        private const string Main = "xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"";

        /// <summary>
        /// Row 2 holds the headers: C2 has an inline "Code" and AA2 has shared string 0. Row 3
        /// holds values under them, plus a plain number in AB3. Row 5 has one cell per data type,
        /// J5 has no value, and there is no K5 element.
        /// </summary>
        private const string SheetXml = "<worksheet " + Main + "><sheetData>"
            + "<row r=\"2\"><c r=\"C2\" t=\"inlineStr\"><is><t>Code</t></is></c><c r=\"AA2\" t=\"s\"><v>0</v></c></row>"
            + "<row r=\"3\"><c r=\"C3\" t=\"str\"><v>C-7</v></c><c r=\"AA3\" t=\"s\"><v>1</v></c><c r=\"AB3\"><v>7</v></c></row>"
            + "<row r=\"5\"><c r=\"B5\" t=\"b\"><v>1</v></c><c r=\"C5\" t=\"b\"><v>0</v></c>"
            + "<c r=\"D5\"><v>1.50</v></c><c r=\"E5\" t=\"str\"><f>\"te\"&amp;\"xt\"</f><v>text</v></c>"
            + "<c r=\"F5\" t=\"inlineStr\"><is><t>inline text</t></is></c><c r=\"G5\" s=\"1\"><v>45306</v></c>"
            + "<c r=\"H5\" s=\"2\"><v>45306</v></c><c r=\"I5\" t=\"e\"><v>#DIV/0!</v></c><c r=\"J5\"/><c r=\"L5\" s=\"3\"><v>1.50</v></c></row>"
            + "</sheetData></worksheet>";

        /// <summary>
        /// A cell's s attribute indexes cellXfs, so s=1 maps to built-in format 14, s=2 to custom
        /// 164 and s=3 to custom 166.
        /// </summary>
        private const string StylesXml = "<styleSheet " + Main + "><numFmts><numFmt numFmtId=\"164\" formatCode=\"dd/mm/yyyy\"/><numFmt numFmtId=\"166\" formatCode=\"[Red]0.00\"/></numFmts>"
            + "<cellXfs><xf numFmtId=\"0\"/><xf numFmtId=\"14\"/><xf numFmtId=\"164\"/><xf numFmtId=\"166\"/></cellXfs></styleSheet>";

        private readonly RepresentationConverter _converter = new RepresentationConverter();

        private readonly CellReader _cellReader;

        public CellReaderTests()
        {
            _cellReader = new CellReader(new CellReaderServices(_converter), _converter);
        }

        /// <summary>
        /// Header row defaults to 1, and tests that read by header title pass 2.
        /// </summary>
        private static ExcelLibraryModel OpenWorkbook(uint headerRowIndex = 1)
        {
            var document = SpreadsheetDocument.Create(new MemoryStream(), SpreadsheetDocumentType.Workbook);
            var workbookPart = document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook();
            // Order matters: index 0 is "Name" (AA2) and index 1 is "Alice" (AA3).
            workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
                new SharedStringItem(new Text("Name")), new SharedStringItem(new Text("Alice")));
            workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(StylesXml);
            var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            // The workbook gets no Sheets entry, because the model points at the worksheet
            // directly.
            worksheetPart.Worksheet = new Worksheet(SheetXml);

            return new ExcelLibraryModel { SpreadsheetDocument = document, CurrentWorksheet = worksheetPart.Worksheet, HeaderRowIndex = headerRowIndex };
        }

        [Fact]
        public void ReadsCellByAddress()
        {
            Assert.True(_cellReader.TryGetCellValue("AA3", out var cellValue, OpenWorkbook()));
            Assert.Equal("Alice", cellValue);
        }

        [Fact]
        public void ReadsCellByColumnAndRowNumbers()
        {
            // Column 28 is AB (26 + 2), so this reads the plain number in AB3.
            Assert.True(_cellReader.TryGetCellValue(28u, 3u, out var cellValue, OpenWorkbook()));
            Assert.Equal("7", cellValue);
        }

        [Theory]
        [InlineData("Name", "Alice")]
        [InlineData("Code", "C-7")]
        public void ReadsCellByHeaderTitleFromHeaderRow(string headerName, string expected)
        {
            // With header row 2, row 1 means row 3; "Name" is a shared-string header and "Code" an
            // inline one.
            Assert.True(_cellReader.TryGetCellValue(headerName, 1u, out var cellValue, OpenWorkbook(2)));
            Assert.Equal(expected, cellValue);
        }

        /// <summary>
        /// G5 and H5 hold the same serial under a built-in and a custom date format, and both yield
        /// the same text. The colored format on L5 still gives "1.5", and the error cell I5 reads
        /// as present but empty.
        /// </summary>
        [Theory]
        [InlineData("B5", "true")]
        [InlineData("C5", "false")]
        [InlineData("D5", "1.5")]
        [InlineData("E5", "text")]
        [InlineData("F5", "inline text")]
        [InlineData("G5", "01/15/2024")]
        [InlineData("H5", "01/15/2024")]
        [InlineData("I5", "")]
        [InlineData("L5", "1.5")]
        public void ConvertsValueByDataType(string excelAddress, string expected)
        {
            // The invariant culture fixes the date and decimal text being compared.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            Assert.True(_cellReader.TryGetCellValue(excelAddress, out var cellValue, OpenWorkbook()));
            Assert.Equal(expected, cellValue);
        }

        [Fact]
        public void ReportsMissingOrEmptyCellAndUnknownHeaderAsAbsent()
        {
            var model = OpenWorkbook(2);

            // An absent cell, a valueless cell and a header missing from row 2 all return false
            // with a null value.
            Assert.False(_cellReader.TryGetCellValue("K5", out var missing, model));
            Assert.Null(missing);
            Assert.False(_cellReader.TryGetCellValue("J5", out var empty, model));
            Assert.Null(empty);
            Assert.False(_cellReader.TryGetCellValue("Price", 1u, out var unknown, model));
            Assert.Null(unknown);
        }
    }
}
