/*
 * Edits a route entity (ACC_Ruta) on two category panels: the general fields bound through _GCRuta
 * and a hand-filled grid of the route's reader resources. EscribirDatosEnControles pushes the
 * entity's BDRuta into _GCRuta and rebuilds the grid from ACC_Ruta_Recursos, storing each link
 * object in its row's Tag. LeerDatosDeControles copies the field values back into the entity. The
 * new button adds chosen resources to the route's collection, then reads and rewrites the
 * controls. The delete button detaches the selected links and drops their rows.
 */
using PGNucleo;
using BD;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Modulo_ControlAccesos.Apartado_RutaAccesos
{
    public partial class FEntidad_RutaAccesos : PGVentanaEntidad, PGIFormularioEntidad
    {
        /// <summary>
        /// Snapshot of the data context's calendars, reloaded on Load and on every Actualizar.
        /// </summary>
        private List<PAC_Calendario> _BDCalendarios;

        public FEntidad_RutaAccesos()
        {
            // When InicializarComponentes is false the constructor returns early, so every
            // designer control stays null.
            if (!PGVentana.InicializarComponentes)
                return;

            InitializeComponent();
        }

        /// <summary>
        /// Actualiza las tablas de las que depende la Entidad para que estén al día.
        /// </summary>
        public void ActualizarTablas()
        {
            // ToList runs the query now, so later changes in the data context are not seen until
            // the next call.
            this._BDCalendarios = (Entidad as Entidad_RutaAccesos).DC.PAC_Calendarios.ToList();
        }

        /// <summary>
        /// Obtiene el tipo de la clase de la entidad que implementa el interfaz.
        /// </summary>
        public Type ClaseEntidad
        {
            get
            {
                return typeof(Entidad_RutaAccesos);
            }
        }

        /// <summary>
        /// Escribe en los controles los datos guardados en el objeto de la entidad.
        /// </summary>
        public void EscribirDatosEnControles()
        {
            // Objeto must be set before EscribirDatosEnControles so the field controls show the
            // current route.
            this._GCRuta.Objeto = (Entidad as Entidad_RutaAccesos).BDRuta;
            this._GCRuta.EscribirDatosEnControles();

            // The grid is filled row by row, so it must not be data-bound: adding rows to a bound
            // DataGridView throws.
            this._GridLectores.AutoGenerateColumns = false;
            this._GridLectores.DataSource = null;
            this._GridLectores.Rows.Clear();

            foreach (var RutaRecurso in (Entidad as Entidad_RutaAccesos).BDRuta.ACC_Ruta_Recursos)
            {
                var Fila = new DataGridViewRow();
                {
                    var IndiceFila = this._GridLectores.Rows.Add(Fila);

                    // The IDPerfil column receives the link's IDRuta.
                    this._GridLectores.Rows[IndiceFila].Cells[this._GridLectores_IDPerfil.Name].Value   = RutaRecurso.IDRuta;
                    this._GridLectores.Rows[IndiceFila].Cells[this._GridLectores_IDRecurso.Name].Value  = RutaRecurso.IDRecurso;
                    this._GridLectores.Rows[IndiceFila].Cells[this._GridLectores_NSerie.Name].Value     = RutaRecurso.REC_Recurso.NSerie;
                    this._GridLectores.Rows[IndiceFila].Cells[this._GridLectores_Nombre.Name].Value     = RutaRecurso.REC_Recurso.Descripcion;
                    this._GridLectores.Rows[IndiceFila].Cells[this._GridLectores_Tipo.Name].Value       = RutaRecurso.REC_Recurso.REC_TipoRecurso.Referencia;
                    
                    // Zone is optional; a resource with no PLA_Zona leaves the cell empty.
                    if (RutaRecurso.REC_Recurso.PLA_Zona != null)
                    this._GridLectores.Rows[IndiceFila].Cells[this._GridLectores_Zona.Name].Value       = RutaRecurso.REC_Recurso.PLA_Zona.Nombre;
                    
                    // The Tag keeps the ACC_Ruta_Recurso so the delete handler can find the link
                    // behind a row.
                    this._GridLectores.Rows[IndiceFila].Tag = RutaRecurso;
                }
            }
        }

        /// <summary>
        /// Lee en los controles los datos que haya en la entidad.
        /// </summary>
        public void LeerDatosDeControles()
        {
            // The fields are read into _GCRuta's object first, and that object is then stored back
            // as the entity's route.
            this._GCRuta.LeerDatosDeControles();
            (Entidad as Entidad_RutaAccesos).BDRuta = this._GCRuta.Objeto as ACC_Ruta;
        }

        /// <summary>
        /// Valida el contenido de los controles antes de guardarlos.
        /// </summary>
        /// <returns>Verdadero si el diseño es válido, falso en cualquier otro caso.</returns>
        public bool ValidarControles()
        {
            // Nothing is checked here, so every save passes.
            return true;
        }

        private void FEntidad_RutaAccesos_Load(object sender, EventArgs e)
        {
            ActualizarTablas();
        }

        public override void Actualizar()
        {
            ActualizarTablas();
            base.Actualizar();
        }
        /// <summary>
        /// Only bound rows have a DataBoundItem, so rows added by EscribirDatosEnControles are
        /// skipped. Bound items are read as ACC_Perfil_Recurso.
        /// </summary>
        private void _GridLectores_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow Fila in this._GridLectores.Rows)
            {
                if (Fila.DataBoundItem != null)
                {
                    Fila.Cells[this._GridLectores_NSerie.Name].Value = (Fila.DataBoundItem as ACC_Perfil_Recurso).REC_Recurso.NSerie;
                    Fila.Cells[this._GridLectores_Nombre.Name].Value = (Fila.DataBoundItem as ACC_Perfil_Recurso).REC_Recurso.Descripcion;
                    Fila.Cells[this._GridLectores_Tipo.Name].Value = (Fila.DataBoundItem as ACC_Perfil_Recurso).REC_Recurso.REC_TipoRecurso.Referencia;

                    if ((Fila.DataBoundItem as ACC_Perfil_Recurso).REC_Recurso.PLA_Zona != null)
                        Fila.Cells[this._GridLectores_Zona.Name].Value = (Fila.DataBoundItem as ACC_Perfil_Recurso).REC_Recurso.PLA_Zona.Nombre;
                    else
                        Fila.Cells[this._GridLectores_Zona.Name].Value = "";
                }
            }
        }

        #region LECTORES
        private void _PGLectores_BotonNuevoPulsado(object sender)
        {
            // Opens a modal search limited to the resource types listed in ACC_TipoRecursoLectors.
            // The "ID" column of each returned row is a resource ID.
            foreach (var Row in PGNucleo.PGBuscador.BuscarDataRowsModal(PAComun.Buscadores.DeRecursos(((Entidad as Entidad_RutaAccesos).DC.ACC_TipoRecursoLectors.Select(r => r.IDTipoRecurso)).ToList())))
            {
                // A resource already linked to the route is not added twice.
                if ((Entidad as Entidad_RutaAccesos).BDRuta.ACC_Ruta_Recursos.FirstOrDefault(o => o.IDRecurso == (int)Row["ID"]) == null)
                {
                    var NuevoLector = new ACC_Ruta_Recurso();
                    // First throws if no REC_Recurso has the chosen ID.
                    NuevoLector.REC_Recurso = (Entidad as Entidad_RutaAccesos).DC.REC_Recursos.First(r => r.ID == (int)Row["ID"]);
                    NuevoLector.ACC_Ruta = (Entidad as Entidad_RutaAccesos).BDRuta;
                    (Entidad as Entidad_RutaAccesos).BDRuta.ACC_Ruta_Recursos.Add(NuevoLector);
                }
            }               
        
            // Reading first keeps unsaved field edits in BDRuta before the rewrite overwrites the
            // controls.
            this.LeerDatosDeControles();
            this.EscribirDatosEnControles();
        }
        private void _PGLectores_BotonEliminarPulsado(object sender)
        {

            // Rows are removed after the loop so SelectedRows is not changed while it is
            // enumerated. With MultiSelect off there is at most one row.
            List<DataGridViewRow> FilasAEliminar = new List<DataGridViewRow>();
            foreach (DataGridViewRow Fila in this._GridLectores.SelectedRows)
            {
                // Both navigation references are cleared and the link leaves the route's
                // collection before its grid row is removed.
                FilasAEliminar.Add(Fila);
                (Fila.Tag as ACC_Ruta_Recurso).REC_Recurso = null;
                (Fila.Tag as ACC_Ruta_Recurso).ACC_Ruta = null;
                (Entidad as Entidad_RutaAccesos).BDRuta.ACC_Ruta_Recursos.Remove((Fila.Tag as ACC_Ruta_Recurso));
            }
            foreach (DataGridViewRow Fila in FilasAEliminar)            
                this._GridLectores.Rows.Remove(Fila);            
        }

      
        #endregion
    }
}
