// Sustituto (stand-in) de Servicio_Porteros2N.View.FVideo_Portero2N: la ventana de una llamada de un portero 2N,
// con su nombre y su dirección. El vídeo (un reproductor) no se reconstruye.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BD;
using Servicio_Porteros2N.Model;

namespace Servicio_Porteros2N.View
{
    public class FVideo_Portero2N : Form
    {
        #region Campos

        private readonly Label _LNombre = new Label() { Dock = DockStyle.Top, Height = 30, Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold) };
        private readonly Label _LDireccion = new Label() { Dock = DockStyle.Top, Height = 24 };

        #endregion

        #region Constructor

        public FVideo_Portero2N(Portero2N config)
        {
            // Nombre y zona del portero, leídos de su recurso
            string nombre = config.DireccionIP;
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso recurso = dc.REC_Recursos.FirstOrDefault(r => r.ID == config.IdRecurso);
                if (recurso != null)
                    nombre = recurso.Nombre + (recurso.PLA_Zona != null ? " - " + recurso.PLA_Zona.Nombre : "");
            }

            Text = "Portero 2N " + nombre;
            _LNombre.Text = nombre;
            _LDireccion.Text = "Dirección IP: " + config.DireccionIP;
            Controls.Add(_LDireccion);
            Controls.Add(_LNombre);
        }

        #endregion
    }
}
