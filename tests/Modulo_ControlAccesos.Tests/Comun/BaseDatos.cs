/*
 * Gives tests direct access to the MySQL database named by BD.BDDataContext.CadenaConexion.
 * Reiniciar rebuilds it by piping the schema script into the mysql command-line client. Ejecutar,
 * Valor and Contar each open a fresh connection and bind their arguments by position as @p0, @p1
 * and so on.
 */
using System;
using System.Diagnostics;
using System.IO;
using MySqlConnector;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>La base de datos de pruebas: se crea de nuevo desde db/esquema.sql y se rellena con SQL con parámetros.</summary>
    public static class BaseDatos
    {
        public static string RutaRepositorio
        {
            get
            {
                // Climbs from the test binaries' folder through its parents until one contains
                // db/esquema.sql, and takes that folder as the repository root.
                DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (d != null && !File.Exists(Path.Combine(d.FullName, "db", "esquema.sql"))) d = d.Parent;
                return d.FullName;
            }
        }

        /// <summary>Vuelve a cargar el esquema (borra todos los datos).</summary>
        public static void Reiniciar()
        {
            MySqlConnectionStringBuilder c = new MySqlConnectionStringBuilder(BD.BDDataContext.CadenaConexion);
            // Server, port, user and database are read from the application's connection string,
            // so the script loads into the same database that the code under test uses.
            ProcessStartInfo psi = new ProcessStartInfo("mysql", $"--protocol=tcp -h {c.Server} -P {c.Port} -u {c.UserID} -p{c.Password} {c.Database}")
            {
                RedirectStandardInput = true, RedirectStandardError = true, UseShellExecute = false
            };
            using (Process p = Process.Start(psi))
            {
                // Closing stdin ends the script so mysql can finish. Stderr is read in full before
                // WaitForExit, so its text is available for the error message.
                p.StandardInput.Write(File.ReadAllText(Path.Combine(RutaRepositorio, "db", "esquema.sql")));
                p.StandardInput.Close();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                // A nonzero exit code aborts test setup with mysql's error text.
                if (p.ExitCode != 0) throw new Exception("No se pudo cargar el esquema: " + error);
            }
        }

        /// <summary>Ejecuta una sentencia con parámetros (@p0, @p1...) y devuelve el último ID insertado.</summary>
        public static long Ejecutar(string sql, params object[] valores)
        {
            using (MySqlConnection con = new MySqlConnection(BD.BDDataContext.CadenaConexion))
            {
                con.Open();
                MySqlCommand cmd = new MySqlCommand(sql, con);
                // Null arguments are bound as DBNull.Value, which is SQL NULL.
                for (int i = 0; i < valores.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
                cmd.ExecuteNonQuery();
                // LastInsertedId is the auto-increment ID of the row just inserted, which the
                // seeding helpers cast to int.
                return cmd.LastInsertedId;
            }
        }

        /// <summary>Primer valor de una consulta con parámetros.</summary>
        public static object Valor(string sql, params object[] valores)
        {
            using (MySqlConnection con = new MySqlConnection(BD.BDDataContext.CadenaConexion))
            {
                con.Open();
                MySqlCommand cmd = new MySqlCommand(sql, con);
                for (int i = 0; i < valores.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
                object v = cmd.ExecuteScalar();
                // SQL NULL comes back as null instead of DBNull.Value.
                return v == DBNull.Value ? null : v;
            }
        }

        public static int Contar(string sql, params object[] valores)
        {
            // Convert.ToInt32 turns the long from COUNT(*) into an int and maps null to 0.
            return Convert.ToInt32(Valor(sql, valores));
        }
    }
}
