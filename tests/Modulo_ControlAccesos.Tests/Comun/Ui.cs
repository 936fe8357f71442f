using System;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>Un único hilo de interfaz para todas las pruebas: las ventanas se crean y se manejan en él, como en el anfitrión.</summary>
    public static class Ui
    {
        private static Control _Marshal;
        private static readonly CultureInfo Espanol = new CultureInfo("es-ES");

        static Ui()
        {
            // El hilo no toca campos estáticos de esta clase mientras se inicializa (se bloquearía)
            ManualResetEventSlim listo = new ManualResetEventSlim();
            Control marshal = null;
            Thread hilo = new Thread(() =>
            {
                marshal = new Control();
                IntPtr h = marshal.Handle;
                listo.Set();
                Application.Run();
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.IsBackground = true;
            hilo.Start();
            listo.Wait();
            _Marshal = marshal;
        }

        /// <summary>Ejecuta la acción en el hilo de interfaz y devuelve sus excepciones al hilo de la prueba.</summary>
        public static void Ejecutar(Action accion)
        {
            Ejecutar<object>(() => { accion(); return null; });
        }

        public static T Ejecutar<T>(Func<T> funcion)
        {
            T resultado = default(T);
            ExceptionDispatchInfo error = null;
            _Marshal.Invoke((MethodInvoker)(() =>
            {
                // Invoke trae la cultura del hilo que llama: la interfaz trabaja en español, como el anfitrión
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = Espanol;
                try { resultado = funcion(); }
                catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
            }));
            error?.Throw();
            return resultado;
        }

        /// <summary>Deja que la interfaz procese sus mensajes durante el tiempo indicado (temporizadores, pintado).</summary>
        public static void Esperar(int milisegundos)
        {
            DateTime fin = DateTime.Now.AddMilliseconds(milisegundos);
            while (DateTime.Now < fin)
                Ejecutar(() => Application.DoEvents());
        }
    }
}
