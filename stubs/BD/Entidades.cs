// Sustituto (stand-in) de las entidades de la capa de datos BD (LINQ to SQL): una clase por tabla de MariaDB,
// propiedades con el nombre de las columnas; referencias y colecciones (EntitySet) con [Association].
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Drawing;
using System.IO;
using System.Linq;

namespace BD
{
   #region Control de accesos

   public partial class ACC_Perfil : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Descripcion { get; set; }
      public int? IDCalendario { get; set; }
      public bool AsignableAClientes { get; set; }
      public bool AsignableATrabajadores { get; set; }
      public bool AsignableAContactos { get; set; }
      public bool AsignableAContrata { get; set; }
      public bool AccesoAZonaPropia { get; set; }
      public bool AccesoAZonasMisClientes { get; set; }
      public bool TodosLectoresUsanRele2 { get; set; }
      public int? CodigoMigracion { get; set; }
      public bool? Temporal { get; set; }

      [Association(ThisKey = "IDCalendario", IsForeignKey = true)]
      public PAC_Calendario PAC_Calendario { get { return LeerReferencia<PAC_Calendario>(nameof(PAC_Calendario)); } set { FijarReferencia(nameof(PAC_Calendario), value); } }
      [Association(OtherKey = "IDPerfil")]
      public EntitySet<ACC_Perfil_Recurso> ACC_Perfil_Recursos { get { return Coleccion<ACC_Perfil_Recurso>(nameof(ACC_Perfil_Recursos)); } }
      [Association(OtherKey = "IDPerfil")]
      public EntitySet<ACC_Persona> ACC_Personas { get { return Coleccion<ACC_Persona>(nameof(ACC_Personas)); } }
      [Association(OtherKey = "IDPerfil")]
      public EntitySet<ACC_HistoricoPerfilPersona> ACC_HistoricoPerfilPersonas { get { return Coleccion<ACC_HistoricoPerfilPersona>(nameof(ACC_HistoricoPerfilPersonas)); } }

      /// <summary>El perfil está en uso si hay alguna persona que lo tenga asignado en la base de datos</summary>
      public bool EstaEnUso()
      {
         return ID != 0 && Convert.ToInt64(BDDataContext.EjecutarEscalar("SELECT COUNT(*) FROM ACC_Persona WHERE IDPerfil = @p0", ID)) > 0;
      }

      /// <summary>Crea un perfil nuevo con los datos del de origen y sus lectores (calendario y relé), sin sus personas</summary>
      public static ACC_Perfil CopiarPerfil(ACC_Perfil origen)
      {
         ACC_Perfil copia = new ACC_Perfil();
         foreach (var columna in MetaTabla.De(typeof(ACC_Perfil)).Columnas.Where(c => c.Name != "ID"))
            columna.SetValue(copia, columna.GetValue(origen));
         foreach (ACC_Perfil_Recurso lector in origen.ACC_Perfil_Recursos.ToList())
         {
            copia.ACC_Perfil_Recursos.Add(new ACC_Perfil_Recurso
            {
               REC_Recurso = lector.REC_Recurso,
               IDCalendario = lector.IDCalendario,
               ActivarReleSecundario = lector.ActivarReleSecundario
            });
         }
         return copia;
      }
   }

   public partial class ACC_Perfil_Recurso : EntidadBD
   {
      public int ID { get; set; }
      public int IDPerfil { get; set; }
      public int IDRecurso { get; set; }
      public int? IDCalendario { get; set; }
      public bool? ActivarReleSecundario { get; set; }

      [Association(ThisKey = "IDPerfil", IsForeignKey = true, DeleteOnNull = true)]
      public ACC_Perfil ACC_Perfil { get { return LeerReferencia<ACC_Perfil>(nameof(ACC_Perfil)); } set { FijarReferencia(nameof(ACC_Perfil), value); } }
      [Association(ThisKey = "IDRecurso", IsForeignKey = true)]
      public REC_Recurso REC_Recurso { get { return LeerReferencia<REC_Recurso>(nameof(REC_Recurso)); } set { FijarReferencia(nameof(REC_Recurso), value); } }
      [Association(ThisKey = "IDCalendario", IsForeignKey = true)]
      public PAC_Calendario PAC_Calendario { get { return LeerReferencia<PAC_Calendario>(nameof(PAC_Calendario)); } set { FijarReferencia(nameof(PAC_Calendario), value); } }
   }

   public partial class ACC_Persona : EntidadBD
   {
      public ACC_Persona() { Vigente = 1; }

      public int ID { get; set; }
      public int IDPersona { get; set; }
      public int? IDPerfil { get; set; }
      public int Vigente { get; set; }
      public DateTime? FechaInicio { get; set; }
      public DateTime? FechaFin { get; set; }
      public bool AccesoConTelefonoFijo { get; set; }
      public bool AccesoConTelefonoMovil { get; set; }
      public bool AccesoConTelefonoTrabajo { get; set; }
      public bool AccesoConTelefonoAdicional { get; set; }

      [Association(ThisKey = "IDPersona", IsForeignKey = true, DeleteOnNull = true)]
      public PAC_Persona PAC_Persona { get { return LeerReferencia<PAC_Persona>(nameof(PAC_Persona)); } set { FijarReferencia(nameof(PAC_Persona), value); } }
      [Association(ThisKey = "IDPerfil", IsForeignKey = true)]
      public ACC_Perfil ACC_Perfil { get { return LeerReferencia<ACC_Perfil>(nameof(ACC_Perfil)); } set { FijarReferencia(nameof(ACC_Perfil), value); } }
   }

   public partial class ACC_HistoricoPerfilPersona : EntidadBD
   {
      public int ID { get; set; }
      public int IDPersona { get; set; }
      public int? IDPerfil { get; set; }
      public DateTime? FechaInicio { get; set; }
      public DateTime? FechaFin { get; set; }
      public DateTime FechaAsignacion { get; set; }

      [Association(ThisKey = "IDPersona", IsForeignKey = true)]
      public PAC_Persona PAC_Persona { get { return LeerReferencia<PAC_Persona>(nameof(PAC_Persona)); } set { FijarReferencia(nameof(PAC_Persona), value); } }
      [Association(ThisKey = "IDPerfil", IsForeignKey = true)]
      public ACC_Perfil ACC_Perfil { get { return LeerReferencia<ACC_Perfil>(nameof(ACC_Perfil)); } set { FijarReferencia(nameof(ACC_Perfil), value); } }
   }

   public partial class ACC_Ruta : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Descripcion { get; set; }

      [Association(OtherKey = "IDRuta")]
      public EntitySet<ACC_Ruta_Recurso> ACC_Ruta_Recursos { get { return Coleccion<ACC_Ruta_Recurso>(nameof(ACC_Ruta_Recursos)); } }
   }

   public partial class ACC_Ruta_Recurso : EntidadBD
   {
      public int ID { get; set; }
      public int IDRuta { get; set; }
      public int IDRecurso { get; set; }

      [Association(ThisKey = "IDRuta", IsForeignKey = true, DeleteOnNull = true)]
      public ACC_Ruta ACC_Ruta { get { return LeerReferencia<ACC_Ruta>(nameof(ACC_Ruta)); } set { FijarReferencia(nameof(ACC_Ruta), value); } }
      [Association(ThisKey = "IDRecurso", IsForeignKey = true)]
      public REC_Recurso REC_Recurso { get { return LeerReferencia<REC_Recurso>(nameof(REC_Recurso)); } set { FijarReferencia(nameof(REC_Recurso), value); } }
   }

   /// <summary>Tipos de recurso que son lectores (los que se pueden añadir a perfiles y rutas)</summary>
   public partial class ACC_TipoRecursoLector : EntidadBD
   {
      public int ID { get; set; }
      public int IDTipoRecurso { get; set; }
   }

   /// <summary>Lector de una persona: el servidor carga la persona en ese lector (ProfaceX)</summary>
   public partial class ACC_LectorPersona : EntidadBD
   {
      public int ID { get; set; }
      public int IDRecurso { get; set; }
      public int IDPersona { get; set; }
   }

   /// <summary>Tanda de carga pendiente de un lector para una persona (ProfaceX)</summary>
   public partial class ACC_LectorTandaLectores : EntidadBD
   {
      public int ID { get; set; }
      public int IDRecurso { get; set; }
      public int IDPersona { get; set; }
      public DateTime Fecha { get; set; }
      public bool Procesado { get; set; }
   }

   #endregion

   #region Personas

   public partial class PAC_Persona : EntidadBD
   {
      /// <summary>Tipo de recurso de los lectores ProfaceX</summary>
      public const int IDTipoRecursoProfaceX = -800;

      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Apellidos { get; set; }
      public string TelefonoFijo { get; set; }
      public string TelefonoMovil { get; set; }
      public string TelefonoTrabajo { get; set; }
      public string TelefonoAdicional { get; set; }
      public int? IDImagen { get; set; }

      public string NombreCompleto
      {
         get { return string.Join(" ", new[] { Nombre, Apellidos }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim())); }
      }

      [Association(ThisKey = "IDImagen", IsForeignKey = true)]
      public PAC_Imagen PAC_Imagen { get { return LeerReferencia<PAC_Imagen>(nameof(PAC_Imagen)); } set { FijarReferencia(nameof(PAC_Imagen), value); } }
      [Association(ThisKey = "ID", OtherKey = "IDPersona", IsUnique = true)]
      public ACC_Persona ACC_Persona { get { return LeerReferencia<ACC_Persona>(nameof(ACC_Persona)); } set { FijarReferencia(nameof(ACC_Persona), value); } }
      [Association(ThisKey = "ID", OtherKey = "ID", IsUnique = true)]
      public CLI_Cliente CLI_Cliente { get { return LeerReferencia<CLI_Cliente>(nameof(CLI_Cliente)); } set { FijarReferencia(nameof(CLI_Cliente), value); } }
      [Association(ThisKey = "ID", OtherKey = "ID", IsUnique = true)]
      public TRA_Trabajador TRA_Trabajador { get { return LeerReferencia<TRA_Trabajador>(nameof(TRA_Trabajador)); } set { FijarReferencia(nameof(TRA_Trabajador), value); } }
      [Association(OtherKey = "IDPersona")]
      public EntitySet<ACC_HistoricoPerfilPersona> ACC_HistoricoPerfilPersonas { get { return Coleccion<ACC_HistoricoPerfilPersona>(nameof(ACC_HistoricoPerfilPersonas)); } }

      /// <summary>Para cada lector ProfaceX del perfil de la persona, crea (si no existen) el registro LectorPersona
      /// y el LectorTandaLectores con los que el servidor carga la persona en ese lector</summary>
      public void CrearRegistroLectorProfaceX(BDDataContext dc)
      {
         ACC_Persona acceso = ACC_Persona;
         if (acceso == null || acceso.IDPerfil == null || ID == 0)
            return;
         int idPerfil = acceso.IDPerfil.Value;
         var lectores = dc.ACC_Perfil_Recursos.Where(x => x.IDPerfil == idPerfil && x.REC_Recurso.IDTipoRecurso == IDTipoRecursoProfaceX)
                                                .Select(x => x.IDRecurso).Distinct().ToList();
         foreach (int idRecurso in lectores)
         {
            if (!dc.ACC_LectorPersonas.Any(x => x.IDRecurso == idRecurso && x.IDPersona == ID))
               dc.ACC_LectorPersonas.InsertOnSubmit(new ACC_LectorPersona { IDRecurso = idRecurso, IDPersona = ID });
            if (!dc.ACC_LectorTandaLectores.Any(x => x.IDRecurso == idRecurso && x.IDPersona == ID && !x.Procesado))
               dc.ACC_LectorTandaLectores.InsertOnSubmit(new ACC_LectorTandaLectores { IDRecurso = idRecurso, IDPersona = ID, Fecha = DateTime.Now });
         }
      }

      /// <summary>Devuelve otra persona que tenga el teléfono indicado en cualquiera de sus teléfonos, o null</summary>
      public PAC_Persona ValidarTelefonoParaAccesos(BDDataContext dc, string telefono)
      {
         if (string.IsNullOrWhiteSpace(telefono))
            return null;
         string t = telefono.Trim();
         return dc.PAC_Personas.FirstOrDefault(p => p.ID != ID &&
            (p.TelefonoFijo == t || p.TelefonoMovil == t || p.TelefonoTrabajo == t || p.TelefonoAdicional == t));
      }
   }

   public partial class CLI_Cliente : EntidadBD
   {
      public int ID { get; set; }

      [Association(ThisKey = "ID", IsForeignKey = true)]
      public PAC_Persona PAC_Persona { get { return LeerReferencia<PAC_Persona>(nameof(PAC_Persona)); } set { FijarReferencia(nameof(PAC_Persona), value); } }
   }

   public partial class TRA_Trabajador : EntidadBD
   {
      public int ID { get; set; }

      [Association(ThisKey = "ID", IsForeignKey = true)]
      public PAC_Persona PAC_Persona { get { return LeerReferencia<PAC_Persona>(nameof(PAC_Persona)); } set { FijarReferencia(nameof(PAC_Persona), value); } }
      [Association(OtherKey = "IDTrabajador")]
      public EntitySet<PREA_Grupo_Trabajador> PREA_Grupo_Trabajadors { get { return Coleccion<PREA_Grupo_Trabajador>(nameof(PREA_Grupo_Trabajadors)); } }
   }

   public partial class PAC_Calendario : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
   }

   public partial class PAC_Imagen : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public byte[] Imagen { get; set; }

      /// <summary>Imagen guardada en la fila, o null si no tiene</summary>
      public Image LeerImagen()
      {
         if (Imagen == null || Imagen.Length == 0)
            return null;
         using (var ms = new MemoryStream(Imagen))
            return new Bitmap(Image.FromStream(ms));
      }
   }

   public partial class MIG_Migracion : EntidadBD
   {
      public int ID { get; set; }
      public string Tabla { get; set; }
      public int? IDQualeto { get; set; }
      public string IDOrigen { get; set; }
   }

   public partial class SPEC_Persona : EntidadBD
   {
      public int ID { get; set; }
      public int IDPersona { get; set; }
      public int IDPersonaSPEC { get; set; }
      public bool SolicitarEnroll { get; set; }
   }

   #endregion

   #region Presencia

   public partial class PREA_Grupo : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public int? IDPadre { get; set; }

      [Association(OtherKey = "IDGrupo")]
      public EntitySet<PREA_Grupo_Trabajador> PREA_Grupo_Trabajadors { get { return Coleccion<PREA_Grupo_Trabajador>(nameof(PREA_Grupo_Trabajadors)); } }

      /// <summary>Marca para borrar el grupo y sus trabajadores asignados</summary>
      public void EliminarDeBD(BDDataContext dc)
      {
         foreach (PREA_Grupo_Trabajador gt in PREA_Grupo_Trabajadors.ToList())
            dc.PREA_Grupo_Trabajadors.DeleteOnSubmit(gt);
         dc.PREA_Grupos.DeleteOnSubmit(this);
      }
   }

   public partial class PREA_Grupo_Trabajador : EntidadBD
   {
      public int ID { get; set; }
      public int? IDGrupo { get; set; }
      public int IDTrabajador { get; set; }
      public bool EsResponsable { get; set; }

      [Association(ThisKey = "IDGrupo", IsForeignKey = true)]
      public PREA_Grupo PREA_Grupo { get { return LeerReferencia<PREA_Grupo>(nameof(PREA_Grupo)); } set { FijarReferencia(nameof(PREA_Grupo), value); } }
      [Association(ThisKey = "IDTrabajador", IsForeignKey = true)]
      public TRA_Trabajador TRA_Trabajador { get { return LeerReferencia<TRA_Trabajador>(nameof(TRA_Trabajador)); } set { FijarReferencia(nameof(TRA_Trabajador), value); } }
   }

   #endregion

   #region Recursos

   public partial class REC_Recurso : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Descripcion { get; set; }
      public string NSerie { get; set; }
      public int IDTipoRecurso { get; set; }
      public int? IDZona { get; set; }
      public int? IDPersona { get; set; }
      public string Configuracion { get; set; }

      [Association(ThisKey = "IDTipoRecurso", IsForeignKey = true)]
      public REC_TipoRecurso REC_TipoRecurso { get { return LeerReferencia<REC_TipoRecurso>(nameof(REC_TipoRecurso)); } set { FijarReferencia(nameof(REC_TipoRecurso), value); } }
      [Association(ThisKey = "IDZona", IsForeignKey = true)]
      public PLA_Zona PLA_Zona { get { return LeerReferencia<PLA_Zona>(nameof(PLA_Zona)); } set { FijarReferencia(nameof(PLA_Zona), value); } }
      [Association(ThisKey = "IDPersona", IsForeignKey = true)]
      public PAC_Persona PAC_Persona { get { return LeerReferencia<PAC_Persona>(nameof(PAC_Persona)); } set { FijarReferencia(nameof(PAC_Persona), value); } }
      [Association(OtherKey = "IDRecurso")]
      public EntitySet<ACC_Perfil_Recurso> ACC_Perfil_Recursos { get { return Coleccion<ACC_Perfil_Recurso>(nameof(ACC_Perfil_Recursos)); } }
      [Association(OtherKey = "IDRecurso")]
      public EntitySet<ACC_Ruta_Recurso> ACC_Ruta_Recursos { get { return Coleccion<ACC_Ruta_Recurso>(nameof(ACC_Ruta_Recursos)); } }
   }

   public partial class REC_TipoRecurso : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Referencia { get; set; }
      public int? IDImagen { get; set; }

      [Association(ThisKey = "IDImagen", IsForeignKey = true)]
      public PAC_Imagen PAC_Imagen { get { return LeerReferencia<PAC_Imagen>(nameof(PAC_Imagen)); } set { FijarReferencia(nameof(PAC_Imagen), value); } }
   }

   public partial class PGT_Modulo : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Configuracion { get; set; }
   }

   #endregion

   #region Planos y zonas

   public partial class PLA_Zona : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Descripcion { get; set; }
      public int? IDPadre { get; set; }
      public int IDTipoZona { get; set; }
      public int? IDPlaza { get; set; }
      public int? IDImagen { get; set; }
      public bool EsPlano { get; set; }
      public int Posicion { get; set; }

      /// <summary>Zona padre (el árbol de zonas enlaza por este nombre)</summary>
      [Association(ThisKey = "IDPadre", IsForeignKey = true)]
      public PLA_Zona IDPadrePLA_Zona { get { return LeerReferencia<PLA_Zona>(nameof(IDPadrePLA_Zona)); } set { FijarReferencia(nameof(IDPadrePLA_Zona), value); } }
      [Association(OtherKey = "IDPadre")]
      public EntitySet<PLA_Zona> PLA_Zonas { get { return Coleccion<PLA_Zona>(nameof(PLA_Zonas)); } }
      [Association(ThisKey = "IDTipoZona", IsForeignKey = true)]
      public PLA_TipoZona PLA_TipoZona { get { return LeerReferencia<PLA_TipoZona>(nameof(PLA_TipoZona)); } set { FijarReferencia(nameof(PLA_TipoZona), value); } }
      [Association(ThisKey = "IDPlaza", IsForeignKey = true)]
      public PLA_Plaza PLA_Plaza { get { return LeerReferencia<PLA_Plaza>(nameof(PLA_Plaza)); } set { FijarReferencia(nameof(PLA_Plaza), value); } }
      [Association(ThisKey = "IDImagen", IsForeignKey = true)]
      public PAC_Imagen PAC_Imagen { get { return LeerReferencia<PAC_Imagen>(nameof(PAC_Imagen)); } set { FijarReferencia(nameof(PAC_Imagen), value); } }
      [Association(OtherKey = "IDZona")]
      public EntitySet<REC_Recurso> REC_Recursos { get { return Coleccion<REC_Recurso>(nameof(REC_Recursos)); } }
   }

   public partial class PLA_TipoZona : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Color { get; set; }
      public int? IDImagen { get; set; }
      public int? IDTipoPlaza { get; set; }

      [Association(ThisKey = "IDImagen", IsForeignKey = true)]
      public PAC_Imagen PAC_Imagen { get { return LeerReferencia<PAC_Imagen>(nameof(PAC_Imagen)); } set { FijarReferencia(nameof(PAC_Imagen), value); } }
      [Association(ThisKey = "IDTipoPlaza", IsForeignKey = true)]
      public PLA_TipoPlaza PLA_TipoPlaza { get { return LeerReferencia<PLA_TipoPlaza>(nameof(PLA_TipoPlaza)); } set { FijarReferencia(nameof(PLA_TipoPlaza), value); } }
   }

   public partial class PLA_Plaza : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
      public string Descripcion { get; set; }
      public int? IDTipoPlaza { get; set; }

      [Association(ThisKey = "IDTipoPlaza", IsForeignKey = true)]
      public PLA_TipoPlaza PLA_TipoPlaza { get { return LeerReferencia<PLA_TipoPlaza>(nameof(PLA_TipoPlaza)); } set { FijarReferencia(nameof(PLA_TipoPlaza), value); } }
   }

   public partial class PLA_TipoPlaza : EntidadBD
   {
      public int ID { get; set; }
      public string Nombre { get; set; }
   }

   #endregion
}
