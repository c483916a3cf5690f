namespace Hydraulic_Empire
{
    /// <summary>
    /// Values of SlideMenu.Active: Close sets 0, Open sets 1.
    /// </summary>
    public enum ToolTipMenu
    {
        CLOSED = 0,
        OPEN = 1,
    }
}
