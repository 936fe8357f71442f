using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>Arranca el sustituto de los dispositivos (stubs/Dispositivos) y recoge las peticiones que imprime.</summary>
    public sealed class Dispositivo : IDisposable
    {
        private readonly Process _Proceso;
        private readonly List<string> _Lineas = new List<string>();

        public const string Http = "127.0.0.1";
        public const string Tesa = "127.0.0.1";
        public const int PuertoTesa = 18090;

        public Dispositivo(string argumentos = "")
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dispositivos.exe");
            _Proceso = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --http http://{Http}/ --tesa {Tesa}:{PuertoTesa} {argumentos}")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true, RedirectStandardError = true
            });
            // El aviso de que está en marcha sale por la salida de errores; las peticiones, por la estándar
            ManualResetEventSlim enMarcha = new ManualResetEventSlim();
            _Proceso.ErrorDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("Dispositivos en marcha")) enMarcha.Set(); };
            _Proceso.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_Lineas) _Lineas.Add(e.Data); };
            _Proceso.BeginOutputReadLine();
            _Proceso.BeginErrorReadLine();
            if (!enMarcha.Wait(10000)) { Dispose(); throw new Exception("Dispositivos.exe no arrancó"); }
        }

        /// <summary>Líneas impresas hasta ahora.</summary>
        public List<string> Lineas { get { lock (_Lineas) return _Lineas.ToList(); } }

        /// <summary>Espera a que aparezca una línea que cumpla la condición; la devuelve (o null).</summary>
        public string Esperar(Func<string, bool> condicion, int milisegundos = 5000)
        {
            DateTime fin = DateTime.Now.AddMilliseconds(milisegundos);
            while (DateTime.Now < fin)
            {
                string l = Lineas.FirstOrDefault(condicion);
                if (l != null) return l;
                Thread.Sleep(50);
            }
            return null;
        }

        public void Dispose()
        {
            try { if (!_Proceso.HasExited) _Proceso.Kill(); _Proceso.WaitForExit(5000); } catch { }
        }
    }
}
