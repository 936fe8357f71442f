/*
 * Defines the actions offered in the sections (apartados) of a person or resource record for the
 * access-control module. Each group has one base class that holds the shared behaviour and the
 * EjecutarAccion logic, and small subclasses that change only IDApartado, the description, or the
 * profile filter, so the same action appears in another section. Actions that touch data open
 * their own BDDataContext for each call, read the person or resource, and show a dialog or report
 * viewer. The actions that write data call SubmitChanges only after the user confirms. No state is
 * shared between actions or between calls.
 */
using ComponentFactory.Krypton.Toolkit;
using Modulo_ControlPresencia;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using PGNucleo.Clases.Areas.PGConfigInforme;
using System.Collections.Generic;
using System.Data.Linq;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BD;
using PAComun;
using PAComun.ConfiguracionRecursosXML;
using Properties_Controles = PAComun.Properties.Resources;

namespace Modulo_ControlAccesos
{
    /// <summary>Acción de apartado para asignar o desasignar un perfil de accesos a una persona</summary>
    public abstract class Accion_GestionPerfilAccesosPersona: PGAccionApartado
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Subclasses that do not override IDApartado inherit this section id.
                // Accion_GestionPerfilAccesosCliente returns the same 3001 again, so changing the
                // value here does not move that subclass.
                return 3001;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Grupo
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_PerfilesDeAcceso;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Nombre
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_PerfilDeAcceso;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_AsignarODesasignaUnPerfilDeAccesosALaPersonaSeleccionada;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override Image Imagen
        {
            get
            {
                // Builds the icon from the profile image with the UserTick overlay, at the default
                // size of the action.
                return this.ContenedorCliente.CrearIconoCompuesto(Properties_Controles.Apartado_PerfilAccesos, PGTipoIcono.UserTick, this.TamañoImagenPorDefecto);
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool RequiereIDEntidad
        {
            get
            {
                // EjecutarAccion reads idEntidad.Value without checking HasValue, so it relies on
                // an id being supplied. A null id makes Nullable.Value throw
                // InvalidOperationException.
                return true;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // One context lives for the whole dialog and is handed to VentanaAsignacion as DC.
            // Edits made in the window are tracked by this context, and the SubmitChanges calls
            // below persist them. Disposing the context at the end of the using block drops any
            // unsaved edits.
            using (BDDataContext dc = new BDDataContext())
            {
                // Obtener la persona y los perfiles
                PAC_Persona persona = dc.PAC_Personas.FirstOrDefault(x => x.ID == idEntidad.Value);
                List<ACC_Perfil> listaPerfiles = null;

                // ToList runs first and pulls every profile into memory, because EsPerfilAsignable
                // is a C# method that LINQ to SQL cannot translate. The filter keeps profiles the
                // subclass accepts and that are not Temporal, where a null Temporal counts as
                // false. The rest is sorted by Nombre. Example: A (assignable, Temporal null) is
                // kept, B (assignable, Temporal true) is dropped, and C (not assignable) is
                // dropped.
                listaPerfiles = dc.ACC_Perfils
                    .ToList() // Enumerable para incluir la propiedad calculada "EsPerfilAsignable"
                    .Where(p => (this.EsPerfilAsignable(p) && !p.Temporal.GetValueOrDefault()))
                    .OrderBy(p => p.Nombre)
                    .ToList();

                // Si no hay perfiles disponibles, avisar y cancelar la acción
                if (listaPerfiles == null || listaPerfiles.Count == 0)
                {
                    // An empty list warns the user and returns before any window opens, so the
                    // context is disposed with nothing submitted.
                    PGMessageBox.Avisar(Properties.Resources.Acciones_Apartado_NoExistenPerfilesDeAccesoDisponiblesParaLaPersonaSeleccionada, Properties.Resources.Modulo_ControlAccesos_NombreModuloControlDeAccesos);
                    return; // Salida
                }

                // Obtener grupos
                var listaGrupos = dc.PREA_Grupos.ToList();

                // Mostrar ventana        
                var ventanaAsignacion = new VentanaAsignacion()
                {
                    Accion = VentanaAsignacion.TipoAccion.AsignacionDesdeFichaPersonal,
                    Persona = persona,
                    ListaPerfiles = listaPerfiles,
                    ListaGrupos = listaGrupos,
                    GrupoTrabajadorAsignado = dc.PREA_Grupo_Trabajadors.SingleOrDefault(t => t.IDTrabajador == persona.ID),
                    DC = dc,
                };

                // The && short-circuits, so the user-limit check runs only when the window reports
                // a confirmed change. If either side is false, no SubmitChanges happens, and the
                // tracked edits in dc are lost when the using block disposes the context.
                if (ventanaAsignacion.Mostrar() && Apartado_PerfilAccesos.Entidad_PerfilAccesos.ValidarLimiteUsuariosAccesos(PGFContenedorCliente.IContenedorCliente.Licencia.GetLimiteUsuariosModulo(10001), dc))
                {
                    //Si se ha realizado cambios, guardarlos
                    dc.SubmitChanges();
                    // The reader record is created only after the first save succeeds. If that
                    // SubmitChanges throws, this call and the second save never run.
                    persona.CrearRegistroLectorProfaceX(dc);
                    // A second save writes whatever CrearRegistroLectorProfaceX added or changed
                    // in the same context.
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool ModificaDatos
        {
            get
            {
                // True because the action can write profile assignments through SubmitChanges.
                return true;
            }
        }

        #endregion

        #region "Métodos abstractos"

        /// <summary>Devuelve si el perfil es asignable al tipo de persona instanciado</summary>
        /// <remarks>Permite discriminar si se está accediendo desde la ficha de cliente / trabajador</remarks>
        /// <param name="bdPerfil">Perfil a comprobar</param>
        public abstract bool EsPerfilAsignable(ACC_Perfil bdPerfil);

        #endregion
    }

    /// <summary>Acción de apartado para asignar o desasignar un perfil de accesos a un cliente</summary>
    public class Accion_GestionPerfilAccesosCliente : Accion_GestionPerfilAccesosPersona
    {
        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Returns the same id as the base class, so this override has no effect on
                // placement.
                return 3001;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool EsPerfilAsignable(BD.ACC_Perfil bdPerfil)
        {
            // Used by the filter in EjecutarAccion. Only profiles flagged for clients reach the
            // assignment window.
            return bdPerfil.AsignableAClientes;
        }
    }

    /// <summary>Acción de apartado para asignar o desasignar un perfil de accesos a un trabajador</summary>
    public class Accion_GestionPerfilAccesosTrabajador : Accion_GestionPerfilAccesosPersona
    {
        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Moves this variant to a different section than the base. All the other behaviour
                // is inherited.
                return 1002;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool EsPerfilAsignable(BD.ACC_Perfil bdPerfil)
        {
            // Only profiles flagged for workers pass the filter, and they are then also checked
            // against Temporal.
            return bdPerfil.AsignableATrabajadores;
        }
    }

    /// <summary>Acción de apartado para asignar o desasignar un perfil de accesos a un Contacto</summary>
    public class Accion_GestionPerfilAccesosContacto : Accion_GestionPerfilAccesosPersona
    {
        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Places the contact variant in its own section.
                return 3003;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool EsPerfilAsignable(BD.ACC_Perfil bdPerfil)
        {
            // The contact variant shows only profiles with AsignableAContactos set.
            return bdPerfil.AsignableAContactos;
        }
    }

    /// <summary>Acción de apartado para asignar o desasignar un perfil de accesos a un Empleado Contratas</summary>
    public class Accion_GestionPerfilAccesosEmpleadoContratas : Accion_GestionPerfilAccesosPersona
    {
        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Places the contract-employee variant in its own section.
                return 19004;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool EsPerfilAsignable(BD.ACC_Perfil bdPerfil)
        {
            // Only profiles with AsignableAContrata pass. If none do, the empty-list warning in
            // EjecutarAccion fires.
            return bdPerfil.AsignableAContrata;
        }
    }

    /// <summary>Acción de apartado para enrolar en un lector de huellas la persona seleccionada</summary>
    public class Accion_Enrolar_Cliente_SPEC : PGAccionApartado
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            // Accion_Enrolar_Trabajador_SPEC overrides only this id and inherits the whole
            // enrolment flow below.
            get { return 3001; }
        }

        /// <summary><inheritdoc/></summary>
        public override string Grupo
        {
            get { return Properties.Resources.Acciones_Apartado_SistemaDeAccesosSPEC; }
        }

        /// <summary><inheritdoc/></summary>
        public override string Nombre
        {
            get { return Properties.Resources.Acciones_Apartado_EnrolamientoEnLectores; }
        }

        /// <summary><inheritdoc/></summary>
        public override string Descripcion
        {
            get { return Properties.Resources.Acciones_Apartado_PermiteSolicitarElEnrolamiento; }
        }

        /// <summary><inheritdoc/></summary>
        public override Image Imagen
        {
            // Fully qualified resource reference because this class draws its image from the
            // module's own resources, not from Properties_Controles.
            get { return this.ContenedorCliente.CrearIconoCompuesto(global::Modulo_ControlAccesos.Properties.Resources.LectorSPEC, PGNucleo.PGTipoIcono.UserTick, this.TamañoImagenPorDefecto); }
        }

        /// <summary><inheritdoc/></summary>
        public override bool RequiereIDEntidad
        {
            // EjecutarAccion reads idEntidad.Value unchecked, so a null id throws
            // InvalidOperationException.
            get { return true; }
        }

        /// <summary><inheritdoc/></summary>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // The context serves both the lookups and the final save of the enrolment flag.
            using (BDDataContext dc = new BDDataContext())
            {
                // Obtener la persona en SPEC
                SPEC_Persona perSpec = dc.SPEC_Personas.FirstOrDefault(x => x.IDPersona == idEntidad.Value);

                // Comprobar la persona y los lectores de enrolamiento
                if (perSpec == null)
                {
                    // A null perSpec means no SPEC_Personas row matches the selected IDPersona.
                    // The user is warned and nothing is changed.
                    PGMessageBox.Avisar(Properties.Resources.Acciones_Apartado_ElSistemaSPECNoEstaDisponibleParaLaPersonaSeleccionada, Properties.Resources.Modulo_ControlAccesos_NombreModuloControlDeAccesos);
                    return; // Salida
                }

                // Obtener lectores de enrolamiento
                REC_Recurso recLectorEnrolamiento = dc.REC_Recursos.Where(x => x.IDTipoRecurso == -10).ToList().FirstOrDefault(r => (r.LeerConfiguracion() as Lector_SPEC)?.EsLectorParaEnrolar == true);

                // The query above loads resources of the queried type into memory, because
                // LeerConfiguracion runs in C#. It takes the first resource whose configuration is
                // a Lector_SPEC with EsLectorParaEnrolar set. The ?. together with == true makes
                // any other configuration type, or a null one, count as no match. Null here means
                // no such reader exists.
                if (recLectorEnrolamiento == null)
                {
                    PGMessageBox.Avisar(Properties.Resources.Acciones_Apartado_NoExisteLectorDeEnrolamientoPorDefecto, Properties.Resources.Modulo_ControlAccesos_NombreModuloControlDeAccesos);
                    return; // Salida
                }

                // Confirmar que se quiere enrolar                
                string zona = "(" + Properties.Resources.Acciones_Apartado_Desconocida + ")";

                // The zone text stays as the parenthesised "unknown" resource unless IDZona is
                // set. Only then is the PLA_Zona navigation property read for its name.
                if (recLectorEnrolamiento.IDZona != null)
                {
                    zona = recLectorEnrolamiento.PLA_Zona.Nombre;
                }

                // Preguntar returning false means the user declined, so the method exits before
                // the flag is touched. The question lists the reader serial number, the zone text
                // and the person's IDPersonaSPEC.
                if (!PGMessageBox.Preguntar("- " + Properties.Resources.Acciones_Apartado_LectorDeEnrolamiento + ": " + recLectorEnrolamiento.NSerie + "\n"
                            + "- " + Properties.Resources.Acciones_Apartado_Zona + ":'" + zona + "'.\n"
                            + "- " + Properties.Resources.Acciones_Apartado_CodigoDeEnrolamientoDeLaPersonaSeleccionada + ": '" + perSpec.IDPersonaSPEC.ToString() + "'.\n"
                            + Properties.Resources.Acciones_Apartado_DeseaSolicitarUnNuevoEnrolamiento,
                            Properties.Resources.Acciones_Apartado_EnrolamientoEnSistemaSPEC))
                { return; }

                // Activar el enrolamiento
                perSpec.SolicitarEnroll = true;
                // The enrolment request consists only of persisting SolicitarEnroll as true.
                // Nothing in this method contacts the reader.
                dc.SubmitChanges();

                // Mostrar mensaje
                PGMessageBox.Mensaje(
                    Properties.Resources.Acciones_Apartado_AhoraPuedeDirigirseAlLector, 
                    Properties.Resources.Acciones_Apartado_EnrolamientoActivado);
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool ModificaDatos
        {
            get { return true; }
        }

        #endregion
    }

    /// <summary>Acción de apartado para enrolar en un lector de huellas los permisos a un trabajador</summary>
    public class Accion_Enrolar_Trabajador_SPEC : Accion_Enrolar_Cliente_SPEC
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            // The only difference from the client enrolment action. The messages, icon and flow
            // are inherited.
            get { return 1002; }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lecturas de una persona</summary>
    public class Accion_Accesos_Cliente : PGAccionApartado
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Subclasses for the other sections override this id and the description, and
                // inherit the report flow.
                return 3001;
            }
        }
        
        /// <summary><inheritdoc/></summary>
        public override string Grupo
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_Accesos;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override int Posicion
        {
            get
            {
                // Posicion 1 orders this action within its group.
                return 1;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Nombre
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_InformeDeAccesos;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_MuestraUnInformeConTodosLosAccesosRealizadosPorElClienteSeleccionado;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override Image Imagen
        {
            get
            {
                // Composite icon from the worker-group image with a SearchZoom overlay.
                return this.ContenedorCliente.CrearIconoCompuesto(Properties_Controles.Apartado_GrupoTrabajadores, PGTipoIcono.SearchZoom, this.TamañoImagenPorDefecto);
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool RequiereIDEntidad
        {
            get
            {
                // idEntidad is passed straight to BuscadorAccesos, which builds the search for
                // that entity.
                return true;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            //Definir sección buscador
            PGConfigBuscador configBuscador = PAComun.BuscadoresAccesos.BuscadorAccesos(idEntidad,this.ContenedorCliente.Sesion);

            //Lanzar informe
            using (PGVisorInformes visor = new PGVisorInformes() { MostrarBuscador = true, PermitirCambiarDeInforme = false })
            {
                //Aspecto ventana
                visor.Titulo = configBuscador.Titulo;
                // The viewer title and description come from the search configuration, so they
                // follow whatever BuscadorAccesos set.
                visor.Descripcion = configBuscador.Descripcion;

                //Cargar informe y ejecutar búsqueda
                visor.CargarInforme(configBuscador, null);
                // The configuration is loaded first and the search runs next, so results are
                // already present when the viewer is shown. The using block disposes the viewer
                // after ShowDialog returns.
                visor.EjecutarBusqueda();

                //Mostrar informe
                visor.ShowDialog();
            }
        }

        /// <summary><inheritdoc /></summary>
        public override bool ModificaDatos
        {
            get { return true; } //Como no es posible determinar cuándo se actualiza la tabla, sale el mensaje d epreguntar si hay cambios
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lecturas de un trabajador</summary>
    public class Accion_Accesos_Trabajador : Accion_Accesos_Cliente
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Moves the access report to another section. The search still comes from
                // BuscadorAccesos with the id passed in.
                return 1002;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Descripcion
        {
            get
            {
                // Only the text changes. The report built for the entity is the same as in the
                // base.
                return Properties.Resources.Acciones_Apartado_MuestraUnInformeConTodosLosAccesosRealizadosPorElTrabajadorSeleccionado;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lecturas de un contacto</summary>
    public class Accion_Accesos_Contacto : Accion_Accesos_Cliente
    {
        #region PGAccionApartado

        /// <summary><inheritdoc /></summary>
        public override int IDApartado
        {
            get
            {
                // Contact section id. Title, icon and report flow are inherited from
                // Accion_Accesos_Cliente.
                return 3003;
            }
        }

        /// <summary><inheritdoc /></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_MuestraUnInformeConTodosLosAccesosRealizadosPorLaPersonaSeleccionada;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lecturas de un empleado de contratas</summary>
    public class Accion_Accesos_Contratas : Accion_Accesos_Cliente
    {
        #region PGAccionApartado

        /// <summary><inheritdoc /></summary>
        public override int IDApartado
        {
            get
            {
                // Contract-employee section id. Its description text is the same resource used by
                // the contact variant.
                return 19004;
            }
        }

        /// <summary><inheritdoc /></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_MuestraUnInformeConTodosLosAccesosRealizadosPorLaPersonaSeleccionada;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de perfiles asignados a un cliente</summary>
    public class Accion_AsignacionesPerfilCliente : PGAccionApartado
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Subclasses override this id and Descripcion. The history query and viewer setup
                // are shared.
                return 3001;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Grupo
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_PerfilesDeAcceso;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override int Posicion
        {
            get
            {
                // Posicion 3 puts this after the other actions in the profiles group that set a
                // lower position.
                return 3;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Nombre
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_VerCambiosDePerfil;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_MuestraUnListadoConLasAsignacionesDePerfilHist_Etc;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override Image Imagen
        {
            get
            {
                return this.ContenedorCliente.CrearIconoCompuesto(PGNucleo.Properties.Resources.Historico, PGTipoIcono.SearchZoom, this.TamañoImagenPorDefecto);
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool RequiereIDEntidad
        {
            get
            {
                return true;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override void EjecutarAccion(int? idPersona, PGVentanaCliente ventana)
        {
            //Definir sección buscador
            PGConfigBuscadorSQL configBuscador = new PGConfigBuscadorSQL();
            // The LEFT JOIN keeps history rows whose IDPerfil has no matching ACC_Perfil row. The
            // Perfil column is then null rather than the row being dropped.
            configBuscador.VistaSQL = "SELECT H.ID, H.FechaAsignacion, P.Nombre AS 'Perfil', H.FechaInicio, H.FechaFin FROM ACC_HistoricoPerfilPersona H LEFT JOIN ACC_Perfil P ON (H.IDPerfil = P.ID)";

            if (idPersona.HasValue)
            {
                // For idPersona 42 the text "WHERE H.IDPersona = 42 " is appended to the view. The
                // value is an int formatted into the SQL, and it is the only row filter the report
                // applies.
                configBuscador.VistaSQL += string.Format("WHERE H.IDPersona = {0} ", idPersona.Value);
            }

            using (BDDataContext dc = new BDDataContext())
            {
                // The person is looked up only to put NombreCompleto into the title. The report
                // rows come from the SQL view.
                PAC_Persona persona = dc.PAC_Personas.FirstOrDefault(p => p.ID == idPersona.Value);

                //Completar el buscador
                configBuscador.Titulo = Properties.Resources.Acciones_Apartado_AsignacionesDePerfilAccesosDe + " " + persona.NombreCompleto;
                configBuscador.Descripcion = Properties.Resources.Acciones_Apartado_SeMuestranLosCambiosDePerfilDeAccesosAlmacenad_Etc;
                configBuscador.BuscarAlIniciar = true;
                // Search-by-field and global search are hidden, and the viewer below is created
                // with MostrarBuscador false. The user therefore cannot widen or change the filter
                // set in the SQL.
                configBuscador.BusquedaPorCamposVisible = false;
                configBuscador.BusquedaGlobalVisible = false;
                configBuscador.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
                configBuscador.CamposResultado.Add(new PGCampoResultado("FechaAsignacion", Properties.Resources.Acciones_Apartado_FechaDeAsignacion));
                configBuscador.CamposResultado.Add(new PGCampoResultado("Perfil", Properties_Controles.Buscadores_Perfil));
                configBuscador.CamposResultado.Add(new PGCampoResultado("FechaInicio", Properties.Resources.Acciones_Apartado_FechaDeInicio));
                configBuscador.CamposResultado.Add(new PGCampoResultado("FechaFin", Properties.Resources.Acciones_Apartado_FechaDeFin));                
                // FechaAsignacion descending lists the most recent profile change first.
                configBuscador.CampoOrden = "FechaAsignacion";
                configBuscador.OrdenarAscendente = false;
                // Locks the search configuration so the user cannot alter the fixed columns or
                // ordering.
                configBuscador.PermitirConfigurarBusqueda = false;

                //Lanzar informe
                using (PGVisorInformes visor = new PGVisorInformes() { MostrarBuscador = false, PermitirCambiarDeInforme = false })
                {
                    //Aspecto ventana
                    visor.Titulo = configBuscador.Titulo;
                    // Title and description copied from configBuscador, so the person's name set
                    // above appears in the viewer.
                    visor.Descripcion = configBuscador.Descripcion;

                    //Cargar informe y ejecutar búsqueda
                    visor.CargarInforme(configBuscador, null);
                    // The search runs before the viewer is shown, because BuscarAlIniciar is set
                    // and the search panel is hidden.
                    visor.EjecutarBusqueda();

                    //Mostrar informe
                    visor.ShowDialog();
                }
            }
        }

        /// <summary><inheritdoc /></summary>
        public override bool ModificaDatos
        {
            get { return true; } //Como no es posible determinar cuándo se actualiza la tabla, sale el mensaje d epreguntar si hay cambios
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de perfiles asignados a un trabajador</summary>
    public class Accion_AsignacionesPerfilTrabajador : Accion_AsignacionesPerfilCliente
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Worker section id. The history query filters by the same IDPersona column.
                return 1002;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_MuestraUnInformeConTodosLosAccesosRealizadosPorElTrabajadorSeleccionado;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de perfiles asignados a un contacto</summary>
    public class Accion_AsignacionesPerfilContacto : Accion_AsignacionesPerfilCliente
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Contact section id with the shared history report.
                return 3003;
            }
        }

        /// <summary><inheritdoc /></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_MuestraUnInformeConTodosLosAccesosRealizadosPorLaPersonaSeleccionada;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de perfiles asignados a un empleado de contratas</summary>
    public class Accion_AsignacionesPerfilEmpleadoContratas : Accion_AsignacionesPerfilCliente
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Contract-employee section id with the shared history report.
                return 19004;
            }
        }

        /// <summary><inheritdoc /></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_MuestraUnInformeConTodosLosAccesosRealizadosPorLaPersonaSeleccionada;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lectores donde se tiene permiso de acceso</summary>
    public abstract class Accion_InformeLectoresAsignados: PGAccionApartado
    {
        #region PGAccionApartado
        /// <summary><inheritdoc/></summary>
        public override string Grupo
        {
            get
            {
                // This abstract base supplies everything except IDApartado. Each concrete subclass
                // below only adds the section id.
                return Properties.Resources.Acciones_Apartado_PerfilesDeAcceso;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Nombre
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_VerLectoresAsignados;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_MuestraUnListadoConLosLectoresALosTieneAccesoLaPersonaSeleccionada;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override Image Imagen
        {
            get
            {
                // Composite icon from the profile image with the SearchZoom overlay.
                return this.ContenedorCliente.CrearIconoCompuesto(Properties_Controles.Apartado_PerfilAccesos, PGTipoIcono.SearchZoom, this.TamañoImagenPorDefecto);
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool RequiereIDEntidad
        {
            get
            {
                // idEntidad.Value is read unchecked when building the search field, so a null id
                // throws InvalidOperationException.
                return true;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            //Lanzar informe
            using (PGVisorInformes visor = new PGVisorInformes() { MostrarBuscador = true, PermitirCambiarDeInforme = false })
            {
                //Aspecto ventana
                visor.Titulo = Properties.Resources.Acciones_Apartado_LectoresDeControlDeAccesoPermitidos;
                // Title and description are fixed resources here, not taken from the search
                // configuration.
                visor.Descripcion = Properties.Resources.Acciones_Apartado_MuestraUnListadoConLosLectoresALosTieneAccesoLaPersonaSeleccionada;
                
                //Definir sección buscador
                PGConfigBuscadorSQL configBuscador = new PGConfigBuscadorSQL();
                // The search runs when the report is loaded, and the user cannot reconfigure which
                // fields are searched.
                configBuscador.BuscarAlIniciar = true;
                configBuscador.PermitirConfigurarBusqueda = false;
                // The view lists each person–reader pair, with the reader serial number,
                // description and zone name attached by LEFT JOINs. A reader with no zone still
                // appears, with a null Zona. IDPersona is selected so the search field can filter
                // on it.
                configBuscador.VistaSQL = "SELECT V.IDPersona AS IDPersona, R.NSerie AS NSerie, R.Descripcion AS Descripcion, Z.Nombre AS Zona FROM VACC_Persona_Lector V LEFT JOIN REC_Recurso R ON (V.IDRecurso = R.ID) LEFT JOIN PLA_Zona Z ON (Z.ID = R.IDZona)";

                //Añadir parámetros obligatorios
                configBuscador.CamposBusqueda.Add(new PGCampoBusqueda_Numero("IDPersona", "IDPersona", idEntidad.Value));
                // IDPersona was added above as a search field preset to the entity id, not as a
                // result column. It therefore restricts the rows to this person without being
                // displayed.
                configBuscador.CamposResultado.Add(new PGCampoResultado("NSerie", Properties.Resources.Acciones_Apartado_NSerie));
                configBuscador.CamposResultado.Add(new PGCampoResultado("Descripcion", Properties.Resources.Acciones_Apartado_Descripcion));
                configBuscador.CamposResultado.Add(new PGCampoResultado("Zona", Properties.Resources.Acciones_Apartado_Zona));

                //Cargar informe y ejecutar búsqueda
                visor.CargarInforme(configBuscador, null);
                // The search is executed with the preset IDPersona value before the viewer opens.
                visor.EjecutarBusqueda();

                //Mostrar informe
                visor.ShowDialog();
            }
        }

        /// <summary><inheritdoc /></summary>
        public override bool ModificaDatos
        {
            // False because this action only reads the reader list and never saves.
            get { return false; }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lectores donde se tiene permiso de acceso a un cliente</summary>
    public class Accion_InformeLectoresAsignados_Cliente : Accion_InformeLectoresAsignados
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Client section id. The reader list query is inherited.
                return 3001;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lectores donde se tiene permiso de acceso a un trabajador</summary>
    public class Accion_InformeLectoresAsignados_Trabajador : Accion_InformeLectoresAsignados
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Worker section id for the reader list.
                return 1002;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lectores donde se tiene permiso de acceso a un contacto</summary>
    public class Accion_InformeLectoresAsignados_Contacto : Accion_InformeLectoresAsignados
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Contact section id for the reader list.
                return 3003;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver el listado de lectores donde se tiene permiso de acceso a un empleado de contratas</summary>
    public class Accion_InformeLectoresAsignados_EmpleadoContratas : Accion_InformeLectoresAsignados
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // Contract-employee section id for the reader list.
                return 19004;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver la configuración de los lectores del control de presencia de la persona</summary>
    public class Accion_ConfiguracionLectoresPersonaTrabajador : Accion_ConfiguracionLectores
    {
        #region Accion_ConfiguracionLectores

        /// <summary><inheritdoc /></summary>
        public override int IDApartado
        {
            // Places the reader-configuration action in the worker section. The remaining
            // behaviour comes from Accion_ConfiguracionLectores.
            get { return 1002; }
        }

        /// <summary><inheritdoc /></summary>
        public override bool MostrarConfigLectoresVirdi
        {
            // Enables the Virdi reader settings for this variant.
            get { return true; }
        }

        /// <summary><inheritdoc /></summary>
        public override bool EsModuloPresencia
        {
            get
            {
                // Reports false for the attendance-module flag of the base action.
                return false;
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para ver la lista de perfiles asociados a un recurso de tipo control de acceso</summary>
    public class Accion_ListaPerfilesDeRecurso : PGAccionApartado
    {
        #region PGAccionApartado

        /// <summary><inheritdoc /></summary>
        public override string Descripcion
        {
            // Literal Spanish text rather than a resource entry, unlike most of the other actions.
            get { return "Muestra una lista con los perfiles asociados al lector"; }
        }

        /// <summary><inheritdoc /></summary>
        public override string Grupo
        {
            get { return Properties.Resources.Acciones_Apartado_PerfilesDeAcceso; }
        }

        /// <summary><inheritdoc /></summary>
        public override int IDApartado
        {
            // Section id for resource records. The entity id received is a REC_Recurso ID, not a
            // person ID.
            get { return 5002; }
        }

        /// <summary><inheritdoc /></summary>
        public override Image Imagen
        {
            get { return this.ContenedorCliente.CrearIconoCompuesto(Properties_Controles.Apartado_PerfilAccesos, PGTipoIcono.SearchZoom, TamañoImagenPorDefecto); }
        }

        /// <summary><inheritdoc /></summary>
        public override bool ModificaDatos
        {
            // The action only lists profiles, so it reports no data changes.
            get { return false; }
        }

        /// <summary><inheritdoc /></summary>
        public override string Nombre
        {
            get { return "Perfiles asociados"; }
        }

        /// <summary><inheritdoc /></summary>
        public override bool RequiereIDEntidad
        {
            get { return true; }
        }

        /// <summary><inheritdoc /></summary>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // Returns silently on a null id, even though RequiereIDEntidad is true.
            if (!idEntidad.HasValue) return;

            // Assigned inside the using block so the name outlives the context, which is disposed
            // before the form opens.
            string nombreRecurso;

            using (var dc = new BDDataContext())
            {
                // The comparison is against the nullable idEntidad, which already holds a value at
                // this point.
                var recurso = dc.REC_Recursos.FirstOrDefault(x => x.ID == idEntidad);

                // An unknown resource id ends the action without a message.
                if (recurso == null) return;

                nombreRecurso = recurso.Nombre;
            }

            // The form gets its own lifetime. It and the modal dialog are both disposed by their
            // using blocks when the dialog closes.
            using (var formPerfiles = new Clases._FPerfilesDeRecurso())
            {
                // IDRecurso and ContenedorCliente are set before EscribirDatosEnControles. Keep
                // that order if more setup is added, so the controls are filled for the right
                // resource.
                formPerfiles.IDRecurso = idEntidad.Value;
                formPerfiles.ContenedorCliente = ContenedorCliente;

                formPerfiles.EscribirDatosEnControles();

                using (var dialogo = new PGDialogoModal())
                {
                    // The dialog title combines fixed text with the resource name read earlier.
                    // The second argument is passed as an empty string.
                    dialogo.Mostrar("Perfiles de accesos donde se usa el recurso " + nombreRecurso, "", formPerfiles);
                }
            }
        }

        #endregion
    }

    /// <summary>Acción de apartado para grabar en tarjeta los permisos de acceso del trabajador</summary>
    public class Accion_GrabarPermisosTarjetaMiFare : PGAccionApartado
    {
        #region PGAccionApartado

        /// <summary><inheritdoc/></summary>
        public override int Posicion
        {
            get
            {
                // Posicion 1 orders this action within its group.
                return 1;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override int IDApartado
        {
            get
            {
                // This action exists only for this section id and has no subclasses here.
                return 1002;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Grupo
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_IntegracionTESA;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Nombre
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_GrabacionPermisosTarjetaMiFare;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override string Descripcion
        {
            get
            {
                return Properties.Resources.Acciones_Apartado_PermiteGrabarLosPermisosDeAcceosDeUnTrabajadorEnSuTarjetaMiFare_Etc;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override Image Imagen
        {
            get
            {
                return this.ContenedorCliente.CrearIconoCompuesto(Properties_Controles.Apartado_Recurso, PGTipoIcono.DataEdit, this.TamañoImagenPorDefecto);
            }
        }

        /// <summary><inheritdoc/></summary>
        public override bool RequiereIDEntidad
        {
            get
            {
                return true;
            }
        }

        /// <summary><inheritdoc/></summary>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // A null id skips the action entirely, with no message.
            if (idEntidad.HasValue)
            {
                //Mostrar ventana de grabar permisos MiFare
                FGrabarPermisosMiFare f = new FGrabarPermisosMiFare(idEntidad.Value);
                // The form receives the entity id in its constructor and is shown modally. Dispose
                // is called as soon as ShowDialog returns.
                f.ShowDialog();
                f.Dispose();
            }
        }

        /// <summary><inheritdoc /></summary>
        public override bool ModificaDatos
        {
            // True because the recording form can change data. This makes the framework treat the
            // record as possibly modified after the action runs.
            get { return true; }
        }

        #endregion
    }
}
