/*
 * Reads one cell of the model's current worksheet as text. Column-index and header-name lookups
 * are first turned into an address string and passed on to the address overload, which finds the
 * cell and hands its formatting to ICellReaderServices.
 */
using System.Linq;
using Dial.ExcelLibrary.CellReading.Abstractions;
using Dial.ExcelLibrary.Conversions.Abstractions;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.CellReading
{
    public class CellReader : ICellReader
    {
        private readonly IRepresentationConverter _representationConverter;
        private readonly ICellReaderServices _cellReaderServices;

        public CellReader(ICellReaderServices cellReaderServices, IRepresentationConverter representationConverter)
        {
            _representationConverter = representationConverter;
            _cellReaderServices = cellReaderServices;
        }

        public bool TryGetCellValue(uint columnIndex, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel)
        {
            // A column name such as C joined with row 5 gives the address C5.
            var cellExcelAddress = _representationConverter.ColumnNameFromColumnIndex(columnIndex) + rowIndex;

            return TryGetCellValue(cellExcelAddress, out cellValue, excelLibraryModel);
        }

        public bool TryGetCellValue(string headerName, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel)
        {
            var columnIndex = _cellReaderServices.GetColumnIndexFromHeaderName(headerName, excelLibraryModel);

            if (columnIndex != null)
            {
                // rowIndex counts data rows below the header, so with HeaderRowIndex 1 a rowIndex
                // of 1 reads sheet row 2.
                return TryGetCellValue(columnIndex.Value, rowIndex + excelLibraryModel.HeaderRowIndex, out cellValue, excelLibraryModel);
            }

            cellValue = null;

            return false;
        }

        public bool TryGetCellValue(string excelAddress, out string cellValue, ExcelLibraryModel excelLibraryModel)
        {
            cellValue = null;

            // Scans every cell of the sheet and keeps the first whose reference equals the address
            // string exactly.
            var cell = excelLibraryModel
                .CurrentWorksheet
                .Descendants<DocumentFormat.OpenXml.Spreadsheet.Cell>()
                .FirstOrDefault(c => c.CellReference == excelAddress);

            // A cell with no text is reported as absent: false with a null value.
            if (cell != null && cell.InnerText.Length > 0)
            {
                cellValue = _cellReaderServices.GetCellValueAccordingToDataType(cell, excelLibraryModel);

                return true;
            }

            return false;
        }
    }
}
