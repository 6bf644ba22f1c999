// Stand-in de UtilesGenerales, del programa mayor que no está aquí: solo lo que llama src/Utiles.cs.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UtilesGenerales
{
    public static class UtilesGral
    {
        /// <summary>
        /// Obtiene la dirección IPv4 de esta máquina a partir de su nombre de host.
        /// </summary>
        public static String GetIPString()
        {
            return Dns.GetHostAddresses(Dns.GetHostName()).First(ip => ip.AddressFamily == AddressFamily.InterNetwork).ToString();
        }

        /// <summary>
        /// Obtiene el nombre de esta máquina.
        /// </summary>
        public static String GetTerminal()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Obtiene el mensaje de la excepción y el de cada excepción interna, unidos.
        /// </summary>
        public static String GetWholeMessage(Exception pEx)
        {
            String mensaje = pEx.Message;
            for (Exception interna = pEx.InnerException; interna != null; interna = interna.InnerException)
            {
                mensaje += " --> " + interna.Message;
            }
            return mensaje;
        }
    }
}
