using BD;
using Modulo_ControlAccesos.Properties;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using System;
using System.Linq;
using System.Windows.Forms;
using static PGNucleo.GestorClase;
using static PGNucleo.PGFContenedorCliente;

namespace Modulo_ControlAccesos.Apartado_PerfilAccesos
{
   class Entidad_PerfilAccesos : PGEntidadBD
   {
      private ACC_Perfil _BDPerfil = new ACC_Perfil();

      public ACC_Perfil BDPerfil
      {
         get { return this._BDPerfil; }
         set { this._BDPerfil = value; }
      }

      public override void NuevoBD()
      {
         // If the user declines, or the copy dialog returns null because it was cancelled or no
         // source was found, the code falls through and a blank profile is inserted instead.
         if (PGMessageBox.Preguntar(Resources.DeseaCrearUnPerfilAPartirDeOtroExistente))
         {
            _BDPerfil = SeleccionarPerfilACopiar();

            if (_BDPerfil != null)
            {
               DC.ACC_Perfils.InsertOnSubmit(_BDPerfil);
               return;
            }
         }

         _BDPerfil = new ACC_Perfil();
         DC.ACC_Perfils.InsertOnSubmit(_BDPerfil);
      }

      public override void CargarBD(int id)
      {
         // The profile's resources with their zones and types, and its people with their client
         // and worker, are loaded together with the profile. These options replace any load
         // options already set on DC.
         System.Data.Linq.DataLoadOptions options = new System.Data.Linq.DataLoadOptions();
         options.LoadWith<ACC_Perfil>(p => p.ACC_Perfil_Recursos);
         options.LoadWith<ACC_Perfil_Recurso>(p => p.REC_Recurso);
         options.LoadWith<REC_Recurso>(p => p.PLA_Zona);
         options.LoadWith<REC_Recurso>(p => p.REC_TipoRecurso);
         options.LoadWith<ACC_Perfil>(p => p.ACC_Personas);
         options.LoadWith<ACC_Persona>(p => p.PAC_Persona);
         options.LoadWith<PAC_Persona>(p => p.CLI_Cliente);
         options.LoadWith<PAC_Persona>(p => p.TRA_Trabajador);

         DC.LoadOptions = options;
         // First throws if no profile has this id.
         _BDPerfil = DC.ACC_Perfils.First(p => p.ID == id);
      }

      public override int? ID
      {
         get { return _BDPerfil.ID; }
      }

      public override PGConfigBuscador ConfiguracionBuscador
      {
         get
         {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL();
            // Profiles marked as Temporal are excluded; a null Temporal counts as not temporary.
            config.VistaSQL = String.Format($@"Select ID, Nombre from ACC_Perfil where COALESCE(Temporal, 0) = 0");
            config.Titulo = Resources.Entidad_PerfilAccesos_BuscadorDePerfilesDeAcceso;
            config.Descripcion = Resources.Entidad_PerfilAccesos_BusqueYSeleccioneUnPerfilDeAccesosParaAbrirSuFicha;

            PGCampoBusqueda_Cadena campoNombre = new PGCampoBusqueda_Cadena("Nombre", Resources.Acciones_Apartado_Nombre);
            campoNombre.TextoAyuda = Resources.Entidad_PerfilAccesos_NombreDelPerfilDeAccesos;
            config.CamposBusqueda.Add(campoNombre);

            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CampoID = "ID";
            config.CamposResultado.Add(new PGCampoResultado("Nombre", Resources.Acciones_Apartado_Nombre));
            return config;
         }
      }

      public override bool Eliminar(int id)
      {
         // A profile that is in use is kept and false is returned, after the error has been shown.
         if (_BDPerfil.EstaEnUso())
         {
            PGMessageBox.Error(Resources.Error_PerfilEnUso);
            return false;
         }
         else
         {
            DC.ACC_Perfils.DeleteOnSubmit(_BDPerfil);
            DC.SubmitChanges();
            return true;
         }
      }

      public override void Guardar()
      {
         // The whole save, including the reader registration below, is skipped when the licence
         // limit for the access-control module is exceeded.
         if (ValidarLimiteUsuariosAccesos(IContenedorCliente.Licencia.GetLimiteUsuariosModulo(10001), DC))
         {
            // The profile itself is saved first, before reader records are created for its people.
            base.Guardar();

            // Para los profaceX asociados a los clientes del perfil, es necesario crear un registro LectorPersona y una LectorTandaLectores, ya que al asignarles el perfil de control de accesos, es necesario que queden guardados en el lector.
            foreach (BD.ACC_Persona persona in BDPerfil.ACC_Personas)
            {
               persona.PAC_Persona.CrearRegistroLectorProfaceX(DC);
               // Each person's reader records are saved before the next person is processed, so
               // every iteration submits its own changes.
               base.Guardar();
            }
         }
      }

      public override void Validar()
      {
         // Names must be unique among all other profiles, including temporary ones, because this
         // query has no Temporal filter.
         if (DC.ACC_Perfils.FirstOrDefault(r => r.ID != _BDPerfil.ID && r.Nombre == _BDPerfil.Nombre) != null)
            throw new Exception(Resources.Entidad_PerfilAccesos_YaExisteUnPerfilDeAccesos);
      }

      public override string NombreTipo
      {
         get { return Resources.Entidad_PerfilAccesos_PerfilDeAccesos; }
      }

      public override string NombreElemento
      {
         get { return _BDPerfil.Nombre; }
      }

      private ACC_Perfil SeleccionarPerfilACopiar()
      {
         GestorClase gc = new GestorClase();
         CampoCombo ComboPerfiles = new CampoCombo();
         ComboPerfiles.Nombre = "IDPerfil";
         ComboPerfiles.Etiqueta = PAComun.Properties.Resources.Buscadores_Perfil;
         ComboPerfiles.TextoAyuda = Resources.SeleccioneElPerfilQueDeseaCopiar;
         ComboPerfiles.Obligatorio = true;
         ComboPerfiles.SetDataSource(DC.ACC_Perfils.ToList(), "Nombre", "ID");

         gc.Configuracion.Add(ComboPerfiles);

         ACC_Perfil perfilACopiar = null;
         PGDialogoModal dialogo = new PGDialogoModal();
         if (dialogo.Mostrar(Resources.SeleccioneElPerfilDeOrigen, "", gc))
         {
            // The combo is mandatory, so after a confirmed dialog its value is cast straight to
            // int.
            ACC_Perfil perfilOrigen = DC.ACC_Perfils.FirstOrDefault(x => x.ID == (int)gc["IDPerfil"].Valor);

            if (perfilOrigen != null)
               perfilACopiar = ACC_Perfil.CopiarPerfil(perfilOrigen);
         }

         // The dialog is disposed whether it was confirmed or cancelled.
         dialogo.Dispose();

         return perfilACopiar;
      }

      /// <summary>Permite validar que se puedan guardar o eliminar usuarios a los que se les puede asignar un perfil de accesos basándose en el límite de usuarios de accesos que pueden tener varios módulos, y le el número de usuarios de cada módulo de control de accesos</summary>
      /// <param name="limiteUsuarios">Límite de usuarios posibles</param>
      /// <param name="DC">Contexto</param>
      /// <returns>True si se puede realizar la acción y false si no.</returns>
      public static bool ValidarLimiteUsuariosAccesos(int limiteUsuarios, BDDataContext DC)
      {
         bool puedeAgregarUsuario = false;

         // With TramoSinLimite nothing is counted and saving always passes.
         if (limiteUsuarios == PGLicencia.TramoSinLimite)
            puedeAgregarUsuario = true;
         else
         {
            // En la base de datos hay registros de control de accesos
            int numUsuariosBaseDatos = 0;
            // The committed count is read through a separate, short-lived context, so it excludes
            // this context's pending changes; those are added and subtracted below from DC's
            // change set instead.
            using (BDDataContext dc = new BDDataContext())
               numUsuariosBaseDatos = dc.ACC_Personas.Count(x => x.Vigente == 1);

            // Se añaden los nuevos usuarios que se han añadido y los que se han eliminado
            numUsuariosBaseDatos += DC.GetChangeSet().Inserts.Count(x => x is BD.ACC_Persona);
            numUsuariosBaseDatos -= DC.GetChangeSet().Deletes.Count(x => x is BD.ACC_Persona);

            // Si el límite nos indica que pueden haber usuarios ilimitados, index 0
            if (limiteUsuarios == PGLicencia.TramoSinElementos && numUsuariosBaseDatos == 0)
               puedeAgregarUsuario = true;

            // Si el límite nos indica que dependiendo de los usuarios que tenemos puede o no poner usuarios
            if (limiteUsuarios != PGLicencia.TramoSinElementos && numUsuariosBaseDatos <= limiteUsuarios)
               puedeAgregarUsuario = true;
         }

         // On failure the message is shown here, so callers only need to check the return value.
         if (!puedeAgregarUsuario)
         {
            PGMessageBox.Error("Se ha excedido el número de usuario licenciados para el Módulo de Control de Accesos.\nPóngase en contacto con su mayorista para actualizar la licencia");
            return false;
         }

         return true;
      }
   }
}
