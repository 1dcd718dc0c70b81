// Does the COM data client's part: logs in on the application server, sends a packet through
// AS_ApplyUpdates, reads it back with AS_GetRecords and asks for the server's date.
using System;
using KNmPacesBD;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 5)
        {
            Console.WriteLine("usage: Example.exe host port user password packet");
            return 2;
        }
        KNmPaces client = new KNmPaces();
        client.Set_Appserver(args[0], args[1]);
        object dataOut;
        string error;
        int login = client.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
        Console.WriteLine("ProgramLogin: " + login);
        // A lost connection also returns 0, with its text in error.
        if (login == 1 || !string.IsNullOrEmpty(error))
        {
            Console.WriteLine(error);
            client.Dispose();
            return 1;
        }
        int errorCount, recsOut;
        object ownerData = null, parameters = DBNull.Value;
        client.AS_ApplyUpdates("Ejemplo", args[4], 0, out errorCount, ref ownerData);
        Console.WriteLine("AS_ApplyUpdates errors: " + errorCount);
        Console.WriteLine("AS_GetRecords: " + client.AS_GetRecords("Ejemplo", -1, out recsOut, 0, "", ref parameters, ref ownerData));
        Console.WriteLine("BuscarFechaServidor: " + client.BuscarFechaServidor());
        client.Dispose();
        return 0;
    }
}
