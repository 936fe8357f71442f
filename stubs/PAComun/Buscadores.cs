// Sustituto (stand-in) de PAComun.Buscadores: buscadores SQL (PGConfigBuscadorSQL) de recursos, personas y la
// vista de la última zona accedida por cada persona, sobre el esquema de db/esquema.sql.
using System;
using System.Collections.Generic;
using System.Linq;
using PGNucleo.Clases.Areas.PGBuscador;
using Textos = PAComun.Properties.Resources;

namespace PAComun
{
    public static class Buscadores
    {
        #region SQL común

        /// <summary>Nombre completo de la persona P (como PAC_Persona.NombreCompleto)</summary>
        internal const string SqlNombrePersona = "CONCAT_WS(' ', NULLIF(TRIM(P.Nombre), ''), NULLIF(TRIM(P.Apellidos), ''))";

        /// <summary>Tipo de la persona P: 1 trabajador, 2 cliente, 3 contacto, 4 empleado de contratas</summary>
        internal const string SqlIDTipoPersona = "CASE WHEN T.ID IS NOT NULL THEN 1 WHEN C.ID IS NOT NULL THEN 2 WHEN CO.ID IS NOT NULL THEN 3 WHEN EC.ID IS NOT NULL THEN 4 END";
        internal const string SqlTipoPersona = "CASE WHEN T.ID IS NOT NULL THEN 'Trabajador' WHEN C.ID IS NOT NULL THEN 'Cliente' " +
                                               "WHEN CO.ID IS NOT NULL THEN 'Contacto' WHEN EC.ID IS NOT NULL THEN 'Empleado de contratas' END";
        internal const string SqlJoinTipoPersona = " LEFT JOIN TRA_Trabajador T ON (T.ID = P.ID) LEFT JOIN CLI_Cliente C ON (C.ID = P.ID)" +
                                                   " LEFT JOIN CON_Contacto CO ON (CO.ID = P.ID) LEFT JOIN CTA_EmpleadoContrata EC ON (EC.ID = P.ID)";

        #endregion

        #region Buscadores

        /// <summary>Recursos de los tipos indicados: ID, nº de serie, nombre, descripción, tipo y zona</summary>
        public static PGConfigBuscador DeRecursos(List<int> idsTipoRecurso)
        {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = "SELECT R.ID, R.NSerie, R.Nombre, R.Descripcion, R.IDTipoRecurso, TR.Nombre AS Tipo, Z.Nombre AS Zona " +
                              "FROM REC_Recurso R JOIN REC_TipoRecurso TR ON (TR.ID = R.IDTipoRecurso) LEFT JOIN PLA_Zona Z ON (Z.ID = R.IDZona)";
            config.Titulo = Textos.Buscadores_BuscadorDeRecursos;
            config.Descripcion = Textos.Buscadores_SeleccioneRecursos;

            config.CamposBusqueda.Add(new PGCampoBusqueda_Lista("IDTipoRecurso", idsTipoRecurso));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NSerie", Textos.Buscadores_NSerie));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Descripcion", Textos.Buscadores_Descripcion));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Zona", Textos.Buscadores_Zona));

            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("NSerie", Textos.Buscadores_NSerie));
            config.CamposResultado.Add(new PGCampoResultado("Nombre", Textos.Buscadores_Nombre));
            config.CamposResultado.Add(new PGCampoResultado("Descripcion", Textos.Buscadores_Descripcion));
            config.CamposResultado.Add(new PGCampoResultado("Tipo", Textos.Buscadores_Tipo));
            config.CamposResultado.Add(new PGCampoResultado("Zona", Textos.Buscadores_Zona));
            config.CampoID = "ID";
            config.CampoOrden = "NSerie";
            return config;
        }

        /// <summary>Personas de los tipos permitidos (cada tipo, por su tabla: TRA_Trabajador, CLI_Cliente,
        /// CON_Contacto, CTA_EmpleadoContrata)</summary>
        public static PGConfigBuscador DePersonas(bool trabajadores, bool clientes, bool contactos, bool contratas)
        {
            List<int> tipos = new List<int>();
            if (trabajadores) tipos.Add(1);
            if (clientes) tipos.Add(2);
            if (contactos) tipos.Add(3);
            if (contratas) tipos.Add(4);

            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = "SELECT P.ID, P.Nombre, P.Apellidos, " + SqlNombrePersona + " AS Persona, " +
                              SqlIDTipoPersona + " AS IDTipoPersona, " + SqlTipoPersona + " AS TipoPersona " +
                              "FROM PAC_Persona P" + SqlJoinTipoPersona;
            config.Titulo = Textos.Buscadores_BuscadorDePersonas;
            config.Descripcion = Textos.Buscadores_SeleccionePersonas;

            config.CamposBusqueda.Add(new PGCampoBusqueda_Lista("IDTipoPersona", tipos));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Persona", Textos.Buscadores_Nombre));

            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("Persona", Textos.Buscadores_Nombre));
            config.CamposResultado.Add(new PGCampoResultado("TipoPersona", Textos.Buscadores_TipoPersona));
            config.CampoID = "ID";
            config.CampoOrden = "Persona";
            return config;
        }

        /// <summary>Última zona en la que se ha detectado (acceso permitido) a cada persona; el ID es el de la persona</summary>
        public static PGConfigBuscador BuscadorUltimaZonaAccedida()
        {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            config.VistaSQL = "SELECT A.IDPersona AS ID, " + SqlNombrePersona + " AS Persona, Z.Nombre AS Zona, A.Fecha, " +
                              BuscadoresAccesos.SqlSentido + " AS Sentido, COALESCE(R.Nombre, R.NSerie) AS Lector " +
                              "FROM (SELECT X.*, ROW_NUMBER() OVER (PARTITION BY X.IDPersona ORDER BY X.Fecha DESC, X.ID DESC) AS Orden " +
                              "      FROM ACC_RegistroAcceso X WHERE X.IDPersona IS NOT NULL AND X.IDResultado = " + BuscadoresAccesos.IDResultadoPermitido + ") A " +
                              "JOIN PAC_Persona P ON (P.ID = A.IDPersona) LEFT JOIN PLA_Zona Z ON (Z.ID = A.IDZona) " +
                              "LEFT JOIN REC_Recurso R ON (R.ID = A.IDRecurso) WHERE A.Orden = 1";
            config.Titulo = Textos.Buscadores_UltimaZonaAccedida;
            config.Descripcion = Textos.Buscadores_UltimaZonaAccedidaDescripcion;

            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Persona", Textos.Buscadores_Persona));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Zona", Textos.Buscadores_Zona));

            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("Persona", Textos.Buscadores_Persona));
            config.CamposResultado.Add(new PGCampoResultado("Zona", Textos.Buscadores_Zona));
            config.CamposResultado.Add(new PGCampoResultado("Fecha", Textos.Buscadores_Fecha));
            config.CamposResultado.Add(new PGCampoResultado("Sentido", Textos.Buscadores_Sentido));
            config.CamposResultado.Add(new PGCampoResultado("Lector", Textos.Buscadores_Lector));
            config.CampoID = "ID";
            config.CampoOrden = "Persona";
            return config;
        }

        #endregion
    }

    /// <summary>Campo de búsqueda fijo (no lo ve el usuario): la columna es uno de los valores de la lista,
    /// cada uno como parámetro; con la lista vacía no hay resultados</summary>
    internal class PGCampoBusqueda_Lista : PGCampoBusqueda
    {
        private readonly List<int> _Valores;

        public PGCampoBusqueda_Lista(string campo, IEnumerable<int> valores) : base(campo, campo)
        {
            _Valores = valores.Distinct().ToList();
            Valor = _Valores;
            ValorFijo = true;
        }

        public override string Condicion(string columna, Func<object, string> parametro)
        {
            if (_Valores.Count == 0)
                return "1 = 0";
            return columna + " IN (" + string.Join(", ", _Valores.Select(v => parametro(v))) + ")";
        }
    }
}
