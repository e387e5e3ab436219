/// <summary>
/// Where the UniWebView toolbar sits: Top is 0, Bottom is 1.
/// </summary>
public enum UniWebViewToolbarPosition
{
    Top = 0,
    Bottom = 1
}
