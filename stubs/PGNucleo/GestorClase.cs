// Sustituto (stand-in) del marco anfitrión PGNucleo: GestorClase, el control que construye los controles de una
// lista de campos (etiquetas, ayudas, obligatorios) y copia sus valores a y desde un objeto por nombre de propiedad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PGNucleo
{
    /// <summary> Formato de presentación de una fecha. </summary>
    public enum PGFormatoFecha { Fecha, FechaHora, Hora }

    /// <summary> Control de edición de los campos de un objeto. </summary>
    public class GestorClase : UserControl, ISupportInitialize
    {
        #region Delegados y eventos

        public delegate void Delegate_ValorCambiado(object sender, Campo campo, EventArgs e);
        public delegate void Delegate_ClickBoton(object sender, CampoBoton campo, EventArgs e);

        /// <summary> El usuario ha cambiado el valor de un campo (Valor ya tiene el nuevo). </summary>
        public event Delegate_ValorCambiado ValorCambiado;

        #endregion

        #region Origen de datos

        public abstract class OrigenDatosBase { }

        /// <summary> Origen de datos de un objeto de la clase ClaseOrigenString ("Espacio.Clase,Ensamblado"). </summary>
        public class OrigenDatos_Objeto : OrigenDatosBase
        {
            public string ClaseOrigenString { get; set; }
            public object Objeto { get; set; }
            public Type ClaseOrigen { get { return string.IsNullOrEmpty(ClaseOrigenString) ? null : Type.GetType(ClaseOrigenString); } }
        }

        #endregion

        #region Campos y propiedades

        private readonly ToolTip _Ayuda = new ToolTip();
        private List<Campo> _Construidos = new List<Campo>();
        private object _Objeto;
        private bool _SoloLectura;
        internal bool _Escribiendo;

        public List<Campo> Configuracion { get; } = new List<Campo>();
        public OrigenDatosBase OrigenDatos { get; set; }
        public Image ImagenCabecera { get; set; }
        public bool MostrarCabecera { get; set; }
        public bool MostrarColumnaChecks { get; set; }
        public int SeparacionCabecera { get; set; }
        public int SeparacionVertical { get; set; } = 3;

        public bool SoloLectura
        {
            get { return _SoloLectura; }
            set { _SoloLectura = value; foreach (Campo c in _Construidos) c.HabilitarEditor(!value); }
        }

        /// <summary> El objeto cuyos datos se editan (también el del origen de datos). </summary>
        public object Objeto
        {
            get { return _Objeto ?? (OrigenDatos as OrigenDatos_Objeto)?.Objeto; }
            set
            {
                _Objeto = value;
                if (OrigenDatos is OrigenDatos_Objeto o) o.Objeto = value;
            }
        }

        /// <summary> El campo de ese nombre, o null. </summary>
        public Campo this[string nombre]
        {
            get { return Configuracion.FirstOrDefault(c => c.Nombre == nombre); }
        }

        #endregion

        #region Constructor

        public GestorClase()
        {
            AutoScroll = true;
        }

        public void BeginInit() { }
        public void EndInit() { }

        #endregion

        #region Datos

        /// <summary> Copia los valores del objeto a los campos y de los campos a los controles. </summary>
        public void EscribirDatosEnControles()
        {
            Construir();
            // Sin objeto, los campos del origen de datos vuelven a su valor inicial
            object objeto = Objeto;
            Type clase = objeto?.GetType() ?? (OrigenDatos as OrigenDatos_Objeto)?.ClaseOrigen;
            if (clase != null)
                foreach (Campo c in Configuracion)
                {
                    PropertyInfo p = Propiedad(clase, c);
                    if (p != null && p.CanRead) c.AsignarValor(objeto == null ? c.ValorInicial : p.GetValue(objeto, null));
                }
            _Escribiendo = true;
            try { foreach (Campo c in Configuracion) c.EscribirEnEditor(); }
            finally { _Escribiendo = false; }
        }

        /// <summary> Copia los valores de los controles a los campos y de los campos al objeto. </summary>
        public void LeerDatosDeControles()
        {
            Construir();
            foreach (Campo c in Configuracion) c.LeerEditor();
            object objeto = Objeto;
            Type clase = objeto?.GetType() ?? (OrigenDatos as OrigenDatos_Objeto)?.ClaseOrigen;
            if (clase == null) return;
            if (objeto == null) Objeto = objeto = Activator.CreateInstance(clase);
            foreach (Campo c in Configuracion)
            {
                PropertyInfo p = Propiedad(clase, c);
                if (p == null || !p.CanWrite || c is CampoRotulo || c is CampoBoton) continue;
                Type t = p.PropertyType;
                if (c.Valor == null)
                {
                    if (!t.IsValueType || Nullable.GetUnderlyingType(t) != null) p.SetValue(objeto, null, null);
                    continue;
                }
                Type u = Nullable.GetUnderlyingType(t) ?? t;
                object v = u.IsInstanceOfType(c.Valor) ? c.Valor : u.IsEnum ? Enum.ToObject(u, c.Valor) : Convert.ChangeType(c.Valor, u, CultureInfo.CurrentCulture);
                if (!Equals(p.GetValue(objeto, null), v)) p.SetValue(objeto, v, null);
            }
        }

        /// <summary> El aviso del primer campo visible obligatorio que está vacío, o null (lee antes los controles). </summary>
        public string AvisoCampoObligatorioVacio()
        {
            Construir();
            foreach (Campo c in Configuracion) c.LeerEditor();
            Campo vacio = Configuracion.FirstOrDefault(c => c.Obligatorio && c.Visible && c.EstaVacio);
            return vacio == null ? null : "El campo «" + (vacio.Etiqueta ?? vacio.Nombre) + "» es obligatorio.";
        }

        private static PropertyInfo Propiedad(Type tipo, Campo c)
        {
            if (!c.EnOrigenDatos || string.IsNullOrEmpty(c.Nombre)) return null;
            return tipo.GetProperty(c.Nombre, BindingFlags.Public | BindingFlags.Instance);
        }

        internal void OnValorCambiado(Campo campo)
        {
            ValorCambiado?.Invoke(this, campo, EventArgs.Empty);
        }

        #endregion

        #region Controles

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Construir();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_Construidos.Count > 0) Recolocar();
        }

        /// <summary> Crea los controles de los campos si la lista ha cambiado desde la última vez. </summary>
        private void Construir()
        {
            if (_Construidos.SequenceEqual(Configuracion)) return;
            SuspendLayout();
            Controls.Clear();
            _Construidos = Configuracion.ToList();
            _Escribiendo = true;
            foreach (Campo c in _Construidos)
            {
                c.Gestor = this;
                c.ControlEtiqueta = new Label() { AutoSize = true, Text = c.Etiqueta + (c.Obligatorio ? " *" : "") };
                if (c.Obligatorio) c.ControlEtiqueta.Font = new Font(Font, FontStyle.Bold);
                c.Editor = c.CrearEditor();
                c.EscribirEnEditor();
                c.HabilitarEditor(!SoloLectura);
                _Ayuda.SetToolTip(c.ControlEtiqueta, c.TextoAyuda);
                _Ayuda.SetToolTip(c.Editor, c.TextoAyuda);
                if (!(c is CampoRotulo)) Controls.Add(c.ControlEtiqueta);
                Controls.Add(c.Editor);
            }
            _Escribiendo = false;
            Recolocar();
            ResumeLayout();
        }

        /// <summary> Coloca los campos visibles uno debajo de otro: etiqueta a la izquierda y control a la derecha. </summary>
        internal void Recolocar()
        {
            int ancho = ClientSize.Width - (VerticalScroll.Visible ? 0 : SystemInformation.VerticalScrollBarWidth);
            int x = _Construidos.Where(c => !(c is CampoRotulo) && c.MostrarEtiqueta).Select(c => c.ControlEtiqueta.PreferredWidth).DefaultIfEmpty(0).Max() + 12;
            int y = 3 + (MostrarCabecera ? SeparacionCabecera : 0);
            foreach (Campo c in _Construidos)
            {
                bool etiqueta = c.Visible && c.MostrarEtiqueta && !(c is CampoRotulo);
                c.ControlEtiqueta.Visible = etiqueta;
                c.Editor.Visible = c.Visible;
                if (!c.Visible) continue;
                y += c.SeparacionVertical;
                int xEditor = c is CampoRotulo ? 3 : x;
                c.ControlEtiqueta.Location = new Point(3, y + 4);
                c.Editor.Location = new Point(xEditor, y);
                if (!(c is CampoCheck)) c.Editor.Width = Math.Max(ancho - xEditor - 8, 80);
                y += Math.Max(c.Editor.Height, etiqueta ? c.ControlEtiqueta.PreferredHeight + 4 : 0);
            }
            AutoScrollMinSize = new Size(0, y + 3);
            _Alto = y + 6;
            _AnchoEtiquetas = x;
        }

        private int _Alto = 100, _AnchoEtiquetas;

        /// <summary> Tamaño que necesitan los campos (para los diálogos), con los rótulos enteros. </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Construir();
            int rotulos = _Construidos.OfType<CampoRotulo>().Select(c => TextRenderer.MeasureText(c.Editor.Text, c.Editor.Font).Width + 20).DefaultIfEmpty(0).Max();
            return new Size(Math.Max(Math.Max(440, _AnchoEtiquetas + 280), rotulos), _Alto);
        }

        #endregion

        #region Campos

        /// <summary> Campo de la lista: nombre (propiedad del objeto), etiqueta, ayuda, valor y su control. </summary>
        public abstract class Campo : Component
        {
            private object _Valor, _ValorInicial;
            private bool _Visible = true;

            internal GestorClase Gestor;

            public string Nombre { get; set; }
            public string Etiqueta { get; set; }
            public string TextoAyuda { get; set; }
            public bool Obligatorio { get; set; }
            public bool EnOrigenDatos { get; set; } = true;
            public int SeparacionVertical { get; set; } = 3;
            public object Tag { get; set; }
            public bool MostrarEtiqueta { get; set; } = true;

            public bool Visible
            {
                get { return _Visible; }
                set
                {
                    _Visible = value;
                    if (Editor != null) Gestor.Recolocar();
                }
            }

            public object ValorInicial
            {
                get { return _ValorInicial; }
                set
                {
                    _ValorInicial = value;
                    if (_Valor == null) AsignarValor(value);
                }
            }

            /// <summary> El valor del campo; al asignarlo se muestra también en su control. </summary>
            public object Valor
            {
                get { return _Valor; }
                set
                {
                    AsignarValor(value);
                    if (Editor == null) return;
                    Gestor._Escribiendo = true;
                    try { EscribirEnEditor(); }
                    finally { Gestor._Escribiendo = false; }
                }
            }

            /// <summary> El control de edición del campo (null hasta que el gestor crea sus controles). </summary>
            public Control Editor { get; internal set; }
            public Label ControlEtiqueta { get; internal set; }

            internal void AsignarValor(object valor) { _Valor = Normalizar(valor); }
            internal virtual object Normalizar(object valor) { return valor; }
            internal virtual bool EstaVacio { get { return _Valor == null || _Valor is string s && s.Trim().Length == 0; } }
            internal abstract Control CrearEditor();
            internal abstract void EscribirEnEditor();
            internal abstract object ValorDelEditor();
            internal virtual void HabilitarEditor(bool habilitar) { if (Editor != null) Editor.Enabled = habilitar; }

            internal void LeerEditor()
            {
                if (Editor != null) AsignarValor(ValorDelEditor());
            }

            /// <summary> Lo llaman los controles cuando el usuario cambia el valor. </summary>
            protected void Cambiado()
            {
                if (Gestor == null || Gestor._Escribiendo) return;
                LeerEditor();
                Gestor.OnValorCambiado(this);
            }
        }

        /// <summary> Rótulo de sección (texto en negrita). </summary>
        public class CampoRotulo : Campo
        {
            public CampoRotulo() { EnOrigenDatos = false; }
            public CampoRotulo(string texto) : this() { Etiqueta = texto; }

            internal override Control CrearEditor()
            {
                return new Label() { AutoSize = false, Height = 22, TextAlign = ContentAlignment.BottomLeft, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
            }
            internal override void EscribirEnEditor() { Editor.Text = Etiqueta; }
            internal override object ValorDelEditor() { return Valor; }
            internal override void HabilitarEditor(bool habilitar) { }
        }

        /// <summary> Texto de una o varias líneas. </summary>
        public class CampoTexto : Campo
        {
            public int Tamano { get; set; }
            public int Altura { get; set; }
            public bool MultiLinea { get; set; }
            public char SeparadorMAC { get; set; }

            internal override Control CrearEditor()
            {
                TextBox t = new TextBox() { Multiline = MultiLinea, ScrollBars = MultiLinea ? ScrollBars.Vertical : ScrollBars.None };
                if (MultiLinea && Altura > 0) t.Height = Altura;
                if (Tamano > 0) t.MaxLength = Tamano;
                t.TextChanged += (s, e) => Cambiado();
                return t;
            }
            internal override void EscribirEnEditor() { Editor.Text = Convert.ToString(Valor); }
            // Un texto vacío que era null sigue siendo null
            internal override object ValorDelEditor() { return Editor.Text.Length == 0 && Valor == null ? null : Editor.Text; }
        }

        /// <summary> Número (vacío = null). </summary>
        public class CampoNumero : Campo
        {
            public decimal? Maximo { get; set; }
            public decimal? Minimo { get; set; }
            public bool PermitirNegativos { get; set; } = true;
            public int Tamano { get; set; }
            public char SeparadorMAC { get; set; }

            internal override Control CrearEditor()
            {
                TextBox t = new TextBox() { TextAlign = HorizontalAlignment.Right };
                t.TextChanged += (s, e) => Cambiado();
                return t;
            }
            internal override void EscribirEnEditor() { Editor.Text = Convert.ToString(Valor, CultureInfo.CurrentCulture); }

            internal override object ValorDelEditor()
            {
                decimal d;
                if (!decimal.TryParse(Editor.Text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out d)) return null;
                if (!PermitirNegativos && d < 0) d = -d;
                if (Maximo.HasValue && d > Maximo) d = Maximo.Value;
                if (Minimo.HasValue && d < Minimo) d = Minimo.Value;
                return Normalizar(d);
            }

            internal override object Normalizar(object valor)
            {
                if (valor is decimal d && d == decimal.Truncate(d) && d >= int.MinValue && d <= int.MaxValue) return (int)d;
                return valor;
            }
        }

        /// <summary> Casilla de verificación (valor bool). </summary>
        public class CampoCheck : Campo
        {
            public string TextoCheck { get; set; }

            public CampoCheck() { AsignarValor(false); }

            public CampoCheck(string etiqueta, string nombre, string textoAyuda, bool valorInicial) : this()
            {
                Etiqueta = etiqueta;
                Nombre = nombre;
                TextoAyuda = textoAyuda;
                ValorInicial = valorInicial;
                Valor = valorInicial;
            }

            internal override Control CrearEditor()
            {
                CheckBox c = new CheckBox() { AutoSize = true };
                c.CheckedChanged += (s, e) => Cambiado();
                return c;
            }
            internal override void EscribirEnEditor()
            {
                CheckBox c = (CheckBox)Editor;
                c.Text = TextoCheck ?? (MostrarEtiqueta ? "" : Etiqueta);
                c.Checked = (bool)Valor;
            }
            internal override object ValorDelEditor() { return ((CheckBox)Editor).Checked; }
            internal override object Normalizar(object valor) { return valor != null && Convert.ToBoolean(valor); }
        }

        /// <summary> Lista desplegable: muestra DisplayMember y su valor es el ValueMember del elemento elegido. </summary>
        public class CampoCombo : Campo
        {
            private class Elemento
            {
                public object Valor;
                public string Texto;
                public override string ToString() { return Texto; }
            }

            private List<Elemento> _Elementos = new List<Elemento>();
            private object _DataSource;

            public string DisplayMember { get; set; }
            public string ValueMember { get; set; }

            public object DataSource
            {
                get { return _DataSource; }
                set { SetDataSource(value, DisplayMember, ValueMember); }
            }

            public CampoCombo() { }

            public CampoCombo(string etiqueta, string nombre, string textoAyuda, object dataSource, string displayMember, string valueMember)
            {
                Etiqueta = etiqueta;
                Nombre = nombre;
                TextoAyuda = textoAyuda;
                SetDataSource(dataSource, displayMember, valueMember);
            }

            /// <summary> Rellena la lista con los elementos de dataSource (se leen ahora). </summary>
            public void SetDataSource(object dataSource, string displayMember, string valueMember)
            {
                _DataSource = dataSource;
                DisplayMember = displayMember;
                ValueMember = valueMember;
                _Elementos = (dataSource as IEnumerable)?.Cast<object>().Select(o => new Elemento()
                {
                    Valor = Miembro(o, valueMember),
                    Texto = Convert.ToString(Miembro(o, displayMember))
                }).ToList() ?? new List<Elemento>();
                if (Editor == null) return;
                Gestor._Escribiendo = true;
                try { EscribirEnEditor(); }
                finally { Gestor._Escribiendo = false; }
            }

            private static object Miembro(object o, string miembro)
            {
                if (o == null || string.IsNullOrEmpty(miembro)) return o;
                PropertyInfo p = o.GetType().GetProperty(miembro);
                if (p != null) return p.GetValue(o, null);
                return o.GetType().GetField(miembro)?.GetValue(o);
            }

            internal override Control CrearEditor()
            {
                ComboBox c = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
                c.SelectedIndexChanged += (s, e) => Cambiado();
                // Suprimir deja el campo sin valor
                c.KeyDown += (s, e) => { if (e.KeyCode == Keys.Delete) c.SelectedIndex = -1; };
                return c;
            }

            internal override void EscribirEnEditor()
            {
                ComboBox c = (ComboBox)Editor;
                if (!c.Items.Cast<Elemento>().SequenceEqual(_Elementos))
                {
                    c.Items.Clear();
                    c.Items.AddRange(_Elementos.ToArray());
                }
                Elemento e = _Elementos.FirstOrDefault(x => Igual(x.Valor, Valor));
                c.SelectedIndex = e == null ? -1 : _Elementos.IndexOf(e);
            }

            internal override object ValorDelEditor()
            {
                return (((ComboBox)Editor).SelectedItem as Elemento)?.Valor;
            }

            private static bool Igual(object a, object b)
            {
                return Equals(a, b) || (a != null && b != null && a.ToString() == b.ToString());
            }
        }

        /// <summary> Fecha (y hora); con MostrarCheck, sin marcar vale null. </summary>
        public class CampoFecha : Campo
        {
            public bool MostrarCheck { get; set; }
            public PGFormatoFecha FormatoDateTime { get; set; } = PGFormatoFecha.Fecha;

            public CampoFecha() { }

            public CampoFecha(string etiqueta, string nombre, string textoAyuda)
            {
                Etiqueta = etiqueta;
                Nombre = nombre;
                TextoAyuda = textoAyuda;
            }

            internal override Control CrearEditor()
            {
                DateTimePicker d = new DateTimePicker() { ShowCheckBox = MostrarCheck, Format = DateTimePickerFormat.Custom };
                d.CustomFormat = FormatoDateTime == PGFormatoFecha.FechaHora ? "dd/MM/yyyy HH:mm" : FormatoDateTime == PGFormatoFecha.Hora ? "HH:mm" : "dd/MM/yyyy";
                d.ValueChanged += (s, e) => Cambiado();
                return d;
            }

            internal override void EscribirEnEditor()
            {
                DateTimePicker d = (DateTimePicker)Editor;
                DateTime? v = Valor as DateTime?;
                if (v.HasValue) d.Value = v.Value;
                if (MostrarCheck) d.Checked = v.HasValue;
            }

            internal override object ValorDelEditor()
            {
                DateTimePicker d = (DateTimePicker)Editor;
                if (MostrarCheck && !d.Checked) return null;
                return FormatoDateTime == PGFormatoFecha.Fecha ? d.Value.Date : d.Value;
            }

            internal override object Normalizar(object valor) { return valor == null ? null : (object)Convert.ToDateTime(valor); }
        }

        /// <summary> Botón con su etiqueta; al pulsarlo lanza Click. </summary>
        public class CampoBoton : Campo
        {
            private string _TextoBoton;

            public event Delegate_ClickBoton Click;

            public string TextoBoton
            {
                get { return _TextoBoton; }
                set { _TextoBoton = value; if (Editor != null) Editor.Text = value; }
            }

            public CampoBoton() { EnOrigenDatos = false; }
            public CampoBoton(string etiqueta) : this() { Etiqueta = etiqueta; }

            internal override Control CrearEditor()
            {
                Button b = new Button() { Height = 26 };
                b.Click += (s, e) => Click?.Invoke(Gestor, this, e);
                return b;
            }
            internal override void EscribirEnEditor() { Editor.Text = TextoBoton; }
            internal override object ValorDelEditor() { return Valor; }
        }

        #endregion
    }
}
