// Stand-in for iikoFront's plug-in API (Resto.Front.Api): client search.
namespace Resto.Front.Api.Data.Search;

public enum SearchType
{
    ByPhone,
}

public enum ClientFields
{
    Phone,
}

public interface IClient
{
    string Name { get; }
    string Surname { get; }
}
