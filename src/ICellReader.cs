using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.CellReading.Abstractions
{
    /// <summary>
    /// Reads the value of one cell as text, by address, by column and row numbers, or by header title.
    /// </summary>
    public interface ICellReader
    {
        bool TryGetCellValue(uint columnIndex, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel);

        bool TryGetCellValue(string headerName, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel);

        bool TryGetCellValue(string excelAddress, out string cellValue, ExcelLibraryModel excelLibraryModel);
    }
}
