using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.CellReading.Abstractions
{
    /// <summary>
    /// Converts a cell's value by its data type and finds a column by its header title.
    /// </summary>
    public interface ICellReaderServices
    {
        string GetCellValueAccordingToDataType(Cell cell, ExcelLibraryModel excelLibraryModel);

        uint? GetColumnIndexFromHeaderName(string headerName, ExcelLibraryModel excelLibraryModel);
    }
}
