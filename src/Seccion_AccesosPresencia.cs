using System;
using PGNucleo;
using PAComun;
using System.Drawing;
using Modulo_ControlAccesos.Properties;

namespace Modulo_ControlAccesos
{
    /// <summary>
    /// Section 5, the value Modulo_ControlAccesos reports as IDSeccion; changing either number
    /// alone detaches the module from this section.
    /// </summary>
    public class Seccion_AccesosPresencia : PGSeccion
    {
        /// <summary>
        /// Identificador único de la sección
        /// </summary>
        public override Int32 ID { get { return 5; } }

        /// <summary>
        /// Nombre de la sección
        /// </summary>
        public override String Nombre { get { return Resources.Seccion_AccesosPresencia_Nombre; } }

        /// <summary>
        /// Descripción de la sección
        /// </summary>
        public override String Descripcion { get { return Resources.Seccion_AccesosPresencia_Descripcion; } }

        /// <summary>
        /// Imagen de la sección
        /// </summary>
        public override Image Imagen { get { return PAComun.Properties.Resources.Apartado_PerfilAccesos; } }

        /// <summary>
        /// Posición de la sección dentro del conjunto de secciones cargadas en la interfaz de usuario.
        /// </summary>
        public override int Posicion { get { return 4; } }
    }

}
