// Sustituto (stand-in) del marco anfitrión PGNucleo: cuadros de mensaje (PGMessageBox) y diálogo modal
// que aloja un control (PGDialogoModal). Son formularios WinForms modales reales.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PGNucleo
{
    #region PGMessageBox

    /// <summary>Mensajes modales al usuario. Cada uno abre un <see cref="PGFMensaje"/> con ShowDialog.</summary>
    public static class PGMessageBox
    {
        public static void Avisar(string mensaje, string titulo = "Aviso")
        {
            PGFMensaje.Mostrar(mensaje, titulo, false);
        }

        public static void Error(string mensaje, string titulo = "Error")
        {
            PGFMensaje.Mostrar(mensaje, titulo, false);
        }

        public static void Mensaje(string mensaje, string titulo = "Mensaje")
        {
            PGFMensaje.Mostrar(mensaje, titulo, false);
        }

        public static void Informar(string mensaje, string titulo = "Información")
        {
            PGFMensaje.Mostrar(mensaje, titulo, false);
        }

        /// <summary>Pregunta Sí/No; verdadero si se responde Sí.</summary>
        public static bool Preguntar(string mensaje, string titulo = "Pregunta")
        {
            return PGFMensaje.Mostrar(mensaje, titulo, true) == DialogResult.Yes;
        }
    }

    /// <summary>
    /// Ventana modal de <see cref="PGMessageBox"/>: el texto en <see cref="Mensaje"/> y los botones
    /// <see cref="BotonAceptar"/> (avisos) o <see cref="BotonSi"/> y <see cref="BotonNo"/> (preguntas).
    /// </summary>
    public class PGFMensaje : Form
    {
        public string Mensaje { get; }
        public Button BotonAceptar { get; }
        public Button BotonSi { get; }
        public Button BotonNo { get; }

        private PGFMensaje(string mensaje, string titulo, bool pregunta)
        {
            Mensaje = mensaje;
            Text = titulo;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(420, 150);
            FlowLayoutPanel botones = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            Controls.Add(new Label { Text = mensaje, Dock = DockStyle.Fill, Padding = new Padding(12), Name = "_Mensaje" });
            Controls.Add(botones);
            if (pregunta)
            {
                BotonNo = new Button { Text = "No", DialogResult = DialogResult.No, Name = "BotonNo" };
                BotonSi = new Button { Text = "Sí", DialogResult = DialogResult.Yes, Name = "BotonSi" };
                botones.Controls.Add(BotonNo);
                botones.Controls.Add(BotonSi);
                AcceptButton = BotonSi;
                CancelButton = BotonNo;
            }
            else
            {
                BotonAceptar = new Button { Text = "Aceptar", DialogResult = DialogResult.OK, Name = "BotonAceptar" };
                botones.Controls.Add(BotonAceptar);
                AcceptButton = CancelButton = BotonAceptar;
            }
        }

        internal static DialogResult Mostrar(string mensaje, string titulo, bool pregunta)
        {
            PGLog.LogInfo("PGMessageBox", titulo + ": " + mensaje);
            using (PGFMensaje f = new PGFMensaje(mensaje, titulo, pregunta))
                return f.ShowDialog();
        }
    }

    #endregion

    #region PGDialogoModal

    /// <summary>
    /// Diálogo modal que aloja un control (un GestorClase, un formulario...) con los botones
    /// <see cref="BotonAceptar"/> y <see cref="BotonCancelar"/>. Al aceptar, si el control es un
    /// GestorClase, lee sus controles y comprueba que los campos obligatorios visibles tengan valor; después
    /// pregunta a <see cref="OnAceptar"/>, que puede impedir que se cierre.
    /// </summary>
    public class PGDialogoModal : Form
    {
        public delegate bool Delegate_OnAceptar(object sender);

        /// <summary>Se produce al pulsar Aceptar; si devuelve falso el diálogo sigue abierto.</summary>
        public event Delegate_OnAceptar OnAceptar;

        /// <summary>Control alojado en el diálogo.</summary>
        public Control Control { get; private set; }

        public Button BotonAceptar { get; }
        public Button BotonCancelar { get; }

        private readonly Label _Cabecera;

        public PGDialogoModal()
        {
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = ShowInTaskbar = false;
            _Cabecera = new Label { Dock = DockStyle.Top, Height = 48, Padding = new Padding(8), BackColor = SystemColors.ControlLight, Name = "_Cabecera" };
            FlowLayoutPanel botones = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            BotonCancelar = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Name = "BotonCancelar" };
            BotonAceptar = new Button { Text = "Aceptar", Name = "BotonAceptar" };
            BotonAceptar.Click += (s, e) => Aceptar();
            botones.Controls.Add(BotonCancelar);
            botones.Controls.Add(BotonAceptar);
            Controls.Add(botones);
            Controls.Add(_Cabecera);
            CancelButton = BotonCancelar;
        }

        /// <summary>Muestra el control en el diálogo modal; verdadero si se acepta.</summary>
        public bool Mostrar(string titulo, string descripcion, Control control)
        {
            Text = titulo;
            _Cabecera.Text = titulo + (string.IsNullOrEmpty(descripcion) ? "" : Environment.NewLine + descripcion);
            Control = control;
            // El tamaño del control o el que necesita (un GestorClase, el de todos sus campos), el mayor
            Size tamano = control.Size, preferido = control.PreferredSize;
            tamano = new Size(Math.Max(tamano.Width, preferido.Width), Math.Max(tamano.Height, preferido.Height));
            if (control is Form f)
            {
                tamano = f.ClientSize;
                f.TopLevel = false;
                f.FormBorderStyle = FormBorderStyle.None;
                // Al entrar en el bucle modal, Mono desactiva todo formulario con ventana, también el alojado
                Shown += (s, e) => f.Enabled = true;
            }
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            control.BringToFront();
            control.Visible = true;
            ClientSize = new Size(Math.Max(tamano.Width, 420), Math.Max(tamano.Height, 120) + 88);
            return ShowDialog() == DialogResult.OK;
        }

        private void Aceptar()
        {
            if (Control is GestorClase gc)
            {
                // Lee los controles en los campos y busca el primer obligatorio visible vacío
                string aviso = gc.AvisoCampoObligatorioVacio();
                if (aviso != null)
                {
                    PGMessageBox.Avisar(aviso, Text);
                    return;
                }
            }
            if (OnAceptar != null && OnAceptar.GetInvocationList().Any(d => !((Delegate_OnAceptar)d)(this)))
                return;
            DialogResult = DialogResult.OK;
        }
    }

    #endregion
}
