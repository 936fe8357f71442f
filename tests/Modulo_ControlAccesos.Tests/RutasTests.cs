using System.Linq;
using System.Windows.Forms;
using BD;
using Modulo_ControlAccesos.Apartado_RutaAccesos;
using PGNucleo;
using Xunit;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>Ayudas de las pruebas de las fichas de perfiles y rutas (trabajos 2 y 3).</summary>
    public abstract class PruebaDeFichas : PruebaConAnfitrion
    {
        /// <summary>Inserta un lector (tipo -21, lector de accesos) en una zona y devuelve su ID.</summary>
        protected static int Lector(string nSerie, int tipo = -21)
        {
            long tipoZona = BaseDatos.Valor("SELECT ID FROM PLA_TipoZona LIMIT 1") == null
                ? BaseDatos.Ejecutar("INSERT INTO PLA_TipoZona (Nombre) VALUES ('Edificio')")
                : System.Convert.ToInt64(BaseDatos.Valor("SELECT ID FROM PLA_TipoZona LIMIT 1"));
            long zona = BaseDatos.Ejecutar("INSERT INTO PLA_Zona (Nombre, IDTipoZona) VALUES (@p0, @p1)", "Zona " + nSerie, tipoZona);
            return (int)BaseDatos.Ejecutar("INSERT INTO REC_Recurso (Nombre, Descripcion, NSerie, IDTipoRecurso, IDZona) VALUES (@p0, @p0, @p0, @p1, @p2)",
                nSerie, tipo, zona);
        }

        /// <summary>Escribe en el editor del campo del GestorClase de la ventana, como el usuario.</summary>
        protected static void Escribir(Control ventana, string gestor, string campo, string texto)
        {
            Dialogos.Buscar<GestorClase>(ventana, gestor)[campo].Editor.Text = texto;
        }

        /// <summary>Prepara el buscador modal: teclea el texto en el campo (si se da), busca, elige todas las filas y acepta.</summary>
        protected static void ElegirEnBuscador(string campo = null, string texto = null)
        {
            Dialogos.Responder<PGVentanaBuscador>(b =>
            {
                if (campo != null) b.PanelBusqueda.EditoresDe(campo)[0].Text = texto;
                b.PanelBusqueda.EjecutarBusqueda();
                b.PanelBusqueda.Rejilla.SelectAll();
                b.BotonAceptar.PerformClick();
            });
        }

        /// <summary>Pulsa un botón y devuelve el texto del mensaje que aparece (contestado con Aceptar o Sí).</summary>
        protected static string PulsarConMensaje(Button boton)
        {
            string mensaje = null;
            Dialogos.Responder<PGFMensaje>(m => { mensaje = m.Mensaje; (m.BotonAceptar ?? m.BotonSi).PerformClick(); });
            Ui.Ejecutar(() => boton.PerformClick());
            return mensaje;
        }

        protected static DataGridView Rejilla(Control ventana, string nombre)
        {
            return Dialogos.Buscar<DataGridView>(ventana, nombre);
        }

        /// <summary>Selecciona la fila como un clic en ella.</summary>
        protected static void Seleccionar(DataGridViewRow fila)
        {
            fila.DataGridView.CurrentCell = fila.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            fila.Selected = true;
        }

        protected static PGControlPanelGestion Panel(Control ventana, string nombre)
        {
            return Dialogos.Buscar<PGControlPanelGestion>(ventana, nombre);
        }
    }

    /// <summary>Ficha de rutas de accesos (apartado 10002).</summary>
    public class RutasTests : PruebaDeFichas
    {
        [Fact]
        public void RutaCreadaConLectoresGuardadaReabiertaQuitandoUnLectorYEliminada()
        {
            int l1 = Lector("L-001"), l2 = Lector("L-002");
            Lector("TARJETA", -78); // no es un lector: el buscador no lo ofrece
            FEntidad_RutaAccesos ventana = AbrirApartado<FEntidad_RutaAccesos>(10002);

            Ui.Ejecutar(() =>
            {
                ventana.BotonNuevo.PerformClick();
                Escribir(ventana, "_GCRuta", "Nombre", "Entrada principal");
                Escribir(ventana, "_GCRuta", "Descripcion", "Puertas de la entrada");
            });
            ElegirEnBuscador();
            Ui.Ejecutar(() => Panel(ventana, "_PGLectores").BotonNuevo.PerformClick());
            Ui.Ejecutar(() => ventana.BotonGuardar.PerformClick());
            Assert.Empty(Dialogos.Inesperados);

            // Escrito por la ficha, leído de nuevo con un contexto propio
            using (BDDataContext dc = new BDDataContext())
            {
                ACC_Ruta ruta = dc.ACC_Rutas.Single();
                Assert.Equal("Entrada principal", ruta.Nombre);
                Assert.Equal("Puertas de la entrada", ruta.Descripcion);
                Assert.Equal(new[] { l1, l2 }, ruta.ACC_Ruta_Recursos.Select(r => r.IDRecurso).OrderBy(i => i));
            }

            // Buscada y abierta de nuevo: se quita un lector
            ElegirEnBuscador("Nombre", "Entrada principal");
            Ui.Ejecutar(() =>
            {
                ventana.BotonNuevo.PerformClick();
                ventana.BotonBuscar.PerformClick();
            });
            Ui.Ejecutar(() =>
            {
                DataGridView rejilla = Rejilla(ventana, "_GridLectores");
                Assert.Equal(new[] { "L-001", "L-002" }, rejilla.Rows.Cast<DataGridViewRow>().Select(f => (string)f.Cells["_GridLectores_NSerie"].Value).OrderBy(s => s));
                Assert.Equal("Zona L-001", rejilla.Rows.Cast<DataGridViewRow>().Select(f => (string)f.Cells["_GridLectores_Zona"].Value).Min());
                Seleccionar(rejilla.Rows.Cast<DataGridViewRow>().Single(f => (int)f.Cells["_GridLectores_IDRecurso"].Value == l1));
                Panel(ventana, "_PGLectores").BotonEliminar.PerformClick();
                ventana.BotonGuardar.PerformClick();
            });
            Assert.Equal(l2, BaseDatos.Contar("SELECT IDRecurso FROM ACC_Ruta_Recurso"));
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Ruta_Recurso"));

            // Eliminada tras confirmarlo
            PulsarConMensaje(ventana.BotonEliminar);
            Assert.Equal(0, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Ruta"));
            Assert.False(ventana.HayRegistro);
            Assert.Empty(Dialogos.Inesperados);
        }

        [Fact]
        public void NombreVacioORepetidoNoSeGuarda()
        {
            BaseDatos.Ejecutar("INSERT INTO ACC_Ruta (Nombre) VALUES ('Garaje')");
            FEntidad_RutaAccesos ventana = AbrirApartado<FEntidad_RutaAccesos>(10002);
            Ui.Ejecutar(() => ventana.BotonNuevo.PerformClick());
            Assert.Equal("El campo «Nombre» es obligatorio.", PulsarConMensaje(ventana.BotonGuardar));
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Ruta"));
            Ui.Ejecutar(() => Escribir(ventana, "_GCRuta", "Nombre", "Garaje"));
            Assert.Equal("Ya existe un ruta de accesos con ese mismo nombre", PulsarConMensaje(ventana.BotonGuardar));
            Assert.Equal(1, BaseDatos.Contar("SELECT COUNT(*) FROM ACC_Ruta"));
        }
    }
}
