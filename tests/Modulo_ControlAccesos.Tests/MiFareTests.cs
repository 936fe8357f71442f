/*
 * Tests writing and reading MiFare cards through the worker actions against Dispositivos.exe.
 * Dispositivo starts it with a --tesa address on this machine and an --rfid card code, and
 * collects the requests it prints on standard output. Each test seeds persons, recorder and card
 * resources and migration rows, and queues dialog answers with Dialogos.Responder. It then runs
 * the action on the UI thread through Contenedor.EjecutarAccion, and the queued callback drives
 * the FGrabarPermisosMiFare or FLeerTarjetaMiFareTesa form while it is shown modally. Results are
 * checked from the device's output, the answered message texts, events counted in
 * PGServidorAccesos.EventosRecibidos and the card resource's owner.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BD;
using PAComun;
using PAComun.ConfiguracionRecursosXML;
using PAComun.ServicioTesa;
using PGNucleo;
using Xunit;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>
    /// Grabar los permisos en una tarjeta MiFare y leerla con el grabador TESA (sustituto en
    /// stubs/Dispositivos), desde las acciones del trabajador. El grabador elegido de entrada es el registrado en la
    /// dirección de este equipo (PGUtilidades.IPLocal): el sustituto escucha en esa dirección.
    /// </summary>
    public class MiFareTests : PruebaConAnfitrion
    {
        #region Ayudas

        /// <summary>
        /// Grabador and RecursoGrabador(IP, Puerto) must use this same pair. Tests that register
        /// "localhost" or Puerto + 1 depend on that entry not matching.
        /// </summary>
        private static readonly string IP = PGUtilidades.IPLocal;
        private const int Puerto = Dispositivo.PuertoTesa;

        /// <summary>Sustituto del grabador en IPLocal con la tarjeta dada encima.</summary>
        private static Dispositivo Grabador(string tarjeta, string mas = "")
        {
            // --rfid sets the card code the substitute reports. mas passes extra flags, such as
            // --usuario and the dates used by the read tests.
            return new Dispositivo($"--tesa {IP}:{Puerto} --rfid {tarjeta} {mas}");
        }

        /// <summary>
        /// Inserts a REC_Recurso of the given type with its serialized configuration and returns
        /// the ID read back after SubmitChanges.
        /// </summary>
        private static int Recurso(int tipo, string nombre, object configuracion)
        {
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso r = new REC_Recurso { Nombre = nombre, IDTipoRecurso = tipo };
                r.EscribirConfiguracion(configuracion);
                dc.REC_Recursos.InsertOnSubmit(r);
                dc.SubmitChanges();
                return r.ID;
            }
        }

        private static int RecursoGrabador(string ip, int puerto)
        {
            return Recurso(-600, "Grabador " + ip, new ConfiguracionLectorTarjetasTesa { DireccionIP = ip, Puerto = puerto });
        }

        private static int RecursoTarjeta(string codigo)
        {
            // CodigoRFID is the value the write action matches against the code read from the
            // card.
            return Recurso(-78, "Tarjeta " + codigo, new Dispositivo_MiFare { CodigoRFID = codigo });
        }

        /// <summary>
        /// With migrado, the worker also gets the MIG_Migracion row for '_TESA_Trabajador'. Writing
        /// and sending both refuse a worker without that row.
        /// </summary>
        private static int Trabajador(bool migrado)
        {
            int id = (int)BaseDatos.Ejecutar("INSERT INTO PAC_Persona (Nombre, Apellidos) VALUES ('Ana', 'Gil')");
            BaseDatos.Ejecutar("INSERT INTO TRA_Trabajador (ID) VALUES (@p0)", id);
            if (migrado) Migrar(id);
            return id;
        }

        private static void Migrar(int id)
        {
            BaseDatos.Ejecutar("INSERT INTO MIG_Migracion (Tabla, IDQualeto, IDOrigen) VALUES ('_TESA_Trabajador', @p0, 'T1')", id);
        }

        /// <summary>
        /// Returns the person owning a card resource, or null while it is unassigned.
        /// </summary>
        private static int? Dueño(int idRecurso)
        {
            return (int?)BaseDatos.Valor("SELECT IDPersona FROM REC_Recurso WHERE ID = @p0", idRecurso);
        }

        /// <summary>
        /// Queues one Aceptar answer per expected PGFMensaje; answers go to the first matching
        /// message boxes in order. Too few answers leave a message unanswered, which is closed
        /// after three seconds and reported in Inesperados.
        /// </summary>
        private static void Aceptar(int veces = 1)
        {
            for (int i = 0; i < veces; i++) Dialogos.Responder<PGFMensaje>(m => m.BotonAceptar.PerformClick());
        }

        /// <summary>
        /// Vistos holds every answered modal, including the action forms themselves. Texts
        /// containing "Lector/grabador" are dropped so the remaining entries line up with the
        /// message boxes asserted by index.
        /// </summary>
        private static string[] Mensajes()
        {
            return Dialogos.Vistos.Where(v => !v.Contains("Lector/grabador")).ToArray();
        }

        /// <summary>
        /// Counts events of type T received so far. Tests take a count before acting and compare
        /// the difference, so events from earlier work do not matter.
        /// </summary>
        private static int Eventos<T>(Func<T, bool> condicion) where T : PGEvento
        {
            return PGServidorAccesos.EventosRecibidos.OfType<T>().Count(condicion);
        }

        /// <summary>
        /// The response is queued before the action runs, because the action shows the form modally
        /// and does not return until the callback closes it.
        /// </summary>
        private void Grabar(int idTrabajador, Action<FGrabarPermisosMiFare> respuesta)
        {
            Dialogos.Responder(respuesta);
            Ui.Ejecutar(() => Contenedor.EjecutarAccion(typeof(Accion_GrabarPermisosTarjetaMiFare), idTrabajador));
        }

        private void Leer(int idTrabajador, Action<FLeerTarjetaMiFareTesa> respuesta)
        {
            Dialogos.Responder(respuesta);
            Ui.Ejecutar(() => Contenedor.EjecutarAccion(typeof(Accion_LeerTarjetaMiFareTesa), idTrabajador));
        }

        #endregion

        #region Grabar la tarjeta

        [Fact]
        public void GrabarTarjeta_AsignaAlTrabajadorElRecursoDeLaTarjetaPorSuCodigo()
        {
            int trabajador = Trabajador(migrado: true);
            int otraTarjeta = RecursoTarjeta("99999999");
            int tarjeta = RecursoTarjeta("A1B2C3D4");
            // Un grabador registrado antes en otra dirección: se elige el de este equipo
            RecursoGrabador("localhost", Puerto + 1);
            // Registered last at this machine's address, so it is the recorder chosen by default.
            RecursoGrabador(IP, Puerto);

            using (Dispositivo grabador = Grabador("A1B2C3D4"))
            {
                Aceptar();
                // Aceptar starts the write. The queued answer takes the resulting message, and
                // then the callback closes the form.
                Grabar(trabajador, f => { f._BAceptar.PerformClick(); f.Close(); });

                // The substitute prints "TESA ESCRIBIR|<worker id>|..." for a write request.
                // Esperar polls for up to 5 s because output arrives asynchronously.
                Assert.NotNull(grabador.Esperar(l => l.StartsWith($"TESA ESCRIBIR|{trabajador}|")));
            }
            Assert.Empty(Dialogos.Inesperados);
            Assert.Contains("Se grabó el recurso MIFARE n°A1B2C3D4", Mensajes().Single());
            // Only the resource whose code matches the card on the recorder gets the worker; the
            // other card stays unowned.
            Assert.Equal(trabajador, Dueño(tarjeta));
            Assert.Null(Dueño(otraTarjeta));
        }

        [Fact]
        public void GrabarTarjeta_SinGrabadorElegidoOSinMigrarNoSeGrabaNada()
        {
            int trabajador = Trabajador(migrado: false);
            RecursoGrabador("localhost", Puerto);

            using (Dispositivo grabador = Grabador("A1B2C3D4"))
            {
                // Ningún grabador en la dirección de este equipo: no hay ninguno elegido
                Aceptar();
                // No recorder is registered at this machine's address, so nothing is selected and
                // the first message asks for a reader.
                Grabar(trabajador, f => { f._BAceptar.PerformClick(); f.Close(); });

                // Con el grabador de este equipo, el trabajador sin migrar
                RecursoGrabador(IP, Puerto);
                // Now a recorder is selected, but the worker is not migrated, which gives the
                // second message.
                Aceptar();
                Grabar(trabajador, f => { f._BAceptar.PerformClick(); f.Close(); });

                // A short pause so that any request that had been sent has time to appear in the
                // output before asserting that there is none.
                Thread.Sleep(200);
                Assert.Empty(grabador.Lineas);
            }
            Assert.Empty(Dialogos.Inesperados);
            string[] mensajes = Mensajes();
            Assert.Equal(2, mensajes.Length);
            Assert.Contains("Debe seleccionar un lector", mensajes[0]);
            Assert.Contains("El usuario no se ha migrado al sistema TESA.", mensajes[1]);
        }

        [Fact]
        public void GrabarTarjeta_SinRecursoPideImportarloYVuelveABuscarlo_ConRegistroDelGrabador()
        {
            int trabajador = Trabajador(migrado: true);
            RecursoGrabador(IP, Puerto);
            const string codigo = "0F0E0D0C";
            // Matches import events for this worker and code; the test expects exactly two new
            // ones, one for each press of Aceptar.
            Func<STEvento_ImportarTarjetaMiFare, bool> importar = e => e.IDPersona == trabajador && e.CodigoMiFare == codigo;
            int antes = Eventos(importar);
            int tarjeta = 0;
            string[] registro = null;
            bool abiertaTrasError = false;

            using (Grabador(codigo))
            {
                // Two messages are expected: the missing-resource error first, then the success
                // message.
                Aceptar(2);
                Grabar(trabajador, f =>
                {
                    // Nadie importa la tarjeta: error del módulo y la ventana sigue abierta
                    f._BAceptar.PerformClick();
                    // Read right after the error to show that the form stays open for another try.
                    abiertaTrasError = f.Visible;
                    Dialogos.Buscar<Button>(f, "btnAvanzado").PerformClick();
                    // Each row of the message grid becomes "ip:port message", for comparison with
                    // the requests and replies of the substitute.
                    registro = Dialogos.Buscar<DataGridView>(f, "ListaMensajes").Rows.Cast<DataGridViewRow>()
                        .Select(r => $"{r.Cells["DireccionIP"].Value}:{r.Cells["Puerto"].Value} {r.Cells["Mensaje"].Value}").ToArray();

                    // Ahora el servidor la importa mientras el módulo espera
                    Task servidor = Task.Run(() =>
                    {
                        // Polls every 25 ms, at most 200 times (about 5 s), until the second
                        // import event arrives. It then creates the card resource, playing the
                        // server's part while the form waits.
                        for (int i = 0; i < 200 && Eventos(importar) < antes + 2; i++) Thread.Sleep(25);
                        tarjeta = RecursoTarjeta(codigo);
                    });
                    // The second press runs on the UI thread while the task creates the resource,
                    // so the module's new search finds it.
                    f._BAceptar.PerformClick();
                    // Waiting here ensures tarjeta is set before the assertions read it.
                    servidor.Wait();
                    f.Close();
                });
            }
            Assert.Empty(Dialogos.Inesperados);
            Assert.True(abiertaTrasError);
            Assert.Equal(antes + 2, Eventos(importar));
            string[] mensajes = Mensajes();
            Assert.Contains("La tarjeta no contiene el recurso MIFARE n°" + codigo, mensajes[0]);
            Assert.Contains("Se grabó el recurso MIFARE n°" + codigo, mensajes[1]);
            Assert.Equal(trabajador, Dueño(tarjeta));

            // This log was captured after the first attempt: the write request, then the OK reply
            // carrying the card code.
            Assert.Equal(2, registro.Length);
            Assert.StartsWith($"{IP}:{Puerto} ESCRIBIR|{trabajador}|", registro[0]);
            Assert.Equal($"{IP}:{Puerto} OK|{codigo}", registro[1]);
        }

        [Fact]
        public void EnviarUsuario_ExigeMigracionYAccesoAAlgunaPuerta()
        {
            int trabajador = Trabajador(migrado: false);
            RecursoGrabador(IP, Puerto);
            Func<STEvento_SincronizarPersona, bool> sincronizar = e => e.IDPersona == trabajador;
            int antes = Eventos(sincronizar);
            // One slot per click, each holding the number of sync events since antes.
            int[] enviados = new int[3];

            // Three messages are expected: not migrated, no door access, and the start of sending.
            Aceptar(3);
            Grabar(trabajador, f =>
            {
                Button enviar = Dialogos.Buscar<Button>(f, "btnEnviarUsuario");
                enviar.PerformClick();
                // The worker is not migrated yet, so no sync event may appear.
                enviados[0] = Eventos(sincronizar) - antes;

                Migrar(trabajador);
                enviar.PerformClick();
                enviados[1] = Eventos(sincronizar) - antes;

                // A resource linked to a profile that the worker holds gives the worker access to
                // a door, the last condition needed before sending.
                int puerta = (int)BaseDatos.Ejecutar("INSERT INTO REC_Recurso (Nombre, IDTipoRecurso) VALUES ('Puerta', -21)");
                int perfil = (int)BaseDatos.Ejecutar("INSERT INTO ACC_Perfil (Nombre) VALUES ('Oficinas')");
                BaseDatos.Ejecutar("INSERT INTO ACC_Perfil_Recurso (IDPerfil, IDRecurso) VALUES (@p0, @p1)", perfil, puerta);
                BaseDatos.Ejecutar("INSERT INTO ACC_Persona (IDPersona, IDPerfil) VALUES (@p0, @p1)", trabajador, perfil);
                enviar.PerformClick();
                enviados[2] = Eventos(sincronizar) - antes;
                f.Close();
            });
            Assert.Empty(Dialogos.Inesperados);
            // Exactly one sync event, and only on the third click.
            Assert.Equal(new[] { 0, 0, 1 }, enviados);
            string[] mensajes = Mensajes();
            Assert.Equal(3, mensajes.Length);
            Assert.Contains("El usuario no se ha migrado al sistema TESA.", mensajes[0]);
            Assert.Contains("El usuario no tiene acceso a ninguna puerta.", mensajes[1]);
            Assert.Contains("Comienza el envío al sistema TESA", mensajes[2]);
        }

        #endregion

        #region Leer la tarjeta

        [Fact]
        public void LeerTarjeta_MuestraUsuarioYFechas()
        {
            int trabajador = Trabajador(migrado: true);
            RecursoGrabador(IP, Puerto);
            string usuario = null;
            DateTime? activacion = null, caducidad = null;
            System.Collections.IList registro = null;
            int anotados = 0;

            // The substitute reports user 25 and the given activation and expiry times when the
            // card is read.
            using (Grabador("11223344", "--usuario 25 --activacion 2026-03-01T08:30:00 --caducidad 2031-02-28T20:00:00"))
            {
                Leer(trabajador, f =>
                {
                    f._BAceptar.PerformClick();
                    // The fields are read only when panelDatos is shown. Otherwise usuario stays
                    // null, and a hidden date picker counts as null.
                    if (Dialogos.Buscar<Control>(f, "panelDatos").Visible)
                    {
                        usuario = Dialogos.Buscar<TextBox>(f, "txtUsuario").Text;
                        DateTimePicker a = Dialogos.Buscar<DateTimePicker>(f, "dtpFechaActivacion");
                        DateTimePicker c = Dialogos.Buscar<DateTimePicker>(f, "dtpFechaExpiracion");
                        activacion = a.Visible ? a.Value : (DateTime?)null;
                        caducidad = c.Visible ? c.Value : (DateTime?)null;
                    }
                    // Keeps the grid's data source and its length when the form closes. The second
                    // read, after closing, must not add entries to this list.
                    registro = (System.Collections.IList)Dialogos.Buscar<DataGridView>(f, "ListaMensajes").DataSource;
                    anotados = registro.Count;
                    f.Close();
                });
                // Cerrada la ventana, su registro ya no anota lo que se hable con el grabador
                Leer(trabajador, f => { f._BAceptar.PerformClick(); f.Close(); });
            }
            Assert.Empty(Dialogos.Inesperados);
            Assert.True(anotados > 0);
            // An unchanged count shows that the closed form's log stopped recording the second
            // read.
            Assert.Equal(anotados, registro.Count);
            Assert.Equal("25", usuario);
            Assert.Equal(new DateTime(2026, 3, 1, 8, 30, 0), activacion);
            Assert.Equal(new DateTime(2031, 2, 28, 20, 0, 0), caducidad);
        }

        [Fact]
        public void LeerTarjeta_FechaNoValidaSeOcultaYGrabadorSinRespuestaOcultaLosDatos()
        {
            int trabajador = Trabajador(migrado: true);
            RecursoGrabador(IP, Puerto);
            bool[] visibles = null;
            bool datosTrasFallo = true;

            // The expiry "31/02/2027" is not a valid date. The process is created outside a using
            // block because the callback disposes it midway; finally disposes it again, and
            // Dispose swallows any error.
            Dispositivo grabador = Grabador("11223344", "--usuario 25 --activacion 2026-03-01T08:30:00 --caducidad 31/02/2027");
            try
            {
                Aceptar();
                Leer(trabajador, f =>
                {
                    f._BAceptar.PerformClick();
                    // Expected to be true, true, true, false, false: the data and activation
                    // fields are shown, and both expiry controls are hidden.
                    visibles = new[] { "panelDatos", "lblFechaActivacion", "dtpFechaActivacion", "lblFechaExpiracion", "dtpFechaExpiracion" }
                        .Select(n => Dialogos.Buscar<Control>(f, n).Visible).ToArray();

                    // El grabador deja de contestar
                    grabador.Dispose();
                    // With the process killed, the second read gets no answer. The "no responde"
                    // message takes the queued Aceptar, and panelDatos becomes hidden.
                    f._BAceptar.PerformClick();
                    datosTrasFallo = Dialogos.Buscar<Control>(f, "panelDatos").Visible;
                    f.Close();
                });
            }
            finally
            {
                grabador.Dispose();
            }
            Assert.Empty(Dialogos.Inesperados);
            Assert.Equal(new[] { true, true, true, false, false }, visibles);
            Assert.False(datosTrasFallo);
            // Single confirms that the timeout message was the only message box shown in this
            // test.
            Assert.Contains($"El grabador {IP}:{Puerto} no responde.", Mensajes().Single());
        }

        #endregion
    }
}
