// Sustituto (stand-in) de PAComun.Zonas: el visor del plano de una zona (PAVisorPlano), dibujado con la escena de
// PGNucleo.SCN como las zonas hijas de la zona elegida (SCNObjeto_Zona), en las que quien usa el visor añade sus
// iconos. Un doble clic en una zona hija, o el botón de la zona superior, cambia la zona elegida.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BD;
using PGNucleo.SCN;

namespace PAComun.Zonas
{
    /// <summary>Zona (PLA_Zona, en Tag) dibujada en el plano, con el color de su tipo</summary>
    public class SCNObjeto_Zona : SCNObjeto
    {
        public SCNObjeto_Zona(PLA_Zona zona)
        {
            Tag = zona;
            ID = zona.ID;
            Texto = zona.Nombre;
            try
            {
                string color = zona.PLA_TipoZona?.Color;
                if (!string.IsNullOrWhiteSpace(color))
                {
                    ColorBorde = ColorTranslator.FromHtml("#" + color.Trim().TrimStart('#'));
                    ColorFondo = Color.FromArgb(60, ColorBorde);
                }
            }
            catch (Exception)
            {
                // Un color mal escrito deja el color por defecto
            }
        }

        /// <summary>Activa o desactiva el parpadeo de la zona (p. ej. con una llamada pendiente)</summary>
        public void Parpadear(bool activar)
        {
            Parpadeando = activar;
        }
    }

    public class PAVisorPlano : UserControl
    {
        #region Campos

        private const float AnchoZona = 200, AltoZona = 140, Separacion = 20;

        private readonly Label _Titulo = new Label() { Dock = DockStyle.Top, Height = 24, Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold) };
        private readonly ToolStrip _Barra = new ToolStrip() { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        private List<PLA_Zona> _Zonas = new List<PLA_Zona>();
        private string _TituloVisor;

        #endregion

        #region Constructor

        public PAVisorPlano()
        {
            ControlEscena = new SCNControlEscena() { Dock = DockStyle.Fill };
            ControlEscena.OnObjetoDobleClick += ControlEscena_OnObjetoDobleClick;
            _Barra.Items.Add("Zona superior", null, (s, e) => SubirZona());
            Controls.Add(ControlEscena);
            Controls.Add(_Barra);
            Controls.Add(_Titulo);
        }

        #endregion

        #region Propiedades y eventos

        public delegate void Delegate_OnZonaSeleccionadaCambiada(object sender, PLA_Zona zona);

        /// <summary>El usuario ha elegido otra zona en el plano</summary>
        public event Delegate_OnZonaSeleccionadaCambiada OnZonaSeleccionadaCambiada;

        public SCNControlEscena ControlEscena { get; private set; }

        public SCNEscena Escena { get { return ControlEscena.Escena; } }

        /// <summary>Zona cuyo plano se muestra</summary>
        public PLA_Zona BDZonaSeleccionada { get; set; }

        /// <summary>El plano se ajusta siempre al tamaño del visor</summary>
        public bool AutoAjustar { get; set; } = true;

        public bool MostrarBarraControles
        {
            get { return _Barra.Visible; }
            set { _Barra.Visible = value; }
        }

        public bool NoMostrarTitulos
        {
            get { return !_Titulo.Visible; }
            set { _Titulo.Visible = !value; }
        }

        public string TituloVisor
        {
            get { return _TituloVisor; }
            set { _TituloVisor = value; ActualizarTitulo(); }
        }

        #endregion

        #region Métodos

        /// <summary>Zonas que puede mostrar el visor (cada plano muestra las hijas de la zona elegida)</summary>
        public void Iniciar(List<PLA_Zona> zonas)
        {
            _Zonas = zonas.ToList();
            BDZonaSeleccionada = null;
            Escena.Objetos.Clear();
            Escena.ObjetoSeleccionado = null;
            ActualizarTitulo();
        }

        /// <summary>Dibuja el plano de la zona: sus zonas hijas en cuadrícula, y ella misma si tiene recursos propios
        /// o no tiene hijas</summary>
        public void MostrarPlanoAcceso(PLA_Zona zona)
        {
            BDZonaSeleccionada = zona;
            Escena.Objetos.Clear();
            Escena.ObjetoSeleccionado = null;
            if (zona != null)
            {
                List<PLA_Zona> zonas = _Zonas.Where(z => z.IDPadre == zona.ID).OrderBy(z => z.Posicion).ThenBy(z => z.Nombre).ToList();
                if (zonas.Count == 0 || zona.REC_Recursos.Any())
                    zonas.Insert(0, zona);

                int columnas = (int)Math.Ceiling(Math.Sqrt(zonas.Count));
                int filas = (int)Math.Ceiling(zonas.Count / (double)columnas);
                for (int i = 0; i < zonas.Count; i++)
                {
                    SCNObjeto_Zona objeto = new SCNObjeto_Zona(zonas[i]);
                    objeto.Area = new RectangleF(Separacion + (i % columnas) * (AnchoZona + Separacion), Separacion + (i / columnas) * (AltoZona + Separacion), AnchoZona, AltoZona);
                    Escena.Objetos.Add(objeto);
                }
                Escena.Tamaño = new SizeF(Separacion + columnas * (AnchoZona + Separacion), Separacion + filas * (AltoZona + Separacion));
            }
            ActualizarTitulo();
            ControlEscena.ContinuarRepintado();
        }

        /// <summary>Pasa a las zonas los cambios hechos en el plano: este visor no edita zonas, no hay nada que pasar</summary>
        public void LeerDatos()
        {
        }

        private void ActualizarTitulo()
        {
            _Titulo.Text = BDZonaSeleccionada != null ? BDZonaSeleccionada.Nombre : _TituloVisor;
        }

        private void SubirZona()
        {
            PLA_Zona padre = _Zonas.FirstOrDefault(z => BDZonaSeleccionada != null && z.ID == BDZonaSeleccionada.IDPadre);
            if (padre != null)
                OnZonaSeleccionadaCambiada?.Invoke(this, padre);
        }

        private void ControlEscena_OnObjetoDobleClick(object sender, SCNObjeto objeto, MouseEventArgs e)
        {
            PLA_Zona zona = (objeto as SCNObjeto_Zona)?.Tag as PLA_Zona;
            if (zona != null && zona != BDZonaSeleccionada)
                OnZonaSeleccionadaCambiada?.Invoke(this, zona);
        }

        #endregion
    }
}
