// Sustituto (stand-in) de PAComun.Controles.ControlOrganigrama: los grupos de presencia (PREA_Grupo) en un
// árbol, con sus trabajadores si InformacionExtendida. El usuario añade, renombra y elimina grupos desde la
// barra o el menú contextual; cada cambio se notifica con OnGrupoNuevo / OnGrupoEditado / OnGrupoEliminado
// y quien recibe el evento lo guarda en su contexto de datos.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BD;
using PGNucleo;

namespace PAComun.Controles
{
    /// <summary>Datos de un cambio en la lista de grupos</summary>
    public class GroupListChangedEventArgs : EventArgs
    {
        public GroupListChangedEventArgs(PREA_Grupo grupo)
        {
            Grupo = grupo;
        }

        public PREA_Grupo Grupo { get; private set; }
    }

    public class ControlOrganigrama : UserControl
    {
        #region Campos

        private readonly TreeView _Arbol = new TreeView() { Dock = DockStyle.Fill, LabelEdit = true, HideSelection = false };
        private readonly ToolStrip _Barra = new ToolStrip() { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        private readonly ContextMenuStrip _Menu = new ContextMenuStrip();
        private readonly List<PREA_Grupo> _Grupos = new List<PREA_Grupo>();

        #endregion

        #region Constructor

        public ControlOrganigrama()
        {
            foreach (ToolStripItemCollection items in new[] { _Barra.Items, _Menu.Items })
            {
                items.Add("Nuevo grupo", null, (s, e) => BotonNuevo());
                items.Add("Renombrar", null, (s, e) => GrupoSeleccionado_BeginEdit());
                items.Add("Eliminar", null, (s, e) => BotonEliminar());
            }
            _Arbol.ContextMenuStrip = _Menu;
            _Arbol.BeforeLabelEdit += (s, e) => e.CancelEdit = !(e.Node.Tag is PREA_Grupo);
            _Arbol.AfterLabelEdit += Arbol_AfterLabelEdit;
            Controls.Add(_Arbol);
            Controls.Add(_Barra);
        }

        #endregion

        #region Eventos y propiedades

        public event EventHandler<GroupListChangedEventArgs> OnGrupoNuevo;
        public event EventHandler<GroupListChangedEventArgs> OnGrupoEditado;
        public event EventHandler<GroupListChangedEventArgs> OnGrupoEliminado;

        public PGIContenedorCliente ContenedorCliente { get; set; }

        /// <summary>Muestra los trabajadores de cada grupo</summary>
        public bool InformacionExtendida { get; set; }

        /// <summary>Grupos mostrados en el árbol</summary>
        public List<PREA_Grupo> Grupos { get { return _Grupos.ToList(); } }

        /// <summary>Grupo del nodo seleccionado (o del trabajador seleccionado)</summary>
        public PREA_Grupo GrupoSeleccionado
        {
            get
            {
                TreeNode nodo = _Arbol.SelectedNode;
                while (nodo != null && !(nodo.Tag is PREA_Grupo))
                    nodo = nodo.Parent;
                return nodo?.Tag as PREA_Grupo;
            }
            set { _Arbol.SelectedNode = BuscarNodo(value); }
        }

        #endregion

        #region Carga del árbol

        public void CargarInfoArbolGrupos(PGIContenedorCliente contenedor, List<PREA_Grupo> grupos)
        {
            ContenedorCliente = contenedor;
            _Grupos.Clear();
            _Grupos.AddRange(grupos);
            _Arbol.BeginUpdate();
            _Arbol.Nodes.Clear();
            // Los grupos cuelgan de su grupo padre (IDPadre); sin padre en la lista, de la raíz
            foreach (PREA_Grupo grupo in _Grupos.Where(g => !_Grupos.Any(p => p.ID == g.IDPadre)).OrderBy(g => g.Nombre))
                _Arbol.Nodes.Add(CrearNodo(grupo));
            _Arbol.ExpandAll();
            _Arbol.EndUpdate();
        }

        public void LimpiarArbolGrupos(PGIContenedorCliente contenedor)
        {
            ContenedorCliente = contenedor;
            _Grupos.Clear();
            _Arbol.Nodes.Clear();
        }

        private TreeNode CrearNodo(PREA_Grupo grupo)
        {
            TreeNode nodo = new TreeNode(grupo.Nombre) { Tag = grupo };
            if (InformacionExtendida)
            {
                foreach (PREA_Grupo_Trabajador gt in grupo.PREA_Grupo_Trabajadors)
                    nodo.Nodes.Add(new TreeNode(NombreTrabajador(gt) + (gt.EsResponsable ? " (responsable)" : "")) { Tag = gt });
            }
            foreach (PREA_Grupo hijo in Subgrupos(grupo).OrderBy(g => g.Nombre))
                nodo.Nodes.Add(CrearNodo(hijo));
            return nodo;
        }

        private IEnumerable<PREA_Grupo> Subgrupos(PREA_Grupo grupo)
        {
            return grupo.ID == 0 ? Enumerable.Empty<PREA_Grupo>() : _Grupos.Where(g => g != grupo && g.IDPadre == grupo.ID);
        }

        private static string NombreTrabajador(PREA_Grupo_Trabajador gt)
        {
            return gt.TRA_Trabajador?.PAC_Persona?.NombreCompleto ?? gt.IDTrabajador.ToString();
        }

        private TreeNode BuscarNodo(PREA_Grupo grupo)
        {
            return grupo == null ? null : Nodos(_Arbol.Nodes).FirstOrDefault(n => n.Tag == grupo);
        }

        private static IEnumerable<TreeNode> Nodos(TreeNodeCollection nodos)
        {
            return nodos.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodos(n.Nodes)));
        }

        #endregion

        #region Alta, cambio de nombre y baja de grupos

        /// <summary>Añade un grupo con ese nombre (dentro del padre, si está guardado) y avisa con OnGrupoNuevo</summary>
        public PREA_Grupo NuevoGrupo(string nombre, PREA_Grupo padre = null)
        {
            PREA_Grupo grupo = new PREA_Grupo() { Nombre = nombre };
            TreeNode nodoPadre = padre != null && padre.ID != 0 ? BuscarNodo(padre) : null;
            if (nodoPadre != null)
                grupo.IDPadre = padre.ID;
            _Grupos.Add(grupo);
            TreeNode nodo = CrearNodo(grupo);
            (nodoPadre?.Nodes ?? _Arbol.Nodes).Add(nodo);
            _Arbol.SelectedNode = nodo;
            OnGrupoNuevo?.Invoke(this, new GroupListChangedEventArgs(grupo));
            return grupo;
        }

        /// <summary>Cambia el nombre del grupo y avisa con OnGrupoEditado</summary>
        public void RenombrarGrupo(PREA_Grupo grupo, string nombre)
        {
            if (grupo == null || string.IsNullOrWhiteSpace(nombre))
                return;
            grupo.Nombre = nombre.Trim();
            TreeNode nodo = BuscarNodo(grupo);
            if (nodo != null)
                nodo.Text = grupo.Nombre;
            OnGrupoEditado?.Invoke(this, new GroupListChangedEventArgs(grupo));
        }

        /// <summary>Quita el grupo del árbol y avisa con OnGrupoEliminado (no si tiene subgrupos)</summary>
        public void EliminarGrupo(PREA_Grupo grupo)
        {
            if (grupo == null)
                return;
            if (Subgrupos(grupo).Any())
            {
                PGMessageBox.Avisar("El grupo '" + grupo.Nombre + "' tiene subgrupos: elimínelos antes.", "Grupos");
                return;
            }
            _Grupos.Remove(grupo);
            BuscarNodo(grupo)?.Remove();
            OnGrupoEliminado?.Invoke(this, new GroupListChangedEventArgs(grupo));
        }

        private void BotonNuevo()
        {
            // El nombre se escribe directamente en el nodo nuevo
            PREA_Grupo grupo = NuevoGrupo("Nuevo grupo", GrupoSeleccionado);
            BuscarNodo(grupo)?.BeginEdit();
        }

        private void GrupoSeleccionado_BeginEdit()
        {
            BuscarNodo(GrupoSeleccionado)?.BeginEdit();
        }

        private void BotonEliminar()
        {
            PREA_Grupo grupo = GrupoSeleccionado;
            if (grupo != null && PGMessageBox.Preguntar("¿Desea eliminar el grupo '" + grupo.Nombre + "'?", "Grupos"))
                EliminarGrupo(grupo);
        }

        private void Arbol_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Sin texto (edición cancelada o vacía) se deja el nombre anterior
            e.CancelEdit = string.IsNullOrWhiteSpace(e.Label);
            if (!e.CancelEdit)
                RenombrarGrupo(e.Node.Tag as PREA_Grupo, e.Label);
        }

        #endregion
    }
}
