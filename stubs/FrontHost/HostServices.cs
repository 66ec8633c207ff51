// Stand-in for iikoFront: the host's side of the plug-in API, on the console.
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Search;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

#nullable enable
namespace FrontHost;

public class HostButton
{
    public HostButton(string place, string caption, Action press)
    {
        Place = place;
        Caption = caption;
        Press = press;
    }

    public string Place { get; }
    public string Caption { get; }
    public Action Press { get; }
}

public class HostOperations : IOperationService
{
    public HostOperations(IViewManager viewManager) => ViewManager = viewManager;

    public IViewManager ViewManager { get; }
    public List<HostButton> Buttons { get; } = new List<HostButton>();
    public List<HostClient> Clients { get; } = new List<HostClient>();

    public IDisposable AddButtonToOrderEditScreen(string caption, Action<(IOrder, IOperationService, IViewManager)> callback) =>
        AddButton("order edit screen", caption, () => callback((new HostOrder(), this, ViewManager)));

    public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager, IReceiptPrinter)> callback) =>
        AddButton("plug-ins menu", caption, () => callback((ViewManager, new HostReceiptPrinter())));

    private IDisposable AddButton(string place, string caption, Action press)
    {
        var button = new HostButton(place, caption, press);
        Buttons.Add(button);
        return Disposable.Create(() => Buttons.Remove(button));
    }

    public void AddNotificationMessage(string message, string source) => Console.WriteLine($"[{source}] {message}");

    /// <summary>
    /// Any pin gives credentials in this stub, where iikoFront checks the pin against its users.
    /// </summary>
    public ICredentials AuthenticateByPin(string pin) => new HostCredentials();

    /// <summary>
    /// Credentials, search type and fields are ignored here and only a phone equal to the text
    /// matches, where iikoFront searches by the given type.
    /// </summary>
    public IEnumerable<IClient> SearchClients(ICredentials credentials, string searchText, SearchType searchType, ClientFields fields) =>
        Clients.Where(client => client.Phone == searchText);
}

public class HostNotifications : INotificationService
{
    public Subject<(IReceiptPrinter, IViewManager)> SessionClosing { get; } = new Subject<(IReceiptPrinter, IViewManager)>();

    public IObservable<(IReceiptPrinter, IViewManager)> CafeSessionClosing => SessionClosing;
}

public class ConsoleLog : ILog
{
    public void Info(string message) => Console.WriteLine($"INFO {message}");
    public void Warn(string message) => Console.WriteLine($"WARN {message}");
    public void Error(string message) => Console.WriteLine($"ERROR {message}");
    public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message}\n{exception}");
}

public class HostIntegration : IIntegrationService
{
    private readonly string _dataStorageDirectory;

    public HostIntegration(string dataStorageDirectory) => _dataStorageDirectory = dataStorageDirectory;

    public string GetDataStorageDirectoryPath() => Directory.CreateDirectory(_dataStorageDirectory).FullName;
}

public class ConsoleViewManager : IViewManager
{
    public void ShowErrorPopup(string message) => Console.WriteLine($"[Error] {message}");

    public void ShowOkPopup(string title, string message) => Console.WriteLine($"[{title}] {message}");

    public bool ShowYesNoPopup(string title, string message) => Ask($"[{title}] {message} (y/n)") == "y";

    /// <summary>
    /// Only the title is used here; initial text, length limit and flags are ignored and any
    /// console line comes back, where iikoFront applies them.
    /// </summary>
    public string? ShowKeyboard(string title, string initialText, bool multiline, int maxLength, bool capitalize, bool isPassword) =>
        Ask(title);

    public IInputDialogResult? ShowExtendedInputDialog(string title, string hint, ExtendedInputDialogSettings settings) =>
        AskResult(title);

    public IInputDialogResult? ShowExtendedKeyboardDialog(string title, string initialText, bool multiline, int maxLength,
        bool capitalize, bool isPassword, bool enableCardSlider, bool enableBarcode) => AskResult(title);

    private static string? Ask(string title)
    {
        Console.WriteLine(title);
        return Console.ReadLine();
    }

    private static IInputDialogResult? AskResult(string title) =>
        Ask(title) is { } line ? new StringInputDialogResult(line) : null;
}

public class HostClient : IClient
{
    public string Name { get; set; } = "";
    public string Surname { get; set; } = "";
    public string Phone { get; set; } = "";
}

public class HostCredentials : ICredentials
{
}

public class HostOrder : IOrder
{
}

public class HostReceiptPrinter : IReceiptPrinter
{
}
