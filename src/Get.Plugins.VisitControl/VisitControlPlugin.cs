/*
 * Plugin entry point that registers the guest-band actions with the front API when it is
 * constructed and removes them when it is disposed.
 */
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using System;
using System.Reactive.Disposables;

#nullable enable
namespace Get.Plugins.VisitControl;

[PluginLicenseModuleId(21016318)]
public class VisitControlPlugin : IFrontPlugin
{
    /// <summary>
    /// Collects every button registration and the notification subscription, so that one Dispose
    /// undoes them all.
    /// </summary>
    private readonly CompositeDisposable _subscriptions;

    private static readonly string PluginName = nameof(VisitControlPlugin);

    public VisitControlPlugin()
    {
        _subscriptions = new CompositeDisposable();
        _subscriptions.Add(PluginContext.Operations.AddButtonToOrderEditScreen($"{PluginName}: Добавить гостя", BandHandler.OrderEditButtonCallback));
        _subscriptions.Add(PluginContext.Operations.AddButtonToPluginsMenu($"{PluginName}:Найти родителей",
            BandHandler.SearchParentsCallback));
        _subscriptions.Add(PluginContext.Operations.AddButtonToPluginsMenu($"{PluginName}:Замена браслета",
            BandHandler.ChangeBandCallback));
        
        // When the cafe session closes, every stored guest and band is deleted, so band numbers
        // last for one session only.
        _subscriptions.Add(PluginContext.Notifications.CafeSessionClosing.Subscribe(tuple => {
            BandHandler.BandsCache.RemoveAll();
            PluginContext.Log.Info("All items from database was removed, because cafe session closed!");
        }));
        
        // Shown only after all registrations succeed; an exception above skips it.
        PluginContext.Operations.AddNotificationMessage(
            $"{PluginName} started successfully",
            PluginName
        );
    }

    public void Dispose()
    {
        do
        {
            _subscriptions.Dispose();
        } while (!_subscriptions.IsDisposed);
    }
}
