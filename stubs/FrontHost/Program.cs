// Stand-in for iikoFront: creates the plug-in, lists its buttons and presses them on command.
using Get.Plugins.VisitControl;
using Resto.Front.Api;
using System;

#nullable enable
namespace FrontHost;

public static class Program
{
    public static (HostOperations, HostNotifications) InstallServices(string dataStorageDirectory)
    {
        var operations = new HostOperations(new ConsoleViewManager());
        var notifications = new HostNotifications();
        PluginContext.Operations = operations;
        PluginContext.Notifications = notifications;
        PluginContext.Log = new ConsoleLog();
        PluginContext.Integration = new HostIntegration(dataStorageDirectory);
        return (operations, notifications);
    }

    public static void Main(string[] args)
    {
        var (operations, notifications) = InstallServices(args.Length > 0 ? args[0] : "data");
        var plugin = new VisitControlPlugin();
        for (var i = 0; i < operations.Buttons.Count; i++)
            Console.WriteLine($"{i + 1}. {operations.Buttons[i].Caption} ({operations.Buttons[i].Place})");
        Console.WriteLine("Type a button's number, 'close' to close the cafe session or 'exit'.");

        string? command;
        while ((command = Console.ReadLine()) is not null && command != "exit")
        {
            try
            {
                // Session closing fires here only on the 'close' command, with a fresh printer;
                // iikoFront fires it when the cafe session closes.
                if (command == "close")
                    notifications.SessionClosing.OnNext((new HostReceiptPrinter(), operations.ViewManager));
                else if (int.TryParse(command, out var number) && number >= 1 && number <= operations.Buttons.Count)
                    operations.Buttons[number - 1].Press();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error($"Plug-in failed on '{command}'", e);
            }
        }

        plugin.Dispose();
    }
}
