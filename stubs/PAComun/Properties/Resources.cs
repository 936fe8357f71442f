// Sustituto (stand-in) de PAComun.Properties.Resources: los textos (en español) y las imágenes de PAComun
// que leen el módulo y los propios sustitutos. Las imágenes son marcadores en blanco.
using System.Drawing;

namespace PAComun.Properties
{
    public class Resources
    {
        #region Imágenes

        private static Bitmap ImagenEnBlanco() { return new Bitmap(32, 32); }

        public static Bitmap Apartado_Recurso { get { return ImagenEnBlanco(); } }
        public static Bitmap Apartado_PerfilAccesos { get { return ImagenEnBlanco(); } }
        public static Bitmap Apartado_GrupoTrabajadores { get { return ImagenEnBlanco(); } }
        public static Bitmap Apartado_RutaAccesos { get { return ImagenEnBlanco(); } }
        public static Bitmap Apartado_MonitorAccesos { get { return ImagenEnBlanco(); } }
        public static Bitmap Apartado_ConfiguracionAccesos { get { return ImagenEnBlanco(); } }
        public static Bitmap Alarma { get { return ImagenEnBlanco(); } }

        #endregion

        #region Textos de los buscadores

        public static string Buscadores_Perfil { get { return "Perfil"; } }
        public static string Buscadores_Persona { get { return "Persona"; } }
        public static string Buscadores_Nombre { get { return "Nombre"; } }
        public static string Buscadores_NSerie { get { return "Nº de serie"; } }
        public static string Buscadores_Descripcion { get { return "Descripción"; } }
        public static string Buscadores_Tipo { get { return "Tipo"; } }
        public static string Buscadores_Zona { get { return "Zona"; } }
        public static string Buscadores_Lector { get { return "Lector"; } }
        public static string Buscadores_Fecha { get { return "Fecha"; } }
        public static string Buscadores_Sentido { get { return "Sentido"; } }
        public static string Buscadores_Estado { get { return "Estado"; } }
        public static string Buscadores_Identificador { get { return "Identificador"; } }
        public static string Buscadores_Entrada { get { return "Entrada"; } }
        public static string Buscadores_Salida { get { return "Salida"; } }
        public static string Buscadores_Dia { get { return "Día"; } }
        public static string Buscadores_Mes { get { return "Mes"; } }
        public static string Buscadores_Tiempo { get { return "Tiempo"; } }
        public static string Buscadores_Minutos { get { return "Minutos"; } }
        public static string Buscadores_FechaInicio { get { return "Fecha de inicio"; } }
        public static string Buscadores_FechaFin { get { return "Fecha de fin"; } }
        public static string Buscadores_TipoPersona { get { return "Tipo de persona"; } }

        public static string Buscadores_BuscadorDeRecursos { get { return "Buscador de recursos"; } }
        public static string Buscadores_SeleccioneRecursos { get { return "Busque y seleccione los recursos."; } }
        public static string Buscadores_BuscadorDePersonas { get { return "Buscador de personas"; } }
        public static string Buscadores_SeleccionePersonas { get { return "Busque y seleccione las personas."; } }
        public static string Buscadores_UltimaZonaAccedida { get { return "Última zona accedida"; } }
        public static string Buscadores_UltimaZonaAccedidaDescripcion { get { return "Muestra la última zona en la que se ha detectado a cada persona."; } }
        public static string Buscadores_InformeDeAccesos { get { return "Informe de accesos"; } }
        public static string Buscadores_InformeDeAccesosDescripcion { get { return "Accesos registrados en el sistema, filtrables por estado del acceso y por rango de fechas."; } }
        public static string Buscadores_AntiPassback { get { return "Detección antiPassback"; } }
        public static string Buscadores_AntiPassbackDescripcion { get { return "Accesos fallidos por antiPassback, con el identificador utilizado."; } }
        public static string Buscadores_TiempoEnZona { get { return "Tiempo de permanencia en zona"; } }
        public static string Buscadores_TiempoEnZonaDescripcion { get { return "Tiempo que cada persona ha permanecido en cada zona, de su entrada a su salida."; } }
        public static string Buscadores_TiempoDiario { get { return "Tiempo diario en oficinas"; } }
        public static string Buscadores_TiempoDiarioDescripcion { get { return "Tiempo que cada persona ha permanecido cada día en cada zona."; } }
        public static string Buscadores_TiempoMensual { get { return "Tiempo mensual en oficinas"; } }
        public static string Buscadores_TiempoMensualDescripcion { get { return "Tiempo que cada trabajador ha permanecido cada mes en cada zona."; } }
        public static string Buscadores_AsignacionPerfiles { get { return "Asignación de perfiles de accesos"; } }
        public static string Buscadores_AsignacionPerfilesDescripcion { get { return "Perfiles de accesos asignados a cada persona, con su periodo de validez."; } }

        #endregion
    }
}
