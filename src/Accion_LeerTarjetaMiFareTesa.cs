/*
 * Registers a section action that opens the MiFare card-reading dialog modally and disposes of it
 * once it closes. It needs no entity id and changes no data, so it can run with no record
 * selected.
 */
using System.Drawing;
using PGNucleo;
using PAComun;
using Modulo_ControlAccesos.Properties;

namespace Modulo_ControlAccesos
{
    public class Accion_LeerTarjetaMiFareTesa : PGAccionApartado
    {
        public override int Posicion => 2;
        public override int IDApartado => 1002; 
        public override string Grupo => Resources.Acciones_Apartado_IntegracionTESA;
        public override string Nombre => Resources.Acciones_Apartado_LeerPermisosTarjetaMiFare;
        public override string Descripcion => Resources.Acciones_Apartado_PermiteLeerLosPermisosDeAcceosDeUnTrabajadorEnSuTarjetaMiFare_Etc;
        public override Image Imagen => ContenedorCliente.CrearIconoCompuesto(PAComun.Properties.Resources.Apartado_Recurso, PGTipoIcono.LectorTarjetas, TamañoImagenPorDefecto);
        public override bool RequiereIDEntidad => false;

        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // ShowDialog blocks until the form closes, so Dispose runs only after the user is
            // done. The dialog result is not examined.
            FLeerTarjetaMiFareTesa fLeerTarjeta = new FLeerTarjetaMiFareTesa();
            fLeerTarjeta.ShowDialog();
            fLeerTarjeta.Dispose();
        }
        public override bool ModificaDatos => false;
    }
}
