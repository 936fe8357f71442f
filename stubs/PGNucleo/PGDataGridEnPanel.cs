// Sustituto (stand-in) del marco anfitrión PGNucleo: rejilla PGNucleo.Controles.PGDataGridEnPanel, una
// KryptonDataGridView con un menú contextual de entradas que se activan según su condición.
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PGNucleo.Controles
{
    public class PGDataGridEnPanel : KryptonDataGridView
    {
        #region Campos y propiedades

        private readonly List<KeyValuePair<ToolStripMenuItem, Func<bool>>> _Items = new List<KeyValuePair<ToolStripMenuItem, Func<bool>>>();

        public bool SuspenderRepintado { get; set; }

        #endregion

        #region Menú contextual

        /// <summary> Añade una entrada al menú contextual de la rejilla; activar (si se da) decide si está habilitada. </summary>
        public void InsertarItem(string texto, string descripcion, Image imagen, object extra, EventHandler click, Func<bool> activar)
        {
            if (ContextMenuStrip == null)
            {
                ContextMenuStrip = new ContextMenuStrip();
                ContextMenuStrip.Opening += (s, e) => ActualizarItems();
            }
            ToolStripMenuItem item = new ToolStripMenuItem(texto, imagen) { ToolTipText = descripcion, Tag = extra };
            if (click != null) item.Click += click;
            ContextMenuStrip.Items.Add(item);
            _Items.Add(new KeyValuePair<ToolStripMenuItem, Func<bool>>(item, activar));
            ActualizarItems();
        }

        /// <summary> Habilita cada entrada del menú según su condición. </summary>
        public void ActualizarItems()
        {
            foreach (var par in _Items)
                par.Key.Enabled = par.Value == null || par.Value();
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // El botón derecho selecciona la fila bajo el ratón antes de abrir el menú
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
                CurrentCell = this[e.ColumnIndex, e.RowIndex];
            base.OnCellMouseDown(e);
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            // Mono no vuelve a medir la fila al cambiar un valor: un texto de dos líneas quedaría en una
            if (AutoSizeRowsMode != DataGridViewAutoSizeRowsMode.None && e.RowIndex >= 0)
                AutoResizeRow(e.RowIndex);
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            ActualizarItems();
        }

        #endregion
    }
}
