// Sustituto (stand-in) del marco anfitrión PGNucleo: recursos (imágenes) que leen los módulos. Las
// imágenes son marcadores en blanco generados en código.
using System.Collections.Generic;
using System.Drawing;

namespace PGNucleo.Properties
{
    /// <summary>Imágenes comunes del marco (marcadores de 32x32 en blanco).</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Bitmap> _Imagenes = new Dictionary<string, Bitmap>();

        private static Bitmap Imagen(string nombre)
        {
            lock (_Imagenes)
            {
                Bitmap bmp;
                if (!_Imagenes.TryGetValue(nombre, out bmp))
                    _Imagenes[nombre] = bmp = new Bitmap(32, 32);
                return bmp;
            }
        }

        public static Bitmap Historico { get { return Imagen("Historico"); } }
        public static Bitmap Aceptar { get { return Imagen("Aceptar"); } }
        public static Bitmap Iteracion { get { return Imagen("Iteracion"); } }
        public static Bitmap Camara { get { return Imagen("Camara"); } }
        public static Bitmap AbrirPuerta { get { return Imagen("AbrirPuerta"); } }
        public static Bitmap ColgarLlamada { get { return Imagen("ColgarLlamada"); } }
    }
}
