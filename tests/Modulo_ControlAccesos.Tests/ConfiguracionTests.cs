/*
 * Tests the access module's configuration screen from end to end. Each test seeds rows through
 * BaseDatos or a data context, opens the screen as section 10004, and drives its radio buttons,
 * check boxes and organigram on the single UI thread inside Ui.Ejecutar. It then checks what
 * reached PGT_Modulo row 10001 and PREA_Grupo. Modal dialogs the screen raises are answered by
 * responses queued with Dialogos.Responder before the step that opens them. Tests end by asserting
 * that Dialogos.Inesperados is empty, so an unanswered modal fails the test. Two tests also open
 * the monitor (10003) to check that it reads the same saved configuration.
 */
using System.Linq;
using System.Windows.Forms;
using BD;
using ComponentFactory.Krypton.Toolkit;
using Modulo_ControlAccesos.Apartado_Configuracion;
using Modulo_ControlAccesos.Monitor_de_Accesos;
using PAComun;
using PAComun.Controles;
using PGNucleo;
using Xunit;
using Config = PAComun.ModuloGestionAccesos.ModuloGestionAccesos.Configuracion_ModuloAccesos;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>
    /// La pantalla de configuración del módulo (10004): comportamiento ante las llamadas, abrir el vídeo sin
    /// llamada, usar grupos de presencia y el organigrama de grupos, guardados en PGT_Modulo 10001 y en PREA_Grupo.
    /// </summary>
    public class ConfiguracionTests : PruebaConAnfitrion
    {
        #region Ayudas

        /// <summary>
        /// Holds the screen opened by the last Abrir call. Control and Organigrama search inside
        /// it, so Abrir must run before either is used.
        /// </summary>
        private FConfiguracion _Ventana;

        private FConfiguracion Abrir()
        {
            return _Ventana = AbrirApartado<FConfiguracion>(10004);
        }

        /// <summary>
        /// Does a depth-first search by name inside _Ventana and returns null when no control of
        /// that name has type T. A misspelt name therefore surfaces as a NullReferenceException at
        /// the caller. Like every other access to the form, it must run on the UI thread.
        /// </summary>
        private T Control<T>(string nombre) where T : Control
        {
            return Dialogos.Buscar<T>(_Ventana, nombre);
        }

        private ControlOrganigrama Organigrama { get { return Control<ControlOrganigrama>("cOrganigrama"); } }

        /// <summary>
        /// Joins the names of whichever of the three options are checked. The tests expect exactly
        /// one name, such as "RBLanzarVideo"; if none were checked the result would be an empty
        /// string.
        /// </summary>
        private string Opcion()
        {
            return string.Join(",", new[] { "RBLanzarVideo", "RBNoLanzarVideo", "RBLanzarVideoSolo" }.Where(n => Control<RadioButton>(n).Checked));
        }

        /// <summary>
        /// Reads the configuration stored in row 10001 through a fresh data context, so it sees
        /// what was committed rather than the screen's state. First throws if the row is missing,
        /// and the first test expects null before anything has been saved.
        /// </summary>
        private static Config Guardada()
        {
            using (BDDataContext dc = new BDDataContext())
                return (Config)dc.PGT_Modulos.First(m => m.ID == 10001).LeerConfiguracion();
        }

        /// <summary>
        /// Seeds a configuration straight into row 10001 before the screen opens, so a test can
        /// start with groups already in use.
        /// </summary>
        private static void Guardar(Config configuracion)
        {
            using (BDDataContext dc = new BDDataContext())
            {
                dc.PGT_Modulos.First(m => m.ID == 10001).EscribirConfiguracion(configuracion);
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns the group names in alphabetical order as one comma-separated string built by
        /// GROUP_CONCAT, for example "Oficina central,Taller". With no rows the query gives null,
        /// and "" is used instead; string.Join over that single value just turns it into text.
        /// </summary>
        private static string Grupos()
        {
            return string.Join(",", BaseDatos.Valor("SELECT GROUP_CONCAT(Nombre ORDER BY Nombre) FROM PREA_Grupo") ?? "");
        }

        /// <summary>
        /// Creates a person and a worker that share one id: the value returned for the PAC_Persona
        /// insert becomes the TRA_Trabajador key. The surname 'Pruebas' is what the organigram
        /// later shows after the name.
        /// </summary>
        private static long Trabajador(string nombre)
        {
            long id = BaseDatos.Ejecutar("INSERT INTO PAC_Persona (Nombre, Apellidos) VALUES (@p0, 'Pruebas')", nombre);
            BaseDatos.Ejecutar("INSERT INTO TRA_Trabajador (ID) VALUES (@p0)", id);
            return id;
        }

        #endregion

        /// <summary>
        /// Saves one combination through the screen and then checks three readers of it: the stored
        /// row, the monitor and the group list offered when assigning a profile.
        /// </summary>
        [Fact]
        public void LaConfiguracionGuardadaLaVenElMonitorYLaAsignacionDePerfiles()
        {
            long trabajador = Trabajador("Ana");
            BaseDatos.Ejecutar("INSERT INTO ACC_Perfil (Nombre, AsignableATrabajadores) VALUES ('Oficinas', 1)");
            Abrir();
            Ui.Ejecutar(() =>
            {
                // Sin configuración guardada: la de un objeto nuevo (abrir la ventana de vídeo, sin opciones ni grupos)
                Assert.Null(Guardada());
                // RBLanzarVideo is the option shown when nothing is stored, matching a new
                // configuration object.
                Assert.Equal("RBLanzarVideo", Opcion());
                Assert.False(Control<CheckBox>("_CBAbrirVideo").Checked || Control<CheckBox>("_CBUsarGrupos").Checked || Organigrama.Enabled);

                Control<RadioButton>("RBLanzarVideoSolo").Checked = true;
                Control<KryptonCheckBox>("_CBAbrirVideo").Checked = true;
                Control<KryptonCheckBox>("_CBUsarGrupos").Checked = true;
                // Ticking _CBUsarGrupos is what enables the organigram, so the group can only be
                // added after it.
                Assert.True(Organigrama.Enabled);
                Organigrama.NuevoGrupo("Turno A");
                _Ventana.BotonGuardar.PerformClick();
            });
            // Checked right after saving so that an error dialog raised by Guardar is reported
            // here rather than masked by later assertions.
            Assert.Empty(Dialogos.Inesperados);
            Assert.Equal("Turno A", Grupos());
            Config c = Guardada();
            // RBLanzarVideoSolo is stored as LanzarVideo, while RBLanzarVideo maps to
            // LanzarVentanaVideo; the next test walks all three mappings.
            Assert.Equal(Config.ComportamientosdeLlamada.LanzarVideo, c.ComportamientosLlamada);
            Assert.True(c.IniciarStreamVideoSinLlamada && c.UtilizarGruposPresencia);

            // El monitor abre el vídeo solo si no hay otro abierto (3) y permite abrirlo sin llamada
            FSeleccion_Porteros monitor = AbrirApartado<FSeleccion_Porteros>(10003);
            Ui.Ejecutar(() =>
            {
                // The monitor turns LanzarVideo into code 3.
                Assert.Equal(3, monitor.ComportamientoLlamada());
                Assert.True(monitor.AbrirStreamVideoSinLlamada);
            });

            // La asignación de perfil desde la ficha del trabajador ofrece los grupos de presencia
            string[] grupos = null;
            // Queued before the action so it answers the modal the action opens. It lists the
            // items of the editor bound to IDGrupo and then cancels, so no profile is assigned. If
            // the field or combo is missing, grupos stays null and Assert.Contains fails.
            Dialogos.Responder<PGDialogoModal>(d =>
            {
                ComboBox combo = ((GestorClase)d.Control)["IDGrupo"]?.Editor as ComboBox;
                grupos = combo?.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                d.BotonCancelar.PerformClick();
            });
            Ui.Ejecutar(() => Contenedor.EjecutarAccion(typeof(Accion_GestionPerfilAccesosTrabajador), (int)trabajador));
            Assert.Contains("Turno A", grupos);
            Assert.Empty(Dialogos.Inesperados);
        }

        /// <summary>
        /// For each call behaviour, saves through the screen, reloads with Actualizar, and compares
        /// screen, monitor and stored row. It then covers a cleared row and closing with unsaved
        /// changes.
        /// </summary>
        [Fact]
        public void CadaComportamientoYLasOpcionesSeGuardanYSeLeen()
        {
            Abrir();
            FSeleccion_Porteros monitor = AbrirApartado<FSeleccion_Porteros>(10003);
            // Opción de la pantalla, valor guardado y código con el que el monitor decide si abre el vídeo
            var casos = new[]
            {
                ("RBNoLanzarVideo", Config.ComportamientosdeLlamada.NoLanzarVentanaVideo, 2, true),
                ("RBLanzarVideoSolo", Config.ComportamientosdeLlamada.LanzarVideo, 3, false),
                ("RBLanzarVideo", Config.ComportamientosdeLlamada.LanzarVentanaVideo, 1, true),
            };
            // Each case gives the radio button, the enum value it must store, the code the monitor
            // returns and whether to tick _CBAbrirVideo. _CBUsarGrupos is set to the opposite, so
            // each check box is shown to persist on its own.
            foreach (var (opcion, valor, codigo, marcar) in casos)
            {
                Ui.Ejecutar(() =>
                {
                    Control<RadioButton>(opcion).Checked = true;
                    Control<KryptonCheckBox>("_CBAbrirVideo").Checked = marcar;
                    Control<KryptonCheckBox>("_CBUsarGrupos").Checked = !marcar;
                    _Ventana.BotonGuardar.PerformClick();
                    // Actualizar vuelve a leer lo guardado
                    Control<RadioButton>("RBLanzarVideo").Checked = opcion != "RBLanzarVideo";
                    // The flip just before this click makes the screen differ from what was saved,
                    // so the assertions below only pass if the reload restored the stored choice.
                    _Ventana.BotonActualizar.PerformClick();
                    Assert.Equal(opcion, Opcion());
                    Assert.Equal(marcar, Control<CheckBox>("_CBAbrirVideo").Checked);
                    Assert.Equal(!marcar, Control<CheckBox>("_CBUsarGrupos").Checked);
                    // The monitor was opened once before the loop and reflects each save without
                    // being reopened.
                    Assert.Equal(codigo, monitor.ComportamientoLlamada());
                    Assert.Equal(marcar, monitor.AbrirStreamVideoSinLlamada);
                });
                // Read after leaving the UI block, from the database, to confirm that the save was
                // committed.
                Config c = Guardada();
                Assert.Equal(valor, c.ComportamientosLlamada);
                Assert.Equal((marcar, !marcar), (c.IniciarStreamVideoSinLlamada, c.UtilizarGruposPresencia));
            }

            // La fila del módulo sin configuración guardada vuelve a los valores por defecto
            BaseDatos.Ejecutar("UPDATE PGT_Modulo SET Configuracion = NULL WHERE ID = 10001");
            Ui.Ejecutar(() =>
            {
                Control<RadioButton>("RBLanzarVideoSolo").Checked = true;
                Control<KryptonCheckBox>("_CBAbrirVideo").Checked = true;
                // The selections are changed first, so the assertions show that Actualizar
                // replaced them with the defaults.
                _Ventana.BotonActualizar.PerformClick();
                Assert.Equal("RBLanzarVideo", Opcion());
                Assert.False(Control<CheckBox>("_CBAbrirVideo").Checked || Control<CheckBox>("_CBUsarGrupos").Checked);
                // The defaults map to LanzarVentanaVideo, which the monitor reports as code 1.
                Assert.Equal(1, monitor.ComportamientoLlamada());
            });

            // Cerrar con otra opción elegida y sin guardar pregunta si se guarda
            Dialogos.Responder<PGFMensaje>(m => m.BotonSi.PerformClick());
            Ui.Ejecutar(() =>
            {
                Control<RadioButton>("RBNoLanzarVideo").Checked = true;
                // Closing with an unsaved choice raises one PGFMensaje. The queued answer presses
                // Sí, which saves NoLanzarVentanaVideo before the form closes.
                _Ventana.Close();
            });
            // Exactly one answered dialog means the close asked once and nothing else was shown.
            Assert.Single(Dialogos.Vistos);
            Assert.Equal(Config.ComportamientosdeLlamada.NoLanzarVentanaVideo, Guardada().ComportamientosLlamada);
            Assert.Empty(Dialogos.Inesperados);
        }

        /// <summary>
        /// Checks that organigram edits (rename, delete, add) stay in memory until Guardar or until
        /// the close prompt is accepted.
        /// </summary>
        [Fact]
        public void LosGruposDelOrganigramaSeGuardanConLaConfiguracion()
        {
            // Storing UtilizarGruposPresencia = true beforehand is what lets the organigram be
            // enabled and loaded when the screen opens.
            Guardar(new Config { UtilizarGruposPresencia = true });
            long g1 = BaseDatos.Ejecutar("INSERT INTO PREA_Grupo (Nombre) VALUES ('Almacén')");
            BaseDatos.Ejecutar("INSERT INTO PREA_Grupo (Nombre) VALUES ('Oficina')");
            // Luis is marked as responsible (EsResponsable = 1) in Almacén, which the tree shows
            // as a child node ending in "(responsable)".
            BaseDatos.Ejecutar("INSERT INTO PREA_Grupo_Trabajador (IDGrupo, IDTrabajador, EsResponsable) VALUES (@p0, @p1, 1)", g1, Trabajador("Luis"));
            Abrir();
            Ui.Ejecutar(() =>
            {
                // Con los grupos en uso, el organigrama se carga al abrir, con los trabajadores de cada grupo
                Assert.True(Organigrama.Enabled);
                // The names are sorted before comparing because the organigram's order is not
                // asserted.
                Assert.Equal(new[] { "Almacén", "Oficina" }, Organigrama.Grupos.Select(g => g.Nombre).OrderBy(n => n));
                TreeNode almacen = Dialogos.Buscar<TreeView>(Organigrama).Nodes.Cast<TreeNode>().Single(n => n.Text == "Almacén");
                Assert.Equal("Luis Pruebas (responsable)", almacen.Nodes.Cast<TreeNode>().Single().Text);
                // Actualizar descarta el grupo sin guardar: el organigrama se vuelve a cargar del contexto nuevo
                Organigrama.NuevoGrupo("Descartado");
                _Ventana.BotonActualizar.PerformClick();
                Assert.Equal(new[] { "Almacén", "Oficina" }, Organigrama.Grupos.Select(g => g.Nombre).OrderBy(n => n));

                // Rename, delete and add change only the screen's context; Grupos() reads the
                // database, which still has the old names.
                Organigrama.RenombrarGrupo(Organigrama.Grupos.Single(g => g.Nombre == "Oficina"), "Oficina central");
                Organigrama.EliminarGrupo(Organigrama.Grupos.Single(g => g.Nombre == "Almacén"));
                Organigrama.NuevoGrupo("Taller");
                // Nada llega a la base de datos hasta guardar
                Assert.Equal("Almacén,Oficina", Grupos());
                _Ventana.BotonGuardar.PerformClick();
            });
            Assert.Equal("Oficina central,Taller", Grupos());
            // The only membership belonged to Almacén, so deleting that group and saving must
            // leave PREA_Grupo_Trabajador empty.
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM PREA_Grupo_Trabajador"));

            // Cerrar con un grupo nuevo sin guardar pregunta si se guarda
            Dialogos.Responder<PGFMensaje>(m => m.BotonSi.PerformClick());
            Ui.Ejecutar(() =>
            {
                // Leaves an unsaved group so that closing asks; the queued Sí answer stores "Turno
                // de noche".
                Organigrama.NuevoGrupo("Turno de noche");
                _Ventana.Close();
            });
            Assert.Single(Dialogos.Vistos);
            Assert.Equal("Oficina central,Taller,Turno de noche", Grupos());
            Assert.Empty(Dialogos.Inesperados);
        }

        /// <summary>
        /// Unticking the groups option drops pending organigram edits, and re-ticking it reloads
        /// from the database.
        /// </summary>
        [Fact]
        public void QuitarLosGruposDescartaLosCambiosDeGruposSinGuardar()
        {
            Guardar(new Config { UtilizarGruposPresencia = true });
            BaseDatos.Ejecutar("INSERT INTO PREA_Grupo (Nombre) VALUES ('Almacén')");
            Abrir();
            Ui.Ejecutar(() =>
            {
                Organigrama.NuevoGrupo("Taller");
                Organigrama.EliminarGrupo(Organigrama.Grupos.Single(g => g.Nombre == "Almacén"));
                // The new Taller group and the deletion of Almacén are still unsaved when the
                // option is unticked. The organigram becomes disabled and empty.
                Control<KryptonCheckBox>("_CBUsarGrupos").Checked = false;
                Assert.False(Organigrama.Enabled);
                Assert.Empty(Organigrama.Grupos);
                // Al volver a marcarlo, el organigrama muestra lo que hay en la base de datos
                Control<KryptonCheckBox>("_CBUsarGrupos").Checked = true;
                // Only Almacén comes back, showing that both pending edits were discarded.
                Assert.Equal("Almacén", Organigrama.Grupos.Single().Nombre);
                Control<KryptonCheckBox>("_CBUsarGrupos").Checked = false;
                _Ventana.BotonGuardar.PerformClick();
            });
            // Saving with groups off leaves PREA_Grupo untouched and stores
            // UtilizarGruposPresencia as false.
            Assert.Equal("Almacén", Grupos());
            Assert.False(Guardada().UtilizarGruposPresencia);
            Assert.Empty(Dialogos.Inesperados);
        }

        [Fact]
        public void UnFalloAlGuardarMuestraElMensajeDelModulo()
        {
            // Opened while row 10001 still exists; the row is deleted afterwards, so only the save
            // meets the missing row.
            Abrir();
            // Sin la fila del módulo 10001 la configuración no tiene dónde guardarse
            BaseDatos.Ejecutar("DELETE FROM PGT_Modulo WHERE ID = 10001");
            // The error message is closed with Aceptar, and its text is read afterwards from
            // Dialogos.Vistos.
            Dialogos.Responder<PGFMensaje>(m => m.BotonAceptar.PerformClick());
            Ui.Ejecutar(() =>
            {
                Control<KryptonCheckBox>("_CBAbrirVideo").Checked = true;
                _Ventana.BotonGuardar.PerformClick();
            });
            // Single confirms the error message was the only dialog answered.
            Assert.Contains("Error actualizando configuracion en BD", Dialogos.Vistos.Single());
            Assert.Empty(Dialogos.Inesperados);
        }
    }
}
