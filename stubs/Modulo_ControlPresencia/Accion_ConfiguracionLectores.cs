// Sustituto (stand-in) de Modulo_ControlPresencia.Accion_ConfiguracionLectores, la acción del módulo de presencia
// que muestra los lectores de una persona y su configuración para ella. En modo control de accesos
// (EsModuloPresencia false) los lectores son los que la persona puede pasar (VACC_Persona_Lector); en modo presencia,
// los lectores en los que está dada de alta (ACC_LectorPersona). Con MostrarConfigLectoresVirdi se muestran además
// los datos de los lectores biométricos: si la persona está cargada en el lector y si tiene una carga pendiente.
using System.Drawing;
using System.Linq;
using BD;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using PGNucleo.Clases.Areas.PGConfigInforme;

namespace Modulo_ControlPresencia
{
    public class Accion_ConfiguracionLectores : PGAccionApartado
    {
        #region Propiedades que cambian las subclases

        /// <summary>Apartado de los trabajadores</summary>
        public override int IDApartado { get { return 1002; } }

        public virtual bool MostrarConfigLectoresVirdi { get { return true; } }

        public virtual bool EsModuloPresencia { get { return true; } }

        #endregion

        #region PGAccionApartado

        public override string Grupo { get { return EsModuloPresencia ? "Control de presencia" : "Control de accesos"; } }

        public override string Nombre { get { return "Configuración de lectores"; } }

        public override string Descripcion { get { return "Muestra los lectores de la persona y su configuración en cada uno."; } }

        public override Image Imagen { get { return PAComun.Properties.Resources.Apartado_Recurso; } }

        public override bool RequiereIDEntidad { get { return true; } }

        public override bool ModificaDatos { get { return false; } }

        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            string nombre;
            using (BDDataContext dc = new BDDataContext())
            {
                PAC_Persona persona = dc.PAC_Personas.FirstOrDefault(p => p.ID == idEntidad.Value);
                if (persona == null)
                {
                    PGMessageBox.Avisar("La persona no existe.", Nombre);
                    return;
                }
                nombre = persona.NombreCompleto;
            }

            using (PGVisorInformes visor = new PGVisorInformes() { MostrarBuscador = false, PermitirCambiarDeInforme = false })
            {
                PGConfigBuscadorSQL config = ConfigLectores(idEntidad.Value);
                config.Titulo = Nombre + " - " + nombre;
                config.Descripcion = EsModuloPresencia ? "Lectores de presencia en los que está dada de alta la persona."
                                                       : "Lectores de control de accesos por los que puede pasar la persona.";
                visor.Titulo = config.Titulo;
                visor.Descripcion = config.Descripcion;
                visor.CargarInforme(config, null);
                visor.EjecutarBusqueda();
                visor.ShowDialog();
            }
        }

        #endregion

        #region Buscador

        /// <summary>Lectores de la persona con su configuración para ella</summary>
        public PGConfigBuscadorSQL ConfigLectores(int idPersona)
        {
            string origen = EsModuloPresencia ? "(SELECT DISTINCT IDPersona, IDRecurso FROM ACC_LectorPersona)" : "VACC_Persona_Lector";
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = "SELECT R.ID, L.IDPersona, R.NSerie, R.Nombre, R.Descripcion, TR.Nombre AS Tipo, Z.Nombre AS Zona, " +
                              "IF(EXISTS(SELECT 1 FROM ACC_LectorPersona LP WHERE LP.IDRecurso = R.ID AND LP.IDPersona = L.IDPersona), 'Sí', 'No') AS CargadaEnLector, " +
                              "IF(EXISTS(SELECT 1 FROM ACC_LectorTandaLectores LT WHERE LT.IDRecurso = R.ID AND LT.IDPersona = L.IDPersona AND LT.Procesado = 0), 'Sí', 'No') AS CargaPendiente " +
                              "FROM " + origen + " L JOIN REC_Recurso R ON (R.ID = L.IDRecurso) JOIN REC_TipoRecurso TR ON (TR.ID = R.IDTipoRecurso) " +
                              "LEFT JOIN PLA_Zona Z ON (Z.ID = R.IDZona)";
            config.BuscarAlIniciar = true;
            config.PermitirConfigurarBusqueda = false;
            config.CamposBusqueda.Add(new PGCampoBusqueda_Numero("IDPersona", "IDPersona", idPersona));
            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("NSerie", "Nº de serie"));
            config.CamposResultado.Add(new PGCampoResultado("Nombre", "Nombre"));
            config.CamposResultado.Add(new PGCampoResultado("Descripcion", "Descripción"));
            config.CamposResultado.Add(new PGCampoResultado("Tipo", "Tipo"));
            config.CamposResultado.Add(new PGCampoResultado("Zona", "Zona"));
            config.CamposResultado.Add(new PGCampoResultado("CargadaEnLector", "Cargada en el lector", MostrarConfigLectoresVirdi));
            config.CamposResultado.Add(new PGCampoResultado("CargaPendiente", "Carga pendiente", MostrarConfigLectoresVirdi));
            config.CampoID = "ID";
            config.CampoOrden = "NSerie";
            return config;
        }

        #endregion
    }
}
