/// <summary>
/// Names the control input event kinds as strings equal to their field names, e.g. Click holds
/// "Click", so callers can compare or key on them.
/// </summary>
public static class ControlInputEvent
{
    public static string Click = "Click";
    public static string DoubleClick = "DoubleClick";
    public static string Hover = "Hover";
    public static string Press = "Press";
    public static string Select = "Select";
    public static string Scroll = "Scroll";
    public static string Drag = "Drag";
    public static string Drop = "Drop";
    public static string Key = "Key";
    public static string Submit = "Submit";
}
