/*
 * Runs a Windows form that follows door intercom calls: a tree of zones that hold supported access
 * resources, a floor-plan viewer with one icon per resource, and a grid of calls with buttons for
 * video, two doors and hang-up. Events from the intercom services arrive through ProcesarEvento,
 * which adds a grid row and the resource ID to LlamadasEntrantes, may open a video window
 * depending on the configured call behaviour, and brings the resource's zone into view. A 500 ms
 * timer makes every zone with a waiting call blink, and an optional timer steps through the
 * waiting calls one at a time. Doors open through HTTP GET requests sent either to the device or
 * to the Matrix integration service. Ending a call, from the grid's last column or from the video
 * window, removes it from the lists and the grid. The Load handler must run CachearTiposRecurso
 * before CargarArbol, because ComprobarID depends on the type table it builds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PGNucleo;
using BD;
using ComponentFactory.Krypton.Toolkit;
using PAComun;
using PAComun.Zonas;
using System.Data.Linq;
using PGNucleo.SCN;
using PAComun.SistemaAvisos;
using PAComun.ConfiguracionRecursosXML;
using System.Media;
using Servicio_Porteros2N.View;
using Servicio_Porteros2N.Model.Eventos;
using Servicio_Porteros2N.Model;
using System.Net;
using static PAComun.ModuloGestionAccesos.ModuloGestionAccesos;
using PAComun.ServicioIntegracionMatrix;

namespace Modulo_ControlAccesos.Monitor_de_Accesos
{
    public partial class FSeleccion_Porteros : PGVentanaCliente, PGIFormulario, PGIReceptorEventos
    {
        #region PGFormularioGestion

        /// <summary>
        /// Lists the event types this receiver takes, and ProcesarEvento branches on exactly these
        /// two. A new list is built on every read.
        /// </summary>
        public List<Type> ClasesEventoRecepcion
        {
            get
            {
                return new List<Type>
                {
                    typeof(PulsacionBotonPortero),
                    typeof(EventoLlamada2N)
                };
            }
        }

        #region Configuracion Formulario        
        /// <summary>
        /// Plain settings holder with defaults: PlanoActivo starts true, Titulo empty,
        /// TiposAvisoGestionables an empty list, and the other flags false. BotonNuevoActivo reads
        /// MostrarEnviados from whichever instance Configuracion holds.
        /// </summary>
        public class ConfiguracionGestionAvisos
        {
            private bool _MostrarEnviados;
            /// <summary>
            /// Indica si se mostraran los avisos enviados
            /// </summary>
            public bool MostrarEnviados
            {
                get { return _MostrarEnviados; }
                set { _MostrarEnviados = value; }
            }

            private bool _MostrarRecibidos;
            /// <summary>
            /// Indica si se mostraran los avisos recibidos
            /// </summary>
            public bool MostrarRecibidos
            {
                get { return _MostrarRecibidos; }
                set { _MostrarRecibidos = value; }
            }

            private string _Titulo = "";
            /// <summary>
            /// Titulo que aparecera en la ventana
            /// </summary>
            public string Titulo
            {
                get { return _Titulo; }
                set { _Titulo = value; }
            }

            private List<int> _TiposAvisoGestionables = new List<int>();
            /// <summary>
            /// Lista de tipos de aviso gestionable por la ventana
            /// </summary>
            public List<int> TiposAvisoGestionables
            {
                get { return _TiposAvisoGestionables; }
                set { _TiposAvisoGestionables = value; }
            }

            private bool _PlanoActivo = true;
            /// <summary>
            /// Indica si debe aparecer activo el plano
            /// </summary>
            public bool PlanoActivo
            {
                get { return _PlanoActivo; }
                set { _PlanoActivo = value; }
            }

            private bool _PermitirEliminarAvisosCreados;
            /// <summary>
            /// Indica si se permite eliminar los avisos creados
            /// </summary>
            public bool PermitirEliminarAvisosCreados
            {
                get { return _PermitirEliminarAvisosCreados; }
                set { _PermitirEliminarAvisosCreados = value; }
            }

            private bool _UsarVoz;
            /// <summary>
            /// Indica si se dictaran los mensajes por voz
            /// </summary>
            public bool UsarVoz
            {
                get { return _UsarVoz; }
                set { _UsarVoz = value; }
            }
        }

        private ConfiguracionGestionAvisos _Configuracion = new ConfiguracionGestionAvisos();
        /// <summary>
        /// Configuracion del formulario
        /// </summary>
        public ConfiguracionGestionAvisos Configuracion
        {
            get { return _Configuracion; }
            set { _Configuracion = value; }
        }

        #endregion  
        /// <summary>
        /// Data context opened by CargarArbol and kept for the life of the form. The zones in the
        /// tree and plan are its entities, and CargaPadres looks up missing parents through it, so
        /// it has to be assigned before CargaPadres runs.
        /// </summary>
        private BDDataContext _DC;

        #region Propiedades
        /// <summary>
        /// Whether call cycling is on. BVerLlamdas_Click flips it and starts or stops timer_avance
        /// to match.
        /// </summary>
        private bool _AvanceAutomatico;
        private bool _cierreAutomatico;
        /// <summary>
        /// Zone types sorted by name. Their names are the keys of the 24x24 tree image list built
        /// in CargarArbol.
        /// </summary>
        private List<PLA_TipoZona> _ListaTipoZona;
        /// <summary>
        /// Zones shown in both the tree and the plan: each zone that holds a resource passing
        /// ComprobarID, plus every ancestor that CargaPadres adds.
        /// </summary>
        private List<PLA_Zona> _ListaZonas;
        public bool Mresult;
        public bool PermitirMultiplesInstancias => false;

        /// <summary>
        /// Toolbar state: the new button follows MostrarEnviados, refresh is always enabled, the
        /// other buttons are always disabled, and the form asks for a server connection.
        /// </summary>
        public  bool BotonNuevoActivo { get { return _Configuracion.MostrarEnviados; } }
        public  bool BotonBuscarActivo { get { return false; } }
        public  bool BotonGuardarActivo { get { return false; } }
        public  bool BotonEliminarActivo { get { return false; }}
        public  bool BotonActualizarActivo { get { return true; } }
        public  bool BotonImprimirActivo { get { return false; } }
        public  bool BotonDeshacerActivo { get { return false; } }
        public  bool RequiereConexionConServidor { get { return true; } }

        /// <summary>
        /// Last text read from an NX0346's parametrosPortero page by ParametrosPortero. Each
        /// successful read overwrites it.
        /// </summary>
        private string Config_Portero = "";
        private List<VideoLlamadaPendiente> _VideoLlamadasPendientes=new List<VideoLlamadaPendiente>();        
        /// <summary>
        /// Expansion marks keyed by TreeNode.Index, which is the node's position among its
        /// siblings. EstadoAnteriorNodo uses them to expand a collapsed node only on every other
        /// plan selection. Nodes at the same position under different parents share one entry.
        /// </summary>
        private Dictionary<int, bool> EstadosNodos = new Dictionary<int, bool>();
        /// <summary>
        /// Per-type table filled by CachearTiposRecurso. ComprobarID rejects any resource whose
        /// type is not a key here, and Salidas sets how many "Activar acceso" items the plan's
        /// context menu lists for that type.
        /// </summary>
        private Dictionary<int, AccionesPermitidasEnPlano> _AccionesPermitidasTipoRecurso = new Dictionary<int, AccionesPermitidasEnPlano>();
        private class VideoLlamadaPendiente
        {
            public Image Imagen { get; set; }
            public Image ImagenAlarmaGrid { get; set; }
            public Image ImagenAlarmaPlano { get; set; }
            public SAAviso Aviso { get; set; }
            public SAAccion_Pendiente AccionPendiente { get; set; }
            public bool ProcesandoAccion { get; set; }
            public PGTextoCompuesto TextoCompuesto { get; set; }
            public bool TieneAdmiracion { get; set; }            
        }
        private class AccionesPermitidasEnPlano
        {
            public bool PermiteVideo { get; set; }
            public int Salidas { get; set; }
        }
        #endregion

        #region Constructor
        
        
        /// <summary>
        /// Tree images, keyed by zone type name, rebuilt on each CargarArbol.
        /// </summary>
        private ImageList _ListaImagenes;
        /// <summary>
        /// Maps each zone to its index in _ListaImagenes. The index is -1 when the zone's type has
        /// no image, because IndexOfKey returns -1 for a missing key.
        /// </summary>
        private Dictionary<Object, int> _AsignacionImagenes;

        #endregion
        /// <summary>
        /// One context menu shared by all plan icons. Its Tag holds the resource it was last opened
        /// for, and ItemActivarSalida reads the resource from there.
        /// </summary>
        KryptonContextMenu _Menu = new KryptonContextMenu();
        public FSeleccion_Porteros()
        {
            // When PGVentana.InicializarComponentes is false, the constructor returns before
            // InitializeComponent runs, so none of the designer controls are created.
            if (!PGVentana.InicializarComponentes)
                return;
            InitializeComponent();
        }
        /// <summary>
        /// Blink timer, created and started at 500 ms in the Load handler.
        /// </summary>
        Timer _TimerRefrescoPlano;
        /// <summary>
        /// Size, 56x56, at which plan icon bitmaps are built. CargaLectoresEnPlano copies it before
        /// shrinking the placement for small zones.
        /// </summary>
        Size _TamImagenRowGrid = new Size(56, 56);
        /// <summary>
        /// Resource IDs, as strings, of the calls in the grid, kept in arrival order.
        /// InsertarFilaGridAccesos adds to it and ProcesarEventoVideo removes from it. The blink
        /// timer, the video window offsets and RecorrerLlamadas all read it.
        /// </summary>
        public List<String> LlamadasEntrantes = new List<string>();
        /// <summary>
        /// IDs that RecorrerLlamadas has already jumped to in the current round. It is cleared once
        /// it holds as many entries as LlamadasEntrantes, and also when cycling is switched on.
        /// </summary>
        public List<String> LlamadasVistas = new List<string>();
        #endregion
        #region Métodos genéricos
        /// <summary>
        /// Empty virtual hook that takes the settings object. It is separate from the
        /// LeerConfiguracion(int, string) overload, which reads intercom flags.
        /// </summary>
        public virtual void LeerConfiguracion(ConfiguracionGestionAvisos configuracion)
        {
        }
        #endregion

        /// <summary>
        /// Counts open forms whose Tag text contains "video"; a null Tag counts as an empty string.
        /// Both video windows opened here set their Tag to "video", so this is the count that
        /// behaviour 3 of ComportamientoLlamada checks before opening another window.
        /// </summary>
        public int Ventanas_Abiertas()
        {
            int i = 0;
            for(int x=0;x<Application.OpenForms.Count;x++)
            {
                var formulario = Application.OpenForms[x];
                var etiqueta = formulario.Tag != null ? formulario.Tag.ToString() : "";
                if (etiqueta.Contains("video"))
                {
                    i++;
                }
            }
            return i;
        }

       

        /// <summary>
        /// Turns the access module's call behaviour into a code that callers switch on. Normal
        /// gives 1, and a video window opens for every call. CierreAut gives 2: no window opens
        /// when the call arrives, and Abrir_Video sets auto-close on the windows it opens.
        /// Simultaneas gives 3, and a window opens only when no video window is already open.
        /// </summary>
        public int ComportamientoLlamada()
        {
            try
            {
                using (BD.BDDataContext DC = new BD.BDDataContext())
                {
                    // Reads the configuration of the module row with ID 10001. First throws when
                    // that row is missing, and the catch below turns that, like any other failure,
                    // into 2. A null configuration is replaced by defaults.
                    var config = (Configuracion_ModuloAccesos)DC.PGT_Modulos.First(x => x.ID == 10001).LeerConfiguracion();
                    if (config == null)
                        config = new Configuracion_ModuloAccesos();
                    // Any value other than the three named ones also gives 2.
                    if (config.ComportamientosLlamada == Configuracion_ModuloAccesos.ComportamientosdeLlamada.Normal)
                        return 1;
                    else if (config.ComportamientosLlamada == Configuracion_ModuloAccesos.ComportamientosdeLlamada.CierreAut)
                        return 2;
                    else if (config.ComportamientosLlamada == Configuracion_ModuloAccesos.ComportamientosdeLlamada.Simultaneas)
                        return 3;
                    else
                        return 2;
                }
            }
            catch
            {                
                return 2;
            }
        }

        /// <summary>
        /// Read from the database on every get, so a change to the setting applies from the next
        /// double-click. There is no catch here, so a missing module row makes First throw to the
        /// caller.
        /// </summary>
        public bool AbrirStreamVideoSinLlamada
        {
            get
            {                
                using (BD.BDDataContext DC = new BD.BDDataContext())
                {
                    var config = (Configuracion_ModuloAccesos)DC.PGT_Modulos.First(x => x.ID == 10001).LeerConfiguracion();
                    if (config == null)
                        config = new Configuracion_ModuloAccesos();
                    return config.IniciarStreamVideoSinLlamada;
                }
            }
        }        
        
        /// <summary>
        /// Both branches follow the same steps: add a grid row (skipped when the resource already
        /// has one), open video according to ComportamientoLlamada, then show the resource's zone
        /// in the tree and plan. Exceptions are only logged.
        /// </summary>
        public void ProcesarEvento(PGEvento evento)
        {
            try
            {     
                if (evento is PulsacionBotonPortero pulsacion)
                {
                    using (BDDataContext DC = new BDDataContext())
                    {
                        // The button press names its resource by Identificador, which is matched
                        // against resource IDs through their string forms. An unknown identifier
                        // ends the handling without adding a row.
                        var recurso = DC.REC_Recursos.FirstOrDefault(r => r.ID.ToString() == pulsacion.Identificador.ToString());
                        if (recurso == null)
                            return;
                        PGUtilidades.FlashearVentana(true);
                        InsertarFilaGridAccesos(recurso);                        

                        // Code 2 opens nothing here. The call waits in the grid until its video
                        // button is pressed.
                        switch (ComportamientoLlamada())
                        {
                            case 1:
                                Abrir_Video(null, recurso);
                                break;
                            case 3:
                                if (Ventanas_Abiertas() == 0)
                                    Abrir_Video(null, recurso);
                                break;
                        }                                               

                        // When the zone's node is already selected, the icons are rebuilt directly
                        // through CargaLectoresEnPlano. Otherwise the node is selected, which
                        // moves the plan to that zone.
                        if (recurso.PLA_Zona != null)
                        {
                            var node = pgArbolZonas.BuscarObjetoEnArbol(recurso.PLA_Zona);
                            if (pgArbolZonas.NodoSeleccionado != node)
                                pgArbolZonas.NodoSeleccionado = node;
                            else
                                CargaLectoresEnPlano();
                        }
                    }

                }
                else if (evento is EventoLlamada2N llamada2n)
                {
                    using (BDDataContext DC = new BDDataContext())
                    {
                        // 2N calls name the resource by an integer ID. Only resources of type
                        // -700, the 2N type in CachearTiposRecurso, are handled; any other
                        // resource is ignored without a log entry. Unlike a button press, this
                        // path does not flash the window.
                        var portero = DC.REC_Recursos.FirstOrDefault(r => r.ID == llamada2n.portero);
                        if (portero!=null&&portero.IDTipoRecurso == -700)
                        {
                            InsertarFilaGridAccesos(portero);
                            switch (ComportamientoLlamada())
                            {
                                case 1:
                                    Abrir_Video2N(portero);
                                    break;
                                case 3:
                                    if (Ventanas_Abiertas() == 0)
                                        Abrir_Video2N(portero);
                                    break;
                            }

                            if (portero.PLA_Zona != null)
                            {
                                var node = pgArbolZonas.BuscarObjetoEnArbol(portero.PLA_Zona);
                                if (pgArbolZonas.NodoSeleccionado != node)
                                    pgArbolZonas.NodoSeleccionado = node;
                                else
                                    CargaLectoresEnPlano();
                            }
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                PGLog.LogError("ProcesarEvento", ex);
            }
        }

        /// <summary>
        /// Refreshes the viewer's data and the tree node's image (keyed by type name) and text. It
        /// then copies the zone's name, description and plaza type onto its linked PLA_Plaza, and
        /// the name onto the plan image when the zone is a plan. These changes stay on the _DC
        /// entities. If the node's Tag is not a PLA_Zona, the access to zona.PLA_TipoZona throws,
        /// and the user sees a message box.
        /// </summary>
        private void LeerInfoNodoActual(TreeNode nodoActual)
        {
            try
            {
                if (nodoActual == null)
                    return;

                PLA_Zona zona = nodoActual.Tag as PLA_Zona;
                paVisordePlanos.LeerDatos();
                pgArbolZonas.ActualizarImagenObjecto(zona, zona.PLA_TipoZona.Nombre);
                pgArbolZonas.ActualizarObjetoEnArbol(zona);
                if (zona.PLA_Plaza != null)
                {
                    zona.PLA_Plaza.Nombre = zona.Nombre;
                    zona.PLA_Plaza.Descripcion = zona.Descripcion;
                    zona.PLA_Plaza.PLA_TipoPlaza = zona.PLA_TipoZona.PLA_TipoPlaza;
                    if (zona.EsPlano)
                        zona.PAC_Imagen.Nombre = zona.Nombre;
                }
                paVisordePlanos.Refresh();
            }
            catch (Exception ex)
            {
                PGMessageBox.Avisar(ex.Message, "Error Leyendo el Nodo");
            }
        }

        /// <summary>
        /// Runs before the selection moves, on the node that is still selected, so the zone being
        /// left has its plan data and tree node refreshed first.
        /// </summary>
        private void PGArbolZonas_AntesSeleccionNodo(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                TreeNode nodoActual = pgArbolZonas.NodoSeleccionado;
                if (nodoActual == null)
                    return;

                LeerInfoNodoActual(nodoActual);
            }
            catch (Exception ex)
            {
                PGLog.LogError("pgArbolZonas_AntesSeleccionNodo", ex);
            }
        }

        /// <summary>
        /// Shows the newly selected zone's plan and places its resource icons. If the node's Tag is
        /// not a PLA_Zona, null is passed to MostrarPlanoAcceso.
        /// </summary>
        private void PGArbolZonas_DespuesSeleccionNodo(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node == null)
                    return;
                PLA_Zona Zona = e.Node.Tag as PLA_Zona;
                
                paVisordePlanos.MostrarPlanoAcceso(Zona);
                CargaLectoresEnPlano();
                
            }
            catch (Exception ex)
            {
                PGLog.LogError("pgArbolZonas_DespuesSeleccionNodo", ex);
            }
        }

        /// <summary>
        /// Works as a toggle over EstadosNodos. A missing key throws KeyNotFoundException, which is
        /// caught and returns true; a recorded true is removed and returns false. Trace for a node
        /// that stays collapsed: the first plan selection returns true and it is recorded and
        /// expanded; the next returns false and the entry is cleared; the third returns true again.
        /// </summary>
        private bool EstadoAnteriorNodo(TreeNode node)
        {
            try
            {
                
                if (EstadosNodos[node.Index] == true)
                {
                    EstadosNodos.Remove(node.Index);
                    return false;
                }
                else
                    return true;

            }
            catch
            {
                return true;

            }
        }

        /// <summary>
        /// A zone clicked on the plan becomes the tree's selection, the tree takes focus, and a
        /// collapsed node is expanded when EstadoAnteriorNodo allows it. Any exception, such as a
        /// zone with no node in the tree, is only logged.
        /// </summary>
        private void PAVisordePlanos_OnZonaSeleccionadaCambiada(object sender, PLA_Zona zona)
        {
            try
            {
                if (zona != null)
                {
                    if (zona != null)
                    {
                        pgArbolZonas.NodoSeleccionado = pgArbolZonas.BuscarObjetoEnArbol(zona);
                        pgArbolZonas.Focus();
                        if (pgArbolZonas.NodoSeleccionado.IsExpanded == false && EstadoAnteriorNodo(pgArbolZonas.NodoSeleccionado))
                        {
                            // The node is recorded before Expand, so the next plan selection of
                            // the same node while it is collapsed returns false and clears the
                            // mark.
                            EstadosNodos.Add(pgArbolZonas.NodoSeleccionado.Index, true);
                            pgArbolZonas.NodoSeleccionado.Expand();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PGLog.LogError("paVisordePlanos_OnZonaSeleccionadaCambiada", ex);
            }

        }

       
        /// <summary>
        /// Builds the resource-type table that ComprobarID and the door menu use. It must run
        /// before CargarArbol, or every resource fails ComprobarID. Types -110 and -49 get two
        /// outputs and all the others one.
        /// </summary>
        public void CachearTiposRecurso()
        {
            try
            {
                this.DesHabilitaControles();
                _AccionesPermitidasTipoRecurso = new Dictionary<int, AccionesPermitidasEnPlano>
                {
                    { -110, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=2}  },
                    { -49, new AccionesPermitidasEnPlano{PermiteVideo=true,Salidas=2}  },

                    { -22, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  },
                    { -24, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  },
                    { -17, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  },
                    { -23, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  },

                    { -506, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  },
                    { -507, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  },

                    //Portero 2N
                    { -700, new AccionesPermitidasEnPlano{PermiteVideo=true,Salidas=1}  },                                    

                    { -21, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  },
                    { -11, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  },
                    { -505, new AccionesPermitidasEnPlano{PermiteVideo=false,Salidas=1}  }
                    };
            }
            catch (Exception ex)
            {
                PGMessageBox.Avisar(ex.Message, "Error Cacheando los Tipos de Recurso");
            }
            finally
            {
                this.HabilitaControles();
            }        

    }

        /// <summary>
        /// Busy state: wait cursor, grid disabled, plan hidden. There is no nesting count, so the
        /// first HabilitaControles reached undoes it. In Abrir_Video, for example, the inner
        /// finally re-enables the controls while the outer try is still running.
        /// </summary>
        public void DesHabilitaControles()
        {
            this.Cursor = Cursors.WaitCursor;
            pgGridAccesos.Enabled = false;
            paVisordePlanos.Visible = false;
        }

        public void HabilitaControles()
        {
            this.Cursor = Cursors.Default;
            pgGridAccesos.Enabled = true;
            paVisordePlanos.Visible = true;
        }

       
        /// <summary>
        /// Decides whether a resource appears in the tree and the plan. Its type must be a key of
        /// _AccionesPermitidasTipoRecurso and it must have a zone; a per-type configuration check
        /// then decides. A configuration of the wrong class, an unlisted type or any exception
        /// gives false. Example: type -505 with TarjeteroRFID.Accion 4 passes, and with 3 it fails.
        /// </summary>
        public bool ComprobarID(REC_Recurso recurso)
        {
            try
            {
                if (!_AccionesPermitidasTipoRecurso.ContainsKey(recurso.IDTipoRecurso))
                    return false;

                if (recurso.IDZona == null)
                    return false;

                switch (recurso.IDTipoRecurso)
                {
                    case -110: // Simulacro acceso
                        return true;

                    case -49:
                        // An NX0346 passes unless its card action is
                        // GestionarAccesoConConversionMatricula. A missing configuration, or one
                        // of another class, is rejected.
                        NX0346 configNX0346 = recurso.LeerConfiguracion() as NX0346;
                        if (configNX0346 == null)
                            return false;
                        return configNX0346.Accion != NX0346.AccionTarjeta.GestionarAccesoConConversionMatricula;

                    case -23:
                    case -17:
                        // Both types read a Lector_RFID_NX0125 configuration and pass only for
                        // GestionarAcceso or GestionarAccesoConConversion.
                        Lector_RFID_NX0125 configNX0125 = recurso.LeerConfiguracion() as Lector_RFID_NX0125;
                        if(configNX0125==null)
                            return false;
                        return configNX0125.Accion == Lector_RFID_NX0125.AccionTarjeta.GestionarAcceso ||
                                 configNX0125.Accion == Lector_RFID_NX0125.AccionTarjeta.GestionarAccesoConConversion;
                    case -24:
                    case -22:
                    case -21:
                        return true;

                    case -11:
                        Lector_RFID_Fenbenia configFenbenia = recurso.LeerConfiguracion() as Lector_RFID_Fenbenia;
                        if (configFenbenia == null)
                            return false;
                        return configFenbenia.Accion == Lector_RFID_Fenbenia.AccionTarjeta.GestionarAcceso ||
                                 configFenbenia.Accion == Lector_RFID_Fenbenia.AccionTarjeta.GestionarAccesoConConversion||
                                 configFenbenia.Accion == Lector_RFID_Fenbenia.AccionTarjeta.GestionarAccesoConConversionMatricula;
                                
                    case -505:
                        // Passes when TarjeteroRFID.Accion is 2, 4 or 6. The -506 and -507 check
                        // below accepts only 2 or 6.
                        NewNX0120 ConfigMultiples=recurso.LeerConfiguracion() as NewNX0120;
                        if(ConfigMultiples==null)
                            return false;
                        return  ConfigMultiples.TarjeteroRFID.Accion == 2 ||
                                 ConfigMultiples.TarjeteroRFID.Accion == 4 ||
                                 ConfigMultiples.TarjeteroRFID.Accion == 6;

                    case -507:
                    case -506:
                        NewNX0125 ConfigSimple=recurso.LeerConfiguracion() as NewNX0125;
                        if(ConfigSimple==null)
                            return false;
                        return ConfigSimple.TarjeteroRFID.Accion == 2 ||
                                ConfigSimple.TarjeteroRFID.Accion == 6;

                    case -700: // Porteros 2N                
                        return true;

                    default:
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Rebuilds the plan icons. For each zone object in the scene, one icon is added per
        /// resource that passes ComprobarID, centred in the zone and carrying the resource ID so
        /// that the click handlers can find the resource. A failure on one resource is logged and
        /// the loop goes on. Other failures show a message box, and the controls are re-enabled in
        /// finally.
        /// </summary>
        private void CargaLectoresEnPlano()
        {
            try
            {
                this.DesHabilitaControles();
                // The plan is shown again first, so the icons of an earlier load are not kept.
                paVisordePlanos.MostrarPlanoAcceso(paVisordePlanos.BDZonaSeleccionada);

                foreach (var objetoZona in paVisordePlanos.Escena.Objetos.Where(o => o is SCNObjeto_Zona))
                {
                    PLA_Zona zona = objetoZona.Tag as PLA_Zona;
                    if (zona == null)
                        continue;
                    // The zone starts unselectable and becomes selectable only when at least one
                    // icon is added below.
                    objetoZona.Seleccionable = false;

                    foreach (REC_Recurso rec in zona.REC_Recursos.ToList())
                    {
                        try
                        {
                            if (ComprobarID(rec))
                            {
                                var config = rec.LeerConfiguracion();
                                Image img;
                                //Cargando Imagenes del Grid 
                                if (rec.REC_TipoRecurso.IDImagen == 0)
                                {
                                    // Resource types with image ID 0 use the built-in Alarma
                                    // picture. Others load the image linked through PAC_Imagen.
                                    img = PAComun.Properties.Resources.Alarma;
                                }
                                else
                                {
                                    img = rec.REC_TipoRecurso.PAC_Imagen.LeerImagen();
                                }

                                // The bitmap is generated at _TamImagenRowGrid, and only the
                                // placement below uses the size adjusted for this zone.
                                var icono = new SCNObjeto_Imagen(PGUtilidades.GenerarBitmapDeImagen(img, _TamImagenRowGrid));
                                Size tamIcono = _TamImagenRowGrid;

                                // Shrinks the icon to fit a zone no wider, or no taller, than the
                                // icon, leaving a 10-unit margin.
                                if (objetoZona.Ancho <= tamIcono.Width)
                                {
                                    tamIcono.Height = (int)(tamIcono.Height * ((objetoZona.Ancho - 10) / tamIcono.Width));
                                    tamIcono.Width = (int)objetoZona.Ancho - 10;
                                }
                                else if (objetoZona.Alto <= tamIcono.Height)
                                {
                                    tamIcono.Width = (int)(tamIcono.Width * ((objetoZona.Alto - 10) / tamIcono.Height));
                                    tamIcono.Height = (int)objetoZona.Alto - 10;

                                }

                                // Centres the icon in the zone, with x = (zone width − icon width)
                                // / 2. Example: a 200x120 zone with a 56x56 icon places it at (72,
                                // 32).
                                icono.Area = new RectangleF((objetoZona.Ancho - tamIcono.Width) / 2, (objetoZona.Alto - tamIcono.Height) / 2, tamIcono.Width, tamIcono.Height);
                                // The icon ID is the resource ID. ControlEscena_OnObjetoClick and
                                // Abrir_Video look the resource up by comparing the string forms
                                // of the two IDs.
                                icono.ID = rec.ID;
                                icono.Seleccionable = true;
                                objetoZona.AñadirHijo(icono);
                                objetoZona.Seleccionable = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            PGLog.LogError("CargaLectoresEnPlano Bucle recursos", ex);
                        }
                    }
                }

                // Resumes painting on the scene control and refreshes it so that the new icons
                // appear.
                paVisordePlanos.ControlEscena.ContinuarRepintado();
                paVisordePlanos.ControlEscena.Refresh();
            }
            catch (Exception ex)
            {
                PGMessageBox.Avisar(ex.Message,"Error Cargando recursos en el plano");
            }
            finally
            {
                this.HabilitaControles();
            }

        }

        /// <summary>
        /// Adds ancestors to _ListaZonas, level by level, until every zone's parent is loaded.
        /// Trace: C's parent is B and B's parent is A, a root. The first pass adds B, the second
        /// adds A, and the third finds only A, whose IDPadre is null, so no parents are added and
        /// the recursion stops.
        /// </summary>
        private void CargaPadres(List<PLA_Zona> listaHijos)
        {
            List<PLA_Zona> padres = new List<PLA_Zona>();

            // Grouping by IDPadre keeps one child per distinct parent, so each parent is looked up
            // once per pass.
            foreach (PLA_Zona zona in listaHijos.GroupBy(elem => elem.IDPadre).Select(group => group.First()))
            {
                // Root zones (null IDPadre) and parents already in _ListaZonas are skipped.
                if (zona.IDPadre != null && _ListaZonas.Where(z => z.ID == zona.IDPadre).Count() == 0)
                    padres.Add(_DC.PLA_Zonas.FirstOrDefault(z => z.ID == zona.IDPadre));
            }

            if (padres.Count == 0)
                return;

            _ListaZonas.AddRange(padres);
            CargaPadres(padres);
        }


        /// <summary>
        /// Loads the zones that hold supported resources, together with their ancestors, into both
        /// the tree and the plan viewer, with one 24x24 image per zone type. Errors show a message
        /// box, and the controls are re-enabled in finally.
        /// </summary>
        public void CargarArbol()
        {
            try
            {
                this.DesHabilitaControles();

                // A fresh context for each load. The zones below and the parent lookups in
                // CargaPadres all come from it.
                _DC = new BDDataContext();
                _ListaTipoZona = _DC.PLA_TipoZonas.OrderBy(x => x.Nombre).ToList();

                // Sacamos las zonas solo tienen recursos
                _ListaZonas = _DC.REC_Recursos.Where(x => x.IDZona != null).ToList().Where(x => ComprobarID(x)).Select(x => x.PLA_Zona).Distinct().ToList();
                // The query filters IDZona in the database, then ToList moves the resources into
                // memory, because ComprobarID is a C# method that LINQ to SQL cannot translate.
                // Distinct leaves one entry per zone. CargaPadres then appends the ancestors.
                CargaPadres(_ListaZonas);
                // Zone types whose image ID is null or 0, or whose image fails to load, get no
                // entry in this list.
                _ListaImagenes = new ImageList();
                _ListaImagenes.ImageSize = new Size(24, 24);
                _ListaImagenes.ColorDepth = ColorDepth.Depth32Bit;
                foreach (PLA_TipoZona tipoZona in _ListaTipoZona)
                {
                    try
                    {
                        if (tipoZona.IDImagen != null && tipoZona.IDImagen != 0)
                        {
                            _ListaImagenes.Images.Add(tipoZona.Nombre, PGUtilidades.GenerarBitmapDeImagen(tipoZona.PAC_Imagen.LeerImagen(), new Size(24, 24)));
                        }
                    }
                    catch (Exception ex)
                    {
                        PGLog.LogError("CargarArbol Bucle tipos zona", ex);
                    }                    
                }

                _AsignacionImagenes = new Dictionary<object, int>();
                foreach (PLA_Zona Zona in _ListaZonas)
                {
                    try
                    {
                        // A zone whose type has no image gets -1. A zone with no type throws; the
                        // error is logged and the zone gets no entry.
                        _AsignacionImagenes[Zona] = _ListaImagenes.Images.IndexOfKey(Zona.PLA_TipoZona.Nombre);
                    }
                    catch (Exception ex)
                    {
                        PGLog.LogError("CargarArbol Bucle Zonas", ex);
                    }
                }

                // The viewer gets the same zone list as the tree. A click on an icon can open the
                // door menu, and a double-click can open video.
                this.paVisordePlanos.Iniciar(_ListaZonas);
                this.paVisordePlanos.ControlEscena.OnObjetoClick += ControlEscena_OnObjetoClick;
                this.paVisordePlanos.ControlEscena.OnObjetoDobleClick += ControlEscena_OnObjetoDobleClick;
                this.paVisordePlanos.ControlEscena.Escena.ModoSeleccion = SCNEscena.TipoModoSeleccionObjetos.SeleccionArea;
                this.pgArbolZonas.NodoRaizMultiple = false;

                // Le indicamos los nombres del atributo del objeto en la BD
                this.pgArbolZonas.CampoID = "ID";
                this.pgArbolZonas.CampoObjetoPadre = "IDPadrePLA_Zona";
                this.pgArbolZonas.CampoTexto = "Nombre";
                this.pgArbolZonas.CampoDescripcion = "Descripcion";
                this.pgArbolZonas.CampoPosicion = "Posicion";

                // Definimos la lista de imagenes asociadas a cada tipo de zona 
                this.pgArbolZonas.SetNodos(typeof(PLA_Zona), _ListaZonas.Cast<object>().ToList(),
                                           _ListaImagenes, _AsignacionImagenes);
                this.pgArbolZonas.PermitirDragNDrop = false;
                this.pgArbolZonas.EscribirDatosEnControl();
                this.pgArbolZonas.ComprimirArbol();
                // Construccion lista nodos no permitidos                
                pgArbolZonas.ListaNodosDragDropProhibido = new List<object>();
                // The zone with ID -2 is listed as drag-drop prohibited. FirstOrDefault adds null
                // when that zone is not among the loaded ones.
                pgArbolZonas.ListaNodosDragDropProhibido.Add(_ListaZonas.FirstOrDefault(x => x.ID == -2));

                // Falls back to the root, so a zone is always selected after loading.
                if (pgArbolZonas.NodoSeleccionado == null)
                    pgArbolZonas.NodoSeleccionado = pgArbolZonas.NodoRaiz;
            }
            catch (Exception ex)
            {
                PGMessageBox.Avisar(ex.Message, "Error Cargando el Arbol de Zonas");
            }
            finally
            {
                this.HabilitaControles();
            }


        }

       

        /// <summary>
        /// Only image icons react. When the resource already has a call row, that row is selected
        /// and nothing else happens. Otherwise a right-click opens the door menu, and a left-click
        /// does nothing.
        /// </summary>
        private void ControlEscena_OnObjetoClick(object sender, SCNObjeto objeto, MouseEventArgs e)
        {
            try
            {
                if (objeto is SCNObjeto_Imagen)
                {
                    using (BDDataContext DC = new BDDataContext())
                    {
                        var recurso = DC.REC_Recursos.Where(r => r.ID.ToString() == objeto.ID.ToString()).ToList().FirstOrDefault();
                        if (Existe_Recurso(recurso))
                        {
                            return;
                        }
                        if (e.Button == MouseButtons.Right)
                        {
                            MostrarMenuOpcionesLector(recurso);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PGLog.LogError("ControlEscena_OnObjetoClick", ex);
            }
        }

        /// <summary>
        /// Rebuilds the shared menu each time it opens: old items are cleared and one group is
        /// added with an item for each output from 1 to Salidas. Example: type -110, with Salidas
        /// 2, lists "Activar acceso 1" and "Activar acceso 2".
        /// </summary>
        private void MostrarMenuOpcionesLector(REC_Recurso recurso)
        {
            _Menu.Tag = recurso;
            KryptonContextMenuItems items = new KryptonContextMenuItems();
            _Menu.Items.Clear();
            _Menu.Items.Add(items);

            var AccionesPosibles = _AccionesPermitidasTipoRecurso[recurso.IDTipoRecurso];

            KryptonContextMenuItem menuitem;
            for (int i = 1; i <= AccionesPosibles.Salidas; i++)
            {
                // A copy is taken on each pass because a C# for loop shares one i across
                // iterations. Lambdas that captured i directly would all see Salidas + 1 once the
                // loop ends.
                int salida = i;
                menuitem = PGUtilidades.CrearMenuItem("Activar acceso " + i, "Activa el acceso conectado a la salida indicada",
                                PGNucleo.Properties.Resources.Aceptar, recurso, (sender, e) => ItemActivarSalida(sender, e, salida));
                menuitem.Enabled = true;
                items.Items.Add(menuitem);
            }

            _Menu.Show(this);
        }

        /// <summary>
        /// The resource is taken from _Menu.Tag, which MostrarMenuOpcionesLector set when the menu
        /// opened.
        /// </summary>
        private void ItemActivarSalida(object sender, EventArgs e, int salida)
        {
            Abrir_Puerta((_Menu.Tag as REC_Recurso).ID, salida);
        }

        /// <summary>
        /// Finds the first open form whose Name contains name, focuses it and returns true. Callers
        /// pass the IP for 2N windows and Nombre plus ID for the others, so asking for the same
        /// video again brings the existing window forward instead of opening a second one.
        /// </summary>
        public bool Ventana_Abierta(string name)
        {
            for (int i = 0; i < Application.OpenForms.Count; i++)
            {
                if (Application.OpenForms[i].Name.Contains(name))
                {
                    Application.OpenForms[i].Focus();
                    return true;
                }
            }
            return false;
        }

        public void Cerrar_Ventana(string name)
        {
            // Walks backwards because Close removes the form from OpenForms, which would shift the
            // forms after it. Every form whose name matches is closed.
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                if (Application.OpenForms[i].Name.Contains(name))
                {
                    Application.OpenForms[i].Close();
                }
            }
        }

        /// <summary>
        /// Nombre plus ID is the Name that Abrir_Video gives FVideo_Portero windows. 2N windows are
        /// named by their IP instead.
        /// </summary>
        public void Cerrar_Video(REC_Recurso rec)
        {
            Cerrar_Ventana(rec.Nombre + rec.ID.ToString());
        }

        

        /// <summary>
        /// Example: with salida 2 and the default time, the path is
        /// /comando?simula=SALIDA_MATRIX&amp;Salida=2&amp;Modulo=&lt;nSerie&gt;&amp;Tiempo=2 on the
        /// given host.
        /// </summary>
        private string GenerarURLAperturaAccesoConcentrador(string ip, string nSerie, int salida, int tiempoApertura = 2)
        {
            return "http://" + ip + "/comando?simula=SALIDA_MATRIX&Salida=" + salida.ToString() + "&Modulo=" +
                    nSerie + "&Tiempo=" + tiempoApertura.ToString();
        }
        /// <summary>
        /// Packs the output and the open time into two numbers. Params is 0x30000000 plus the time
        /// × 10, so 2 seconds adds 20. Cmdsec has 0x2000 ORed in for positions 1 to 16, with
        /// posicion − 1 shifted left 8; from 17 on it has 0x3000 with posicion − 17. Example:
        /// position 3 gives 0x10012280 and position 18 gives 0x10013180.
        /// </summary>
        private string GenerarURLAperturaAccesoTerminal(string ip, int posicion,  int tiempoApertura = 2)
        {
            uint Cmdsec = 0x10010080;
            uint Params = 0x30000000;

            Params += (uint) (tiempoApertura*10);
            if (posicion <= 16)
            {
                Cmdsec |= 0x2000;
                Cmdsec |= (uint) ((posicion - 1) << 8);
            }
            else
            {
                Cmdsec |= 0x3000;
                Cmdsec |= ((uint) ((posicion - 17)) << 8);
            }

            // Both values are sent as decimal text.
            return "http://" + ip + "/comando?simula=ACCION&Param1=" + Cmdsec.ToString() + "&Param2=" + Params.ToString();
        }        

        /// <summary>
        /// Opens output salida of the resource: NX0346 intercoms through their own HTTP door
        /// commands, 2N intercoms through their switch API, and the other readers and controllers
        /// through the Matrix integration service, whose address is the ServicioIntegracionMatrix setting.
        /// </summary>
        public void Abrir_Puerta(int idRecurso, int salida)
        {
            try
            {
                using (BDDataContext dc = new BDDataContext())
                {
                    // First throws when the ID no longer exists; the catch below shows the error.
                    REC_Recurso recurso = dc.REC_Recursos.First(r => r.ID == idRecurso);
                    object conf = recurso.LeerConfiguracion();
                    string url;

                    // For an NX0346, output 2 uses /abrirPuerta2 and any other value uses
                    // /abrirPuerta.
                    if (conf is NX0346)
                        url = "http://" + (conf as NX0346).DireccionIP + (salida == 2 ? "/abrirPuerta2" : "/abrirPuerta");
                    else if (conf is Portero2N)
                        url = "http://" + (conf as Portero2N).DireccionIP + "/api/switch/ctrl?switch=" + salida.ToString() + "&action=trigger";
                    else
                    {
                        string ipMatrix = System.Configuration.ConfigurationManager.AppSettings["ServicioIntegracionMatrix"];
                        // Type -110 takes the terminal command, with salida as the position. The
                        // other types take the concentrator command, with their serial number as
                        // the module.
                        url = recurso.IDTipoRecurso == -110 ? GenerarURLAperturaAccesoTerminal(ipMatrix, salida)
                                                            : GenerarURLAperturaAccesoConcentrador(ipMatrix, recurso.NSerie, salida);
                    }

                    // Only the request matters; the response body is discarded. A failed request
                    // raises an exception, which ends in the message box.
                    using (MyWebClient webClient = new MyWebClient())
                        webClient.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                PGMessageBox.Avisar(ex.Message, "Error Abriendo la Puerta");
            }
        }

        /// <summary>
        /// Opens a 2N video window for the resource, at most one per device IP, sized from this
        /// form and offset by the call's place in LlamadasEntrantes.
        /// </summary>
        public void Abrir_Video2N(REC_Recurso recurso)
        {
            // Selects the resource's grid row when it has one.
            this.Existe_Recurso(recurso);

            var conf = recurso != null ? recurso.LeerConfiguracion() : null;

            if (recurso == null)
                return;

            Portero2N config = conf as Portero2N;
            if (config == null)
                return;

            // 2N windows are named by IP, so an open window for this device is focused instead.
            if (Ventana_Abierta(config.DireccionIP))
                return;

            try
            { 
                this.DesHabilitaControles();

                // Example: a form 800 high gives a window 600 high and 510 wide.
                int height = (int)(this.Height * .75f);
                int width = (int)(height * .85f);

                // IdRecurso is set on the configuration object before the window is built from it.
                config.IdRecurso = recurso.ID;

                // Offset is (index in LlamadasEntrantes + 1) × 40. The first call sits at 40 and
                // the third at 120, and a resource not in the list (IndexOf −1) sits at 0.
                FVideo_Portero2N FVideo = new FVideo_Portero2N(config)
                {
                    StartPosition = FormStartPosition.CenterParent,
                    Top = (LlamadasEntrantes.IndexOf(config.IdRecurso.ToString()) + 1) * 40,
                    Left = (LlamadasEntrantes.IndexOf(config.IdRecurso.ToString()) + 1) * 40,
                    Height = height,
                    Width = width,
                    Name = config.DireccionIP,
                    Tag="video"
                };
                FVideo.Show(this);
            }
            catch (Exception ex)
            {
                PGMessageBox.Avisar(ex.Message, "Error abriendo ventana de video");
            }
            finally
            {
                this.HabilitaControles();
            }
        }

        /// <summary>
        /// Opens an FVideo_Portero window for an NX0346 resource, taken from rec or else found
        /// through the plan icon's ID. A resource whose configuration is not an NX0346 with an IP
        /// address gets no window. The window is named Nombre plus ID, so each resource has at most
        /// one.
        /// </summary>
        public void Abrir_Video(SCNObjeto objeto, REC_Recurso rec)
        {
            try
            {                
                this.DesHabilitaControles();
                if (objeto is SCNObjeto_Imagen || rec != null)
                {
                    using (BDDataContext DC = new BDDataContext())
                    {
                        REC_Recurso recurso = null;
                        if (rec == null)
                            recurso = DC.REC_Recursos.Where(r => r.ID.ToString() == objeto.ID.ToString()).ToList().FirstOrDefault();
                        else
                            recurso = rec;

                        if (recurso == null)
                            return;

                        this.Existe_Recurso(recurso);

                        if (Ventana_Abierta(recurso.Nombre + recurso.ID.ToString()))
                            return;
                        
                        try
                        {
                            this.DesHabilitaControles();
                            int height = (int)(this.Height * .75f);
                            int width = (int)(height * .85f);
                            FVideo_Portero  FVideo = new FVideo_Portero();
                            // When the window raises PuertaAbierta, the call is ended the same way
                            // as by the grid's hang-up column.
                            FVideo.PuertaAbierta += ProcesarEventoVideo;
                            FVideo.StartPosition = FormStartPosition.CenterParent;
                            FVideo.Top = (LlamadasEntrantes.IndexOf(recurso.ID.ToString()) + 1) * 40;
                            FVideo.Left = (LlamadasEntrantes.IndexOf(recurso.ID.ToString()) + 1) * 40;
                            FVideo.Height = height;
                            FVideo.Width = width;
                            FVideo.recurso = recurso;
                            FVideo.Name = recurso.Nombre + recurso.ID.ToString();
                            FVideo.Nombre = "Video Portero";
                            FVideo.IP = "";
                            // The port is fixed at 8089. IP and MAC start empty and are filled
                            // from the NX0346 configuration below.
                            FVideo.Puerto = "8089";
                            FVideo.Mac = "";                            
                            // Auto-close is set only under behaviour 2, where calls do not open a
                            // window on arrival.
                            FVideo._cierreAutomatico= ComportamientoLlamada() == 2;
                            FVideo.Tag = "video";
                            // The final title is "Video Portero" plus the serial number, followed
                            // by " - " and the zone name when the resource has a zone.
                            FVideo.Nombre = "Video Portero " + recurso.NSerie;
                            if (recurso.PLA_Zona != null)
                            {
                                FVideo.Nombre = FVideo.Nombre + " - " + recurso.PLA_Zona.Nombre;
                            }

                            var conf = recurso.LeerConfiguracion();
                            if (conf != null && conf is NX0346)
                            {
                                // An empty IP returns without showing the window; the finally
                                // blocks still re-enable the controls.
                                if ((conf as NX0346).DireccionIP == "")
                                    return;
                                FVideo.IP = (conf as NX0346).DireccionIP;
                                FVideo.Mac = (conf as NX0346).DireccionMAC;


                                // The device's flag string, or "100" when the device cannot be
                                // read.
                                FVideo.configuracionPortero = ParametrosPortero((conf as NX0346).DireccionIP);

                                FVideo.Show(this);
                            }                            
                        }
                        catch (Exception ex)
                        {
                            PGMessageBox.Avisar(ex.Message, "Error abriendo ventana de video");
                        }
                        finally
                        {
                            this.HabilitaControles();
                        }                        
                    }                        
                }
            }
            catch (Exception ex)
            {
                // Errors in this method are logged under the double-click handler's name.
                PGLog.LogError("ControlEscena_OnObjetoDobleClick", ex);
            }
            finally
            {
                this.HabilitaControles(); 
            }
        }

        /// <summary>
        /// Double-clicking an icon opens video without a call only while the module's
        /// IniciarStreamVideoSinLlamada setting is on.
        /// </summary>
        private void ControlEscena_OnObjetoDobleClick(object sender, SCNObjeto objeto, MouseEventArgs e)
        {
            if (AbrirStreamVideoSinLlamada)
                Abrir_Video(objeto, null);
        }

        /// <summary>
        /// Reads the flag at position opcion of a three-character configuration string: the digit
        /// there must not be 0. Example: for "100", opcion 0 gives true and opcion 1 gives false.
        /// Any other length, a non-digit, an out-of-range position or a null string gives false.
        /// </summary>
        public bool LeerConfiguracion(int opcion, string configuracionPortero)
        {
            try
            {
                if (configuracionPortero.Length == 3)
                {
                    return int.Parse(configuracionPortero.Substring(opcion, 1)) != 0;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a call row for the resource unless it already has one, in which case Existe_Recurso
        /// selects that row instead. The new row gets the zone's colour, four button cells with
        /// enable flags, column widths, an info text and an entry in LlamadasEntrantes.
        /// </summary>
        private void InsertarFilaGridAccesos(REC_Recurso recurso)
        {
            try
            {
                if (Existe_Recurso(recurso))
                {
                    return;
                }
                var conf = recurso.LeerConfiguracion();
                // "100" is the default when the resource is not an NX0346: the main door is
                // enabled and the secondary one disabled. ParametrosPortero also returns it when
                // the device cannot be reached.
                string configuracionPortero = "100";
                if (conf != null && conf is NX0346)
                    configuracionPortero = ParametrosPortero((conf as NX0346).DireccionIP);
                // Rows.Add(1) returns the index of the new row. The row's Tag is how
                // Existe_Recurso, Dame_Row and the click handlers map a row back to its resource.
                int pos = pgGridAccesos.Rows.Add(1);
                pgGridAccesos.Rows[pos].Tag = recurso;
              if (recurso.PLA_Zona != null)
              {

                    using (BDDataContext DC = new BDDataContext())
                    {                                           
                    //CARGO EL COLOR DE LA ZONA                    
                                        try
                                        {
                                            // The zone type colour is stored as hex without '#'.
                                            // For example, "FF8000" becomes #FF8000 and is used as
                                            // the row's selection colour. An empty or unparsable
                                            // value leaves the default colour, since the empty
                                            // catch swallows the error.
                                            var tipoZona = DC.PLA_TipoZonas.Where(r => r.ID.ToString() == recurso.PLA_Zona.IDTipoZona.ToString()).ToList().FirstOrDefault();
                                            if (tipoZona != null && tipoZona.Color != "")
                                            {
                                                Color color = System.Drawing.ColorTranslator.FromHtml("#" + tipoZona.Color);
                                                pgGridAccesos.Rows[pos].DefaultCellStyle.SelectionBackColor = color;
                                            }

                                        }
                                        catch
                                        {
                                        }                        
                    }
                }

                // Tag "1" marks an active button. A "0" set below makes CellPainting skip the icon
                // and CellContentClick ignore clicks. Values stay empty because the icons are
                // drawn in CellPainting.
                pgGridAccesos.Rows[pos].Cells["boton1"].Value = "";
                pgGridAccesos.Rows[pos].Cells["boton1"].ToolTipText = "Abrir Video";
                pgGridAccesos.Rows[pos].Cells["boton1"].Tag = "1";
                pgGridAccesos.Rows[pos].Cells["boton2"].Value = "";
                pgGridAccesos.Rows[pos].Cells["boton2"].ToolTipText = "Abrir Puerta Principal";
                pgGridAccesos.Rows[pos].Cells["boton2"].Tag = "1";
                pgGridAccesos.Rows[pos].Cells["boton3"].Value = "";
                pgGridAccesos.Rows[pos].Cells["boton3"].ToolTipText = "Abrir Puerta Secundaria";
                pgGridAccesos.Rows[pos].Cells["boton3"].Tag = "1";
                pgGridAccesos.Rows[pos].Cells["boton4"].Value = "";
                pgGridAccesos.Rows[pos].Cells["boton4"].ToolTipText = "Colgar Llamada";
                pgGridAccesos.Rows[pos].Cells["boton4"].Tag = "1";

                // Example: "100" leaves boton2 at "1" and sets boton3 to "0", while "010" does the
                // reverse.
                if (!LeerConfiguracion(0, configuracionPortero))
                    pgGridAccesos.Rows[pos].Cells["boton2"].Tag = "0";
                if (!LeerConfiguracion(1, configuracionPortero))
                    pgGridAccesos.Rows[pos].Cells["boton3"].Tag = "0";
                if (!LeerConfiguracion(0, configuracionPortero) && !LeerConfiguracion(1, configuracionPortero))
                {
                    pgGridAccesos.Rows[pos].Cells["boton3"].Tag = "0";
                    pgGridAccesos.Rows[pos].Cells["boton2"].Tag = "0";
                }
                // Fixes the panel width at 300. Info takes half the grid width, and each of the
                // four buttons takes a quarter of the rest: a grid 280 wide gives 140 for Info and
                // 35 for each button.
                panel1.Width = 300;
                var ancho = pgGridAccesos.Width / 2;
                this.pgGridAccesos.Columns[0].Width = ancho;
                this.pgGridAccesos.Columns[1].Width = (pgGridAccesos.Width - ancho) / 4; ;
                this.pgGridAccesos.Columns[2].Width = (pgGridAccesos.Width - ancho) / 4; ;
                this.pgGridAccesos.Columns[3].Width =(pgGridAccesos.Width - ancho) / 4; ;
                this.pgGridAccesos.Columns[4].Width = (pgGridAccesos.Width - ancho) / 4; ;

                // Info shows the serial number as its title, with the zone name below, or the
                // resource name when the resource has no zone.
                PGTextoCompuesto texto = new PGTextoCompuesto();
                texto.Titulo = recurso.NSerie;

                if (recurso.PLA_Zona != null)
                    texto.Descripcion = recurso.PLA_Zona.Nombre;
                else
                    texto.Descripcion = recurso.Nombre;

                pgGridAccesos.Rows[pos].Cells["Info"].Value =texto;
                // Reached only when the row was built without error. From the next tick on, this
                // ID makes the zone blink, and it sets the offset of the next video window.
                LlamadasEntrantes.Add(recurso.ID.ToString());


            }
            catch (Exception ex)
            {
                PGLog.LogError("InsertarFilaGridAccesos", ex);
            }

        }

        /// <summary>
        /// Finds the row whose resource has the same ID, selects it and returns true. Callers use
        /// that selection to highlight the call. A row with a null Tag throws, which is logged, and
        /// the method returns false.
        /// </summary>
        public bool Existe_Recurso(REC_Recurso RecursoSelecionado)
        {

            try
            {
                foreach (DataGridViewRow fila in pgGridAccesos.Rows)
                {
                    var recurso = (fila.Tag as REC_Recurso);
                    if (recurso.ID == RecursoSelecionado.ID)
                    {
                        fila.Selected = true;

                         return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                PGLog.LogError("Existe_Recurso", ex);
                return false;
            }
        }
        #region Implementación de PGIFormularioGestion

        public void OnBotonNuevo()
        {

        }

        public void OnBotonBuscar()
        {

        }

        public void OnBotonGuardar()
        {

        }

        public void OnBotonEliminar()
        {

        }

        public void OnBotonActualizar()
        {

        }

        public void OnBotonImprimir()
        {

        }

        public void OnBotonDeshacer()
        {

        }
        #endregion

        

        #region Aceptar Aviso
        
        
        

        private bool NuevaAccionPendiente(SAEvento_NuevaAccionPendiente evento)
        {
            return true;
        }

        private void NotificarNuevoAviso(SAAviso aviso)
        {
        }


       
        #endregion

        /// <summary>
        /// Ends a call. It drops the ID from both lists, removes the row, closes the FVideo_Portero
        /// window and rebuilds the plan icons. For an NX0346 with an IP, it then asks the device to
        /// end the call. It is reached from the grid's hang-up column and from PuertaAbierta.
        /// </summary>
        public void ProcesarEventoVideo(REC_Recurso recurso)
        {
            try
            {
                
                // Once the ID is out of LlamadasEntrantes, the zone stops blinking at the next
                // tick, unless another of its resources is still calling.
                LlamadasVistas.Remove(recurso.ID.ToString());
                LlamadasEntrantes.Remove(recurso.ID.ToString());
                DataGridViewRow row = Dame_Row(recurso);
                if (row != null)
                {
                    pgGridAccesos.Rows.Remove(row);
                }
                pgGridAccesos.Refresh();

                Cerrar_Video(recurso);
               
                CargaLectoresEnPlano();

                var conf = recurso.LeerConfiguracion();
                if (conf is NX0346 portero && portero.DireccionIP != "")
                {
                    WebClient client = new WebClient();
                    // The response is ignored. A failed request is logged, by which point the row
                    // and list entries are already gone.
                    client.DownloadString("http://" + portero.DireccionIP + "/terminarLlamadaPortero");
                }
            }
            catch (Exception ex)
            {
                PGLog.LogError("procesarEventoVideo", ex);
            }
        }
        /// <summary>
        /// Runs every 500 ms. It sets blinking for each zone from whether its resources appear in
        /// LlamadasEntrantes: a zone blinks while any of its resources is calling.
        /// </summary>
        private void _TimerRefrescoPlano_Tick(object sender, EventArgs e)
        {
            try
            {
                bool refresco = false;
                foreach (var objetoZona in paVisordePlanos.Escena.Objetos.Where(o => o is PAComun.Zonas.SCNObjeto_Zona))
                {
                    PLA_Zona zona = objetoZona.Tag as PLA_Zona;
                    if (zona == null)
                        continue;
                    foreach (var rec in zona.REC_Recursos.ToList())
                    {
                        if (LlamadasEntrantes.IndexOf(rec.ID.ToString()) >= 0)
                        {
                            (objetoZona as PAComun.Zonas.SCNObjeto_Zona).Parpadear(true);
                            refresco = true;
                            break;
                        }
                         else
                         {
                            (objetoZona as PAComun.Zonas.SCNObjeto_Zona).Parpadear(false);
                            refresco = true;
                        }
                    }
                }
                // refresco ends true whenever any zone in the scene holds at least one resource,
                // so in that case the plan is repainted on every tick.
                if (refresco)
                    paVisordePlanos.Refresh();

            }
            catch (Exception ex)
            {
                PGLog.LogError("_TimerRefrescoPlano_Tick", ex);
            }
        }

        /// <summary>
        /// Matches rows the same way as Existe_Recurso but without selecting anything. It returns
        /// null when no row matches or an error occurs.
        /// </summary>
        public DataGridViewRow Dame_Row(REC_Recurso RecursoSelecionado)
        {
            try
            {
                foreach (DataGridViewRow fila in pgGridAccesos.Rows)
                {
                    var recurso = (fila.Tag as REC_Recurso);
                    if (recurso.ID == RecursoSelecionado.ID)
                    {
                        return fila;
                    }
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The order matters: CachearTiposRecurso fills the table that ComprobarID checks during
        /// CargarArbol. The blink timer starts only once the plan has been loaded.
        /// </summary>
        private void FSeleccion_Porteros_Load(object sender, EventArgs e)
        {
            try
            {
                this.bVerLlamdas.Image = PGNucleo.PGUtilidades.GenerarBitmapDeImagen(PGNucleo.Properties.Resources.Iteracion, new Size(20, 20));

                this.CachearTiposRecurso();
                
                this.CargarArbol();

                
                this._TimerRefrescoPlano = new Timer();
                this._TimerRefrescoPlano.Interval =500;
                this._TimerRefrescoPlano.Tick += this._TimerRefrescoPlano_Tick;
                this._TimerRefrescoPlano.Start();
            }
            catch (Exception ex)
            {
                PGMessageBox.Avisar(ex.Message, "Error Cargando eL Formulario");
            }
        }

        /// <summary>
        /// One step of call cycling: it moves to the next calling NX0346 resource not yet visited
        /// in this round, selecting its row and tree node. Only one resource is visited per tick.
        /// The timer is off while the step runs and is turned back on at 5000 ms in finally,
        /// including after the early returns. Example: with calls [5, 9], the steps go to 5, then
        /// 9, then (the list now full) clear and go to 5 again.
        /// </summary>
        public void RecorrerLlamadas()
        {
            timer_avance.Enabled = false;
            try
            {
                if (LlamadasEntrantes.Count == 0)
                    return;

                // A round is complete once every waiting call has been visited, and clearing the
                // list starts over from the first.
                if (LlamadasVistas.Count>=LlamadasEntrantes.Count)                
                    LlamadasVistas.Clear();

                foreach (var nodo in this.pgArbolZonas.ListaNodos)
                {
                    if (nodo == null)
                        continue;

                    // The tree is built only from PLA_Zona objects, so the cast holds for each
                    // node.
                    PLA_Zona zona = (PLA_Zona)nodo;
                    foreach (var rec in zona.REC_Recursos.ToList())
                    {
                        var configuracion = rec.LeerConfiguracion();
                        
                        if (LlamadasVistas.IndexOf(rec.ID.ToString()) >= 0)
                            continue;
                        // Only NX0346 calls are visited. Returning here leaves the rest for later
                        // ticks.
                        if (LlamadasEntrantes.IndexOf(rec.ID.ToString()) >= 0 && configuracion is NX0346)
                        {
                            Existe_Recurso(rec);
                            pgArbolZonas.NodoSeleccionado = pgArbolZonas.BuscarObjetoEnArbol(nodo);
                            LlamadasVistas.Add(rec.ID.ToString());
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PGLog.LogError("RecorrerLlamadas", ex);
            }
            finally
            {
                timer_avance.Interval = 5000;
                timer_avance.Enabled = true;
            }
        }

        private void Timer_avance_Tick(object sender, EventArgs e)
        {
            RecorrerLlamadas();
        }

        /// <summary>
        /// A click is ignored on a cell whose Tag is "0" and on a row with no resource. Otherwise
        /// the resource's zone is selected, and the column decides the action: 0 selects the row, 1
        /// opens video, 2 and 3 open doors 1 and 2, and 4 ends the call.
        /// </summary>
        private void PGGridAccesos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                var recurso = (pgGridAccesos.Rows[e.RowIndex].Tag as REC_Recurso);
                if (pgGridAccesos.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag?.ToString() != "0" && recurso != null)
                {
                    if (recurso.PLA_Zona != null)
                        pgArbolZonas.NodoSeleccionado = pgArbolZonas.BuscarObjetoEnArbol(recurso.PLA_Zona);

                    // 2N resources open video through Abrir_Video2N. The others go through
                    // Abrir_Video, which opens a window only for an NX0346.
                    if (((recurso != null) ? recurso.LeerConfiguracion() : null) is Portero2N)
                    {
                        if (e.ColumnIndex == 0)
                        {
                            Existe_Recurso(recurso);
                        }
                        else if (e.ColumnIndex == 1)
                        {
                            Abrir_Video2N(recurso);
                        }
                        else if (e.ColumnIndex == 2)
                        {
                            Abrir_Puerta(recurso.ID, 1);
                        }
                        else if (e.ColumnIndex == 3)
                        {
                            Abrir_Puerta(recurso.ID, 2);
                        }
                        else if (e.ColumnIndex == 4)
                        {
                            ProcesarEventoVideo(recurso);
                        }
                    }
                    else
                    {
                        if (e.ColumnIndex == 0)
                        {
                            Existe_Recurso(recurso);
                        }
                        else if (e.ColumnIndex == 1)
                        {
                            Abrir_Video(null, recurso);
                        }
                        else if (e.ColumnIndex == 2)
                        {
                            Abrir_Puerta(recurso.ID, 1);
                        }
                        else if (e.ColumnIndex == 3)
                        {
                            Abrir_Puerta(recurso.ID, 2);
                        }
                        else if (e.ColumnIndex == 4)
                        {
                            ProcesarEventoVideo(recurso);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PGLog.LogError("pgGridAccesos_CellContentClick", ex);
            }
        }

        /// <summary>
        /// Toggles call cycling. Switching it on clears the visited list and runs the first step
        /// after one second; RecorrerLlamadas then sets the interval to five seconds. Switching it
        /// off stops the timer.
        /// </summary>
        private void BVerLlamdas_Click(object sender, EventArgs e)
        {

            if (_AvanceAutomatico == true)
            {

                timer_avance.Enabled = false;
                bVerLlamdas.Checked = ButtonCheckState.Unchecked;

            }
            else
            {
                LlamadasVistas.Clear();
                timer_avance.Interval = 1000;
                timer_avance.Enabled = true;
                bVerLlamdas.Checked = ButtonCheckState.Checked;

            }
            _AvanceAutomatico = !_AvanceAutomatico;
        }

        private void ButtonSpecAny1_Click(object sender, EventArgs e)
        {

            
        }
        /// <summary>
        /// Fetches the device's flag string from /parametrosPortero for LeerConfiguracion. Any
        /// failure returns "100". Config_Portero keeps the last string read successfully.
        /// </summary>
        public string ParametrosPortero(string IP)
        {
            try
            {
                WebClient client = new WebClient();
                Config_Portero = client.DownloadString("http://" + IP + "/parametrosPortero");
                return Config_Portero;

            }
            catch (Exception)
            {
                return "100";
            }
        }

        /// <summary>
        /// Cells whose Tag is "0" get a 100-pixel left padding and keep Handled false, so the grid
        /// paints them itself. Every other cell is painted in full and then gets a 30x30 icon
        /// centred in it. Example: a 40x56 cell at (0, 0) puts the icon at (5, 13). Column 1 shows
        /// a camera, columns 2 and 3 a door, and column 4 hang-up, while column 0 gets no icon.
        /// Handled true keeps the grid from painting over the icon.
        /// </summary>
        private void PGGridAccesos_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (pgGridAccesos.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag != null && pgGridAccesos.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag.ToString() == "0")
                {
                    DataGridViewCellStyle NewCellStyle = new DataGridViewCellStyle()
                    { Padding = new Padding(100, 0, 0, 0) };
                    ((DataGridViewButtonCell)pgGridAccesos.Rows[e.RowIndex].Cells[e.ColumnIndex]).Style
                        = NewCellStyle;
                }
                else
                {
                    e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                    int width = 30;
                    int height = 30;
                    int x = e.CellBounds.Left + (e.CellBounds.Width - width) / 2;
                    int y = e.CellBounds.Top + (e.CellBounds.Height - height) / 2;
                    if (e.ColumnIndex == 1)
                    {
                        using (Image icono = PGUtilidades.GenerarBitmapDeImagen(PGNucleo.Properties.Resources.Camara, new Size(width, height)))
                            e.Graphics.DrawImage(icono, new Rectangle(x, y, width, height));

                    }
                    else if (e.ColumnIndex == 2)
                    {
                        using (Image icono = PGUtilidades.GenerarBitmapDeImagen(PGNucleo.Properties.Resources.AbrirPuerta, new Size(width, height)))
                            e.Graphics.DrawImage(icono, new Rectangle(x, y, width, height));
                    }
                    else if (e.ColumnIndex == 3)
                    {
                        using (Image icono = PGUtilidades.GenerarBitmapDeImagen(PGNucleo.Properties.Resources.AbrirPuerta, new Size(width, height)))
                            e.Graphics.DrawImage(icono, new Rectangle(x, y, width, height));
                    }
                    else if (e.ColumnIndex == 4)
                    {
                        using (Image icono = PGUtilidades.GenerarBitmapDeImagen(PGNucleo.Properties.Resources.ColgarLlamada, new Size(width, height)))
                            e.Graphics.DrawImage(icono, new Rectangle(x, y, width, height));
                    }

                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                PGLog.LogError("pgGridAccesos_CellPainting", ex);
            }
        }
        /// <summary>
        /// A click on any cell selects the row's zone in the tree.
        /// </summary>
        private void PGGridAccesos_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                var recurso = pgGridAccesos.Rows[e.RowIndex].Tag as REC_Recurso;
                if (recurso != null && recurso.PLA_Zona != null)
                {
                    pgArbolZonas.NodoSeleccionado = pgArbolZonas.BuscarObjetoEnArbol(recurso.PLA_Zona);
                }
            }
            catch (Exception ex)
            {
                PGLog.LogError("pgGridAccesos_CellClick", ex);
            }
        }

    }
}
