// Sustituto (stand-in) del contexto de datos LINQ to SQL de BD (BDDataContext y sus tablas) sobre MariaDB con
// MySqlConnector: identidad por clave, lectura de la base de datos en cada enumeración, SubmitChanges en una transacción.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using MySqlConnector;

namespace BD
{
   public partial class BDDataContext : IDisposable
   {
      #region Conexión
      /// <summary>Cadena de conexión: variable de entorno ACCESOS_BD, si no la cadena "BD" del fichero de configuración
      /// del ejecutable, si no MariaDB local</summary>
      public static string CadenaConexion
      {
         get
         {
            string cadena = Environment.GetEnvironmentVariable("ACCESOS_BD");
            if (string.IsNullOrEmpty(cadena))
               cadena = ConfigurationManager.ConnectionStrings["BD"]?.ConnectionString;
            if (string.IsNullOrEmpty(cadena))
               cadena = "Server=127.0.0.1;Port=3306;Database=controlaccesos;User ID=accesos;Password=accesos;";
            return cadena;
         }
      }

      private static MySqlCommand CrearComando(MySqlConnection conexion, string sql, object[] valores)
      {
         var cmd = new MySqlCommand(sql, conexion);
         for (int i = 0; i < valores.Length; i++)
            cmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
         return cmd;
      }

      /// <summary>Ejecuta una consulta con parámetros @p0, @p1... y devuelve el primer valor</summary>
      public static object EjecutarEscalar(string sql, params object[] valores)
      {
         using (var conexion = new MySqlConnection(CadenaConexion))
         {
            conexion.Open();
            using (var cmd = CrearComando(conexion, sql, valores))
               return cmd.ExecuteScalar();
         }
      }

      /// <summary>Como DataContext.ExecuteQuery: la consulta con sus valores {0}, {1}... pasados como parámetros; devuelve
      /// el primer valor de cada fila</summary>
      public IEnumerable<T> ExecuteQuery<T>(string consulta, params object[] valores)
      {
         // Only the first column of each row is converted to T, whereas LINQ to SQL's ExecuteQuery
         // maps the result columns onto T's members by name when T is a class with such members.
         string sql = System.Text.RegularExpressions.Regex.Replace(consulta, @"\{(\d+)\}", "@p$1");
         var resultado = new List<T>();
         using (var conexion = new MySqlConnection(CadenaConexion))
         {
            conexion.Open();
            using (var cmd = CrearComando(conexion, sql, valores))
            using (var lector = cmd.ExecuteReader())
               while (lector.Read())
                  resultado.Add((T)Convertir(lector.GetValue(0), typeof(T)));
         }
         return resultado;
      }
      #endregion

      #region Tablas
      private readonly Dictionary<Type, object> _Tablas = new Dictionary<Type, object>();

      private Tabla<T> Tabla<T>() where T : EntidadBD, new()
      {
         object t;
         if (!_Tablas.TryGetValue(typeof(T), out t))
            _Tablas[typeof(T)] = t = new Tabla<T>(this);
         return (Tabla<T>)t;
      }

      public Tabla<ACC_Perfil> ACC_Perfils { get { return Tabla<ACC_Perfil>(); } }
      public Tabla<ACC_Perfil_Recurso> ACC_Perfil_Recursos { get { return Tabla<ACC_Perfil_Recurso>(); } }
      public Tabla<ACC_Persona> ACC_Personas { get { return Tabla<ACC_Persona>(); } }
      public Tabla<ACC_Ruta> ACC_Rutas { get { return Tabla<ACC_Ruta>(); } }
      public Tabla<ACC_Ruta_Recurso> ACC_Ruta_Recursos { get { return Tabla<ACC_Ruta_Recurso>(); } }
      public Tabla<ACC_TipoRecursoLector> ACC_TipoRecursoLectors { get { return Tabla<ACC_TipoRecursoLector>(); } }
      public Tabla<ACC_LectorPersona> ACC_LectorPersonas { get { return Tabla<ACC_LectorPersona>(); } }
      public Tabla<ACC_LectorTandaLectores> ACC_LectorTandaLectores { get { return Tabla<ACC_LectorTandaLectores>(); } }
      public Tabla<PAC_Persona> PAC_Personas { get { return Tabla<PAC_Persona>(); } }
      public Tabla<PAC_Calendario> PAC_Calendarios { get { return Tabla<PAC_Calendario>(); } }
      public Tabla<MIG_Migracion> MIG_Migracions { get { return Tabla<MIG_Migracion>(); } }
      public Tabla<SPEC_Persona> SPEC_Personas { get { return Tabla<SPEC_Persona>(); } }
      public Tabla<PREA_Grupo> PREA_Grupos { get { return Tabla<PREA_Grupo>(); } }
      public Tabla<PREA_Grupo_Trabajador> PREA_Grupo_Trabajadors { get { return Tabla<PREA_Grupo_Trabajador>(); } }
      public Tabla<REC_Recurso> REC_Recursos { get { return Tabla<REC_Recurso>(); } }
      public Tabla<PGT_Modulo> PGT_Modulos { get { return Tabla<PGT_Modulo>(); } }
      public Tabla<PLA_Zona> PLA_Zonas { get { return Tabla<PLA_Zona>(); } }
      public Tabla<PLA_TipoZona> PLA_TipoZonas { get { return Tabla<PLA_TipoZona>(); } }
      #endregion

      #region Seguimiento
      /// <summary>Opciones de carga: se guardan; la carga de referencias y colecciones es siempre bajo demanda</summary>
      public System.Data.Linq.DataLoadOptions LoadOptions { get; set; }

      /// <summary>Entidades leídas por este contexto, por tipo y clave</summary>
      private readonly Dictionary<Type, Dictionary<int, EntidadBD>> _Identidad = new Dictionary<Type, Dictionary<int, EntidadBD>>();
      private readonly List<EntidadBD> _Insertar = new List<EntidadBD>();
      private readonly List<EntidadBD> _Borrar = new List<EntidadBD>();

      internal void InsertarAlEnviar(EntidadBD e)
      {
         if (e.EsPersistida) return;
         _Borrar.Remove(e);
         if (!_Insertar.Contains(e)) _Insertar.Add(e);
         e._Contexto = this;
      }

      /// <summary>
      /// LINQ to SQL's DeleteOnSubmit throws InvalidOperationException for an entity the context
      /// has not attached, but this stub queues any entity. An entity that is still queued for
      /// insertion is simply removed from that queue.
      /// </summary>
      internal void BorrarAlEnviar(EntidadBD e)
      {
         if (_Insertar.Remove(e)) return;
         if (!_Borrar.Contains(e)) _Borrar.Add(e);
      }

      /// <summary>Lee las filas de la tabla que cumplen el filtro (SQL con parámetros @p0...) y devuelve para cada una la
      /// instancia que sigue este contexto (una fila ya seguida conserva sus valores en memoria)</summary>
      internal List<EntidadBD> Leer(Type tipo, string filtro, params object[] valores)
      {
         MetaTabla m = MetaTabla.De(tipo);
         var filas = new List<object[]>();
         using (var conexion = new MySqlConnection(CadenaConexion))
         {
            conexion.Open();
            // The table name is the class name, and the columns are every writable public property
            // without [Association]. LINQ to SQL takes both from the Table and Column mapping
            // attributes instead.
            string sql = "SELECT " + string.Join(", ", m.Columnas.Select(c => "`" + c.Name + "`")) + " FROM `" + m.Nombre + "`"
                       + (filtro == null ? "" : " WHERE " + filtro);
            using (var cmd = CrearComando(conexion, sql, valores))
            using (var lector = cmd.ExecuteReader())
            {
               while (lector.Read())
               {
                  var fila = new object[m.Columnas.Length];
                  lector.GetValues(fila);
                  filas.Add(fila);
               }
            }
         }
         Dictionary<int, EntidadBD> identidad;
         if (!_Identidad.TryGetValue(tipo, out identidad))
            _Identidad[tipo] = identidad = new Dictionary<int, EntidadBD>();
         int iClave = Array.IndexOf(m.Columnas, m.ColumnaClave);
         var resultado = new List<EntidadBD>();
         foreach (var fila in filas)
         {
            // Identity is keyed only by the ID column read as an int, whereas LINQ to SQL keys it
            // by the members marked IsPrimaryKey, whatever their type.
            int id = Convert.ToInt32(fila[iClave]);
            EntidadBD e;
            if (!identidad.TryGetValue(id, out e))
            {
               e = (EntidadBD)Activator.CreateInstance(tipo);
               e._Originales = new Dictionary<string, object>();
               for (int i = 0; i < m.Columnas.Length; i++)
               {
                  object v = Convertir(fila[i], m.Columnas[i].PropertyType);
                  m.Columnas[i].SetValue(e, v);
                  e._Originales[m.Columnas[i].Name] = v;
               }
               e._Contexto = this;
               identidad[id] = e;
            }
            resultado.Add(e);
         }
         return resultado;
      }

      private static object Convertir(object v, Type tipo)
      {
         if (v == null || v is DBNull) return null;
         Type t = Nullable.GetUnderlyingType(tipo) ?? tipo;
         return t.IsInstanceOfType(v) ? v : Convert.ChangeType(v, t);
      }

      internal EntidadBD CargarReferencia(EntidadBD e, MetaAsociacion a)
      {
         if (a.EsClaveAjena)
         {
            object fk = a.Columna.GetValue(e);
            if (fk == null) return null;
            Dictionary<int, EntidadBD> identidad;
            EntidadBD padre;
            if (_Identidad.TryGetValue(a.TipoOtro, out identidad) && identidad.TryGetValue(Convert.ToInt32(fk), out padre))
               return padre;
            return Leer(a.TipoOtro, "`ID` = @p0", fk).FirstOrDefault();
         }
         // Uno a uno por el otro extremo: la fila cuya clave ajena apunta a esta entidad
         string inversa = a.Inversa.Propiedad.Name;
         EntidadBD hijo = Leer(a.TipoOtro, "`" + a.Columna.Name + "` = @p0", e.Clave)
                  .FirstOrDefault(x => Convert.ToInt32(a.Columna.GetValue(x) ?? 0) == e.Clave && !(x._Referencias.ContainsKey(inversa) && x._Referencias[inversa] != e));
         if (hijo != null) hijo._Referencias[inversa] = e;
         return hijo;
      }
      #endregion

      #region Cambios
      private IEnumerable<EntidadBD> Seguidas { get { return _Identidad.Values.SelectMany(d => d.Values); } }

      /// <summary>Inserciones: las pedidas y las entidades nuevas alcanzables desde las seguidas; los padres primero</summary>
      private List<EntidadBD> CalcularInserciones(HashSet<EntidadBD> borrar)
      {
         var incluidas = new HashSet<EntidadBD>(_Insertar);
         var pendientes = new Queue<EntidadBD>(Seguidas.Where(x => !borrar.Contains(x)).Concat(_Insertar));
         while (pendientes.Count > 0)
         {
            EntidadBD e = pendientes.Dequeue();
            foreach (EntidadBD v in e._Vecinos.ToList())
            {
               if (v._Originales != null || v._Borrada || borrar.Contains(v) || incluidas.Contains(v) || !e.EstaEnlazadaCon(v) || v.TieneReferenciaObligatoriaQuitada())
                  continue;
               incluidas.Add(v);
               pendientes.Enqueue(v);
            }
         }
         return incluidas.Where(x => !x.TieneReferenciaObligatoriaQuitada() || _Insertar.Contains(x))
                         .OrderBy(x => MetaTabla.De(x.GetType()).CalcularNivel()).ToList();
      }

      private HashSet<EntidadBD> CalcularBorrados()
      {
         var borrar = new HashSet<EntidadBD>(_Borrar);
         foreach (EntidadBD e in Seguidas.Where(x => x.TieneReferenciaObligatoriaQuitada()))
            borrar.Add(e);
         return borrar;
      }

      private static List<string> ColumnasCambiadas(EntidadBD e)
      {
         return MetaTabla.De(e.GetType()).Columnas.Where(c => !Equals(c.GetValue(e), e._Originales[c.Name])
                   && !(c.GetValue(e) is byte[] b && e._Originales[c.Name] is byte[] o && b.SequenceEqual(o)))
                   .Select(c => c.Name).ToList();
      }

      public ConjuntoCambios GetChangeSet()
      {
         var borrar = CalcularBorrados();
         var insertar = CalcularInserciones(borrar);
         foreach (EntidadBD e in Seguidas) e.ActualizarClavesAjenas();
         return new ConjuntoCambios(insertar.Cast<object>().ToList(),
                                    Seguidas.Where(x => !borrar.Contains(x) && ColumnasCambiadas(x).Count > 0).Cast<object>().ToList(),
                                    borrar.Where(x => x._Originales != null).Cast<object>().ToList());
      }

      /// <summary>Escribe en una transacción las inserciones, actualizaciones y borrados pendientes</summary>
      public void SubmitChanges()
      {
         var borrar = CalcularBorrados();
         var insertar = CalcularInserciones(borrar);
         var actualizadas = new List<EntidadBD>();
         var generadas = new List<EntidadBD>();
         try
         {
            using (var conexion = new MySqlConnection(CadenaConexion))
            {
               conexion.Open();
               using (var tx = conexion.BeginTransaction())
               {
                  foreach (EntidadBD e in insertar)
                  {
                     e.ActualizarClavesAjenas();
                     MetaTabla m = MetaTabla.De(e.GetType());
                     var columnas = m.Columnas.Where(c => c != m.ColumnaClave || e.Clave != 0).ToList();
                     string sql = "INSERT INTO `" + m.Nombre + "` (" + string.Join(", ", columnas.Select(c => "`" + c.Name + "`")) + ") VALUES ("
                                + string.Join(", ", columnas.Select((c, i) => "@p" + i)) + ")";
                     using (var cmd = CrearComando(conexion, sql, columnas.Select(c => c.GetValue(e)).ToArray()))
                     {
                        cmd.Transaction = tx;
                        cmd.ExecuteNonQuery();
                        if (e.Clave == 0)
                        {
                           m.ColumnaClave.SetValue(e, (int)cmd.LastInsertedId);
                           generadas.Add(e);
                        }
                     }
                  }
                  foreach (EntidadBD e in Seguidas.Where(x => !borrar.Contains(x)).ToList())
                  {
                     e.ActualizarClavesAjenas();
                     var cambiadas = ColumnasCambiadas(e);
                     if (cambiadas.Count == 0) continue;
                     MetaTabla m = MetaTabla.De(e.GetType());
                     var valores = cambiadas.Select(c => m.Tipo.GetProperty(c).GetValue(e)).Concat(new object[] { e._Originales["ID"] }).ToArray();
                     // Rows are matched by ID alone and the affected-row count is not checked,
                     // here and in the DELETE below. LINQ to SQL also compares the original values
                     // of the UpdateCheck columns and throws ChangeConflictException when no row
                     // matches.
                     string sql = "UPDATE `" + m.Nombre + "` SET " + string.Join(", ", cambiadas.Select((c, i) => "`" + c + "` = @p" + i))
                                + " WHERE `ID` = @p" + cambiadas.Count;
                     using (var cmd = CrearComando(conexion, sql, valores))
                     {
                        cmd.Transaction = tx;
                        cmd.ExecuteNonQuery();
                     }
                     actualizadas.Add(e);
                  }
                  foreach (EntidadBD e in borrar.Where(x => x._Originales != null).OrderByDescending(x => MetaTabla.De(x.GetType()).CalcularNivel()))
                  {
                     using (var cmd = CrearComando(conexion, "DELETE FROM `" + MetaTabla.De(e.GetType()).Nombre + "` WHERE `ID` = @p0", new object[] { e._Originales["ID"] }))
                     {
                        cmd.Transaction = tx;
                        cmd.ExecuteNonQuery();
                     }
                  }
                  tx.Commit();
               }
            }
         }
         catch
         {
            // La transacción no se ha confirmado: las entidades nuevas vuelven a no tener ID y todo sigue pendiente
            foreach (EntidadBD e in insertar.Concat(Seguidas))
               e.RestablecerClavesAjenas(generadas);
            foreach (EntidadBD e in generadas)
               MetaTabla.De(e.GetType()).ColumnaClave.SetValue(e, 0);
            throw;
         }
         // Tras confirmar: las insertadas pasan a seguirse, las actualizadas toman sus valores como originales y las borradas se olvidan
         foreach (EntidadBD e in insertar.Concat(actualizadas))
         {
            MetaTabla m = MetaTabla.De(e.GetType());
            e._Originales = m.Columnas.ToDictionary(c => c.Name, c => c.GetValue(e));
            e._Contexto = this;
            Dictionary<int, EntidadBD> identidad;
            if (!_Identidad.TryGetValue(m.Tipo, out identidad))
               _Identidad[m.Tipo] = identidad = new Dictionary<int, EntidadBD>();
            identidad[e.Clave] = e;
         }
         foreach (EntidadBD e in borrar)
         {
            if (e._Originales != null && _Identidad.ContainsKey(e.GetType()))
               _Identidad[e.GetType()].Remove(Convert.ToInt32(e._Originales["ID"]));
            e._Originales = null;
            e._Borrada = true;
         }
         _Insertar.Clear();
         _Borrar.Clear();
      }

      /// <summary>
      /// The body is empty in this stub, so the context stays usable after Dispose. LINQ to SQL's
      /// DataContext throws ObjectDisposedException when it is used after Dispose.
      /// </summary>
      public void Dispose()
      {
      }
      #endregion
   }

   /// <summary>Cambios pendientes de un contexto (como ChangeSet de LINQ to SQL)</summary>
   public sealed class ConjuntoCambios
   {
      public ConjuntoCambios(IList<object> inserts, IList<object> updates, IList<object> deletes)
      {
         Inserts = inserts; Updates = updates; Deletes = deletes;
      }
      public IList<object> Inserts { get; private set; }
      public IList<object> Updates { get; private set; }
      public IList<object> Deletes { get; private set; }
   }

   /// <summary>Tabla de un contexto (como Table&lt;T&gt; de LINQ to SQL): cada enumeración lee la base de datos de nuevo;
   /// las consultas LINQ se evalúan en memoria sobre las filas leídas</summary>
   public sealed class Tabla<T> : IQueryable<T>, IOrderedQueryable<T>, System.ComponentModel.IListSource where T : EntidadBD, new()
   {
      private readonly BDDataContext _Contexto;

      internal Tabla(BDDataContext contexto) { _Contexto = contexto; }

      public void InsertOnSubmit(T entidad) { _Contexto.InsertarAlEnviar(entidad); }
      public void DeleteOnSubmit(T entidad) { _Contexto.BorrarAlEnviar(entidad); }

      public IEnumerator<T> GetEnumerator() { return _Contexto.Leer(typeof(T), null).Cast<T>().GetEnumerator(); }
      IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
      public Type ElementType { get { return typeof(T); } }
      public Expression Expression { get { return Expression.Constant(this); } }
      public IQueryProvider Provider { get { return ProveedorConsultas.Instancia; } }

      /// <summary>Enlace a datos (DataSource de listas y combos): las filas leídas ahora</summary>
      public IList GetList() { return this.ToList(); }
      public bool ContainsListCollection { get { return false; } }

      /// <summary>Filas leídas ahora de la base de datos, como IQueryable en memoria</summary>
      internal IQueryable LeerComoConsulta() { return this.ToList().AsQueryable(); }
   }

   #region Consultas en memoria
   /// <summary>Ejecuta las consultas LINQ sobre tablas: cada tabla de la expresión se sustituye por sus filas leídas en ese
   /// momento y la expresión se evalúa en memoria (LINQ to Objects)</summary>
   internal sealed class ProveedorConsultas : ExpressionVisitor, IQueryProvider
   {
      public static readonly ProveedorConsultas Instancia = new ProveedorConsultas();

      /// <summary>
      /// Each table in a query is replaced by all its rows, read at that moment, and the rest runs
      /// in LINQ to Objects. Filters and ordering are therefore never sent as SQL, and any .NET
      /// method is accepted, whereas LINQ to SQL translates the query and throws
      /// NotSupportedException for methods it cannot translate.
      /// </summary>
      protected override Expression VisitConstant(ConstantExpression c)
      {
         if (c.Value != null && c.Type.IsGenericType && c.Type.GetGenericTypeDefinition() == typeof(Tabla<>))
         {
            var filas = (IQueryable)c.Type.GetMethod("LeerComoConsulta", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c.Value, null);
            return Expression.Constant(filas, typeof(IQueryable<>).MakeGenericType(c.Type.GetGenericArguments()));
         }
         return c;
      }

      public IQueryable<TE> CreateQuery<TE>(Expression expresion) { return new Consulta<TE>(expresion); }
      public IQueryable CreateQuery(Expression expresion)
      {
         Type tipo = expresion.Type.GetInterfaces().Concat(new[] { expresion.Type })
                        .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
         return (IQueryable)Activator.CreateInstance(typeof(Consulta<>).MakeGenericType(tipo), expresion);
      }
      public TR Execute<TR>(Expression expresion) { return new object[0].AsQueryable().Provider.Execute<TR>(Visit(expresion)); }
      public object Execute(Expression expresion) { return new object[0].AsQueryable().Provider.Execute(Visit(expresion)); }
   }

   /// <summary>Consulta diferida sobre tablas: se evalúa de nuevo (leyendo la base de datos) en cada enumeración</summary>
   internal sealed class Consulta<T> : IOrderedQueryable<T>
   {
      public Consulta(Expression expresion) { Expression = expresion; }
      public Expression Expression { get; private set; }
      public Type ElementType { get { return typeof(T); } }
      public IQueryProvider Provider { get { return ProveedorConsultas.Instancia; } }
      public IEnumerator<T> GetEnumerator()
      {
         return new object[0].AsQueryable().Provider.CreateQuery<T>(ProveedorConsultas.Instancia.Visit(Expression)).GetEnumerator();
      }
      IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
   }
   #endregion
}
