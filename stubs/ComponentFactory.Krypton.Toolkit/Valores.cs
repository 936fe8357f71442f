// Sustituto (stand-in) de ComponentFactory.Krypton.Toolkit: los objetos Values, GridStyles y StateCommon de los controles.
// Lo que se escribe en ellos se traslada al control de WinForms que lo muestra.
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Valores de los controles

    /// <summary>Values de KryptonButton: texto e imagen del botón.</summary>
    public class ButtonValues
    {
        private readonly ButtonBase _Boton;

        internal ButtonValues(ButtonBase boton) { _Boton = boton; }

        public string Text { get { return _Boton.Text; } set { _Boton.Text = value; } }

        public Image Image
        {
            get { return _Boton.Image; }
            set
            {
                _Boton.Image = value;
                _Boton.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }
    }

    /// <summary>Values de KryptonLabel, KryptonCheckBox y KryptonRadioButton: el texto del control.</summary>
    public class LabelValues
    {
        private readonly Control _Control;

        internal LabelValues(Control control) { _Control = control; }

        public string Text { get { return _Control.Text; } set { _Control.Text = value; } }
    }

    /// <summary>Values de KryptonHeader y ValuesPrimary de KryptonHeaderGroup: título, descripción e imagen de la cabecera.</summary>
    public class HeaderValues
    {
        private readonly KryptonHeader _Cabecera;

        internal HeaderValues(KryptonHeader cabecera) { _Cabecera = cabecera; }

        public string Heading { get { return _Cabecera._Titulo.Text; } set { _Cabecera._Titulo.Text = value; } }

        public string Description { get { return _Cabecera._Descripcion.Text; } set { _Cabecera._Descripcion.Text = value; } }

        public Image Image
        {
            get { return _Cabecera._Imagen.Image; }
            set
            {
                _Cabecera._Imagen.Image = value;
                _Cabecera._Imagen.Visible = value != null;
            }
        }
    }

    /// <summary>GridStyles de KryptonDataGridView: los estilos elegidos (la rejilla se pinta con los de WinForms).</summary>
    public class DataGridViewStyles
    {
        public DataGridViewStyle Style { get; set; } = DataGridViewStyle.List;
        public PaletteBackStyle StyleBackground { get; set; } = PaletteBackStyle.GridBackgroundList;
        public GridStyle StyleColumn { get; set; } = GridStyle.List;
        public GridStyle StyleDataCells { get; set; } = GridStyle.List;
        public GridStyle StyleRow { get; set; } = GridStyle.List;
    }

    #endregion

    #region Paleta (StateCommon)

    /// <summary>StateCommon de KryptonHeaderGroup.</summary>
    public class PaletteHeaderGroup
    {
        internal PaletteHeaderGroup(KryptonHeader cabecera) { HeaderPrimary = new PaletteTripleRedirect(cabecera); }

        public PaletteTripleRedirect HeaderPrimary { get; }
    }

    public class PaletteTripleRedirect
    {
        internal PaletteTripleRedirect(KryptonHeader cabecera) { Content = new PaletteContent(cabecera); }

        public PaletteContent Content { get; }
    }

    /// <summary>Contenido de la cabecera: su margen interior y el texto largo (la descripción).</summary>
    public class PaletteContent
    {
        private readonly KryptonHeader _Cabecera;

        internal PaletteContent(KryptonHeader cabecera)
        {
            _Cabecera = cabecera;
            LongText = new PaletteContentText(cabecera._Descripcion);
        }

        public Padding Padding { get { return _Cabecera.Padding; } set { _Cabecera.Padding = value; } }

        public PaletteContentText LongText { get; }
    }

    public class PaletteContentText
    {
        private readonly Label _Etiqueta;

        internal PaletteContentText(Label etiqueta) { _Etiqueta = etiqueta; }

        public Font Font { get { return _Etiqueta.Font; } set { _Etiqueta.Font = value; } }
        public InheritBool MultiLine { get; set; } = InheritBool.Inherit;
        public PaletteRelativeAlign MultiLineH { get; set; } = PaletteRelativeAlign.Inherit;
        public PaletteRelativeAlign TextH { get; set; } = PaletteRelativeAlign.Inherit;
        public PaletteRelativeAlign TextV { get; set; } = PaletteRelativeAlign.Inherit;
    }

    #endregion
}
