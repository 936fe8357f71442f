// Sustituto (stand-in) de ComponentFactory.Krypton.Toolkit: la rejilla KryptonDataGridView y sus tipos de columna,
// subclases de los de WinForms (las celdas de la columna de botones son DataGridViewButtonCell).
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Rejilla

    public class KryptonDataGridView : DataGridView
    {
        public DataGridViewStyles GridStyles { get; } = new DataGridViewStyles();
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
