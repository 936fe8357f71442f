/*
 * Loads, edits and saves the access-control module's settings, which are stored on the module row
 * with ID 10001, and optionally lets the user edit presence groups in an organigram tree. Cargar
 * creates the shared BDDataContext and fills the controls from the stored settings. Ticking the
 * groups checkbox loads the groups into the tree and hooks its new and deleted events, which queue
 * inserts and deletes on that same context. SetConfigModulo writes the options back and submits
 * every pending change together. HayDatosModificados compares the context's change set and the
 * controls against the stored settings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BD;
using PGNucleo;
using ComponentFactory.Krypton.Toolkit;
using System.Linq;
using PAComun.Controles;
using PAComun;
using PAComun.ModuloGestionAccesos;
using System.Data.Linq;
using System.Collections.Generic;
using Modulo_ControlAccesos.Properties;

namespace Modulo_ControlAccesos.Apartado_Configuracion
{
	public class FConfiguracion : PGVentanaConfiguracion, PGIFormularioConfiguracion
	{
		/// <summary>
		/// True while the three tree handlers are subscribed, so they are added and removed exactly
		/// once.
		/// </summary>
		private bool _OrganigramaCargado;

		/// <summary>
		/// Shared context owned by the form and disposed in Dispose. Group edits stay pending in it
		/// until SetConfigModulo submits.
		/// </summary>
		private BDDataContext _DC;

		private List<PREA_Grupo> _ListaGrupos = new List<PREA_Grupo>();

		private ControlOrganigrama cOrganigrama;

		private GroupBox gOpciones;

		private KryptonRadioButton RBLanzarVideoSolo;

		private KryptonRadioButton RBNoLanzarVideo;

		private KryptonRadioButton RBLanzarVideo;

		private KryptonCheckBox _CBUsarGrupos;

		private KryptonHeader _Header;

		private KryptonCheckBox _CBAbrirVideo;

		private KryptonHeader kryptonHeader1;

		private IContainer components;

		public FConfiguracion()
		{
			// When the flag is off, no controls are created and every control field stays null.
			if (!PGVentana.InicializarComponentes)
			{
				return;
			}
			InitializeComponent();
		}

		/// <summary>
		/// First throws if no module row has ID 10001. A null stored configuration falls back to a
		/// new default object, so the controls still get values.
		/// </summary>
		private void GetConfigModulo(BDDataContext dc)
		{
			ModuloGestionAccesos.Configuracion_ModuloAccesos configuracion = (ModuloGestionAccesos.Configuracion_ModuloAccesos)dc.PGT_Modulos.First((PGT_Modulo x) => x.ID == 10001).LeerConfiguracion();
			if (configuracion == null)
			{
				configuracion = new ModuloGestionAccesos.Configuracion_ModuloAccesos();
			}
			// A value outside these three cases leaves the radio buttons as the designer set them.
			switch (configuracion.ComportamientosLlamada)
			{
			case ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.LanzarVentanaVideo:
				RBLanzarVideo.Checked = true;
				break;
			case ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.NoLanzarVentanaVideo:
				RBNoLanzarVideo.Checked = true;
				break;
			case ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.LanzarVideo:
				RBLanzarVideoSolo.Checked = true;
				break;
			}
			_CBAbrirVideo.Checked = configuracion.IniciarStreamVideoSinLlamada;
			// If this changes the checked state, it fires _CBUsarGrupos_CheckStateChanged, which
			// queries _DC, so _DC must already be assigned.
			_CBUsarGrupos.Checked = configuracion.UtilizarGruposPresencia;
			cOrganigrama.Enabled = configuracion.UtilizarGruposPresencia;
		}

		/// <summary>
		/// The configuration is re-read and then modified rather than rebuilt, so any setting this
		/// form does not show keeps its stored value. If no radio button is checked, the stored
		/// call behaviour is kept.
		/// </summary>
		private void SetConfigModulo(BDDataContext dc)
		{
			PGT_Modulo modulo = dc.PGT_Modulos.First((PGT_Modulo x) => x.ID == 10001);
			ModuloGestionAccesos.Configuracion_ModuloAccesos configuracion = (ModuloGestionAccesos.Configuracion_ModuloAccesos)modulo.LeerConfiguracion();
			if (configuracion == null)
			{
				configuracion = new ModuloGestionAccesos.Configuracion_ModuloAccesos();
			}
			if (RBLanzarVideo.Checked)
			{
				configuracion.ComportamientosLlamada = ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.LanzarVentanaVideo;
			}
			else if (RBNoLanzarVideo.Checked)
			{
				configuracion.ComportamientosLlamada = ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.NoLanzarVentanaVideo;
			}
			else if (RBLanzarVideoSolo.Checked)
			{
				configuracion.ComportamientosLlamada = ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.LanzarVideo;
			}
			configuracion.IniciarStreamVideoSinLlamada = _CBAbrirVideo.Checked;
			configuracion.UtilizarGruposPresencia = _CBUsarGrupos.Checked;
			modulo.EscribirConfiguracion(configuracion);
			// This submits everything pending in the context, including group inserts and deletes
			// queued by the tree handlers.
			dc.SubmitChanges();
		}

		public void Cargar()
		{
			// The load options make each group bring its worker links, and each link bring its
			// worker, when the tree is filled. The context is set before GetConfigModulo because
			// GetConfigModulo can trigger a tree load.
			_DC = new BDDataContext();
			DataLoadOptions dataLoadOptions = new DataLoadOptions();
			dataLoadOptions.LoadWith((PREA_Grupo g) => g.PREA_Grupo_Trabajadors);
			dataLoadOptions.LoadWith((PREA_Grupo_Trabajador gt) => gt.TRA_Trabajador);
			_DC.LoadOptions = dataLoadOptions;
			GetConfigModulo(_DC);
		}

		public void CargarTrasDescartarCambiosOActualizar()
		{
			// Cargar creates a new context: with groups in use the tree is refilled from it.
			if (_CBUsarGrupos.Checked)
			{
				cOrganigrama.CargarInfoArbolGrupos(base.ContenedorCliente, _DC.PREA_Grupos.ToList());
			}
		}

		public void EscribirDatosEnControles()
		{
		}

		public void LeerDatosDeControles()
		{
		}

		public void Validar()
		{
		}

		public bool ValidarControles()
		{
			return true;
		}

		public void Guardar()
		{
			try
			{
				SetConfigModulo(_DC);
				_DC.SubmitChanges();
			}
			catch (Exception)
			{
				// The error is only shown to the user. The exception is not rethrown, so the
				// caller cannot tell that the save failed.
				PGMessageBox.Avisar(Resources.FConfiguracion_ErrorActualizandoLaInformacionEnLaBaseDeDatosC_Etc);
			}
		}

		public bool HayDatosModificados()
		{
			// A non-empty change set in the shared context counts as modified, so inserts and
			// deletes from group edits are reported here; the options count when the controls
			// differ from the stored configuration, which is written only by Guardar.
			ModuloGestionAccesos.Configuracion_ModuloAccesos configuracion = (ModuloGestionAccesos.Configuracion_ModuloAccesos)_DC.PGT_Modulos.First((PGT_Modulo x) => x.ID == 10001).LeerConfiguracion() ?? new ModuloGestionAccesos.Configuracion_ModuloAccesos();
			// For example, if the stored behaviour is LanzarVideo and the user picks
			// RBLanzarVideo, the first radio comparison is true != false, so the form counts as
			// modified.
			return _DC.GetChangeSet().Deletes.Count != 0 || _DC.GetChangeSet().Inserts.Count != 0 || _DC.GetChangeSet().Updates.Count != 0
				|| RBLanzarVideo.Checked != (configuracion.ComportamientosLlamada == ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.LanzarVentanaVideo)
				|| RBNoLanzarVideo.Checked != (configuracion.ComportamientosLlamada == ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.NoLanzarVentanaVideo)
				|| RBLanzarVideoSolo.Checked != (configuracion.ComportamientosLlamada == ModuloGestionAccesos.Configuracion_ModuloAccesos.ComportamientosdeLlamada.LanzarVideo)
				|| _CBAbrirVideo.Checked != configuracion.IniciarStreamVideoSinLlamada || _CBUsarGrupos.Checked != configuracion.UtilizarGruposPresencia;
		}

		private void COrganigrama_OnGrupoEditado(object sender, GroupListChangedEventArgs e)
		{
		}

		private void COrganigrama_GrupoEliminado(object sender, GroupListChangedEventArgs e)
		{
			e.Grupo.EliminarDeBD(_DC);
		}

		private void COrganigrama_GrupoNuevo(object sender, GroupListChangedEventArgs e)
		{
			// The insert waits in the context until SetConfigModulo calls SubmitChanges.
			_DC.PREA_Grupos.InsertOnSubmit(e.Grupo);
		}

		private void _CBUsarGrupos_CheckStateChanged(object sender, EventArgs e)
		{
			if (_CBUsarGrupos.Checked)
			{
				cOrganigrama.CargarInfoArbolGrupos(base.ContenedorCliente, _DC.PREA_Grupos.ToList());
				cOrganigrama.Enabled = true;
				// Without this guard, re-ticking the box would subscribe the handlers again, and
				// one new group would be queued for insert twice.
				if (!_OrganigramaCargado)
				{
					cOrganigrama.OnGrupoNuevo += COrganigrama_GrupoNuevo;
					cOrganigrama.OnGrupoEliminado += COrganigrama_GrupoEliminado;
					cOrganigrama.OnGrupoEditado += COrganigrama_OnGrupoEditado;
					_OrganigramaCargado = true;
				}
				return;
			}
			// Unticking replaces the context, so any pending group inserts and deletes are
			// dropped. The new context is created without the load options set in Cargar.
			if (_DC != null)
			{
				_DC.Dispose();
			}
			_DC = new BDDataContext();
			cOrganigrama.LimpiarArbolGrupos(base.ContenedorCliente);
			cOrganigrama.Enabled = false;
			if (_OrganigramaCargado)
			{
				cOrganigrama.OnGrupoNuevo -= COrganigrama_GrupoNuevo;
				cOrganigrama.OnGrupoEliminado -= COrganigrama_GrupoEliminado;
				cOrganigrama.OnGrupoEditado -= COrganigrama_OnGrupoEditado;
				_OrganigramaCargado = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// The form owns _DC, including a context created when the box was unticked.
			if (disposing && _DC != null)
			{
				_DC.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Puts the groups section on panel 1 with NumPanel 0 and the call options on panel 2 with
		/// NumPanel 1. It also wires the groups checkbox to its handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Modulo_ControlAccesos.Apartado_Configuracion.FConfiguracion));
			PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana = new PGNucleo.PGVentana.PGCategoriaVentana();
			PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana2 = new PGNucleo.PGVentana.PGCategoriaVentana();
			cOrganigrama = new PAComun.Controles.ControlOrganigrama();
			gOpciones = new System.Windows.Forms.GroupBox();
			RBLanzarVideoSolo = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			RBNoLanzarVideo = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			RBLanzarVideo = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			_Header = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
			_CBUsarGrupos = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
			kryptonHeader1 = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
			_CBAbrirVideo = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
			((System.ComponentModel.ISupportInitialize)PanelCategoria1).BeginInit();
			PanelCategoria1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)PanelCategoria2).BeginInit();
			PanelCategoria2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)PanelCategoria3).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria4).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria5).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria6).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria7).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria8).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria9).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria10).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria11).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria12).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria13).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria14).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria15).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria16).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria17).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria18).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria19).BeginInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria20).BeginInit();
			((System.ComponentModel.ISupportInitialize)_PanelFondo).BeginInit();
			gOpciones.SuspendLayout();
			SuspendLayout();
			PanelCategoria1.Controls.Add(_CBUsarGrupos);
			PanelCategoria1.Controls.Add(_Header);
			PanelCategoria1.Controls.Add(cOrganigrama);
			PanelCategoria2.Controls.Add(_CBAbrirVideo);
			PanelCategoria2.Controls.Add(kryptonHeader1);
			PanelCategoria2.Controls.Add(gOpciones);
			resources.ApplyResources(cOrganigrama, "cOrganigrama");
			cOrganigrama.BackColor = System.Drawing.Color.Transparent;
			cOrganigrama.ContenedorCliente = null;
			cOrganigrama.InformacionExtendida = true;
			cOrganigrama.Name = "cOrganigrama";
			gOpciones.Controls.Add(RBLanzarVideoSolo);
			gOpciones.Controls.Add(RBNoLanzarVideo);
			gOpciones.Controls.Add(RBLanzarVideo);
			resources.ApplyResources(gOpciones, "gOpciones");
			gOpciones.Name = "gOpciones";
			gOpciones.TabStop = false;
			resources.ApplyResources(RBLanzarVideoSolo, "RBLanzarVideoSolo");
			RBLanzarVideoSolo.Name = "RBLanzarVideoSolo";
			RBLanzarVideoSolo.Values.Text = resources.GetString("RBLanzarVideoSolo.Values.Text");
			resources.ApplyResources(RBNoLanzarVideo, "RBNoLanzarVideo");
			RBNoLanzarVideo.Name = "RBNoLanzarVideo";
			RBNoLanzarVideo.Values.Text = resources.GetString("RBNoLanzarVideo.Values.Text");
			resources.ApplyResources(RBLanzarVideo, "RBLanzarVideo");
			RBLanzarVideo.Name = "RBLanzarVideo";
			RBLanzarVideo.Values.Text = resources.GetString("RBLanzarVideo.Values.Text");
			resources.ApplyResources(_Header, "_Header");
			_Header.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom2;
			_Header.Name = "_Header";
			_Header.Values.Description = resources.GetString("_Header.Values.Description");
			_Header.Values.Heading = resources.GetString("_Header.Values.Heading");
			_Header.Values.Image = (System.Drawing.Image)resources.GetObject("_Header.Values.Image");
			resources.ApplyResources(_CBUsarGrupos, "_CBUsarGrupos");
			_CBUsarGrupos.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			_CBUsarGrupos.Name = "_CBUsarGrupos";
			_CBUsarGrupos.Values.Text = resources.GetString("_CBUsarGrupos.Values.Text");
			_CBUsarGrupos.CheckStateChanged += new System.EventHandler(_CBUsarGrupos_CheckStateChanged);
			resources.ApplyResources(kryptonHeader1, "kryptonHeader1");
			kryptonHeader1.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom1;
			kryptonHeader1.Name = "kryptonHeader1";
			kryptonHeader1.Values.Description = resources.GetString("kryptonHeader1.Values.Description");
			kryptonHeader1.Values.Heading = resources.GetString("kryptonHeader1.Values.Heading");
			kryptonHeader1.Values.Image = (System.Drawing.Image)resources.GetObject("kryptonHeader1.Values.Image");
			resources.ApplyResources(_CBAbrirVideo, "_CBAbrirVideo");
			_CBAbrirVideo.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			_CBAbrirVideo.Name = "_CBAbrirVideo";
			_CBAbrirVideo.Values.Text = resources.GetString("kryptonCheckBox1.Values.Text");
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			resources.ApplyResources(pgCategoriaVentana, "pgCategoriaVentana1");
			pgCategoriaVentana.IncluirTituloEnDescripcion = true;
			pgCategoriaVentana.NumPanel = 1;
			pgCategoriaVentana.Panel = PanelCategoria2;
			pgCategoriaVentana.SoloLectura = false;
			resources.ApplyResources(pgCategoriaVentana2, "pgCategoriaVentana2");
			pgCategoriaVentana2.IncluirTituloEnDescripcion = true;
			pgCategoriaVentana2.NumPanel = 0;
			pgCategoriaVentana2.Panel = PanelCategoria1;
			pgCategoriaVentana2.SoloLectura = false;
			Categorias.Add(pgCategoriaVentana);
			Categorias.Add(pgCategoriaVentana2);
			Name = "FConfiguracion";
			((System.ComponentModel.ISupportInitialize)PanelCategoria1).EndInit();
			PanelCategoria1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)PanelCategoria2).EndInit();
			PanelCategoria2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)PanelCategoria3).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria4).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria5).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria6).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria7).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria8).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria9).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria10).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria11).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria12).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria13).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria14).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria15).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria16).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria17).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria18).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria19).EndInit();
			((System.ComponentModel.ISupportInitialize)PanelCategoria20).EndInit();
			((System.ComponentModel.ISupportInitialize)_PanelFondo).EndInit();
			gOpciones.ResumeLayout(false);
			gOpciones.PerformLayout();
			ResumeLayout(false);
		}
	}
}
