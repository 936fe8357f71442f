// Sustituto (stand-in) del marco anfitrión PGNucleo: configuración de los buscadores
// (PGNucleo.Clases.Areas.PGBuscador) y la consulta SQL que los ejecuta sobre MariaDB.
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PGNucleo.Clases.Areas.PGBuscador
{
    #region Campos de búsqueda

    /// <summary> Campo por el que se puede filtrar la búsqueda; Valor null = sin filtro. </summary>
    public abstract class PGCampoBusqueda
    {
        public string Campo { get; set; }
        public string Titulo { get; set; }
        public string TextoAyuda { get; set; }
        /// <summary> Valor por el que se filtra (el tecleado o el fijo). </summary>
        public object Valor { get; set; }
        /// <summary> Valor fijo de la configuración: el usuario no lo cambia ni lo ve. </summary>
        public bool ValorFijo { get; set; }

        protected PGCampoBusqueda(string campo, string titulo)
        {
            Campo = campo;
            Titulo = titulo;
        }

        /// <summary> Condición SQL sobre la columna dada, o null si no filtra; parametro añade un parámetro y da su nombre. </summary>
        public abstract string Condicion(string columna, Func<object, string> parametro);
    }

    /// <summary> Búsqueda de texto: la columna contiene el texto dado. </summary>
    public class PGCampoBusqueda_Cadena : PGCampoBusqueda
    {
        public PGCampoBusqueda_Cadena(string campo, string titulo) : base(campo, titulo) { }

        public override string Condicion(string columna, Func<object, string> parametro)
        {
            string texto = Convert.ToString(Valor);
            if (string.IsNullOrWhiteSpace(texto)) return null;
            return string.Format("{0} LIKE {1}", columna, parametro("%" + texto.Trim() + "%"));
        }
    }

    /// <summary> Búsqueda numérica: la columna es igual al número dado. </summary>
    public class PGCampoBusqueda_Numero : PGCampoBusqueda
    {
        public PGCampoBusqueda_Numero(string campo, string titulo) : base(campo, titulo) { }

        /// <summary> Campo con un valor fijo. </summary>
        public PGCampoBusqueda_Numero(string campo, string titulo, int valor) : base(campo, titulo)
        {
            Valor = valor;
            ValorFijo = true;
        }

        public override string Condicion(string columna, Func<object, string> parametro)
        {
            if (Valor == null || Valor is string s && string.IsNullOrWhiteSpace(s)) return null;
            return string.Format("{0} = {1}", columna, parametro(Convert.ToDecimal(Valor)));
        }
    }

    /// <summary> Búsqueda por un intervalo de fechas (cada extremo opcional; un Hasta sin hora incluye ese día). </summary>
    public class PGCampoBusqueda_Fecha : PGCampoBusqueda
    {
        public DateTime? Desde { get; set; }
        public DateTime? Hasta { get; set; }

        public PGCampoBusqueda_Fecha(string campo, string titulo) : base(campo, titulo) { }

        public override string Condicion(string columna, Func<object, string> parametro)
        {
            List<string> c = new List<string>();
            if (Desde.HasValue) c.Add(string.Format("{0} >= {1}", columna, parametro(Desde.Value)));
            if (Hasta.HasValue)
            {
                if (Hasta.Value.TimeOfDay == TimeSpan.Zero)
                    c.Add(string.Format("{0} < {1}", columna, parametro(Hasta.Value.AddDays(1))));
                else
                    c.Add(string.Format("{0} <= {1}", columna, parametro(Hasta.Value)));
            }
            return c.Count == 0 ? null : string.Join(" AND ", c);
        }
    }

    #endregion

    #region Campos de resultado

    /// <summary> Columna del resultado: campo, título, visible y formato de presentación. </summary>
    public class PGCampoResultado
    {
        public string Campo { get; set; }
        public string Titulo { get; set; }
        public bool Visible { get; set; }
        public string Formato { get; set; }

        public PGCampoResultado(string campo, string titulo, bool visible = true)
        {
            Campo = campo;
            Titulo = titulo;
            Visible = visible;
        }
    }

    #endregion

    #region Configuraciones

    /// <summary> Configuración de un buscador: títulos, campos de búsqueda y de resultado, orden. </summary>
    public class PGConfigBuscador
    {
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        public bool BuscarAlIniciar { get; set; } = true;
        public bool BusquedaPorCamposVisible { get; set; } = true;
        public bool BusquedaGlobalVisible { get; set; } = true;
        public bool PermitirConfigurarBusqueda { get; set; } = true;
        public List<PGCampoBusqueda> CamposBusqueda { get; } = new List<PGCampoBusqueda>();
        public List<PGCampoResultado> CamposResultado { get; } = new List<PGCampoResultado>();
        public string CampoID { get; set; } = "ID";
        public string CampoOrden { get; set; }
        public bool OrdenarAscendente { get; set; } = true;
    }

    /// <summary> Buscador sobre una consulta SQL: VistaSQL es el nombre de una tabla o vista, o una SELECT. </summary>
    public class PGConfigBuscadorSQL : PGConfigBuscador
    {
        public string VistaSQL { get; set; }

        #region Consulta

        /// <summary>
        /// Ejecuta la búsqueda de la configuración en la base de datos: VistaSQL como tabla derivada, filtrada por
        /// los campos de búsqueda con valor (como parámetros) y por el texto global (en las columnas visibles).
        /// </summary>
        public static DataTable Buscar(PGConfigBuscador configuracion, string textoGlobal = null)
        {
            PGConfigBuscadorSQL config = configuracion as PGConfigBuscadorSQL;
            if (config == null || string.IsNullOrWhiteSpace(config.VistaSQL))
                throw new ArgumentException("El buscador no tiene consulta SQL.");

            using (MySqlConnection conexion = new MySqlConnection(BD.BDDataContext.CadenaConexion))
            using (MySqlCommand comando = conexion.CreateCommand())
            {
                Func<object, string> parametro = valor =>
                {
                    string nombre = "@p" + comando.Parameters.Count;
                    comando.Parameters.AddWithValue(nombre, valor);
                    return nombre;
                };

                string vista = config.VistaSQL.Trim();
                string origen = vista.Any(char.IsWhiteSpace) || vista.StartsWith("(") ? "(" + vista + ")" : Columna(vista);
                List<string> condiciones = new List<string>();
                foreach (PGCampoBusqueda campo in config.CamposBusqueda)
                {
                    string c = campo.Condicion("V." + Columna(campo.Campo), parametro);
                    if (c != null) condiciones.Add("(" + c + ")");
                }
                if (!string.IsNullOrWhiteSpace(textoGlobal))
                {
                    List<string> columnas = config.CamposResultado.Where(c => c.Visible).Select(c => c.Campo).ToList();
                    if (columnas.Count > 0)
                    {
                        string p = parametro("%" + textoGlobal.Trim() + "%");
                        condiciones.Add("(" + string.Join(" OR ", columnas.Select(c => "CAST(V." + Columna(c) + " AS CHAR) LIKE " + p)) + ")");
                    }
                }

                string sql = "SELECT * FROM " + origen + " AS V";
                if (condiciones.Count > 0) sql += " WHERE " + string.Join(" AND ", condiciones);
                if (!string.IsNullOrEmpty(config.CampoOrden))
                    sql += " ORDER BY V." + Columna(config.CampoOrden) + (config.OrdenarAscendente ? " ASC" : " DESC");
                comando.CommandText = sql;

                DataTable tabla = new DataTable(config.Titulo ?? "Resultados");
                conexion.Open();
                using (MySqlDataAdapter adaptador = new MySqlDataAdapter(comando))
                    adaptador.Fill(tabla);
                return tabla;
            }
        }

        private static string Columna(string nombre)
        {
            return "`" + nombre.Replace("`", "``") + "`";
        }

        #endregion
    }

    #endregion
}
