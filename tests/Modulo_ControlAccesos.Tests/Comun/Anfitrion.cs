using System;
using System.Linq;
using System.Windows.Forms;
using PGNucleo;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>
    /// Base de las clases de pruebas: base de datos recién cargada y el contenedor del anfitrión con la sección y el
    /// módulo cargados, como lo hace el ejemplo. Las pruebas usan las llamadas propias del contenedor.
    /// </summary>
    public abstract class PruebaConAnfitrion : IDisposable
    {
        protected readonly PGFContenedorCliente Contenedor;

        protected PruebaConAnfitrion()
        {
            BaseDatos.Reiniciar();
            Dialogos.Limpiar();
            Contenedor = Ui.Ejecutar(() =>
            {
                PGFContenedorCliente c = new PGFContenedorCliente();
                c.CargarSeccion(new Seccion_AccesosPresencia());
                c.CargarModulo(new Modulo_ControlAccesos());
                c.Show();
                return c;
            });
        }

        /// <summary>Abre una pantalla del módulo desde el contenedor.</summary>
        protected T AbrirApartado<T>(int idApartado) where T : Form
        {
            return Ui.Ejecutar(() => (T)Contenedor.AbrirApartado(10001, idApartado));
        }

        public virtual void Dispose()
        {
            Ui.Ejecutar(() =>
            {
                foreach (Form f in Contenedor.Ventanas.ToList()) f.Close();
                Contenedor.Close();
            });
            Dialogos.Limpiar();
        }
    }
}
