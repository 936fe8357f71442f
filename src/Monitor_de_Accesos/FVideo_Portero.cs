/*
 * Shows a live video stream from a door-entry device at IP:Puerto and lets the user open one or
 * two doors with HTTP requests to the same IP. On load, the form centres itself on its owner and
 * reads a three-character configuration string that decides which door buttons are shown and
 * whether the video is flipped. It can also start a timer that closes the form after seven
 * seconds. The hang-up button raises PuertaAbierta with recurso, then closes the form.
 */
using PGNucleo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Vlc.DotNet.Forms;
using System.IO;
using System.Resources;
using BD;

namespace Modulo_ControlAccesos.Monitor_de_Accesos
{
	public class FVideo_Portero : Form
	{
		public delegate void Enviar(BD.REC_Recurso _recurso);

		public string Nombre = "";

		public string IP = "";

		public string Puerto = "";

		public string Mac = "";

		/// <summary>
		/// Three digit flags. Position 0 shows the door 1 button, position 1 shows the door 2
		/// button, and position 2 flips the video vertically.
		/// </summary>
		public string configuracionPortero = "";

		private Timer _TimerCierreAutomatico;

		public bool _cierreAutomatico = false;

		public BD.REC_Recurso recurso;

		private IContainer components;

		private Panel panel1;

		private Panel panel2;

		private KryptonLabel LabelMAC;

		private KryptonLabel LabelIP;

		private KryptonLabel LabelNombre;

		private KryptonButton _BCancelar1;

		private KryptonButton _BPuerta2;

		private KryptonButton _BAceptar;

		public event Enviar PuertaAbierta;

		public FVideo_Portero()
		{
			InitializeComponent();
		}

		private void _BAceptar_Click(object sender, EventArgs e)
		{
			AbrirPuerta(1);
		}

		public void CierreAutomatico(object sender, EventArgs e)
		{
			_TimerCierreAutomatico.Enabled = false;
			Close();
		}

		private void FVideo_Portero_Load(object sender, EventArgs e)
		{
			try
			{
				if (base.Owner != null)
				{
					// Example: an owner at X=100 that is 800 wide, holding a form 400 wide, gives
					// X = 100 + 400 - 200 = 300.
					base.Location = new System.Drawing.Point(base.Owner.Location.X + base.Owner.Width / 2 - base.Width / 2, base.Owner.Location.Y + base.Owner.Height / 2 - base.Height / 2);
				}
				_BAceptar.Values.Image = PGUtilidades.GenerarBitmapDeImagen(PGNucleo.Properties.Resources.AbrirPuerta, new Size(30, 30));
				_BPuerta2.Values.Image = PGUtilidades.GenerarBitmapDeImagen(PGNucleo.Properties.Resources.AbrirPuerta, new Size(30, 30));
				_BCancelar1.Values.Image = PGUtilidades.GenerarBitmapDeImagen(PGNucleo.Properties.Resources.ColgarLlamada, new Size(30, 30));
				_BAceptar.Visible = LeerConfiguracion(0);
				_BPuerta2.Visible = LeerConfiguracion(1);
				if (_cierreAutomatico)
				{
					_TimerCierreAutomatico = new Timer();
					_TimerCierreAutomatico.Tick += CierreAutomatico;
					// The interval is 7000 ms. CierreAutomatico disables the timer before closing
					// so it does not fire again.
					_TimerCierreAutomatico.Interval = 7000;
					_TimerCierreAutomatico.Enabled = true;
				}
				Text = Nombre;
				LabelNombre.Text = Nombre;
				LabelIP.Text = "Direccion IP: " + IP;
				LabelMAC.Text = "Direccion MAC: " + Mac;
				// Sets VLC's network cache to 1 ms so the picture stays close to live.
				string[] opciones = new string[1] { ":network-caching=1" };
				string directorio = "VLC";
				VlcControl vlcControl = new VlcControl();
				vlcControl.BeginInit();
				vlcControl.Dock = DockStyle.Fill;
				// This is a relative path, so the "VLC" folder is resolved against the current
				// working directory.
				vlcControl.VlcLibDirectory = new DirectoryInfo(directorio);
				if (LeerConfiguracion(2))
				{
					vlcControl.VlcMediaplayerOptions = new string[3] { "--quiet", "--video-filter=transform", "--transform-type=vflip" };
				}
				// The library directory and player options are set before EndInit, which is where
				// the control builds its player from them.
				vlcControl.EndInit();
				Controls.Add(vlcControl);
				vlcControl.Play(new Uri("http://" + IP + ":" + Puerto + "/stream"), opciones);
			}
			catch (Exception ex)
			{
				PGMessageBox.Avisar(ex.Message, "Error cargando video");
			}
		}

		/// <summary>
		/// Door 2 requests /abrirPuerta2, and any other number falls back to /abrirPuerta. The
		/// request goes to the default HTTP port, not Puerto. It blocks the calling thread, and any
		/// failure is shown in a message box.
		/// </summary>
		public void AbrirPuerta(int puerta)
		{
            try
			{
				using (WebClient webClient = new WebClient())
				if (puerta == 1)
				{
					webClient.DownloadString("http://" + IP + "/abrirPuerta");
				}
				else if (puerta == 2)
				{
					webClient.DownloadString("http://" + IP + "/abrirPuerta2");
				}
				else
				{
					webClient.DownloadString("http://" + IP + "/abrirPuerta");
				}
			}
			catch (Exception ex)
			{
				PGMessageBox.Avisar(ex.Message, "Error");
			}
		}

		private void _BPuerta2_Click(object sender, EventArgs e)
		{
			AbrirPuerta(2);
		}

		public bool LeerConfiguracion(int opcion)
		{
			try
			{
				if (configuracionPortero.Length == 3)
				{
					// Example: "101" with opcion 1 reads "0" and returns false. A non-digit makes
					// int.Parse throw, which is caught and returns false, and any length other
					// than 3 also returns false.
					return int.Parse(configuracionPortero.Substring(opcion, 1)) != 0;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		private void _BCancelar1_Click(object sender, EventArgs e)
		{
			PuertaAbierta(recurso);
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FVideo_Portero));
			panel1 = new Panel();
			_BCancelar1 = new KryptonButton();
			_BPuerta2 = new KryptonButton();
			_BAceptar = new KryptonButton();
			panel2 = new Panel();
			LabelMAC = new KryptonLabel();
			LabelIP = new KryptonLabel();
			LabelNombre = new KryptonLabel();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			SuspendLayout();
			panel1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			panel1.Controls.Add(_BCancelar1);
			panel1.Controls.Add(_BPuerta2);
			panel1.Controls.Add(_BAceptar);
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
            resources.ApplyResources(_BCancelar1, "_BCancelar1");
            _BCancelar1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _BCancelar1.Name = "_BCancelar1";
			_BCancelar1.Values.Text = resources.GetString("_BCancelar1.Values.Text");
			_BCancelar1.Click += _BCancelar1_Click;
			resources.ApplyResources(_BPuerta2, "_BPuerta2");
			_BPuerta2.Name = "_BPuerta2";
			_BPuerta2.Values.Text = resources.GetString("_BPuerta2.Values.Text");
			_BPuerta2.Click += _BPuerta2_Click;
			resources.ApplyResources(_BAceptar, "_BAceptar");
			_BAceptar.Name = "_BAceptar";
			_BAceptar.Values.Text = resources.GetString("_BAceptar.Values.Text");
			_BAceptar.Click += _BAceptar_Click;
			panel2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			panel2.Controls.Add(LabelMAC);
			panel2.Controls.Add(LabelIP);
			panel2.Controls.Add(LabelNombre);
			resources.ApplyResources(panel2, "panel2");
			panel2.Name = "panel2";
			resources.ApplyResources(LabelMAC, "LabelMAC");
			LabelMAC.Name = "LabelMAC";
			LabelMAC.Values.Text = resources.GetString("LabelMAC.Values.Text");
			resources.ApplyResources(LabelIP, "LabelIP");
			LabelIP.Name = "LabelIP";
			LabelIP.Values.Text = resources.GetString("LabelIP.Values.Text");
			resources.ApplyResources(LabelNombre, "LabelNombre");
			LabelNombre.Name = "LabelNombre";
			LabelNombre.Values.Text = resources.GetString("LabelNombre.Values.Text");
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			Controls.Add(panel2);
			Controls.Add(panel1);
			Name = "FVideo_Portero";
			Load += FVideo_Portero_Load;
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			ResumeLayout(false);
		}
	}
}
