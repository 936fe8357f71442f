/*
 * Tests the access profile record of section 10001 end to end: each test seeds rows straight into
 * the database, drives the record window on the UI thread, and then reads the saved state back
 * through a new BDDataContext or a COUNT query. The private helpers build profiles, their readers
 * and workers in the shape the window loads. Dialog answers are queued with Dialogos.Responder
 * before the click that raises them. Each test finishes by checking Dialogos.Inesperados, so any
 * message box that was not expected fails the test.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BD;
using Modulo_ControlAccesos.Apartado_PerfilAccesos;
using PGNucleo;
using Xunit;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>Ficha de perfiles de accesos (apartado 10001).</summary>
    public class PerfilesTests : PruebaDeFichas
    {
        /// <summary>
        /// The save is compared with this text exactly, line break included, so any change to the
        /// licence message wording breaks the last test.
        /// </summary>
        private const string Licencia = "Se ha excedido el número de usuario licenciados para el Módulo de Control de Accesos.\nPóngase en contacto con su mayorista para actualizar la licencia";

        /// <summary>Perfil con su calendario (campo obligatorio de la ficha).</summary>
        private static int Perfil(string nombre, bool asignableATrabajadores = false)
        {
            // Each profile gets its own calendar, named after the profile, so several profiles in
            // one test never share a calendar row.
            long calendario = BaseDatos.Ejecutar("INSERT INTO PAC_Calendario (Nombre) VALUES (@p0)", "Calendario " + nombre);
            // BaseDatos.Ejecutar returns the new ID as a long; it is cast to int because the
            // record and the grids work with int keys.
            return (int)BaseDatos.Ejecutar("INSERT INTO ACC_Perfil (Nombre, AsignableATrabajadores, IDCalendario) VALUES (@p0, @p1, @p2)", nombre, asignableATrabajadores, calendario);
        }

        /// <summary>
        /// Links a reader to a profile. A null calendar leaves the per-reader calendar empty, and
        /// rele sets the secondary relay flag that the copy test later expects to stay false on the
        /// origin.
        /// </summary>
        private static void LectorDePerfil(int perfil, int lector, int? calendario = null, bool rele = false)
        {
            BaseDatos.Ejecutar("INSERT INTO ACC_Perfil_Recurso (IDPerfil, IDRecurso, IDCalendario, ActivarReleSecundario) VALUES (@p0, @p1, @p2, @p3)", perfil, lector, calendario, rele);
        }

        private static int Trabajador(string nombre, string apellidos, int? perfil = null, int vigente = 1)
        {
            // The worker row reuses the person's ID, so the same ID identifies both the person and
            // the worker.
            int id = (int)BaseDatos.Ejecutar("INSERT INTO PAC_Persona (Nombre, Apellidos) VALUES (@p0, @p1)", nombre, apellidos);
            BaseDatos.Ejecutar("INSERT INTO TRA_Trabajador (ID) VALUES (@p0)", id);
            // The profile assignment is written only when a profile is given; vigente 0 makes it a
            // non-current assignment, as Eva's is in the licence test.
            if (perfil.HasValue)
                BaseDatos.Ejecutar("INSERT INTO ACC_Persona (IDPersona, IDPerfil, Vigente) VALUES (@p0, @p1, @p2)", id, perfil, vigente);
            return id;
        }

        /// <summary>Abre el perfil con la llamada propia del contenedor (abrir la ficha de una entidad).</summary>
        private FEntidad_PerfilAccesos AbrirPerfil(int id)
        {
            return Ui.Ejecutar(() =>
            {
                // The entity class is looked up by its name, so the window opens the same way any
                // other module would ask for it.
                Contenedor.AbrirVentanaEntidad(Contenedor.ClaseDeEntidad("Entidad_PerfilAccesos"), id);
                // Single fails the test if the call opened no window or left a second profile
                // window open.
                return Contenedor.Ventanas.OfType<FEntidad_PerfilAccesos>().Single();
            });
        }

        private static DataGridViewRow FilaDeLector(Control ventana, int lector)
        {
            // Rows are matched on the hidden reader ID cell. Single makes each lookup also assert
            // that the reader appears exactly once in the grid.
            return Rejilla(ventana, "_GridZonasObligatorias").Rows.Cast<DataGridViewRow>().Single(f => (int)f.Cells["_GridLectores_IDRecurso"].Value == lector);
        }

        [Fact]
        public void PerfilEnBlancoConLectoresDelBuscadorYDeUnaRutaCalendarioYReleGuardado()
        {
            // L-002 and L-003 are reached only through the route, so the saved list proves that
            // both paths (picking one reader, then adding a whole route) end in the same grid.
            int l1 = Lector("L-001"), l2 = Lector("L-002"), l3 = Lector("L-003");
            int calendario = (int)BaseDatos.Ejecutar("INSERT INTO PAC_Calendario (Nombre) VALUES ('Laborables')");
            int ruta = (int)BaseDatos.Ejecutar("INSERT INTO ACC_Ruta (Nombre) VALUES ('Ruta norte')");
            BaseDatos.Ejecutar("INSERT INTO ACC_Ruta_Recurso (IDRuta, IDRecurso) VALUES (@p0, @p1), (@p0, @p2)", ruta, l2, l3);
            FEntidad_PerfilAccesos ventana = AbrirApartado<FEntidad_PerfilAccesos>(10001);

            // Perfil en blanco: no se parte de otro
            Dialogos.Responder<PGFMensaje>(m => m.BotonNo.PerformClick());
            Ui.Ejecutar(() =>
            {
                // New asks whether to start from another profile; the No queued above gives a
                // blank profile.
                ventana.BotonNuevo.PerformClick();
                Escribir(ventana, "_GCPerfil", "Nombre", "Oficinas");
                GestorClase gc = Dialogos.Buscar<GestorClase>(ventana, "_GCPerfil");
                ((CheckBox)gc["AsignableATrabajadores"].Editor).Checked = true;
                ((ComboBox)gc["IDCalendario"].Editor).SelectedIndex = 0;
            });
            // The search answer is queued before the readers panel's New button opens the search
            // window, picking L-001 by serial number.
            ElegirEnBuscador("NSerie", "L-001");
            Ui.Ejecutar(() => Panel(ventana, "_PGLectores").BotonNuevo.PerformClick());
            ElegirEnBuscador("Nombre", "Ruta norte");
            // BotonExtra1 adds every reader of the chosen route, which puts L-002 and L-003 in the
            // grid.
            Ui.Ejecutar(() => Panel(ventana, "_PGLectores").BotonExtra1.PerformClick());
            Ui.Ejecutar(() =>
            {
                // The calendar is set on L-001 only and the relay on L-003 only, so the asserts
                // below can tell each row's values apart: calendars {calendario, null, null},
                // relays {false, false, true}.
                FilaDeLector(ventana, l1).Cells["_GridLectores_Calendario"].Value = calendario;
                FilaDeLector(ventana, l3).Cells["_GridLectores_ActivarReleSecundario"].Value = true;
                ventana.BotonGuardar.PerformClick();
            });
            Assert.Empty(Dialogos.Inesperados);

            // A new context reads what was really saved instead of the window's cached entities.
            using (BDDataContext dc = new BDDataContext())
            {
                ACC_Perfil perfil = dc.ACC_Perfils.Single();
                Assert.Equal("Oficinas", perfil.Nombre);
                Assert.True(perfil.AsignableATrabajadores);
                Assert.Equal(calendario, perfil.IDCalendario);
                var lectores = perfil.ACC_Perfil_Recursos.OrderBy(r => r.IDRecurso).ToList();
                Assert.Equal(new[] { l1, l2, l3 }, lectores.Select(r => r.IDRecurso));
                Assert.Equal(new int?[] { calendario, null, null }, lectores.Select(r => r.IDCalendario));
                Assert.Equal(new bool?[] { false, false, true }, lectores.Select(r => r.ActivarReleSecundario));
            }
        }

        [Fact]
        public void PerfilCopiadoDeOtroConNombrePropioSinUnLectorYTodosConReleSecundario()
        {
            int l1 = Lector("L-001"), l2 = Lector("L-002");
            int calendario = (int)BaseDatos.Ejecutar("INSERT INTO PAC_Calendario (Nombre) VALUES ('Laborables')");
            int origen = Perfil("Origen", true);
            LectorDePerfil(origen, l1, calendario);
            LectorDePerfil(origen, l2);
            FEntidad_PerfilAccesos ventana = AbrirApartado<FEntidad_PerfilAccesos>(10001);

            // Se parte de otro perfil: el diálogo no acepta sin elegirlo
            string aviso = null;
            // The first Aceptar, with no profile chosen, must leave the modal open with
            // DialogResult None and raise the mandatory-field warning. Only then is the first
            // profile picked and Aceptar pressed again.
            bool seguiaAbierto = false;
            Dialogos.Responder<PGFMensaje>(m => m.BotonSi.PerformClick());
            Dialogos.Responder<PGDialogoModal>(d =>
            {
                d.BotonAceptar.PerformClick();
                seguiaAbierto = d.Visible && d.DialogResult == DialogResult.None;
                ((ComboBox)((GestorClase)d.Control)["IDPerfil"].Editor).SelectedIndex = 0;
                d.BotonAceptar.PerformClick();
            });
            // This second PGFMensaje answer catches that warning; the first one answers Yes to the
            // start-from-another-profile question.
            Dialogos.Responder<PGFMensaje>(m => { aviso = m.Mensaje; m.BotonAceptar.PerformClick(); });
            Ui.Ejecutar(() => ventana.BotonNuevo.PerformClick());
            Assert.True(seguiaAbierto);
            Assert.Contains("obligatorio", aviso);
            Assert.Empty(Dialogos.Inesperados);

            // La copia lleva el nombre del origen: no se guarda hasta darle uno propio
            Assert.Equal("Ya existe un perfil de accesos con ese mismo nombre", PulsarConMensaje(ventana.BotonGuardar));
            // After the duplicate-name refusal, the copy is renamed, L-002 is removed, and "all
            // readers use relay 2" is turned on. That makes the relay column read-only and true on
            // every remaining row.
            Ui.Ejecutar(() =>
            {
                Escribir(ventana, "_GCPerfil", "Nombre", "Copia");
                Seleccionar(FilaDeLector(ventana, l2));
                Panel(ventana, "_PGLectores").BotonEliminar.PerformClick();
                ((CheckBox)Dialogos.Buscar<GestorClase>(ventana, "_GCPerfil")["TodosLectoresUsanRele2"].Editor).Checked = true;
                DataGridView rejilla = Rejilla(ventana, "_GridZonasObligatorias");
                Assert.True(rejilla.Columns["_GridLectores_ActivarReleSecundario"].ReadOnly);
                Assert.All(rejilla.Rows.Cast<DataGridViewRow>(), f => Assert.Equal(true, f.Cells["_GridLectores_ActivarReleSecundario"].Value));
                ventana.BotonGuardar.PerformClick();
            });
            Assert.Empty(Dialogos.Inesperados);

            using (BDDataContext dc = new BDDataContext())
            {
                // Expected result: one reader, L-001, which still carries the origin's calendar
                // but now has the relay set. The origin's two rows still have the relay false.
                ACC_Perfil copia = dc.ACC_Perfils.Single(p => p.Nombre == "Copia");
                Assert.True(copia.AsignableATrabajadores && copia.TodosLectoresUsanRele2);
                ACC_Perfil_Recurso lector = copia.ACC_Perfil_Recursos.Single();
                Assert.Equal(l1, lector.IDRecurso);
                Assert.Equal(calendario, lector.IDCalendario);
                Assert.True(lector.ActivarReleSecundario);
                // El origen queda como estaba
                Assert.Equal(2, dc.ACC_Perfils.Single(p => p.ID == origen).ACC_Perfil_Recursos.Count(r => r.ActivarReleSecundario == false));
            }
        }

        [Fact]
        public void PerfilEnUsoNoSeEliminaHastaQuitarSusPersonas()
        {
            int perfil = Perfil("Visitas");
            Trabajador("Ana", "López", perfil);
            // This profile has Temporal = 1 and no calendar; only the non-temporal "Visitas" may
            // show up in the search result.
            BaseDatos.Ejecutar("INSERT INTO ACC_Perfil (Nombre, Temporal) VALUES ('Visitas temporales', 1)");

            // Buscado y abierto desde la ficha: el buscador no ofrece los perfiles temporales
            FEntidad_PerfilAccesos ventana = AbrirApartado<FEntidad_PerfilAccesos>(10001);
            int encontrados = 0;
            Dialogos.Responder<PGVentanaBuscador>(b =>
            {
                b.PanelBusqueda.EditoresDe("Nombre")[0].Text = "Visitas";
                b.PanelBusqueda.EjecutarBusqueda();
                encontrados = b.PanelBusqueda.Resultados.Rows.Count;
                b.BotonAceptar.PerformClick();
            });
            Ui.Ejecutar(() => ventana.BotonBuscar.PerformClick());
            Assert.Equal(1, encontrados);
            DataGridView personas = Rejilla(ventana, "_DGVPersonas");
            Ui.Ejecutar(() =>
            {
                Assert.Equal("Ana López", personas.Rows[0].Cells["Col_Nombre"].Value);
                Assert.Equal("Trabajador", personas.Rows[0].Cells["Col_Tipologia"].Value);
                Seleccionar(personas.Rows[0]);
            });

            // Abrir la ficha de la persona: su módulo no está instalado y el contenedor lo dice
            Dialogos.Responder<PGFMensaje>(m => { Assert.Contains("no está instalado", m.Mensaje); m.BotonAceptar.PerformClick(); });
            // The first context menu item opens the selected person's own record; the message
            // answer above checks what the container reports.
            Ui.Ejecutar(() => personas.ContextMenuStrip.Items[0].PerformClick());

            // Eliminar: se confirma y se rechaza porque tiene personas
            Dialogos.Responder<PGFMensaje>(m => m.BotonSi.PerformClick());
            // The Yes confirms the delete. PulsarConMensaje returns the refusal that follows, and
            // the profile row is still in the database.
            Assert.Equal("No se puede eliminar el perfil seleccionado, tiene personas asignadas.", PulsarConMensaje(ventana.BotonEliminar));
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Perfil WHERE ID = @p0", perfil));

            // Se quita la persona y se guarda; entonces sí se elimina
            Dialogos.Responder<PGFMensaje>(m => m.BotonSi.PerformClick());
            Ui.Ejecutar(() =>
            {
                // Removing Ana from the panel only changes the grid; the ACC_Persona row is gone
                // only after Guardar, which the count below checks.
                Panel(ventana, "_PanelPersonas").BotonEliminar.PerformClick();
                Assert.Equal(0, personas.Rows.Count);
                ventana.BotonGuardar.PerformClick();
            });
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Persona WHERE IDPerfil = @p0", perfil));
            PulsarConMensaje(ventana.BotonEliminar);
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Perfil WHERE ID = @p0", perfil));
            // After a successful delete the window is left with no record loaded.
            Assert.False(ventana.HayRegistro);
            Assert.Empty(Dialogos.Inesperados);
        }

        [Fact]
        public void PersonasAsignadasDesdeLaFichaYLimiteDeUsuariosDeLaLicencia()
        {
            // A ProfaceX reader on the profile makes Guardar write per-reader rows for the
            // profile's people. The two counts below show this happens even for Eva, whose
            // assignment is not current.
            int proface = Lector("PFX-1", PAC_Persona.IDTipoRecursoProfaceX);
            int perfil = Perfil("Plantilla", true);
            LectorDePerfil(perfil, proface);
            // Una persona con la asignación no vigente no cuenta para el límite: se puede guardar
            int antigua = Trabajador("Eva", "Antigua", perfil, 0);
            int luis = Trabajador("Luis", "Pardo"), marta = Trabajador("Marta", "Ruiz");
            int cliente = (int)BaseDatos.Ejecutar("INSERT INTO PAC_Persona (Nombre) VALUES ('Cliente')");
            BaseDatos.Ejecutar("INSERT INTO CLI_Cliente (ID) VALUES (@p0)", cliente);
            FEntidad_PerfilAccesos ventana = AbrirPerfil(perfil);

            // Guardar crea los registros de lector ProfaceX de las personas del perfil
            Ui.Ejecutar(() => ventana.BotonGuardar.PerformClick());
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_LectorPersona WHERE IDRecurso = @p0 AND IDPersona = @p1", proface, antigua));
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_LectorTandaLectores WHERE IDRecurso = @p0 AND IDPersona = @p1", proface, antigua));

            // Ventana de asignación: personas elegidas en el buscador (los tres trabajadores, no el cliente) y fecha de inicio
            string textoBoton = null;
            // The start date is checked exactly in the assignment and history rows, so it must
            // match what the date picker holds.
            DateTime inicio = new DateTime(2026, 1, 1, 8, 0, 0);
            ElegirEnBuscador();
            Dialogos.Responder<PGDialogoModal>(d =>
            {
                GestorClase gc = (GestorClase)d.Control;
                Control boton = gc.Configuracion.OfType<GestorClase.CampoBoton>().Single().Editor;
                ((Button)boton).PerformClick();
                // The picker button's text starts with the number of people chosen. "3 " means the
                // three workers, and never the client, since only PAC_Persona and CLI_Cliente rows
                // exist for it.
                textoBoton = boton.Text;
                DateTimePicker fecha = (DateTimePicker)gc["FechaInicio"].Editor;
                // The date picker is optional: Checked must be set or the value would not be used
                // as FechaInicio.
                fecha.Checked = true;
                fecha.Value = inicio;
                d.BotonAceptar.PerformClick();
            });
            Ui.Ejecutar(() => Panel(ventana, "_PanelPersonas").BotonNuevo.PerformClick());
            Assert.Empty(Dialogos.Inesperados);
            Assert.StartsWith("3 ", textoBoton);
            Ui.Ejecutar(() => Assert.Equal(new[] { "Eva Antigua", "Luis Pardo", "Marta Ruiz" },
                Rejilla(ventana, "_DGVPersonas").Rows.Cast<DataGridViewRow>().Select(f => (string)f.Cells["Col_Nombre"].Value).OrderBy(s => s)));

            // La licencia no admite usuarios: no se guarda nada
            Assert.Equal(Licencia, PulsarConMensaje(ventana.BotonGuardar));
            // The licence refusal leaves only Eva's original ACC_Persona row and no history rows.
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Persona"));
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_HistoricoPerfilPersona"));

            // Tras la comprobación de licencia, el contexto de la ficha guarda la asignación y su histórico
            Ui.Ejecutar(() => ventana.Entidad.DC.SubmitChanges());
            // The data context of the record still holds the pending assignments, so submitting it
            // directly writes them. Luis and Marta each get one current assignment from the chosen
            // date with no end date, and one matching history row.
            foreach (int persona in new[] { luis, marta })
            {
                Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Persona WHERE IDPersona = @p0 AND IDPerfil = @p1 AND Vigente = 1 AND FechaInicio = @p2 AND FechaFin IS NULL", persona, perfil, inicio));
                Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_HistoricoPerfilPersona WHERE IDPersona = @p0 AND IDPerfil = @p1 AND FechaInicio = @p2", persona, perfil, inicio));
            }
            // The client was never offered by the search, so it never receives an assignment.
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Persona WHERE IDPersona = @p0", cliente));
        }
    }
}
