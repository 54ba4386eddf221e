// Stand-in for Mono.Android's Android.Database: the cursor a ContentResolver query returns (a small
// in-memory table, as Android's MatrixCursor), and the Sqlite namespace the app only names.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    /// <summary>
    /// Rows returned by a query.
    /// </summary>
    public partial interface ICursor : Android.Runtime.IJavaObject, IDisposable
    {
        /// <summary>
        /// Moves to the first row; false if there is none.
        /// </summary>
        bool MoveToFirst();

        /// <summary>
        /// The index of a column; throws if there is no such column.
        /// </summary>
        int GetColumnIndexOrThrow(string columnName);

        /// <summary>
        /// The value of a column of the current row.
        /// </summary>
        string GetString(int columnIndex);
    }

    /// <summary>
    /// A cursor over rows held in memory.
    /// </summary>
    public partial class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] columns;
        private readonly List<string[]> rows = new List<string[]>();
        private int position = -1;

        /// <summary>
        /// Creates an empty cursor with the given columns.
        /// </summary>
        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        /// <summary>
        /// Adds a row.
        /// </summary>
        public void AddRow(string[] columnValues)
        {
            rows.Add(columnValues);
        }

        /// <inheritdoc/>
        public bool MoveToFirst()
        {
            position = 0;
            return rows.Count > 0;
        }

        /// <inheritdoc/>
        public int GetColumnIndexOrThrow(string columnName)
        {
            int i = Array.IndexOf(columns, columnName);
            if (i < 0)
            {
                throw new ArgumentException("column '" + columnName + "' does not exist");
            }
            return i;
        }

        /// <inheritdoc/>
        public string GetString(int columnIndex)
        {
            if (position < 0 || position >= rows.Count)
            {
                throw new IndexOutOfRangeException("Index " + position + " requested, with a size of " + rows.Count);
            }
            return rows[position][columnIndex];
        }
    }
}

namespace Android.Database.Sqlite
{
    /// <summary>
    /// Keeps the namespace present in the stand-in assembly; the app uses nothing in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
