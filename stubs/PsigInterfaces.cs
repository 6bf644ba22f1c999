// Stand-in de PsigInterfaces, del programa mayor que no está aquí: solo lo que llama src/Utiles.cs.
using System;

namespace PsigInterfaces
{
    /// <summary>
    /// Valores de un registro de auditoría, en el orden dado.
    /// </summary>
    public class AuditParametros
    {
        public object[] Valores { get; }

        public AuditParametros(params object[] pValores)
        {
            Valores = pValores;
        }
    }

    public static class ConstantesLog
    {
        public const String DEBUG = "DEBUG";
    }
}
