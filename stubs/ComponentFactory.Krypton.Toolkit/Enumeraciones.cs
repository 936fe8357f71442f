// Sustituto (stand-in) de ComponentFactory.Krypton.Toolkit: enumeraciones de estilos y estados que usa el módulo.
namespace ComponentFactory.Krypton.Toolkit
{
    #region Enumeraciones

    /// <summary>Estado de un botón de cabecera que puede quedar pulsado.</summary>
    public enum ButtonCheckState { NotCheckButton, Unchecked, Checked }

    public enum InheritBool { Inherit, True, False }

    public enum PaletteRelativeAlign { Inherit, Near, Center, Far }

    public enum HeaderStyle { Primary, Secondary, Form, Custom1, Custom2 }

    public enum LabelStyle { NormalControl, NormalPanel, Custom1, Custom2 }

    public enum PaletteBackStyle { ControlClient, PanelClient, GridBackgroundList, GridBackgroundCustom1 }

    public enum DataGridViewStyle { List, Custom1, Custom2 }

    public enum GridStyle { List, Custom1, Custom2 }

    #endregion
}
