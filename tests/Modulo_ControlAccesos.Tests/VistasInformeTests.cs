/*
 * Tests the module's seven report views end to end. Each test inserts persons, zones with one
 * reader each, access-log rows and profile assignments straight into the database, then opens a
 * view through the container and compares the visor's grid, flattened to pipe-joined strings, with
 * the expected text. Persona, Zona, Acceso and Estancia build the data. Abrir checks the visor's
 * title and description against the view's metadata, and Filas and Texto turn grid cells into
 * comparable strings. Zona must run before Acceso for a zone, because Acceso finds the reader
 * through the zone's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PGNucleo.Clases.Areas.PGConfigInforme;
using Xunit;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>
    /// Las siete vistas de informe del módulo, abiertas desde el contenedor en su visor, sobre
    /// accesos y asignaciones que escribe cada prueba.
    /// </summary>
    public class VistasInformeTests : PruebaConAnfitrion
    {
        #region Datos

        /// <summary>
        /// Direction and result codes stored in Sentido and IDResultado; each access row in these
        /// tests takes exactly one of them, never a combination.
        /// </summary>
        private const int Entrada = 1, Salida = 2, Permitido = 1, SinPermiso = 2, AntiPassback = 4;
        /// <summary>
        /// Fixed base day at midnight, so the expected timestamps and the day and month groupings
        /// in the assertions do not depend on when the tests run.
        /// </summary>
        private static readonly DateTime Dia = new DateTime(2026, 3, 2);

        /// <summary>
        /// Adds a second row with the same ID to the worker or client table; the tests expect that
        /// table to decide the TipoPersona column and to keep clients out of the monthly view.
        /// </summary>
        private static int Persona(string nombre, bool trabajador = true)
        {
            int id = (int)BaseDatos.Ejecutar("INSERT INTO PAC_Persona (Nombre, Apellidos) VALUES (@p0, 'Prueba')", nombre);
            BaseDatos.Ejecutar(trabajador ? "INSERT INTO TRA_Trabajador (ID) VALUES (@p0)" : "INSERT INTO CLI_Cliente (ID) VALUES (@p0)", id);
            return id;
        }

        /// <summary>Zona con un lector de accesos; devuelve el ID de la zona (el lector es el siguiente ID de recurso).</summary>
        private static int Zona(string nombre)
        {
            // The zone insert below always uses type 1, so type 1 is created only when the table
            // is still empty.
            if (BaseDatos.Contar("SELECT COUNT(*) FROM PLA_TipoZona") == 0)
                BaseDatos.Ejecutar("INSERT INTO PLA_TipoZona (ID, Nombre) VALUES (1, 'Oficina')");
            int id = (int)BaseDatos.Ejecutar("INSERT INTO PLA_Zona (Nombre, IDTipoZona) VALUES (@p0, 1)", nombre);
            // Exactly one reader per zone, of type -21; Acceso looks up the reader with a subquery
            // on IDZona, so that subquery needs a single match per zone.
            BaseDatos.Ejecutar("INSERT INTO REC_Recurso (Nombre, IDTipoRecurso, IDZona) VALUES (@p0, -21, @p1)", "Lector " + nombre, id);
            return id;
        }

        /// <summary>Una fila del registro de accesos, como la escribe el servidor de accesos.</summary>
        private static void Acceso(DateTime fecha, int persona, int zona, int sentido, int resultado = Permitido, string identificador = "T-1")
        {
            // @p2 is used twice: once to find the zone's reader for IDRecurso and once as IDZona
            // itself.
            BaseDatos.Ejecutar("INSERT INTO ACC_RegistroAcceso (Fecha, IDPersona, IDRecurso, IDZona, Sentido, IDResultado, Identificador) " +
                               "VALUES (@p0, @p1, (SELECT ID FROM REC_Recurso WHERE IDZona = @p2), @p2, @p3, @p4, @p5)",
                               fecha, persona, zona, sentido, resultado, identificador);
        }

        /// <summary>Entrada y salida permitidas en la zona.</summary>
        private static void Estancia(int persona, int zona, DateTime entrada, TimeSpan duracion)
        {
            // Both rows are Permitido, and the exit time is the entry plus the duration, e.g. an
            // 8:00 entry with 4 h gives a 12:00 exit.
            Acceso(entrada, persona, zona, Entrada);
            Acceso(entrada + duracion, persona, zona, Salida);
        }

        #endregion

        #region Visor

        /// <summary>Abre la vista desde el contenedor y comprueba que el visor muestra su nombre y descripción.</summary>
        private PGVisorInformes Abrir(int idVista)
        {
            // Runs on the UI thread so the form is created and read there; the visor is returned
            // for later searches and reads.
            return Ui.Ejecutar(() =>
            {
                var vista = Contenedor.VistasInforme(10001).Single(v => v.ID == idVista);
                PGVisorInformes visor = Contenedor.AbrirVistaInforme(10001, idVista);
                Assert.Equal(vista.Nombre, visor.Titulo);
                // Each view must have a non-empty description, so an empty one fails even if the
                // visor copies it faithfully.
                Assert.False(string.IsNullOrEmpty(vista.Descripcion));
                Assert.Equal(vista.Descripcion, visor.Descripcion);
                return visor;
            });
        }

        /// <summary>Las filas de la rejilla del visor: los valores de las columnas pedidas separados por '|'.</summary>
        private static List<string> Filas(PGVisorInformes visor, params string[] columnas)
        {
            // Rows are read in grid order, so every asserted list checks the view's sort as well
            // as its content; for example the columns Identificador and Estado give "T-2|Denegado:
            // sin permiso".
            return Ui.Ejecutar(() => visor.Rejilla.Rows.Cast<DataGridViewRow>()
                .Select(f => string.Join("|", columnas.Select(c => Texto(f.Cells[c].Value)))).ToList());
        }

        private static string Texto(object valor)
        {
            // A midnight time prints as a date only and any other time with minutes; other values
            // use the invariant culture, and a null becomes an empty string, which gives the
            // trailing "||" for a person without dates.
            return valor is DateTime d ? d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm")
                : Convert.ToString(valor, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion

        [Fact]
        public void InformeDeAccesosSeFiltraPorEstadoYFechas()
        {
            int ana = Persona("Ana"), zona = Zona("Oficina");
            // Four accesses on four consecutive days at 8:00, two of them denied for lack of
            // permission.
            Acceso(Dia.AddHours(8), ana, zona, Entrada, Permitido, "T-1");
            Acceso(Dia.AddDays(1).AddHours(8), ana, zona, Entrada, SinPermiso, "T-2");
            Acceso(Dia.AddDays(2).AddHours(8), ana, zona, Salida, Permitido, "T-3");
            Acceso(Dia.AddDays(3).AddHours(8), ana, zona, Entrada, SinPermiso, "T-4");

            PGVisorInformes visor = Abrir(10001);
            // Sin filtros, todos los accesos, del más reciente al más antiguo
            Assert.Equal(new[] { "T-4", "T-3", "T-2", "T-1" }, Filas(visor, "Identificador"));
            Assert.Equal("2026-03-02 08:00|Ana Prueba|Lector Oficina|Oficina|Entrada|Permitido", Filas(visor, "Fecha", "Persona", "Lector", "Zona", "Sentido", "Estado").Last());

            // El usuario teclea el estado y marca el intervalo de fechas (del 2 al 4, incluido el día 4)
            Ui.Ejecutar(() =>
            {
                // The typed text "Denegado" is expected to match the state "Denegado: sin
                // permiso"; T-4 matches that state but falls outside the dates.
                visor.PanelBusqueda.EditoresDe("Estado")[0].Text = "Denegado";
                Control[] fechas = visor.PanelBusqueda.EditoresDe("Fecha");
                DateTimePicker desde = (DateTimePicker)fechas[0], hasta = (DateTimePicker)fechas[1];
                desde.Value = Dia; desde.Checked = true;
                // The upper bound is midnight two days on, yet T-3 at 8:00 that day is still
                // returned below, so the end date covers the whole day.
                hasta.Value = Dia.AddDays(2); hasta.Checked = true;
                visor.PanelBusqueda.BotonBuscar.PerformClick();
            });
            Assert.Equal(new[] { "T-2|Denegado: sin permiso" }, Filas(visor, "Identificador", "Estado"));

            // Solo el intervalo: los accesos de esos días, de cualquier estado
            Ui.Ejecutar(() =>
            {
                // Clearing the state leaves both pickers checked, so only the date range filters
                // the second search.
                visor.PanelBusqueda.EditoresDe("Estado")[0].Text = "";
                visor.PanelBusqueda.BotonBuscar.PerformClick();
            });
            Assert.Equal(new[] { "T-3", "T-2", "T-1" }, Filas(visor, "Identificador"));
        }

        [Fact]
        public void AntiPassbackMuestraSoloLosAccesosRechazadosPorAntiPassbackConSuIdentificador()
        {
            int ana = Persona("Ana"), zona = Zona("Oficina");
            Acceso(Dia.AddHours(8), ana, zona, Entrada, Permitido, "T-1");
            // Only this row should appear; its Identificador shows the credential used for the
            // rejected access.
            Acceso(Dia.AddHours(9), ana, zona, Entrada, AntiPassback, "Huella 3");
            Acceso(Dia.AddHours(10), ana, zona, Entrada, SinPermiso, "T-1");

            Assert.Equal(new[] { "2026-03-02 09:00|Ana Prueba|Oficina|Huella 3" }, Filas(Abrir(10002), "Fecha", "Persona", "Zona", "Identificador"));
        }

        [Fact]
        public void TiempoEnZonaEmparejaCadaEntradaConSuSalida()
        {
            // Trace: the office entry at 9:00 pairs with the permitted exit at 11:30, giving 150
            // minutes, and the denied exit at 11:00 is skipped. The warehouse visit pairs on its
            // own for 20 minutes. The 15:00 entry has no exit and yields no row. The later entry
            // comes first.
            int ana = Persona("Ana"), oficina = Zona("Oficina"), almacen = Zona("Almacén");
            // 2 h 30 min en la oficina, con un paso por el almacén en medio (otra zona, otra estancia)
            Acceso(Dia.AddHours(9), ana, oficina, Entrada);
            Estancia(ana, almacen, Dia.AddHours(10), TimeSpan.FromMinutes(20));
            Acceso(Dia.AddHours(11), ana, oficina, Salida, SinPermiso);
            Acceso(Dia.AddHours(11.5), ana, oficina, Salida);
            // Una entrada sin salida no es una estancia
            Acceso(Dia.AddHours(15), ana, oficina, Entrada);

            Assert.Equal(new[]
            {
                "Ana Prueba|Almacén|2026-03-02 10:00|2026-03-02 10:20|20|00:20:00",
                "Ana Prueba|Oficina|2026-03-02 09:00|2026-03-02 11:30|150|02:30:00"
            }, Filas(Abrir(10003), "Persona", "Zona", "Entrada", "Salida", "Minutos", "Tiempo"));
        }

        [Fact]
        public void TiempoDiarioSumaLasEstanciasDeCadaDia()
        {
            int ana = Persona("Ana"), oficina = Zona("Oficina");
            // First day: 240 + 90 = 330 minutes, shown as 05:30:00; the next day has 45 minutes
            // and is listed first.
            Estancia(ana, oficina, Dia.AddHours(8), TimeSpan.FromHours(4));
            Estancia(ana, oficina, Dia.AddHours(13), TimeSpan.FromMinutes(90));
            Estancia(ana, oficina, Dia.AddDays(1).AddHours(8), TimeSpan.FromMinutes(45));

            Assert.Equal(new[]
            {
                "Ana Prueba|Oficina|2026-03-03|45|00:45:00",
                "Ana Prueba|Oficina|2026-03-02|330|05:30:00"
            }, Filas(Abrir(10004), "Persona", "Zona", "Dia", "Minutos", "Tiempo"));
        }

        [Fact]
        public void TiempoMensualSumaPorTrabajadorZonaYMes()
        {
            int ana = Persona("Ana"), cliente = Persona("Carlos", trabajador: false), oficina = Zona("Oficina");
            // Base month: 8 h + 20.5 h = 28.5 h = 1710 minutes, shown as 28:30:00, so the hours
            // are not wrapped at 24; the next month has 1 h = 60 minutes and is listed first.
            Estancia(ana, oficina, Dia.AddHours(8), TimeSpan.FromHours(8));
            Estancia(ana, oficina, Dia.AddDays(20).AddHours(2), TimeSpan.FromHours(20.5));
            Estancia(ana, oficina, Dia.AddMonths(1).AddHours(8), TimeSpan.FromHours(1));
            // Un cliente no es un trabajador: no sale en la vista mensual
            Estancia(cliente, oficina, Dia.AddHours(8), TimeSpan.FromHours(2));

            PGVisorInformes visor = Abrir(10005);
            Assert.Equal(new[] { "Ana Prueba|2026-04|60|01:00:00", "Ana Prueba|2026-03|1710|28:30:00" },
                Filas(visor, "Persona", "Mes", "Minutos", "Tiempo"));

            // El mes de búsqueda tecleado deja solo ese mes
            Ui.Ejecutar(() =>
            {
                visor.PanelBusqueda.EditoresDe("Mes")[0].Text = "2026-03";
                visor.PanelBusqueda.BotonBuscar.PerformClick();
            });
            // With the month filter, one row is left; the Zona column shows the sum is also
            // grouped by zone.
            Assert.Equal(new[] { "Ana Prueba|Oficina|2026-03|1710" }, Filas(visor, "Persona", "Zona", "Mes", "Minutos"));

            // Cerrar cierra el visor, que el contenedor abre sin modal
            Ui.Ejecutar(() => ((Button)visor.CancelButton).PerformClick());
            Assert.True(Ui.Ejecutar(() => visor.IsDisposed));
        }

        [Fact]
        public void UltimaZonaEsLaDelUltimoAccesoPermitidoDeCadaPersona()
        {
            int ana = Persona("Ana"), beto = Persona("Beto", trabajador: false), oficina = Zona("Oficina"), almacen = Zona("Almacén");
            // Ana's latest row at 10:00 is AntiPassback, so her last permitted access is the 9:00
            // warehouse entry; Beto is a client and is still listed, so this view is not limited
            // to workers.
            Acceso(Dia.AddHours(8), ana, oficina, Entrada);
            Acceso(Dia.AddHours(9), ana, almacen, Entrada);
            Acceso(Dia.AddHours(10), ana, oficina, Entrada, AntiPassback);
            Acceso(Dia.AddHours(8), beto, almacen, Entrada);
            Acceso(Dia.AddHours(12), beto, oficina, Entrada);

            Assert.Equal(new[]
            {
                "Ana Prueba|Almacén|2026-03-02 09:00|Entrada|Lector Almacén",
                "Beto Prueba|Oficina|2026-03-02 12:00|Entrada|Lector Oficina"
            }, Filas(Abrir(10006), "Persona", "Zona", "Fecha", "Sentido", "Lector"));
        }

        [Fact]
        public void AsignacionDePerfilesMuestraElPerfilDeCadaPersonaConSusFechas()
        {
            int ana = Persona("Ana"), beto = Persona("Beto", trabajador: false);
            // This person gets no ACC_Persona row and is missing from the expected rows, so only
            // persons with an assigned profile are listed; Beto's row has no dates, so his date
            // columns are empty.
            Persona("Sin perfil");
            int perfil = (int)BaseDatos.Ejecutar("INSERT INTO ACC_Perfil (Nombre, AsignableATrabajadores, AsignableAClientes) VALUES ('General', 1, 1)");
            BaseDatos.Ejecutar("INSERT INTO ACC_Persona (IDPersona, IDPerfil, FechaInicio, FechaFin) VALUES (@p0, @p1, @p2, @p3)", ana, perfil, Dia, Dia.AddMonths(6));
            BaseDatos.Ejecutar("INSERT INTO ACC_Persona (IDPersona, IDPerfil) VALUES (@p0, @p1)", beto, perfil);

            Assert.Equal(new[]
            {
                "Ana Prueba|Trabajador|General|2026-03-02|2026-09-02",
                "Beto Prueba|Cliente|General||"
            }, Filas(Abrir(10007), "Persona", "TipoPersona", "Perfil", "FechaInicio", "FechaFin"));
        }
    }
}
