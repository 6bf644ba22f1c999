using System;
using System.IO;
using SevenAuthComponente;
using PsigInterfaces;
using SevenDatos;
using UtilAmbienteDeEjecucion;
using UtilesGenerales;

namespace UtilesAudit
{
    /// <summary>
    /// Records errors in the audit log and, if that fails, in a daily text file.
    /// </summary>
    public static class Utiles
    {

        /// <summary>
        /// Audita un error genérico que ocurrió durante la ejecución de los componentes.
        /// </summary>
        /// <param name="pEntidadBase">El nombre de la entidad que estaba siendo procesada en el momento del error.</param>
        /// <param name="pProceso">El proceso que explota la excepción.</param>
        /// <param name="pMensaje">Mensaje visible por todos que explota la excepción.</param>
        /// <param name="pMensajeInterno">Mensaje visible que explota la excepción.</param>
        /// <param name="pIdEmpresa">El identificador de la empresa. Es opcional. La auditoría se hace contra el motor del sistema.</param>
        /// <param name="pConnectionStringSistema">Conexión al motor de sistema</param>
        /// <param name="pFullClassNameLockMotorSistema">FullClassName del motor de sistema.</param>
        /// <param name="pIdSesion">IdSesion</param>
        /// <param name="pIdUsuario">IdUsuario</param>
        /// <param name="pNivelLog">Nivel de log</param>
        /// <param name="pTerminalPsig">Nombre de la terminal</param>
        /// <param name="pTipoMensaje">Tipo de Mensaje a Mostrar</param>
        /// <param name="pCodigoMensaje">Código del Mensaje</param>
        /// <param name="pNombreArchivo">Nombre del archivo en el cual se grabará la traza en caso que falle la auditoría.</param>
        public static void AuditarError(string pEntidadBase, string pProceso, string pMensaje, string pMensajeInterno, long? pIdEmpresa, string pConnectionStringSistema, string pFullClassNameLockMotorSistema, long pIdSesion, long pIdUsuario, int pNivelLog, String pTerminalPsig, string pTipoMensaje, string pCodigoMensaje, string pNombreArchivo)
        {
            try
            {
                FuncionesAuxiliares funcAux = new FuncionesAuxiliares();
                ComponenteEmpresa comp = new ComponenteEmpresa(pConnectionStringSistema);
                Empresa emp = null;
                // Without a company id the context is built with a null company, and auditing
                // still goes through the system engine.
                if (pIdEmpresa.HasValue)
                    emp = comp.EmpresaGet(pIdEmpresa.Value);
                String strIP = UtilesGral.GetIPString();
                // Builds the execution context for the given session and user, with the fixed
                // module name "Psig6Interoperabilidad" and the local IP as its origin.
                AmbienteDeEjecucion ambEjec = funcAux.GetAmbienteDeEjecucion(pConnectionStringSistema, pFullClassNameLockMotorSistema, pIdSesion, pIdUsuario, emp, "Psig6Interoperabilidad", "ManejadorPermisos", null, pNivelLog, true, true, "Psig6Interoperabilidad", "Psig6Interoperabilidad", strIP);
                // Company id falls back to -1 when no company was loaded, and the translated
                // message is requested only when a company exists and works in Seven; otherwise it
                // is passed as null.
                AuditParametros aud = new AuditParametros(pEntidadBase, "No aplica", pProceso, pProceso, pTipoMensaje, pCodigoMensaje, pEntidadBase, pMensaje, pMensajeInterno, 0, ambEjec.Usuario.Cultura, ConstantesLog.DEBUG, String.IsNullOrEmpty(pTerminalPsig) ? UtilesGral.GetTerminal() : pTerminalPsig, ambEjec.Concepto, ambEjec.Accion, ambEjec.Empresa != null ? ambEjec.Empresa.IdEmpresa : -1, ambEjec.ConnectionStringSistema, ambEjec.IdProceso, ambEjec.NivelLogs, ambEjec.Empresa != null && ambEjec.Empresa.TrabajaEnSeven ? ambEjec.ManejadorTraduccion.GetTraduccionCodigo(ambEjec.Usuario.Cultura, pCodigoMensaje) : null, ambEjec.IP, ambEjec.TipoOrigenEjecucion, ambEjec.OrigenEjecucion, ambEjec.Controlador, ambEjec.Usuario.Email, ambEjec.FullClassNameMotorSistema, ambEjec.FullClassNameMotorEmpresa, ambEjec.Usuario.IdUsuario, ambEjec.IdSesion);
                ambEjec.Audit.Auditar(aud);
            }
            catch (Exception ex)
            {
                // Any failure while building the context or auditing ends here, so the original
                // error is still recorded in a text file instead of being lost.
                ErrorAlAuditarError(ex, pEntidadBase, pProceso, pMensaje, pMensajeInterno, pIdEmpresa, pNombreArchivo);
            }
        }

        /// <summary>
        /// Traza el error cuando falla la auditoría de un error determinado
        /// </summary>
        /// <param name="pEx">La excepción en la auditoría del error.</param>
        /// <param name="pNombreArchivo">Nombre del archivo en el que se trazará el error.</param>
        /// <param name="pEntidadBase">Entidad que se está procesando.</param>
        /// <param name="pMensaje">Mensaje que explotó la excepción.</param>
        /// <param name="pMensajeInterno">Mensaje para el Programador en caso de excepción.</param>
        /// <param name="pIdEmpresa">Identificador de la empresa. Es opcional.</param>
        /// <param name="pProceso">Nombre del proceso que falla</param>
        private static void ErrorAlAuditarError(Exception pEx, String pEntidadBase, String pProceso, String pMensaje, String pMensajeInterno, Int64? pIdEmpresa, String pNombreArchivo)
        {
            // Opened in append mode, so repeated failures on the same day accumulate in one file.
            // An exception thrown while writing is not caught here and reaches the caller of
            // AuditarError.
            using (StreamWriter stream = new StreamWriter(GetFileToTrace(pNombreArchivo), true))
            {
                DateTime now = DateTime.Now;
                // The company id is written as an empty field when it is null. The timestamp uses
                // local time.
                stream.WriteLine("{0} : {1}  {2}  {3}  {4}  {5} \n Excepción: {6} \n Stacktrace: {7}", now.ToString("yyyy/MM/dd HH:mm:ss"), pEntidadBase, pProceso, pMensaje, pMensajeInterno, pIdEmpresa, UtilesGral.GetWholeMessage(pEx), pEx.StackTrace);
            }
        }

        /// <summary>
        /// Obtiene el nombre completo del archivo en el que se trazará el error.
        /// </summary>
        /// <param name="pNombreArchivo">Nombre del archivo.</param>
        /// <returns>El nombre completo del archivo.</returns>
        private static String GetFileToTrace(String pNombreArchivo)
        {
            // File name is the caller's base name plus today's date, e.g. "ManejadorPermisos" on
            // the 5th of March 2024 gives "ManejadorPermisos20240305.txt", so each day gets its
            // own file in the user's documents folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + pNombreArchivo + DateTime.Today.ToString("yyyyMMdd") + ".txt";
        }

    }

    /// <summary>
    /// Nombres de archivos en los que se debe trazar un error en caso de fallar la auditoría.
    /// </summary>
    public static class UtilesNombresArchivos
    {
        public const String ManejadorPermisos = "ManejadorPermisos";
        public const String MantenimientoPA = "MantenimientoPA";
        public const String UtilitarioSeven = "UtilitarioSeven";
        public const String CircuitosDiagramas = "CircuitosDiagramas";
    }
}
