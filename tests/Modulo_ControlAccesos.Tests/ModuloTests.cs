using System.Linq;
using PGNucleo;
using Xunit;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>Registro de la sección y del módulo en el anfitrión, y la comprobación de licencia.</summary>
    public class ModuloTests : PruebaConAnfitrion
    {
        [Fact]
        public void ElAnfitrionRegistraSeccionYModuloYLoMuestraSinLicencia()
        {
            Ui.Ejecutar(() =>
            {
                PGSeccion seccion = Contenedor.Secciones.Single();
                Assert.Equal(5, seccion.ID);
                PGModulo modulo = Contenedor.Modulos.Single();
                Assert.Equal(10001, modulo.ID);
                Assert.Equal(5, modulo.IDSeccion);
                Assert.Equal("Capitulo.Control.de.Accesos.pdf", modulo.NombreFicheroManual);
                Assert.Equal(new[] { 10001, 10002, 10003, 10004 }, Contenedor.Apartados(10001).Select(a => a.ID).OrderBy(i => i));
                Assert.Equal(Enumerable.Range(10001, 7), Contenedor.VistasInforme(10001).Select(v => v.ID).OrderBy(i => i));

                // Cada acción del ensamblado queda bajo el tipo de ficha que indica su IDApartado
                Assert.Contains(Contenedor.Acciones, a => a is Accion_GestionPerfilAccesosTrabajador && a.IDApartado == 1002);
                Assert.Contains(Contenedor.Acciones, a => a is Accion_ListaPerfilesDeRecurso && a.IDApartado == 5002);
                Assert.DoesNotContain(Contenedor.Acciones, a => a.GetType().IsAbstract);

                // El módulo requiere licencia y el sustituto de la licencia no concede ninguna
                Assert.True(modulo.RequiereLicencia);
                Assert.False(Contenedor.ModuloLicenciado(10001));
                Assert.EndsWith("(sin licencia)", Contenedor.Arbol.Nodes.Find("M10001", true).Single().Text);
                Assert.Contains("requiere licencia", Contenedor.TextoModulo(10001));
            });
        }
    }
}
