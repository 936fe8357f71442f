// Sustituto (stand-in) del marco anfitrión PGNucleo: secciones, módulos, apartados, vistas de informe,
// acciones de apartado y licencia. Escrito a partir de lo que el módulo llama.
using System;
using System.Collections.Generic;
using System.Drawing;
using PGNucleo.Clases.Areas.PGBuscador;

namespace PGNucleo
{
    #region Secciones y módulos

    /// <summary>Sección del menú del contenedor que agrupa módulos.</summary>
    public abstract class PGSeccion
    {
        public abstract int ID { get; }
        public abstract string Nombre { get; }
        public abstract string Descripcion { get; }
        public abstract Image Imagen { get; }
        public abstract int Posicion { get; }
    }

    /// <summary>Módulo que se carga en el contenedor: sus apartados (pantallas) y sus vistas de informe.</summary>
    public abstract class PGModulo
    {
        public abstract int ID { get; }
        public abstract string Nombre { get; }
        public abstract string NombreFicheroManual { get; }
        public abstract string Descripcion { get; }
        public abstract Image Imagen { get; }
        public abstract int Posicion { get; }
        public abstract int IDSeccion { get; }
        public abstract bool RequiereLicencia { get; }

        /// <summary>Apartados del módulo (el contenedor los lee al cargarlo).</summary>
        protected internal abstract List<PGApartado> ListaApartados { get; }

        /// <summary>Vistas de informe del módulo (el contenedor las lee al cargarlo).</summary>
        protected internal abstract List<PGVistaInforme> ListaVistasInforme { get; }
    }

    /// <summary>Apartado (pantalla) de un módulo: la ventana que abre es <see cref="ClaseFormulario"/>.</summary>
    public class PGApartado
    {
        public int ID { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public int Posicion { get; set; }
        public Image Imagen { get; set; }
        public Type ClaseFormulario { get; set; }
    }

    /// <summary>Vista de informe de un módulo: una búsqueda que se abre en el visor de informes.</summary>
    public class PGVistaInforme
    {
        public int ID { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public PGConfigBuscador ConfigBuscador { get; set; }
    }

    #endregion

    #region Acciones de apartado

    /// <summary>Marca que se dibuja sobre la imagen de un icono compuesto.</summary>
    public enum PGTipoIcono
    {
        Abrir,
        UserTick,
        SearchZoom,
        DataEdit,
        LectorTarjetas
    }

    /// <summary>
    /// Acción que un módulo ofrece sobre las fichas de un apartado (de este u otro módulo), identificado por
    /// <see cref="IDApartado"/>. El contenedor la ejecuta sobre el identificador de un registro.
    /// </summary>
    public abstract class PGAccionApartado
    {
        private PGIContenedorCliente _ContenedorCliente;

        /// <summary>Contenedor que ejecuta la acción (el contenedor activo si no se ha asignado otro).</summary>
        public PGIContenedorCliente ContenedorCliente
        {
            get { return _ContenedorCliente ?? PGFContenedorCliente.IContenedorCliente; }
            set { _ContenedorCliente = value; }
        }

        /// <summary>Tamaño de los iconos de las acciones en los menús.</summary>
        public Size TamañoImagenPorDefecto { get { return new Size(24, 24); } }

        public virtual int Posicion { get { return 0; } }
        public abstract int IDApartado { get; }
        public abstract string Grupo { get; }
        public abstract string Nombre { get; }
        public abstract string Descripcion { get; }
        public abstract Image Imagen { get; }
        public abstract bool RequiereIDEntidad { get; }
        public abstract bool ModificaDatos { get; }
        public abstract void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana);
    }

    #endregion

    #region Licencia

    /// <summary>
    /// Licencia del puesto. Este sustituto no concede nada: ningún módulo está licenciado y el límite de
    /// usuarios de cualquier módulo es <see cref="TramoSinElementos"/>. No hay clave ni forma de cambiarlo.
    /// </summary>
    public class PGLicencia
    {
        /// <summary>Límite que permite un número ilimitado de elementos.</summary>
        public const int TramoSinLimite = -1;

        /// <summary>Límite que no permite ningún elemento.</summary>
        public const int TramoSinElementos = 0;

        /// <summary>Indica si el módulo está licenciado: nunca lo está.</summary>
        public bool ModuloLicenciado(int idModulo)
        {
            return false;
        }

        /// <summary>Límite de usuarios licenciados del módulo: siempre <see cref="TramoSinElementos"/>.</summary>
        public int GetLimiteUsuariosModulo(int idModulo)
        {
            return TramoSinElementos;
        }
    }

    #endregion
}
