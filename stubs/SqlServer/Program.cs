// SQL Server stand-in for GenerateArchive, in place of the SQL Server that MDBData reaches through
// System.Data.SqlClient. It listens on 127.0.0.1:1433, speaks the part of the TDS 7.4 protocol that
// SqlClient uses for MDBData's calls, and hands every statement to PostgreSQL through Npgsql, one
// PostgreSQL connection for each client connection. It accepts any login and offers no encryption.
// The PostgreSQL connection string comes from GETARCHIVE_PG.
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

static class Program
{
	static void Main()
	{
		string pg = Environment.GetEnvironmentVariable("GETARCHIVE_PG")
			?? "Host=127.0.0.1;Username=getarchive;Password=getarchive;Database=getarchive";
		var listener = new TcpListener(IPAddress.Loopback, 1433);
		listener.Start();
		Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => new Session(client, pg).Run()) { IsBackground = true }.Start();
		}
	}
}
