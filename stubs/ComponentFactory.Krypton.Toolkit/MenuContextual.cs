// Sustituto (stand-in) de ComponentFactory.Krypton.Toolkit: menú contextual (KryptonContextMenu y sus elementos),
// mostrado como un ContextMenuStrip de WinForms.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Elementos del menú

    public abstract class KryptonContextMenuItemBase : Component
    {
        public object Tag { get; set; }
    }

    /// <summary>Opción del menú: texto, texto extra (descripción), imagen; al elegirla se lanza Click.</summary>
    public class KryptonContextMenuItem : KryptonContextMenuItemBase
    {
        public KryptonContextMenuItem() { }

        public KryptonContextMenuItem(string text) { Text = text; }

        public string Text { get; set; }

        public string ExtraText { get; set; }

        public Image Image { get; set; }

        public bool Enabled { get; set; } = true;

        public event EventHandler Click;

        public void PerformClick()
        {
            if (Enabled)
                Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Grupo de opciones del menú.</summary>
    public class KryptonContextMenuItems : KryptonContextMenuItemBase
    {
        public KryptonContextMenuItemCollection Items { get; } = new KryptonContextMenuItemCollection();
    }

    public class KryptonContextMenuItemCollection : Collection<KryptonContextMenuItemBase>
    {
    }

    public class KryptonContextMenuCollection : Collection<KryptonContextMenuItemBase>
    {
    }

    #endregion

    #region Menú

    public class KryptonContextMenu : Component
    {
        private ContextMenuStrip _Menu;

        public object Tag { get; set; }

        public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();

        /// <summary>Muestra el menú en la posición del ratón; false si no tiene nada que mostrar.</summary>
        public bool Show(object caller)
        {
            _Menu?.Dispose();
            _Menu = new ContextMenuStrip();
            foreach (KryptonContextMenuItemBase elemento in Items)
            {
                // Between each two top-level entries this stub adds its own separator, while
                // Krypton draws one only where a KryptonContextMenuSeparator is placed among the
                // items.
                if (_Menu.Items.Count > 0)
                    _Menu.Items.Add(new ToolStripSeparator());
                if (elemento is KryptonContextMenuItems grupo)
                    foreach (KryptonContextMenuItemBase hijo in grupo.Items)
                        AñadirOpcion(hijo);
                else
                    AñadirOpcion(elemento);
            }
            if (_Menu.Items.Count == 0)
                return false;
            _Menu.Show(Cursor.Position);
            return true;
        }

        private void AñadirOpcion(KryptonContextMenuItemBase elemento)
        {
            if (!(elemento is KryptonContextMenuItem opcion))
                return;
            // ExtraText becomes a tooltip here, whereas Krypton draws it as a second text inside
            // the item itself.
            ToolStripMenuItem item = new ToolStripMenuItem(opcion.Text, opcion.Image, (s, e) => opcion.PerformClick())
            {
                Enabled = opcion.Enabled,
                ToolTipText = opcion.ExtraText
            };
            _Menu.Items.Add(item);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Menu?.Dispose();
            base.Dispose(disposing);
        }
    }

    #endregion
}
