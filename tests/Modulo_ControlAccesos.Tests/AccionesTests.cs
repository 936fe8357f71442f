/*
 * Tests the access-control module's record actions from start to finish. Each test seeds rows with
 * the static SQL helpers and registers answers for the dialogs the action is expected to open. It
 * then runs the action through the host container on the UI thread and checks the captured dialog
 * contents and the resulting tables. The helpers are internal static and imported with using
 * static, so the second class reuses Persona, Perfil, Lector, EnPerfil and Aceptar.
 * AsignacionTrasLicenciaTests opens the assignment window directly, so its saves are not stopped
 * by the license message that ends the first assignment test.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BD;
using PAComun;
using PAComun.ConfiguracionRecursosXML;
using PAComun.ModuloGestionAccesos;
using PGNucleo;
using PGNucleo.Clases.Areas.PGConfigInforme;
using Xunit;
using static Modulo_ControlAccesos.Tests.AccionesTests;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>Acciones sobre fichas de personas y recursos, ejecutadas por el contenedor sobre un ID.</summary>
    public class AccionesTests : PruebaConAnfitrion
    {
        #region Datos

        /// <summary>Persona del tipo indicado (tabla de su ficha) con sus teléfonos fijo, móvil y de trabajo.</summary>
        internal static int Persona(string tabla, string nombre, string fijo = null, string movil = null, string trabajo = null)
        {
            // The person row is inserted first so its generated ID can be reused as the key of the
            // row in tabla (TRA_Trabajador, CLI_Cliente, CON_Contacto and so on). Phones left null
            // are stored as SQL NULL.
            int id = (int)BaseDatos.Ejecutar("INSERT INTO PAC_Persona (Nombre, TelefonoFijo, TelefonoMovil, TelefonoTrabajo) VALUES (@p0, @p1, @p2, @p3)", nombre, fijo, movil, trabajo);
            BaseDatos.Ejecutar("INSERT INTO " + tabla + " (ID) VALUES (@p0)", id);
            return id;
        }

        /// <summary>
        /// asignable is a column name written straight into the SQL and set to 1, so only that
        /// assignability flag is on. Temporal stays NULL unless given; for example,
        /// Perfil("Eventual", "AsignableATrabajadores", 1) stores it as 1. The description is
        /// always "Perfil " plus the name, which the resource profile test expects in its rows.
        /// </summary>
        internal static int Perfil(string nombre, string asignable = "AsignableATrabajadores", int? temporal = null)
        {
            return (int)BaseDatos.Ejecutar("INSERT INTO ACC_Perfil (Nombre, Descripcion, " + asignable + ", Temporal) VALUES (@p0, @p1, 1, @p2)", nombre, "Perfil " + nombre, temporal);
        }

        internal static int Lector(string nserie, int tipo = -21, int? zona = null, object configuracion = null)
        {
            // nserie fills both Nombre and NSerie (@p0 is used twice), so reports showing either
            // column show the same text.
            int id = (int)BaseDatos.Ejecutar("INSERT INTO REC_Recurso (Nombre, NSerie, IDTipoRecurso, IDZona) VALUES (@p0, @p0, @p1, @p2)", nserie, tipo, zona);
            // The configuration is written after the INSERT because it loads the new row by the
            // returned ID, in a separate data context that is submitted at once.
            if (configuracion != null)
                using (BDDataContext dc = new BDDataContext())
                {
                    dc.REC_Recursos.First(r => r.ID == id).EscribirConfiguracion(configuracion);
                    dc.SubmitChanges();
                }
            return id;
        }

        internal static int Zona(string nombre)
        {
            // Each call inserts a new zone type, so every zone gets its own PLA_TipoZona row,
            // referenced through IDTipoZona.
            int tipo = (int)BaseDatos.Ejecutar("INSERT INTO PLA_TipoZona (Nombre) VALUES ('Oficina')");
            return (int)BaseDatos.Ejecutar("INSERT INTO PLA_Zona (Nombre, IDTipoZona) VALUES (@p0, @p1)", nombre, tipo);
        }

        internal static void EnPerfil(int perfil, int lector, int? calendario = null)
        {
            // calendario defaults to NULL, which the resource profile test expects to see as an
            // empty calendar cell.
            BaseDatos.Ejecutar("INSERT INTO ACC_Perfil_Recurso (IDPerfil, IDRecurso, IDCalendario) VALUES (@p0, @p1, @p2)", perfil, lector, calendario);
        }

        private static void Asignado(int persona, int perfil)
        {
            // Links the person to the profile without dates or phone flags.
            BaseDatos.Ejecutar("INSERT INTO ACC_Persona (IDPersona, IDPerfil) VALUES (@p0, @p1)", persona, perfil);
        }

        /// <summary>Lo que muestra el visor de informes: filas, columnas visibles, título, descripción y si hay buscador.</summary>
        private class Visto
        {
            public DataRow[] Filas;
            /// <summary>
            /// Holds only the names of visible grid columns, in grid order, so tests can check both
            /// which columns show and their order.
            /// </summary>
            public string[] Columnas;
            public string Titulo, Descripcion;
            public bool Buscador;
        }

        /// <summary>Ejecuta la acción desde el contenedor sobre el registro y recoge lo que muestra su visor de informes.</summary>
        private Visto Informe<TAccion>(int id)
        {
            // Stays null unless the viewer handler runs.
            Visto visto = null;
            Dialogos.Responder<PGVisorInformes>(v =>
            {
                // The snapshot is taken inside the handler, before v.Close(), while the viewer's
                // table and grid are still populated.
                visto = new Visto
                {
                    Filas = v.Resultados.Rows.Cast<DataRow>().ToArray(),
                    Columnas = v.Rejilla.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).ToArray(),
                    Titulo = v.Titulo, Descripcion = v.Descripcion, Buscador = v.MostrarBuscador
                };
                v.Close();
            });
            // The handler is registered before this call because the viewer opens while the action
            // runs inside Ui.Ejecutar.
            Ui.Ejecutar(() => Contenedor.EjecutarAccion(typeof(TAccion), id));
            Assert.Empty(Dialogos.Inesperados);
            return visto;
        }

        internal static void Aceptar(string texto = null)
        {
            // With texto null, the filter is null and the handler takes a PGFMensaje whatever its
            // text. Otherwise, the message must contain texto. It clicks Aceptar, or Sí when the
            // message has no Aceptar button. For example, Aceptar("no está disponible") answers
            // the missing-SPEC-record message.
            Dialogos.Responder<PGFMensaje>(m => (m.BotonAceptar ?? m.BotonSi).PerformClick(), texto == null ? (Func<PGFMensaje, bool>)null : m => m.Mensaje.Contains(texto));
        }

        #endregion

        #region Asignar perfil desde la ficha

        [Fact]
        public void AsignarPerfilDesdeLaFichaOfreceLosAsignablesYTerminaEnElLimiteDeLicencia()
        {
            int trabajador = Persona("TRA_Trabajador", "Ana");
            // Oficinas is the only profile that is both assignable to workers and not temporal:
            // Visitas sets AsignableAClientes and Eventual is temporal. The combo is expected to
            // list just Oficinas.
            Perfil("Oficinas");
            Perfil("Visitas", "AsignableAClientes");
            Perfil("Eventual", "AsignableATrabajadores", 1);

            string[] perfiles = null;
            Dialogos.Responder<PGDialogoModal>(d =>
            {
                // The dialog's control is a GestorClase, and its IDPerfil editor is a ComboBox.
                // The items are captured before index 0 is chosen, so the test sees the full
                // offered list.
                ComboBox combo = (ComboBox)((GestorClase)d.Control)["IDPerfil"].Editor;
                perfiles = combo.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                combo.SelectedIndex = 0;
                d.BotonAceptar.PerformClick();
            });
            // Accepting the profile leads to a message containing this text. The counts below
            // check that neither ACC_Persona nor the history received a row.
            Aceptar("usuario licenciados");
            Ui.Ejecutar(() => Contenedor.EjecutarAccion(typeof(Accion_GestionPerfilAccesosTrabajador), trabajador));

            Assert.Empty(Dialogos.Inesperados);
            Assert.Equal(0, Dialogos.SinUsar);
            Assert.Equal(new[] { "Oficinas" }, perfiles);
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Persona"));
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_HistoricoPerfilPersona"));
        }

        #endregion

        #region Solicitud de enrolamiento SPEC

        [Fact]
        public void EnrolamientoSPECPideRegistroYLectorYGuardaLaSolicitudAlConfirmar()
        {
            int cliente = Persona("CLI_Cliente", "Luis");
            // Each call reruns the whole action, so the test walks through three outcomes, adding
            // one missing precondition after each.
            Action enrolar = () => Ui.Ejecutar(() => Contenedor.EjecutarAccion(typeof(Accion_Enrolar_Cliente_SPEC), cliente));

            // Sin registro SPEC de la persona
            Aceptar("no está disponible");
            // First stage: the person has no SPEC_Persona row yet, and the action stops with the
            // "no está disponible" message.
            enrolar();
            // 77 is the SPEC-side ID that the confirmation question must quote.
            BaseDatos.Ejecutar("INSERT INTO SPEC_Persona (IDPersona, IDPersonaSPEC) VALUES (@p0, 77)", cliente);

            // Sin lector de enrolamiento (uno SPEC que no enrola no cuenta)
            Lector("SPEC-1", -10, null, new Lector_SPEC { EsLectorParaEnrolar = false });
            Aceptar("lector de enrolamiento por defecto");
            enrolar();

            // Con lector de enrolamiento: se rechaza la confirmación y luego se acepta
            Lector("SPEC-2", -10, Zona("Recepción"), new Lector_SPEC { EsLectorParaEnrolar = true });
            string pregunta = null;
            // Answering No must leave SolicitarEnroll unset, as checked just below. The question
            // text is kept for the later checks on the reader, the zone and the SPEC ID.
            Dialogos.Responder<PGFMensaje>(m => { pregunta = m.Mensaje; m.BotonNo.PerformClick(); });
            enrolar();
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM SPEC_Persona WHERE SolicitarEnroll = 1"));

            Dialogos.Responder<PGFMensaje>(m => m.BotonSi.PerformClick());
            // After Sí, the action confirms with this message, and the request is stored with
            // SolicitarEnroll = 1 for this person only.
            Aceptar("Ahora puede dirigirse al lector");
            enrolar();

            Assert.Empty(Dialogos.Inesperados);
            Assert.Equal(0, Dialogos.SinUsar);
            Assert.Contains("SPEC-2", pregunta);
            Assert.Contains("'Recepción'", pregunta);
            Assert.Contains("'77'", pregunta);
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM SPEC_Persona WHERE SolicitarEnroll = 1 AND IDPersona = @p0", cliente));
        }

        #endregion

        #region Informes de la persona

        [Fact]
        public void InformeDeAccesosDeLaPersonaMuestraSoloSusAccesos()
        {
            int contacto = Persona("CON_Contacto", "Eva"), otro = Persona("CON_Contacto", "Juan");
            int lector = Lector("L-1");
            // Three access records on one reader, two for Eva and one for Juan, so the report must
            // return exactly Eva's two.
            foreach (int p in new[] { contacto, contacto, otro })
                BaseDatos.Ejecutar("INSERT INTO ACC_RegistroAcceso (Fecha, IDPersona, IDRecurso, IDResultado) VALUES (NOW(), @p0, @p1, 1)", p, lector);

            Visto visor = Informe<Accion_Accesos_Contacto>(contacto);
            DataRow[] filas = visor.Filas;

            Assert.Equal(2, filas.Length);
            Assert.All(filas, f => Assert.Equal(contacto, Convert.ToInt32(f["IDPersona"])));
            Assert.Contains("Eva", visor.Titulo);
            Assert.True(visor.Buscador);
        }

        [Fact]
        public void HistoricoDePerfilesDeLaPersonaMuestraSoloSusCambiosDelMasReciente()
        {
            int contrata = Persona("CTA_EmpleadoContrata", "Rosa"), otro = Persona("CTA_EmpleadoContrata", "Pablo");
            int antiguo = Perfil("Obra"), nuevo = Perfil("Almacén");
            string sql = "INSERT INTO ACC_HistoricoPerfilPersona (IDPersona, IDPerfil, FechaAsignacion) VALUES (@p0, @p1, @p2)";
            // Rosa has two assignments and Pablo one. Only Rosa's may appear, the later one first,
            // so the expected order is Almacén, Obra.
            BaseDatos.Ejecutar(sql, contrata, antiguo, new DateTime(2026, 1, 1));
            BaseDatos.Ejecutar(sql, contrata, nuevo, new DateTime(2026, 6, 1));
            BaseDatos.Ejecutar(sql, otro, nuevo, new DateTime(2026, 3, 1));

            Visto visor = Informe<Accion_AsignacionesPerfilEmpleadoContratas>(contrata);
            DataRow[] filas = visor.Filas;

            Assert.Equal(new[] { "Almacén", "Obra" }, filas.Select(f => (string)f["Perfil"]));
            // The visible columns must be exactly these and in this order; any other column in the
            // result must be hidden.
            Assert.Equal(new[] { "FechaAsignacion", "Perfil", "FechaInicio", "FechaFin" }, visor.Columnas);
            Assert.Contains("Rosa", visor.Titulo);
            // The history viewer has no search box, unlike the accesses report.
            Assert.False(visor.Buscador);
        }

        #endregion

        #region Lectores de la persona

        /// <summary>Persona con un perfil de dos lectores (el ProfaceX ya cargado en el lector) y otra con otro perfil.</summary>
        private int PersonaConLectores(string tabla)
        {
            int persona = Persona(tabla, "Marta"), otra = Persona(tabla, "Pedro");
            int perfil = Perfil("Oficinas"), otroPerfil = Perfil("Garaje");
            // PFX-1 has type -800 and the zone Planta 1, which the assigned-readers report must
            // show in its Zona column.
            int profacex = Lector("PFX-1", -800, Zona("Planta 1"));
            EnPerfil(perfil, profacex);
            EnPerfil(perfil, Lector("L-2"));
            // L-3 belongs only to Garaje, which is assigned to Pedro, so it must not appear for
            // Marta.
            EnPerfil(otroPerfil, Lector("L-3"));
            Asignado(persona, perfil);
            Asignado(otra, otroPerfil);
            // Marks PFX-1 as loaded for Marta; L-2 has no such row, so the configuration report
            // shows it as No.
            BaseDatos.Ejecutar("INSERT INTO ACC_LectorPersona (IDRecurso, IDPersona) VALUES (@p0, @p1)", profacex, persona);
            return persona;
        }

        [Fact]
        public void LectoresAsignadosDeLaPersonaSonLosDeSuPerfil()
        {
            int persona = PersonaConLectores("CLI_Cliente");

            Visto visor = Informe<Accion_InformeLectoresAsignados_Cliente>(persona);
            DataRow[] filas = visor.Filas;

            // Serial numbers are sorted before comparing so the report's row order does not
            // matter. L-3 from the other profile must be absent.
            Assert.Equal(new[] { "L-2", "PFX-1" }, filas.Select(f => (string)f["NSerie"]).OrderBy(s => s));
            Assert.Equal("Planta 1", filas.Single(f => (string)f["NSerie"] == "PFX-1")["Zona"]);
            Assert.Equal(new[] { "NSerie", "Descripcion", "Zona" }, visor.Columnas);
        }

        [Fact]
        public void ConfiguracionDeLectoresDelTrabajadorMuestraSiEstaCargadoEnCadaLector()
        {
            int trabajador = PersonaConLectores("TRA_Trabajador");

            Visto visor = Informe<Accion_ConfiguracionLectoresPersonaTrabajador>(trabajador);
            DataRow[] filas = visor.Filas;

            // Each reader is paired with its loaded flag: Sí only for PFX-1, the one with an
            // ACC_LectorPersona row.
            Assert.Equal(new[] { "L-2:No", "PFX-1:Sí" }, filas.Select(f => f["NSerie"] + ":" + f["CargadaEnLector"]).OrderBy(s => s));
            Assert.Contains("CargadaEnLector", visor.Columnas);
            Assert.Contains("control de accesos", visor.Descripcion);
        }

        #endregion

        #region Perfiles de un recurso

        [Fact]
        public void PerfilesDelRecursoMuestranSuCalendarioYEditarAbreElPerfil()
        {
            int lector = Lector("L-9");
            int calendario = (int)BaseDatos.Ejecutar("INSERT INTO PAC_Calendario (Nombre) VALUES ('Laborables')");
            int oficinas = Perfil("Oficinas"), limpieza = Perfil("Limpieza");
            // L-9 has Laborables in Oficinas and no calendar in Limpieza. Limpieza's calendar on
            // L-10 must not leak into L-9's row, so the expected Limpieza row ends empty.
            EnPerfil(oficinas, lector, calendario);
            EnPerfil(limpieza, lector);
            EnPerfil(limpieza, Lector("L-10"), calendario);

            string[] filas = null;
            Dialogos.Responder<PGDialogoModal>(d =>
            {
                DataGridView rejilla = Dialogos.Buscar<DataGridView>(d);
                // Each row becomes "Perfil|Descripcion|Calendario". A null cell concatenates as an
                // empty segment.
                filas = rejilla.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Col_Perfil"].Value + "|" + r.Cells["Col_Descripcion"].Value + "|" + r.Cells["Col_Calendario"].Value).ToArray();
                // Making a cell of the Oficinas row current selects the row that Editar opens.
                rejilla.CurrentCell = rejilla.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Col_Perfil"].Value == "Oficinas").Cells[0];
                Dialogos.Buscar<PGControlPanelGestion>(d).BotonEditar.PerformClick();
                // Cancelling closes the list dialog. The profile window opened by Editar is
                // checked afterwards among the container's windows.
                d.BotonCancelar.PerformClick();
            });
            Ui.Ejecutar(() => Contenedor.EjecutarAccion(typeof(Accion_ListaPerfilesDeRecurso), lector));

            Assert.Empty(Dialogos.Inesperados);
            Assert.Equal(new[] { "Limpieza|Perfil Limpieza|", "Oficinas|Perfil Oficinas|Laborables" }, filas.OrderBy(s => s));
            // Single fails if Editar opened no entity window or more than one.
            PGVentanaEntidad ficha = Ui.Ejecutar(() => Contenedor.Ventanas.OfType<PGVentanaEntidad>().Single());
            Assert.True(ficha.HayRegistro);
            Assert.Equal(oficinas, Ui.Ejecutar(() => ficha.Entidad.ID));
        }

        #endregion
    }

    /// <summary>Tras la comprobación de licencia: la ventana de asignación desde la ficha de la persona, guardando
    /// como lo hace la acción (la licencia de pruebas no deja pasar ninguna asignación).</summary>
    public class AsignacionTrasLicenciaTests : PruebaConAnfitrion
    {
        /// <summary>Abre la ventana como la acción del trabajador, deja al usuario actuar en ella y guarda si se acepta.</summary>
        private static bool Asignar(int idPersona, Action<PGDialogoModal, GestorClase> usuario)
        {
            // Registered before the window is shown, so the test's actions run while it is open.
            Dialogos.Responder<PGDialogoModal>(d => usuario(d, (GestorClase)d.Control));
            return Ui.Ejecutar(() =>
            {
                using (BDDataContext dc = new BDDataContext())
                {
                    PAC_Persona persona = dc.PAC_Personas.First(p => p.ID == idPersona);
                    // The lists and the existing group link come from the same dc as the person,
                    // so the window's edits are tracked there and saved by its SubmitChanges.
                    VentanaAsignacion ventana = new VentanaAsignacion()
                    {
                        Accion = VentanaAsignacion.TipoAccion.AsignacionDesdeFichaPersonal,
                        Persona = persona,
                        ListaPerfiles = dc.ACC_Perfils.ToList(),
                        ListaGrupos = dc.PREA_Grupos.ToList(),
                        GrupoTrabajadorAsignado = dc.PREA_Grupo_Trabajadors.SingleOrDefault(t => t.IDTrabajador == idPersona),
                        DC = dc,
                    };
                    // If the window is not accepted, the method returns false and nothing is
                    // submitted.
                    if (!ventana.Mostrar()) return false;
                    dc.SubmitChanges();
                    // The assignment is saved in two submits: the assignment first, then
                    // CrearRegistroLectorProfaceX followed by a second submit.
                    persona.CrearRegistroLectorProfaceX(dc);
                    dc.SubmitChanges();
                    return true;
                }
            });
        }

        private static void Marcar(GestorClase gc, string campo, bool marcado)
        {
            ((CheckBox)gc[campo].Editor).Checked = marcado;
        }

        [Fact]
        public void GuardaPerfilFechasTelefonoGrupoEHistoricoYQuitarElPerfilBorraLasFechas()
        {
            // Ana has no landline, and her mobile equals Otra Persona's work phone, which sets up
            // the duplicate-phone case.
            int trabajador = Persona("TRA_Trabajador", "Ana", null, "600111222", "910000001");
            Persona("CLI_Cliente", "Otra Persona", null, null, "600111222");
            int perfil = Perfil("Oficinas");
            int profacex = Lector("PFX-1", -800);
            // The profile includes PFX-1, and the test expects an ACC_LectorPersona row for it
            // after saving.
            EnPerfil(perfil, profacex);
            int grupo = (int)BaseDatos.Ejecutar("INSERT INTO PREA_Grupo (Nombre) VALUES ('Turno de mañana')");
            using (BDDataContext dc = new BDDataContext())
            {
                // Turns on UtilizarGruposPresencia in the configuration of module row 10001 before
                // the window opens; the group fields used below rely on this.
                dc.PGT_Modulos.First(m => m.ID == 10001).EscribirConfiguracion(new ModuloGestionAccesos.Configuracion_ModuloAccesos { UtilizarGruposPresencia = true });
                dc.SubmitChanges();
            }
            DateTime inicio = new DateTime(2026, 1, 1, 8, 0, 0), fin = new DateTime(2027, 6, 30, 20, 0, 0);

            // The two message answers match by text, one for each rejected Aceptar: first the
            // landline is ticked with no landline, then the mobile is ticked while it is
            // duplicated.
            Aceptar("no tiene un teléfono fijo");
            Aceptar("repetido con el de:Otra Persona");
            Assert.True(Asignar(trabajador, (d, gc) =>
            {
                ((ComboBox)gc["IDPerfil"].Editor).SelectedIndex = 0;
                Marcar(gc, "AccesoConTelefonoFijo", true);
                d.BotonAceptar.PerformClick();
                Marcar(gc, "AccesoConTelefonoFijo", false);
                Marcar(gc, "AccesoConTelefonoMovil", true);
                d.BotonAceptar.PerformClick();
                Marcar(gc, "AccesoConTelefonoMovil", false);
                Marcar(gc, "AccesoConTelefonoTrabajo", true);
                foreach (var f in new[] { Tuple.Create("FechaInicio", inicio), Tuple.Create("FechaFin", fin) })
                {
                    DateTimePicker fecha = (DateTimePicker)gc[f.Item1].Editor;
                    // Each picker is checked before its value is set, so the dates are saved
                    // instead of being left empty.
                    fecha.Checked = true;
                    fecha.Value = f.Item2;
                }
                ((ComboBox)gc["IDGrupo"].Editor).SelectedIndex = 0;
                Marcar(gc, "ResponsableDeGrupo", true);
                d.BotonAceptar.PerformClick();
            }));

            Assert.Empty(Dialogos.Inesperados);
            Assert.Equal(0, Dialogos.SinUsar);
            // <=> is MySQL's null-safe equality, so this query matches NULL profile and dates when
            // nulls are passed, as in the removal check below.
            string acceso = "SELECT COUNT(*) FROM ACC_Persona WHERE IDPersona = @p0 AND IDPerfil <=> @p1 AND FechaInicio <=> @p2 AND FechaFin <=> @p3" +
                            " AND AccesoConTelefonoFijo = 0 AND AccesoConTelefonoMovil = 0 AND AccesoConTelefonoTrabajo = 1";
            Assert.Equal(1, BaseDatos.Contar(acceso, trabajador, perfil, inicio, fin));
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_HistoricoPerfilPersona WHERE IDPersona = @p0 AND IDPerfil = @p1 AND FechaInicio = @p2 AND FechaFin = @p3", trabajador, perfil, inicio, fin));
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM PREA_Grupo_Trabajador WHERE IDTrabajador = @p0 AND IDGrupo = @p1 AND EsResponsable = 1", trabajador, grupo));
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_LectorPersona WHERE IDPersona = @p0 AND IDRecurso = @p1", trabajador, profacex));

            // Quitar el perfil (Suprimir en la lista) y el grupo: el acceso queda sin perfil ni fechas y sin grupo
            object grupoMostrado = null;
            Assert.True(Asignar(trabajador, (d, gc) =>
            {
                // Reads the group the window loaded from the existing PREA_Grupo_Trabajador row,
                // before it is cleared.
                grupoMostrado = gc["IDGrupo"].Valor;
                ((ComboBox)gc["IDPerfil"].Editor).SelectedIndex = -1;
                ((ComboBox)gc["IDGrupo"].Editor).SelectedIndex = -1;
                d.BotonAceptar.PerformClick();
            }));
            Assert.Equal(grupo, grupoMostrado);
            // After removal, the ACC_Persona row remains but with NULL profile, start and end.
            Assert.Equal(1, BaseDatos.Contar(acceso, trabajador, null, null, null));
            // Removing the profile adds no history row; only the one from the first save remains.
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_HistoricoPerfilPersona"));
            // Clearing the group deletes the worker's group link.
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM PREA_Grupo_Trabajador"));
        }
    }
}
