// Sustituto (stand-in) de PAComun.ModuloGestionAccesos: la configuración del módulo de control de accesos
// que se guarda como XML en PGT_Modulo 10001 (ExtensionBD.LeerConfiguracion / EscribirConfiguracion).
namespace PAComun.ModuloGestionAccesos
{
    /// <summary>Tipos comunes del módulo de gestión de accesos</summary>
    public class ModuloGestionAccesos
    {
        /// <summary>Configuración del módulo de control de accesos</summary>
        public class Configuracion_ModuloAccesos
        {
            /// <summary>Comportamiento del monitor y de la ventana de vídeo al recibir una llamada. La pantalla de
            /// configuración guarda los nombres de sus opciones y el monitor lee los suyos: son alias del mismo valor.</summary>
            public enum ComportamientosdeLlamada
            {
                Normal,
                CierreAut,
                Simultaneas,
                LanzarVentanaVideo = Normal,
                NoLanzarVentanaVideo = CierreAut,
                LanzarVideo = Simultaneas
            }

            public ComportamientosdeLlamada ComportamientosLlamada { get; set; }

            /// <summary>Permite abrir el vídeo de un portero sin llamada en curso</summary>
            public bool IniciarStreamVideoSinLlamada { get; set; }

            /// <summary>Utilizar los grupos de presencia al asignar perfiles a trabajadores</summary>
            public bool UtilizarGruposPresencia { get; set; }
        }
    }
}
