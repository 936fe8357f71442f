// Sustituto (stand-in) de Servicio_Porteros2N.Model.Eventos.EventoLlamada2N: evento del servidor cuando un
// portero 2N recibe una llamada.
using PGNucleo;

namespace Servicio_Porteros2N.Model.Eventos
{
    public class EventoLlamada2N : PGEvento
    {
        /// <summary>ID del recurso (REC_Recurso) del portero que llama</summary>
        public int portero { get; set; }
    }
}
