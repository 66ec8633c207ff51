// Stand-in for iikoFront's plug-in API (Resto.Front.Api): only the members that the plug-in calls.
// The host (stubs/FrontHost) fills PluginContext before it creates a plug-in.
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Search;
using Resto.Front.Api.UI;
using System;
using System.Collections.Generic;

#nullable enable
namespace Resto.Front.Api;

public interface IFrontPlugin : IDisposable
{
}

public static class PluginContext
{
    /// <summary>
    /// Public setters let the console host fill these, where iikoFront fills them itself; each is
    /// null until set.
    /// </summary>
    public static IOperationService Operations { get; set; } = null!;
    public static INotificationService Notifications { get; set; } = null!;
    public static ILog Log { get; set; } = null!;
    public static IIntegrationService Integration { get; set; } = null!;
}

public interface IOperationService
{
    IDisposable AddButtonToOrderEditScreen(string caption, Action<(IOrder, IOperationService, IViewManager)> callback);
    IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager, IReceiptPrinter)> callback);
    void AddNotificationMessage(string message, string source);
    ICredentials AuthenticateByPin(string pin);
    IEnumerable<IClient> SearchClients(ICredentials credentials, string searchText, SearchType searchType, ClientFields fields);
}

public interface ICredentials
{
}

public interface INotificationService
{
    IObservable<(IReceiptPrinter, IViewManager)> CafeSessionClosing { get; }
}

public interface ILog
{
    void Info(string message);
    void Warn(string message);
    void Error(string message);
    void Error(string message, Exception exception);
}

public interface IIntegrationService
{
    string GetDataStorageDirectoryPath();
}
