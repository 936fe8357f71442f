/*
 * Form that lists the access profiles linked to one resource and opens a chosen profile in its own
 * entity window. The caller sets IDRecurso and ContenedorCliente, then calls
 * EscribirDatosEnControles to fill the grid, and each row keeps its profile ID in Tag. The Editar
 * button and a double-click both lead to AbrirEntidad, which reads that Tag.
 */
using System;
using System.Linq;

using PGNucleo;
using PGNucleo.Controles;

using System.Windows.Forms;
using System.Data.Linq;

using BD;

namespace Modulo_ControlAccesos.Clases
{
	public class _FPerfilesDeRecurso : ComponentFactory.Krypton.Toolkit.KryptonForm
	{
		#region Miembros

		private System.ComponentModel.IContainer components;
		private PGNucleo.PGControlPanelGestion _PanelPerfiles;
		private PGNucleo.Controles.PGDataGridEnPanel _DGVPerfiles;
		private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_Perfil;
		private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_Descripcion;
		private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_Calendario;

		public int IDRecurso
		{ get; set; }

		public PGNucleo.PGIContenedorCliente ContenedorCliente
		{ get; set; }

		#endregion

		#region Contructores

		public _FPerfilesDeRecurso()
		{
			InitializeComponent();
		}
		#endregion

		#region Metodos

		public void EscribirDatosEnControles()
		{
			_DGVPerfiles.Rows.Clear();

			// Rows are filled inside the using block because the related profile and calendar
			// records are read through this context.
			using (BDDataContext DC = new BDDataContext())
			{
				REC_Recurso recurso = DC.REC_Recursos.FirstOrDefault(x => x.ID == IDRecurso);

				// An unknown resource leaves the grid empty, since it was cleared above.
				if (recurso == null)
					return;

				foreach (ACC_Perfil_Recurso perfilRecurso in recurso.ACC_Perfil_Recursos)
				{
					DataGridViewRow row = _DGVPerfiles.Rows[_DGVPerfiles.Rows.Add(1)];

					row.Cells[Col_Perfil.Name].Value = perfilRecurso.ACC_Perfil.Nombre;
					row.Cells[Col_Descripcion.Name].Value = perfilRecurso.ACC_Perfil.Descripcion;
					// A link without a calendar gives an empty cell.
					row.Cells[Col_Calendario.Name].Value = perfilRecurso.PAC_Calendario?.Nombre;

					row.Tag = perfilRecurso.IDPerfil;
				}
			}
		}

		#endregion

		#region Callbacks

		private void _PanelPerfiles_BotonEditarPulsado(object sender)
		{
			AbrirEntidad();
		}

		private void _DGVPerfiles_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			AbrirEntidad();
		}

		#endregion

		#region Metodos

		private void AbrirEntidad()
		{
			// Each guard returns silently: nothing selected, no ID in Tag, or no container to open
			// the window in.
			if (_DGVPerfiles.SelectedRows.Count <= 0)
			{ return; }

			if (_DGVPerfiles.SelectedRows[0].Index < 0)
			{ return; }

			if (_DGVPerfiles.SelectedRows[0].Tag == null)
			{ return; }

			if (ContenedorCliente == null)
			{ return; }

			// Tag holds the IDPerfil stored when the row was filled.
			ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_PerfilAccesos"), (int)_DGVPerfiles.SelectedRows[0].Tag);
		}
		#endregion

		#region Diseñador

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(_FPerfilesDeRecurso));
			this._PanelPerfiles = new PGNucleo.PGControlPanelGestion();
			this._DGVPerfiles = new PGNucleo.Controles.PGDataGridEnPanel();
			this.Col_Perfil = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
			this.Col_Descripcion = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
			this.Col_Calendario = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
			this._PanelPerfiles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._DGVPerfiles)).BeginInit();
			this.SuspendLayout();
			// 
			// _PanelPerfiles
			// 
			this._PanelPerfiles.BackColor = System.Drawing.Color.Transparent;
			this._PanelPerfiles.BotonBajarEnabled = false;
			this._PanelPerfiles.BotonBajarTexto = "";
			this._PanelPerfiles.BotonBajarTooltip = "Baja una posición al elemento \r\nseleccionado.";
			this._PanelPerfiles.BotonBajarVisible = false;
			this._PanelPerfiles.BotonEditarEnabled = false;
			this._PanelPerfiles.BotonEditarTexto = "Editar";
			this._PanelPerfiles.BotonEditarTooltip = "Edita el elemento\r\nseleccionado.";
			this._PanelPerfiles.BotonEditarVisible = true;
			this._PanelPerfiles.BotonEliminarEnabled = false;
			this._PanelPerfiles.BotonEliminarTexto = "Eliminar";
			this._PanelPerfiles.BotonEliminarTooltip = "Eliminar el elemento\r\nseleccionado.";
			this._PanelPerfiles.BotonEliminarVisible = false;
			this._PanelPerfiles.BotonExtra1Enabled = true;
			this._PanelPerfiles.BotonExtra1Imagen = ((System.Drawing.Image)(resources.GetObject("_PanelPerfiles.BotonExtra1Imagen")));
			this._PanelPerfiles.BotonExtra1Texto = "(Extra1)";
			this._PanelPerfiles.BotonExtra1Tooltip = "";
			this._PanelPerfiles.BotonExtra1Visible = false;
			this._PanelPerfiles.BotonExtra2Enabled = true;
			this._PanelPerfiles.BotonExtra2Imagen = ((System.Drawing.Image)(resources.GetObject("_PanelPerfiles.BotonExtra2Imagen")));
			this._PanelPerfiles.BotonExtra2Texto = "(Extra2)";
			this._PanelPerfiles.BotonExtra2Tooltip = "";
			this._PanelPerfiles.BotonExtra2Visible = false;
			this._PanelPerfiles.BotonNuevoEnabled = true;
			this._PanelPerfiles.BotonNuevoTexto = "Nuevo";
			this._PanelPerfiles.BotonNuevoTooltip = "Crea un elemento nuevo.";
			this._PanelPerfiles.BotonNuevoVisible = false;
			this._PanelPerfiles.BotonSubirEnabled = false;
			this._PanelPerfiles.BotonSubirTexto = "";
			this._PanelPerfiles.BotonSubirTooltip = "Sube una posición al elemento seleccionado";
			this._PanelPerfiles.BotonSubirVisible = false;
			this._PanelPerfiles.Controls.Add(this._DGVPerfiles);
			this._PanelPerfiles.Descripcion = "";
			this._PanelPerfiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this._PanelPerfiles.Imagen = null;
			this._PanelPerfiles.Location = new System.Drawing.Point(0, 0);
			this._PanelPerfiles.Name = "_PanelPerfiles";
			this._PanelPerfiles.Padding = new System.Windows.Forms.Padding(0, 32, 0, 0);
			this._PanelPerfiles.Size = new System.Drawing.Size(609, 541);
			this._PanelPerfiles.SoloLectura = false;
			this._PanelPerfiles.TabIndex = 0;
			this._PanelPerfiles.Titulo = "Lista de perfiles asociados a un recurso";
			this._PanelPerfiles.BotonEditarPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._PanelPerfiles_BotonEditarPulsado);
			// 
			// _DGVPerfiles
			// 
			this._DGVPerfiles.AllowUserToAddRows = false;
			this._DGVPerfiles.AllowUserToDeleteRows = false;
			this._DGVPerfiles.AllowUserToResizeRows = false;
			this._DGVPerfiles.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this._DGVPerfiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Col_Perfil,
			this.Col_Descripcion,
			this.Col_Calendario});
			this._DGVPerfiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this._DGVPerfiles.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Custom1;
			this._DGVPerfiles.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackgroundCustom1;
			this._DGVPerfiles.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
			this._DGVPerfiles.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
			this._DGVPerfiles.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
			this._DGVPerfiles.Location = new System.Drawing.Point(0, 32);
			this._DGVPerfiles.MultiSelect = false;
			this._DGVPerfiles.Name = "_DGVPerfiles";
			this._DGVPerfiles.ReadOnly = true;
			this._DGVPerfiles.RowHeadersVisible = false;
			this._DGVPerfiles.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this._DGVPerfiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this._DGVPerfiles.Size = new System.Drawing.Size(609, 509);
			this._DGVPerfiles.SuspenderRepintado = false;
			this._DGVPerfiles.TabIndex = 1;
			this._DGVPerfiles.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._DGVPerfiles_CellMouseDoubleClick);
			// 
			// Col_Perfil
			// 
			this.Col_Perfil.HeaderText = "Perfil";
			this.Col_Perfil.Name = "Col_Perfil";
			this.Col_Perfil.ReadOnly = true;
			this.Col_Perfil.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.Col_Perfil.Width = 150;
			// 
			// Col_Descripcion
			// 
			this.Col_Descripcion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Col_Descripcion.HeaderText = "Descripción";
			this.Col_Descripcion.Name = "Col_Descripcion";
			this.Col_Descripcion.ReadOnly = true;
			// 
			// Col_Calendario
			// 
			this.Col_Calendario.HeaderText = "Calendario";
			this.Col_Calendario.Name = "Col_Calendario";
			this.Col_Calendario.ReadOnly = true;
			this.Col_Calendario.Width = 150;
			// 
			// _FPerfilesDeRecurso
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(609, 541);
			this.Controls.Add(this._PanelPerfiles);
			this.Name = "_FPerfilesDeRecurso";
			this.Text = "_FPerfilesDeRecurso";
			this._PanelPerfiles.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._DGVPerfiles)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
