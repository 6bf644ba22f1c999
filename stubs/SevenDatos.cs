// Stand-in de SevenDatos, del programa mayor que no está aquí. La base del motor del sistema es una carpeta
// (el "Data Source" de la cadena de conexión) con un archivo <Tabla>.txt por tabla: una fila por línea, los
// campos separados por tabuladores.
using System;
using System.Data.Common;
using System.IO;
using System.Linq;

namespace SevenDatos
{
    public static class TablaTexto
    {
        /// <summary>
        /// Obtiene la ruta del archivo de una tabla.
        /// </summary>
        public static String Ruta(String pConnectionString, String pTabla)
        {
            DbConnectionStringBuilder cadena = new DbConnectionStringBuilder { ConnectionString = pConnectionString };
            return Path.Combine((String)cadena["Data Source"], pTabla + ".txt");
        }

        /// <summary>
        /// Busca la primera fila cuyos primeros campos son la clave dada, o null.
        /// </summary>
        public static String[] Buscar(String pConnectionString, String pTabla, params String[] pClave)
        {
            return File.ReadAllLines(Ruta(pConnectionString, pTabla))
                .Select(linea => linea.Split('\t'))
                .FirstOrDefault(campos => campos.Length > pClave.Length && campos.Take(pClave.Length).SequenceEqual(pClave));
        }
    }

    public class Empresa
    {
        public long IdEmpresa { get; set; }
        public bool TrabajaEnSeven { get; set; }
        public String FullClassNameMotor { get; set; }
    }

    public class Usuario
    {
        public long IdUsuario { get; set; }
        public String Cultura { get; set; }
        public String Email { get; set; }
    }
}
