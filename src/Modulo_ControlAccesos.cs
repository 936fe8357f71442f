/*
 * Describes the access-control module to the host framework: fixed identity, a display position, a
 * section ID, and a licence requirement, with texts and images taken from resources. Four sections
 * are each bound to a form type. Seven report views are each bound to a search configuration. Each
 * list getter builds fresh objects on every read, so resource texts follow whatever culture is
 * current at that moment. IDSeccion returns 5, the same ID that Seccion_AccesosPresencia reports,
 * which places the module under that section.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using PAComun;
using System.Threading;
using Modulo_ControlAccesos.Apartado_PerfilAccesos;
using Modulo_ControlAccesos.Apartado_RutaAccesos;
using Modulo_ControlAccesos.Monitor_de_Accesos;
using Modulo_ControlAccesos.Apartado_Configuracion;
using Modulo_ControlAccesos.Properties;

namespace Modulo_ControlAccesos
{
    /// <summary>
    /// Every ID, Posicion and IDSeccion value here is a hard-coded constant, so changing one
    /// changes how this module is identified or ordered against the rest of the system.
    /// </summary>
    public class Modulo_ControlAccesos : PGModulo
    {
        /// <summary>
        /// Identificador único del módulo.
        /// </summary>
        public override Int32 ID { get { return 10001; } }

        /// <summary>
        /// Nombre del módulo mostrado en la interfaz de usuario.
        /// </summary>
        public override String Nombre { get { return Resources.Modulo_ControlAccesos_NombreModuloControlDeAccesos; } }

        /// <summary>
        /// Picks the manual by language alone, falling back to the Spanish file; for example
        /// "de-DE" or "es-MX" both return the Spanish manual.
        /// </summary>
        public override string NombreFicheroManual
        {
            get
            {
                // Only the two-letter language of the current thread culture counts, so "fr-FR"
                // and "fr-CA" both pick the French manual.
                switch (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "fr":
                        return "Chapitre.Controle.Acces.pdf";
                    case "en":
                        return "Chapter.Access.Control.pdf";
                    default:
                        // Reached for every language other than French and English, Spanish
                        // included.
                        return "Capitulo.Control.de.Accesos.pdf";
                }
            }
        }

        /// <summary>
        /// Descripción del módulo mostrada en la interfaz de usuario.
        /// </summary>
        public override String Descripcion { get { return Resources.Modulo_ControlAccesos_DescripcionModuloControlAccesos; } }

        /// <summary>
        /// Imagen del módulo mostrada en la interfaz de usuario.
        /// </summary>
        public override Image Imagen { get { return PAComun.Properties.Resources.Apartado_PerfilAccesos; } }

        /// <summary>
        /// Posición del módulo en relación con los demás módulos del sistema.
        /// </summary>
        public override int Posicion { get { return 1; } }

        /// <summary>
        /// Identificador de la sección que contiene este módulo
        /// </summary>
        public override int IDSeccion { get { return 5; } }

        /// <summary>
        /// Aplicaciones incluidas en el módulo que serán mostradas en la interfaz de usuario.
        /// </summary>
        protected override List<PGApartado> ListaApartados
        {
            get
            {
                // A new list is built on each read, so a caller that changes the returned list
                // does not affect later reads.
                List<PGApartado> aplicaciones = new List<PGApartado>();

                // Sections use IDs 10001 to 10004 with Posicion 1 to 4 in the same order; each one
                // links its texts and image to the form type set in ClaseFormulario.
                PGApartado apartado = new PGApartado();
                apartado.ID = 10001;
                apartado.Nombre = Resources.Modulo_ControlAccesos_NombreApartadoPerfiles;
                apartado.Descripcion = Resources.Modulo_ControlAccesos_DescripcionApartadoPerfiles;
                apartado.Posicion = 1;
                apartado.Imagen = PAComun.Properties.Resources.Apartado_PerfilAccesos;
                apartado.ClaseFormulario = typeof(FEntidad_PerfilAccesos);
                aplicaciones.Add(apartado);

                // A new instance is needed before each section because the list holds a reference;
                // changing the previous object would alter the entry already added.
                apartado = new PGApartado();
                apartado.ID = 10002;
                apartado.Nombre = Resources.Modulo_ControlAccesos_NombreApartadoRutas;
                apartado.Descripcion = Resources.Modulo_ControlAccesos_DescripcionApartadoRutas;
                apartado.Posicion = 2;
                apartado.Imagen = PAComun.Properties.Resources.Apartado_RutaAccesos;
                apartado.ClaseFormulario = typeof(FEntidad_RutaAccesos);
                aplicaciones.Add(apartado);

                apartado = new PGApartado();
                apartado.ID = 10003;
                // This name is a fixed string rather than a resource, so it stays the same under
                // every culture.
                apartado.Nombre = "Monitor de accesos";
                apartado.Descripcion = Resources.MonitorDeAccesos;
                apartado.Posicion = 3;
                apartado.Imagen = PAComun.Properties.Resources.Apartado_MonitorAccesos;
                // This section opens FSeleccion_Porteros rather than an entity form.
                apartado.ClaseFormulario = typeof(FSeleccion_Porteros);
                aplicaciones.Add(apartado);

                apartado = new PGApartado();
                apartado.ID = 10004;
                apartado.Nombre = Resources.Modulo_ControlAccesos_NombreApartadoConfiguracion;
                apartado.Descripcion = Resources.Modulo_ControlAccessos_DescripcionApartadoConfiguracion;
                apartado.Posicion = 4;
                apartado.Imagen = PAComun.Properties.Resources.Apartado_ConfiguracionAccesos;
                apartado.ClaseFormulario = typeof(FConfiguracion);
                aplicaciones.Add(apartado);

                return aplicaciones;
            }
        }

        protected override List<PGVistaInforme> ListaVistasInforme
        {
            get
            {
                List<PGVistaInforme> listaVistasInformes = new List<PGVistaInforme>();
                // One variable is reused, with a new instance assigned before each view is filled
                // in and added.
                PGVistaInforme vistaInforme;

                vistaInforme = new PGVistaInforme();
                vistaInforme.Nombre = Resources.Acciones_Apartado_InformeDeAccesos;
                vistaInforme.Descripcion = Resources.Modulo_ControlAccesos_MuestraUnInformeDetalladoConLosAccesosRegistradosEnElSistema;
                vistaInforme.ID = 10001;
                // Only this view passes arguments, null and the session read from
                // PGFContenedorCliente.IContenedorCliente.Sesion, so reading ListaVistasInforme
                // depends on that session being reachable at that point.
                vistaInforme.ConfigBuscador = BuscadoresAccesos.BuscadorAccesos(null, PGFContenedorCliente.IContenedorCliente.Sesion);
                listaVistasInformes.Add(vistaInforme);

                vistaInforme = new PGVistaInforme();
                vistaInforme.Nombre = Resources.Modulo_ControlAccesos_VistaDeDeteccionAntiPassback;
                vistaInforme.Descripcion = Resources.Modulo_ControlAccesos_MuestraLosErroresDeAntiPassbackDetectadosCadaV_Etc;
                vistaInforme.ID = 10002;
                // The anti-passback and time views below take no arguments; each gets its
                // configuration straight from a BuscadoresAccesos factory.
                vistaInforme.ConfigBuscador = BuscadoresAccesos.VistaAntiPassback();
                listaVistasInformes.Add(vistaInforme);

                vistaInforme = new PGVistaInforme();
                vistaInforme.Nombre = Resources.Modulo_ControlAccesos_VistaDeTiempoDePermanenciaEnZona;
                vistaInforme.Descripcion = Resources.Modulo_ControlAccesos_MuestraElTiempoQueLosUsuariosPermanecenEnCadaZ_Etc;
                vistaInforme.ID = 10003;
                vistaInforme.ConfigBuscador = BuscadoresAccesos.VistaTiempoEnZona();
                listaVistasInformes.Add(vistaInforme);

                vistaInforme = new PGVistaInforme();
                vistaInforme.Nombre = Resources.Modulo_ControlAccesos_VistaDeTiempoDiarioEnOficinas;
                vistaInforme.Descripcion = Resources.Modulo_ControlAccesos_MuestraElTiempoDiarioQueLosUsuariosHanPermanec_Etc;
                vistaInforme.ID = 10004;
                vistaInforme.ConfigBuscador = BuscadoresAccesos.VistaTiempoEnOficinas();
                listaVistasInformes.Add(vistaInforme);

                vistaInforme = new PGVistaInforme();
                vistaInforme.Nombre = Resources.Modulo_ControlAccesos_VistaDeTiempoMensualEnOficinas;
                vistaInforme.Descripcion = Resources.Modulo_ControlAccesos_MuestraElTiempoMensualQueLosTrabajadoresHanPer_Etc;
                vistaInforme.ID = 10005;
                vistaInforme.ConfigBuscador = BuscadoresAccesos.VistaTiempoMensualEnOficinas();
                listaVistasInformes.Add(vistaInforme);

                vistaInforme = new PGVistaInforme();
                // ConfigBuscador is assigned before Descripcion because the description is copied
                // from the configuration itself; swapping the order would read the configuration
                // before it is set. This view comes from Buscadores, not BuscadoresAccesos.
                vistaInforme.ConfigBuscador = Buscadores.BuscadorUltimaZonaAccedida();
                vistaInforme.Nombre = Resources.UltimaPosicionDetectada;
                vistaInforme.Descripcion = vistaInforme.ConfigBuscador.Descripcion;
                vistaInforme.ID = 10006;
                listaVistasInformes.Add(vistaInforme);

                vistaInforme = new PGVistaInforme();
                // Same order as the previous view: the profile-assignment configuration is set
                // first so its Descripcion can be reused.
                vistaInforme.ConfigBuscador = BuscadoresAccesos.BuscadorAsignacionPerfilesAccesos();
                vistaInforme.Nombre = Resources.AsignacionDePerfiles;
                vistaInforme.Descripcion = vistaInforme.ConfigBuscador.Descripcion;
                vistaInforme.ID = 10007;
                listaVistasInformes.Add(vistaInforme);

                // Returns seven views with IDs 10001 to 10007, numbered separately from the
                // section IDs, which also start at 10001.
                return listaVistasInformes;
            }
        }

        /// <summary>
        /// Indica si este módulo requiere licencia para poder instalarse
        /// </summary>
        public override bool RequiereLicencia { get { return true; } } 
    }
}
