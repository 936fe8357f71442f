// Sustituto (stand-in) del marco anfitrión PGNucleo: el buscador modal (PGBuscador) y el panel de búsqueda
// que comparte con el visor de informes (campos de búsqueda, búsqueda global y rejilla de resultados).
using PGNucleo.Clases.Areas.PGBuscador;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PGNucleo
{
    #region PGBuscador

    /// <summary> Búsquedas modales sobre una configuración de buscador. </summary>
    public static class PGBuscador
    {
        /// <summary> Muestra el buscador y devuelve las filas elegidas (ninguna si se cancela). </summary>
        public static List<DataRow> BuscarDataRowsModal(PGConfigBuscador config)
        {
            return BuscarDataRowsModal(config, true);
        }

        public static List<DataRow> BuscarDataRowsModal(PGConfigBuscador config, bool seleccionMultiple)
        {
            using (PGVentanaBuscador ventana = new PGVentanaBuscador(config, seleccionMultiple))
            {
                if (ventana.ShowDialog() != DialogResult.OK)
                    return new List<DataRow>();
                return ventana.FilasElegidas;
            }
        }

        /// <summary> Muestra el buscador y devuelve los identificadores (CampoID) elegidos, o null si se cancela. </summary>
        public static List<int> BuscarIDsModal(PGConfigBuscador config, bool seleccionMultiple)
        {
            using (PGVentanaBuscador ventana = new PGVentanaBuscador(config, seleccionMultiple))
            {
                if (ventana.ShowDialog() != DialogResult.OK)
                    return null;
                string campoID = string.IsNullOrEmpty(config.CampoID) ? "ID" : config.CampoID;
                return ventana.FilasElegidas.Select(f => Convert.ToInt32(f[campoID])).ToList();
            }
        }
    }

    #endregion

    #region PGVentanaBuscador

    /// <summary> Ventana modal del buscador: panel de búsqueda, Aceptar y Cancelar. </summary>
    public class PGVentanaBuscador : Form
    {
        public PGPanelBusqueda PanelBusqueda { get; } = new PGPanelBusqueda() { Dock = DockStyle.Fill };
        public Button BotonAceptar { get; } = new Button() { Text = "Aceptar", DialogResult = DialogResult.OK };
        public Button BotonCancelar { get; } = new Button() { Text = "Cancelar", DialogResult = DialogResult.Cancel };
        /// <summary> Las filas elegidas al aceptar. </summary>
        public List<DataRow> FilasElegidas { get; private set; } = new List<DataRow>();

        public PGVentanaBuscador(PGConfigBuscador config, bool seleccionMultiple)
        {
            Text = config.Titulo ?? "Buscador";
            Size = new Size(780, 540);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = BotonAceptar;
            CancelButton = BotonCancelar;

            FlowLayoutPanel botones = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            botones.Controls.Add(BotonCancelar);
            botones.Controls.Add(BotonAceptar);
            Controls.Add(PanelBusqueda);
            Controls.Add(botones);
            Controls.Add(new Label() { Dock = DockStyle.Top, Height = 30, Text = config.Descripcion, Padding = new Padding(6) });

            PanelBusqueda.CargarConfiguracion(config);
            PanelBusqueda.Rejilla.MultiSelect = seleccionMultiple;
            PanelBusqueda.Rejilla.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                DialogResult = DialogResult.OK;
            };
            Shown += (s, e) => { if (config.BuscarAlIniciar) PanelBusqueda.EjecutarBusqueda(); };
            FormClosing += (s, e) =>
            {
                if (DialogResult == DialogResult.OK) FilasElegidas = PanelBusqueda.FilasSeleccionadas;
            };
        }
    }

    #endregion

    #region PGPanelBusqueda

    /// <summary> Campos de búsqueda, búsqueda global, botón Buscar y rejilla con los resultados de un buscador SQL. </summary>
    public class PGPanelBusqueda : UserControl
    {
        #region Campos y propiedades

        private readonly FlowLayoutPanel _PanelCampos = new FlowLayoutPanel() { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(3) };
        private readonly FlowLayoutPanel _PanelGlobal = new FlowLayoutPanel() { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Margin = new Padding(0) };
        private readonly Dictionary<PGCampoBusqueda, Control[]> _Editores = new Dictionary<PGCampoBusqueda, Control[]>();

        public PGConfigBuscador Configuracion { get; private set; }
        public DataGridView Rejilla { get; } = new DataGridView()
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = false, RowHeadersVisible = false
        };
        public TextBox TextoGlobal { get; } = new TextBox() { Width = 200 };
        public Button BotonBuscar { get; } = new Button() { Text = "Buscar" };
        /// <summary> El resultado de la última búsqueda. </summary>
        public DataTable Resultados { get; private set; }

        private bool _BusquedaPorCamposVisible = true, _BusquedaGlobalVisible = true, _MostrarBuscador = true;

        public bool BusquedaPorCamposVisible
        {
            get { return _BusquedaPorCamposVisible; }
            set
            {
                _BusquedaPorCamposVisible = value;
                foreach (Control c in _PanelCampos.Controls) if (c.Tag is PGCampoBusqueda) c.Visible = value;
            }
        }

        public bool BusquedaGlobalVisible
        {
            get { return _BusquedaGlobalVisible; }
            set { _PanelGlobal.Visible = _BusquedaGlobalVisible = value; }
        }

        /// <summary> Muestra u oculta toda la zona de búsqueda (campos, búsqueda global y botón). </summary>
        public bool MostrarBuscador
        {
            get { return _MostrarBuscador; }
            set { _PanelCampos.Visible = _MostrarBuscador = value; }
        }

        /// <summary> Las filas seleccionadas en la rejilla (o la actual si no hay selección). </summary>
        public List<DataRow> FilasSeleccionadas
        {
            get
            {
                List<DataGridViewRow> filas = Rejilla.SelectedRows.Cast<DataGridViewRow>().OrderBy(f => f.Index).ToList();
                if (filas.Count == 0 && Rejilla.CurrentRow != null) filas.Add(Rejilla.CurrentRow);
                return filas.Select(f => (f.DataBoundItem as DataRowView)?.Row).Where(f => f != null).ToList();
            }
        }

        #endregion

        #region Constructor

        public PGPanelBusqueda()
        {
            _PanelGlobal.Controls.Add(new Label() { Text = "Buscar:", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
            _PanelGlobal.Controls.Add(TextoGlobal);
            Controls.Add(Rejilla);
            Controls.Add(_PanelCampos);
            BotonBuscar.Click += (s, e) => EjecutarBusqueda();
            TextoGlobal.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; EjecutarBusqueda(); } };
        }

        #endregion

        #region Métodos

        /// <summary> Crea los editores de los campos de búsqueda (los de valor fijo no se muestran). </summary>
        public void CargarConfiguracion(PGConfigBuscador config)
        {
            Configuracion = config;
            _PanelCampos.Controls.Clear();
            _Editores.Clear();
            ToolTip ayuda = new ToolTip();
            foreach (PGCampoBusqueda campo in config.CamposBusqueda.Where(c => !c.ValorFijo))
            {
                FlowLayoutPanel p = new FlowLayoutPanel() { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Tag = campo, Margin = new Padding(0, 0, 8, 0) };
                p.Controls.Add(new Label() { Text = campo.Titulo, AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
                Control[] editores;
                if (campo is PGCampoBusqueda_Fecha f)
                    editores = new Control[]
                    {
                        new DateTimePicker() { ShowCheckBox = true, Checked = f.Desde.HasValue, Value = f.Desde ?? DateTime.Today, Format = DateTimePickerFormat.Short, Width = 120 },
                        new DateTimePicker() { ShowCheckBox = true, Checked = f.Hasta.HasValue, Value = f.Hasta ?? DateTime.Today, Format = DateTimePickerFormat.Short, Width = 120 }
                    };
                else
                    editores = new Control[] { new TextBox() { Width = 140, Text = Convert.ToString(campo.Valor) } };
                foreach (Control e in editores)
                {
                    ayuda.SetToolTip(e, campo.TextoAyuda);
                    e.KeyDown += (s, a) => { if (a.KeyCode == Keys.Enter) { a.SuppressKeyPress = true; EjecutarBusqueda(); } };
                    p.Controls.Add(e);
                }
                _Editores[campo] = editores;
                _PanelCampos.Controls.Add(p);
            }
            _PanelCampos.Controls.Add(_PanelGlobal);
            _PanelCampos.Controls.Add(BotonBuscar);
            BusquedaPorCamposVisible = config.BusquedaPorCamposVisible;
            BusquedaGlobalVisible = config.BusquedaGlobalVisible;
        }

        /// <summary> El editor (o los dos editores, Desde y Hasta, de un campo de fechas) del campo de búsqueda dado. </summary>
        public Control[] EditoresDe(string campo)
        {
            return _Editores.Where(p => p.Key.Campo == campo).Select(p => p.Value).FirstOrDefault();
        }

        /// <summary> Pasa lo tecleado a los campos de búsqueda, ejecuta la consulta y muestra el resultado. </summary>
        public void EjecutarBusqueda()
        {
            if (Configuracion == null) return;
            foreach (var par in _Editores)
            {
                if (par.Key is PGCampoBusqueda_Fecha f)
                {
                    DateTimePicker desde = (DateTimePicker)par.Value[0], hasta = (DateTimePicker)par.Value[1];
                    f.Desde = desde.Checked ? desde.Value.Date : (DateTime?)null;
                    f.Hasta = hasta.Checked ? hasta.Value.Date : (DateTime?)null;
                }
                else
                {
                    string texto = par.Value[0].Text.Trim();
                    par.Key.Valor = texto.Length == 0 ? null : texto;
                }
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                MostrarResultados(PGConfigBuscadorSQL.Buscar(Configuracion, BusquedaGlobalVisible ? TextoGlobal.Text : null));
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void MostrarResultados(DataTable tabla)
        {
            Resultados = tabla;
            Rejilla.DataSource = null;
            Rejilla.Columns.Clear();
            IEnumerable<PGCampoResultado> campos = Configuracion.CamposResultado.Count > 0 ? Configuracion.CamposResultado
                : tabla.Columns.Cast<DataColumn>().Select(c => new PGCampoResultado(c.ColumnName, c.ColumnName));
            foreach (PGCampoResultado campo in campos)
            {
                Type tipo = tabla.Columns.Contains(campo.Campo) ? tabla.Columns[campo.Campo].DataType : typeof(string);
                DataGridViewColumn columna = tipo == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                if (tipo == typeof(DateTime)) columna.DefaultCellStyle.Format = "g";
                columna.Name = campo.Campo;
                columna.DataPropertyName = campo.Campo;
                columna.HeaderText = campo.Titulo;
                columna.Visible = campo.Visible;
                if (!string.IsNullOrEmpty(campo.Formato)) columna.DefaultCellStyle.Format = campo.Formato;
                Rejilla.Columns.Add(columna);
            }
            Rejilla.DataSource = tabla;
            Rejilla.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        #endregion
    }

    #endregion
}
