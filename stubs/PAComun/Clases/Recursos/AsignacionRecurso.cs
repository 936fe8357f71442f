// Sustituto (stand-in) de PAComun.Clases.Recursos.AsignacionRecurso: asigna un recurso (p. ej. una tarjeta MiFare)
// a una persona en REC_Recurso.IDPersona.
using BD;

namespace PAComun.Clases.Recursos
{
    public static class AsignacionRecurso
    {
        /// <summary>Da el recurso a la persona; se guarda con el SubmitChanges del contexto de ambos. El esquema no
        /// tiene histórico de asignaciones de recursos, así que guardarHistorico no escribe nada más.</summary>
        public static void AsignarRecursoPersona(REC_Recurso recurso, PAC_Persona persona, bool guardarHistorico)
        {
            recurso.PAC_Persona = persona;
        }
    }
}
