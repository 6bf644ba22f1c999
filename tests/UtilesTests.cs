/*
 * Tests that error auditing writes one tab-separated record per call to Auditoria.txt in a
 * temporary text-table database. When that database is missing, the call is expected to append a
 * trace to a daily file in the user's Personal folder instead. xUnit builds a new class instance
 * per test, so each test gets its own folder.
 */
using System;
using System.IO;
using Xunit;

namespace UtilesAudit.Tests
{
    public class UtilesTests
    {
        /// <summary>
        /// A random folder per instance keeps tests from sharing Auditoria.txt or trace files.
        /// </summary>
        private readonly String carpeta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        private void CrearBase()
        {
            Directory.CreateDirectory(carpeta);
            // Company 1 is flagged True and company 2 False; user 5 has culture en-US, so code E1
            // should become "Text en".
            File.WriteAllText(Path.Combine(carpeta, "Empresas.txt"), "1\tTrue\tMotorSeven\n2\tFalse\tMotorOtro\n");
            File.WriteAllText(Path.Combine(carpeta, "Usuarios.txt"), "5\ten-US\tjohn@example.com\n");
            File.WriteAllText(Path.Combine(carpeta, "Traducciones.txt"), "es-AR\tE1\tTexto es\nen-US\tE1\tText en\n");
        }

        private void Auditar(long? pIdEmpresa, String pTerminal)
        {
            // The last argument, "Prueba" plus the folder name, matches the trace file name built
            // in the failure test.
            Utiles.AuditarError("Entidad", "Proceso", "Mensaje", "Interno", pIdEmpresa, "Data Source=" + carpeta, "MotorSistema", 3, 5, 1, pTerminal, "Error", "E1", "Prueba" + Path.GetFileName(carpeta));
        }

        private String[][] Registros()
        {
            return Array.ConvertAll(File.ReadAllLines(Path.Combine(carpeta, "Auditoria.txt")), linea => linea.Split('\t'));
        }

        [Fact]
        public void AuditaElErrorDeUnaEmpresaQueTrabajaEnSeven()
        {
            CrearBase();
            Auditar(1, "T1");
            String[] registro = Assert.Single(Registros());
            Assert.Equal(new[] { "1", "Text en", "T1", "john@example.com", "MotorSeven" }, new[] { registro[15], registro[19], registro[12], registro[24], registro[26] });
        }

        [Fact]
        public void TrazaEnElArchivoDelDiaCuandoFallaLaAuditoria()
        {
            String archivo = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prueba" + Path.GetFileName(carpeta) + DateTime.Today.ToString("yyyyMMdd") + ".txt");
            try
            {
                // CrearBase is not called, so no tables exist and the audit cannot be written.
                Auditar(7, "T1");
                Auditar(7, "T1");
                String texto = File.ReadAllText(archivo);
                Assert.Contains("Entidad  Proceso  Mensaje  Interno  7 \n Excepción: ", texto);
                // Each of the two calls should mention the folder path once, so splitting on it
                // yields three pieces.
                Assert.Equal(3, texto.Split(new[] { carpeta }, StringSplitOptions.None).Length);
            }
            finally
            {
                File.Delete(archivo);
            }
        }

        [Fact]
        public void SinEmpresaOSinSevenNoTraduceYSinTerminalUsaLaMaquina()
        {
            CrearBase();
            Auditar(null, "T1");
            Auditar(2, "T1");
            Auditar(1, "");
            String[][] registros = Registros();
            // With no company, field 15 should be "-1"; with none or company 2, field 19 stays
            // empty.
            Assert.Equal(new[] { "-1", "" }, new[] { registros[0][15], registros[0][19] });
            Assert.Equal(new[] { "2", "" }, new[] { registros[1][15], registros[1][19] });
            // An empty terminal should be replaced by the machine name.
            Assert.Equal(Environment.MachineName, registros[2][12]);
        }
    }
}
