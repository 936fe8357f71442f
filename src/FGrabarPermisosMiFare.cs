/*
 * Writes a person's id onto a MiFare card through the selected TESA reader and links the matching
 * card resource in the database to that person. Accept checks the reader and the person's
 * migration, then writes the card. It then looks for a resource of type -78 whose configured RFID
 * code equals the code the writer returned. If none is found, it sends an import event to the
 * server, waits, and searches again. The send button checks migration and door access, then sends
 * a synchronisation event for the person.
 */
using Modulo_ControlAccesos.Properties;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PGNucleo;
using PGNucleo.Clases;
using PAComun;
using PAComun.ServicioTesa;
using BD;
using PAComun.ConfiguracionRecursosXML;
using PAComun.Clases.Recursos;
using ComponentFactory.Krypton.Toolkit;

namespace Modulo_ControlAccesos
{
    public partial class FGrabarPermisosMiFare : FTesaMiFareBase
    {
        /// <summary>
        /// Person whose id is written to the card and put in both server events. It is set once by
        /// the constructor.
        /// </summary>
        public int IDPersona { get; set; }
        /// <summary>
        /// Table name that marks worker rows in the migration table, used by
        /// ComprobarUsuarioSePuedeGrabar.
        /// </summary>
        private const string NOMBRE_TABLA_MIGRACION_TRABAJADORES = "_TESA_Trabajador";

        private System.ComponentModel.IContainer components = null;
        private KryptonButton btnEnviarUsuario;

        public FGrabarPermisosMiFare(int idPersona)
        {
            InitializeComponent();

            IDPersona = idPersona;

            // preparar los controles con lo minimo necesario para poder Vificar el funcionamiento de la app por primera vez
            Configurar();
        }
        private static PGLectorTarjeta _LecturaTarjeta = new PGLectorTarjeta();

        /// <summary>
        /// The outer try turns any failure not handled inside into a generic message. Only the
        /// success path at the end sets OK and closes the form, so every early return leaves the
        /// dialog open for another attempt.
        /// </summary>
        private void _BAceptar_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ComprobarLectorSeleccionado())
                    return;

                if (!ComprobarUsuarioSePuedeGrabar())
                    return;

                var config = ConfiguracionLector;

                string codigoMiFareLeido = null;
                try
                {
                    // The writer returns the card's code, which is the key for finding the
                    // resource below. A write failure shows its own message and stops before any
                    // database work.
                    codigoMiFareLeido = Grabador.EscribirUsuario(config.DireccionIP,config.Puerto, IDPersona.ToString());
                }
                catch (Exception exGrabar)
                {
                    PGMessageBox.Error(exGrabar.Message, Resources.Tesa_Titulo_Mensajes);
                    return;
                }

                using (BDDataContext dc = new BDDataContext())
                {
                    // This query is deferred, so each AsEnumerable below runs it anew. The RFID
                    // code is read from each resource's configuration object, so the code
                    // comparison is done in memory over every resource of this type.
                    var recursoMiFare = from r in dc.REC_Recursos
                                        where r.IDTipoRecurso == -78
                                        select r;

                    //primero comprobar si está en la tabla no decargada
                    var recurso = recursoMiFare.AsEnumerable().Select(r => new
                                                                    {
                                                                        r = r,
                                                                        configMiFare = (Dispositivo_MiFare)r.LeerConfiguracion()
                                                                    })
                                            .Select(f => new
                                            {
                                                f.r,
                                                codigoMiFare = f.configMiFare.CodigoRFID
                                            })
                                            .Where(f => f.codigoMiFare == codigoMiFareLeido)
                                            .Select(f => f.r).FirstOrDefault();


                    //si no está puede estar ya descargada
                    if (recurso == null)
                    {
                        // The cursor is kept so it can be restored after the server round trip. If
                        // an exception escapes, the catch below sets the default cursor instead.
                        Cursor cursorActual = Cursor;

                        Cursor = Cursors.WaitCursor;
                        //solicitar info al serivicio
                        var evento = new STEvento_ImportarTarjetaMiFare
                        {
                            IDPersona = IDPersona,
                            CodigoMiFare = codigoMiFareLeido
                        };
                        PGFContenedorCliente.IContenedorCliente.EnviarEventoAlServidor(evento);
                        // Gives the server five seconds to import the card before searching again.
                        // This blocks the UI thread, and if the import takes longer, the second
                        // search finds nothing and the error below is shown.
                        System.Threading.Thread.Sleep(5000);

                        recurso = recursoMiFare.AsEnumerable().Select(r => new
                        {
                            r = r,
                            configMiFare = (Dispositivo_MiFare)r.LeerConfiguracion()
                        })
                                                .Select(f => new
                                                {
                                                    f.r,
                                                    codigoMiFare = f.configMiFare.CodigoRFID
                                                })
                                                .Where(f => f.codigoMiFare == codigoMiFareLeido)
                                                .Select(f => f.r).FirstOrDefault();

                        Cursor = cursorActual;
                    }

                    if (recurso != null)
                    {
                        // First throws if no person has this id, and that exception lands in the
                        // generic catch.
                        var persona = dc.PAC_Personas.First(p => p.ID == IDPersona);

                        // Assignment and save happen only when the card is unassigned or belongs
                        // to someone else. A card already linked to this person is left as it is.
                        if (recurso.PAC_Persona == null || recurso.PAC_Persona.ID != IDPersona)
                        {
                            //asignar recurso a persona:
                            AsignacionRecurso.AsignarRecursoPersona(recurso, persona, true);
                            dc.SubmitChanges();
                        }

                        PGMessageBox.Informar(string.Format(Resources.Tesa_TarjetaGrabadaOK_fmt, codigoMiFareLeido, persona.NombreCompleto)
                                             , Resources.Tesa_Titulo_Mensajes);
                    }
                    else
                    {
                        // The code was written to the card, but no resource matches it even after
                        // the import request.
                        PGMessageBox.Error(string.Format(Resources.Tesa_ErrorNoExisteRecursoTarjetaMiFare_fmt, codigoMiFareLeido), Resources.Tesa_Titulo_Mensajes);
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure not handled above, including database errors, ends here with the
                // generic command message, and the wait cursor is taken off.
                Cursor = Cursors.Default;
                PGMessageBox.Error(Resources.Tesa_ErrorEnviarComandoTS1000, Resources.Tesa_Titulo_Mensajes);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Sends no card data. It only asks the server to resynchronise this person and reports
        /// that sending has begun, without waiting for a result.
        /// </summary>
        private void btnEnviarUsuario_Click(object sender, EventArgs e)
        {
            if (!ComprobarUsuarioSePuedeEnviar())
                return;


            //enviar evento de forzado de sincronización del usuario
            STEvento_SincronizarPersona evento = new STEvento_SincronizarPersona()
            {
                IDPersona = IDPersona
            };
            PGFContenedorCliente.IContenedorCliente.EnviarEventoAlServidor(evento);

            PGMessageBox.Informar(Resources.Tesa_UsuarioComienzoEnvioATesa, Resources.Tesa_Titulo_Mensajes);
        }

        /// <summary>
        /// A card may be written only for a person found in the migration table under the worker
        /// table name with a matching IDQualeto. Otherwise an error is shown and false is returned.
        /// </summary>
        private bool ComprobarUsuarioSePuedeGrabar()
        {
            using (BDDataContext dc = new BDDataContext())
            {
                // The migration row's IDQualeto is compared with the person id.
                bool usuarioMigrado = (from mig in dc.MIG_Migracions
                                       where mig.Tabla == NOMBRE_TABLA_MIGRACION_TRABAJADORES && mig.IDQualeto == IDPersona
                                       select mig).Any();

                if (!usuarioMigrado)
                {
                    PGMessageBox.Error(Resources.Tesa_ErrorElUsuarioNoSeHaMigrado, Resources.Tesa_Titulo_Mensajes);
                    return false;
                  
                }
                
            }

            return true;
        }

        /// <summary>
        /// A person may be sent to the TESA system only if migrated (as for writing a card) and with
        /// access to at least one door through its profile. Otherwise an error is shown and false is returned.
        /// </summary>
        private bool ComprobarUsuarioSePuedeEnviar()
        {
            // Migration is checked first so that its own message shows and the door query is
            // skipped.
            if (!ComprobarUsuarioSePuedeGrabar())
                return false;

            using (BDDataContext dc = new BDDataContext())
            {
                // Any row in the view means the person reaches at least one door. ExecuteQuery
                // sends the {0} placeholder as a SQL parameter.
                bool tieneAcceso = dc.ExecuteQuery<int>("SELECT IDRecurso FROM VACC_Persona_Lector WHERE IDPersona = {0}", IDPersona).Any();

                if (!tieneAcceso)
                {
                    PGMessageBox.Error(Resources.Tesa_ErrorElUsuarioNoTieneAccesoANingunaPuerta, Resources.Tesa_Titulo_Mensajes);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Disposes of designer components only when called through Dispose, not from the
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: fills the header, adds the send button to the panel, and wires the
        /// accept and send click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FGrabarPermisosMiFare));
            this.btnEnviarUsuario = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).BeginInit();
            this.kryptonHeaderGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).BeginInit();
            this.kryptonPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonHeaderGroup1
            // 
            resources.ApplyResources(this.kryptonHeaderGroup1, "kryptonHeaderGroup1");
            this.kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.MultiLine = ComponentFactory.Krypton.Toolkit.InheritBool.True;
            this.kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.kryptonHeaderGroup1.ValuesPrimary.Description = resources.GetString("kryptonHeaderGroup1.ValuesPrimary.Description");
            this.kryptonHeaderGroup1.ValuesPrimary.Heading = resources.GetString("kryptonHeaderGroup1.ValuesPrimary.Heading");
            this.kryptonHeaderGroup1.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("kryptonHeaderGroup1.ValuesPrimary.Image")));
            // 
            // kryptonPanel3
            // 
            this.kryptonPanel3.Controls.Add(this.btnEnviarUsuario);
            resources.ApplyResources(this.kryptonPanel3, "kryptonPanel3");
            // 
            // _BAceptar
            // 
            this._BAceptar.Values.Text = resources.GetString("_BAceptar.Values.Text");
            this._BAceptar.Click += new System.EventHandler(this._BAceptar_Click);
            // 
            // btnEnviarUsuario
            // 
            resources.ApplyResources(this.btnEnviarUsuario, "btnEnviarUsuario");
            this.btnEnviarUsuario.Name = "btnEnviarUsuario";
            this.btnEnviarUsuario.Values.Text = resources.GetString("btnEnviarUsuario.Values.Text");
            this.btnEnviarUsuario.Click += new System.EventHandler(this.btnEnviarUsuario_Click);
            // 
            // FGrabarPermisosMiFare
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FGrabarPermisosMiFare";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).EndInit();
            this.kryptonHeaderGroup1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).EndInit();
            this.kryptonPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
