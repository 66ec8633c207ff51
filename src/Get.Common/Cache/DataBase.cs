/*
 * Opens one LiteDB file and hands out typed collections that share its database and its BSON
 * mapper.
 */
using LiteDB;

namespace Get.Common.Cache;

public class DataBase
{
    private readonly LiteDatabase _database;

    public DataBase(string path) => _database = new LiteDatabase(path);

    public LiteDatabaseCollection<T> CreateNewCollection<T>(string name) =>
        new LiteDatabaseCollection<T>(_database.GetCollection(name), _database.Mapper);
}
