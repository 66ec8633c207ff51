/*
 * Backs the modal window where staff enter one guest's name and phone, scan one or more
 * wristbands, and save them as a GuestBand into BandHandler.BandsCache. Every click handler runs
 * its body through WindowStateHandler. That helper minimises the window while the view manager's
 * keyboards, dialogs and popups are showing, then restores it. Bands build up in an observable
 * list bound to the list view. Saving first checks that a name, a phone and at least one band are
 * present. A phone can be typed and checked against a pattern, or read from a card whose track
 * value is looked up as a client phone.
 */
using Get.Plugins.VisitControl.Model;
using Resto.Front.Api;
using Resto.Front.Api.Data.Search;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

#nullable enable
namespace Get.Plugins.VisitControl.Wpf;

public partial class GuestBandInfo : Window
{
    /// <summary>
    /// Set as the list view's source in the constructor, so each added band appears at once; the
    /// same list instance becomes the guest's Bands on save.
    /// </summary>
    private readonly ObservableCollection<string> _addedBandsList = new ObservableCollection<string>();
    /// <summary>
    /// Supplied by the caller; every keyboard, dialog and popup in this window is shown through it.
    /// </summary>
    private IViewManager? _viewManager;

    public GuestBandInfo(IViewManager? viewManager)
    {
        _viewManager = viewManager;
        InitializeComponent();
        // Must come after InitializeComponent, which creates ListViewBands.
        ListViewBands.ItemsSource = _addedBandsList;
    }

    private void TxtbxName_OnClick(object sender, MouseButtonEventArgs e) =>
        this.WindowStateHandler(() =>
        {
            // Pre-filled with the current name; an empty or null result keeps the old name and
            // shows an error.
            string? newName = _viewManager?.ShowKeyboard("Введите ФИО гостя", TxtbxName.Text, true,
                int.MaxValue, false, false);

            if (string.IsNullOrEmpty(newName))
            {
                _viewManager?.ShowErrorPopup("ФИО гостя не может быть пустым, введите корректные данные!");
                return;
            }

            TxtbxName.Text = newName;
        });

    private void BtnAddBand_OnClick(object sender, RoutedEventArgs e) =>
        this.WindowStateHandler(() =>
        {
            var inputDialogResult =
                _viewManager?.ShowExtendedInputDialog("Просканируйте или введите номер браслета вручную", "", new ExtendedInputDialogSettings
                {
                    EnableCardSlider = true,
                    EnableNumericString = true,
                    TabTitleNumericString = "Ввод данных браслета",
                });
            // Starts empty, so a null or unrecognised dialog result falls through to the empty
            // check below.
            string? inputBand = string.Empty;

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
                _viewManager?.ShowErrorPopup("Номер браслета не может быть пустым, пожалуйста проверьте правильность ввода!");
                return;
            }

            // No duplicate check is made, so the same number can be added more than once.
            _addedBandsList.Add(inputBand!);
        });

    private void TxtbxPhone_OnPreviewMouseDown(object sender, MouseButtonEventArgs e) =>
        this.WindowStateHandler(() =>
        {
            var inputDialogResult =
                _viewManager!.ShowExtendedKeyboardDialog(
                    "Введите номер телефона гостя или просканируйте карту",
                    "", true, int.MaxValue, false,
                    false, true, false);

            // Any other result type, including null, does nothing and leaves the phone field
            // unchanged.
            switch (inputDialogResult)
            {
                case StringInputDialogResult inputResult:
                {
                    var input = inputResult.Result;
                    if (string.IsNullOrEmpty(input))
                    {
                        _viewManager?.ShowErrorPopup("Номер телефона не может быть пустым, введите корректный номер!");
                        return;
                    }

                    if (CheckValidPhoneNumber(input))
                    {
                        TxtbxPhone.Text = input!;
                    }
                    else
                    {
                        _viewManager?.ShowErrorPopup(
                            "Введенное значение не является номером телефона, проверьте правильность ввода!");
                    }
                    break;
                }
                case CardInputDialogResult cardResult:
                {
                    var input = cardResult.Track2;
                    // Reads a PIN from Pin.txt in the data storage directory on every card swipe
                    // and passes the result of AuthenticateByPin to SearchClients; a missing file
                    // throws, and WindowStateHandler logs it.
                    var pin = File.ReadAllText(Path.Combine(PluginContext.Integration.GetDataStorageDirectoryPath(), "Pin.txt")).Trim();
                    var existedClient = PluginContext.Operations
                        .SearchClients(PluginContext.Operations.AuthenticateByPin(pin), input, SearchType.ByPhone,
                            ClientFields.Phone)
                        .FirstOrDefault();

                    // A known client fills both fields, with the name built from Name and Surname;
                    // in that branch the phone field takes the raw track value without the pattern
                    // check.
                    if (existedClient is not null)
                    {
                        TxtbxPhone.Text = input;
                        TxtbxName.Text = $"{existedClient.Name} {existedClient.Surname}";
                    }
                    // else, if any client's phone doesn't exist -> return simple data
                    else if (!string.IsNullOrEmpty(input))
                    {
                        if (CheckValidPhoneNumber(input))
                        {
                            TxtbxPhone.Text = input!;
                        }
                        else
                        {
                            _viewManager?.ShowErrorPopup(
                                "Введенное значение не является номером телефона, проверьте правильность ввода!");
                        }
                    }
                    else
                    {
                        _viewManager?.ShowErrorPopup("Номер телефона не может быть пустым, введите корректный номер!");
                    }
                    break;
                }
            }
        });

    private void BtnCancel_OnClick(object sender, RoutedEventArgs e) =>
        this.WindowStateHandler(() =>
        {
            // Closes without asking only when both text fields are empty; scanned bands alone do
            // not bring up the confirmation.
            if (string.IsNullOrEmpty(TxtbxName.Text) && string.IsNullOrEmpty(TxtbxPhone.Text))
            {
                Close();
                return;
            }

            bool isResult = _viewManager!.ShowYesNoPopup("Подтверждение",
                "Вы точно хотите выйти? Не сохраненные изменения будут утеряны!");
            if (isResult)
            {
                Close();
            }
        });

    private void BtnSave_OnClick(object sender, RoutedEventArgs e) =>
        this.WindowStateHandler(() =>
        {
            // Checks run in the order name, phone, bands, and only the first failure is reported.
            if (string.IsNullOrEmpty(TxtbxName.Text))
            {
                _viewManager!.ShowErrorPopup("Не заполнено обязательное поле ФИО гостя! Сохранение данных невозможно!");
                return;
            }

            if (string.IsNullOrEmpty(TxtbxPhone.Text))
            {
                _viewManager!.ShowErrorPopup("Не заполнено обязательное поле номер телефона! Сохранение данных невозможно!");
                return;
            }

            if (_addedBandsList.Count < 1)
            {
                _viewManager!.ShowErrorPopup("Добавьте хотя бы один браслет к гостю, иначе сохранение данных невозможно!");
                return;
            }

            // The window's own observable list instance is stored as the guest's Bands.
            var guestBand = new GuestBand(TxtbxName.Text, TxtbxPhone.Text, _addedBandsList);
            BandHandler.BandsCache.Add(guestBand);
            PluginContext.Log.Info(
                $"Guest was successful added in database!\n{Newtonsoft.Json.JsonConvert.SerializeObject(guestBand)}");
            Close();
        });

    /// <summary>
    /// The pattern is 8, +7 or 7 followed by 7 to 10 digits, and IsMatch succeeds if any part of
    /// the input fits. For example, 89161234567 matches as 8 plus 10 digits, and an 8-character
    /// string such as 81234567 already passes.
    /// </summary>
    private bool CheckValidPhoneNumber(string phoneNumber)
    {
        var regex = @"(8|\+7|7)[0-9]{7,10}";
        var r = new Regex(regex);
        return r.IsMatch(phoneNumber);
    }
}

public static class WindowHelper
{
    /// <summary>
    /// Minimises the window before running the action and restores Normal in finally; any exception
    /// from the action is logged rather than reaching the WPF event handler.
    /// </summary>
    public static void WindowStateHandler(this Window window, Action action)
    {
        try
        {
            window.WindowState = WindowState.Minimized;
            action.Invoke();
        }
        catch (Exception e)
        {
            PluginContext.Log.Error($"[{nameof(WindowStateHandler)}] - error:\n{e}");
        }
        finally
        {
            window.WindowState = WindowState.Normal;
        }
    }
}
