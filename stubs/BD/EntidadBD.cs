// Sustituto (stand-in) de la parte generada de las entidades LINQ to SQL de BD: seguimiento de cambios,
// referencias (EntityRef) y colecciones (EntitySet) sincronizadas en los dos extremos y cargadas bajo demanda.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;

namespace BD
{
   /// <summary>Base de todas las entidades de BD</summary>
   public abstract class EntidadBD
   {
      #region Estado
      /// <summary>Contexto que leyó o insertó la entidad</summary>
      internal BDDataContext _Contexto;
      /// <summary>Valores de las columnas tal como están en la base de datos (null: entidad nueva)</summary>
      internal Dictionary<string, object> _Originales;
      /// <summary>Fila ya borrada de la base de datos por SubmitChanges</summary>
      internal bool _Borrada;
      /// <summary>Referencias cargadas o asignadas, por nombre de propiedad</summary>
      internal readonly Dictionary<string, EntidadBD> _Referencias = new Dictionary<string, EntidadBD>();
      private readonly Dictionary<string, IList> _Colecciones = new Dictionary<string, IList>();
      /// <summary>Entidades que se han enlazado alguna vez con esta (para encontrar las nuevas alcanzables)</summary>
      internal readonly HashSet<EntidadBD> _Vecinos = new HashSet<EntidadBD>();
      private bool _EnSincronizacion;
      /// <summary>Colección que está añadiendo o quitando esta entidad (EntitySet no admite cambios desde onAdd/onRemove)</summary>
      private IList _ColeccionEnCurso;
      #endregion

      internal int Clave { get { return (int)MetaTabla.De(GetType()).ColumnaClave.GetValue(this); } }
      internal bool EsPersistida { get { return _Originales != null && _Contexto != null; } }

      #region Referencias
      protected T LeerReferencia<T>(string propiedad) where T : EntidadBD
      {
         EntidadBD valor;
         if (_Referencias.TryGetValue(propiedad, out valor))
            return (T)valor;
         if (!EsPersistida)
            return null;
         valor = _Contexto.CargarReferencia(this, MetaTabla.De(GetType()).Asociaciones[propiedad]);
         _Referencias[propiedad] = valor;
         return (T)valor;
      }

      protected void FijarReferencia<T>(string propiedad, T valor) where T : EntidadBD
      {
         MetaAsociacion a = MetaTabla.De(GetType()).Asociaciones[propiedad];
         T anterior = LeerReferencia<T>(propiedad);
         if (ReferenceEquals(anterior, valor))
         {
            _Referencias[propiedad] = valor;
            return;
         }
         _Referencias[propiedad] = valor;
         if (a.EsClaveAjena)
            a.Columna.SetValue(this, valor == null ? (a.Columna.PropertyType.IsValueType && Nullable.GetUnderlyingType(a.Columna.PropertyType) == null ? Activator.CreateInstance(a.Columna.PropertyType) : null) : (object)valor.Clave);
         if (anterior != null) Vincular(anterior);
         if (valor != null) Vincular(valor);
         if (a.Inversa == null)
            return;
         _EnSincronizacion = true;
         try
         {
            if (anterior != null)
               anterior.SincronizarInversa(a.Inversa, this, false);
            if (valor != null)
               valor.SincronizarInversa(a.Inversa, this, true);
         }
         finally { _EnSincronizacion = false; }
      }

      /// <summary>Pone o quita la entidad del otro extremo de una asociación (colección o referencia uno a uno)</summary>
      private void SincronizarInversa(MetaAsociacion a, EntidadBD otra, bool poner)
      {
         if (a.EsColeccion)
         {
            IList lista = ColeccionNoGenerica(a);
            if (ReferenceEquals(lista, otra._ColeccionEnCurso)) return;
            if (poner && !lista.Contains(otra)) lista.Add(otra);
            if (!poner && lista.Contains(otra)) lista.Remove(otra);
         }
         else if (poner)
         {
            // Uno a uno: la entidad que antes ocupaba este extremo deja de apuntar aquí
            EntidadBD previa, vuelta;
            if (_Referencias.TryGetValue(a.Propiedad.Name, out previa) && previa != null && previa != otra
                && previa._Referencias.TryGetValue(a.Inversa.Propiedad.Name, out vuelta) && vuelta == this)
               previa._Referencias[a.Inversa.Propiedad.Name] = null;
            _Referencias[a.Propiedad.Name] = otra;
            if (a.EsClaveAjena) a.Columna.SetValue(this, otra.Clave);
         }
         else
         {
            EntidadBD actual;
            bool apunta = _Referencias.TryGetValue(a.Propiedad.Name, out actual) ? actual == otra
                        : a.EsClaveAjena && Equals(Convert.ToInt32(a.Columna.GetValue(this) ?? 0), otra.Clave);
            if (!apunta) return;
            _Referencias[a.Propiedad.Name] = null;
            if (a.EsClaveAjena && Nullable.GetUnderlyingType(a.Columna.PropertyType) != null)
               a.Columna.SetValue(this, null);
         }
      }

      private void Vincular(EntidadBD otra)
      {
         _Vecinos.Add(otra);
         otra._Vecinos.Add(this);
      }

      /// <summary>Copia en las claves ajenas que aún valen 0 el ID de las entidades nuevas referenciadas (tras insertarlas)</summary>
      internal void ActualizarClavesAjenas()
      {
         foreach (MetaAsociacion a in MetaTabla.De(GetType()).Asociaciones.Values.Where(x => x.EsClaveAjena))
         {
            EntidadBD r;
            if (_Referencias.TryGetValue(a.Propiedad.Name, out r) && r != null && Equals(a.Columna.GetValue(this), 0))
               a.Columna.SetValue(this, r.Clave);
         }
      }

      /// <summary>Vuelve a 0 las claves ajenas que apuntan a entidades cuya inserción no se ha confirmado</summary>
      internal void RestablecerClavesAjenas(ICollection<EntidadBD> noInsertadas)
      {
         foreach (MetaAsociacion a in MetaTabla.De(GetType()).Asociaciones.Values.Where(x => x.EsClaveAjena))
         {
            EntidadBD r;
            if (_Referencias.TryGetValue(a.Propiedad.Name, out r) && r != null && noInsertadas.Contains(r))
               a.Columna.SetValue(this, 0);
         }
      }

      /// <summary>Entidad enlazada actualmente con esta por alguna referencia, en uno u otro sentido</summary>
      internal bool EstaEnlazadaCon(EntidadBD otra)
      {
         return _Referencias.Values.Contains(otra) || otra._Referencias.Values.Contains(this);
      }

      /// <summary>Alguna referencia con DeleteOnNull se ha puesto a null</summary>
      internal bool TieneReferenciaObligatoriaQuitada()
      {
         EntidadBD r;
         return MetaTabla.De(GetType()).Asociaciones.Values.Any(a => a.BorrarSiNulo && _Referencias.TryGetValue(a.Propiedad.Name, out r) && r == null);
      }
      #endregion

      #region Colecciones
      protected EntitySet<T> Coleccion<T>(string propiedad) where T : EntidadBD
      {
         return (EntitySet<T>)ColeccionNoGenerica(MetaTabla.De(GetType()).Asociaciones[propiedad]);
      }

      private IList ColeccionNoGenerica(MetaAsociacion a)
      {
         IList lista;
         if (_Colecciones.TryGetValue(a.Propiedad.Name, out lista))
            return lista;
         lista = (IList)typeof(EntidadBD).GetMethod(nameof(CrearColeccion), BindingFlags.NonPublic | BindingFlags.Instance)
                                .MakeGenericMethod(a.TipoOtro).Invoke(this, new object[] { a });
         _Colecciones[a.Propiedad.Name] = lista;
         return lista;
      }

      private EntitySet<T> CrearColeccion<T>(MetaAsociacion a) where T : EntidadBD
      {
         string inversa = a.Inversa.Propiedad.Name;
         bool cargando = false;
         EntitySet<T> conjunto = null;
         Action<T, EntidadBD> fijar = (hijo, padre) =>
         {
            if (cargando || hijo._EnSincronizacion) return;
            hijo._ColeccionEnCurso = conjunto;
            try { hijo.FijarReferencia(inversa, padre); }
            finally { hijo._ColeccionEnCurso = null; }
         };
         conjunto = new EntitySet<T>(hijo => fijar(hijo, this), hijo => { if (hijo.LeerReferencia<EntidadBD>(inversa) == this) fijar(hijo, null); });
         if (EsPersistida)
         {
            // Carga bajo demanda: los hijos de la base de datos cuya clave ajena en memoria sigue apuntando a esta entidad
            cargando = true;
            try
            {
               object id = Clave;
               foreach (T hijo in _Contexto.Leer(typeof(T), "`" + a.Columna.Name + "` = @p0", id).Cast<T>())
               {
                  if (Equals(Convert.ToInt32(a.Columna.GetValue(hijo) ?? 0), id) && !conjunto.Contains(hijo))
                  {
                     conjunto.Add(hijo);
                     if (!hijo._Referencias.ContainsKey(inversa))
                        hijo._Referencias[inversa] = this;
                  }
               }
            }
            finally { cargando = false; }
         }
         return conjunto;
      }
      #endregion
   }

   #region Metadatos
   /// <summary>Asociación entre dos entidades, leída del [Association] de la propiedad</summary>
   internal class MetaAsociacion
   {
      public PropertyInfo Propiedad;
      public Type TipoOtro;
      public bool EsColeccion;
      public bool EsClaveAjena;
      public bool BorrarSiNulo;
      /// <summary>Columna de clave ajena: en esta entidad si EsClaveAjena, si no en la otra</summary>
      public PropertyInfo Columna;
      public MetaAsociacion Inversa;
   }

   /// <summary>Tabla de una entidad: nombre (el de la clase), columnas (propiedades simples) y asociaciones</summary>
   internal class MetaTabla
   {
      private static readonly Dictionary<Type, MetaTabla> _Tablas = new Dictionary<Type, MetaTabla>();

      public Type Tipo;
      public string Nombre;
      public PropertyInfo[] Columnas;
      public PropertyInfo ColumnaClave;
      public Dictionary<string, MetaAsociacion> Asociaciones = new Dictionary<string, MetaAsociacion>();
      /// <summary>Profundidad en el grafo de claves ajenas: los padres antes que los hijos</summary>
      public int Nivel = -1;

      public static MetaTabla De(Type tipo)
      {
         lock (_Tablas)
         {
            MetaTabla m;
            if (_Tablas.TryGetValue(tipo, out m))
               return m;
            m = new MetaTabla { Tipo = tipo, Nombre = tipo.Name };
            _Tablas[tipo] = m;
            var props = tipo.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            m.Columnas = props.Where(p => p.CanWrite && p.GetCustomAttribute<AssociationAttribute>() == null).ToArray();
            m.ColumnaClave = tipo.GetProperty("ID");
            foreach (var p in props)
            {
               var at = p.GetCustomAttribute<AssociationAttribute>();
               if (at == null) continue;
               var a = new MetaAsociacion { Propiedad = p, EsClaveAjena = at.IsForeignKey, BorrarSiNulo = at.DeleteOnNull };
               a.EsColeccion = p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(EntitySet<>);
               a.TipoOtro = a.EsColeccion ? p.PropertyType.GetGenericArguments()[0] : p.PropertyType;
               a.Columna = a.EsClaveAjena ? tipo.GetProperty(at.ThisKey) : a.TipoOtro.GetProperty(at.OtherKey);
               m.Asociaciones[p.Name] = a;
            }
            foreach (var a in m.Asociaciones.Values)
            {
               var otra = a.TipoOtro == tipo ? m : De(a.TipoOtro);
               a.Inversa = otra.Asociaciones.Values.FirstOrDefault(x => x != a && x.TipoOtro == tipo && x.Columna == a.Columna && x.EsClaveAjena != a.EsClaveAjena);
            }
            return m;
         }
      }

      public int CalcularNivel()
      {
         if (Nivel >= 0) return Nivel;
         Nivel = 0;
         Nivel = Asociaciones.Values.Where(a => a.EsClaveAjena && a.TipoOtro != Tipo && a.Columna != ColumnaClave).Select(a => De(a.TipoOtro).CalcularNivel() + 1)
                             .DefaultIfEmpty(0).Max();
         // CLI_Cliente y TRA_Trabajador: la clave es a la vez clave ajena de la persona
         if (Asociaciones.Values.Any(a => a.EsClaveAjena && a.Columna == ColumnaClave))
            Nivel = Math.Max(Nivel, Asociaciones.Values.Where(a => a.EsClaveAjena && a.Columna == ColumnaClave).Max(a => De(a.TipoOtro).CalcularNivel() + 1));
         return Nivel;
      }
   }
   #endregion
}
