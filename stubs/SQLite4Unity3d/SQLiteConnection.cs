// Stands in for SQLite4Unity3d (the sqlite-net port for Unity): its connection is sqlite-net's.
namespace SQLite4Unity3d
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, bool storeDateTimeAsTicks) : base(databasePath, storeDateTimeAsTicks)
        {
        }
    }
}
