/*
 * Wraps one access route (an ACC_Ruta row) as an entity for PGEntidadBD, using the DC data context
 * from the base class. NuevoBD or CargarBD sets the current route in _BDRuta. ID, NombreElemento,
 * Validar and Eliminar then all work on that same object. ConfiguracionBuscador does not use it
 * and only describes how routes are searched and listed.
 */
using BD;

using System;
using System.Linq;

using System.Data.Linq;
using PGNucleo;

using System.Data.SqlTypes;
using System.Windows.Forms;

using Modulo_ControlAccesos.Properties;

namespace Modulo_ControlAccesos.Apartado_RutaAccesos
{
	class Entidad_RutaAccesos : PGEntidadBD
	{
		#region Miembros
		/// <summary>
		/// Starts as a detached new row, so ID and NombreElemento have an object to read before any
		/// load.
		/// </summary>
		private BD.ACC_Ruta _BDRuta = new ACC_Ruta();

		public BD.ACC_Ruta BDRuta
		{
			get { return _BDRuta; }
			set { _BDRuta = value; }
		}
		#endregion

		#region PGEntidadBD
		public override void NuevoBD()
		{
			// The new row is only queued for insertion and reaches the database when SubmitChanges
			// runs on DC.
			_BDRuta = new ACC_Ruta();
			DC.ACC_Rutas.InsertOnSubmit(_BDRuta);
		}


		public override void CargarBD(int id)
		{
			DataLoadOptions LoadOptions = new DataLoadOptions(); // Aqui precargo las relaciones que utilizo de esta tabla

			LoadOptions.LoadWith<ACC_Ruta>(p => p.ACC_Ruta_Recursos);
			LoadOptions.LoadWith<ACC_Ruta_Recurso>(p => p.REC_Recurso);
			LoadOptions.LoadWith<REC_Recurso>(p => p.PLA_Zona);
			LoadOptions.LoadWith<REC_Recurso>(p => p.REC_TipoRecurso);

			// LINQ to SQL accepts LoadOptions only before the context runs its first query, so
			// this must be set before the First call below. It makes the route's resources load
			// together with each resource's zone and type.
			DC.LoadOptions = LoadOptions;

			// First throws if no route has this id.
			_BDRuta = DC.ACC_Rutas.First(p => p.ID == id);
		}

		public override int? ID
		{
			get { return _BDRuta.ID; }
		}


		public override PGNucleo.Clases.Areas.PGBuscador.PGConfigBuscador ConfiguracionBuscador
		{
			get
			{
				PGNucleo.Clases.Areas.PGBuscador.PGConfigBuscadorSQL Config = new PGNucleo.Clases.Areas.PGBuscador.PGConfigBuscadorSQL()
				{
					VistaSQL = "ACC_Ruta"
				};

				Config.Titulo = Properties.Resources.Entidad_RutaAccesos_BuscadorDeRutasDeAcceso;
				Config.Descripcion = Properties.Resources.Entidad_RutaAccesos_BusqueYSeleccioneUnaRutaDeAccesosParaAbrirSuFicha;


				PGNucleo.Clases.Areas.PGBuscador.PGCampoBusqueda CampoNombre = new PGNucleo.Clases.Areas.PGBuscador.PGCampoBusqueda_Cadena("Nombre",  Properties.Resources.Acciones_Apartado_Nombre);
				CampoNombre.TextoAyuda = Properties.Resources.Entidad_RutaAccesos_NombreDeLaRutaDeAccesos;

				Config.CamposBusqueda.Add(CampoNombre);

				Config.CamposResultado.Add(new PGNucleo.Clases.Areas.PGBuscador.PGCampoResultado("ID", "ID", false));
				Config.CampoID = "ID";
				Config.CamposResultado.Add(new PGNucleo.Clases.Areas.PGBuscador.PGCampoResultado("Nombre", Properties.Resources.Acciones_Apartado_Nombre));

				return Config;
			}
		}

		public override bool Eliminar(int id)
		{
			// Removes the currently loaded route and submits straight away, so the deletion is
			// stored before true is returned.
			DC.ACC_Rutas.DeleteOnSubmit(_BDRuta);
			DC.SubmitChanges();
			return true;
		}

		public override void Validar()
		{
			// Si hay otra ruta con el mismo nombre da error
			ACC_Ruta Repeticion = DC.ACC_Rutas.FirstOrDefault(r => r.ID != BDRuta.ID && r.Nombre == BDRuta.Nombre);
			// Example: saving a route named "Norte" while another route with a different ID is
			// already called "Norte" throws the duplicate-name message. The route itself is
			// excluded by its own ID.
			if (Repeticion != null)
			{
				throw new Exception(Properties.Resources.Entidad_RutaAccesos_YaExisteUnRutaDeAccesos);
			}
		}

		public override string NombreTipo
		{
				get
			{
				return Properties.Resources.Entidad_RutaAccesos_RutaDeAccesos;
			}
		}

		public override string NombreElemento
		{
			get
			{
				return _BDRuta.Nombre;
			}
		}
		#endregion
	}
}
