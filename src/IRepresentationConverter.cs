namespace Dial.ExcelLibrary.Conversions.Abstractions
{
    /// <summary>
    /// Converts between column numbers, counted from 1, and the column letters of an address.
    /// </summary>
    public interface IRepresentationConverter
    {
        string ColumnNameFromColumnIndex(uint columnIndex);

        uint ColumnIndexFromExcelAddress(string excelAddress);
    }
}
