// Sustituto (stand-in) de ComponentFactory.Krypton.Toolkit: cabeceras (KryptonHeader, KryptonHeaderGroup)
// y sus botones (ButtonSpecAny), mostrados con controles de WinForms.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Botones de cabecera

    /// <summary>
    /// Botón de una cabecera: se muestra como un botón pequeño (que puede quedar pulsado)
    /// a la derecha de la cabecera; al pulsarlo se lanza Click.
    /// </summary>
    public abstract class ButtonSpec : Component
    {
        internal readonly CheckBox _Boton;
        private ButtonCheckState _Checked = ButtonCheckState.NotCheckButton;

        protected ButtonSpec()
        {
            _Boton = new CheckBox
            {
                Appearance = Appearance.Button,
                AutoCheck = false,
                AutoSize = true,
                MinimumSize = new Size(24, 22),
                Margin = new Padding(1),
                TextImageRelation = TextImageRelation.ImageBeforeText
            };
            _Boton.Click += (s, e) => PerformClick();
        }

        public string Text { get { return _Boton.Text; } set { _Boton.Text = value; } }

        public string ToolTipTitle { get; set; }

        public Image Image { get { return _Boton.Image; } set { _Boton.Image = value; } }

        public ButtonCheckState Checked
        {
            get { return _Checked; }
            set
            {
                _Checked = value;
                _Boton.Checked = value == ButtonCheckState.Checked;
            }
        }

        public string UniqueName { get; set; }

        public event EventHandler Click;

        public void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ButtonSpecAny : ButtonSpec
    {
    }

    /// <summary>ButtonSpecs de una cabecera: añadir o quitar uno pone o quita su botón en ella.</summary>
    public class HeaderButtonSpecCollection : Collection<ButtonSpecAny>
    {
        private readonly Control _Botones;

        internal HeaderButtonSpecCollection(Control botones) { _Botones = botones; }

        public void AddRange(ButtonSpecAny[] specs)
        {
            foreach (ButtonSpecAny spec in specs)
                Add(spec);
        }

        protected override void InsertItem(int index, ButtonSpecAny item)
        {
            base.InsertItem(index, item);
            _Botones.Controls.Add(item._Boton);
        }

        protected override void SetItem(int index, ButtonSpecAny item)
        {
            _Botones.Controls.Remove(this[index]._Boton);
            base.SetItem(index, item);
            _Botones.Controls.Add(item._Boton);
        }

        protected override void RemoveItem(int index)
        {
            _Botones.Controls.Remove(this[index]._Boton);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            _Botones.Controls.Clear();
            base.ClearItems();
        }
    }

    #endregion

    #region Cabeceras

    /// <summary>
    /// Cabecera: imagen, título (en negrita) y descripción de Values, y a la derecha los botones de ButtonSpecs.
    /// </summary>
    public class KryptonHeader : Panel
    {
        internal readonly PictureBox _Imagen;
        internal readonly Label _Titulo;
        internal readonly Label _Descripcion;
        private readonly FlowLayoutPanel _Botones;

        public KryptonHeader()
        {
            // Se acoplan en orden inverso al de la colección: la descripción llena lo que dejan los demás
            _Descripcion = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
            _Botones = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
            _Titulo = new Label { Dock = DockStyle.Left, Width = 0, TextAlign = ContentAlignment.MiddleLeft };
            _Titulo.Font = new Font(_Titulo.Font, FontStyle.Bold);
            // Ancho a la medida del título, con el alto de la cabecera para centrarlo en vertical
            _Titulo.TextChanged += (s, e) => _Titulo.Width = TextRenderer.MeasureText(_Titulo.Text, _Titulo.Font).Width + 4;
            _Imagen = new PictureBox { Dock = DockStyle.Left, Width = 24, SizeMode = PictureBoxSizeMode.Zoom, Visible = false };
            Controls.Add(_Descripcion);
            Controls.Add(_Botones);
            Controls.Add(_Titulo);
            Controls.Add(_Imagen);

            BackColor = SystemColors.GradientInactiveCaption;
            Size = new Size(250, 31);
            Values = new HeaderValues(this);
            ButtonSpecs = new HeaderButtonSpecCollection(_Botones);
            _Descripcion.TextChanged += (s, e) => AjustarAlto();
            _Descripcion.SizeChanged += (s, e) => AjustarAlto();
        }

        /// <summary>
        /// La cabecera crece en alto lo que necesite la descripción para verse en varias líneas,
        /// hasta ALTO_MAXIMO (lo que le dejan los diseños de las ventanas); lo que no cabe acaba en puntos suspensivos.
        /// </summary>
        private void AjustarAlto()
        {
            if (_Descripcion.Width <= 0)
                return;
            int alto = TextRenderer.MeasureText(_Descripcion.Text, _Descripcion.Font, new Size(_Descripcion.Width, int.MaxValue),
                                                TextFormatFlags.WordBreak).Height + Padding.Vertical + 4;
            if (alto > Height && Height < ALTO_MAXIMO)
                Height = Math.Min(alto, ALTO_MAXIMO);
        }

        private const int ALTO_MAXIMO = 48;

        public HeaderStyle HeaderStyle { get; set; } = HeaderStyle.Primary;

        public HeaderValues Values { get; }

        public HeaderButtonSpecCollection ButtonSpecs { get; }
    }

    /// <summary>
    /// Grupo con cabecera: una KryptonHeader arriba (ValuesPrimary, ButtonSpecs) y el panel de contenido (Panel) debajo.
    /// </summary>
    public class KryptonHeaderGroup : Panel, ISupportInitialize
    {
        private readonly KryptonHeader _Cabecera;

        public KryptonHeaderGroup()
        {
            Panel = new KryptonGroupPanel { Dock = DockStyle.Fill };
            _Cabecera = new KryptonHeader { Dock = DockStyle.Top };
            Controls.Add(Panel);
            Controls.Add(_Cabecera);

            BorderStyle = BorderStyle.FixedSingle;
            Size = new Size(200, 150);
            StateCommon = new PaletteHeaderGroup(_Cabecera);
        }

        public KryptonGroupPanel Panel { get; }

        public PaletteHeaderGroup StateCommon { get; }

        public HeaderValues ValuesPrimary { get { return _Cabecera.Values; } }

        public HeaderButtonSpecCollection ButtonSpecs { get { return _Cabecera.ButtonSpecs; } }

        public HeaderStyle HeaderStylePrimary { get { return _Cabecera.HeaderStyle; } set { _Cabecera.HeaderStyle = value; } }

        public HeaderStyle HeaderStyleSecondary { get; set; } = HeaderStyle.Secondary;

        /// <summary>La cabecera secundaria no lleva valores en el módulo: solo se guarda si se quiere visible.</summary>
        public bool HeaderVisibleSecondary { get; set; } = true;

        public void BeginInit() { }

        public void EndInit() { }
    }

    #endregion
}
