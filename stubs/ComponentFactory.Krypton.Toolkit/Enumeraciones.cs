// Sustituto (stand-in) de ComponentFactory.Krypton.Toolkit: enumeraciones de estilos y estados que usa el módulo.
namespace ComponentFactory.Krypton.Toolkit
{
    #region Enumeraciones

    /// <summary>Estado de un botón de cabecera que puede quedar pulsado.</summary>
    public enum ButtonCheckState { NotCheckButton, Unchecked, Checked }

    public enum InheritBool { Inherit, True, False }

    public enum PaletteRelativeAlign { Inherit, Near, Center, Far }

    public enum HeaderStyle { Primary, Secondary, DockActive, DockInactive, Form, Calendar, Custom1, Custom2, Custom3 }

    public enum LabelStyle { NormalControl, NormalPanel, BoldControl, BoldPanel, TitleControl, TitlePanel, Custom1, Custom2, Custom3 }

    public enum PaletteBackStyle { ControlClient, ControlAlternate, PanelClient, PanelAlternate, GridBackgroundList, GridBackgroundSheet, GridBackgroundCustom1, GridBackgroundCustom2, GridBackgroundCustom3 }

    public enum DataGridViewStyle { List, Sheet, Custom1, Custom2, Custom3, Mixed }

    public enum GridStyle { List, Sheet, Custom1, Custom2, Custom3 }

    #endregion
}
