/*
 * Converts column numbers to letter names and back in base 26 with no zero digit.
 */
using System.Linq;
using Dial.ExcelLibrary.Conversions.Abstractions;

namespace Dial.ExcelLibrary.Conversions
{
    /// <summary>
    /// Column 1 is A, 26 is Z, 27 is AA. The column of an address such as AB12 is 28.
    /// </summary>
    public class RepresentationConverter : IRepresentationConverter
    {
        public string ColumnNameFromColumnIndex(uint columnIndex)
        {
            var columnName = string.Empty;

            while (columnIndex > 0)
            {
                // Going zero-based lets 26 end on Z without carrying; 28 becomes 27, giving B and
                // then A, so AB.
                columnIndex--;
                columnName = (char)('A' + columnIndex % 26) + columnName;
                columnIndex /= 26;
            }

            return columnName;
        }

        public uint ColumnIndexFromExcelAddress(string excelAddress)
        {
            var columnIndex = 0u;

            // Only the leading letters count: AB12 gives 1, then 1*26+2 = 28.
            foreach (var letter in excelAddress.TakeWhile(char.IsLetter))
            {
                columnIndex = columnIndex * 26 + (uint)(letter - 'A' + 1);
            }

            return columnIndex;
        }
    }
}
