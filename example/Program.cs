using System;
using UtilesAudit;

namespace Ejemplo
{
    /// <summary>
    /// Audita un error con los argumentos: cadena de conexión, id de usuario, id de empresa (vacío si no hay),
    /// código del mensaje y mensaje.
    /// </summary>
    public static class Program
    {
        public static void Main(String[] pArgumentos)
        {
            long? idEmpresa = pArgumentos[2] == "" ? (long?)null : long.Parse(pArgumentos[2]);
            Utiles.AuditarError("Ejemplo", "Main", pArgumentos[4], "Error de ejemplo", idEmpresa, pArgumentos[0], "MotorSistemaTexto", 1, long.Parse(pArgumentos[1]), 1, null, "Error", pArgumentos[3], UtilesNombresArchivos.ManejadorPermisos);
        }
    }
}
