/*
 * Starts the plug-in against the console host's services and checks three things: its constructor
 * registers three buttons in this order, it logs its start, and Dispose removes every button.
 */
using FrontHost;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Get.Plugins.VisitControl.Tests;

public class VisitControlPluginTests
{
    [Fact]
    public void StartRegistersTheButtonsAndDisposeRemovesThem()
    {
        var (operations, _) = Program.InstallServices(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        var output = new StringWriter();
        var console = Console.Out;
        // The log writes to the console, so output is captured while the plug-in starts and
        // restored even if it throws.
        Console.SetOut(output);
        VisitControlPlugin plugin;
        try
        {
            plugin = new VisitControlPlugin();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal(new[]
        {
            "order edit screen: VisitControlPlugin: Добавить гостя",
            "plug-ins menu: VisitControlPlugin:Найти родителей",
            "plug-ins menu: VisitControlPlugin:Замена браслета",
        }, operations.Buttons.Select(b => $"{b.Place}: {b.Caption}"));
        Assert.Contains("VisitControlPlugin started successfully", output.ToString());

        plugin.Dispose();

        Assert.Empty(operations.Buttons);
    }
}
