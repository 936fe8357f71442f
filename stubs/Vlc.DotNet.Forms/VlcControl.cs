// Sustituto (stand-in) de Vlc.DotNet.Forms.VlcControl (reproductor de vídeo de VLC): no reproduce vídeo,
// muestra la dirección del flujo que se le pide reproducir.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Vlc.DotNet.Forms
{
    public class VlcControl : Control, ISupportInitialize
    {
        #region Propiedades

        public VlcControl()
        {
            BackColor = Color.Black;
            ForeColor = Color.White;
        }

        /// <summary>Carpeta de las bibliotecas de VLC (sin uso: aquí no se carga VLC).</summary>
        public DirectoryInfo VlcLibDirectory { get; set; }

        public string[] VlcMediaplayerOptions { get; set; }

        #endregion

        #region Métodos

        public void BeginInit() { }

        public void EndInit() { }

        public void Play(Uri uri, params string[] options)
        {
            // El texto del control es la dirección del flujo, y es lo que se pinta
            Text = uri.ToString();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        #endregion
    }
}
