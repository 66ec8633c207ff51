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
    private readonly CompositeDisposable _subscriptions;

    private static readonly string PluginName = nameof(VisitControlPlugin);

    public VisitControlPlugin()
    {
        var d = new CompositeDisposable();
        d.Add(PluginContext.Operations.AddButtonToOrderEditScreen($"{PluginName}: Добавить гостя", BandHandler.OrderEditButtonCallback));
        d.Add(PluginContext.Operations.AddButtonToPluginsMenu($"{PluginName}:Найти родителей",
            BandHandler.SearchParentsCallback));
        d.Add(PluginContext.Operations.AddButtonToPluginsMenu($"{PluginName}:Замена браслета",
            BandHandler.ChangeBandCallback));
        
        d.Add(PluginContext.Notifications.CafeSessionClosing.Subscribe(tuple => {
            BandHandler.BandsCache.RemoveAll();
            PluginContext.Log.Info("All items from database was removed, because cafe session closed!");
        }));
        _subscriptions = d;
        
        PluginContext.Operations.AddNotificationMessage(
            $"{PluginName} started successfully",
            PluginName
        );
    }

    public void Dispose()
    {
        do
        {
            _subscriptions?.Dispose();
        } while (!_subscriptions!.IsDisposed);
    }
}
