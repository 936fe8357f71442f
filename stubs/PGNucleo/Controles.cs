// Sustituto (stand-in) del marco anfitrión PGNucleo: panel de gestión con botones (PGControlPanelGestion),
// columna de texto compuesto para rejillas y texto compuesto (título y descripción).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PGNucleo
{
    #region PGControlPanelGestion

    /// <summary>
    /// Panel con una franja superior (título y botones Nuevo, Editar, Eliminar, Subir, Bajar, Extra1 y
    /// Extra2) sobre el control que contiene. Cada botón lanza su evento Boton*Pulsado y sigue sus
    /// propiedades Enabled, Visible, Texto, Tooltip e Imagen. Si contiene una rejilla, Editar, Eliminar,
    /// Subir y Bajar sólo se activan con una fila seleccionada. Con SoloLectura no se activa ninguno.
    /// </summary>
    public class PGControlPanelGestion : Panel
    {
        public delegate void Delegate_BotonPulsado(object sender);

        public event Delegate_BotonPulsado BotonNuevoPulsado, BotonEditarPulsado, BotonEliminarPulsado,
            BotonSubirPulsado, BotonBajarPulsado, BotonExtra1Pulsado, BotonExtra2Pulsado;

        #region Miembros

        private readonly FlowLayoutPanel _Franja;
        private readonly Label _Titulo;
        private readonly ToolTip _Ayuda = new ToolTip();
        private DataGridView _Rejilla;
        private bool _SoloLectura;
        private bool _NuevoEnabled = true, _EditarEnabled = true, _EliminarEnabled = true, _SubirEnabled = true,
            _BajarEnabled = true, _Extra1Enabled = true, _Extra2Enabled = true;

        public Button BotonNuevo { get; }
        public Button BotonEditar { get; }
        public Button BotonEliminar { get; }
        public Button BotonSubir { get; }
        public Button BotonBajar { get; }
        public Button BotonExtra1 { get; }
        public Button BotonExtra2 { get; }

        #endregion

        #region Constructor

        public PGControlPanelGestion()
        {
            _Franja = new FlowLayoutPanel { Height = 32, WrapContents = false, Name = "_Franja" };
            _Titulo = new Label { AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 8, 12, 0) };
            _Franja.Controls.Add(_Titulo);
            BotonNuevo = CrearBoton("Nuevo", () => BotonNuevoPulsado?.Invoke(this));
            BotonEditar = CrearBoton("Editar", () => BotonEditarPulsado?.Invoke(this));
            BotonEliminar = CrearBoton("Eliminar", () => BotonEliminarPulsado?.Invoke(this));
            BotonSubir = CrearBoton("Subir", () => BotonSubirPulsado?.Invoke(this));
            BotonBajar = CrearBoton("Bajar", () => BotonBajarPulsado?.Invoke(this));
            BotonExtra1 = CrearBoton("", () => BotonExtra1Pulsado?.Invoke(this));
            BotonExtra2 = CrearBoton("", () => BotonExtra2Pulsado?.Invoke(this));
            Controls.Add(_Franja);
            Padding = new Padding(0, 32, 0, 0);
        }

        private Button CrearBoton(string texto, Action pulsado)
        {
            Button boton = new Button { Text = texto, AutoSize = true, Height = 26, TextImageRelation = TextImageRelation.ImageBeforeText };
            boton.Click += (s, e) => pulsado();
            _Franja.Controls.Add(boton);
            return boton;
        }

        #endregion

        #region Presentación

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (_Franja == null) return;
            if (Padding.Top < 32)
                Padding = new Padding(Padding.Left, 32, Padding.Right, Padding.Bottom);
            _Franja.SetBounds(0, 0, Width, 32);
            base.OnLayout(levent);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is DataGridView rejilla && _Rejilla == null)
            {
                _Rejilla = rejilla;
                rejilla.SelectionChanged += (s, a) => ActualizarBotones();
                rejilla.RowsAdded += (s, a) => ActualizarBotones();
                rejilla.RowsRemoved += (s, a) => ActualizarBotones();
            }
        }

        /// <summary>Activa cada botón según su propiedad, la selección de la rejilla y SoloLectura.</summary>
        private void ActualizarBotones()
        {
            bool fila = _Rejilla == null || _Rejilla.SelectedRows.Count > 0 || _Rejilla.CurrentRow != null;
            BotonNuevo.Enabled = !_SoloLectura && _NuevoEnabled;
            BotonEditar.Enabled = !_SoloLectura && (_Rejilla != null ? fila : _EditarEnabled);
            BotonEliminar.Enabled = !_SoloLectura && (_Rejilla != null ? fila : _EliminarEnabled);
            BotonSubir.Enabled = !_SoloLectura && (_Rejilla != null ? fila : _SubirEnabled);
            BotonBajar.Enabled = !_SoloLectura && (_Rejilla != null ? fila : _BajarEnabled);
            BotonExtra1.Enabled = !_SoloLectura && _Extra1Enabled;
            BotonExtra2.Enabled = !_SoloLectura && _Extra2Enabled;
        }

        #endregion

        #region Propiedades

        public string Titulo { get { return _Titulo.Text; } set { _Titulo.Text = value; } }
        public string Descripcion { get; set; }
        public Image Imagen { get { return _Titulo.Image; } set { _Titulo.Image = value; } }
        public bool SoloLectura { get { return _SoloLectura; } set { _SoloLectura = value; ActualizarBotones(); } }

        public bool BotonNuevoEnabled { get { return _NuevoEnabled; } set { _NuevoEnabled = value; ActualizarBotones(); } }
        public bool BotonEditarEnabled { get { return _EditarEnabled; } set { _EditarEnabled = value; ActualizarBotones(); } }
        public bool BotonEliminarEnabled { get { return _EliminarEnabled; } set { _EliminarEnabled = value; ActualizarBotones(); } }
        public bool BotonSubirEnabled { get { return _SubirEnabled; } set { _SubirEnabled = value; ActualizarBotones(); } }
        public bool BotonBajarEnabled { get { return _BajarEnabled; } set { _BajarEnabled = value; ActualizarBotones(); } }
        public bool BotonExtra1Enabled { get { return _Extra1Enabled; } set { _Extra1Enabled = value; ActualizarBotones(); } }
        public bool BotonExtra2Enabled { get { return _Extra2Enabled; } set { _Extra2Enabled = value; ActualizarBotones(); } }

        public bool BotonNuevoVisible { get { return BotonNuevo.Visible; } set { BotonNuevo.Visible = value; } }
        public bool BotonEditarVisible { get { return BotonEditar.Visible; } set { BotonEditar.Visible = value; } }
        public bool BotonEliminarVisible { get { return BotonEliminar.Visible; } set { BotonEliminar.Visible = value; } }
        public bool BotonSubirVisible { get { return BotonSubir.Visible; } set { BotonSubir.Visible = value; } }
        public bool BotonBajarVisible { get { return BotonBajar.Visible; } set { BotonBajar.Visible = value; } }
        public bool BotonExtra1Visible { get { return BotonExtra1.Visible; } set { BotonExtra1.Visible = value; } }
        public bool BotonExtra2Visible { get { return BotonExtra2.Visible; } set { BotonExtra2.Visible = value; } }

        public string BotonNuevoTexto { get { return BotonNuevo.Text; } set { BotonNuevo.Text = value; } }
        public string BotonEditarTexto { get { return BotonEditar.Text; } set { BotonEditar.Text = value; } }
        public string BotonEliminarTexto { get { return BotonEliminar.Text; } set { BotonEliminar.Text = value; } }
        public string BotonSubirTexto { get { return BotonSubir.Text; } set { BotonSubir.Text = value; } }
        public string BotonBajarTexto { get { return BotonBajar.Text; } set { BotonBajar.Text = value; } }
        public string BotonExtra1Texto { get { return BotonExtra1.Text; } set { BotonExtra1.Text = value; } }
        public string BotonExtra2Texto { get { return BotonExtra2.Text; } set { BotonExtra2.Text = value; } }

        public string BotonNuevoTooltip { set { _Ayuda.SetToolTip(BotonNuevo, value); } }
        public string BotonEditarTooltip { set { _Ayuda.SetToolTip(BotonEditar, value); } }
        public string BotonEliminarTooltip { set { _Ayuda.SetToolTip(BotonEliminar, value); } }
        public string BotonSubirTooltip { set { _Ayuda.SetToolTip(BotonSubir, value); } }
        public string BotonBajarTooltip { set { _Ayuda.SetToolTip(BotonBajar, value); } }
        public string BotonExtra1Tooltip { set { _Ayuda.SetToolTip(BotonExtra1, value); } }
        public string BotonExtra2Tooltip { set { _Ayuda.SetToolTip(BotonExtra2, value); } }

        public Image BotonExtra1Imagen { get { return BotonExtra1.Image; } set { BotonExtra1.Image = Reducir(value); } }
        public Image BotonExtra2Imagen { get { return BotonExtra2.Image; } set { BotonExtra2.Image = Reducir(value); } }

        private static Image Reducir(Image imagen)
        {
            return imagen == null ? null : PGUtilidades.GenerarBitmapDeImagen(imagen, new Size(20, 20));
        }

        #endregion
    }

    #endregion

    #region Texto compuesto

    /// <summary>Texto de dos partes (título y descripción) que se muestra en una celda.</summary>
    public class PGTextoCompuesto
    {
        public string Titulo { get; set; }
        public string Descripcion { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Descripcion) ? Titulo : Titulo + Environment.NewLine + Descripcion;
        }
    }

    /// <summary>Columna de rejilla cuyas celdas muestran un <see cref="PGTextoCompuesto"/> (o cualquier valor) como texto,
    /// en tantas líneas como tenga.</summary>
    public class PGDataGridViewColumn_Extra : DataGridViewTextBoxColumn
    {
        public PGDataGridViewColumn_Extra()
        {
            DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            CellTemplate = new CeldaVariasLineas();
        }

        /// <summary>Celda de texto que pinta todas sus líneas (Mono pinta el texto de una celda en una sola).</summary>
        private class CeldaVariasLineas : DataGridViewTextBoxCell
        {
            protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value,
                object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
                if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0 || formattedValue == null) return;
                Color color = (cellState & DataGridViewElementStates.Selected) != 0 ? cellStyle.SelectionForeColor : cellStyle.ForeColor;
                Rectangle area = new Rectangle(cellBounds.X + 2, cellBounds.Y + 1, cellBounds.Width - 4, cellBounds.Height - 2);
                TextRenderer.DrawText(graphics, formattedValue.ToString(), cellStyle.Font, area, color, TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }
    }

    #endregion
}
