// Sustituto (stand-in) del marco anfitrión PGNucleo: ventana de configuración de un módulo
// (PGVentanaConfiguracion) y su ciclo de vida: cargar, guardar, descartar y cerrar.
using System;
using System.Windows.Forms;

namespace PGNucleo
{
    #region PGIFormularioConfiguracion

    /// <summary>Formulario de configuración.</summary>
    public interface PGIFormularioConfiguracion
    {
        void Cargar();
        void CargarTrasDescartarCambiosOActualizar();
        void EscribirDatosEnControles();
        void LeerDatosDeControles();
        void Validar();
        bool ValidarControles();
        void Guardar();
        bool HayDatosModificados();
    }

    #endregion

    #region PGVentanaConfiguracion

    /// <summary>
    /// Ventana de configuración. Al abrirse: Cargar y escribir controles. Guardar: leer controles,
    /// ValidarControles, Validar y Guardar. Deshacer (descartar) y Actualizar: Cargar,
    /// CargarTrasDescartarCambiosOActualizar y escribir controles. Al cerrarla con datos modificados
    /// pregunta si se guardan.
    /// </summary>
    public class PGVentanaConfiguracion : PGVentanaCliente
    {
        private PGIFormularioConfiguracion Formulario { get { return (PGIFormularioConfiguracion)this; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Formulario.Cargar();
            Formulario.EscribirDatosEnControles();
        }

        /// <summary>Guarda la configuración; devuelve falso si la validación lo impide.</summary>
        private bool Guardar()
        {
            try
            {
                Formulario.LeerDatosDeControles();
                if (!Formulario.ValidarControles()) return false;
                Formulario.Validar();
            }
            catch (Exception ex)
            {
                PGMessageBox.Error(ex.Message, "Guardar");
                return false;
            }
            Formulario.Guardar();
            return true;
        }

        /// <summary>Descarta los cambios volviendo a cargar la configuración.</summary>
        private void Recargar()
        {
            Formulario.Cargar();
            Formulario.CargarTrasDescartarCambiosOActualizar();
            Formulario.EscribirDatosEnControles();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            bool modificados = false;
            try { modificados = Formulario.HayDatosModificados(); }
            catch (Exception ex) { PGLog.LogError("HayDatosModificados " + Name, ex); }
            if (modificados && PGMessageBox.Preguntar("Hay cambios sin guardar. ¿Desea guardarlos?", "Configuración") && !Guardar())
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        protected override void BotonPulsado(PGBotonVentana boton)
        {
            if (boton == PGBotonVentana.Guardar) Guardar();
            else if (boton == PGBotonVentana.Deshacer || boton == PGBotonVentana.Actualizar) Recargar();
        }

        protected override void ActualizarBotones()
        {
            BotonNuevo.Visible = BotonBuscar.Visible = BotonEliminar.Visible = BotonImprimir.Visible = false;
        }
    }

    #endregion
}
