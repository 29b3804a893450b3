/*
 * Prepares a data context from a database file path.
 */
namespace BriteRen.Common.Repositories
{
    public interface ISqliteDataContext
    {
        void Initialize(string databasePath);
    }
}
