// Sustituto (stand-in) del marco anfitrión PGNucleo: ventana de ficha de entidad (PGVentanaEntidad) y
// entidad de base de datos (PGEntidadBD) con su ciclo de vida: nuevo, buscar, guardar, eliminar,
// actualizar y deshacer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BD;
using PGNucleo.Clases.Areas.PGBuscador;

namespace PGNucleo
{
    #region PGEntidadBD

    /// <summary>
    /// Entidad de una ficha guardada en la base de datos. Cada entidad tiene su propio contexto de datos
    /// (<see cref="DC"/>): la ventana crea una entidad nueva para cada registro.
    /// </summary>
    public abstract class PGEntidadBD
    {
        private BDDataContext _DC;

        /// <summary>Contexto de datos de esta entidad.</summary>
        public BDDataContext DC
        {
            get { return _DC ?? (_DC = new BDDataContext()); }
        }

        /// <summary>Guarda los cambios pendientes del contexto.</summary>
        public virtual void Guardar()
        {
            DC.SubmitChanges();
        }

        public abstract void NuevoBD();
        public abstract void CargarBD(int id);
        public abstract int? ID { get; }
        public abstract PGConfigBuscador ConfiguracionBuscador { get; }
        public abstract bool Eliminar(int id);
        public abstract void Validar();
        public abstract string NombreTipo { get; }
        public abstract string NombreElemento { get; }
    }

    #endregion

    #region PGIFormularioEntidad

    /// <summary>Formulario de la ficha de una entidad.</summary>
    public interface PGIFormularioEntidad
    {
        Type ClaseEntidad { get; }
        void ActualizarTablas();
        void EscribirDatosEnControles();
        void LeerDatosDeControles();
        bool ValidarControles();
    }

    #endregion

    #region PGVentanaEntidad

    /// <summary>
    /// Ventana de la ficha de una entidad. Botones: Nuevo (NuevoBD y escribir controles), Buscar (buscador
    /// de la entidad, CargarBD y escribir controles), Guardar (leer controles, ValidarControles, Validar,
    /// Guardar y volver a mostrar el registro), Eliminar (confirmar, Eliminar y vaciar la ventana),
    /// Actualizar (<see cref="Actualizar"/>) y Deshacer (volver a cargar el registro).
    /// </summary>
    public class PGVentanaEntidad : PGVentanaCliente
    {
        #region Miembros

        private PGEntidadBD _Entidad;

        /// <summary>Entidad del registro mostrado (una entidad vacía si no hay registro).</summary>
        public PGEntidadBD Entidad
        {
            get { return _Entidad ?? (_Entidad = CrearEntidad()); }
        }

        /// <summary>Indica si la ventana muestra un registro (nuevo o cargado).</summary>
        public bool HayRegistro { get; private set; }

        private PGIFormularioEntidad Formulario { get { return (PGIFormularioEntidad)this; } }

        /// <summary>Verdadero si el registro mostrado ya está guardado en la base de datos.</summary>
        private bool RegistroGuardado { get { return HayRegistro && Entidad.ID.GetValueOrDefault() > 0; } }

        #endregion

        #region Ciclo de vida

        private PGEntidadBD CrearEntidad()
        {
            return (PGEntidadBD)Activator.CreateInstance(Formulario.ClaseEntidad, true);
        }

        /// <summary>Pone en la ventana una entidad nueva y vuelve a leer las tablas de apoyo.</summary>
        private void NuevaEntidad()
        {
            _Entidad = CrearEntidad();
            Formulario.ActualizarTablas();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!HayRegistro)
                Vaciar();
        }

        /// <summary>Abre en la ventana el registro con ese identificador.</summary>
        public void AbrirRegistro(int id)
        {
            NuevaEntidad();
            Entidad.CargarBD(id);
            Mostrar(true);
        }

        /// <summary>Crea un registro nuevo (sin guardar).</summary>
        private void Nuevo()
        {
            NuevaEntidad();
            Entidad.NuevoBD();
            Mostrar(true);
        }

        /// <summary>Busca un registro con el buscador de la entidad y lo abre.</summary>
        private void Buscar()
        {
            List<int> ids = PGBuscador.BuscarIDsModal(CrearEntidad().ConfiguracionBuscador, false);
            if (ids != null && ids.Count > 0)
                AbrirRegistro(ids[0]);
        }

        /// <summary>
        /// Guarda el registro. Un campo obligatorio vacío de los GestorClase de sus categorías, como en el
        /// diálogo modal, o un error de validación se muestran y no se guarda nada. Si tras Guardar no
        /// quedan cambios pendientes el registro se vuelve a cargar; si quedan (la entidad no ha guardado)
        /// se deja como está.
        /// </summary>
        private void Guardar()
        {
            if (!HayRegistro) return;
            try
            {
                Formulario.LeerDatosDeControles();
                string aviso = Categorias.Where(c => c.Panel != null).SelectMany(c => c.Panel.Controls.OfType<GestorClase>())
                    .Select(gc => gc.AvisoCampoObligatorioVacio()).FirstOrDefault(a => a != null);
                if (aviso != null)
                {
                    PGMessageBox.Avisar(aviso, Text);
                    return;
                }
                if (!Formulario.ValidarControles()) return;
                Entidad.Validar();
            }
            catch (Exception ex)
            {
                PGMessageBox.Error(ex.Message, "Guardar");
                return;
            }
            try
            {
                Entidad.Guardar();
            }
            catch (Exception ex)
            {
                PGLog.LogError("Guardar " + Name, ex);
                PGMessageBox.Error(ex.Message, "Error al guardar");
                return;
            }
            var cambios = Entidad.DC.GetChangeSet();
            if (cambios.Inserts.Count == 0 && cambios.Updates.Count == 0 && cambios.Deletes.Count == 0 && Entidad.ID.GetValueOrDefault() > 0)
                AbrirRegistro(Entidad.ID.Value);
        }

        /// <summary>Elimina el registro guardado, tras confirmarlo, y vacía la ventana.</summary>
        private void Eliminar()
        {
            if (!RegistroGuardado) return;
            if (!PGMessageBox.Preguntar("¿Desea eliminar " + Entidad.NombreTipo + " «" + Entidad.NombreElemento + "»?", "Eliminar"))
                return;
            if (Entidad.Eliminar(Entidad.ID.Value))
                Vaciar();
        }

        /// <summary>Vuelve a cargar el registro desde la base de datos, descartando los cambios.</summary>
        public virtual void Actualizar()
        {
            Deshacer();
        }

        private void Deshacer()
        {
            if (RegistroGuardado) AbrirRegistro(Entidad.ID.Value);
            else Vaciar();
        }

        /// <summary>Deja la ventana sin registro.</summary>
        private void Vaciar()
        {
            NuevaEntidad();
            try
            {
                Formulario.EscribirDatosEnControles();
            }
            catch (Exception ex)
            {
                PGLog.LogError("Vaciar " + Name, ex);
            }
            Mostrar(false);
        }

        private void Mostrar(bool hayRegistro)
        {
            if (hayRegistro)
                Formulario.EscribirDatosEnControles();
            HayRegistro = hayRegistro;
            foreach (PGCategoriaVentana categoria in Categorias.Where(c => c.Panel != null))
                categoria.Panel.Enabled = hayRegistro && !categoria.SoloLectura;
            Text = hayRegistro ? Entidad.NombreTipo + ": " + (Entidad.NombreElemento ?? "(nuevo)") : Entidad.NombreTipo;
            ActualizarBotones();
        }

        #endregion

        #region Barra de botones

        protected override void BotonPulsado(PGBotonVentana boton)
        {
            switch (boton)
            {
                case PGBotonVentana.Nuevo: Nuevo(); break;
                case PGBotonVentana.Buscar: Buscar(); break;
                case PGBotonVentana.Guardar: Guardar(); break;
                case PGBotonVentana.Eliminar: Eliminar(); break;
                case PGBotonVentana.Actualizar: if (HayRegistro) Actualizar(); break;
                case PGBotonVentana.Deshacer: Deshacer(); break;
            }
        }

        protected override void ActualizarBotones()
        {
            BotonNuevo.Enabled = BotonBuscar.Enabled = true;
            BotonGuardar.Enabled = BotonDeshacer.Enabled = HayRegistro;
            BotonEliminar.Enabled = BotonActualizar.Enabled = RegistroGuardado;
            BotonImprimir.Visible = false;
        }

        #endregion
    }

    #endregion
}
