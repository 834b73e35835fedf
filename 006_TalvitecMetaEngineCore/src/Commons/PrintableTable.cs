/*
 * Collects rows of text cells and horizontal rules, then prints them as aligned columns through a
 * caller-supplied line writer. Dump makes two passes over the rows: the first finds the widest
 * non-blank cell in each column, and the second pads each cell to that width plus a two-space gap,
 * leaving out the gap after the last column. Rules draw dashes that match the column widths.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public sealed class PrintableTable
    {
        readonly int _colSpace = 2;
        readonly List<IRow> _rows = new List<IRow>();

        /// <summary>
        /// Length of the longest row seen so far; null and empty rows do not change it.
        /// </summary>
        int _colsCount;

        public void Add(string[] row)
        {
            if (row is null || row.Length == 0)
            {
                // Null or empty rows print as blank lines.
                _rows.Add(TextRow.Empty);
                return;
            }
            _rows.Add(new TextRow(row));
            _colsCount = Math.Max(_colsCount, row.Length);
        }

        public void AddHorizontalLine()
        {
            _rows.Add(HorizontalLine.Instance);
        }

        public void Dump(Action<string> println)
        {
            // When there are only empty rows and rules this array has length zero, so every row,
            // rules included, prints as an empty line.
            var maxByCol = new int[_colsCount];

            foreach (var tableRow in _rows)
            {
                if (tableRow is TextRow row)
                {
                    for (var i = 0; i < _colsCount; i++)
                    {
                        if (i >= row.Cols.Length)
                        {
                            break;
                        }
                        
                        var s = row.Cols[i];
                        // Null or whitespace-only cells add no width and later print as padding
                        // only.
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            maxByCol[i] = Math.Max(maxByCol[i], s.Length);
                        }
                    }
                }
            }

            var sb = new StringBuilder();

            foreach (var tableRow in _rows)
            {
                if (tableRow is TextRow row)
                {
                    sb.Clear();
                    for (var i = 0; i < _colsCount; i++)
                    {
                        // A row shorter than the table stops here, so it carries no trailing
                        // padding for its missing columns.
                        if (i >= row.Cols.Length)
                        {
                            break;
                        }
                        
                        var max = maxByCol[i];
                        var s = row.Cols[i];
                        var dif = 0;
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            sb.Append(s);
                            dif += s.Length;
                        }
                        // Example: with widths 2 and 3, the cells "a" and "bbb" give "a" plus 1+2
                        // spaces and then "bbb", i.e. "a   bbb"; the matching rule is "--  ---".
                        var pad = max - dif;
                        if (i != _colsCount - 1)
                        {
                            pad += _colSpace;
                        }
                        for (var j = 0; j < pad; j++)
                        {
                            sb.Append(' ');
                        }
                    }
                }

                if (tableRow is HorizontalLine)
                {
                    sb.Clear();
                    for (var i = 0; i < _colsCount; i++)
                    {
                        for (var mi = 0; mi < maxByCol[i]; mi++)
                        {
                            sb.Append('-');
                        }

                        if (i != _colsCount - 1)
                        {
                            for (var j = 0; j < _colSpace; j++)
                            {
                                sb.Append(' ');
                            }
                        }
                    }
                }
                // One line per stored row; sb was cleared by whichever branch matched.
                println(sb.ToString());
            }
        }
        
        interface IRow
        {
        }

        sealed class TextRow: IRow
        {
            public readonly string[] Cols;

            public TextRow(string[] cols)
            {
                Cols = cols;
            }

            public static readonly TextRow Empty = new TextRow(Array.Empty<string>());
        }
        
        sealed class HorizontalLine: IRow
        {
            HorizontalLine()
            {
            }

            public static readonly HorizontalLine Instance = new HorizontalLine();
        }
    }
}
