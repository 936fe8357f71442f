using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PGNucleo;

namespace Ejemplo
{
    /// <summary>Parte del anfitrión: crea el contenedor cliente, carga la sección y el módulo de control de accesos y lo ejecuta.</summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // El anfitrión trabaja en español
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
            Application.EnableVisualStyles();
            PGFContenedorCliente contenedor = new PGFContenedorCliente();
            contenedor.CargarSeccion(new Modulo_ControlAccesos.Seccion_AccesosPresencia());
            contenedor.CargarModulo(new Modulo_ControlAccesos.Modulo_ControlAccesos());
            Application.Run(contenedor);
        }
    }
}
