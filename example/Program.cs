// Example: does the part of a VB6 or Midas client program, which would reach KNmIcgra through
// COM. Arguments: host port user company text.
using System;
using System.Runtime.InteropServices;
using System.Text;
using KNmIcgraBD;
using Midas;

namespace Example
{
    class Program
    {
        /// <summary>
        /// Returns 0 when every call succeeds, and 1 when the login is refused or a call fails with
        /// a COMException; too few arguments throw IndexOutOfRangeException, which is not caught.
        /// </summary>
        static int Main(string[] args)
        {
            KNmIcgra server = new KNmIcgra();
            IKNmIcgra kactus = server;
            // One object serves both views, so the Midas calls below run on the same KNmIcgra that
            // logged in.
            IAppServer midas = server;
            try
            {
                kactus.Set_Appserver(args[0], args[1]);
                object dataOut;
                string txtError;
                int login = kactus.ProgramLogin(new object[] { args[2] }, out dataOut, out txtError);
                Console.WriteLine("ProgramLogin: " + login + " [" + (dataOut is object[] ? string.Join(", ", (object[])dataOut) : dataOut) + "] " + txtError);
                if (login != 0)
                    return 1;
                kactus.AsignaEmpresa(new object[] { args[3] });
                int errorCount;
                object ownerData = null;
                // The fifth argument goes out as UTF-8 bytes under provider "datos"; the read
                // below decodes the result the same way, which assumes it comes back as a byte[].
                midas.AS_ApplyUpdates("datos", Encoding.UTF8.GetBytes(args[4]), -1, out errorCount, ref ownerData);
                int recsOut;
                object param = DBNull.Value;
                object records = midas.AS_GetRecords("datos", -1, out recsOut, 0, null, ref param, ref ownerData);
                Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])records) + " (RecsOut " + recsOut + ")");
                Console.WriteLine("BuscarFechaServidor: " + kactus.BuscarFechaServidor());
                return 0;
            }
            catch (COMException e)
            {
                // Server faults, and calls made after Dispose, reach the caller as COMException.
                Console.WriteLine("Error: " + e.Message);
                return 1;
            }
            finally
            {
                // Also runs on the early return after a refused login, so the client is disposed
                // on every path out of the try.
                server.Dispose();
            }
        }
    }
}
