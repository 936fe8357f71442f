using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Modulo_ControlAccesos.Tests
{
    /// <summary>
    /// Contesta las ventanas modales como lo haría el usuario: cada respuesta preparada se aplica a la primera
    /// ventana modal que la cumpla. Una ventana modal sin respuesta se anota y se cierra, para que la prueba no se quede colgada.
    /// </summary>
    public static class Dialogos
    {
        private class Respuesta { public Func<Form, bool> Filtro; public Action<Form> Accion; }

        private static readonly List<Respuesta> _Pendientes = new List<Respuesta>();
        private static readonly HashSet<Form> _Atendidos = new HashSet<Form>();
        private static readonly Dictionary<Form, DateTime> _Vistos = new Dictionary<Form, DateTime>();
        private static Timer _Temporizador;

        /// <summary>Textos de las ventanas modales que aparecieron sin respuesta preparada.</summary>
        public static readonly List<string> Inesperados = new List<string>();

        /// <summary>Textos de todas las ventanas modales atendidas (en orden).</summary>
        public static readonly List<string> Vistos = new List<string>();

        /// <summary>Prepara la respuesta a la próxima ventana modal de tipo T (y que cumpla el filtro, si se da).</summary>
        public static void Responder<T>(Action<T> accion, Func<T, bool> filtro = null) where T : Form
        {
            Ui.Ejecutar(() =>
            {
                Iniciar();
                _Pendientes.Add(new Respuesta { Filtro = f => f is T t && (filtro == null || filtro(t)), Accion = f => accion((T)f) });
            });
        }

        /// <summary>Olvida lo anotado y las respuestas que no se usaron.</summary>
        public static void Limpiar()
        {
            Ui.Ejecutar(() => { _Pendientes.Clear(); Inesperados.Clear(); Vistos.Clear(); });
        }

        /// <summary>Número de respuestas preparadas que aún no se han usado.</summary>
        public static int SinUsar { get { return Ui.Ejecutar(() => _Pendientes.Count); } }

        private static void Iniciar()
        {
            if (_Temporizador != null) return;
            _Temporizador = new Timer { Interval = 100 };
            _Temporizador.Tick += (s, e) => Revisar();
            _Temporizador.Start();
        }

        private static void Revisar()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.Visible || !f.Modal || _Atendidos.Contains(f)) continue;
                Respuesta r = _Pendientes.FirstOrDefault(p => p.Filtro(f));
                if (r != null)
                {
                    _Pendientes.Remove(r);
                    _Atendidos.Add(f);
                    Vistos.Add(Textos(f));
                    // Fuera del temporizador: si la respuesta abre otra ventana modal, esta también se atiende
                    f.BeginInvoke((MethodInvoker)(() =>
                    {
                        try { r.Accion(f); }
                        catch (Exception ex) { Inesperados.Add("Error al responder a " + f.GetType().Name + ": " + ex); }
                    }));
                    return;
                }
                if (!_Vistos.ContainsKey(f)) _Vistos[f] = DateTime.Now;
                else if ((DateTime.Now - _Vistos[f]).TotalSeconds > 3)
                {
                    _Atendidos.Add(f);
                    Inesperados.Add(f.GetType().Name + ": " + Textos(f));
                    f.DialogResult = DialogResult.Cancel;
                    f.Close();
                    return;
                }
            }
        }

        /// <summary>Todos los textos visibles de un control y sus hijos, separados por '|'.</summary>
        public static string Textos(Control c)
        {
            List<string> textos = new List<string>();
            Recoger(c, textos);
            return string.Join("|", textos.Where(t => !string.IsNullOrEmpty(t)));
        }

        private static void Recoger(Control c, List<string> textos)
        {
            textos.Add(c.Text);
            foreach (Control h in c.Controls) Recoger(h, textos);
        }

        /// <summary>Busca por nombre un control dentro de otro (en profundidad).</summary>
        public static T Buscar<T>(Control raiz, string nombre) where T : Control
        {
            return raiz.Controls.Find(nombre, true).OfType<T>().FirstOrDefault();
        }

        /// <summary>Busca el primer control de tipo T que cumpla la condición.</summary>
        public static T Buscar<T>(Control raiz, Func<T, bool> condicion = null) where T : Control
        {
            foreach (Control h in raiz.Controls)
            {
                if (h is T t && (condicion == null || condicion(t))) return t;
                T encontrado = Buscar(h, condicion);
                if (encontrado != null) return encontrado;
            }
            return null;
        }
    }
}
