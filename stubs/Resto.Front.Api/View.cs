// Stand-in for iikoFront's plug-in API (Resto.Front.Api): input dialog settings and results.
namespace Resto.Front.Api.Data.View;

public class ExtendedInputDialogSettings
{
    public bool EnableCardSlider { get; set; }
    public bool EnableNumericString { get; set; }
    public string TabTitleNumericString { get; set; } = "";
}

public interface IInputDialogResult
{
}

public class StringInputDialogResult : IInputDialogResult
{
    public StringInputDialogResult(string result) => Result = result;

    public string Result { get; }
}

public class CardInputDialogResult : IInputDialogResult
{
    public CardInputDialogResult(string track2) => Track2 = track2;

    public string Track2 { get; }
}
