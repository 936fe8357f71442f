// Sustituto (stand-in) de los eventos de PAComun que el módulo recibe del servidor de accesos o le envía
// (PAComun.ServicioTesa, PAComun.ServicioIntegracionMatrix, PAComun.SistemaAvisos).
using PGNucleo;

namespace PAComun.ServicioTesa
{
    /// <summary>Pide al servicio TESA que importe la tarjeta MiFare grabada para una persona</summary>
    public class STEvento_ImportarTarjetaMiFare : PGEvento
    {
        public int IDPersona { get; set; }
        public string CodigoMiFare { get; set; }
    }

    /// <summary>Pide al servicio TESA que sincronice (envíe) una persona a las cerraduras</summary>
    public class STEvento_SincronizarPersona : PGEvento
    {
        public int IDPersona { get; set; }
    }
}

namespace PAComun.ServicioIntegracionMatrix
{
    /// <summary>Pulsación del botón de llamada de un portero: Identificador es el ID del recurso</summary>
    public class PulsacionBotonPortero : PGEvento
    {
        public int Identificador { get; set; }
    }
}

namespace PAComun.SistemaAvisos
{
    /// <summary>Aviso del sistema de avisos</summary>
    public class SAAviso
    {
    }

    /// <summary>Acción pendiente del sistema de avisos</summary>
    public class SAAccion_Pendiente
    {
    }

    /// <summary>Evento del servidor: hay una nueva acción pendiente</summary>
    public class SAEvento_NuevaAccionPendiente : PGEvento
    {
    }
}
