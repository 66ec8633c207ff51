// Stand-in for iikoFront's plug-in API (Resto.Front.Api): the screens that a plug-in may show.
using Resto.Front.Api.Data.View;

#nullable enable
namespace Resto.Front.Api.UI;

public interface IViewManager
{
    void ShowErrorPopup(string message);
    void ShowOkPopup(string title, string message);
    bool ShowYesNoPopup(string title, string message);
    string? ShowKeyboard(string title, string initialText, bool multiline, int maxLength, bool capitalize, bool isPassword);

    IInputDialogResult? ShowExtendedInputDialog(string title, string hint, ExtendedInputDialogSettings settings);

    IInputDialogResult? ShowExtendedKeyboardDialog(string title, string initialText, bool multiline, int maxLength,
        bool capitalize, bool isPassword, bool enableCardSlider, bool enableBarcode);
}

public interface IReceiptPrinter
{
}
