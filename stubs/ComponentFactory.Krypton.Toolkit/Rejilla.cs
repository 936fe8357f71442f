// Sustituto (stand-in) de ComponentFactory.Krypton.Toolkit: la rejilla KryptonDataGridView y sus tipos de columna,
// subclases de los de WinForms (las celdas de la columna de botones son DataGridViewButtonCell).
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Rejilla

    public class KryptonDataGridView : DataGridView
    {
        public DataGridViewStyles GridStyles { get; } = new DataGridViewStyles();

        #region Oculta y anclada

        // Mono no recoloca los controles anclados ocultos cuando cambia el tamaño de su contenedor (WinForms sí):
        // una rejilla que se muestra después quedaría donde estaba, encima de lo que sí se movió
        private bool _Oculta;
        private int _DistanciaDerecha, _DistanciaAbajo;

        protected override void SetVisibleCore(bool value)
        {
            if (!value && Parent != null)
            {
                _DistanciaDerecha = Parent.ClientSize.Width - Right;
                _DistanciaAbajo = Parent.ClientSize.Height - Bottom;
            }
            _Oculta = !value;
            base.SetVisibleCore(value);
        }

        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
                Parent.Layout += (s, a) => { if (_Oculta && Parent != null) ColocarSegunAnclaje(Parent.ClientSize); };
        }

        private void ColocarSegunAnclaje(System.Drawing.Size contenedor)
        {
            int x = Left, y = Top, ancho = Width, alto = Height;
            if ((Anchor & AnchorStyles.Right) != 0)
            {
                if ((Anchor & AnchorStyles.Left) != 0) ancho = contenedor.Width - _DistanciaDerecha - x;
                else x = contenedor.Width - _DistanciaDerecha - ancho;
            }
            if ((Anchor & AnchorStyles.Bottom) != 0)
            {
                if ((Anchor & AnchorStyles.Top) != 0) alto = contenedor.Height - _DistanciaAbajo - y;
                else y = contenedor.Height - _DistanciaAbajo - alto;
            }
            SetBounds(x, y, ancho, alto);
        }

        #endregion

        protected override void OnDataSourceChanged(System.EventArgs e)
        {
            base.OnDataSourceChanged(e);
            // Mono no vuelve a medir las columnas que se ajustan a sus celdas cuando llegan filas enlazadas
            if (DataSource is System.ComponentModel.IBindingList lista)
                lista.ListChanged += (s, a) =>
                {
                    foreach (DataGridViewColumn columna in Columns)
                        if (columna.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.AllCells)
                            AutoResizeColumn(columna.Index, DataGridViewAutoSizeColumnMode.AllCells);
                };
        }
    }

    public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn
    {
    }

    public class KryptonDataGridViewCheckBoxColumn : DataGridViewCheckBoxColumn
    {
    }

    public class KryptonDataGridViewButtonColumn : DataGridViewButtonColumn
    {
    }

    #endregion
}
