// Sustituto (stand-in) del marco anfitrión PGNucleo: el contenedor cliente (ventana principal del puesto),
// la sesión, los eventos y el servidor de accesos (que aquí sólo registra los eventos que recibe).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PGNucleo.Clases.Areas.PGBuscador;
using PGNucleo.Clases.Areas.PGConfigInforme;

namespace PGNucleo
{
    #region Eventos

    /// <summary>Evento que viaja entre el servidor y los puestos cliente.</summary>
    public class PGEvento
    {
    }

    /// <summary>Ventana que recibe eventos del servidor de los tipos que indica.</summary>
    public interface PGIReceptorEventos
    {
        List<Type> ClasesEventoRecepcion { get; }
        void ProcesarEvento(PGEvento evento);
    }

    /// <summary>
    /// Sustituto del servidor de accesos (el que gobierna los dispositivos no se reconstruye): guarda los
    /// eventos que le envían los puestos y los anota en el registro.
    /// </summary>
    public static class PGServidorAccesos
    {
        private static readonly List<PGEvento> _EventosRecibidos = new List<PGEvento>();

        /// <summary>Eventos recibidos, en orden de llegada.</summary>
        public static IReadOnlyList<PGEvento> EventosRecibidos
        {
            get { lock (_EventosRecibidos) return _EventosRecibidos.ToList().AsReadOnly(); }
        }

        /// <summary>Recibe un evento de un puesto cliente.</summary>
        public static void RecibirEvento(PGEvento evento)
        {
            lock (_EventosRecibidos) _EventosRecibidos.Add(evento);
            PGLog.LogInfo("PGServidorAccesos", "Evento recibido: " + evento.GetType().FullName);
        }
    }

    #endregion

    #region Sesión

    /// <summary>Sesión del usuario en el puesto cliente.</summary>
    public class PGSesion
    {
        public string Usuario { get; } = Environment.UserName;
    }

    #endregion

    #region Contenedor

    /// <summary>Lo que los módulos piden al contenedor cliente.</summary>
    public interface PGIContenedorCliente
    {
        PGLicencia Licencia { get; }
        PGSesion Sesion { get; }
        Image CrearIconoCompuesto(Image imagenBase, PGTipoIcono icono, Size tamano);
        Image CrearIconoCompuesto(Type claseEntidad, PGTipoIcono icono, Size tamano);
        Type ClaseDeEntidad(string nombreClase);
        void AbrirVentanaEntidad(Type claseEntidad, int id);
        int? BuscarEntidadModal(Type claseEntidad);
        List<int> BuscarElementosModal(PGConfigBuscador config);
        void EnviarEventoAlServidor(PGEvento evento);
    }

    /// <summary>
    /// Contenedor cliente: la ventana principal del puesto. Lista las secciones y los módulos cargados con
    /// sus apartados, vistas de informe y acciones, comprueba la licencia de cada módulo y abre sus
    /// ventanas. Sus llamadas públicas (abrir apartado, abrir vista, ejecutar acción, enviar evento) no
    /// pasan por la comprobación de licencia; el menú (árbol) sí.
    /// </summary>
    public class PGFContenedorCliente : Form, PGIContenedorCliente
    {
        #region Miembros

        private readonly List<PGSeccion> _Secciones = new List<PGSeccion>();
        private readonly List<PGModulo> _Modulos = new List<PGModulo>();
        private readonly List<PGAccionApartado> _Acciones = new List<PGAccionApartado>();
        private readonly List<Form> _Ventanas = new List<Form>();
        private readonly Dictionary<int, List<PGApartado>> _Apartados = new Dictionary<int, List<PGApartado>>();
        private readonly Dictionary<int, List<PGVistaInforme>> _VistasInforme = new Dictionary<int, List<PGVistaInforme>>();
        private readonly Label _Detalle;

        /// <summary>Apartados de fichas (de otros módulos del ERP) sobre los que se ofrecen acciones.</summary>
        private static readonly Dictionary<int, string> _NombresFichas = new Dictionary<int, string>
        {
            { 1002, "trabajadores" }, { 3001, "clientes" }, { 3003, "contactos" }, { 19004, "empleados de contratas" }, { 5002, "recursos" }
        };

        /// <summary>Contenedor cliente en marcha (el último creado).</summary>
        public static PGIContenedorCliente IContenedorCliente { get; private set; }

        public PGLicencia Licencia { get; } = new PGLicencia();
        public PGSesion Sesion { get; } = new PGSesion();

        /// <summary>Árbol del menú: secciones, módulos, apartados, vistas de informe y acciones.</summary>
        public TreeView Arbol { get; }

        public IReadOnlyList<PGSeccion> Secciones { get { return _Secciones.AsReadOnly(); } }
        public IReadOnlyList<PGModulo> Modulos { get { return _Modulos.AsReadOnly(); } }

        /// <summary>Acciones de apartado encontradas en los ensamblados de los módulos cargados.</summary>
        public IReadOnlyList<PGAccionApartado> Acciones { get { return _Acciones.AsReadOnly(); } }

        /// <summary>Ventanas abiertas por el contenedor que siguen abiertas.</summary>
        public IReadOnlyList<Form> Ventanas { get { return _Ventanas.AsReadOnly(); } }

        #endregion

        #region Constructor

        public PGFContenedorCliente()
        {
            Text = "Contenedor cliente";
            Size = new Size(900, 600);
            Arbol = new TreeView { Dock = DockStyle.Left, Width = 420, HideSelection = false };
            _Detalle = new Label { Dock = DockStyle.Fill, Padding = new Padding(12), Font = new Font(Font.FontFamily, 10f) };
            Controls.Add(_Detalle);
            Controls.Add(Arbol);
            Arbol.AfterSelect += (s, e) => MostrarDetalle(e.Node);
            Arbol.NodeMouseDoubleClick += (s, e) => AbrirDesdeMenu(e.Node);
            IContenedorCliente = this;
        }

        #endregion

        #region Carga de secciones y módulos

        /// <summary>Registra una sección y la muestra en el árbol.</summary>
        public void CargarSeccion(PGSeccion seccion)
        {
            _Secciones.Add(seccion);
            TreeNode nodo = new TreeNode(seccion.Nombre) { Tag = seccion, Name = "S" + seccion.ID };
            InsertarOrdenado(Arbol.Nodes, nodo, seccion.Posicion);
        }

        /// <summary>
        /// Registra un módulo: sus apartados, sus vistas de informe y las acciones de su ensamblado (cada
        /// clase no abstracta que derive de <see cref="PGAccionApartado"/>). Comprueba su licencia y, si no
        /// la tiene, lo muestra como no licenciado.
        /// </summary>
        public void CargarModulo(PGModulo modulo)
        {
            _Modulos.Add(modulo);
            _Apartados[modulo.ID] = modulo.ListaApartados.OrderBy(a => a.Posicion).ToList();
            try
            {
                _VistasInforme[modulo.ID] = modulo.ListaVistasInforme;
            }
            catch (Exception ex)
            {
                PGLog.LogError("CargarModulo " + modulo.Nombre + ": vistas de informe", ex);
                _VistasInforme[modulo.ID] = new List<PGVistaInforme>();
            }
            List<PGAccionApartado> acciones = CargarAcciones(modulo.GetType().Assembly);
            _Acciones.AddRange(acciones);

            // Nodo del módulo bajo su sección
            bool licenciado = ModuloLicenciado(modulo.ID);
            TreeNode nodoModulo = new TreeNode(modulo.Nombre + (licenciado ? "" : " (sin licencia)")) { Tag = modulo, Name = "M" + modulo.ID };
            TreeNode[] secciones = Arbol.Nodes.Find("S" + modulo.IDSeccion, false);
            InsertarOrdenado(secciones.Length > 0 ? secciones[0].Nodes : Arbol.Nodes, nodoModulo, modulo.Posicion);

            TreeNode nodo = nodoModulo.Nodes.Add("Apartados");
            foreach (PGApartado apartado in _Apartados[modulo.ID])
                nodo.Nodes.Add(new TreeNode(apartado.Nombre) { Tag = apartado });
            nodo = nodoModulo.Nodes.Add("Vistas de informe");
            foreach (PGVistaInforme vista in _VistasInforme[modulo.ID])
                nodo.Nodes.Add(new TreeNode(vista.Nombre) { Tag = vista });
            nodo = nodoModulo.Nodes.Add("Acciones sobre fichas");
            foreach (var grupo in acciones.GroupBy(a => a.IDApartado).OrderBy(g => g.Key))
            {
                string nombreFichas;
                TreeNode nodoApartado = nodo.Nodes.Add("Fichas de " + (_NombresFichas.TryGetValue(grupo.Key, out nombreFichas) ? nombreFichas : "apartado") + " (" + grupo.Key + ")");
                foreach (PGAccionApartado accion in grupo.OrderBy(a => a.Grupo).ThenBy(a => a.Posicion))
                    nodoApartado.Nodes.Add(new TreeNode(accion.Grupo + ": " + accion.Nombre) { Tag = accion });
            }
            nodoModulo.ExpandAll();
            Arbol.SelectedNode = nodoModulo;
        }

        private List<PGAccionApartado> CargarAcciones(Assembly ensamblado)
        {
            Type[] tipos;
            try { tipos = ensamblado.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { tipos = ex.Types.Where(t => t != null).ToArray(); }

            List<PGAccionApartado> acciones = new List<PGAccionApartado>();
            foreach (Type tipo in tipos.Where(t => typeof(PGAccionApartado).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                try
                {
                    PGAccionApartado accion = (PGAccionApartado)Activator.CreateInstance(tipo);
                    accion.ContenedorCliente = this;
                    acciones.Add(accion);
                }
                catch (Exception ex)
                {
                    PGLog.LogError("CargarAcciones " + tipo.Name, ex);
                }
            }
            return acciones;
        }

        private static void InsertarOrdenado(TreeNodeCollection nodos, TreeNode nodo, int posicion)
        {
            int i = 0;
            while (i < nodos.Count && PosicionDe(nodos[i].Tag) <= posicion) i++;
            nodos.Insert(i, nodo);
        }

        private static int PosicionDe(object o)
        {
            return o is PGSeccion s ? s.Posicion : o is PGModulo m ? m.Posicion : int.MaxValue;
        }

        /// <summary>Indica si el módulo puede usarse según la licencia (los que no la requieren, siempre).</summary>
        public bool ModuloLicenciado(int idModulo)
        {
            PGModulo modulo = BuscarModulo(idModulo);
            return !modulo.RequiereLicencia || Licencia.ModuloLicenciado(idModulo);
        }

        /// <summary>Apartados del módulo cargado, por posición.</summary>
        public List<PGApartado> Apartados(int idModulo)
        {
            BuscarModulo(idModulo);
            return _Apartados[idModulo].ToList();
        }

        /// <summary>Vistas de informe del módulo cargado.</summary>
        public List<PGVistaInforme> VistasInforme(int idModulo)
        {
            BuscarModulo(idModulo);
            return _VistasInforme[idModulo].ToList();
        }

        /// <summary>Texto que el contenedor muestra para un módulo (incluye el aviso de licencia).</summary>
        public string TextoModulo(int idModulo)
        {
            PGModulo modulo = BuscarModulo(idModulo);
            return modulo.Nombre + Environment.NewLine + modulo.Descripcion + Environment.NewLine + Environment.NewLine +
                (ModuloLicenciado(idModulo) ? "Módulo licenciado."
                    : "Este módulo requiere licencia y la licencia de este puesto no lo incluye: sus apartados no pueden abrirse.");
        }

        private PGModulo BuscarModulo(int idModulo)
        {
            PGModulo modulo = _Modulos.FirstOrDefault(m => m.ID == idModulo);
            if (modulo == null)
                throw new ArgumentException("No hay ningún módulo cargado con el identificador " + idModulo);
            return modulo;
        }

        #endregion

        #region Menú

        private void MostrarDetalle(TreeNode nodo)
        {
            object o = nodo.Tag;
            PGModulo modulo = ModuloDelNodo(nodo);
            if (o is PGSeccion s) _Detalle.Text = s.Nombre + Environment.NewLine + s.Descripcion;
            else if (o is PGModulo m) _Detalle.Text = TextoModulo(m.ID);
            else if (o is PGApartado a) _Detalle.Text = a.Nombre + Environment.NewLine + a.Descripcion;
            else if (o is PGVistaInforme v) _Detalle.Text = v.Nombre + Environment.NewLine + v.Descripcion;
            else if (o is PGAccionApartado ac) _Detalle.Text = ac.Nombre + Environment.NewLine + ac.Descripcion;
            else _Detalle.Text = modulo != null ? TextoModulo(modulo.ID) : "";
            _Detalle.Image = (o as PGSeccion)?.Imagen ?? (o as PGModulo)?.Imagen ?? (o as PGApartado)?.Imagen ?? (o as PGAccionApartado)?.Imagen;
            _Detalle.ImageAlign = ContentAlignment.TopRight;
        }

        private static PGModulo ModuloDelNodo(TreeNode nodo)
        {
            for (; nodo != null; nodo = nodo.Parent)
                if (nodo.Tag is PGModulo m) return m;
            return null;
        }

        /// <summary>El menú abre apartados, vistas y acciones sólo de los módulos licenciados.</summary>
        private void AbrirDesdeMenu(TreeNode nodo)
        {
            PGModulo modulo = ModuloDelNodo(nodo);
            if (modulo == null || !(nodo.Tag is PGApartado || nodo.Tag is PGVistaInforme || nodo.Tag is PGAccionApartado))
                return;
            if (!ModuloLicenciado(modulo.ID))
            {
                PGMessageBox.Avisar("El módulo «" + modulo.Nombre + "» no está licenciado en este puesto.", "Licencia");
                return;
            }
            try
            {
                if (nodo.Tag is PGApartado a) AbrirApartado(modulo.ID, a.ID);
                else if (nodo.Tag is PGVistaInforme v) AbrirVistaInforme(modulo.ID, v.ID);
                else EjecutarAccion((PGAccionApartado)nodo.Tag, null);
            }
            catch (Exception ex)
            {
                PGMessageBox.Error(ex.Message);
            }
        }

        #endregion

        #region Llamadas propias del contenedor

        /// <summary>
        /// Abre el apartado <paramref name="idApartado"/> del módulo <paramref name="idModulo"/>: crea su
        /// formulario (<see cref="PGApartado.ClaseFormulario"/>), lo muestra y lo devuelve. Si el formulario
        /// no admite varias instancias y ya está abierto, devuelve el abierto.
        /// </summary>
        public Form AbrirApartado(int idModulo, int idApartado)
        {
            BuscarModulo(idModulo);
            PGApartado apartado = _Apartados[idModulo].FirstOrDefault(a => a.ID == idApartado);
            if (apartado == null)
                throw new ArgumentException("El módulo " + idModulo + " no tiene el apartado " + idApartado);
            return AbrirFormulario(apartado.ClaseFormulario);
        }

        private Form AbrirFormulario(Type claseFormulario)
        {
            Form abierta = _Ventanas.FirstOrDefault(f => f.GetType() == claseFormulario);
            if (abierta is PGIFormulario fi && !fi.PermitirMultiplesInstancias)
            {
                abierta.Activate();
                return abierta;
            }
            Form ventana = (Form)Activator.CreateInstance(claseFormulario);
            if (ventana is PGVentana pg)
                pg.ContenedorCliente = this;
            _Ventanas.Add(ventana);
            ventana.FormClosed += (s, e) => _Ventanas.Remove(ventana);
            ventana.Show();
            return ventana;
        }

        /// <summary>
        /// Abre la vista de informe <paramref name="idVista"/> del módulo en el visor de informes, con la
        /// búsqueda ya hecha, como ventana no modal, y la devuelve.
        /// </summary>
        public PGVisorInformes AbrirVistaInforme(int idModulo, int idVista)
        {
            BuscarModulo(idModulo);
            PGVistaInforme vista = _VistasInforme[idModulo].FirstOrDefault(v => v.ID == idVista);
            if (vista == null)
                throw new ArgumentException("El módulo " + idModulo + " no tiene la vista de informe " + idVista);
            PGVisorInformes visor = new PGVisorInformes { MostrarBuscador = true, PermitirCambiarDeInforme = false };
            visor.Titulo = vista.Nombre;
            visor.Descripcion = vista.Descripcion;
            visor.CargarInforme(vista.ConfigBuscador, null);
            visor.EjecutarBusqueda();
            _Ventanas.Add(visor);
            visor.FormClosed += (s, e) => _Ventanas.Remove(visor);
            visor.Show();
            return visor;
        }

        /// <summary>Ejecuta la acción cargada del tipo indicado sobre el registro <paramref name="idRegistro"/>.</summary>
        public void EjecutarAccion(Type tipoAccion, int? idRegistro)
        {
            PGAccionApartado accion = _Acciones.FirstOrDefault(a => a.GetType() == tipoAccion);
            if (accion == null)
                throw new ArgumentException("No hay ninguna acción cargada del tipo " + tipoAccion.FullName);
            EjecutarAccion(accion, idRegistro);
        }

        /// <summary>
        /// Ejecuta la acción sobre el registro <paramref name="idRegistro"/>. Si la acción necesita un registro
        /// y no se indica, lo pide al usuario (si lo cancela no se ejecuta). Las fichas de las que cuelgan las
        /// acciones pertenecen a módulos no instalados, así que la acción no recibe ventana (null).
        /// </summary>
        public void EjecutarAccion(PGAccionApartado accion, int? idRegistro)
        {
            accion.ContenedorCliente = this;
            if (accion.RequiereIDEntidad && !idRegistro.HasValue)
            {
                idRegistro = PedirIdentificador(accion.Nombre);
                if (!idRegistro.HasValue)
                    return;
            }
            accion.EjecutarAccion(idRegistro, null);
        }

        private static int? PedirIdentificador(string titulo)
        {
            NumericUpDown numero = new NumericUpDown { Minimum = 1, Maximum = int.MaxValue, Width = 160, Location = new Point(8, 8) };
            Panel panel = new Panel { Size = new Size(300, 40) };
            panel.Controls.Add(numero);
            using (PGDialogoModal dialogo = new PGDialogoModal())
                return dialogo.Mostrar(titulo, "Identificador del registro sobre el que se ejecuta la acción", panel) ? (int?)numero.Value : null;
        }

        /// <summary>
        /// Entrega el evento a cada ventana abierta que implemente <see cref="PGIReceptorEventos"/> y tenga su
        /// tipo entre <see cref="PGIReceptorEventos.ClasesEventoRecepcion"/>. Devuelve a cuántas se ha entregado.
        /// </summary>
        public int EnviarEventoCliente(PGEvento evento)
        {
            int entregados = 0;
            foreach (Form ventana in Application.OpenForms.Cast<Form>().Union(_Ventanas).ToList())
            {
                if (ventana is PGIReceptorEventos receptor && !ventana.IsDisposed && receptor.ClasesEventoRecepcion.Any(t => t.IsInstanceOfType(evento)))
                {
                    if (ventana.InvokeRequired) ventana.Invoke((Action)(() => receptor.ProcesarEvento(evento)));
                    else receptor.ProcesarEvento(evento);
                    entregados++;
                }
            }
            return entregados;
        }

        #endregion

        #region PGIContenedorCliente

        /// <summary>Devuelve la imagen con la marca del tipo de icono en su esquina inferior derecha.</summary>
        public Image CrearIconoCompuesto(Image imagenBase, PGTipoIcono icono, Size tamano)
        {
            Bitmap bmp = new Bitmap(Math.Max(tamano.Width, 1), Math.Max(tamano.Height, 1));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                if (imagenBase != null)
                    g.DrawImage(imagenBase, 0, 0, bmp.Width, bmp.Height);
                int lado = Math.Max(bmp.Width / 2, 1);
                Color color = new[] { Color.SteelBlue, Color.ForestGreen, Color.DarkOrange, Color.Purple, Color.Firebrick }[(int)icono % 5];
                using (Brush pincel = new SolidBrush(color))
                    g.FillEllipse(pincel, bmp.Width - lado, bmp.Height - lado, lado - 1, lado - 1);
            }
            return bmp;
        }

        /// <summary>Icono compuesto con la imagen del apartado de la entidad (sin imagen si no está instalada).</summary>
        public Image CrearIconoCompuesto(Type claseEntidad, PGTipoIcono icono, Size tamano)
        {
            PGApartado apartado = claseEntidad == null ? null : ApartadoDeEntidad(claseEntidad);
            return CrearIconoCompuesto(apartado?.Imagen, icono, tamano);
        }

        /// <summary>Clase de entidad (derivada de PGEntidadBD) de los módulos cargados con ese nombre, o null.</summary>
        public Type ClaseDeEntidad(string nombreClase)
        {
            foreach (Assembly ensamblado in _Modulos.Select(m => m.GetType().Assembly).Distinct())
            {
                Type tipo = TiposDe(ensamblado).FirstOrDefault(t => t.Name == nombreClase && typeof(PGEntidadBD).IsAssignableFrom(t));
                if (tipo != null)
                    return tipo;
            }
            return null;
        }

        private static IEnumerable<Type> TiposDe(Assembly ensamblado)
        {
            try { return ensamblado.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null); }
        }

        /// <summary>
        /// Apartado cuyo formulario de entidad trabaja con la clase indicada. Para saberlo crea el formulario
        /// sin inicializar sus componentes y lee su ClaseEntidad.
        /// </summary>
        private PGApartado ApartadoDeEntidad(Type claseEntidad)
        {
            foreach (PGApartado apartado in _Apartados.Values.SelectMany(l => l).Where(a => typeof(PGIFormularioEntidad).IsAssignableFrom(a.ClaseFormulario)))
            {
                PGVentana.InicializarComponentes = false;
                try
                {
                    using (Form f = (Form)Activator.CreateInstance(apartado.ClaseFormulario))
                        if (((PGIFormularioEntidad)f).ClaseEntidad == claseEntidad)
                            return apartado;
                }
                finally
                {
                    PGVentana.InicializarComponentes = true;
                }
            }
            return null;
        }

        /// <summary>Abre la ficha de la entidad con ese identificador (avisa si su módulo no está instalado).</summary>
        public void AbrirVentanaEntidad(Type claseEntidad, int id)
        {
            PGApartado apartado = claseEntidad == null ? null : ApartadoDeEntidad(claseEntidad);
            if (apartado == null)
            {
                PGMessageBox.Avisar("La ficha pedida pertenece a un módulo que no está instalado en este puesto.", "Abrir ficha");
                return;
            }
            PGVentanaEntidad ventana = (PGVentanaEntidad)AbrirFormulario(apartado.ClaseFormulario);
            ventana.AbrirRegistro(id);
        }

        /// <summary>Busca con el buscador de la entidad y devuelve el identificador elegido, o null.</summary>
        public int? BuscarEntidadModal(Type claseEntidad)
        {
            PGEntidadBD entidad = (PGEntidadBD)Activator.CreateInstance(claseEntidad, true);
            List<int> ids = PGBuscador.BuscarIDsModal(entidad.ConfiguracionBuscador, false);
            return ids == null || ids.Count == 0 ? null : (int?)ids[0];
        }

        /// <summary>Busca con la configuración dada y devuelve los identificadores elegidos, o null si se cancela.</summary>
        public List<int> BuscarElementosModal(PGConfigBuscador config)
        {
            return PGBuscador.BuscarIDsModal(config, true);
        }

        /// <summary>Envía el evento al servidor de accesos (sustituto que lo registra).</summary>
        public void EnviarEventoAlServidor(PGEvento evento)
        {
            PGServidorAccesos.RecibirEvento(evento);
        }

        #endregion
    }

    #endregion
}
