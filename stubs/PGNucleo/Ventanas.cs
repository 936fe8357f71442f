// Sustituto (stand-in) del marco anfitrión PGNucleo: ventanas base de los apartados (paneles de
// categoría y barra de botones del puesto cliente).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PGNucleo
{
    #region PGIFormulario

    /// <summary>Formulario de gestión: qué botones de la barra están activos y qué hace cada uno.</summary>
    public interface PGIFormulario
    {
        bool PermitirMultiplesInstancias { get; }
        bool BotonNuevoActivo { get; }
        bool BotonBuscarActivo { get; }
        bool BotonGuardarActivo { get; }
        bool BotonEliminarActivo { get; }
        bool BotonActualizarActivo { get; }
        bool BotonImprimirActivo { get; }
        bool BotonDeshacerActivo { get; }
        bool RequiereConexionConServidor { get; }
        void OnBotonNuevo();
        void OnBotonBuscar();
        void OnBotonGuardar();
        void OnBotonEliminar();
        void OnBotonActualizar();
        void OnBotonImprimir();
        void OnBotonDeshacer();
    }

    #endregion

    #region PGVentana

    /// <summary>
    /// Ventana base: el formulario añade sus controles a los paneles de categoría (PanelCategoria1..20) y
    /// las describe en <see cref="Categorias"/>; al cargarse, la ventana muestra cada categoría visible,
    /// por orden de NumPanel, con su título, dentro de _PanelFondo.
    /// </summary>
    public class PGVentana : Form
    {
        #region PGCategoriaVentana

        /// <summary>Categoría (sección con título) de una ventana, mostrada en su panel.</summary>
        public class PGCategoriaVentana
        {
            public string Titulo { get; set; }
            public string Descripcion { get; set; }
            public Image Imagen { get; set; }
            public bool IncluirTituloEnDescripcion { get; set; }
            public int NumPanel { get; set; }
            public KryptonPanel Panel { get; set; }
            public bool SoloLectura { get; set; }
            public bool Visible { get; set; } = true;
        }

        #endregion

        #region Miembros

        /// <summary>Falso sólo mientras el contenedor crea formularios para consultarlos sin mostrarlos.</summary>
        public static bool InicializarComponentes { get; internal set; } = true;

        private PGIContenedorCliente _ContenedorCliente;

        /// <summary>Contenedor que abrió la ventana (el contenedor activo si no se ha asignado otro).</summary>
        public PGIContenedorCliente ContenedorCliente
        {
            get { return _ContenedorCliente ?? PGFContenedorCliente.IContenedorCliente; }
            set { _ContenedorCliente = value; }
        }

        /// <summary>Categorías que el formulario muestra.</summary>
        public List<PGCategoriaVentana> Categorias { get; } = new List<PGCategoriaVentana>();

        protected KryptonPanel _PanelFondo;
        protected KryptonPanel PanelCategoria1, PanelCategoria2, PanelCategoria3, PanelCategoria4, PanelCategoria5,
            PanelCategoria6, PanelCategoria7, PanelCategoria8, PanelCategoria9, PanelCategoria10,
            PanelCategoria11, PanelCategoria12, PanelCategoria13, PanelCategoria14, PanelCategoria15,
            PanelCategoria16, PanelCategoria17, PanelCategoria18, PanelCategoria19, PanelCategoria20;

        #endregion

        #region Constructor

        public PGVentana()
        {
            _PanelFondo = new KryptonPanel { Dock = DockStyle.Fill, AutoScroll = true, Name = "_PanelFondo" };
            PanelCategoria1 = new KryptonPanel(); PanelCategoria2 = new KryptonPanel(); PanelCategoria3 = new KryptonPanel();
            PanelCategoria4 = new KryptonPanel(); PanelCategoria5 = new KryptonPanel(); PanelCategoria6 = new KryptonPanel();
            PanelCategoria7 = new KryptonPanel(); PanelCategoria8 = new KryptonPanel(); PanelCategoria9 = new KryptonPanel();
            PanelCategoria10 = new KryptonPanel(); PanelCategoria11 = new KryptonPanel(); PanelCategoria12 = new KryptonPanel();
            PanelCategoria13 = new KryptonPanel(); PanelCategoria14 = new KryptonPanel(); PanelCategoria15 = new KryptonPanel();
            PanelCategoria16 = new KryptonPanel(); PanelCategoria17 = new KryptonPanel(); PanelCategoria18 = new KryptonPanel();
            PanelCategoria19 = new KryptonPanel(); PanelCategoria20 = new KryptonPanel();
            ClientSize = new Size(900, 650);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(_PanelFondo);
        }

        #endregion

        #region Categorías

        protected override void OnLoad(EventArgs e)
        {
            MostrarCategorias();
            base.OnLoad(e);
        }

        /// <summary>Coloca en _PanelFondo, de arriba abajo, el título y el panel de cada categoría visible.</summary>
        private void MostrarCategorias()
        {
            List<PGCategoriaVentana> visibles = Categorias.Where(c => c.Visible && c.Panel != null).OrderBy(c => c.NumPanel).ToList();
            _PanelFondo.SuspendLayout();
            // Con Dock = Top el último control añadido queda arriba: se añaden de la última a la primera
            for (int i = visibles.Count - 1; i >= 0; i--)
            {
                PGCategoriaVentana categoria = visibles[i];
                KryptonPanel panel = categoria.Panel;
                panel.Enabled = !categoria.SoloLectura;
                if (visibles.Count == 1)
                    panel.Dock = DockStyle.Fill;
                else
                {
                    panel.Height = AlturaContenido(panel);
                    panel.Dock = DockStyle.Top;
                }
                _PanelFondo.Controls.Add(panel);

                string texto = categoria.Titulo ?? "";
                if (!string.IsNullOrEmpty(categoria.Descripcion))
                    texto += Environment.NewLine + categoria.Descripcion;
                Label titulo = new Label
                {
                    Text = texto,
                    Dock = DockStyle.Top,
                    Height = string.IsNullOrEmpty(categoria.Descripcion) ? 24 : 40,
                    Font = new Font(Font, FontStyle.Bold),
                    BackColor = SystemColors.ControlLight,
                    Padding = new Padding(4, 2, 4, 2),
                    Name = "_TituloCategoria" + (categoria.NumPanel + 1)
                };
                _PanelFondo.Controls.Add(titulo);
            }
            _PanelFondo.ResumeLayout(true);
        }

        /// <summary>Alto que necesitan los controles que el formulario ha puesto en el panel.</summary>
        private static int AlturaContenido(Control panel)
        {
            int apilado = 0, libre = 0;
            foreach (Control c in panel.Controls)
            {
                if (c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom) apilado += c.Height;
                else if (c.Dock == DockStyle.None) libre = Math.Max(libre, c.Bottom);
                else libre = Math.Max(libre, Math.Max(c.Height, 250));
            }
            return Math.Max(apilado + libre + panel.Padding.Vertical + 8, 60);
        }

        #endregion
    }

    #endregion

    #region PGVentanaCliente

    /// <summary>
    /// Ventana de un apartado en el puesto cliente, con la barra de botones (Nuevo, Buscar, Guardar,
    /// Eliminar, Actualizar, Deshacer, Imprimir). Si el formulario implementa <see cref="PGIFormulario"/>,
    /// cada botón se activa según BotonXActivo y al pulsarlo llama a OnBotonX.
    /// </summary>
    public class PGVentanaCliente : PGVentana
    {
        #region Barra de botones

        /// <summary>Botones de la barra: pulsarlos (Click o PerformClick) ejecuta su operación.</summary>
        public Button BotonNuevo { get; }
        public Button BotonBuscar { get; }
        public Button BotonGuardar { get; }
        public Button BotonEliminar { get; }
        public Button BotonActualizar { get; }
        public Button BotonDeshacer { get; }
        public Button BotonImprimir { get; }

        /// <summary>Botones de la barra de una ventana.</summary>
        protected enum PGBotonVentana { Nuevo, Buscar, Guardar, Eliminar, Actualizar, Deshacer, Imprimir }

        protected readonly FlowLayoutPanel _BarraBotones;

        public PGVentanaCliente()
        {
            _BarraBotones = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Name = "_BarraBotones", Padding = new Padding(2) };
            BotonNuevo = CrearBoton("Nuevo", PGBotonVentana.Nuevo);
            BotonBuscar = CrearBoton("Buscar", PGBotonVentana.Buscar);
            BotonGuardar = CrearBoton("Guardar", PGBotonVentana.Guardar);
            BotonEliminar = CrearBoton("Eliminar", PGBotonVentana.Eliminar);
            BotonActualizar = CrearBoton("Actualizar", PGBotonVentana.Actualizar);
            BotonDeshacer = CrearBoton("Deshacer", PGBotonVentana.Deshacer);
            BotonImprimir = CrearBoton("Imprimir", PGBotonVentana.Imprimir);
            // Añadida después del panel de fondo para quedar arriba
            Controls.Add(_BarraBotones);
        }

        private Button CrearBoton(string texto, PGBotonVentana boton)
        {
            Button b = new Button { Text = texto, Name = "Boton" + boton, AutoSize = true };
            b.Click += (s, e) =>
            {
                try
                {
                    BotonPulsado(boton);
                }
                catch (Exception ex)
                {
                    PGLog.LogError(Name + " " + b.Name, ex);
                    PGMessageBox.Error(ex.Message);
                }
                ActualizarBotones();
            };
            _BarraBotones.Controls.Add(b);
            return b;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ActualizarBotones();
        }

        /// <summary>Operación de cada botón; por defecto la del <see cref="PGIFormulario"/> del formulario.</summary>
        protected virtual void BotonPulsado(PGBotonVentana boton)
        {
            PGIFormulario f = this as PGIFormulario;
            if (f == null) return;
            switch (boton)
            {
                case PGBotonVentana.Nuevo: f.OnBotonNuevo(); break;
                case PGBotonVentana.Buscar: f.OnBotonBuscar(); break;
                case PGBotonVentana.Guardar: f.OnBotonGuardar(); break;
                case PGBotonVentana.Eliminar: f.OnBotonEliminar(); break;
                case PGBotonVentana.Actualizar: f.OnBotonActualizar(); break;
                case PGBotonVentana.Deshacer: f.OnBotonDeshacer(); break;
                case PGBotonVentana.Imprimir: f.OnBotonImprimir(); break;
            }
        }

        /// <summary>Muestra y activa cada botón según su operación esté disponible.</summary>
        protected virtual void ActualizarBotones()
        {
            PGIFormulario f = this as PGIFormulario;
            _BarraBotones.Visible = f != null;
            if (f == null) return;
            BotonNuevo.Enabled = f.BotonNuevoActivo;
            BotonBuscar.Enabled = f.BotonBuscarActivo;
            BotonGuardar.Enabled = f.BotonGuardarActivo;
            BotonEliminar.Enabled = f.BotonEliminarActivo;
            BotonActualizar.Enabled = f.BotonActualizarActivo;
            BotonDeshacer.Enabled = f.BotonDeshacerActivo;
            BotonImprimir.Enabled = f.BotonImprimirActivo;
        }

        #endregion
    }

    #endregion
}
