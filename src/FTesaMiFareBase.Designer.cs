using System;
using System.ComponentModel;
using System.Linq;

namespace Modulo_ControlAccesos
{
    public class FTesaMiFareBase : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal GrabadorTesaLib.GrabadorTesa Grabador;

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        internal PAComun.ConfiguracionRecursosXML.ConfiguracionLectorTarjetasTesa ConfiguracionLector
        {
            get
            {
                return comboLector.SelectedValue as PAComun.ConfiguracionRecursosXML.ConfiguracionLectorTarjetasTesa;
            }
        }
        #region Windows Form Designer generated code
        public FTesaMiFareBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && Grabador != null)
            {
                Grabador.MandarMensaje -= AnotarMensaje;
                Grabador.RecibirMensaje -= AnotarMensaje;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTesaMiFareBase));
            kryptonHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            ListaMensajes = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            Fecha = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DireccionIP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Puerto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Mensaje = new System.Windows.Forms.DataGridViewTextBoxColumn();
            btnAvanzado = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            kryptonPanel3 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            comboLector = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            _BCancelar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            _BAceptar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(kryptonHeaderGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(kryptonHeaderGroup1.Panel)).BeginInit();
            kryptonHeaderGroup1.Panel.SuspendLayout();
            kryptonHeaderGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel1)).BeginInit();
            kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ListaMensajes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(comboLector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel2)).BeginInit();
            kryptonPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonHeaderGroup1
            // 
            kryptonHeaderGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
            kryptonHeaderGroup1.HeaderVisibleSecondary = false;
            kryptonHeaderGroup1.Location = new System.Drawing.Point(0, 0);
            kryptonHeaderGroup1.Name = "kryptonHeaderGroup1";
            // 
            // kryptonHeaderGroup1.Panel
            // 
            kryptonHeaderGroup1.Panel.Controls.Add(kryptonPanel1);
            kryptonHeaderGroup1.Size = new System.Drawing.Size(353, 389);
            kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.MultiLine = ComponentFactory.Krypton.Toolkit.InheritBool.True;
            kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.LongText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
            kryptonHeaderGroup1.TabIndex = 2;
            kryptonHeaderGroup1.ValuesPrimary.Description = "Descripción";
            kryptonHeaderGroup1.ValuesPrimary.Heading = "Cabecera";
            kryptonHeaderGroup1.ValuesPrimary.Image = null;
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(ListaMensajes);
            kryptonPanel1.Controls.Add(btnAvanzado);
            kryptonPanel1.Controls.Add(kryptonPanel3);
            kryptonPanel1.Controls.Add(kryptonLabel1);
            kryptonPanel1.Controls.Add(comboLector);
            kryptonPanel1.Controls.Add(pictureBox2);
            kryptonPanel1.Controls.Add(kryptonPanel2);
            kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            kryptonPanel1.Size = new System.Drawing.Size(351, 340);
            kryptonPanel1.TabIndex = 0;
            // 
            // ListaMensajes
            // 
            ListaMensajes.AllowUserToAddRows = false;
            ListaMensajes.AllowUserToDeleteRows = false;
            ListaMensajes.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ListaMensajes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Fecha, DireccionIP, Puerto, Mensaje });
            ListaMensajes.Location = new System.Drawing.Point(8, 229);
            ListaMensajes.Margin = new System.Windows.Forms.Padding(0);
            ListaMensajes.Name = "ListaMensajes";
            ListaMensajes.ReadOnly = true;
            ListaMensajes.RowHeadersVisible = false;
            ListaMensajes.Size = new System.Drawing.Size(335, 70);
            ListaMensajes.TabIndex = 15;
            ListaMensajes.Visible = false;
            // 
            // Fecha
            // 
            Fecha.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            Fecha.DataPropertyName = "Fecha";
            dataGridViewCellStyle2.NullValue = null;
            Fecha.DefaultCellStyle = dataGridViewCellStyle2;
            Fecha.HeaderText = "Fecha";
            Fecha.Name = "Fecha";
            Fecha.ReadOnly = true;
            Fecha.Width = 67;
            // 
            // DireccionIP
            // 
            DireccionIP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DireccionIP.DataPropertyName = "DireccionIP";
            DireccionIP.HeaderText = "Dirección IP";
            DireccionIP.Name = "DireccionIP";
            DireccionIP.ReadOnly = true;
            DireccionIP.Width = 99;
            // 
            // Puerto
            // 
            Puerto.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            Puerto.DataPropertyName = "Puerto";
            Puerto.HeaderText = "Puerto";
            Puerto.Name = "Puerto";
            Puerto.ReadOnly = true;
            Puerto.Width = 71;
            // 
            // Mensaje
            // 
            Mensaje.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            Mensaje.DataPropertyName = "TextoMensaje";
            Mensaje.HeaderText = "Mensaje";
            Mensaje.Name = "Mensaje";
            Mensaje.ReadOnly = true;
            Mensaje.Width = 80;
            // 
            // btnAvanzado
            // 
            btnAvanzado.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnAvanzado.AutoSize = true;
            btnAvanzado.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnAvanzado.Location = new System.Drawing.Point(172, 201);
            btnAvanzado.Name = "btnAvanzado";
            btnAvanzado.Size = new System.Drawing.Size(176, 25);
            btnAvanzado.TabIndex = 14;
            btnAvanzado.Values.Text = "Mostrar información avanzada";
            btnAvanzado.Click += new System.EventHandler(btnAvanzado_Click);
            // 
            // kryptonPanel3
            // 
            kryptonPanel3.Location = new System.Drawing.Point(3, 105);
            kryptonPanel3.Name = "kryptonPanel3";
            kryptonPanel3.Size = new System.Drawing.Size(345, 91);
            kryptonPanel3.TabIndex = 13;
            // 
            // kryptonLabel1
            // 
            kryptonLabel1.Location = new System.Drawing.Point(6, 3);
            kryptonLabel1.Name = "kryptonLabel1";
            kryptonLabel1.Size = new System.Drawing.Size(102, 20);
            kryptonLabel1.TabIndex = 11;
            kryptonLabel1.Values.Text = "Lector/grabador:";
            // 
            // comboLector
            // 
            comboLector.DropDownWidth = 168;
            comboLector.Location = new System.Drawing.Point(114, 3);
            comboLector.Name = "comboLector";
            comboLector.Size = new System.Drawing.Size(226, 21);
            comboLector.TabIndex = 10;
            comboLector.Text = "kryptonComboBox1";
            // 
            // pictureBox2
            // 
            pictureBox2.BackColor = System.Drawing.Color.Transparent;
            pictureBox2.BackgroundImage = (System.Drawing.Image)resources.GetObject("pictureBox2.BackgroundImage");
            pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            pictureBox2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            pictureBox2.Location = new System.Drawing.Point(106, 29);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(142, 70);
            pictureBox2.TabIndex = 6;
            pictureBox2.TabStop = false;
            // 
            // kryptonPanel2
            // 
            kryptonPanel2.Controls.Add(_BCancelar);
            kryptonPanel2.Controls.Add(_BAceptar);
            kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            kryptonPanel2.Location = new System.Drawing.Point(0, 307);
            kryptonPanel2.Name = "kryptonPanel2";
            kryptonPanel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            kryptonPanel2.Size = new System.Drawing.Size(351, 33);
            kryptonPanel2.TabIndex = 1;
            // 
            // _BCancelar
            // 
            _BCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _BCancelar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _BCancelar.Location = new System.Drawing.Point(53, 3);
            _BCancelar.Name = "_BCancelar";
            _BCancelar.Size = new System.Drawing.Size(125, 25);
            _BCancelar.TabIndex = 1;
            _BCancelar.Values.Text = "Cancelar";
            // 
            // _BAceptar
            // 
            _BAceptar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _BAceptar.Location = new System.Drawing.Point(182, 3);
            _BAceptar.Name = "_BAceptar";
            _BAceptar.Size = new System.Drawing.Size(125, 25);
            _BAceptar.TabIndex = 0;
            _BAceptar.Values.Text = "_BAceptar";
            // 
            // FTesaMiFareBase
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(353, 389);
            Controls.Add(kryptonHeaderGroup1);
            Name = "FTesaMiFareBase";
            Text = "FTesaMiFareBase";
            ((System.ComponentModel.ISupportInitialize)(kryptonHeaderGroup1.Panel)).EndInit();
            kryptonHeaderGroup1.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(kryptonHeaderGroup1)).EndInit();
            kryptonHeaderGroup1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel1)).EndInit();
            kryptonPanel1.ResumeLayout(false);
            kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(ListaMensajes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(comboLector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(kryptonPanel2)).EndInit();
            kryptonPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private void btnAvanzado_Click(object sender, EventArgs e)
        {
            ListaMensajes.Visible = !ListaMensajes.Visible;
        }
        #endregion

        internal virtual void ConfigurarControles()
        {
            this.ActiveControl = this._BCancelar;

            using var dc = new BD.BDDataContext();
            var lectores = dc.REC_Recursos
                        .Where(rec => rec.IDTipoRecurso == -600)
                        .AsEnumerable()
                        .Select(r => new { r, configLector = (PAComun.ConfiguracionRecursosXML.ConfiguracionLectorTarjetasTesa)PAComun.ExtensionBD.LeerConfiguracion(r) })
                        .Select(e => new { ID = e.r.ID, Texto = $"{e.r.Nombre} ({e.configLector.DireccionIP}:{e.configLector.Puerto})", Configuracion = e.configLector })
                        .ToList();
            comboLector.DataSource = lectores;
            comboLector.ValueMember = "Configuracion";
            comboLector.DisplayMember = "Texto";

            comboLector.SelectedIndex = lectores
                .FindIndex(r => r.Configuracion.DireccionIP == PGNucleo.PGUtilidades.IPLocal);

            ListaMensajes.AutoGenerateColumns = false;
            ListaMensajes.DataSource = mensajesLog;
        }

        private BindingList<MensajeLog> mensajesLog;

        internal void Configurar()
        {
            ConfigurarGrabador();
            ConfigurarControles();
        }

        private void ConfigurarGrabador()
        {
            Grabador = GrabadorTesaLib.GrabadorTesa.Instancia;
            mensajesLog = new BindingList<MensajeLog>();
            Grabador.MandarMensaje += AnotarMensaje;
            Grabador.RecibirMensaje += AnotarMensaje;
        }

        private void AnotarMensaje(string direccionIP, int puerto, byte[] mensaje)
        {
            mensajesLog.Add(new MensajeLog() { DireccionIP = direccionIP, Puerto = puerto, Mensaje = mensaje, Fecha = DateTime.Now });
        }
        public ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _BCancelar;
        public ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel3;
        public ComponentFactory.Krypton.Toolkit.KryptonButton _BAceptar;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView ListaMensajes;
        private System.Windows.Forms.DataGridViewTextBoxColumn Fecha;
        private System.Windows.Forms.DataGridViewTextBoxColumn DireccionIP;
        private System.Windows.Forms.DataGridViewTextBoxColumn Puerto;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mensaje;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnAvanzado;

        internal bool ComprobarLectorSeleccionado()
        {
            if (comboLector.SelectedItem == null)
            {
                PGNucleo.PGMessageBox.Avisar(global::Modulo_ControlAccesos.Properties.Resources.Tesa_FaltaSeleccionarLector_Mensaje, global::Modulo_ControlAccesos.Properties.Resources.Tesa_Titulo_Mensajes);
                return false;
            }
            return true;
        }

        private class MensajeLog
        {
            public DateTime Fecha { get; set; }
            public byte[] Mensaje { get; set; }
            public string DireccionIP { get; set; }
            public int Puerto { get; set; }
            public string TextoMensaje { get { return GrabadorTesaLib.GrabadorTesa.GetString(Mensaje); } }
        }
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboLector;
        private System.Windows.Forms.PictureBox pictureBox2;
    }

}
