// Sustituto (stand-in) de ComponentFactory.Krypton.Toolkit: formulario, paneles y controles básicos,
// subclases finas de los de WinForms con los miembros que fija el módulo.
using System.ComponentModel;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Formulario y paneles

    public class KryptonForm : Form
    {
    }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public PaletteBackStyle PanelBackStyle { get; set; } = PaletteBackStyle.PanelClient;

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>Panel de contenido de KryptonHeaderGroup.</summary>
    public class KryptonGroupPanel : KryptonPanel
    {
    }

    /// <summary>Panel1 y Panel2 de KryptonSplitContainer.</summary>
    public class KryptonSplitterPanel : KryptonPanel
    {
    }

    /// <summary>
    /// SplitContainer (que ya admite ISupportInitialize) cuyos Panel1 y Panel2 son paneles Krypton,
    /// cada uno llenando el panel de WinForms de su lado.
    /// </summary>
    public class KryptonSplitContainer : SplitContainer
    {
        public KryptonSplitContainer()
        {
            Panel1 = new KryptonSplitterPanel { Dock = DockStyle.Fill };
            Panel2 = new KryptonSplitterPanel { Dock = DockStyle.Fill };
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
        }

        public new KryptonSplitterPanel Panel1 { get; }

        public new KryptonSplitterPanel Panel2 { get; }
    }

    #endregion

    #region Controles básicos

    public class KryptonButton : Button
    {
        public KryptonButton() { Values = new ButtonValues(this); }

        public ButtonValues Values { get; }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel()
        {
            AutoSize = true;
            Values = new LabelValues(this);
        }

        public LabelValues Values { get; }

        /// <summary>Control al que pasa el foco cuando se pulsa la etiqueta.</summary>
        public Control Target { get; set; }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            Target?.Focus();
        }
    }

    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox()
        {
            AutoSize = true;
            Values = new LabelValues(this);
        }

        public LabelValues Values { get; }

        public LabelStyle LabelStyle { get; set; } = LabelStyle.NormalPanel;

        /// <summary>
        /// Marcar o desmarcar avisa también con CheckStateChanged, como en .NET (en Mono, Checked solo
        /// lanza CheckedChanged).
        /// </summary>
        public new bool Checked
        {
            get { return base.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }
    }

    public class KryptonRadioButton : RadioButton
    {
        public KryptonRadioButton()
        {
            AutoSize = true;
            Values = new LabelValues(this);
        }

        public LabelValues Values { get; }
    }

    public class KryptonTextBox : TextBox
    {
    }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        /// <summary>
        /// En Mono, un -1 en un combo enlazado a datos vuelve a seleccionar el elemento actual de la lista;
        /// la segunda vez sí lo deja sin selección, como hace .NET a la primera.
        /// </summary>
        public override int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                base.SelectedIndex = value;
                if (value == -1 && base.SelectedIndex != -1)
                    base.SelectedIndex = -1;
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class KryptonDateTimePicker : DateTimePicker
    {
    }

    #endregion
}
