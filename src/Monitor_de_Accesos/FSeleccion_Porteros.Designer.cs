namespace Modulo_ControlAccesos.Monitor_de_Accesos
{
    partial class FSeleccion_Porteros
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FSeleccion_Porteros));
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana1 = new PGNucleo.PGVentana.PGCategoriaVentana();
            this.panel1 = new System.Windows.Forms.Panel();
            this.kryptonSplitContainer1 = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this._HArbolZonas = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.pgArbolZonas = new PGNucleo.ArbolGenerico.PGArbolGenerico();
            this.kryptonHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.pgGridAccesos = new PGNucleo.Controles.PGDataGridEnPanel();
            this.Info = new PGNucleo.PGDataGridViewColumn_Extra();
            this.boton1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.boton2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.boton3 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.boton4 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.timer_avance = new System.Windows.Forms.Timer(this.components);
            this.kryptonHeader1 = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
            this.bVerLlamdas = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.buttonSpecAny1 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.paVisordePlanos = new PAComun.Zonas.PAVisorPlano();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).BeginInit();
            this.PanelCategoria1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).BeginInit();
            this.kryptonSplitContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).BeginInit();
            this.kryptonSplitContainer1.Panel2.SuspendLayout();
            this.kryptonSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._HArbolZonas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HArbolZonas.Panel)).BeginInit();
            this._HArbolZonas.Panel.SuspendLayout();
            this._HArbolZonas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).BeginInit();
            this.kryptonHeaderGroup1.Panel.SuspendLayout();
            this.kryptonHeaderGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgGridAccesos)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelCategoria1
            // 
            this.PanelCategoria1.Controls.Add(this.paVisordePlanos);
            this.PanelCategoria1.Controls.Add(this.kryptonHeader1);
            this.PanelCategoria1.Controls.Add(this.panel1);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.kryptonSplitContainer1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // kryptonSplitContainer1
            // 
            this.kryptonSplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.kryptonSplitContainer1, "kryptonSplitContainer1");
            this.kryptonSplitContainer1.Name = "kryptonSplitContainer1";
            // 
            // kryptonSplitContainer1.Panel1
            // 
            this.kryptonSplitContainer1.Panel1.Controls.Add(this._HArbolZonas);
            // 
            // kryptonSplitContainer1.Panel2
            // 
            this.kryptonSplitContainer1.Panel2.Controls.Add(this.kryptonHeaderGroup1);
            // 
            // _HArbolZonas
            // 
            resources.ApplyResources(this._HArbolZonas, "_HArbolZonas");
            this._HArbolZonas.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this._HArbolZonas.HeaderVisibleSecondary = false;
            this._HArbolZonas.Name = "_HArbolZonas";
            // 
            // _HArbolZonas.Panel
            // 
            this._HArbolZonas.Panel.Controls.Add(this.pgArbolZonas);
            this._HArbolZonas.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(7);
            this._HArbolZonas.ValuesPrimary.Heading = resources.GetString("_HArbolZonas.ValuesPrimary.Heading");
            this._HArbolZonas.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("_HArbolZonas.ValuesPrimary.Image")));
            // 
            // pgArbolZonas
            // 
            this.pgArbolZonas.AsignacionImagenes = null;
            this.pgArbolZonas.BackColor = System.Drawing.Color.Transparent;
            this.pgArbolZonas.CampoDescripcion = null;
            this.pgArbolZonas.CampoID = null;
            this.pgArbolZonas.CampoObjetoPadre = null;
            this.pgArbolZonas.CampoPosicion = null;
            this.pgArbolZonas.CampoTexto = null;
            resources.ApplyResources(this.pgArbolZonas, "pgArbolZonas");
            this.pgArbolZonas.ListaImagenes = null;
            this.pgArbolZonas.ListaNodosDragDropProhibido = null;
            this.pgArbolZonas.Name = "pgArbolZonas";
            this.pgArbolZonas.NodoRaizMultiple = false;
            this.pgArbolZonas.NodoSeleccionado = null;
            this.pgArbolZonas.PermitirDragNDrop = false;
            this.pgArbolZonas.SoloLectura = false;
            this.pgArbolZonas.SuspenderRepintado = false;
            this.pgArbolZonas.TipoNodo = null;
            this.pgArbolZonas.AntesSeleccionNodo += new PGNucleo.ArbolGenerico.PGArbolGenerico.Delegate_AntesSeleccionNodo(this.PGArbolZonas_AntesSeleccionNodo);
            this.pgArbolZonas.DespuesSeleccionNodo += new PGNucleo.ArbolGenerico.PGArbolGenerico.Delegate_DespuesSeleccionNodo(this.PGArbolZonas_DespuesSeleccionNodo);
            // 
            // kryptonHeaderGroup1
            // 
            resources.ApplyResources(this.kryptonHeaderGroup1, "kryptonHeaderGroup1");
            this.kryptonHeaderGroup1.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this.kryptonHeaderGroup1.HeaderStyleSecondary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
            this.kryptonHeaderGroup1.HeaderVisibleSecondary = false;
            this.kryptonHeaderGroup1.Name = "kryptonHeaderGroup1";
            // 
            // kryptonHeaderGroup1.Panel
            // 
            this.kryptonHeaderGroup1.Panel.Controls.Add(this.pgGridAccesos);
            this.kryptonHeaderGroup1.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(7);
            this.kryptonHeaderGroup1.ValuesPrimary.Heading = resources.GetString("kryptonHeaderGroup1.ValuesPrimary.Heading");
            this.kryptonHeaderGroup1.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("kryptonHeaderGroup1.ValuesPrimary.Image")));
            // 
            // pgGridAccesos
            // 
            this.pgGridAccesos.AllowUserToAddRows = false;
            this.pgGridAccesos.AllowUserToDeleteRows = false;
            this.pgGridAccesos.AllowUserToResizeRows = false;
            this.pgGridAccesos.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.pgGridAccesos.ColumnHeadersVisible = false;
            this.pgGridAccesos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Info,
            this.boton1,
            this.boton2,
            this.boton3,
            this.boton4});
            resources.ApplyResources(this.pgGridAccesos, "pgGridAccesos");
            this.pgGridAccesos.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Custom1;
            this.pgGridAccesos.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.pgGridAccesos.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this.pgGridAccesos.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this.pgGridAccesos.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this.pgGridAccesos.MultiSelect = false;
            this.pgGridAccesos.Name = "pgGridAccesos";
            this.pgGridAccesos.ReadOnly = true;
            this.pgGridAccesos.RowHeadersVisible = false;
            this.pgGridAccesos.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.pgGridAccesos.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.pgGridAccesos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.pgGridAccesos.SuspenderRepintado = false;
            this.pgGridAccesos.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.PGGridAccesos_CellClick);
            this.pgGridAccesos.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.PGGridAccesos_CellContentClick);
            this.pgGridAccesos.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.PGGridAccesos_CellPainting);
            // 
            // Info
            // 
            resources.ApplyResources(this.Info, "Info");
            this.Info.Name = "Info";
            this.Info.ReadOnly = true;
            this.Info.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // boton1
            // 
            resources.ApplyResources(this.boton1, "boton1");
            this.boton1.Name = "boton1";
            this.boton1.ReadOnly = true;
            this.boton1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // boton2
            // 
            resources.ApplyResources(this.boton2, "boton2");
            this.boton2.Name = "boton2";
            this.boton2.ReadOnly = true;
            this.boton2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // boton3
            // 
            resources.ApplyResources(this.boton3, "boton3");
            this.boton3.Name = "boton3";
            this.boton3.ReadOnly = true;
            this.boton3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // boton4
            // 
            resources.ApplyResources(this.boton4, "boton4");
            this.boton4.Name = "boton4";
            this.boton4.ReadOnly = true;
            this.boton4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // timer_avance
            // 
            this.timer_avance.Tick += new System.EventHandler(this.Timer_avance_Tick);
            // 
            // kryptonHeader1
            // 
            this.kryptonHeader1.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this.bVerLlamdas,
            this.buttonSpecAny1});
            resources.ApplyResources(this.kryptonHeader1, "kryptonHeader1");
            this.kryptonHeader1.Name = "kryptonHeader1";
            this.kryptonHeader1.Values.Description = resources.GetString("kryptonHeader1.Values.Description");
            this.kryptonHeader1.Values.Heading = resources.GetString("kryptonHeader1.Values.Heading");
            this.kryptonHeader1.Values.Image = ((System.Drawing.Image)(resources.GetObject("kryptonHeader1.Values.Image")));
            // 
            // bVerLlamdas
            // 
            resources.ApplyResources(this.bVerLlamdas, "bVerLlamdas");
            this.bVerLlamdas.UniqueName = "7A829C3351194B2664AE021D8FD90B35";
            this.bVerLlamdas.Click += new System.EventHandler(this.BVerLlamdas_Click);
            // 
            // buttonSpecAny1
            // 
            resources.ApplyResources(this.buttonSpecAny1, "buttonSpecAny1");
            this.buttonSpecAny1.UniqueName = "ED3ADDC8708D497BFFBF1BCCCE641869";
            this.buttonSpecAny1.Click += new System.EventHandler(this.ButtonSpecAny1_Click);
            // 
            // paVisordePlanos
            // 
            this.paVisordePlanos.AutoAjustar = true;
            this.paVisordePlanos.BackColor = System.Drawing.Color.White;
            this.paVisordePlanos.BDZonaSeleccionada = null;
            resources.ApplyResources(this.paVisordePlanos, "paVisordePlanos");
            this.paVisordePlanos.MostrarBarraControles = true;
            this.paVisordePlanos.Name = "paVisordePlanos";
            this.paVisordePlanos.NoMostrarTitulos = false;
            this.paVisordePlanos.TituloVisor = "Exterior";
            this.paVisordePlanos.OnZonaSeleccionadaCambiada += new PAComun.Zonas.PAVisorPlano.Delegate_OnZonaSeleccionadaCambiada(this.PAVisordePlanos_OnZonaSeleccionadaCambiada);
            // 
            // FSeleccion_Porteros
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(pgCategoriaVentana1, "pgCategoriaVentana1");
            pgCategoriaVentana1.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana1.NumPanel = 0;
            pgCategoriaVentana1.Panel = this.PanelCategoria1;
            pgCategoriaVentana1.SoloLectura = false;
            this.Categorias.Add(pgCategoriaVentana1);
            this.Name = "FSeleccion_Porteros";
            this.Load += new System.EventHandler(this.FSeleccion_Porteros_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).EndInit();
            this.PanelCategoria1.ResumeLayout(false);
            this.PanelCategoria1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).EndInit();
            this.kryptonSplitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).EndInit();
            this.kryptonSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1)).EndInit();
            this.kryptonSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HArbolZonas.Panel)).EndInit();
            this._HArbolZonas.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HArbolZonas)).EndInit();
            this._HArbolZonas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1.Panel)).EndInit();
            this.kryptonHeaderGroup1.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).EndInit();
            this.kryptonHeaderGroup1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pgGridAccesos)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer kryptonSplitContainer1;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HArbolZonas;
        private PGNucleo.ArbolGenerico.PGArbolGenerico pgArbolZonas;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup1;
        private PGNucleo.Controles.PGDataGridEnPanel pgGridAccesos;
        private System.Windows.Forms.Timer timer_avance;
        private PAComun.Zonas.PAVisorPlano paVisordePlanos;
        private ComponentFactory.Krypton.Toolkit.KryptonHeader kryptonHeader1;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny bVerLlamdas;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny1;
        private PGNucleo.PGDataGridViewColumn_Extra Info;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn boton1;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn boton2;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn boton3;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn boton4;
    }
}
