// Sustituto (stand-in) de PAComun.ConfiguracionRecursosXML: las configuraciones de los recursos que el
// módulo lee de REC_Recurso (guardadas como XML por ExtensionBD), con los miembros que el módulo usa.
namespace PAComun.ConfiguracionRecursosXML
{
    #region Lectores

    /// <summary>Configuración de un lector de huella SPEC (tipo -10)</summary>
    public class Lector_SPEC
    {
        /// <summary>Lector usado por defecto para enrolar huellas</summary>
        public bool EsLectorParaEnrolar { get; set; }
    }

    /// <summary>Configuración de una tarjeta MiFare (recurso de tipo -78)</summary>
    public class Dispositivo_MiFare
    {
        /// <summary>Código RFID leído de la tarjeta</summary>
        public string CodigoRFID { get; set; }
    }

    /// <summary>Configuración de un codificador de tarjetas TESA (tipo -600)</summary>
    public class ConfiguracionLectorTarjetasTesa
    {
        public string DireccionIP { get; set; }
        public int Puerto { get; set; }
    }

    /// <summary>Configuración de un portero NX0346 (tipo -49)</summary>
    public class NX0346
    {
        public enum AccionTarjeta { GestionarAcceso, GestionarAccesoConConversion, GestionarAccesoConConversionMatricula, Ninguna }

        public AccionTarjeta Accion { get; set; }
        /// <summary>Dirección del portero, con el puerto si no es el 80 (p. ej. "127.0.0.1:18080")</summary>
        public string DireccionIP { get; set; }
        public string DireccionMAC { get; set; }
    }

    /// <summary>Configuración de un lector RFID NX0125 (tipos -17 y -23)</summary>
    public class Lector_RFID_NX0125
    {
        public enum AccionTarjeta { GestionarAcceso, GestionarAccesoConConversion, GestionarAccesoConConversionMatricula, Ninguna }

        public AccionTarjeta Accion { get; set; }
    }

    /// <summary>Configuración de un lector RFID Fenbenia (tipo -11)</summary>
    public class Lector_RFID_Fenbenia
    {
        public enum AccionTarjeta { GestionarAcceso, GestionarAccesoConConversion, GestionarAccesoConConversionMatricula, Ninguna }

        public AccionTarjeta Accion { get; set; }
    }

    /// <summary>Tarjetero RFID de los concentradores NewNX0120 / NewNX0125</summary>
    public class TarjeteroRFID
    {
        /// <summary>Código numérico de la acción del tarjetero (2, 4 y 6 gestionan accesos)</summary>
        public int Accion { get; set; }
    }

    /// <summary>Configuración de un concentrador NewNX0120 de varios lectores (tipo -505)</summary>
    public class NewNX0120
    {
        public TarjeteroRFID TarjeteroRFID { get; set; } = new TarjeteroRFID();
    }

    /// <summary>Configuración de un concentrador NewNX0125 de un lector (tipos -506 y -507)</summary>
    public class NewNX0125
    {
        public TarjeteroRFID TarjeteroRFID { get; set; } = new TarjeteroRFID();
    }

    #endregion
}
