// Sustituto (stand-in) del marco anfitrión PGNucleo: árbol genérico (PGNucleo.ArbolGenerico) construido
// por reflexión a partir de una lista de objetos (identificador, padre, texto, descripción, posición, imagen).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PGNucleo.ArbolGenerico
{
    /// <summary> Árbol de objetos: cada objeto es un nodo (Tag) colgado del nodo de su objeto padre. </summary>
    public class PGArbolGenerico : UserControl
    {
        #region Delegados y eventos

        public delegate void Delegate_AntesSeleccionNodo(object sender, TreeViewCancelEventArgs e);
        public delegate void Delegate_DespuesSeleccionNodo(object sender, TreeViewEventArgs e);

        public event Delegate_AntesSeleccionNodo AntesSeleccionNodo;
        public event Delegate_DespuesSeleccionNodo DespuesSeleccionNodo;

        #endregion

        #region Campos y propiedades

        private readonly TreeView _Arbol = new TreeView() { Dock = DockStyle.Fill, HideSelection = false, ShowNodeToolTips = true };
        private List<object> _Nodos = new List<object>();

        public string CampoID { get; set; }
        /// <summary> Propiedad con el padre: el objeto padre o su identificador. </summary>
        public string CampoObjetoPadre { get; set; }
        public string CampoTexto { get; set; }
        public string CampoDescripcion { get; set; }
        public string CampoPosicion { get; set; }
        public Type TipoNodo { get; set; }
        public ImageList ListaImagenes { get; set; }
        public Dictionary<object, int> AsignacionImagenes { get; set; }
        public bool NodoRaizMultiple { get; set; }
        public bool PermitirDragNDrop { get; set; }
        public List<object> ListaNodosDragDropProhibido { get; set; }
        public bool SoloLectura { get; set; }
        public bool SuspenderRepintado { get; set; }

        /// <summary> El TreeView que muestra los nodos. </summary>
        public TreeView Arbol { get { return _Arbol; } }

        public TreeNode NodoSeleccionado
        {
            get { return _Arbol.SelectedNode; }
            set { _Arbol.SelectedNode = value; }
        }

        public TreeNode NodoRaiz
        {
            get { return _Arbol.Nodes.Count > 0 ? _Arbol.Nodes[0] : null; }
        }

        /// <summary> Los objetos del árbol, en el orden de sus nodos. </summary>
        public List<object> ListaNodos
        {
            get { return Todos(_Arbol.Nodes).Select(n => n.Tag).Where(t => t != null).ToList(); }
        }

        #endregion

        #region Constructor

        public PGArbolGenerico()
        {
            Controls.Add(_Arbol);
            _Arbol.BeforeSelect += (s, e) => AntesSeleccionNodo?.Invoke(this, e);
            _Arbol.AfterSelect += (s, e) => DespuesSeleccionNodo?.Invoke(this, e);
        }

        #endregion

        #region Métodos

        public void SetNodos(Type tipoNodo, List<object> nodos, ImageList imagenes, Dictionary<object, int> asignacionImagenes)
        {
            TipoNodo = tipoNodo;
            _Nodos = nodos ?? new List<object>();
            ListaImagenes = imagenes;
            AsignacionImagenes = asignacionImagenes;
        }

        /// <summary> Construye los nodos del árbol a partir de los objetos dados en SetNodos. </summary>
        public void EscribirDatosEnControl()
        {
            _Arbol.BeginUpdate();
            _Arbol.Nodes.Clear();
            _Arbol.ImageList = ListaImagenes;
            Dictionary<object, TreeNode> nodos = new Dictionary<object, TreeNode>();
            foreach (object o in _Nodos.Where(x => x != null).Distinct())
            {
                TreeNode n = new TreeNode() { Tag = o };
                EscribirNodo(n);
                nodos[o] = n;
            }
            List<TreeNode> raices = new List<TreeNode>();
            foreach (object o in nodos.Keys.OrderBy(Posicion).ThenBy(x => nodos[x].Text))
            {
                object padre = BuscarPadre(o);
                if (padre != null && nodos.ContainsKey(padre) && padre != o)
                    nodos[padre].Nodes.Add(nodos[o]);
                else
                    raices.Add(nodos[o]);
            }
            if (raices.Count > 1 && !NodoRaizMultiple)
            {
                TreeNode raiz = new TreeNode("Todos");
                raiz.Nodes.AddRange(raices.ToArray());
                _Arbol.Nodes.Add(raiz);
            }
            else
                _Arbol.Nodes.AddRange(raices.ToArray());
            _Arbol.EndUpdate();
        }

        /// <summary> Pliega el árbol dejando visible el primer nivel. </summary>
        public void ComprimirArbol()
        {
            _Arbol.CollapseAll();
            NodoRaiz?.Expand();
        }

        public TreeNode BuscarObjetoEnArbol(object objeto)
        {
            if (objeto == null) return null;
            object id = Leer(objeto, CampoID);
            return Todos(_Arbol.Nodes).FirstOrDefault(n => n.Tag != null &&
                (ReferenceEquals(n.Tag, objeto) || (id != null && n.Tag.GetType() == objeto.GetType() && Equals(Leer(n.Tag, CampoID), id))));
        }

        public void ActualizarImagenObjecto(object objeto, string claveImagen)
        {
            TreeNode n = BuscarObjetoEnArbol(objeto);
            if (n == null) return;
            n.ImageKey = claveImagen;
            n.SelectedImageKey = claveImagen;
        }

        public void ActualizarObjetoEnArbol(object objeto)
        {
            TreeNode n = BuscarObjetoEnArbol(objeto);
            if (n == null) return;
            n.Tag = objeto;
            EscribirNodo(n);
        }

        #endregion

        #region Privados

        private void EscribirNodo(TreeNode n)
        {
            n.Text = Convert.ToString(Leer(n.Tag, CampoTexto) ?? n.Tag);
            n.ToolTipText = Convert.ToString(Leer(n.Tag, CampoDescripcion));
            int imagen;
            if (AsignacionImagenes != null && AsignacionImagenes.TryGetValue(n.Tag, out imagen) && imagen >= 0)
            {
                n.ImageIndex = imagen;
                n.SelectedImageIndex = imagen;
            }
        }

        private object BuscarPadre(object o)
        {
            object padre = Leer(o, CampoObjetoPadre);
            if (padre == null) return null;
            // El campo puede guardar el objeto padre o su identificador
            if (_Nodos.Contains(padre)) return padre;
            string id = Convert.ToString(padre.GetType() == o.GetType() ? Leer(padre, CampoID) : padre);
            return _Nodos.FirstOrDefault(x => x != null && Convert.ToString(Leer(x, CampoID)) == id);
        }

        private int Posicion(object o)
        {
            object p = Leer(o, CampoPosicion);
            return p == null ? int.MaxValue : Convert.ToInt32(p);
        }

        private static object Leer(object o, string propiedad)
        {
            if (o == null || string.IsNullOrEmpty(propiedad)) return null;
            PropertyInfo p = o.GetType().GetProperty(propiedad);
            return p?.GetValue(o, null);
        }

        private static IEnumerable<TreeNode> Todos(TreeNodeCollection nodos)
        {
            foreach (TreeNode n in nodos)
            {
                yield return n;
                foreach (TreeNode h in Todos(n.Nodes)) yield return h;
            }
        }

        #endregion
    }
}
