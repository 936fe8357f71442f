/*
 * Shows a modal form for giving an access profile, a validity period, phone-access flags and, for
 * workers, a presence group to one or more people, then copies the accepted values onto their
 * entity objects. The caller sets Accion and the matching inputs (Persona, Perfil, ListaPerfiles,
 * ListaGrupos, GrupoTrabajadorAsignado, DC) before calling Mostrar. Mostrar checks those inputs,
 * builds the fields on a GestorClase, hides fields by mode, prefills them and shows the dialog.
 * Cb_Click may replace the people list while the dialog is open, and
 * DialogoAccesosPersona_OnAceptar checks the phones when the user accepts. Mostrar never calls
 * SubmitChanges itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PGNucleo;
using BD;
using PAComun;
using Modulo_ControlAccesos.Properties;

namespace Modulo_ControlAccesos
{
    /// <summary>
    /// Ventana de datos de la asignación de un perfil de accesos a una persona
    /// </summary>
    public class VentanaAsignacion
    {
        #region Tipos

        /// <summary>
        /// Tipos de acción que se pueden ejecutar con la ventana
        /// </summary>
        public enum TipoAccion : int
        {
            /// <summary>
            /// Mode 0 needs Persona and a non-empty ListaPerfiles, hides the person picker, and may
            /// add the group fields.
            /// </summary>
            AsignacionDesdeFichaPersonal = 0,
            /// <summary>
            /// Mode 1 needs Perfil, hides the profile combo and the phone checks, and takes the
            /// people from the search button.
            /// </summary>
            AsignacionDesdeFichaPerfil = 1,
            /// <summary>
            /// Mode 2 needs Persona, hides both the person picker and the profile and phone fields,
            /// and prefills from the person's current access record.
            /// </summary>
            EdicionDesdeFichaPerfil = 2,
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Required in modes 0 and 2, where a null value makes Mostrar return false without any
        /// message.
        /// </summary>
        private BD.PAC_Persona _Persona;
        /// <summary>
        /// Persona a la que se le asociará el perfil.
        /// Solo hay que rellenar esta propiedad cuando la asignación se lanza desde la ficha de la persona
        /// </summary>
        public BD.PAC_Persona Persona
        {
            get { return _Persona; }
            set { _Persona = value; }
        }

        /// <summary>
        /// Serves as the profile combo's data source and later maps the chosen ID back to an
        /// entity. Modes 1 and 2 replace it with a one-item list holding Perfil.
        /// </summary>
        private List<BD.ACC_Perfil> _ListaPerfiles;
        /// <summary>
        /// Perfiles de acceso que se pueden seleccionar
        /// </summary>
        public List<BD.ACC_Perfil> ListaPerfiles
        {
            get { return _ListaPerfiles; }
            set { _ListaPerfiles = value; }
        }

        private BD.ACC_Perfil _Perfil;
        /// <summary>
        /// Perfil que se debe asociar a la/s persona/s.
        /// Solo hay que rellenar esta propiedad cuando la asignación se lanza desde la ficha del Perfil
        /// </summary>
        public BD.ACC_Perfil Perfil
        {
            get { return _Perfil; }
            set { _Perfil = value; }
        }



        /// <summary>
        /// Starts empty. Modes 0 and 2 replace it with just Persona, and Cb_Click replaces it with
        /// the search result. Every person in it receives the accepted values.
        /// </summary>
        private List<BD.PAC_Persona> _PersonasSeleccionadas = new List<BD.PAC_Persona>();
        /// <summary>
        /// Personas sobre las que se efectuará la asignación de perfil
        /// </summary>
        public List<BD.PAC_Persona> PersonasSeleccionadas
        {
            get { return _PersonasSeleccionadas; }
            set { _PersonasSeleccionadas = value; }
        }


        private TipoAccion _Accion;
        /// <summary>
        /// Tipo de acción que se ejecuta con esta ventana
        /// </summary>
        public TipoAccion Accion
        {
            get { return _Accion; }
            set { _Accion = value; }
        }

        /// <summary>
        /// Read only when the group fields are added, which happens in mode 0 for a worker when the
        /// module configuration enables presence groups.
        /// </summary>
        private List<BD.PREA_Grupo> _ListaGrupos;
        /// <summary>
        /// Lista de grupos de presencia de los que se puede asignar presencia a la persona
        /// </summary>
        public List<BD.PREA_Grupo> ListaGrupos
        {
            get { return _ListaGrupos; }
            set { _ListaGrupos = value; }
        }

        /// <summary>
        /// Prefills the group combo. After acceptance it is updated, created when null, or queued
        /// for deletion on DC when no group is chosen. Mostrar does not call InsertOnSubmit for a
        /// newly created instance.
        /// </summary>
        private BD.PREA_Grupo_Trabajador _GrupoTrabajadorAsignado;
        /// <summary>
        /// Grupo al que está asignado la persona indicada
        /// </summary>
        public BD.PREA_Grupo_Trabajador GrupoTrabajadorAsignado
        {
            get { return _GrupoTrabajadorAsignado; }
            set { _GrupoTrabajadorAsignado = value; }
        }

        /// <summary>
        /// Contexto de datos utilizado por la ventana
        /// </summary>
        public BD.BDDataContext DC { get; set; }
        #endregion

        #region  Funciones publicas
        /// <summary>
        /// Muestra la ventana y devuelve si se ha aceptado
        /// </summary>
        public bool Mostrar()
        {
            // The dialog is disposed on both the cancel path and the accept path.
            PGDialogoModal f = new PGDialogoModal();
            GestorClase gc = new GestorClase();

            f.Tag = this.Persona;

            // Modes 0 and 2 read Persona.ACC_Persona further down, so a missing person ends here
            // silently.
            if (Accion == TipoAccion.AsignacionDesdeFichaPersonal || Accion == TipoAccion.EdicionDesdeFichaPerfil)
            {
                if (Persona == null)
                    return (false);
            }
            // Without profiles the combo would be empty, so mode 0 warns and stops.
            if (Accion == TipoAccion.AsignacionDesdeFichaPersonal)
            {
                if (ListaPerfiles == null || ListaPerfiles.Count == 0)
                {
                    PGMessageBox.Avisar(Resources.Acciones_Apartado_NoExistenPerfilesDeAccesoDisponiblesParaLaPersonaSeleccionada, Resources.Modulo_ControlAccesos_NombreModuloControlDeAccesos);
                    return (false);
                }
            }
            // Mode 1 reads Perfil's flags in Cb_Click and Perfil.ID below, so it cannot go on
            // without one.
            if (Accion == TipoAccion.AsignacionDesdeFichaPerfil)
            {
                if (Perfil == null)
                {
                    PGMessageBox.Avisar(Resources.VentanaAsignacion_NoSeHaCargadoElPerfilNecesario, Resources.Modulo_ControlAccesos_NombreModuloControlDeAccesos);
                    return (false);
                }
            }

            // Order matters here. Fields 0 and 1 (this label and the person button) and fields 2
            // and 3 (the profile label and combo) are hidden by position further down, so a field
            // inserted before them would hide the wrong one.
            gc.Configuracion.Add(new GestorClase.CampoRotulo(Resources.VentanaAsignacion_SeleccionDePersonas));
            GestorClase.CampoBoton cb = new GestorClase.CampoBoton(Resources.VentanaAsignacion_Personas);
            cb.TextoAyuda = Resources.VentanaAsignacion_PulseElBotonParaSeleccionarATodasLasPersonasAL_Etc;
            cb.TextoBoton = Resources.VentanaAsignacion_PulseParaBuscar;
            
            // Clicking the button replaces _PersonasSeleccionadas with the search result.
            cb.Click += Cb_Click;
            gc.Configuracion.Add(cb);

            gc.Configuracion.Add(new GestorClase.CampoRotulo(Resources.Entidad_PerfilAccesos_PerfilDeAccesos));
            // The combo shows Nombre and stores ID under the key IDPerfil. If it is left with a
            // null value, the accept loop clears the profile and dates of each person.
            GestorClase.CampoCombo cPerfil = new GestorClase.CampoCombo(Resources.Acciones_Apartado_PerfilDeAcceso, "IDPerfil", Resources.Acciones_Apartado_SeleccioneElPerfilDeAccesosDeseadoOElimineloPulsandoSuprimir,
                _ListaPerfiles, "Nombre", "ID");
            gc.Configuracion.Add(cPerfil);
            gc.Configuracion.Add(new GestorClase.CampoRotulo(Resources.Acciones_Apartado_PeriodoDeValidez));
            // Not required and shown with a check, so the period can stay open-ended. The value is
            // read back as DateTime?.
            GestorClase.CampoFecha cFechaInicio = new GestorClase.CampoFecha(Resources.Acciones_Apartado_FechaDeInicio, "FechaInicio", Resources.Acciones_Apartado_SiIntroduceUnaFechaAquiElPerfilSoloEstaraVigen_Etc);
            cFechaInicio.Obligatorio = false;
            cFechaInicio.MostrarCheck = true;
            cFechaInicio.FormatoDateTime = PGNucleo.PGFormatoFecha.FechaHora;
            gc.Configuracion.Add(cFechaInicio);
            GestorClase.CampoFecha cFechaFin = new GestorClase.CampoFecha(Resources.Acciones_Apartado_FechaDeFin, "FechaFin", Resources.Acciones_Apartado_SiIntroduceUnaFechaAquiElPerfilSoloEstaraVigen_Fin);
            cFechaFin.Obligatorio = false;
            cFechaFin.MostrarCheck = true;
            cFechaFin.FormatoDateTime = PGNucleo.PGFormatoFecha.FechaHora;
            gc.Configuracion.Add(cFechaFin);
            // Each phone check defaults to false. When checked, OnAceptar requires that person's
            // number to exist and not clash with another person's.
            gc.Configuracion.Add(new GestorClase.CampoRotulo(Resources.Acciones_Apartado_AccesoPorIdentificacionMedianteTelefonosDelUsu_Etc));
            GestorClase.CampoCheck cTelefonoFijo = new GestorClase.CampoCheck(null, "AccesoConTelefonoFijo", Resources.Acciones_Apartado_PermiteElAccesoUtilizandoElNpmeroDeTelefonoFij_Etc, false);
            cTelefonoFijo.TextoCheck = Resources.Acciones_Apartado_AccesoMedianteTelefonoFijo;
            cTelefonoFijo.MostrarEtiqueta = false;
            gc.Configuracion.Add(cTelefonoFijo);
            GestorClase.CampoCheck cTelefonoMovil = new GestorClase.CampoCheck(null, "AccesoConTelefonoMovil", Resources.Acciones_Apartado_PermiteElAccesoUtilizandoElNpmeroDeTelefonoMov_Etc, false);
            cTelefonoMovil.TextoCheck = Resources.Acciones_Apartado_AccesoMedianteTelefonoMovil;
            cTelefonoMovil.MostrarEtiqueta = false;
            gc.Configuracion.Add(cTelefonoMovil);
            GestorClase.CampoCheck cTelefonoTrabajo = new GestorClase.CampoCheck(null, "AccesoConTelefonoTrabajo", Resources.Acciones_Apartado_PermiteElAccesoUtilizandoElNpmeroDeTelefonoDel_Etc, false);
            cTelefonoTrabajo.TextoCheck = Resources.Acciones_Apartado_AccesoMedianteTelefonoDeTrabajo;
            cTelefonoTrabajo.MostrarEtiqueta = false;
            gc.Configuracion.Add(cTelefonoTrabajo);
            GestorClase.CampoCheck cTelefonoAdicional = new GestorClase.CampoCheck(null, "AccesoConTelefonoAdicional", Resources.Acciones_Apartado_PermiteElAccesoUtilizandoElNpmeroDeTelefonoAdi_Etc, false);
            cTelefonoAdicional.TextoCheck = Resources.Acciones_Apartado_AccesoMedianteTelefonoAdicional;
            cTelefonoAdicional.MostrarEtiqueta = false;
            gc.Configuracion.Add(cTelefonoAdicional);

            // The group fields are appended only in mode 0 and only when the person has a
            // TRA_Trabajador. The flag comes from the configuration of the module record with ID
            // 10001.
            if (Accion == TipoAccion.AsignacionDesdeFichaPersonal)
            {
                if (Persona?.TRA_Trabajador != null)
                {
                    var m = DC.PGT_Modulos.First(x => x.ID == 10001);
                    if (m != null)
                    {
                        var configuracion = (PAComun.ModuloGestionAccesos.ModuloGestionAccesos.Configuracion_ModuloAccesos)m.LeerConfiguracion();
                        if (configuracion != null && configuracion.UtilizarGruposPresencia)
                        {
                            gc.Configuracion.Add(new GestorClase.CampoRotulo(Resources.Acciones_Apartado_ResponsableGrupo));
                            GestorClase.CampoCombo cGrupo = new GestorClase.CampoCombo(	Resources.Acciones_Apartado_SeleccioneElGrupo, "IDGrupo", Resources.Acciones_Apartado_SeleccioneElGrupo, ListaGrupos, "Nombre", "ID");
                            gc.Configuracion.Add(cGrupo);
                            GestorClase.CampoCheck cResponsable = new GestorClase.CampoCheck(null, "ResponsableDeGrupo", Resources.Acciones_Apartado_EsResponsableDeGrupoAd, false);
                            cResponsable.TextoCheck = Resources.Acciones_Apartado_EsResponsableDeGrupo;
                            cResponsable.MostrarEtiqueta = false;
                            gc.Configuracion.Add(cResponsable);
                            // Starts unticked and is overwritten only when the person already has
                            // a group assignment.
                            cResponsable.Valor = false;

                            if (GrupoTrabajadorAsignado != null)
                            {
                                cGrupo.Valor = GrupoTrabajadorAsignado.IDGrupo;
                                cResponsable.Valor = GrupoTrabajadorAsignado.EsResponsable;
                            }
                        }
                    }
                }
            }



            // When the person has no access record yet, a blank one linked to the person supplies
            // the values shown in the fields.
            if (Accion == TipoAccion.AsignacionDesdeFichaPersonal || Accion == TipoAccion.EdicionDesdeFichaPerfil)
            {
                var Acceso = Persona.ACC_Persona;

                if (Acceso == null)
                {
                    Acceso = new BD.ACC_Persona();
                    Acceso.PAC_Persona = Persona;
                }

                cPerfil.Valor = Acceso.IDPerfil;
                cFechaInicio.Valor = Acceso.FechaInicio;
                cFechaFin.Valor = Acceso.FechaFin;
                cTelefonoFijo.Valor = Acceso.AccesoConTelefonoFijo;
                cTelefonoMovil.Valor = Acceso.AccesoConTelefonoMovil;
                cTelefonoTrabajo.Valor = Acceso.AccesoConTelefonoTrabajo;
                cTelefonoAdicional.Valor = Acceso.AccesoConTelefonoAdicional;

                // In these modes the assignment always targets exactly this one person, so the
                // person label and button (fields 0 and 1) are hidden.
                this._PersonasSeleccionadas = new List<BD.PAC_Persona>() { Persona };
                gc.Configuracion[0].Visible = false;
                gc.Configuracion[1].Visible = false;
            }
            // In mode 2 both blocks run. The profile prefilled from the person's record is then
            // replaced by Perfil.ID, so with Perfil ID 7 the combo shows 7 whatever the person had
            // before.
            if (Accion == TipoAccion.AsignacionDesdeFichaPerfil || Accion == TipoAccion.EdicionDesdeFichaPerfil)
            {
                this._ListaPerfiles = new List<BD.ACC_Perfil>() { Perfil };
                cPerfil.DataSource = this._ListaPerfiles;
                cPerfil.Valor = Perfil.ID;
                gc.Configuracion[2].Visible = false;
                gc.Configuracion[3].Visible = false;
                // Hides the label that sits just before the first phone check, found by its
                // position in the list, along with the four checks below.
                gc.Configuracion[gc.Configuracion.IndexOf(gc["AccesoConTelefonoFijo"]) - 1].Visible = false;
                gc["AccesoConTelefonoFijo"].Visible = false;
                gc["AccesoConTelefonoMovil"].Visible = false;
                gc["AccesoConTelefonoTrabajo"].Visible = false;
                gc["AccesoConTelefonoAdicional"].Visible = false;
            }
            // The handler shows an error and returns false when a checked phone is missing or is
            // already used by someone else.
            f.OnAceptar += DialogoAccesosPersona_OnAceptar;

            // Pushes every Valor assigned above into the controls, so all prefilling has to happen
            // before this call.
            gc.EscribirDatosEnControles();

            // On cancel nothing has been copied to any entity yet, so returning false leaves the
            // data untouched.
            if (f.Mostrar(Resources.Acciones_Apartado_GestionDelPerfilDeAccesosDeLaPersona, Resources.Acciones_Apartado_SeleccioneAquiElPerfilDeAccesosDeLaPersonaSeleccionada, gc) == false)
            {
                f.Dispose();
                return (false);
            }

            // Loads the control contents back into each field's Valor, which the loop below reads
            // by key.
            gc.LeerDatosDeControles();


            // The same form values are applied to every selected person, and an access record is
            // created for anyone who lacks one.
            foreach (BD.PAC_Persona p in _PersonasSeleccionadas)
            {
                BD.ACC_Persona pa = p.ACC_Persona;

                if (pa == null)
                {
                    pa = new BD.ACC_Persona();
                    pa.PAC_Persona = p;
                }

                // Clearing the profile also clears both dates, but the phone flags keep their old
                // values.
                if (gc["IDPerfil"].Valor == null)
                {
                    pa.ACC_Perfil = null;
                    pa.FechaInicio = null;
                    pa.FechaFin = null;
                }
                else
                {
                    // The ID is looked up in _ListaPerfiles. If no entry matches, ACC_Perfil
                    // becomes null while the dates and flags are still set.
                    pa.ACC_Perfil = this._ListaPerfiles.FirstOrDefault(x => x.ID == (int)gc["IDPerfil"].Valor);
                    pa.FechaInicio = (DateTime?)gc["FechaInicio"].Valor;
                    pa.FechaFin = (DateTime?)gc["FechaFin"].Valor;
                    pa.AccesoConTelefonoFijo = (bool)gc["AccesoConTelefonoFijo"].Valor;
                    pa.AccesoConTelefonoMovil = (bool)gc["AccesoConTelefonoMovil"].Valor;
                    pa.AccesoConTelefonoTrabajo = (bool)gc["AccesoConTelefonoTrabajo"].Valor;
                    pa.AccesoConTelefonoAdicional = (bool)gc["AccesoConTelefonoAdicional"].Valor;

                    var copia = new ACC_HistoricoPerfilPersona();
                    copia.PAC_Persona = pa.PAC_Persona;
                    copia.ACC_Perfil = pa.ACC_Perfil;
                    copia.FechaInicio = pa.FechaInicio;
                    copia.FechaFin = pa.FechaFin;
                    copia.FechaAsignacion = DateTime.Now;
                }
                // In mode 0 the list holds only Persona, so this block runs once and the single
                // shared GrupoTrabajadorAsignado belongs to that worker.
                if (Accion == TipoAccion.AsignacionDesdeFichaPersonal)
                {
                    // The null-conditional copes with the indexer returning nothing when the group
                    // fields were never added.
                    if (gc["IDGrupo"]?.Valor != null)
                    {
                        if (this.GrupoTrabajadorAsignado == null)
                        {
                            this.GrupoTrabajadorAsignado = new PREA_Grupo_Trabajador();
                            this.GrupoTrabajadorAsignado.TRA_Trabajador = pa.PAC_Persona.TRA_Trabajador;
                        }

                        var respo = (bool)gc["ResponsableDeGrupo"].Valor;
                        var idGrupo = (int)gc["IDGrupo"].Valor;
                        // A group ID of zero or less leaves an existing assignment unchanged and
                        // leaves a new instance without a group.
                        if (idGrupo > 0)
                        {
                            this.GrupoTrabajadorAsignado.IDGrupo = idGrupo;
                            this.GrupoTrabajadorAsignado.EsResponsable = respo;
                        }
                    }
                    else if (this.GrupoTrabajadorAsignado != null)
                    {
                        // A cleared combo with an existing assignment queues the assignment for
                        // deletion on DC, and the caller must submit it.
                        DC.PREA_Grupo_Trabajadors.DeleteOnSubmit(GrupoTrabajadorAsignado);
                    }
                }
            }
            f.Dispose();
            return (true);
        }
        #endregion

        #region Privadas
        /// <summary>
        /// Se ha pulsado el botón de buscar personas
        /// </summary>
        private void Cb_Click(object sender, PGNucleo.GestorClase.CampoBoton campo, EventArgs e)
        {
            // The search filter comes from Perfil's assignable flags, so without a profile the
            // button does nothing.
            if (Perfil == null)
                return;

            // The modal search returns person IDs, or null when the search is cancelled.
            var lPersonas = PGFContenedorCliente.IContenedorCliente.BuscarElementosModal(PAComun.Buscadores.DePersonas(Perfil.AsignableATrabajadores, Perfil.AsignableAClientes, Perfil.AsignableAContactos, Perfil.AsignableAContrata));
            // A cancelled search keeps both the previous selection and the button text.
            if (lPersonas == null)
                return;

            // The button text shows the outcome. With no IDs it resets to the search prompt, with
            // one it shows that person's full name, and with three it reads "3 " followed by the
            // selections text.
            if (lPersonas.Count == 0)
                campo.TextoBoton = Resources.VentanaAsignacion_PulseParaBuscar;
            else if (lPersonas.Count == 1)
                campo.TextoBoton = DC.PAC_Personas.FirstOrDefault(x => x.ID == lPersonas.First()).NombreCompleto;
            else
                campo.TextoBoton = string.Format("{0} " + Resources.VentanaAsignacion_Selecciones, lPersonas.Count.ToString());

            // The selection is reloaded from DC by ID, so an empty search result also empties the
            // list.
            _PersonasSeleccionadas = DC.PAC_Personas.Where(x => lPersonas.Contains(x.ID)).ToList();
        }

        /// <summary>
        /// Comprobaciones antes de validar la consulta
        /// </summary>
        private bool DialogoAccesosPersona_OnAceptar(object sender)
        {
            // Phone clashes are checked against a separate context, which is disposed when the
            // method returns.
            using var dc = new BDDataContext();
            // The checkbox values are read from the form and are the same for every person. In
            // mode 2 the checks are hidden but keep their prefilled values, so they are still
            // checked here.
            var cgen = (sender as PGDialogoModal).Control as GestorClase;
            // Each person is checked in turn, and the first failure shows its error and stops the
            // loop. An empty list goes straight to true.
            foreach (BD.PAC_Persona p in _PersonasSeleccionadas)
            {
                if ((bool)cgen["AccesoConTelefonoFijo"].Valor)
                {
                    if (string.IsNullOrEmpty(p.TelefonoFijo))
                    {
                        PGMessageBox.Error(Resources.Acciones_Apartado_ElUsuarioSeleccionadoNoTieneUnTelefonoFijoConf_Etc);
                        return false;
                    }

                    // A non-null result is another person who already uses this number, and that
                    // person's full name goes into the error text.
                    var pv = p.ValidarTelefonoParaAccesos(dc, p.TelefonoFijo);
                    if (pv != null)
                    {
                        PGMessageBox.Error(Resources.Acciones_Apartado_ElTelefonoFijoDeEsteUsuarioEstaRepetidoConElDe_Etc + pv.NombreCompleto + ". " + Resources.Acciones_Apartado_LosTelefonosQueSeUtilizanParaAccesosDebenSerUn_Etc);
                        return false;
                    }
                }
                // Same two steps for the mobile number: it must be present and must not be used by
                // another person.
                if ((bool)cgen["AccesoConTelefonoMovil"].Valor)
                {
                    if (string.IsNullOrEmpty(p.TelefonoMovil))
                    {
                        PGMessageBox.Error(Resources.Acciones_Apartado_ElUsuarioSeleccionadoNoTieneUnTelefonoMovilCon_Etc);
                        return false;
                    }

                    var pv = p.ValidarTelefonoParaAccesos(dc, p.TelefonoMovil);
                    if (pv != null)
                    {
                        PGMessageBox.Error(Resources.Acciones_Apartado_ElTelefonoMovilDeEsteUsuarioEstaRepetidoConElD_Etc + pv.NombreCompleto + ". " + Resources.Acciones_Apartado_LosTelefonosQueSeUtilizanParaAccesosDebenSerUn_Etc);
                        return false;
                    }
                }
                // Same two steps for the work number.
                if ((bool)cgen["AccesoConTelefonoTrabajo"].Valor)
                {
                    if (string.IsNullOrEmpty(p.TelefonoTrabajo))
                    {
                        PGMessageBox.Error(Resources.Acciones_Apartado_ElUsuarioSeleccionadoNoTieneUnTelefonoDeTrabaj_Etc);
                        return false;
                    }

                    var pv = p.ValidarTelefonoParaAccesos(dc, p.TelefonoTrabajo);
                    if (pv != null)
                    {
                        PGMessageBox.Error(Resources.Acciones_Apartado_ElTelefonoTrabajoDeEsteUsuarioEstaRepetidoConE_Etc + pv.NombreCompleto + ". " + Resources.Acciones_Apartado_LosTelefonosQueSeUtilizanParaAccesosDebenSerUn_Etc);
                        return false;
                    }
                }
                // Same two steps for the additional number.
                if ((bool)cgen["AccesoConTelefonoAdicional"].Valor)
                {
                    if (string.IsNullOrEmpty(p.TelefonoAdicional))
                    {
                        PGMessageBox.Error(Resources.Acciones_Apartado_ElUsuarioSeleccionadoNoTieneUnTelefonoAdiciona_Etc);
                        return false;
                    }

                    var pv = p.ValidarTelefonoParaAccesos(dc, p.TelefonoAdicional);
                    if (pv != null)
                    {
                        PGMessageBox.Error(Resources.Acciones_Apartado_ElTelefonoAdicionalDeEsteUsuarioEstaRepetidoCo_Etc + pv.NombreCompleto + ". " + Resources.Acciones_Apartado_LosTelefonosQueSeUtilizanParaAccesosDebenSerUn_Etc);
                        return false;
                    }
                }
            }

            // Reached only when every checked phone of every selected person is present and not
            // used by anyone else.
            return true;
        }

        #endregion
    }
}
