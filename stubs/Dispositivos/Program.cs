// Sustituto (stand-in) de los dispositivos con los que habla el módulo: un servidor HTTP para los porteros
// NX0346 (/abrirPuerta, /abrirPuerta2, /terminarLlamadaPortero, /parametrosPortero), la orden de salida del
// portero 2N (/api/switch/ctrl?switch=N&action=trigger) y el servicio de integración Matrix (/comando); y el
// grabador de tarjetas TESA en un puerto TCP, con la tarjeta que tiene encima (protocolo en GrabadorTesaLib).
// Escribe en la salida estándar una línea por petición recibida: "GET /ruta?consulta" o "TESA orden".
//
// Uso: Dispositivos.exe [--http http://127.0.0.1/] [--tesa 127.0.0.1:18090] [--parametros 110]
//                       [--rfid CODIGO [--usuario U] [--activacion FECHA] [--caducidad FECHA] [--password P]]
// Sin --rfid no hay tarjeta sobre el grabador. Sigue hasta que se le mata, o hasta que se cierra su
// entrada estándar si esta es una tubería.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Dispositivos
{
    internal static class Program
    {
        #region Estado

        private static readonly object _Bloqueo = new object();

        /// <summary>Parámetros de los porteros NX0346: tres cifras (puerta 1, puerta 2, vídeo invertido).</summary>
        private static string _Parametros = "110";

        /// <summary>Tarjeta sobre el grabador TESA (null si no hay ninguna).</summary>
        private static Tarjeta _Tarjeta;

        private class Tarjeta
        {
            public string CodigoRFID;
            public string Password = "";
            public string Usuario = "";
            public string FechaActivacion = "";
            public string FechaCaducidad = "";
        }

        #endregion

        #region Arranque

        private static int Main(string[] args)
        {
            Dictionary<string, string> opciones = new Dictionary<string, string>
            {
                ["--http"] = "http://127.0.0.1/",
                ["--tesa"] = "127.0.0.1:18090",
                ["--parametros"] = _Parametros
            };
            string[] validas = { "--http", "--tesa", "--parametros", "--rfid", "--usuario", "--activacion", "--caducidad", "--password" };
            for (int i = 0; i < args.Length; i += 2)
            {
                if (Array.IndexOf(validas, args[i]) < 0 || i + 1 >= args.Length)
                {
                    Console.Error.WriteLine("Uso: Dispositivos.exe [--http PREFIJO] [--tesa IP:PUERTO] [--parametros NNN] [--rfid CODIGO] [--usuario U] [--activacion FECHA] [--caducidad FECHA] [--password P]");
                    return 2;
                }
                opciones[args[i]] = args[i + 1];
            }

            _Parametros = opciones["--parametros"];
            if (opciones.TryGetValue("--rfid", out string rfid))
            {
                _Tarjeta = new Tarjeta { CodigoRFID = rfid };
                if (opciones.TryGetValue("--usuario", out string valor)) _Tarjeta.Usuario = valor;
                if (opciones.TryGetValue("--activacion", out valor)) _Tarjeta.FechaActivacion = valor;
                if (opciones.TryGetValue("--caducidad", out valor)) _Tarjeta.FechaCaducidad = valor;
                if (opciones.TryGetValue("--password", out valor)) _Tarjeta.Password = valor;
            }

            HttpListener http = new HttpListener();
            http.Prefixes.Add(opciones["--http"]);
            http.Start();

            string[] tesa = opciones["--tesa"].Split(':');
            TcpListener grabador = new TcpListener(IPAddress.Parse(tesa[0]), int.Parse(tesa[1]));
            grabador.Start();

            new Thread(() => AtenderHttp(http)) { IsBackground = true }.Start();
            new Thread(() => AtenderGrabador(grabador)) { IsBackground = true }.Start();

            Console.Error.WriteLine("Dispositivos en marcha: HTTP en " + opciones["--http"] + ", grabador TESA en " + opciones["--tesa"] +
                                    (_Tarjeta == null ? ", sin tarjeta" : ", tarjeta " + _Tarjeta.CodigoRFID));

            if (EntradaEsTuberia())
                while (Console.In.ReadLine() != null) { }
            else
                Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string ruta, byte[] destino, int tamaño);

        /// <summary>
        /// Si la entrada estándar es una tubería, el programa acaba cuando se cierra; si es /dev/null o una
        /// terminal (p. ej. arrancado en segundo plano), sigue hasta que se le mata.
        /// </summary>
        private static bool EntradaEsTuberia()
        {
            try
            {
                byte[] destino = new byte[256];
                int n = readlink("/proc/self/fd/0", destino, destino.Length);
                return n > 0 && Encoding.ASCII.GetString(destino, 0, n).StartsWith("pipe:");
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void Anotar(string linea)
        {
            lock (_Bloqueo)
            {
                Console.Out.WriteLine(linea);
                Console.Out.Flush();
            }
        }

        #endregion

        #region HTTP: porteros, 2N y servicio Matrix

        private static void AtenderHttp(HttpListener http)
        {
            while (true)
            {
                HttpListenerContext contexto = http.GetContext();
                try
                {
                    Anotar(contexto.Request.HttpMethod + " " + contexto.Request.RawUrl);
                    int estado = ResponderHttp(contexto.Request, out string respuesta);
                    byte[] cuerpo = Encoding.UTF8.GetBytes(respuesta);
                    contexto.Response.StatusCode = estado;
                    contexto.Response.ContentType = respuesta.StartsWith("{") ? "application/json" : "text/plain; charset=utf-8";
                    contexto.Response.ContentLength64 = cuerpo.Length;
                    contexto.Response.OutputStream.Write(cuerpo, 0, cuerpo.Length);
                    contexto.Response.Close();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Error atendiendo " + contexto.Request.RawUrl + ": " + ex.Message);
                }
            }
        }

        private static int ResponderHttp(HttpListenerRequest peticion, out string respuesta)
        {
            switch (peticion.Url.AbsolutePath)
            {
                case "/abrirPuerta":
                case "/abrirPuerta2":
                case "/terminarLlamadaPortero":
                case "/comando":
                    respuesta = "OK";
                    return 200;
                case "/parametrosPortero":
                    respuesta = _Parametros;
                    return 200;
                case "/api/switch/ctrl":
                    // Orden de salida del portero 2N: switch = número de salida, action = trigger
                    bool valida = int.TryParse(peticion.QueryString["switch"], out int salida) && salida > 0
                                  && peticion.QueryString["action"] == "trigger";
                    respuesta = valida ? "{\"success\" : true}" : "{\"success\" : false}";
                    return valida ? 200 : 400;
                default:
                    respuesta = "No encontrado";
                    return 404;
            }
        }

        #endregion

        #region TCP: grabador TESA

        private static void AtenderGrabador(TcpListener grabador)
        {
            while (true)
            {
                TcpClient cliente = grabador.AcceptTcpClient();
                new Thread(() => AtenderConexionGrabador(cliente)) { IsBackground = true }.Start();
            }
        }

        private static void AtenderConexionGrabador(TcpClient cliente)
        {
            try
            {
                using (cliente)
                using (StreamReader lector = new StreamReader(cliente.GetStream(), new UTF8Encoding(false)))
                using (StreamWriter escritor = new StreamWriter(cliente.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true })
                {
                    string orden;
                    while ((orden = lector.ReadLine()) != null)
                    {
                        Anotar("TESA " + orden);
                        escritor.WriteLine(ResponderGrabador(orden));
                    }
                }
            }
            catch (IOException)
            {
                // El cliente cerró la conexión
            }
        }

        private static string ResponderGrabador(string orden)
        {
            string[] campos = orden.Split('|');
            lock (_Bloqueo)
            {
                if (campos[0] != "LEER" && campos[0] != "ESCRIBIR")
                    return "ERROR|Orden desconocida: " + campos[0];
                if (_Tarjeta == null)
                    return "ERROR|No hay ninguna tarjeta sobre el grabador.";
                if (campos[0] == "LEER")
                    return "OK|" + _Tarjeta.Password + "|" + _Tarjeta.Usuario + "|" + _Tarjeta.FechaActivacion + "|" + _Tarjeta.FechaCaducidad;
                if (campos.Length != 4)
                    return "ERROR|Orden ESCRIBIR incompleta.";
                _Tarjeta.Usuario = campos[1];
                _Tarjeta.FechaActivacion = campos[2];
                _Tarjeta.FechaCaducidad = campos[3];
                return "OK|" + _Tarjeta.CodigoRFID;
            }
        }

        #endregion
    }
}
