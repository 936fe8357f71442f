/*
 * Reads a MiFare card through the selected reader and shows the user and dates stored on it,
 * read-only. Accept checks the reader, calls the card reader and fills the data panel. The panel
 * is hidden whenever a read fails, and each date row is shown only if its text parses as a date.
 */
using Modulo_ControlAccesos.Properties;
using System;
using System.Globalization;
using System.Text;
using PGNucleo;
using PGNucleo.Clases;
using PAComun;
using BD;
using ComponentFactory.Krypton.Toolkit;
using PAComun.ConfiguracionRecursosXML;
using PAComun.ServicioTesa;
using System.Windows.Forms;

namespace Modulo_ControlAccesos
{
    public class FLeerTarjetaMiFareTesa : FTesaMiFareBase
    {
        private System.ComponentModel.IContainer components = null;
        private KryptonPanel panelDatos;
        private KryptonLabel lblFechaExpiracion;
        private KryptonDateTimePicker dtpFechaExpiracion;
        private KryptonLabel lblFechaActivacion;
        private KryptonDateTimePicker dtpFechaActivacion;
        private KryptonLabel kryptonLabel4;
        private KryptonTextBox txtUsuario;

        public FLeerTarjetaMiFareTesa()
        {
            InitializeComponent();

            // preparar los controles con lo minimo necesario para poder Vificar el funcionamiento de la app por primera vez
            Configurar();
        }

        /// <summary>
        /// Runs the base setup first, then gives both pickers the current culture's full date-time
        /// pattern so the time of day also shows. Under en-US, for example, that pattern is dddd,
        /// MMMM d, yyyy h:mm:ss tt.
        /// </summary>
        internal override void ConfigurarControles()
        {
            base.ConfigurarControles();

            dtpFechaExpiracion.Format = dtpFechaActivacion.Format = DateTimePickerFormat.Custom;
            dtpFechaExpiracion.CustomFormat = dtpFechaActivacion.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;

        }

        private void _BAceptar_Click(object sender, EventArgs e)
        {
            if (!ComprobarLectorSeleccionado())
                return;

            var config = ConfiguracionLector;
            
            string usuario;
            string passWord;
            string fechaActivacion;
            string fechaCaducidad;
            try
            {
                // All four values come back as strings. A reader error goes to the catch, which
                // hides any data left from an earlier read.
                Grabador.LeerTarjeta(config.DireccionIP,
                                     config.Puerto,
                                     out passWord,
                                     out usuario,
                                     out fechaActivacion,
                                     out fechaCaducidad);
            }
            catch (Exception ex)
            {
                panelDatos.Visible = false;
                PGMessageBox.Error(ex.Message,Resources.Tesa_Titulo_Mensajes);
                return;
            }

            panelDatos.Visible = true;

            txtUsuario.Text = usuario;


            DateTime dtAux;
            // Parsing uses the current culture. Null, empty or unparsable text hides the label and
            // picker instead of showing the value from a previous read.
            if (DateTime.TryParse(fechaActivacion, out dtAux))
            {
                dtpFechaActivacion.Value = dtAux;
                lblFechaActivacion.Visible = dtpFechaActivacion.Visible = true;
            }
            else
                lblFechaActivacion.Visible = dtpFechaActivacion.Visible = false;

            if (DateTime.TryParse(fechaCaducidad, out dtAux))
            {
                dtpFechaExpiracion.Value = dtAux;
                lblFechaExpiracion.Visible = dtpFechaExpiracion.Visible = true;
            }
            else
                lblFechaExpiracion.Visible = dtpFechaExpiracion.Visible = false;


        }

        private void _BCancelar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the data panel, holding the user box and both date rows, is placed
        /// inside the form's panel, and the user box is read-only.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FLeerTarjetaMiFareTesa));
            this.panelDatos = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.lblFechaExpiracion = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.dtpFechaExpiracion = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.lblFechaActivacion = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.dtpFechaActivacion = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtUsuario = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).BeginInit();
            this.kryptonHeaderGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).BeginInit();
            this.kryptonPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelDatos)).BeginInit();
            this.panelDatos.SuspendLayout();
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
            this.kryptonPanel3.Controls.Add(this.panelDatos);
            resources.ApplyResources(this.kryptonPanel3, "kryptonPanel3");
            // 
            // _BAceptar
            // 
            this._BAceptar.Values.Text = resources.GetString("_BAceptar.Values.Text");
            this._BAceptar.Click += new System.EventHandler(this._BAceptar_Click);
            // 
            // panelDatos
            // 
            this.panelDatos.Controls.Add(this.lblFechaExpiracion);
            this.panelDatos.Controls.Add(this.dtpFechaExpiracion);
            this.panelDatos.Controls.Add(this.lblFechaActivacion);
            this.panelDatos.Controls.Add(this.dtpFechaActivacion);
            this.panelDatos.Controls.Add(this.kryptonLabel4);
            this.panelDatos.Controls.Add(this.txtUsuario);
            resources.ApplyResources(this.panelDatos, "panelDatos");
            this.panelDatos.Name = "panelDatos";
            // 
            // lblFechaExpiracion
            // 
            resources.ApplyResources(this.lblFechaExpiracion, "lblFechaExpiracion");
            this.lblFechaExpiracion.Name = "lblFechaExpiracion";
            this.lblFechaExpiracion.Target = this.dtpFechaExpiracion;
            this.lblFechaExpiracion.Values.Text = resources.GetString("lblFechaExpiracion.Values.Text");
            // 
            // dtpFechaExpiracion
            // 
            resources.ApplyResources(this.dtpFechaExpiracion, "dtpFechaExpiracion");
            this.dtpFechaExpiracion.Name = "dtpFechaExpiracion";
            // 
            // lblFechaActivacion
            // 
            resources.ApplyResources(this.lblFechaActivacion, "lblFechaActivacion");
            this.lblFechaActivacion.Name = "lblFechaActivacion";
            this.lblFechaActivacion.Target = this.dtpFechaActivacion;
            this.lblFechaActivacion.Values.Text = resources.GetString("lblFechaActivacion.Values.Text");
            // 
            // dtpFechaActivacion
            // 
            resources.ApplyResources(this.dtpFechaActivacion, "dtpFechaActivacion");
            this.dtpFechaActivacion.Name = "dtpFechaActivacion";
            // 
            // kryptonLabel4
            // 
            resources.ApplyResources(this.kryptonLabel4, "kryptonLabel4");
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.Target = this.txtUsuario;
            this.kryptonLabel4.Values.Text = resources.GetString("kryptonLabel4.Values.Text");
            // 
            // txtUsuario
            // 
            resources.ApplyResources(this.txtUsuario, "txtUsuario");
            this.txtUsuario.Name = "txtUsuario";
            this.txtUsuario.ReadOnly = true;
            // 
            // FLeerTarjetaMiFareTesa
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FLeerTarjetaMiFareTesa";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).EndInit();
            this.kryptonHeaderGroup1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).EndInit();
            this.kryptonPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelDatos)).EndInit();
            this.panelDatos.ResumeLayout(false);
            this.panelDatos.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
