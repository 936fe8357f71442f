namespace Modulo_ControlAccesos.Apartado_RutaAccesos
{
    partial class FEntidad_RutaAccesos
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEntidad_RutaAccesos));
            PGNucleo.GestorClase.CampoNumero campoNumero1 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.CampoRotulo campoRotulo1 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoTexto campoTexto1 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoTexto campoTexto2 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.OrigenDatos_Objeto origenDatos_Objeto1 = new PGNucleo.GestorClase.OrigenDatos_Objeto();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana1 = new PGNucleo.PGVentana.PGCategoriaVentana();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana2 = new PGNucleo.PGVentana.PGCategoriaVentana();
            this._GCRuta = new PGNucleo.GestorClase();
            this._PGLectores = new PGNucleo.PGControlPanelGestion();
            this._GridLectores = new PGNucleo.Controles.PGDataGridEnPanel();
            this._GridLectores_IDPerfil = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_IDRecurso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_NSerie = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_Nombre = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_Tipo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_Zona = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).BeginInit();
            this.PanelCategoria1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).BeginInit();
            this.PanelCategoria2.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this._GCRuta)).BeginInit();
            this._PGLectores.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GridLectores)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelCategoria1
            // 
            this.PanelCategoria1.Controls.Add(this._GCRuta);
            // 
            // PanelCategoria2
            // 
            this.PanelCategoria2.Controls.Add(this._PGLectores);
            // 
            // _GCRuta
            // 
            resources.ApplyResources(this._GCRuta, "_GCRuta");
            this._GCRuta.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCRuta.BackColor = System.Drawing.Color.Transparent;
            campoNumero1.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero1, "campoNumero1");
            campoNumero1.Maximo = null;
            campoNumero1.Minimo = null;
            campoNumero1.Nombre = "ID";
            campoNumero1.SeparacionVertical = 3;
            campoNumero1.SeparadorMAC = ':';
            campoNumero1.Tag = null;
            campoNumero1.ValorInicial = null;
            campoNumero1.Visible = false;
            resources.ApplyResources(campoRotulo1, "campoRotulo1");
            campoRotulo1.Nombre = null;
            campoRotulo1.SeparacionVertical = 3;
            campoRotulo1.Tag = null;
            campoTexto1.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto1, "campoTexto1");
            campoTexto1.Nombre = "Nombre";
            campoTexto1.Obligatorio = true;
            campoTexto1.SeparacionVertical = 3;
            campoTexto1.SeparadorMAC = ':';
            campoTexto1.Tag = null;
            campoTexto1.Tamano = 50;
            campoTexto1.ValorInicial = null;
            campoTexto2.Altura = 150;
            campoTexto2.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto2, "campoTexto2");
            campoTexto2.MultiLinea = true;
            campoTexto2.Nombre = "Descripcion";
            campoTexto2.SeparacionVertical = 3;
            campoTexto2.SeparadorMAC = ':';
            campoTexto2.Tag = null;
            campoTexto2.ValorInicial = null;
            this._GCRuta.Configuracion.Add(campoNumero1);
            this._GCRuta.Configuracion.Add(campoRotulo1);
            this._GCRuta.Configuracion.Add(campoTexto1);
            this._GCRuta.Configuracion.Add(campoTexto2);
            this._GCRuta.ImagenCabecera = null;
            this._GCRuta.MostrarCabecera = true;
            this._GCRuta.MostrarColumnaChecks = false;
            this._GCRuta.Name = "_GCRuta";
            origenDatos_Objeto1.ClaseOrigenString = "BD.ACC_Ruta,BD";
            origenDatos_Objeto1.Objeto = null;
            this._GCRuta.OrigenDatos = origenDatos_Objeto1;
            this._GCRuta.SeparacionCabecera = 13;
            this._GCRuta.SeparacionVertical = 3;
            this._GCRuta.SoloLectura = false;
            // 
            // _PGLectores
            // 
            resources.ApplyResources(this._PGLectores, "_PGLectores");
            this._PGLectores.BackColor = System.Drawing.Color.Transparent;
            this._PGLectores.BotonBajarEnabled = false;
            this._PGLectores.BotonBajarVisible = false;
            this._PGLectores.BotonEditarEnabled = false;
            this._PGLectores.BotonEditarVisible = false;
            this._PGLectores.BotonEliminarEnabled = false;
            this._PGLectores.BotonEliminarVisible = true;
            this._PGLectores.BotonExtra1Enabled = true;
            this._PGLectores.BotonExtra1Imagen = ((System.Drawing.Image)(resources.GetObject("_PGLectores.BotonExtra1Imagen")));
            this._PGLectores.BotonExtra1Visible = false;
            this._PGLectores.BotonExtra2Enabled = true;
            this._PGLectores.BotonExtra2Imagen = ((System.Drawing.Image)(resources.GetObject("_PGLectores.BotonExtra2Imagen")));
            this._PGLectores.BotonExtra2Visible = false;
            this._PGLectores.BotonNuevoEnabled = true;
            this._PGLectores.BotonNuevoVisible = true;
            this._PGLectores.BotonSubirEnabled = false;
            this._PGLectores.BotonSubirVisible = false;
            this._PGLectores.Controls.Add(this._GridLectores);
            this._PGLectores.Imagen = null;
            this._PGLectores.Name = "_PGLectores";
            this._PGLectores.SoloLectura = false;
            this._PGLectores.BotonNuevoPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._PGLectores_BotonNuevoPulsado);
            this._PGLectores.BotonEliminarPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._PGLectores_BotonEliminarPulsado);
            // 
            // _GridLectores
            // 
            this._GridLectores.AllowUserToAddRows = false;
            this._GridLectores.AllowUserToDeleteRows = false;
            this._GridLectores.AllowUserToResizeRows = false;
            this._GridLectores.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._GridLectores.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._GridLectores.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._GridLectores_IDPerfil,
            this._GridLectores_IDRecurso,
            this._GridLectores_NSerie,
            this._GridLectores_Nombre,
            this._GridLectores_Tipo,
            this._GridLectores_Zona});
            resources.ApplyResources(this._GridLectores, "_GridLectores");
            this._GridLectores.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Custom1;
            this._GridLectores.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackgroundCustom1;
            this._GridLectores.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._GridLectores.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._GridLectores.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._GridLectores.MultiSelect = false;
            this._GridLectores.Name = "_GridLectores";
            this._GridLectores.ReadOnly = true;
            this._GridLectores.RowHeadersVisible = false;
            this._GridLectores.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._GridLectores.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._GridLectores.SuspenderRepintado = false;
            this._GridLectores.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this._GridLectores_DataBindingComplete);
            // 
            // _GridLectores_IDPerfil
            // 
            this._GridLectores_IDPerfil.DataPropertyName = "IDPerfil";
            resources.ApplyResources(this._GridLectores_IDPerfil, "_GridLectores_IDPerfil");
            this._GridLectores_IDPerfil.Name = "_GridLectores_IDPerfil";
            this._GridLectores_IDPerfil.ReadOnly = true;
            // 
            // _GridLectores_IDRecurso
            // 
            this._GridLectores_IDRecurso.DataPropertyName = "IDRecurso";
            resources.ApplyResources(this._GridLectores_IDRecurso, "_GridLectores_IDRecurso");
            this._GridLectores_IDRecurso.Name = "_GridLectores_IDRecurso";
            this._GridLectores_IDRecurso.ReadOnly = true;
            // 
            // _GridLectores_NSerie
            // 
            this._GridLectores_NSerie.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this._GridLectores_NSerie, "_GridLectores_NSerie");
            this._GridLectores_NSerie.Name = "_GridLectores_NSerie";
            this._GridLectores_NSerie.ReadOnly = true;
            // 
            // _GridLectores_Nombre
            // 
            this._GridLectores_Nombre.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this._GridLectores_Nombre, "_GridLectores_Nombre");
            this._GridLectores_Nombre.Name = "_GridLectores_Nombre";
            this._GridLectores_Nombre.ReadOnly = true;
            // 
            // _GridLectores_Tipo
            // 
            this._GridLectores_Tipo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this._GridLectores_Tipo, "_GridLectores_Tipo");
            this._GridLectores_Tipo.Name = "_GridLectores_Tipo";
            this._GridLectores_Tipo.ReadOnly = true;
            // 
            // _GridLectores_Zona
            // 
            this._GridLectores_Zona.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this._GridLectores_Zona, "_GridLectores_Zona");
            this._GridLectores_Zona.Name = "_GridLectores_Zona";
            this._GridLectores_Zona.ReadOnly = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // 
            // pgCategoriaVentana1
            // 
            resources.ApplyResources(pgCategoriaVentana1, "pgCategoriaVentana1");
            pgCategoriaVentana1.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana1.NumPanel = 0;
            pgCategoriaVentana1.Panel = this.PanelCategoria1;
            pgCategoriaVentana1.SoloLectura = false;
            // 
            // pgCategoriaVentana2
            // 
            resources.ApplyResources(pgCategoriaVentana2, "pgCategoriaVentana2");
            pgCategoriaVentana2.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana2.NumPanel = 1;
            pgCategoriaVentana2.Panel = this.PanelCategoria2;
            pgCategoriaVentana2.SoloLectura = false;
            // 
            // FEntidad_RutaAccesos
            // 
            this.Categorias.Add(pgCategoriaVentana1);
            this.Categorias.Add(pgCategoriaVentana2);
            this.Name = "FEntidad_RutaAccesos";
            this.Load += new System.EventHandler(this.FEntidad_RutaAccesos_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).EndInit();
            this.PanelCategoria1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).EndInit();
            this.PanelCategoria2.ResumeLayout(false);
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
            ((System.ComponentModel.ISupportInitialize)(this._GCRuta)).EndInit();
            this._PGLectores.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GridLectores)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private PGNucleo.GestorClase _GCRuta;
        private PGNucleo.PGControlPanelGestion _PGLectores;
        private PGNucleo.Controles.PGDataGridEnPanel _GridLectores;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_IDRuta;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_IDRecurso;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_IDPerfil;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_NSerie;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_Nombre;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_Tipo;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_Zona;
    }
}
