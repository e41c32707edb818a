// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which cannot be had here:
// the palette style enumerations the designers set. Only the names are kept; the stand-in
// controls draw with plain WinForms looks.
namespace ComponentFactory.Krypton.Toolkit
{
    public enum ButtonStyle
    {
        Standalone, Alternate, LowProfile, BreadCrumb, ListItem, Form, FormClose, Command,
        ButtonSpec, Cluster, Gallery, NavigatorStack, NavigatorOverflow, NavigatorMini,
        InputControl, Custom1, Custom2, Custom3
    }

    public enum InputControlStyle
    {
        Standalone, Ribbon, Custom1
    }

    public enum PaletteBackStyle
    {
        ButtonStandalone, ControlClient, ControlAlternate, ControlGroupBox, ControlToolTip,
        FormMain, HeaderPrimary, HeaderSecondary, PanelClient, PanelAlternate, PanelRibbonInactive,
        InputControlStandalone, InputControlRibbon, GridBackgroundList, GridBackgroundSheet,
        ControlRibbon, PanelForm
    }

    public enum PaletteBorderStyle
    {
        ButtonStandalone, ControlClient, ControlAlternate, ControlGroupBox, ControlToolTip,
        FormMain, HeaderPrimary, HeaderSecondary, InputControlStandalone, InputControlRibbon,
        GridHeaderColumnList, GridDataCellList, SeparatorLowProfile, SeparatorHighProfile
    }

    public enum DataGridViewStyle
    {
        List, Sheet, Custom1, Mixed
    }

    public enum GridStyle
    {
        List, Sheet, Custom1
    }
}
