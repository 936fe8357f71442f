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

        static Ui()
        {
            ManualResetEventSlim listo = new ManualResetEventSlim();
            Thread hilo = new Thread(() =>
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
                _Marshal = new Control();
                IntPtr h = _Marshal.Handle;
                listo.Set();
                Application.Run();
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.IsBackground = true;
            hilo.Start();
            listo.Wait();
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
