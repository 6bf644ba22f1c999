// Stand-in de SevenAuthComponente, del programa mayor que no está aquí: solo lo que llama src/Utiles.cs.
using System;
using SevenDatos;

namespace SevenAuthComponente
{
    public class ComponenteEmpresa
    {
        private readonly String connectionString;

        public ComponenteEmpresa(String pConnectionString)
        {
            connectionString = pConnectionString;
        }

        /// <summary>
        /// Obtiene la empresa de la tabla Empresas (IdEmpresa, TrabajaEnSeven, motor), o null.
        /// </summary>
        public Empresa EmpresaGet(long pIdEmpresa)
        {
            String[] fila = TablaTexto.Buscar(connectionString, "Empresas", pIdEmpresa.ToString());
            if (fila == null)
                return null;
            return new Empresa { IdEmpresa = pIdEmpresa, TrabajaEnSeven = bool.Parse(fila[1]), FullClassNameMotor = fila[2] };
        }
    }
}
