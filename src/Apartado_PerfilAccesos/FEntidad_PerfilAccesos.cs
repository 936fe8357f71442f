/*
 * Edits one access profile in three panels: the profile's own fields through a class-manager
 * control, the readers linked to the profile in a grid where each reader gets a calendar and a
 * secondary-relay flag, and a read-only list of the people assigned to the profile.
 * EscribirDatosEnControles rebuilds all three from the entity's BDPerfil. LeerDatosDeControles
 * writes the fields and each grid row's calendar and relay flag back to the ACC_Perfil_Recurso
 * object kept in that row's Tag. Adding readers, by search or from a route, changes the profile's
 * collection first, then reads and rewrites the controls so edits already made in the grid are
 * kept. The calendar column needs its list from ActualizarTablas, which runs on Load and at the
 * start of Actualizar.
 */
using BD;
using ComponentFactory.Krypton.Toolkit;
using Modulo_ControlAccesos.Apartado_RutaAccesos;
using Modulo_ControlAccesos.Properties;
using PAComun;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Modulo_ControlAccesos.Apartado_PerfilAccesos
{
    /// <summary> Ventana de consulta de FEntidad_PerfilAccesos. </summary>
    public partial class FEntidad_PerfilAccesos : PGVentanaEntidad, PGNucleo.PGIFormularioEntidad
    {
        #region Constructor

        /// <summary> Constructor de FEntidad_PerfilAccesos. </summary>
        public FEntidad_PerfilAccesos() : base()
        {
            // Este código es necesario para el diseñador de Windows Forms
            if (InicializarComponentes == false) return;
            InitializeComponent();

            // Replaces the image the designer loaded from resources; it must come after
            // InitializeComponent, because that is where the panel is created.
            _PGLectores.BotonExtra1Imagen = PAComun.Properties.Resources.Apartado_RutaAccesos;

            //- Aquí puede añadir el código necesario para personalizar la ventana, pero no elimine nada de lo que ya venga añadido.
        }

        #endregion

        #region Miembros de PGIFormularioEntidad
        /// <summary>
        /// Loads the calendars that the calendar combo column in the readers grid can offer.
        /// </summary>
        public void ActualizarTablas()
        {
            _BDCalendarios = ((Entidad_PerfilAccesos)Entidad).DC.PAC_Calendarios.ToList();
            // An empty calendar at position 0 gives the combo a blank first choice;
            // LeerDatosDeControles treats a cell value of 0 or null as no calendar.
            _BDCalendarios.Insert(0, new PAC_Calendario());
            _GridLectores_Calendario.DisplayMember = "Nombre";
            _GridLectores_Calendario.ValueMember = "ID";
            // Display and value members are set before the data source, so the combo shows
            // calendar names and stores calendar IDs in the cells.
            _GridLectores_Calendario.DataSource = _BDCalendarios.ToList();
        }

        /// <summary> Tipo de la entidad </summary>
        public System.Type ClaseEntidad { get { return typeof(Entidad_PerfilAccesos); } }

        /// <summary> Escribe los datos de la entidad principal en los controles del formulario.</summary>
        public void EscribirDatosEnControles()
        {
            (_GCPerfil["IDCalendario"] as GestorClase.CampoCombo).SetDataSource(((Entidad_PerfilAccesos)Entidad).DC.PAC_Calendarios, "Nombre", "ID");

            // The field manager is pointed at the profile object before it writes the values into
            // its controls.
            _GCPerfil.Objeto = ((Entidad_PerfilAccesos)Entidad).BDPerfil;
            _GCPerfil.EscribirDatosEnControles();

            // With automatic columns off, only the designer's columns are used; the data source is
            // cleared and every row is then built by hand from the profile's readers.
            _GridZonasObligatorias.AutoGenerateColumns = false;
            _GridZonasObligatorias.DataSource = null;
            _GridZonasObligatorias.Rows.Clear();

            // The grid is made editable, then each column is locked one by one, leaving the
            // calendar column open; the designer had set it read-only. The relay column's lock is
            // left to SetReleSecundario at the end.
            _GridZonasObligatorias.ReadOnly = false;
            _GridLectores_IDPerfil.ReadOnly = true;
            _GridLectores_IDRecurso.ReadOnly = true;
            _GridLectores_Nombre.ReadOnly = true;
            _GridLectores_NSerie.ReadOnly = true;
            _GridLectores_Tipo.ReadOnly = true;
            _GridLectores_Zona.ReadOnly = true;
            _GridLectores_Calendario.ReadOnly = false;

            foreach (ACC_Perfil_Recurso perfilRecurso in ((Entidad_PerfilAccesos)Entidad).BDPerfil.ACC_Perfil_Recursos)
            {
                using (DataGridViewRow row = new DataGridViewRow())
                {
                    // Rows.Add returns the new row's index, and each cell is then reached by
                    // column name through that index.
                    int rowIndex = _GridZonasObligatorias.Rows.Add(row);

                    _GridZonasObligatorias.Rows[rowIndex].Cells[_GridLectores_IDPerfil.Name].Value = perfilRecurso.IDPerfil;

                    _GridZonasObligatorias.Rows[rowIndex].Cells[_GridLectores_IDRecurso.Name].Value = perfilRecurso.IDRecurso;
                    _GridZonasObligatorias.Rows[rowIndex].Cells[_GridLectores_NSerie.Name].Value = perfilRecurso.REC_Recurso.NSerie;
                    _GridZonasObligatorias.Rows[rowIndex].Cells[_GridLectores_Nombre.Name].Value = perfilRecurso.REC_Recurso.Descripcion;
                    _GridZonasObligatorias.Rows[rowIndex].Cells[_GridLectores_Tipo.Name].Value = perfilRecurso.REC_Recurso.REC_TipoRecurso.Referencia;
                    // The zone is optional, so the zone cell stays empty for a reader with no
                    // zone.
                    if (perfilRecurso.REC_Recurso.PLA_Zona != null)
                    {
                        _GridZonasObligatorias.Rows[rowIndex].Cells[_GridLectores_Zona.Name].Value = perfilRecurso.REC_Recurso.PLA_Zona.Nombre;
                    }
                    // The cell holds the calendar ID, which the combo column matches against
                    // ValueMember to show the calendar's name.
                    _GridZonasObligatorias.Rows[rowIndex].Cells[_GridLectores_Calendario.Name].Value = perfilRecurso.IDCalendario;
                    _GridZonasObligatorias.Rows[rowIndex].Cells[_GridLectores_ActivarReleSecundario.Name].Value = perfilRecurso.ActivarReleSecundario;
                    // The Tag keeps the link object, so reading values back and deleting rows work
                    // on the same instance.
                    _GridZonasObligatorias.Rows[rowIndex].Tag = perfilRecurso;
                }
            }

            // Leer la lista de personas
            ActualizarListaPersonas();

            // Applies the profile-wide relay flag after the rows exist: when it is true, every
            // row's relay cell is set to true and the column is locked.
            SetReleSecundario((bool)_GCPerfil["TodosLectoresUsanRele2"].Valor);
        }

        /// <summary> Escribe el contenido de los controles del formulario en los datos de la entidad principal.</summary>
        public void LeerDatosDeControles()
        {
            // The profile's own fields are written back first; the loop then updates each linked
            // reader from its grid row.
            _GCPerfil.LeerDatosDeControles();

            foreach (DataGridViewRow row in _GridZonasObligatorias.Rows)
            {
                ACC_Perfil_Recurso perfilRecurso = row.Tag as ACC_Perfil_Recurso;

                // The combo cell holds the chosen calendar ID, or null if nothing has been chosen.
                int? idCalendario = ((int?)row.Cells[_GridLectores_Calendario.Name].Value);
                // For example, a value of 0 or null clears both the calendar reference and its ID,
                // while a value of 7 sets IDCalendario to 7.
                if (idCalendario == 0 || !idCalendario.HasValue)
                {
                    perfilRecurso.PAC_Calendario = null;
                    perfilRecurso.IDCalendario = null;
                }
                else
                {
                    perfilRecurso.IDCalendario = idCalendario.Value;
                }

                // An empty relay cell is saved as false.
                perfilRecurso.ActivarReleSecundario = ((bool?)row.Cells[_GridLectores_ActivarReleSecundario.Name].Value).GetValueOrDefault();
            }
        }

        /// <summary>
        /// Adds no checks at the form level and always accepts.
        /// </summary>
        public bool ValidarControles()
        {
            return true;
        }
        #endregion

        #region Miembros de PGVentanaEntidad

        /// <summary> Actualiza los datos de la ventana. </summary>
        public override void Actualizar()
        {
            // The calendar list is reloaded before the base refresh runs, so the combo column has
            // its options when the rows are rebuilt.
            ActualizarTablas();
            base.Actualizar();
        }
        #endregion

        #region Metodos

        /// <summary> Actualizar la lista de personas asociadas al perfil </summary>
        private void ActualizarListaPersonas()
        {
            // Leer la lista de personas
            _DGVPersonas.Rows.Clear();
            // Only people whose access applies now are listed. Those with Vigente other than 0 are
            // always shown. Those with Vigente 0 are skipped if they start in the future or ended
            // in the past, for example a FechaFin of yesterday.
            foreach (ACC_Persona accPersona in ((Entidad_PerfilAccesos)Entidad).BDPerfil.ACC_Personas)
            {
                if (accPersona.Vigente == 0)
                {
                    if (accPersona.FechaInicio != null && accPersona.FechaInicio > DateTime.Now)
                        continue;

                    if (accPersona.FechaFin != null && accPersona.FechaFin < DateTime.Now)
                        continue;
                }

                // Obtenemos los datos del trabajador y su foto
                int fila = _DGVPersonas.Rows.Add();
                // A person with no stored photo gets a placeholder image shrunk to 1x1 pixel, so
                // the cell is nearly blank; a person with a photo gets a 40x40 thumbnail.
                Image fotoPersona = null;
                Size tamanoImagen;
                if (accPersona.PAC_Persona.PAC_Imagen == null)
                {
                    fotoPersona = PAComun.Properties.Resources.Alarma;
                    tamanoImagen = new Size(1, 1);
                }
                else
                {
                    fotoPersona = accPersona.PAC_Persona.PAC_Imagen.LeerImagen();
                    tamanoImagen = new Size(40, 40);
                }
                _DGVPersonas.Rows[fila].Cells["Col_Foto"].Value = PGUtilidades.GenerarBitmapDeImagen(fotoPersona, tamanoImagen);
                // The source image is released once the cell holds the bitmap generated from it.
                fotoPersona?.Dispose();

                // Añadimos el trabajador
                _DGVPersonas.Rows[fila].Cells["Col_Nombre"].Value = accPersona.PAC_Persona.NombreCompleto;
                // The type label follows a fixed order: worker first, then client, and contact
                // when the person is neither.
                if (accPersona.PAC_Persona.TRA_Trabajador != null)
                {
                    _DGVPersonas.Rows[fila].Cells["Col_Tipologia"].Value = Resources.FEntidad_PerfilAccesos_Trabajador;
                }
                else if (accPersona.PAC_Persona.CLI_Cliente != null)
                {
                    _DGVPersonas.Rows[fila].Cells["Col_Tipologia"].Value = Resources.FEntidad_PerfilAccesos_Cliente;
                }
                else
                {
                    _DGVPersonas.Rows[fila].Cells["Col_Tipologia"].Value = Resources.FEntidad_PerfilAccesos_Contacto;
                }
                _DGVPersonas.Rows[fila].Cells["Col_FechaInicio"].Value = accPersona.FechaInicio == null ? "" : accPersona.FechaInicio.ToString();
                _DGVPersonas.Rows[fila].Cells["Col_FechaFin"].Value = accPersona.FechaFin == null ? "" : accPersona.FechaFin.ToString();

                // The Tag keeps the person, so the open and delete actions can find the person for
                // the selected row.
                _DGVPersonas.Rows[fila].Tag = accPersona.PAC_Persona;
            }
        }

        private void FEntidad_PerfilAccesos_Load(object sender, EventArgs e)
        {
            // Adds an item to the people grid that opens the selected person's record;
            // ActivarBoton turns it on only when a row is current.
            _DGVPersonas.InsertarItem(Resources.FEntidad_PerfilAccesos_AbrirPersona, Resources.FEntidad_PerfilAccesos_AbreLaFichaDeLaPersonaSeleccionadaEnLaLista,
                ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Contacto"), PGTipoIcono.Abrir, new Size(24, 24)), null, ItemAbrirPersona_Click, ActivarBoton);

            ActualizarTablas();
        }

        /// <summary>
        /// Opens the window that matches the person's type, using the same worker, client, contact
        /// order as the type column.
        /// </summary>
        void ItemAbrirPersona_Click(object sender, EventArgs e)
        {
            PAC_Persona persona = _DGVPersonas.CurrentRow.Tag as PAC_Persona;
            if (persona.TRA_Trabajador != null)
            {
                ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_Trabajador"), persona.ID);
                return;
            }
            if (persona.CLI_Cliente != null)
            {
                ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_Cliente"), persona.ID);
                return;
            }

            ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_Contacto"), persona.ID);
        }

        bool ActivarBoton()
        {
            return _DGVPersonas.CurrentRow != null;
        }

        /// <summary>
        /// Fills the columns that have no property binding from each bound link object. Rows added
        /// by EscribirDatosEnControles have no bound item and are skipped.
        /// </summary>
        private void _GridLectores_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow row in _GridZonasObligatorias.Rows)
            {
                if (row.DataBoundItem != null)
                {
                    row.Cells[_GridLectores_NSerie.Name].Value = ((ACC_Perfil_Recurso)row.DataBoundItem).REC_Recurso.NSerie;
                    row.Cells[_GridLectores_Nombre.Name].Value = ((ACC_Perfil_Recurso)row.DataBoundItem).REC_Recurso.Descripcion;
                    row.Cells[_GridLectores_Tipo.Name].Value = ((ACC_Perfil_Recurso)row.DataBoundItem).REC_Recurso.REC_TipoRecurso.Referencia;
                    row.Cells[_GridLectores_ActivarReleSecundario.Name].Value = ((ACC_Perfil_Recurso)row.DataBoundItem).ActivarReleSecundario.GetValueOrDefault();
                    if (((ACC_Perfil_Recurso)row.DataBoundItem).REC_Recurso.PLA_Zona != null)
                    {
                        row.Cells[_GridLectores_Zona.Name].Value = ((ACC_Perfil_Recurso)row.DataBoundItem).REC_Recurso.PLA_Zona.Nombre;
                    }
                    else
                    {
                        row.Cells[_GridLectores_Zona.Name].Value = "";
                    }
                }
            }
        }

        /// <summary>
        /// Offers a search limited to the resource types registered as readers. Each chosen reader
        /// not yet in the profile gets a new link object in the profile's collection; readers
        /// already linked are skipped by ID.
        /// </summary>
        private void _PGLectores_BotonNuevoPulsado(object sender)
        {
            PGConfigBuscador buscador = Buscadores.DeRecursos(((Entidad_PerfilAccesos)Entidad).DC.ACC_TipoRecursoLectors.Select(r => r.IDTipoRecurso).ToList());

            buscador.Titulo = Resources.FEntidad_PerfilAccesos_BuscadorDeLectoresDeAcceso;
            buscador.Descripcion = Resources.FEntidad_PerfilAccesos_SeleccioneLectores;

            foreach (DataRow row in PGBuscador.BuscarDataRowsModal(buscador))
            {
                // Buscar si ya hemos añadido el lector
                if (((Entidad_PerfilAccesos)Entidad).BDPerfil.ACC_Perfil_Recursos.FirstOrDefault(o => o.IDRecurso == (int)row["ID"]) == null)
                {
                    ACC_Perfil_Recurso perfilRecurso = new ACC_Perfil_Recurso();
                    // First throws if no resource has the chosen ID.
                    perfilRecurso.REC_Recurso = ((Entidad_PerfilAccesos)Entidad).DC.REC_Recursos.First(r => r.ID == (int)row["ID"]);
                    perfilRecurso.ACC_Perfil = ((Entidad_PerfilAccesos)Entidad).BDPerfil;
                    ((Entidad_PerfilAccesos)Entidad).BDPerfil.ACC_Perfil_Recursos.Add(perfilRecurso);
                }
            }

            // Reading first saves edits made to the existing rows into their link objects. The
            // rebuild then shows those edits together with the new readers.
            LeerDatosDeControles();
            EscribirDatosEnControles();
        }

        private void _PGLectores_BotonEliminarPulsado(object sender)
        {
            // Rows are collected first and removed from the grid in a second loop, so the
            // selection being enumerated is not changed during the first loop.
            List<DataGridViewRow> rowsEliminar = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in _GridZonasObligatorias.SelectedRows)
            {
                // Both references on the link are cleared before it is removed from the profile's
                // collection.
                rowsEliminar.Add(row);

                (row.Tag as ACC_Perfil_Recurso).REC_Recurso = null;
                (row.Tag as ACC_Perfil_Recurso).ACC_Perfil = null;

                ((Entidad_PerfilAccesos)Entidad).BDPerfil.ACC_Perfil_Recursos.Remove(row.Tag as ACC_Perfil_Recurso);   
            }
            foreach (DataGridViewRow row in rowsEliminar)
            {
                _GridZonasObligatorias.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Adds every reader of a route the user picks, skipping readers already linked to the
        /// profile; nothing happens if the search is cancelled.
        /// </summary>
        private void _PGLectores_BotonExtra1Pulsado(object sender)
        {
            // Buscar la ruta
            int? idRuta = base.ContenedorCliente.BuscarEntidadModal(typeof(Entidad_RutaAccesos));
            if (!idRuta.HasValue)
                return;

            // Automaticamente añadimos todos los lectores de la ruta
            foreach (ACC_Ruta_Recurso lector in ((Entidad_PerfilAccesos)Entidad).DC.ACC_Ruta_Recursos.Where(r => r.IDRuta == idRuta).ToList())
            {
                // Buscar si ya hemos añadido el lector
                if (((Entidad_PerfilAccesos)Entidad).BDPerfil.ACC_Perfil_Recursos.FirstOrDefault(o => o.IDRecurso == lector.IDRecurso) == null)
                {
                    ACC_Perfil_Recurso perfilRecurso = new ACC_Perfil_Recurso();
                    perfilRecurso.REC_Recurso = lector.REC_Recurso;
                    perfilRecurso.ACC_Perfil = ((Entidad_PerfilAccesos)Entidad).BDPerfil;
                    ((Entidad_PerfilAccesos)Entidad).BDPerfil.ACC_Perfil_Recursos.Add(perfilRecurso);
                }
            }

            LeerDatosDeControles();
            EscribirDatosEnControles();
        }

        #endregion

        /// <summary> Añadir trabajadores o usuarios al perfil </summary>
        private void _PanelPersonas_BotonNuevoPulsado(object sender)
        {
            // Opens the assignment window with this profile and its data context; the people list
            // is refreshed only when Mostrar returns true.
            var ventanaAsignacion = new VentanaAsignacion() { Accion = VentanaAsignacion.TipoAccion.AsignacionDesdeFichaPerfil, Perfil = ((Entidad_PerfilAccesos)Entidad).BDPerfil, DC = ((Entidad_PerfilAccesos)Entidad).DC};
            if (ventanaAsignacion.Mostrar() == true)
            {
                // Refrescar las personas asociadas a el perfil
                ActualizarListaPersonas();
            }
        }

        /// <summary> Eliminar un trabajador del perfil </summary>
        private void _PanelPersonas_BotonEliminarPulsado(object sender)
        {
            // Needs a selected row with a valid index before asking for confirmation.
            if (_DGVPersonas.SelectedRows.Count == 0) return;
            if (_DGVPersonas.CurrentRow.Index < 0) return;

            if (PGMessageBox.Preguntar(Resources.FEntidad_PerfilAccesos_EstaAccionEliminaraLaAsociacionDelPerfilDeseaC_Etc) == false) return;

            PAC_Persona persona = _DGVPersonas.CurrentRow.Tag as PAC_Persona;

            ((Entidad_PerfilAccesos)Entidad).BDPerfil.ACC_Personas.Remove(persona.ACC_Persona);
            // The association is taken out of the profile, closed with the current time as its end
            // date, and then detached from the person before the row is removed.
            persona.ACC_Persona.FechaFin = DateTime.Now;
            persona.ACC_Persona = null;

            _DGVPersonas.Rows.Remove(_DGVPersonas.CurrentRow);
        }

        /// <summary>
        /// Only a change to the all-readers relay field affects the grid.
        /// </summary>
        private void _GCPerfil_ValorCambiado(object sender, GestorClase.Campo campo, EventArgs e)
        {
            if (campo.Nombre == "TodosLectoresUsanRele2")
            {
                SetReleSecundario((bool)campo.Valor);
            }
        }

        private void SetReleSecundario(bool activarReleSecundario)
        {
            // When the flag is on, the column is locked and every row is forced to true. When it
            // is turned off, the column unlocks but the cells keep their current values.
            _GridZonasObligatorias.Columns[_GridLectores_ActivarReleSecundario.Name].ReadOnly = activarReleSecundario;

            if (activarReleSecundario)
            {
                foreach (DataGridViewRow row in _GridZonasObligatorias.Rows)
                {
                    // Cells are addressed by column index and row index.
                    _GridZonasObligatorias[_GridLectores_ActivarReleSecundario.Index, row.Index].Value = true;
                }
            }
        }
    }
}
