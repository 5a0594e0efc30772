/*
 * Named spreadsheet number-format ids; DateShort and DateLong serve as the built-in date ids when
 * a cell has no custom format code.
 */
namespace Dial.ExcelLibrary.CellReading
{
    public enum CellFormats
    {
        General = 0,
        Number = 1,
        Decimal = 2,
        Currency = 164,
        Accounting = 44,
        DateShort = 14,
        DateLong = 165,
        Time = 166,
        Percentage = 10,
        Fraction = 12,
        Scientific = 11,
        Text = 49
    }
}
