// Sustituto (stand-in) de PAComun.ExtensionBD: lee y escribe las configuraciones de recursos (REC_Recurso) y
// módulos (PGT_Modulo), guardadas como XML (XmlSerializer) en la columna Configuracion de cada fila.
// El elemento raíz lleva el nombre de la clase y el atributo Tipo con su nombre completo y ensamblado.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using BD;

namespace PAComun
{
    public static class ExtensionBD
    {
        #region Recursos y módulos

        /// <summary>Configuración guardada en el recurso, o null si no tiene</summary>
        public static object LeerConfiguracion(this REC_Recurso recurso)
        {
            return DeserializarConfiguracion(recurso.Configuracion);
        }

        /// <summary>Configuración guardada en el módulo, o null si no tiene</summary>
        public static object LeerConfiguracion(this PGT_Modulo modulo)
        {
            return DeserializarConfiguracion(modulo.Configuracion);
        }

        /// <summary>Guarda la configuración en el recurso (se escribe en BD con SubmitChanges)</summary>
        public static void EscribirConfiguracion(this REC_Recurso recurso, object configuracion)
        {
            recurso.Configuracion = SerializarConfiguracion(configuracion);
        }

        /// <summary>Guarda la configuración en el módulo (se escribe en BD con SubmitChanges)</summary>
        public static void EscribirConfiguracion(this PGT_Modulo modulo, object configuracion)
        {
            modulo.Configuracion = SerializarConfiguracion(configuracion);
        }

        #endregion

        #region XML

        private const string AtributoTipo = "Tipo";

        private static string SerializarConfiguracion(object configuracion)
        {
            if (configuracion == null)
                return null;

            Type tipo = configuracion.GetType();
            XDocument documento = new XDocument();
            using (var escritor = documento.CreateWriter())
            {
                XmlSerializerNamespaces espacios = new XmlSerializerNamespaces();
                espacios.Add("", "");
                new XmlSerializer(tipo).Serialize(escritor, configuracion, espacios);
            }
            documento.Root.SetAttributeValue(AtributoTipo, tipo.FullName + ", " + tipo.Assembly.GetName().Name);
            return documento.Root.ToString(SaveOptions.DisableFormatting);
        }

        private static object DeserializarConfiguracion(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;

            XElement raiz = XElement.Parse(xml);
            string nombreTipo = (string)raiz.Attribute(AtributoTipo);
            Type tipo = nombreTipo != null ? Type.GetType(nombreTipo) : BuscarTipo(raiz.Name.LocalName);
            if (tipo == null)
                throw new InvalidOperationException("Tipo de configuración desconocido: " + (nombreTipo ?? raiz.Name.LocalName));

            raiz.Attribute(AtributoTipo)?.Remove();
            using (var lector = raiz.CreateReader())
            {
                return new XmlSerializer(tipo).Deserialize(lector);
            }
        }

        /// <summary>Clase pública con ese nombre entre los ensamblados cargados (XML escrito sin atributo Tipo)</summary>
        private static Type BuscarTipo(string nombre)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetExportedTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => t.Name == nombre && (t.FullName.StartsWith("PAComun.") || t.FullName.StartsWith("Servicio_Porteros2N.")));
        }

        #endregion
    }
}
