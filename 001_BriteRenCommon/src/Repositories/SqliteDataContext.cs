using SQLite;

namespace BriteRen.Common.Repositories
{
    /// <summary>
    /// Holds the one connection to the SQLite file; Initialize must run before any repository is
    /// built on it.
    /// </summary>
    public class SqliteDataContext : ISqliteDataContext
    {
        /// <summary>
        /// The file name given to the last context built.
        /// </summary>
        public static string DatabaseName { get; private set; }

        public SQLiteAsyncConnection Connection { get; private set; }

        public SqliteDataContext(string databaseName)
        {
            DatabaseName = databaseName;
        }

        public void Initialize(string databasePath)
        {
            Connection = new SQLiteAsyncConnection(databasePath);
        }
    }
}
