// Sustituto (stand-in) de PAComun.BuscadoresAccesos: las vistas de informe del control de accesos, buscadores SQL
// (PGConfigBuscadorSQL) sobre el registro de accesos ACC_RegistroAcceso y las asignaciones de perfiles.
using System.Linq;
using BD;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using static PAComun.Buscadores;
using Textos = PAComun.Properties.Resources;

namespace PAComun
{
    public static class BuscadoresAccesos
    {
        #region SQL común

        /// <summary>Resultados de ACC_ResultadoAcceso que usan las vistas</summary>
        internal const int IDResultadoPermitido = 1;
        internal const int IDResultadoAntiPassback = 4;

        /// <summary>Sentido del acceso A (1 entrada, 2 salida) como texto</summary>
        internal const string SqlSentido = "CASE A.Sentido WHEN 1 THEN 'Entrada' WHEN 2 THEN 'Salida' END";

        /// <summary>Accesos con persona, lector, zona, sentido, estado e identificador</summary>
        private const string SqlAccesos =
            "SELECT A.ID, A.Fecha, A.IDPersona, " + SqlNombrePersona + " AS Persona, COALESCE(R.Nombre, R.NSerie) AS Lector, " +
            "Z.Nombre AS Zona, " + SqlSentido + " AS Sentido, A.IDResultado, E.Nombre AS Estado, A.Identificador " +
            "FROM ACC_RegistroAcceso A LEFT JOIN PAC_Persona P ON (P.ID = A.IDPersona) LEFT JOIN REC_Recurso R ON (R.ID = A.IDRecurso) " +
            "LEFT JOIN PLA_Zona Z ON (Z.ID = A.IDZona) JOIN ACC_ResultadoAcceso E ON (E.ID = A.IDResultado)";

        /// <summary>Estancias: cada entrada permitida en una zona con la siguiente marca de la persona en esa zona,
        /// si es una salida. Columnas ID (de la entrada), IDPersona, IDZona, Entrada, Salida, Segundos</summary>
        private static readonly string SqlEstancias =
            "SELECT M.ID, M.IDPersona, M.IDZona, M.Fecha AS Entrada, M.Siguiente AS Salida, TIMESTAMPDIFF(SECOND, M.Fecha, M.Siguiente) AS Segundos " +
            "FROM (SELECT A.ID, A.IDPersona, A.IDZona, A.Fecha, A.Sentido, " +
            "      LEAD(A.Fecha) OVER (PARTITION BY A.IDPersona, A.IDZona ORDER BY A.Fecha, A.ID) AS Siguiente, " +
            "      LEAD(A.Sentido) OVER (PARTITION BY A.IDPersona, A.IDZona ORDER BY A.Fecha, A.ID) AS SentidoSiguiente " +
            "      FROM ACC_RegistroAcceso A " +
            "      WHERE A.IDResultado = " + IDResultadoPermitido + " AND A.IDPersona IS NOT NULL AND A.IDZona IS NOT NULL) M " +
            "WHERE M.Sentido = 1 AND M.SentidoSiguiente = 2";

        #endregion

        #region Vistas de accesos

        /// <summary>Informe de accesos, filtrable por estado y por fechas; de una persona si se indica</summary>
        public static PGConfigBuscador BuscadorAccesos(int? idPersona, PGSesion sesion)
        {
            PGConfigBuscadorSQL config = ConfigAccesos(Textos.Buscadores_InformeDeAccesos, Textos.Buscadores_InformeDeAccesosDescripcion);

            if (idPersona.HasValue)
            {
                config.CamposBusqueda.Add(new PGCampoBusqueda_Numero("IDPersona", Textos.Buscadores_Persona, idPersona.Value));
                using (BDDataContext dc = new BDDataContext())
                {
                    PAC_Persona persona = dc.PAC_Personas.FirstOrDefault(p => p.ID == idPersona.Value);
                    if (persona != null)
                        config.Titulo += " - " + persona.NombreCompleto;
                }
            }
            else
            {
                config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Persona", Textos.Buscadores_Persona));
            }
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Estado", Textos.Buscadores_Estado) { TextoAyuda = "Estado del acceso: Permitido, Denegado..." });
            return config;
        }

        /// <summary>Accesos denegados por antiPassback, con el identificador utilizado</summary>
        public static PGConfigBuscador VistaAntiPassback()
        {
            PGConfigBuscadorSQL config = ConfigAccesos(Textos.Buscadores_AntiPassback, Textos.Buscadores_AntiPassbackDescripcion);
            config.CamposBusqueda.Add(new PGCampoBusqueda_Numero("IDResultado", Textos.Buscadores_Estado, IDResultadoAntiPassback));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Persona", Textos.Buscadores_Persona));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Identificador", Textos.Buscadores_Identificador));
            config.CamposResultado.RemoveAll(c => c.Campo == "Estado");
            return config;
        }

        private static PGConfigBuscadorSQL ConfigAccesos(string titulo, string descripcion)
        {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = SqlAccesos;
            config.Titulo = titulo;
            config.Descripcion = descripcion;
            config.CamposBusqueda.Add(new PGCampoBusqueda_Fecha("Fecha", Textos.Buscadores_Fecha));

            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("Fecha", Textos.Buscadores_Fecha));
            config.CamposResultado.Add(new PGCampoResultado("Persona", Textos.Buscadores_Persona));
            config.CamposResultado.Add(new PGCampoResultado("Lector", Textos.Buscadores_Lector));
            config.CamposResultado.Add(new PGCampoResultado("Zona", Textos.Buscadores_Zona));
            config.CamposResultado.Add(new PGCampoResultado("Sentido", Textos.Buscadores_Sentido));
            config.CamposResultado.Add(new PGCampoResultado("Estado", Textos.Buscadores_Estado));
            config.CamposResultado.Add(new PGCampoResultado("Identificador", Textos.Buscadores_Identificador));
            config.CampoID = "ID";
            config.CampoOrden = "Fecha";
            config.OrdenarAscendente = false;
            return config;
        }

        #endregion

        #region Vistas de tiempo en zona

        /// <summary>Cada estancia de cada persona en cada zona: entrada, salida y tiempo</summary>
        public static PGConfigBuscador VistaTiempoEnZona()
        {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = "SELECT S.ID, S.IDPersona, " + SqlNombrePersona + " AS Persona, Z.Nombre AS Zona, S.Entrada, S.Salida, " +
                              "S.Segundos DIV 60 AS Minutos, CAST(SEC_TO_TIME(S.Segundos) AS CHAR) AS Tiempo " +
                              "FROM (" + SqlEstancias + ") S JOIN PAC_Persona P ON (P.ID = S.IDPersona) JOIN PLA_Zona Z ON (Z.ID = S.IDZona)";
            config.Titulo = Textos.Buscadores_TiempoEnZona;
            config.Descripcion = Textos.Buscadores_TiempoEnZonaDescripcion;
            AñadirCamposTiempo(config, new PGCampoBusqueda_Fecha("Entrada", Textos.Buscadores_Fecha));
            config.CamposResultado.Insert(3, new PGCampoResultado("Entrada", Textos.Buscadores_Entrada));
            config.CamposResultado.Insert(4, new PGCampoResultado("Salida", Textos.Buscadores_Salida));
            config.CampoOrden = "Entrada";
            return config;
        }

        /// <summary>Tiempo de cada persona en cada zona por día (el de la entrada)</summary>
        public static PGConfigBuscador VistaTiempoEnOficinas()
        {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = "SELECT MIN(S.ID) AS ID, S.IDPersona, " + SqlNombrePersona + " AS Persona, Z.Nombre AS Zona, DATE(S.Entrada) AS Dia, " +
                              "SUM(S.Segundos) DIV 60 AS Minutos, CAST(SEC_TO_TIME(SUM(S.Segundos)) AS CHAR) AS Tiempo " +
                              "FROM (" + SqlEstancias + ") S JOIN PAC_Persona P ON (P.ID = S.IDPersona) JOIN PLA_Zona Z ON (Z.ID = S.IDZona) " +
                              "GROUP BY S.IDPersona, P.Nombre, P.Apellidos, S.IDZona, Z.Nombre, DATE(S.Entrada)";
            config.Titulo = Textos.Buscadores_TiempoDiario;
            config.Descripcion = Textos.Buscadores_TiempoDiarioDescripcion;
            AñadirCamposTiempo(config, new PGCampoBusqueda_Fecha("Dia", Textos.Buscadores_Fecha));
            config.CamposResultado.Insert(3, new PGCampoResultado("Dia", Textos.Buscadores_Dia) { Formato = "d" });
            config.CampoOrden = "Dia";
            return config;
        }

        /// <summary>Tiempo de cada trabajador en cada zona por mes (el de la entrada)</summary>
        public static PGConfigBuscador VistaTiempoMensualEnOficinas()
        {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = "SELECT MIN(S.ID) AS ID, S.IDPersona, " + SqlNombrePersona + " AS Persona, Z.Nombre AS Zona, " +
                              "DATE_FORMAT(S.Entrada, '%Y-%m') AS Mes, " +
                              "SUM(S.Segundos) DIV 60 AS Minutos, CAST(SEC_TO_TIME(SUM(S.Segundos)) AS CHAR) AS Tiempo " +
                              "FROM (" + SqlEstancias + ") S JOIN TRA_Trabajador T ON (T.ID = S.IDPersona) JOIN PAC_Persona P ON (P.ID = S.IDPersona) " +
                              "JOIN PLA_Zona Z ON (Z.ID = S.IDZona) " +
                              "GROUP BY S.IDPersona, P.Nombre, P.Apellidos, S.IDZona, Z.Nombre, DATE_FORMAT(S.Entrada, '%Y-%m')";
            config.Titulo = Textos.Buscadores_TiempoMensual;
            config.Descripcion = Textos.Buscadores_TiempoMensualDescripcion;
            AñadirCamposTiempo(config, new PGCampoBusqueda_Cadena("Mes", Textos.Buscadores_Mes) { TextoAyuda = "Año y mes: 2024-05" });
            config.CamposResultado.Insert(3, new PGCampoResultado("Mes", Textos.Buscadores_Mes));
            config.CampoOrden = "Mes";
            return config;
        }

        /// <summary>Campos comunes de las vistas de tiempo: búsqueda por persona, zona y periodo; columnas Persona,
        /// Zona, Tiempo y Minutos</summary>
        private static void AñadirCamposTiempo(PGConfigBuscadorSQL config, PGCampoBusqueda campoPeriodo)
        {
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Persona", Textos.Buscadores_Persona));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Zona", Textos.Buscadores_Zona));
            config.CamposBusqueda.Add(campoPeriodo);

            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("Persona", Textos.Buscadores_Persona));
            config.CamposResultado.Add(new PGCampoResultado("Zona", Textos.Buscadores_Zona));
            config.CamposResultado.Add(new PGCampoResultado("Tiempo", Textos.Buscadores_Tiempo));
            config.CamposResultado.Add(new PGCampoResultado("Minutos", Textos.Buscadores_Minutos));
            config.CampoID = "ID";
            config.OrdenarAscendente = false;
        }

        #endregion

        #region Asignación de perfiles

        /// <summary>Perfil de accesos asignado a cada persona, con su periodo de validez</summary>
        public static PGConfigBuscador BuscadorAsignacionPerfilesAccesos()
        {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = "SELECT AP.ID, AP.IDPersona, " + SqlNombrePersona + " AS Persona, " + SqlTipoPersona + " AS TipoPersona, " +
                              "AP.IDPerfil, PF.Nombre AS Perfil, AP.FechaInicio, AP.FechaFin " +
                              "FROM ACC_Persona AP JOIN PAC_Persona P ON (P.ID = AP.IDPersona) JOIN ACC_Perfil PF ON (PF.ID = AP.IDPerfil)" + SqlJoinTipoPersona;
            config.Titulo = Textos.Buscadores_AsignacionPerfiles;
            config.Descripcion = Textos.Buscadores_AsignacionPerfilesDescripcion;

            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Persona", Textos.Buscadores_Persona));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Perfil", Textos.Buscadores_Perfil));

            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("Persona", Textos.Buscadores_Persona));
            config.CamposResultado.Add(new PGCampoResultado("TipoPersona", Textos.Buscadores_TipoPersona));
            config.CamposResultado.Add(new PGCampoResultado("Perfil", Textos.Buscadores_Perfil));
            config.CamposResultado.Add(new PGCampoResultado("FechaInicio", Textos.Buscadores_FechaInicio));
            config.CamposResultado.Add(new PGCampoResultado("FechaFin", Textos.Buscadores_FechaFin));
            config.CampoID = "ID";
            config.CampoOrden = "Persona";
            return config;
        }

        #endregion
    }
}
