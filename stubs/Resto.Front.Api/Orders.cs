// Stand-in for iikoFront's plug-in API (Resto.Front.Api): the order that an order edit button gets.
namespace Resto.Front.Api.Data.Orders;

public interface IOrder
{
}
