// Stand-in for Mono.Android's Android.Database: the cursor over a content provider's query result.
namespace Android.Database
{
    /// <summary>
    /// Rows returned by a query (android.database.Cursor).
    /// </summary>
    public partial interface ICursor : Android.Runtime.IJavaObject, System.IDisposable
    {
        /// <summary>
        /// Moves to the first row; false when there is none.
        /// </summary>
        bool MoveToFirst();

        /// <summary>
        /// The index of the column <paramref name="columnName"/>; throws when there is none.
        /// </summary>
        int GetColumnIndexOrThrow(string columnName);

        /// <summary>
        /// The value of column <paramref name="columnIndex"/> in the current row, as a string.
        /// </summary>
        string GetString(int columnIndex);
    }
}
