// Sustituto (stand-in) del marco anfitrión PGNucleo: escena sencilla (PGNucleo.SCN) dibujada en un control,
// con objetos (imágenes, zonas), tamaño, posición, parpadeo, hijos y clics sobre los objetos.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PGNucleo.SCN
{
    #region Delegados

    /// <summary> Clic o doble clic sobre un objeto de la escena. </summary>
    public delegate void Delegate_ObjetoClick(object sender, SCNObjeto objeto, MouseEventArgs e);

    #endregion

    #region SCNObjeto

    /// <summary> Objeto de la escena: un rectángulo (relativo a su padre) con texto, colores e hijos. </summary>
    public class SCNObjeto
    {
        private readonly List<SCNObjeto> _Hijos = new List<SCNObjeto>();

        public int ID { get; set; }
        public object Tag { get; set; }
        public string Texto { get; set; }
        /// <summary> Área relativa al padre (o a la escena si no tiene padre). </summary>
        public RectangleF Area { get; set; }
        public float Ancho { get { return Area.Width; } set { Area = new RectangleF(Area.X, Area.Y, value, Area.Height); } }
        public float Alto { get { return Area.Height; } set { Area = new RectangleF(Area.X, Area.Y, Area.Width, value); } }
        public bool Seleccionable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool Parpadeando { get; set; }
        public Color ColorFondo { get; set; } = Color.FromArgb(60, Color.SteelBlue);
        public Color ColorBorde { get; set; } = Color.SteelBlue;
        public Color ColorParpadeo { get; set; } = Color.FromArgb(160, Color.Red);
        public SCNObjeto Padre { get; private set; }
        public IList<SCNObjeto> Hijos { get { return _Hijos.AsReadOnly(); } }

        public void AñadirHijo(SCNObjeto hijo)
        {
            hijo.Padre?._Hijos.Remove(hijo);
            hijo.Padre = this;
            _Hijos.Add(hijo);
        }

        /// <summary> Área en coordenadas de la escena. </summary>
        public RectangleF AreaAbsoluta
        {
            get
            {
                if (Padre == null) return Area;
                RectangleF p = Padre.AreaAbsoluta;
                return new RectangleF(p.X + Area.X, p.Y + Area.Y, Area.Width, Area.Height);
            }
        }

        /// <summary> Dibuja el objeto en el rectángulo dado (coordenadas del control). </summary>
        public virtual void Dibujar(Graphics g, RectangleF r, bool fase)
        {
            using (var b = new SolidBrush(Parpadeando && fase ? ColorParpadeo : ColorFondo))
                g.FillRectangle(b, r);
            using (var p = new Pen(ColorBorde))
                g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            if (!string.IsNullOrEmpty(Texto))
                using (var f = new Font(FontFamily.GenericSansSerif, 8f))
                    g.DrawString(Texto, f, Brushes.Black, r.X + 2, r.Y + 2);
        }
    }

    /// <summary> Objeto de la escena que muestra una imagen. </summary>
    public class SCNObjeto_Imagen : SCNObjeto
    {
        public Image Imagen { get; set; }

        public SCNObjeto_Imagen(Image imagen)
        {
            Imagen = imagen;
            if (imagen != null) Area = new RectangleF(0, 0, imagen.Width, imagen.Height);
        }

        public override void Dibujar(Graphics g, RectangleF r, bool fase)
        {
            if (Imagen != null) g.DrawImage(Imagen, r);
            if (Parpadeando && fase)
                using (var b = new SolidBrush(ColorParpadeo)) g.FillRectangle(b, r);
        }
    }

    #endregion

    #region SCNEscena

    /// <summary> Escena: imagen de fondo, tamaño y objetos de primer nivel. </summary>
    public class SCNEscena
    {
        public enum TipoModoSeleccionObjetos { SinSeleccion, SeleccionObjeto, SeleccionArea }

        public List<SCNObjeto> Objetos { get; } = new List<SCNObjeto>();
        public TipoModoSeleccionObjetos ModoSeleccion { get; set; } = TipoModoSeleccionObjetos.SeleccionObjeto;
        public Image ImagenFondo { get; set; }
        /// <summary> Tamaño de la escena; 0 = el que abarcan la imagen de fondo y los objetos. </summary>
        public SizeF Tamaño { get; set; }
        public SCNObjeto ObjetoSeleccionado { get; set; }

        /// <summary> Todos los objetos de la escena (con sus hijos), de abajo a arriba. </summary>
        public IEnumerable<SCNObjeto> TodosLosObjetos()
        {
            return Objetos.SelectMany(Recorrer);
        }

        private static IEnumerable<SCNObjeto> Recorrer(SCNObjeto o)
        {
            yield return o;
            foreach (SCNObjeto h in o.Hijos)
                foreach (SCNObjeto x in Recorrer(h)) yield return x;
        }

        public SizeF TamañoEfectivo
        {
            get
            {
                if (Tamaño.Width > 0 && Tamaño.Height > 0) return Tamaño;
                float w = ImagenFondo?.Width ?? 0, h = ImagenFondo?.Height ?? 0;
                foreach (SCNObjeto o in TodosLosObjetos())
                {
                    w = Math.Max(w, o.AreaAbsoluta.Right);
                    h = Math.Max(h, o.AreaAbsoluta.Bottom);
                }
                return new SizeF(Math.Max(w, 1), Math.Max(h, 1));
            }
        }

        /// <summary> Objeto seleccionable más alto (el hijo antes que el padre) en un punto de la escena. </summary>
        public SCNObjeto BuscarObjeto(PointF punto)
        {
            return TodosLosObjetos().Where(o => o.Visible && o.Seleccionable && o.AreaAbsoluta.Contains(punto)).LastOrDefault();
        }
    }

    #endregion

    #region SCNControlEscena

    /// <summary> Control que dibuja una escena ajustada a su tamaño y avisa de los clics sobre sus objetos. </summary>
    public class SCNControlEscena : Control
    {
        private readonly Timer _TimerParpadeo = new Timer() { Interval = 500 };
        private bool _Fase;
        private int _Suspendido;

        public SCNEscena Escena { get; set; } = new SCNEscena();

        public event Delegate_ObjetoClick OnObjetoClick;
        public event Delegate_ObjetoClick OnObjetoDobleClick;

        public SCNControlEscena()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            _TimerParpadeo.Tick += (s, e) =>
            {
                _Fase = !_Fase;
                if (Escena.TodosLosObjetos().Any(o => o.Parpadeando)) Invalidate();
            };
            _TimerParpadeo.Start();
        }

        public void SuspenderRepintado() { _Suspendido++; }

        public void ContinuarRepintado()
        {
            _Suspendido = 0;
            Invalidate();
        }

        #region Transformación escena <-> control

        private float Escala(out PointF origen)
        {
            SizeF t = Escena.TamañoEfectivo;
            float e = Math.Min(ClientSize.Width / t.Width, ClientSize.Height / t.Height);
            if (e <= 0) e = 1;
            origen = new PointF((ClientSize.Width - t.Width * e) / 2, (ClientSize.Height - t.Height * e) / 2);
            return e;
        }

        /// <summary> Área de un objeto en coordenadas del control. </summary>
        public RectangleF AreaEnControl(SCNObjeto objeto)
        {
            float e = Escala(out PointF o);
            RectangleF a = objeto.AreaAbsoluta;
            return new RectangleF(o.X + a.X * e, o.Y + a.Y * e, a.Width * e, a.Height * e);
        }

        /// <summary> Objeto seleccionable bajo un punto del control, o null. </summary>
        public SCNObjeto ObjetoEn(Point punto)
        {
            float e = Escala(out PointF o);
            return Escena.BuscarObjeto(new PointF((punto.X - o.X) / e, (punto.Y - o.Y) / e));
        }

        #endregion

        #region Dibujo y ratón

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (_Suspendido > 0 || Escena == null) return;
            Graphics g = pe.Graphics;
            float e = Escala(out PointF o);
            SizeF t = Escena.TamañoEfectivo;
            if (Escena.ImagenFondo != null)
                g.DrawImage(Escena.ImagenFondo, o.X, o.Y, t.Width * e, t.Height * e);
            foreach (SCNObjeto obj in Escena.TodosLosObjetos().Where(x => x.Visible))
            {
                obj.Dibujar(g, AreaEnControl(obj), _Fase);
                if (obj == Escena.ObjetoSeleccionado)
                {
                    RectangleF r = AreaEnControl(obj);
                    g.DrawRectangle(Pens.OrangeRed, r.X, r.Y, r.Width, r.Height);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            SCNObjeto obj = ObjetoEn(e.Location);
            if (obj == null) return;
            if (Escena.ModoSeleccion != SCNEscena.TipoModoSeleccionObjetos.SinSeleccion)
            {
                Escena.ObjetoSeleccionado = obj;
                Invalidate();
            }
            OnObjetoClick?.Invoke(this, obj, e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            SCNObjeto obj = ObjetoEn(e.Location);
            if (obj != null) OnObjetoDobleClick?.Invoke(this, obj, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _TimerParpadeo.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }

    #endregion
}
