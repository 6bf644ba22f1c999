// Stand-in de UtilAmbienteDeEjecucion, del programa mayor que no está aquí: solo lo que llama src/Utiles.cs.
using System;
using System.Diagnostics;
using System.IO;
using PsigInterfaces;
using SevenDatos;

namespace UtilAmbienteDeEjecucion
{
    /// <summary>
    /// Contexto de ejecución de una sesión y un usuario. En este stand-in es también su manejador de
    /// traducción y de auditoría.
    /// </summary>
    public class AmbienteDeEjecucion
    {
        public String ConnectionStringSistema { get; set; }
        public String FullClassNameMotorSistema { get; set; }
        public long IdSesion { get; set; }
        public Usuario Usuario { get; set; }
        public Empresa Empresa { get; set; }
        public String Concepto { get; set; }
        public String Accion { get; set; }
        public String Controlador { get; set; }
        public int NivelLogs { get; set; }
        public String TipoOrigenEjecucion { get; set; }
        public String OrigenEjecucion { get; set; }
        public String IP { get; set; }
        public String FullClassNameMotorEmpresa => Empresa?.FullClassNameMotor;
        public int IdProceso => Process.GetCurrentProcess().Id;
        public AmbienteDeEjecucion ManejadorTraduccion => this;
        public AmbienteDeEjecucion Audit => this;

        /// <summary>
        /// Obtiene el texto de un código en una cultura de la tabla Traducciones (Cultura, Codigo, Texto), o null.
        /// </summary>
        public String GetTraduccionCodigo(String pCultura, String pCodigo)
        {
            return TablaTexto.Buscar(ConnectionStringSistema, "Traducciones", pCultura, pCodigo)?[2];
        }

        /// <summary>
        /// Agrega el registro a la tabla Auditoria: una línea, sus valores separados por tabuladores, null vacío.
        /// </summary>
        public void Auditar(AuditParametros pParametros)
        {
            String linea = String.Join("\t", Array.ConvertAll(pParametros.Valores, valor => Convert.ToString(valor)));
            File.AppendAllText(TablaTexto.Ruta(ConnectionStringSistema, "Auditoria"), linea + Environment.NewLine);
        }
    }

    /// <summary>
    /// Construye el contexto de ejecución.
    /// </summary>
    public class FuncionesAuxiliares
    {
        /// <summary>
        /// Obtiene el contexto con el usuario de la tabla Usuarios (IdUsuario, Cultura, Email); lanza una
        /// excepción cuando no existe. Los dos indicadores son del programa mayor y aquí no se usan.
        /// </summary>
        public AmbienteDeEjecucion GetAmbienteDeEjecucion(String pConnectionStringSistema, String pFullClassNameMotorSistema, long pIdSesion, long pIdUsuario, Empresa pEmpresa, String pConcepto, String pAccion, String pControlador, int pNivelLog, bool pIndicador1, bool pIndicador2, String pTipoOrigenEjecucion, String pOrigenEjecucion, String pIP)
        {
            String[] fila = TablaTexto.Buscar(pConnectionStringSistema, "Usuarios", pIdUsuario.ToString())
                ?? throw new InvalidOperationException("No existe el usuario " + pIdUsuario);
            return new AmbienteDeEjecucion
            {
                ConnectionStringSistema = pConnectionStringSistema,
                FullClassNameMotorSistema = pFullClassNameMotorSistema,
                IdSesion = pIdSesion,
                Usuario = new Usuario { IdUsuario = pIdUsuario, Cultura = fila[1], Email = fila[2] },
                Empresa = pEmpresa,
                Concepto = pConcepto,
                Accion = pAccion,
                Controlador = pControlador,
                NivelLogs = pNivelLog,
                TipoOrigenEjecucion = pTipoOrigenEjecucion,
                OrigenEjecucion = pOrigenEjecucion,
                IP = pIP
            };
        }
    }
}
