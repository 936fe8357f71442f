// Sustituto (stand-in) de Servicio_Porteros2N.Model.Portero2N: la configuración de un portero 2N (recurso de
// tipo -700), guardada como XML en REC_Recurso por PAComun.ExtensionBD.
namespace Servicio_Porteros2N.Model
{
    public class Portero2N
    {
        /// <summary>Dirección de la API HTTP del portero, con el puerto si no es el 80 (p. ej. "127.0.0.1:18080")</summary>
        public string DireccionIP { get; set; }

        /// <summary>ID del recurso (REC_Recurso) del portero</summary>
        public int IdRecurso { get; set; }
    }
}
