// Sustituto (stand-in) de GrabadorTesaLib.GrabadorTesa (biblioteca del grabador de tarjetas MiFare de TESA).
// Habla por TCP con el grabador en la dirección y puerto dados, con un protocolo de texto propio de
// una línea por orden y una por respuesta (UTF-8, campos separados por '|'):
//   ESCRIBIR|usuario|fechaActivacion|fechaCaducidad  ->  OK|codigoRFID
//   LEER                                              ->  OK|password|usuario|fechaActivacion|fechaCaducidad
//   cualquier fallo (p. ej. sin tarjeta)              ->  ERROR|mensaje
// El sustituto del grabador está en stubs/Dispositivos.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace GrabadorTesaLib
{
    public delegate void Delegate_Mensaje(string direccionIP, int puerto, byte[] mensaje);

    public class GrabadorTesa
    {
        #region Constantes y campos

        private const int TIEMPO_ESPERA_MS = 5000;
        private const string FORMATO_FECHA = "yyyy-MM-dd HH:mm:ss";

        private static readonly GrabadorTesa _Instancia = new GrabadorTesa();

        #endregion

        #region Propiedades y eventos

        public static GrabadorTesa Instancia { get { return _Instancia; } }

        /// <summary>Se lanza con los bytes de cada orden enviada al grabador.</summary>
        public event Delegate_Mensaje MandarMensaje;

        /// <summary>Se lanza con los bytes de cada respuesta recibida del grabador.</summary>
        public event Delegate_Mensaje RecibirMensaje;

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Graba el usuario en la tarjeta que hay sobre el grabador, activa desde ahora y sin fecha de
        /// caducidad, y devuelve el código RFID de la tarjeta.
        /// </summary>
        public string EscribirUsuario(string direccionIP, int puerto, string usuario)
        {
            string[] respuesta = EnviarOrden(direccionIP, puerto, "ESCRIBIR|" + usuario + "|" + DateTime.Now.ToString(FORMATO_FECHA) + "|");
            if (respuesta.Length < 2)
                throw new Exception("Respuesta no válida del grabador " + direccionIP + ":" + puerto);
            return respuesta[1];
        }

        /// <summary>Lee la tarjeta que hay sobre el grabador: contraseña, usuario y fechas tal como están grabados.</summary>
        public void LeerTarjeta(string direccionIP, int puerto, out string password, out string usuario, out string fechaActivacion, out string fechaCaducidad)
        {
            string[] respuesta = EnviarOrden(direccionIP, puerto, "LEER");
            if (respuesta.Length < 5)
                throw new Exception("Respuesta no válida del grabador " + direccionIP + ":" + puerto);
            password = respuesta[1];
            usuario = respuesta[2];
            fechaActivacion = respuesta[3];
            fechaCaducidad = respuesta[4];
        }

        /// <summary>Texto de un mensaje enviado o recibido, para mostrarlo en el registro.</summary>
        public static string GetString(byte[] mensaje)
        {
            if (mensaje == null)
                return "";
            return Encoding.UTF8.GetString(mensaje).TrimEnd('\r', '\n');
        }

        #endregion

        #region Comunicación

        /// <summary>
        /// Envía una orden y devuelve los campos de la respuesta. Si el grabador no contesta o responde
        /// con un error, lanza una excepción con un mensaje legible.
        /// </summary>
        private string[] EnviarOrden(string direccionIP, int puerto, string orden)
        {
            string linea;
            try
            {
                using (TcpClient cliente = new TcpClient())
                {
                    IAsyncResult conexion = cliente.BeginConnect(direccionIP, puerto, null, null);
                    if (!conexion.AsyncWaitHandle.WaitOne(TIEMPO_ESPERA_MS))
                        throw new TimeoutException();
                    cliente.EndConnect(conexion);

                    NetworkStream flujo = cliente.GetStream();
                    flujo.ReadTimeout = flujo.WriteTimeout = TIEMPO_ESPERA_MS;

                    byte[] enviado = Encoding.UTF8.GetBytes(orden + "\n");
                    flujo.Write(enviado, 0, enviado.Length);
                    MandarMensaje?.Invoke(direccionIP, puerto, enviado);

                    byte[] recibido = LeerLinea(flujo);
                    RecibirMensaje?.Invoke(direccionIP, puerto, recibido);
                    linea = GetString(recibido);
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is IOException || ex is TimeoutException)
            {
                throw new Exception("El grabador " + direccionIP + ":" + puerto + " no responde.", ex);
            }

            string[] campos = linea.Split('|');
            if (campos[0] == "ERROR")
                throw new Exception(campos.Length > 1 ? campos[1] : "Error del grabador " + direccionIP + ":" + puerto);
            if (campos[0] != "OK")
                throw new Exception("Respuesta no válida del grabador " + direccionIP + ":" + puerto);
            return campos;
        }

        /// <summary>Lee bytes hasta el fin de línea (incluido) o hasta que el grabador cierra la conexión.</summary>
        private static byte[] LeerLinea(NetworkStream flujo)
        {
            MemoryStream linea = new MemoryStream();
            int b;
            while ((b = flujo.ReadByte()) >= 0)
            {
                linea.WriteByte((byte)b);
                if (b == '\n')
                    break;
            }
            if (linea.Length == 0)
                throw new IOException("Conexión cerrada sin respuesta");
            return linea.ToArray();
        }

        #endregion
    }
}
