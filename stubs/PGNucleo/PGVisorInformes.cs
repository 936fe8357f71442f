// Sustituto (stand-in) del marco anfitrión PGNucleo: el visor de informes (PGNucleo.Clases.Areas.PGConfigInforme),
// una ventana con título, descripción, campos de búsqueda y la rejilla de resultados de un buscador SQL.
using PGNucleo.Clases.Areas.PGBuscador;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PGNucleo.Clases.Areas.PGConfigInforme
{
    /// <summary> Configuración de presentación de un informe (el módulo siempre pasa null). </summary>
    public class PGConfiguracionInforme
    {
    }

    /// <summary> Ventana que ejecuta un buscador SQL y muestra su resultado. </summary>
    public class PGVisorInformes : Form
    {
        #region Campos y propiedades

        private readonly Label _Titulo = new Label() { Dock = DockStyle.Top, Height = 26, Font = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold), Padding = new Padding(6, 4, 6, 0) };
        private readonly Label _Descripcion = new Label() { Dock = DockStyle.Top, Height = 34, Padding = new Padding(6, 2, 6, 2) };
        private bool _Buscado;

        public PGPanelBusqueda PanelBusqueda { get; } = new PGPanelBusqueda() { Dock = DockStyle.Fill };
        public PGConfigBuscador ConfigBuscador { get; private set; }
        public PGConfiguracionInforme ConfigInforme { get; private set; }
        public bool PermitirCambiarDeInforme { get; set; }

        public string Titulo
        {
            get { return _Titulo.Text; }
            set { _Titulo.Text = value; Text = value; }
        }

        public string Descripcion
        {
            get { return _Descripcion.Text; }
            set { _Descripcion.Text = value; }
        }

        public bool MostrarBuscador
        {
            get { return PanelBusqueda.MostrarBuscador; }
            set { PanelBusqueda.MostrarBuscador = value; }
        }

        public bool BusquedaPorCamposVisible
        {
            get { return PanelBusqueda.BusquedaPorCamposVisible; }
            set { PanelBusqueda.BusquedaPorCamposVisible = value; }
        }

        public bool BusquedaGlobalVisible
        {
            get { return PanelBusqueda.BusquedaGlobalVisible; }
            set { PanelBusqueda.BusquedaGlobalVisible = value; }
        }

        /// <summary> El resultado de la última búsqueda. </summary>
        public DataTable Resultados { get { return PanelBusqueda.Resultados; } }
        public DataGridView Rejilla { get { return PanelBusqueda.Rejilla; } }

        #endregion

        #region Constructor

        public PGVisorInformes()
        {
            Size = new Size(900, 600);
            StartPosition = FormStartPosition.CenterParent;
            Button cerrar = new Button() { Text = "Cerrar", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel abajo = new Panel() { Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(4) };
            // El contenedor abre las vistas sin modal (Show): Cerrar cierra el visor, no solo da el resultado
            cerrar.Click += (s, e) => Close();
            abajo.Controls.Add(cerrar);
            CancelButton = cerrar;
            Controls.Add(PanelBusqueda);
            Controls.Add(abajo);
            Controls.Add(_Descripcion);
            Controls.Add(_Titulo);
            Shown += (s, e) => { if (!_Buscado && ConfigBuscador != null && ConfigBuscador.BuscarAlIniciar) EjecutarBusqueda(); };
        }

        #endregion

        #region Métodos

        /// <summary> Carga el buscador del informe: título, descripción y campos de búsqueda. </summary>
        public void CargarInforme(PGConfigBuscador configBuscador, PGConfiguracionInforme configInforme)
        {
            ConfigBuscador = configBuscador;
            ConfigInforme = configInforme;
            bool mostrar = MostrarBuscador;
            PanelBusqueda.CargarConfiguracion(configBuscador);
            MostrarBuscador = mostrar;
            if (string.IsNullOrEmpty(Titulo)) Titulo = configBuscador.Titulo;
            if (string.IsNullOrEmpty(Descripcion)) Descripcion = configBuscador.Descripcion;
            _Buscado = false;
        }

        /// <summary> Ejecuta la búsqueda con lo tecleado en los campos y muestra el resultado. </summary>
        public void EjecutarBusqueda()
        {
            _Buscado = true;
            PanelBusqueda.EjecutarBusqueda();
        }

        #endregion
    }
}
