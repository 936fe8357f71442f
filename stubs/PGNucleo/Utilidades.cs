// Sustituto (stand-in) del marco anfitrión PGNucleo: registro (PGLog), utilidades (PGUtilidades) y lector
// de tarjetas del puesto (PGLectorTarjeta).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PGNucleo
{
    #region PGLog

    /// <summary>
    /// Registro del puesto: cada línea va a la salida de errores y al fichero PGNucleo.log junto al
    /// programa (<see cref="RutaFichero"/>).
    /// </summary>
    public static class PGLog
    {
        /// <summary>Fichero donde se escribe el registro.</summary>
        public static string RutaFichero { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PGNucleo.log");

        public static void LogError(string origen, Exception ex)
        {
            Escribir("ERROR", origen, ex.ToString());
        }

        public static void LogInfo(string origen, string mensaje)
        {
            Escribir("INFO", origen, mensaje);
        }

        private static void Escribir(string nivel, string origen, string texto)
        {
            string linea = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + nivel + " [" + origen + "] " + texto;
            Console.Error.WriteLine(linea);
            try
            {
                lock (RutaFichero) File.AppendAllText(RutaFichero, linea + Environment.NewLine);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }

    #endregion

    #region PGUtilidades

    /// <summary>Utilidades del puesto cliente.</summary>
    public static class PGUtilidades
    {
        /// <summary>Dirección IPv4 de este equipo en la red (127.0.0.1 si no tiene otra).</summary>
        public static string IPLocal
        {
            get
            {
                // La primera dirección IPv4 de una interfaz de red activa que no sea la de bucle local
                IPAddress ip = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(u => u.Address)
                    .FirstOrDefault(d => d.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(d));
                return ip != null ? ip.ToString() : "127.0.0.1";
            }
        }

        /// <summary>Copia de la imagen escalada al tamaño dado (en blanco si no hay imagen).</summary>
        public static Bitmap GenerarBitmapDeImagen(Image imagen, Size tamano)
        {
            Bitmap bmp = new Bitmap(Math.Max(tamano.Width, 1), Math.Max(tamano.Height, 1));
            if (imagen != null)
                using (Graphics g = Graphics.FromImage(bmp))
                    g.DrawImage(imagen, 0, 0, bmp.Width, bmp.Height);
            return bmp;
        }

        /// <summary>Llama la atención sobre la ventana principal del puesto haciendo parpadear su título.</summary>
        public static void FlashearVentana(bool activar)
        {
            Form ventana = PGFContenedorCliente.IContenedorCliente as Form;
            if (ventana == null || ventana.IsDisposed || !activar) return;
            string titulo = ventana.Text;
            int veces = 0;
            Timer temporizador = new Timer { Interval = 400 };
            temporizador.Tick += (s, e) =>
            {
                if (ventana.IsDisposed || ++veces > 6)
                {
                    temporizador.Dispose();
                    if (!ventana.IsDisposed) ventana.Text = titulo;
                    return;
                }
                ventana.Text = veces % 2 == 1 ? "*** " + titulo + " ***" : titulo;
            };
            temporizador.Start();
        }

        /// <summary>Elemento de menú contextual con texto, descripción, imagen, etiqueta y acción.</summary>
        public static KryptonContextMenuItem CrearMenuItem(string texto, string descripcion, Image imagen, object tag, EventHandler click)
        {
            KryptonContextMenuItem item = new KryptonContextMenuItem(texto);
            item.ExtraText = descripcion;
            item.Image = imagen;
            item.Tag = tag;
            if (click != null)
                item.Click += click;
            return item;
        }
    }

    #endregion
}

namespace PGNucleo.Clases
{
    /// <summary>
    /// Lector de tarjetas conectado al puesto. El puesto de este sustituto no tiene ninguno: el objeto
    /// existe y no lee nada.
    /// </summary>
    public class PGLectorTarjeta
    {
    }
}
