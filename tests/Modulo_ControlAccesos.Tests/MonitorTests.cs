using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BD;
using ComponentFactory.Krypton.Toolkit;
using Modulo_ControlAccesos.Monitor_de_Accesos;
using PAComun;
using PAComun.ConfiguracionRecursosXML;
using PAComun.ServicioIntegracionMatrix;
using PAComun.Zonas;
using PGNucleo;
using PGNucleo.ArbolGenerico;
using PGNucleo.SCN;
using Servicio_Porteros2N.Model;
using Servicio_Porteros2N.Model.Eventos;
using Servicio_Porteros2N.View;
using Xunit;
using static PAComun.ModuloGestionAccesos.ModuloGestionAccesos.Configuracion_ModuloAccesos;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>El monitor de accesos (apartado 10003) y las ventanas de vídeo de los porteros.</summary>
    public class MonitorTests : PruebaConAnfitrion
    {
        #region Datos y ayudas

        private readonly int _Porteria, _Garaje;
        private readonly int _Portero, _Portero2, _Portero3, _Portero2N, _Concentrador, _Simulacro;

        public MonitorTests()
        {
            long tipo = BaseDatos.Ejecutar("INSERT INTO PLA_TipoZona (Nombre, Color) VALUES ('Planta', '3366CC')");
            // Un recurso con icono por zona: el monitor centra en su zona los iconos de todos ellos
            int edificio = Zona("Edificio", null, tipo);
            _Porteria = Zona("Portería", edificio, tipo);
            _Garaje = Zona("Garaje", edificio, tipo);
            int almacen = Zona("Almacén", edificio, tipo);
            Zona("Vacía", edificio, tipo);

            _Portero = Recurso("Portero entrada", -49, _Porteria, "NX-1", new NX0346 { DireccionIP = Dispositivo.Http, DireccionMAC = "00:11:22:33:44:55" });
            Recurso("Grabador portería", -600, _Porteria, "TESA-1", null); // sin icono; el último de la zona
            _Portero2 = Recurso("Portero patio", -49, Zona("Patio", edificio, tipo), "NX-2", new NX0346 { DireccionIP = Dispositivo.Http });
            _Portero3 = Recurso("Portero muelle", -49, Zona("Muelle", edificio, tipo), "NX-3", new NX0346 { DireccionIP = Dispositivo.Http });
            _Simulacro = Recurso("Simulacro", -110, Zona("Simulacros", edificio, tipo), "SIM", null);
            _Portero2N = Recurso("Portero 2N", -700, _Garaje, "2N-1", new Portero2N { DireccionIP = Dispositivo.Http });
            _Concentrador = Recurso("Concentrador", -506, Zona("Sótano", _Garaje, tipo), "NS506", new NewNX0125 { TarjeteroRFID = { Accion = 2 } });
            // Lectores que no pasan ComprobarID: su zona no entra en el árbol
            Recurso("Lector sin acceso", -17, almacen, "L-1", new Lector_RFID_NX0125 { Accion = Lector_RFID_NX0125.AccionTarjeta.Ninguna });
            Recurso("Portero matrícula", -49, almacen, "NX-9", new NX0346 { Accion = NX0346.AccionTarjeta.GestionarAccesoConConversionMatricula });
        }

        private static int Zona(string nombre, int? padre, long tipo)
        {
            return (int)BaseDatos.Ejecutar("INSERT INTO PLA_Zona (Nombre, IDPadre, IDTipoZona) VALUES (@p0, @p1, @p2)", nombre, padre, tipo);
        }

        private static int Recurso(string nombre, int tipo, int zona, string nSerie, object configuracion)
        {
            REC_Recurso r = new REC_Recurso();
            if (configuracion != null) r.EscribirConfiguracion(configuracion);
            return (int)BaseDatos.Ejecutar("INSERT INTO REC_Recurso (Nombre, NSerie, IDTipoRecurso, IDZona, Configuracion) VALUES (@p0, @p1, @p2, @p3, @p4)",
                                           nombre, nSerie, tipo, zona, r.Configuracion);
        }

        private static void Configurar(ComportamientosdeLlamada comportamiento, bool videoSinLlamada = false)
        {
            using (BDDataContext dc = new BDDataContext())
            {
                dc.PGT_Modulos.First(m => m.ID == 10001).EscribirConfiguracion(new PAComun.ModuloGestionAccesos.ModuloGestionAccesos.Configuracion_ModuloAccesos
                { ComportamientosLlamada = comportamiento, IniciarStreamVideoSinLlamada = videoSinLlamada });
                dc.SubmitChanges();
            }
        }

        private FSeleccion_Porteros AbrirMonitor() { return AbrirApartado<FSeleccion_Porteros>(10003); }

        private static DataGridView Rejilla(Form monitor) { return Dialogos.Buscar<DataGridView>(monitor, "pgGridAccesos"); }

        private static PGArbolGenerico Arbol(Form monitor) { return Dialogos.Buscar<PGArbolGenerico>(monitor, "pgArbolZonas"); }

        private static PAVisorPlano Plano(Form monitor) { return Dialogos.Buscar<PAVisorPlano>(monitor, "paVisordePlanos"); }

        /// <summary>Si la zona parpadea en el plano, tras un ciclo del temporizador del monitor (500 ms).</summary>
        private static bool Parpadea(Form monitor, int idZona)
        {
            Ui.Esperar(700);
            return Ui.Ejecutar(() => Plano(monitor).Escena.Objetos.OfType<SCNObjeto_Zona>().Single(o => o.ID == idZona).Parpadeando);
        }

        /// <summary>Fila de la rejilla del recurso que llama, o null.</summary>
        private static DataGridViewRow Fila(Form monitor, int idRecurso)
        {
            return Rejilla(monitor).Rows.Cast<DataGridViewRow>().FirstOrDefault(f => ((REC_Recurso)f.Tag).ID == idRecurso);
        }

        /// <summary>El usuario pulsa un botón de la fila (1 vídeo, 2 puerta 1, 3 puerta 2, 4 colgar).</summary>
        private static void PulsarBoton(Form monitor, int idRecurso, int columna)
        {
            Ui.Ejecutar(() => typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Rejilla(monitor), new object[] { new DataGridViewCellEventArgs(columna, Fila(monitor, idRecurso).Index) }));
        }

        private void Llamar(int idRecurso) { Ui.Ejecutar(() => Contenedor.EnviarEventoCliente(new PulsacionBotonPortero { Identificador = idRecurso })); }

        private static FVideo_Portero[] Videos() { return Ui.Ejecutar(() => Application.OpenForms.OfType<FVideo_Portero>().ToArray()); }

        private static int Peticiones(Dispositivo d, string peticion) { return d.Lineas.Count(l => l == "GET " + peticion); }

        private static bool Espera(Dispositivo d, string peticion) { return d.Esperar(l => l == "GET " + peticion, 3000) != null; }

        /// <summary>Clic del ratón (con el botón dado) o doble clic sobre el icono del recurso en el plano.</summary>
        private static void ClicEnIcono(Form monitor, int idRecurso, MouseButtons boton, bool doble = false)
        {
            Ui.Ejecutar(() =>
            {
                SCNControlEscena escena = Plano(monitor).ControlEscena;
                RectangleF area = escena.AreaEnControl(escena.Escena.TodosLosObjetos().OfType<SCNObjeto_Imagen>().Single(o => o.ID == idRecurso));
                MouseEventArgs e = new MouseEventArgs(boton, doble ? 2 : 1, (int)(area.X + area.Width / 2), (int)(area.Y + area.Height / 2), 0);
                typeof(Control).GetMethod(doble ? "OnMouseDoubleClick" : "OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(escena, new object[] { e });
            });
        }

        /// <summary>El usuario elige en el árbol la zona del recurso.</summary>
        private static void SeleccionarZona(Form monitor, int idRecurso)
        {
            int idZona = Convert.ToInt32(BaseDatos.Valor("SELECT IDZona FROM REC_Recurso WHERE ID = @p0", idRecurso));
            Ui.Ejecutar(() => Arbol(monitor).NodoSeleccionado = Todos(Arbol(monitor).Arbol.Nodes).First(n => (n.Tag as PLA_Zona)?.ID == idZona));
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> Todos(TreeNodeCollection nodos)
        {
            return nodos.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Todos(n.Nodes)));
        }

        /// <summary>Las ventanas de vídeo quedan abiertas al cerrar el monitor: se cierran con la prueba.</summary>
        public override void Dispose()
        {
            Ui.Ejecutar(() => Application.OpenForms.Cast<Form>().Where(f => f is FVideo_Portero || f is FVideo_Portero2N).ToList().ForEach(f => f.Close()));
            base.Dispose();
        }

        #endregion

        [Fact]
        public void Monitor_ArbolPlanoYLlamadaDePorteroConSusBotones()
        {
            using (Dispositivo d = new Dispositivo())
            {
                FSeleccion_Porteros monitor = AbrirMonitor();
                // El árbol: las zonas con porteros o lectores válidos y sus zonas padre
                Assert.Equal(new[] { "Edificio", "Garaje", "Muelle", "Patio", "Portería", "Simulacros", "Sótano" },
                             Ui.Ejecutar(() => Arbol(monitor).ListaNodos.Cast<PLA_Zona>().Select(z => z.Nombre).OrderBy(n => n).ToArray()));

                Llamar(_Portero);
                Llamar(_Portero);
                Ui.Ejecutar(() =>
                {
                    // Una sola fila por portero, con su número de serie y su zona; su zona elegida y su icono en el plano
                    Assert.Equal(1, Rejilla(monitor).Rows.Count);
                    Assert.Equal("NX-1" + Environment.NewLine + "Portería", Fila(monitor, _Portero).Cells["Info"].Value.ToString());
                    Assert.Equal(_Porteria, (Arbol(monitor).NodoSeleccionado.Tag as PLA_Zona).ID);
                    Assert.Single(Plano(monitor).Escena.TodosLosObjetos(), o => o is SCNObjeto_Imagen && o.ID == _Portero);
                    Assert.Equal(new[] { "1", "1", "1", "1" }, Enumerable.Range(1, 4).Select(i => Fila(monitor, _Portero).Cells[i].Tag));
                });
                Assert.Single(Videos());
                // Su zona parpadea aunque tenga otro recurso que no llama
                Assert.True(Parpadea(monitor, _Porteria));

                // Puerta 1 desde la fila, puerta 2 desde la ventana de vídeo
                PulsarBoton(monitor, _Portero, 2);
                Ui.Ejecutar(() => ((Button)Dialogos.Buscar<Control>(Videos()[0], "_BPuerta2")).PerformClick());
                Assert.True(Espera(d, "/abrirPuerta") && Espera(d, "/abrirPuerta2"));

                PulsarBoton(monitor, _Portero, 4);
                Assert.True(Espera(d, "/terminarLlamadaPortero"));
                Assert.Equal(0, Ui.Ejecutar(() => Rejilla(monitor).Rows.Count));
                Assert.Empty(Videos());
                Assert.False(Parpadea(monitor, _Porteria));
                Assert.Empty(Dialogos.Inesperados);
            }
        }

        [Fact]
        public void VentanaDeVideo_DatosPuertasSegunParametrosYColgar()
        {
            using (Dispositivo d = new Dispositivo("--parametros 100"))
            {
                FSeleccion_Porteros monitor = AbrirMonitor();
                Llamar(_Portero);
                FVideo_Portero video = Videos().Single();
                Ui.Ejecutar(() =>
                {
                    Assert.Equal("Video Portero NX-1 - Portería", video.Text);
                    string textos = Dialogos.Textos(video);
                    Assert.Contains("Direccion IP: " + Dispositivo.Http, textos);
                    Assert.Contains("Direccion MAC: 00:11:22:33:44:55", textos);
                    Assert.Contains("http://" + Dispositivo.Http + ":8089/stream", textos);
                    // Parámetros 100: solo la puerta 1, en la ventana y en la fila
                    Assert.True(Dialogos.Buscar<Control>(video, "_BAceptar").Visible);
                    Assert.False(Dialogos.Buscar<Control>(video, "_BPuerta2").Visible);
                    Assert.Equal(new object[] { "1", "1", "0", "1" }, Enumerable.Range(1, 4).Select(i => Fila(monitor, _Portero).Cells[i].Tag));
                    ((Button)Dialogos.Buscar<Control>(video, "_BAceptar")).PerformClick();
                });
                Assert.True(Espera(d, "/abrirPuerta"));
                // La puerta 2, no disponible en la fila, no hace nada
                PulsarBoton(monitor, _Portero, 3);
                Ui.Esperar(300);
                Assert.Equal(0, Peticiones(d, "/abrirPuerta2"));

                // Colgar en la ventana: el monitor quita la fila y termina la llamada en el portero
                Ui.Ejecutar(() => ((Button)Dialogos.Buscar<Control>(video, "_BCancelar1")).PerformClick());
                Assert.True(Espera(d, "/terminarLlamadaPortero"));
                Assert.Equal(0, Ui.Ejecutar(() => Rejilla(monitor).Rows.Count));
                Assert.True(Ui.Ejecutar(() => video.IsDisposed));

                // Llamada de un portero 2N: su ventana con su nombre y dirección; su puerta por la orden de salida
                Ui.Ejecutar(() => Contenedor.EnviarEventoCliente(new EventoLlamada2N { portero = _Portero2N }));
                Ui.Ejecutar(() => Contenedor.EnviarEventoCliente(new EventoLlamada2N { portero = _Portero }));
                Ui.Ejecutar(() =>
                {
                    FVideo_Portero2N v2n = Application.OpenForms.OfType<FVideo_Portero2N>().Single();
                    Assert.Contains("Portero 2N - Garaje", v2n.Text);
                    Assert.Contains("Dirección IP: " + Dispositivo.Http, Dialogos.Textos(v2n));
                    Assert.Equal(new[] { _Portero2N }, Rejilla(monitor).Rows.Cast<DataGridViewRow>().Select(f => ((REC_Recurso)f.Tag).ID));
                    Assert.Equal(_Garaje, (Arbol(monitor).NodoSeleccionado.Tag as PLA_Zona).ID);
                });
                PulsarBoton(monitor, _Portero2N, 2);
                Assert.True(Espera(d, "/api/switch/ctrl?switch=1&action=trigger"));
                Assert.Empty(Dialogos.Inesperados);
            }
        }

        [Fact]
        public void ComportamientoDeLlamada_GuardadoPorLaConfiguracion()
        {
            using (Dispositivo d = new Dispositivo())
            {
                FSeleccion_Porteros monitor = AbrirMonitor();
                // No abrir la ventana de vídeo: la llamada entra en la rejilla sin vídeo
                Configurar(ComportamientosdeLlamada.NoLanzarVentanaVideo);
                Llamar(_Portero);
                Assert.Equal(1, Ui.Ejecutar(() => Rejilla(monitor).Rows.Count));
                Assert.Empty(Videos());
                // Cierre automático: el vídeo abierto desde la fila se cierra solo a los 7 s
                PulsarBoton(monitor, _Portero, 1);
                Assert.Single(Videos());
                Ui.Esperar(7500);
                Assert.Empty(Videos());

                // Abrir sólo el vídeo de la llamada: solo si no hay otro vídeo abierto
                Configurar(ComportamientosdeLlamada.LanzarVideo);
                Llamar(_Portero2);
                Llamar(_Portero3);
                Assert.Equal("Portero patio" + _Portero2, Videos().Single().Name);

                // Abrir la ventana de vídeo: siempre, también para una llamada ya en la rejilla
                Configurar(ComportamientosdeLlamada.LanzarVentanaVideo);
                Llamar(_Portero);
                Assert.Equal(2, Videos().Length);
                Assert.Equal(3, Ui.Ejecutar(() => Rejilla(monitor).Rows.Count));
                Assert.Empty(Dialogos.Inesperados);
            }
        }

        [Fact]
        public void AvanceAutomatico_RecorreLasLlamadasPendientesEnOrdenDelArbol()
        {
            FSeleccion_Porteros monitor = AbrirMonitor();
            Configurar(ComportamientosdeLlamada.NoLanzarVentanaVideo);
            Llamar(_Portero2);
            Llamar(_Portero);
            Assert.Equal(_Porteria, Ui.Ejecutar(() => (Arbol(monitor).NodoSeleccionado.Tag as PLA_Zona).ID));

            // El botón de la cabecera activa el avance: al segundo elige la zona de la primera llamada del árbol (Patio)
            Ui.Ejecutar(() => ((ButtonSpecAny)typeof(FSeleccion_Porteros).GetField("bVerLlamdas", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor)).PerformClick());
            Ui.Esperar(1500);
            Ui.Ejecutar(() =>
            {
                Assert.Equal("Patio", (Arbol(monitor).NodoSeleccionado.Tag as PLA_Zona).Nombre);
                Assert.True(Fila(monitor, _Portero2).Selected);
                Assert.Equal(new[] { _Portero2.ToString() }, monitor.LlamadasVistas);
            });
            Assert.Empty(Dialogos.Inesperados);
        }

        [Fact]
        public void ActivarAccesoDesdeElPlano_UrlSegunElTipoDeRecurso()
        {
            using (Dispositivo d = new Dispositivo())
            {
                FSeleccion_Porteros monitor = AbrirMonitor();
                KryptonContextMenu menu = (KryptonContextMenu)typeof(FSeleccion_Porteros).GetField("_Menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor);
                Func<string[]> opciones = () => ((KryptonContextMenuItems)menu.Items[0]).Items.Cast<KryptonContextMenuItem>().Select(i => i.Text).ToArray();
                Action<int, int> activar = (id, salida) =>
                {
                    ClicEnIcono(monitor, id, MouseButtons.Right);
                    Ui.Ejecutar(() => ((KryptonContextMenuItem)((KryptonContextMenuItems)menu.Items[0]).Items[salida - 1]).PerformClick());
                };

                SeleccionarZona(monitor, _Portero);
                activar(_Portero, 2);
                Assert.Equal(new[] { "Activar acceso 1", "Activar acceso 2" }, opciones());
                Assert.True(Espera(d, "/abrirPuerta2"));
                // Simulacro de acceso: orden de terminal del servicio Matrix (posición 2, 2 s)
                SeleccionarZona(monitor, _Simulacro);
                activar(_Simulacro, 2);
                Assert.True(Espera(d, "/comando?simula=ACCION&Param1=" + 0x10012180 + "&Param2=" + 0x30000014));

                // Concentrador (zona hija de la elegida): salida del módulo por el servicio Matrix; 2N por su orden de salida
                SeleccionarZona(monitor, _Portero2N);
                activar(_Concentrador, 1);
                Assert.Equal(new[] { "Activar acceso 1" }, opciones());
                Assert.True(Espera(d, "/comando?simula=SALIDA_MATRIX&Salida=1&Modulo=NS506&Tiempo=2"));
                activar(_Portero2N, 1);
                Assert.True(Espera(d, "/api/switch/ctrl?switch=1&action=trigger"));

                // Doble clic: abre el vídeo solo si la configuración lo permite
                SeleccionarZona(monitor, _Portero);
                ClicEnIcono(monitor, _Portero, MouseButtons.Left, true);
                Assert.Empty(Videos());
                Configurar(ComportamientosdeLlamada.LanzarVentanaVideo, true);
                ClicEnIcono(monitor, _Portero, MouseButtons.Left, true);
                Assert.Single(Videos());

                // Sin el dispositivo la orden falla y se avisa al usuario
                d.Dispose();
                Dialogos.Responder<PGFMensaje>(m => m.BotonAceptar.PerformClick(), m => m.Text == "Error Abriendo la Puerta");
                activar(_Portero, 1);
                Assert.Equal(0, Dialogos.SinUsar);
                Assert.Empty(Dialogos.Inesperados);
            }
        }
    }
}
