/*
 * Returns a new table holding only the named columns, with one row for each distinct combination
 * of their values. SelectDistinct sorts the source rows by those fields and then walks them in
 * order. A row is copied only when its values differ from the last row that was kept, which those
 * values are tracked in a shared array.
 */
using System;
using System.Linq;
using System.Data;

namespace CaltaVan.Data.Common
{
    /// <summary>
    /// Data Shaper
    /// </summary>
    public static class DataShaper
    {
        /// <summary>
        /// Selects the distinct.
        /// </summary>
        /// <param name="sourceTable">The source table.</param>
        /// <param name="fieldNames">The field names.</param>
        /// <returns></returns>
        public static DataTable SelectDistinct(DataTable sourceTable, string[] fieldNames)
        {
            if (fieldNames == null || fieldNames.Length == 0) throw new ArgumentNullException("FieldNames");

            // Holds the field values of the last kept row. Every slot starts null, so the first
            // sorted row never matches and is always kept.
            object[] lastValues = new object[fieldNames.Length];


            DataTable newTable = new DataTable();
            foreach (string fieldName in fieldNames)
            { 
                newTable.Columns.Add(fieldName, sourceTable.Columns[fieldName].DataType);
            }
            // An empty filter keeps every row, and sorting by the same fields puts equal rows next
            // to each other. That lets one pass compare each row only with the last kept row: for
            // A values 1, 1, 2, the second 1 is skipped.
            DataRow[] rows = sourceTable.Select("", string.Join(", ", fieldNames));

            foreach (DataRow row in rows)
            {
                if (!AreRowValuesEqual(lastValues, row, fieldNames))
                {
                    newTable.Rows.Add(CloneRow(row, newTable.NewRow(), fieldNames));
                    // This must run after the add so the next comparison is made against the row
                    // just kept.
                    UpdateLastValues(lastValues, row, fieldNames);
                }
            }

            return newTable;
        }

        private static bool AreRowValuesEqual(object[] lastValues, DataRow currentRow, string[] fieldNames)
        {
            bool areEqual = true;
            for (int i = 0; i <= fieldNames.Length - 1; i++)
            {
                // A null slot means no row has been kept yet. Equals compares boxed values, so a
                // DBNull field matches another DBNull.
                if (lastValues[i] == null || !(lastValues[i].Equals(currentRow[fieldNames[i]])))
                {
                    areEqual = false;
                    break;
                }
            }
            return areEqual;
        }

        private static DataRow CloneRow(DataRow sourceRow, DataRow newRow, string[] fieldNames)
        {
            foreach (string fieldName in fieldNames)
            {
                newRow[fieldName] = sourceRow[fieldName];
            }
            return newRow;
        }

        private static void UpdateLastValues(object[] lastValues, DataRow sourceRow, string[] fieldNames)
        {
            for (int i = 0; i <= fieldNames.Length - 1; i++)
            {
                lastValues[i] = sourceRow[fieldNames[i]];
            }
        }
    }
}
