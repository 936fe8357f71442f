namespace Modulo_ControlAccesos.Apartado_PerfilAccesos
{
    partial class FEntidad_PerfilAccesos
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

        #region Código generado por el Diseñador de Windows Forms

        private PGNucleo.GestorClase _GCPerfil;
        private PGNucleo.PGControlPanelGestion _PGLectores;
        private PGNucleo.Controles.PGDataGridEnPanel _GridZonasObligatorias;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_Descripcion;
        private PGNucleo.PGControlPanelGestion _PanelPersonas;
        private PGNucleo.Controles.PGDataGridEnPanel _DGVPersonas;
        private System.Windows.Forms.DataGridViewImageColumn Col_Foto;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_Nombre;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_Tipologia;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_FechaInicio;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_FechaFin;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_IDPerfil;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_IDRecurso;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_NSerie;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_Nombre;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_Tipo;
        private System.Windows.Forms.DataGridViewTextBoxColumn _GridLectores_Zona;
        private System.Windows.Forms.DataGridViewComboBoxColumn _GridLectores_Calendario;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn _GridLectores_ActivarReleSecundario;
        private System.Collections.Generic.List<BD.PAC_Calendario> _BDCalendarios;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEntidad_PerfilAccesos));
            PGNucleo.GestorClase.CampoNumero campoNumero1 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.CampoRotulo campoRotulo1 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoTexto campoTexto1 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoTexto campoTexto2 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoRotulo campoRotulo2 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoCombo campoCombo1 = new PGNucleo.GestorClase.CampoCombo();
            PGNucleo.GestorClase.CampoRotulo campoRotulo3 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoCheck campoCheck1 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck2 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck3 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck4 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoRotulo campoRotulo4 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoCheck campoCheck5 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck6 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoRotulo campoRotulo5 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoCheck campoCheck7 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoNumero campoNumero2 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.OrigenDatos_Objeto origenDatos_Objeto1 = new PGNucleo.GestorClase.OrigenDatos_Objeto();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana1 = new PGNucleo.PGVentana.PGCategoriaVentana();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana2 = new PGNucleo.PGVentana.PGCategoriaVentana();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana3 = new PGNucleo.PGVentana.PGCategoriaVentana();
            this._GCPerfil = new PGNucleo.GestorClase();
            this._PGLectores = new PGNucleo.PGControlPanelGestion();
            this._GridZonasObligatorias = new PGNucleo.Controles.PGDataGridEnPanel();
            this._GridLectores_IDPerfil = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_IDRecurso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_NSerie = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_Nombre = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_Tipo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_Zona = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._GridLectores_Calendario = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._GridLectores_ActivarReleSecundario = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this._PanelPersonas = new PGNucleo.PGControlPanelGestion();
            this._DGVPersonas = new PGNucleo.Controles.PGDataGridEnPanel();
            this.Col_Foto = new System.Windows.Forms.DataGridViewImageColumn();
            this.Col_Nombre = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Col_Tipologia = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Col_FechaInicio = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Col_FechaFin = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).BeginInit();
            this.PanelCategoria1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).BeginInit();
            this.PanelCategoria2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).BeginInit();
            this.PanelCategoria3.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this._GCPerfil)).BeginInit();
            this._PGLectores.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GridZonasObligatorias)).BeginInit();
            this._PanelPersonas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._DGVPersonas)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelCategoria1
            // 
            this.PanelCategoria1.Controls.Add(this._GCPerfil);
            // 
            // PanelCategoria2
            // 
            this.PanelCategoria2.Controls.Add(this._PGLectores);
            // 
            // PanelCategoria3
            // 
            this.PanelCategoria3.Controls.Add(this._PanelPersonas);
            // 
            // _GCPerfil
            // 
            resources.ApplyResources(this._GCPerfil, "_GCPerfil");
            this._GCPerfil.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCPerfil.BackColor = System.Drawing.Color.Transparent;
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
            resources.ApplyResources(campoRotulo2, "campoRotulo2");
            campoRotulo2.Nombre = null;
            campoRotulo2.SeparacionVertical = 3;
            campoRotulo2.Tag = null;
            campoCombo1.DisplayMember = "";
            campoCombo1.EnOrigenDatos = true;
            resources.ApplyResources(campoCombo1, "campoCombo1");
            campoCombo1.Nombre = "IDCalendario";
            campoCombo1.Obligatorio = true;
            campoCombo1.SeparacionVertical = 3;
            campoCombo1.Tag = null;
            campoCombo1.ValueMember = "";
            resources.ApplyResources(campoRotulo3, "campoRotulo3");
            campoRotulo3.Nombre = null;
            campoRotulo3.SeparacionVertical = 3;
            campoRotulo3.Tag = null;
            campoCheck1.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck1, "campoCheck1");
            campoCheck1.MostrarEtiqueta = false;
            campoCheck1.Nombre = "AsignableAClientes";
            campoCheck1.SeparacionVertical = 3;
            campoCheck1.Tag = null;
            campoCheck1.ValorInicial = false;
            campoCheck2.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck2, "campoCheck2");
            campoCheck2.MostrarEtiqueta = false;
            campoCheck2.Nombre = "AsignableATrabajadores";
            campoCheck2.SeparacionVertical = 3;
            campoCheck2.Tag = null;
            campoCheck2.ValorInicial = false;
            campoCheck3.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck3, "campoCheck3");
            campoCheck3.MostrarEtiqueta = false;
            campoCheck3.Nombre = "AsignableAContactos";
            campoCheck3.SeparacionVertical = 3;
            campoCheck3.Tag = null;
            campoCheck3.ValorInicial = false;
            campoCheck4.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck4, "campoCheck4");
            campoCheck4.MostrarEtiqueta = false;
            campoCheck4.Nombre = "AsignableAContrata";
            campoCheck4.SeparacionVertical = 3;
            campoCheck4.Tag = null;
            campoCheck4.ValorInicial = false;
            resources.ApplyResources(campoRotulo4, "campoRotulo4");
            campoRotulo4.Nombre = null;
            campoRotulo4.SeparacionVertical = 3;
            campoRotulo4.Tag = null;
            campoCheck5.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck5, "campoCheck5");
            campoCheck5.MostrarEtiqueta = false;
            campoCheck5.Nombre = "AccesoAZonaPropia";
            campoCheck5.SeparacionVertical = 3;
            campoCheck5.Tag = null;
            campoCheck5.ValorInicial = false;
            campoCheck6.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck6, "campoCheck6");
            campoCheck6.MostrarEtiqueta = false;
            campoCheck6.Nombre = "AccesoAZonasMisClientes";
            campoCheck6.SeparacionVertical = 3;
            campoCheck6.Tag = null;
            campoCheck6.ValorInicial = false;
            resources.ApplyResources(campoRotulo5, "campoRotulo5");
            campoRotulo5.Nombre = null;
            campoRotulo5.SeparacionVertical = 3;
            campoRotulo5.Tag = null;
            campoCheck7.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck7, "campoCheck7");
            campoCheck7.MostrarEtiqueta = false;
            campoCheck7.Nombre = "TodosLectoresUsanRele2";
            campoCheck7.SeparacionVertical = 3;
            campoCheck7.Tag = null;
            campoCheck7.ValorInicial = false;
            campoNumero2.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero2, "campoNumero2");
            campoNumero2.Maximo = null;
            campoNumero2.Minimo = null;
            campoNumero2.Nombre = "CodigoMigracion";
            campoNumero2.PermitirNegativos = false;
            campoNumero2.SeparacionVertical = 3;
            campoNumero2.SeparadorMAC = ':';
            campoNumero2.Tag = null;
            campoNumero2.Tamano = 100;
            campoNumero2.ValorInicial = null;
            this._GCPerfil.Configuracion.Add(campoNumero1);
            this._GCPerfil.Configuracion.Add(campoRotulo1);
            this._GCPerfil.Configuracion.Add(campoTexto1);
            this._GCPerfil.Configuracion.Add(campoTexto2);
            this._GCPerfil.Configuracion.Add(campoRotulo2);
            this._GCPerfil.Configuracion.Add(campoCombo1);
            this._GCPerfil.Configuracion.Add(campoRotulo3);
            this._GCPerfil.Configuracion.Add(campoCheck1);
            this._GCPerfil.Configuracion.Add(campoCheck2);
            this._GCPerfil.Configuracion.Add(campoCheck3);
            this._GCPerfil.Configuracion.Add(campoCheck4);
            this._GCPerfil.Configuracion.Add(campoRotulo4);
            this._GCPerfil.Configuracion.Add(campoCheck5);
            this._GCPerfil.Configuracion.Add(campoCheck6);
            this._GCPerfil.Configuracion.Add(campoRotulo5);
            this._GCPerfil.Configuracion.Add(campoCheck7);
            this._GCPerfil.Configuracion.Add(campoNumero2);
            this._GCPerfil.ImagenCabecera = null;
            this._GCPerfil.MostrarCabecera = true;
            this._GCPerfil.MostrarColumnaChecks = false;
            this._GCPerfil.Name = "_GCPerfil";
            origenDatos_Objeto1.ClaseOrigenString = "BD.ACC_Perfil,BD";
            origenDatos_Objeto1.Objeto = null;
            this._GCPerfil.OrigenDatos = origenDatos_Objeto1;
            this._GCPerfil.SeparacionCabecera = 13;
            this._GCPerfil.SeparacionVertical = 3;
            this._GCPerfil.SoloLectura = false;
            this._GCPerfil.ValorCambiado += new PGNucleo.GestorClase.Delegate_ValorCambiado(this._GCPerfil_ValorCambiado);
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
            this._PGLectores.BotonExtra1Visible = true;
            this._PGLectores.BotonExtra2Enabled = true;
            this._PGLectores.BotonExtra2Imagen = ((System.Drawing.Image)(resources.GetObject("_PGLectores.BotonExtra2Imagen")));
            this._PGLectores.BotonExtra2Visible = false;
            this._PGLectores.BotonNuevoEnabled = true;
            this._PGLectores.BotonNuevoVisible = true;
            this._PGLectores.BotonSubirEnabled = false;
            this._PGLectores.BotonSubirVisible = false;
            this._PGLectores.Controls.Add(this._GridZonasObligatorias);
            this._PGLectores.Imagen = null;
            this._PGLectores.Name = "_PGLectores";
            this._PGLectores.SoloLectura = false;
            this._PGLectores.BotonNuevoPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._PGLectores_BotonNuevoPulsado);
            this._PGLectores.BotonEliminarPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._PGLectores_BotonEliminarPulsado);
            this._PGLectores.BotonExtra1Pulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._PGLectores_BotonExtra1Pulsado);
            // 
            // _GridZonasObligatorias
            // 
            this._GridZonasObligatorias.AllowUserToAddRows = false;
            this._GridZonasObligatorias.AllowUserToDeleteRows = false;
            this._GridZonasObligatorias.AllowUserToResizeRows = false;
            this._GridZonasObligatorias.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._GridZonasObligatorias.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._GridZonasObligatorias.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._GridLectores_IDPerfil,
            this._GridLectores_IDRecurso,
            this._GridLectores_NSerie,
            this._GridLectores_Nombre,
            this._GridLectores_Tipo,
            this._GridLectores_Zona,
            this._GridLectores_Calendario,
            this._GridLectores_ActivarReleSecundario});
            resources.ApplyResources(this._GridZonasObligatorias, "_GridZonasObligatorias");
            this._GridZonasObligatorias.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this._GridZonasObligatorias.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Custom1;
            this._GridZonasObligatorias.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this._GridZonasObligatorias.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._GridZonasObligatorias.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._GridZonasObligatorias.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._GridZonasObligatorias.MultiSelect = false;
            this._GridZonasObligatorias.Name = "_GridZonasObligatorias";
            this._GridZonasObligatorias.ReadOnly = true;
            this._GridZonasObligatorias.RowHeadersVisible = false;
            this._GridZonasObligatorias.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._GridZonasObligatorias.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._GridZonasObligatorias.SuspenderRepintado = false;
            this._GridZonasObligatorias.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this._GridLectores_DataBindingComplete);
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
            resources.ApplyResources(this._GridLectores_NSerie, "_GridLectores_NSerie");
            this._GridLectores_NSerie.Name = "_GridLectores_NSerie";
            this._GridLectores_NSerie.ReadOnly = true;
            // 
            // _GridLectores_Nombre
            // 
            resources.ApplyResources(this._GridLectores_Nombre, "_GridLectores_Nombre");
            this._GridLectores_Nombre.Name = "_GridLectores_Nombre";
            this._GridLectores_Nombre.ReadOnly = true;
            // 
            // _GridLectores_Tipo
            // 
            resources.ApplyResources(this._GridLectores_Tipo, "_GridLectores_Tipo");
            this._GridLectores_Tipo.Name = "_GridLectores_Tipo";
            this._GridLectores_Tipo.ReadOnly = true;
            // 
            // _GridLectores_Zona
            // 
            resources.ApplyResources(this._GridLectores_Zona, "_GridLectores_Zona");
            this._GridLectores_Zona.Name = "_GridLectores_Zona";
            this._GridLectores_Zona.ReadOnly = true;
            // 
            // _GridLectores_Calendario
            // 
            this._GridLectores_Calendario.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this._GridLectores_Calendario, "_GridLectores_Calendario");
            this._GridLectores_Calendario.Name = "_GridLectores_Calendario";
            this._GridLectores_Calendario.ReadOnly = true;
            this._GridLectores_Calendario.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._GridLectores_Calendario.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // _GridLectores_ActivarReleSecundario
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = false;
            this._GridLectores_ActivarReleSecundario.DefaultCellStyle = dataGridViewCellStyle1;
            this._GridLectores_ActivarReleSecundario.FalseValue = null;
            resources.ApplyResources(this._GridLectores_ActivarReleSecundario, "_GridLectores_ActivarReleSecundario");
            this._GridLectores_ActivarReleSecundario.IndeterminateValue = null;
            this._GridLectores_ActivarReleSecundario.Name = "_GridLectores_ActivarReleSecundario";
            this._GridLectores_ActivarReleSecundario.ReadOnly = true;
            this._GridLectores_ActivarReleSecundario.TrueValue = null;
            // 
            // _PanelPersonas
            // 
            resources.ApplyResources(this._PanelPersonas, "_PanelPersonas");
            this._PanelPersonas.BackColor = System.Drawing.Color.Transparent;
            this._PanelPersonas.BotonBajarEnabled = true;
            this._PanelPersonas.BotonBajarVisible = false;
            this._PanelPersonas.BotonEditarEnabled = true;
            this._PanelPersonas.BotonEditarVisible = false;
            this._PanelPersonas.BotonEliminarEnabled = true;
            this._PanelPersonas.BotonEliminarVisible = true;
            this._PanelPersonas.BotonExtra1Enabled = true;
            this._PanelPersonas.BotonExtra1Imagen = ((System.Drawing.Image)(resources.GetObject("_PanelPersonas.BotonExtra1Imagen")));
            this._PanelPersonas.BotonExtra1Visible = false;
            this._PanelPersonas.BotonExtra2Enabled = true;
            this._PanelPersonas.BotonExtra2Imagen = ((System.Drawing.Image)(resources.GetObject("_PanelPersonas.BotonExtra2Imagen")));
            this._PanelPersonas.BotonExtra2Visible = false;
            this._PanelPersonas.BotonNuevoEnabled = true;
            this._PanelPersonas.BotonNuevoVisible = true;
            this._PanelPersonas.BotonSubirEnabled = true;
            this._PanelPersonas.BotonSubirVisible = false;
            this._PanelPersonas.Controls.Add(this._DGVPersonas);
            this._PanelPersonas.Imagen = null;
            this._PanelPersonas.Name = "_PanelPersonas";
            this._PanelPersonas.SoloLectura = false;
            this._PanelPersonas.BotonNuevoPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._PanelPersonas_BotonNuevoPulsado);
            this._PanelPersonas.BotonEliminarPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._PanelPersonas_BotonEliminarPulsado);
            // 
            // _DGVPersonas
            // 
            this._DGVPersonas.AllowUserToAddRows = false;
            this._DGVPersonas.AllowUserToDeleteRows = false;
            this._DGVPersonas.AllowUserToResizeRows = false;
            this._DGVPersonas.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._DGVPersonas.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Col_Foto,
            this.Col_Nombre,
            this.Col_Tipologia,
            this.Col_FechaInicio,
            this.Col_FechaFin});
            resources.ApplyResources(this._DGVPersonas, "_DGVPersonas");
            this._DGVPersonas.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Custom1;
            this._DGVPersonas.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this._DGVPersonas.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._DGVPersonas.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._DGVPersonas.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._DGVPersonas.MultiSelect = false;
            this._DGVPersonas.Name = "_DGVPersonas";
            this._DGVPersonas.ReadOnly = true;
            this._DGVPersonas.RowHeadersVisible = false;
            this._DGVPersonas.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._DGVPersonas.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._DGVPersonas.SuspenderRepintado = false;
            // 
            // Col_Foto
            // 
            resources.ApplyResources(this.Col_Foto, "Col_Foto");
            this.Col_Foto.Name = "Col_Foto";
            this.Col_Foto.ReadOnly = true;
            // 
            // Col_Nombre
            // 
            this.Col_Nombre.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Col_Nombre, "Col_Nombre");
            this.Col_Nombre.Name = "Col_Nombre";
            this.Col_Nombre.ReadOnly = true;
            // 
            // Col_Tipologia
            // 
            resources.ApplyResources(this.Col_Tipologia, "Col_Tipologia");
            this.Col_Tipologia.Name = "Col_Tipologia";
            this.Col_Tipologia.ReadOnly = true;
            // 
            // Col_FechaInicio
            // 
            resources.ApplyResources(this.Col_FechaInicio, "Col_FechaInicio");
            this.Col_FechaInicio.Name = "Col_FechaInicio";
            this.Col_FechaInicio.ReadOnly = true;
            // 
            // Col_FechaFin
            // 
            resources.ApplyResources(this.Col_FechaFin, "Col_FechaFin");
            this.Col_FechaFin.Name = "Col_FechaFin";
            this.Col_FechaFin.ReadOnly = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(pgCategoriaVentana1, "pgCategoriaVentana1");
            pgCategoriaVentana1.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana1.NumPanel = 0;
            pgCategoriaVentana1.Panel = this.PanelCategoria1;
            pgCategoriaVentana1.SoloLectura = false;
            pgCategoriaVentana1.Visible = true;
            resources.ApplyResources(pgCategoriaVentana2, "pgCategoriaVentana2");
            pgCategoriaVentana2.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana2.NumPanel = 1;
            pgCategoriaVentana2.Panel = this.PanelCategoria2;
            pgCategoriaVentana2.SoloLectura = false;
            pgCategoriaVentana2.Visible = true;
            resources.ApplyResources(pgCategoriaVentana3, "pgCategoriaVentana3");
            pgCategoriaVentana3.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana3.NumPanel = 2;
            pgCategoriaVentana3.Panel = this.PanelCategoria3;
            pgCategoriaVentana3.SoloLectura = false;
            pgCategoriaVentana3.Visible = true;
            this.Categorias.Add(pgCategoriaVentana1);
            this.Categorias.Add(pgCategoriaVentana2);
            this.Categorias.Add(pgCategoriaVentana3);
            this.Name = "FEntidad_PerfilAccesos";
            this.Load += new System.EventHandler(this.FEntidad_PerfilAccesos_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).EndInit();
            this.PanelCategoria1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).EndInit();
            this.PanelCategoria2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).EndInit();
            this.PanelCategoria3.ResumeLayout(false);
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
            ((System.ComponentModel.ISupportInitialize)(this._GCPerfil)).EndInit();
            this._PGLectores.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GridZonasObligatorias)).EndInit();
            this._PanelPersonas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._DGVPersonas)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
