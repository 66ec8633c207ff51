/*
 * Keeps a local database of guests and their wristband numbers, and provides the handlers that the
 * plugin's buttons call. The static constructor opens the database file and its collection once.
 * Every handler then reads or writes that one shared BandsCache. Adding a guest is handed to a
 * modal window. Lookup and band replacement both read a band number through GetBandNumberFromUi,
 * then scan all stored guests for a case-insensitive match on any of their bands. Each menu
 * handler catches and logs its own exceptions, so a failure ends only that action.
 */
using BeOpen.Front.UI;
using Get.Common.Cache;
using Get.Plugins.VisitControl.Model;
using Get.Plugins.VisitControl.Wpf;
using Resto.Front.Api;
using System;
using System.IO;
using System.Linq;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.Data.Search;
using Resto.Front.Api.UI;

#nullable enable
namespace Get.Plugins.VisitControl;



public class BandHandler
{
    /// <summary>
    /// Holds the database object that BandsCache is created from.
    /// </summary>
    private static readonly DataBase _bandDb;

    public static GuestBandInfo? GuestBandInfoWindow { get; private set; }
    /// <summary>
    /// Shared with the window's save step and with the plugin's session-closing handler, as well as
    /// the callbacks in this class.
    /// </summary>
    public static LiteDatabaseCollection<GuestBand> BandsCache { get; private set; }

    static BandHandler()
    {
        // The file sits in the plugin's data storage directory, so stored guests outlive a single
        // window or callback until the collection is cleared.
        _bandDb = new DataBase(Path.Combine(PluginContext.Integration.GetDataStorageDirectoryPath(), "BandDB.db"));
        BandsCache = _bandDb.CreateNewCollection<GuestBand>("BandsCache");
    }

    /// <summary>
    /// Only the view manager from the tuple is used; the order and the operation service are
    /// ignored.
    /// </summary>
    public static void OrderEditButtonCallback((IOrder, IOperationService, IViewManager) obj) => ShowBandWindow(obj.Item3);


    public static void ChangeBandCallback((IViewManager, IReceiptPrinter) obj)
    {
        try
        {
            // A true result means the dialog returned null or an empty value, which has already
            // been reported, so the handler just stops.
            if (GetBandNumberFromUi(obj.Item1, "Просканируйте или введите номер поврежденного браслета вручную",
                    out string? currentInputBand)) return;

            // Takes the first guest returned whose bands contain the typed number, ignoring case;
            // if two guests share a number, only that first one is changed.
            var current = BandsCache.GetAllEntities().FirstOrDefault(g =>
                g.Bands.Any(b => b.Equals(currentInputBand, StringComparison.OrdinalIgnoreCase)));
            if (current is null)
            {
                obj.Item1.ShowErrorPopup(
                    $"Не удалось найти данных гостя по номеру браслета {currentInputBand}" +
                    $"\nПроверьте правильность ввода и повторите попытку!");
                return;
            }

            // The new number is asked for only after the old one resolves to a guest, so a wrong
            // old number never leads to a second prompt.
            if (GetBandNumberFromUi(obj.Item1, "Просканируйте или введите номер нового браслета вручную",
                    out string? newInputBand)) return;

            PluginContext.Log.Info($"Trying to update band old value {currentInputBand}, new value {newInputBand}");
            // The guest's list is edited in place, and the new band is added only when removing
            // the old entry succeeds, so a failed removal leaves the list untouched.
            bool isRemoved = current.Bands.Remove(currentInputBand!);
            if (isRemoved)
            {
                current.Bands.Add(newInputBand!);
                // A new GuestBand with the same phone is built from the edited list and written
                // back through AddOrUpdate.
                var model = new GuestBand(current.GuestName, current.GuestPhone, current.Bands);
                BandsCache.AddOrUpdate(model);
                obj.Item1.ShowOkPopup("Замена браслета", $"Номер браслета для гостя {current.GuestName} {current.GuestPhone} был успешно изменен!" +
                                                         $"\nНомер испорченного браслета: {currentInputBand}" +
                                                         $"\nНомер нового браслета: {newInputBand}");
                PluginContext.Log.Info($"Updating band for guest {current.GuestPhone} {current.GuestName} completed.");
            }
            else
            {
                obj.Item1.ShowErrorPopup($"Не удалось найти данные для замены браслета, по введенному номеру браслета {currentInputBand}" +
                                         $"\nПроверьте правильность ввода и повторите попытку!");
                PluginContext.Log.Warn($"Could not find data to replace the bracelet using the entered bracelet number {currentInputBand}");
            }
        }
        catch (Exception e)
        {
            PluginContext.Log.Error("Got exception in ChangeBandCallback", e);
        }
    }

    public static void SearchParentsCallback((IViewManager, IReceiptPrinter) obj)
    {
        try
        {
            if (GetBandNumberFromUi(obj.Item1, "Просканируйте или введите номер браслета вручную",
                    out string? inputBand)) return;

            // Same first-match, case-insensitive lookup as in ChangeBandCallback.
            GuestBand? band = BandsCache.GetAllEntities().FirstOrDefault(g =>
                g.Bands.Any(b => b.Equals(inputBand, StringComparison.OrdinalIgnoreCase)));
            if (band is not null)
            {
                obj.Item1.ShowOkPopup("Поиск гостя",
                    $"ФИО Гостя: {band.GuestName}" +
                    $"\nТелефон: {band.GuestPhone}");
            }
            else
            {
                obj.Item1.ShowErrorPopup($"Не удалось найти данных гостя по номеру браслета {inputBand}" +
                                         $"\nПроверьте правильность ввода и повторите попытку!");
            }
        }
        catch (Exception e)
        {
            PluginContext.Log.Error("Got exception in SearchParentsCallback", e);
        }
    }
    
    /// <summary>
    /// Returns true when the caller should stop: the dialog result is null, or the value read from
    /// it is empty. Typed text comes from Result and a swiped card from its Track2 value. Any other
    /// result type leaves inputBand empty and is treated as empty input. On a false return,
    /// inputBand holds a non-empty number.
    /// </summary>
    private static bool GetBandNumberFromUi(IViewManager vm, string windowTitle, out string? inputBand)
    {
        var inputDialogResult =
            vm.ShowExtendedInputDialog(windowTitle, "", new ExtendedInputDialogSettings
            {
                EnableCardSlider = true,
                EnableNumericString = true,
                TabTitleNumericString = "Ввод данных браслета",
            });
        inputBand = string.Empty;
        if (inputDialogResult is null)
        {
            return true;
        }

        switch (inputDialogResult)
        {
            case StringInputDialogResult inputResult:
                inputBand = inputResult.Result;
                break;
            case CardInputDialogResult cardResult:
                inputBand = cardResult.Track2;
                break;
        }

        if (string.IsNullOrEmpty(inputBand))
        {
            vm.ShowErrorPopup("Номер браслета не может быть пустым, пожалуйста проверьте правильность ввода!");
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Builds the guest-entry window and shows it through UiDispatcher.DispatcherCallback;
    /// ShowDialog blocks inside that callback until the window closes, and the static property
    /// keeps the last window created.
    /// </summary>
    private static void ShowBandWindow(IViewManager? vm) =>
        UiDispatcher.DispatcherCallback(() =>
        {
            GuestBandInfoWindow = new GuestBandInfo(vm)
            {
                AllowsTransparency = true,
                Owner = null,
                Topmost = true,
            };
            GuestBandInfoWindow.ShowDialog();
        });
}
