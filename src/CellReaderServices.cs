/*
 * Turns OpenXML cells into display strings according to their data type, and finds a column by its
 * header text. GetCellValueAccordingToDataType is the entry point: a cell without a declared type
 * is classed as date or number from its style before the switch sends it to the matching
 * converter. Header lookup reuses that same formatting, so header cells match on their displayed
 * text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Dial.ExcelLibrary.CellReading.Abstractions;
using Dial.ExcelLibrary.Conversions.Abstractions;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.CellReading
{
    public class CellReaderServices : ICellReaderServices
    {
        private readonly IRepresentationConverter _representationConverter;
        
        public CellReaderServices(IRepresentationConverter representationConverter)
        {
            _representationConverter = representationConverter;
        }

        public string GetCellValueAccordingToDataType(Cell cell, ExcelLibraryModel excelLibraryModel)
        {
            // Writes the inferred type back onto the cell, so later reads of the same cell go
            // straight to the switch.
            if (cell.DataType == null)
            {
                cell.DataType = IsDataTypeDate(cell, excelLibraryModel)
                    ? CellValues.Date
                    : CellValues.Number;
            }

            switch (cell.DataType.Value)
            {
                case CellValues.SharedString: return GetCellValueForSharedString(cell.CellValue?.InnerText, excelLibraryModel);
                case CellValues.Boolean: return GetCellValueForBoolean(cell.CellValue?.InnerText);
                case CellValues.Number: return GetCellValueForNumber(cell.CellValue?.InnerText);
                case CellValues.String: return cell.CellValue?.InnerText;
                case CellValues.InlineString: return cell.InlineString?.InnerText;
                case CellValues.Date: return GetCellValueForDate(cell.CellValue?.InnerText);
                // Error cells, and any type not listed, yield an empty string.
                case CellValues.Error: return string.Empty;
                default: return string.Empty;
            } 
        }

        public string GetCellValueForNumber(string value)
        {
            // Parsed numbers are rewritten in invariant general form, so 1.50 becomes 1.5; text
            // that does not parse is returned unchanged.
            return !double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var cellValue) ? value : cellValue.ToString("G", CultureInfo.InvariantCulture);
        }

        public string GetCellValueForSharedString(string value, ExcelLibraryModel excelLibraryModel)
        {
            var sharedStringPart = excelLibraryModel.SpreadsheetDocument.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();

            // The raw value is a position in the shared string table; with no such table the
            // result is empty.
            return sharedStringPart?.SharedStringTable.ElementAt(int.Parse(value)).InnerText ?? string.Empty;
        }

        public string GetCellValueForBoolean(string value)
        {
            // Only 0 gives false; any other value, null included, gives true.
            return value == "0" ? "false" : "true";
        }

        public bool IsDataTypeDate(Cell cell, ExcelLibraryModel excelLibraryModel)
        {
            // Unstyled cells are never treated as dates.
            if (cell.StyleIndex?.InnerText == null)
            {
                return false;
            }

            // StyleIndex picks an entry of the stylesheet's cell formats by its position.
            var cellFormat = excelLibraryModel.SpreadsheetDocument.WorkbookPart?.WorkbookStylesPart?.Stylesheet.CellFormats
                ?.ChildElements[int.Parse(cell.StyleIndex?.InnerText)] as CellFormat;

            // A custom format is matched to that entry's NumberFormatId by comparing the ids as
            // strings.
            var numberingFormat = excelLibraryModel.SpreadsheetDocument.WorkbookPart?.WorkbookStylesPart?.Stylesheet.NumberingFormats
                ?.Elements<NumberingFormat>()
                .FirstOrDefault(i => i.NumberFormatId?.ToString() == cellFormat?.NumberFormatId?.ToString());

            if (numberingFormat?.FormatCode?.Value == null)
            {
                // Without a custom format code, only the ids DateShort and DateLong count as
                // dates.
                return cellFormat?.NumberFormatId?.Value is (uint)CellFormats.DateShort or (uint)CellFormats.DateLong;
            }

            // Only lowercase y, m or d are checked, and any one of them marks a date. Colour names
            // in brackets, such as [Red] or [Cyan], are dropped first.
            var formatCode = Regex.Replace(numberingFormat.FormatCode.Value, @"\[(Black|Blue|Cyan|Green|Magenta|Red|White|Yellow|Color\d+)\]", string.Empty, RegexOptions.IgnoreCase);
            return formatCode.Contains('y') || formatCode.Contains('m') || formatCode.Contains('d');
        }

        public string GetCellValueForDate(string value)
        {
            var convertedValue = value;

            // The value is read as an OLE Automation serial date and shown as a short date in the
            // current culture.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var oaDate))
            {
                try
                {
                    convertedValue = DateTime.FromOADate(oaDate).ToShortDateString();
                }
                catch
                {
                    convertedValue = value;
                }
            }

            return convertedValue;
        }

        public uint? GetColumnIndexFromHeaderName(string headerName, ExcelLibraryModel excelLibraryModel)
        {
            var headerRow = excelLibraryModel
                .CurrentWorksheet
                .GetFirstChild<SheetData>()
                ?.Elements<Row>().FirstOrDefault(item => item.RowIndex == excelLibraryModel.HeaderRowIndex);

            if (headerRow == null)
            {
                return null;
            }

            foreach (var cell in headerRow.Elements<Cell>())
            {
                // Header text is compared exactly and case-sensitively; the first matching cell
                // decides the column.
                if (string.Equals(GetCellValueAccordingToDataType(cell, excelLibraryModel), headerName))
                {
                    return _representationConverter.ColumnIndexFromExcelAddress(cell.CellReference);
                }
            }

            // Null when the header row is missing or no header matches.
            return null;
        }
    }
}
