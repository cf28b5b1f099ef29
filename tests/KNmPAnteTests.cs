/*
 * Runs the KNmPAnte client against an in-process WCF host that each test starts on a free loopback
 * port and closes afterwards. Tests get a client through Connect or Login, build small tables with
 * EjecutarSQL, and read rows back as XML packets that Names turns into a comma list. The fields
 * counts, error, recs and owner take the out and ref results of every call, so each call
 * overwrites what the last one left. TimedOut uses reflection on private fields to shorten the
 * client timeout and to hold the server's database lock.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmPAnteBD.Tests
{
    // Abre el stand-in del servidor de aplicaciones en un puerto libre de localhost.
    public class Server : IDisposable
    {
        /// <summary>
        /// The host and Set_Appserver both get this name, so both sides must use the same value.
        /// </summary>
        public const string Service = "KNmPAnte";
        public readonly int Port;
        /// <summary>
        /// Left writable so the restart test can swap in a new host on the same Port; Dispose
        /// closes whichever host is current.
        /// </summary>
        public System.ServiceModel.ServiceHost Host;

        public Server()
        {
            // Port 0 makes the OS pick a free port, which is read back after Start.
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            Port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            // Stopped before the host starts so the host can bind the same port.
            listener.Stop();
            Host = AppServer.Program.Start(Port, Service);
        }

        public void Dispose()
        {
            Host.Close();
        }
    }

    // Cada prueba tiene su propio host: el listener de Mono pierde las conexiones nuevas tras una conexión cortada.
    public class KNmPAnteTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every Fact and disposes it afterwards, so each test
        /// gets its own host.
        /// </summary>
        private readonly Server server = new Server();
        /// <summary>
        /// Passed by ref to the AS_ calls; a test checks that it comes back unchanged as "propio".
        /// </summary>
        private object owner = "propio";
        /// <summary>
        /// Shared sinks for out results, overwritten by every call that takes them.
        /// </summary>
        private object counts;
        private string error;
        private int recs;

        public void Dispose()
        {
            server.Dispose();
        }

        // Conecta al host de la prueba, o al dado.
        private KNmPAnte Connect(Server on = null)
        {
            KNmPAnte ante = new KNmPAnte();
            // The address is "localhost:" plus the port, e.g. "localhost:51234".
            ante.Set_Appserver("localhost:" + (on ?? server).Port, Server.Service);
            return ante;
        }

        private KNmPAnte Login(Server on = null)
        {
            KNmPAnte ante = Connect(on);
            object dataOut;
            // A nonzero return fails the test here, so later steps can assume a session.
            Assert.Equal(0, ante.ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out error));
            return ante;
        }

        // Crea la tabla con las filas (1, uno), (2, dos) y (3, tres).
        private void Table(KNmPAnte ante, string name)
        {
            // Both statements go in one call, so a failure in either one fails the assert.
            Assert.Equal(0, ante.EjecutarSQL(new object[] {
                "CREATE TABLE " + name + " (codigo INTEGER PRIMARY KEY, nombre TEXT)",
                "INSERT INTO " + name + " VALUES (1, 'uno'), (2, 'dos'), (3, 'tres')" }, out counts, out error));
        }

        private object All(KNmPAnte ante, string name)
        {
            object param = "";
            // Count -1 with an empty command and parameter returns every row of the table.
            return ante.AS_GetRecords(name, -1, out recs, 0, "", ref param, ref owner);
        }

        // Los nombres de las filas de un paquete de datos.
        private static string Names(object packet)
        {
            DataTable table = new DataTable();
            // The cast requires the packet to be an XML string that DataTable.ReadXml can load.
            table.ReadXml(new System.IO.StringReader((string)packet));
            // Row order is kept, e.g. the rows 1, 2, 3 give "uno,dos,tres".
            return string.Join(",", table.Rows.Cast<DataRow>().Select(row => row["nombre"]));
        }

        // Hace la llamada con la base del stand-in bloqueada y un segundo de espera: la respuesta no llega a tiempo.
        private static void TimedOut(KNmPAnte ante, Action call)
        {
            // Instance and Static are both included because com is read from the client and db is
            // read from a static field (GetValue(null)).
            System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;
            ((System.ServiceModel.IContextChannel)typeof(KNmPAnte).GetField("com", hidden).GetValue(ante)).OperationTimeout = TimeSpan.FromSeconds(1);
            // The server call can't get the lock before the one-second timeout ends, and the
            // client reports that as COMException; the lock is released when Assert.Throws
            // returns.
            lock (typeof(AppServer.KNmPAnteWCF).GetField("db", hidden).GetValue(null))
                Assert.Throws<COMException>(call);
        }

        [Fact]
        public void SetAppserver_ConnectsToTheGivenServer()
        {
            // Nothing listens on port 1, so Set_Appserver itself throws, which shows it connects
            // when it is called.
            Assert.ThrowsAny<Exception>(() => new KNmPAnte().Set_Appserver("localhost:1", Server.Service));
            object dataOut;
            Assert.Equal(0, Connect().ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out error));
        }

        [Fact]
        public void ProgramLogin_AnswersTheUserOrRefusesAnEmptyOne()
        {
            KNmPAnte ante = Connect();
            object dataOut;
            // An empty user returns 1 with an error that mentions "usuario".
            Assert.Equal(1, ante.ProgramLogin(new object[] { "", "clave" }, out dataOut, out error));
            Assert.Contains("usuario", error);
            Assert.Equal(0, ante.ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void BuscarFechaServidor_AnswersTheServerDate()
        {
            // The window allows for the time between the server reading its clock and the test
            // reading its own.
            Assert.InRange(Login().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void Generic_AnswersTheSessionThenTheData()
        {
            object dataOut;
            Assert.Equal(0, Login().Generic(new object[] { "a", "b" }, out dataOut));
            // The answer is the user, two nulls for company and program that are not set yet, and
            // then the input items.
            Assert.Equal(new object[] { "ana", null, null, "a", "b" }, dataOut);
        }

        [Fact]
        public void ActualizarSalidasAndAsignaEmpresa_SetTheSessionsProgramAndCompany()
        {
            KNmPAnte ante = Login();
            ante.ActualizarSalidas("NM001");
            // Only the first item, "E01", is used as the company.
            ante.AsignaEmpresa(new object[] { "E01", "otra" });
            object dataOut;
            ante.Generic(new object[] { "a" }, out dataOut);
            Assert.Equal(new object[] { "ana", "E01", "NM001", "a" }, dataOut);
        }

        [Fact]
        public void BuscarPathProgramaArreglo_AnswersEachProgramsPath()
        {
            object dataOut;
            Login().BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "A", "ana", out dataOut);
            // Each path is the program code plus ".exe", paired with its code.
            Assert.Equal(new object[] { new object[] { "NM001", "NM001.exe" }, new object[] { "NM002", "NM002.exe" } }, dataOut);
        }

        [Fact]
        public void GenerarRMT_AnswersTheServersResult()
        {
            // Three items give 3.
            Assert.Equal(3, Login().GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void EjecutarSQL_RunsTheLinesOrAnswersTheFirstError()
        {
            KNmPAnte ante = Login();
            Table(ante, "lineas");
            // The UPDATE changes rows 2 and 3, giving 2, and the DELETE then removes all three
            // rows, giving 3.
            Assert.Equal(0, ante.EjecutarSQL(new object[] { "UPDATE lineas SET nombre = 'x' WHERE codigo > 1", "DELETE FROM lineas" }, out counts, out error));
            Assert.Equal(new object[] { 2, 3 }, counts);
            Assert.Equal("", error);
            // The first INSERT works and gives 1, the second fails, and the DELETE never runs, so
            // counts holds one entry and the row 'uno' remains.
            Assert.Equal(1, ante.EjecutarSQL(new object[] { "INSERT INTO lineas VALUES (1, 'uno')", "INSERT INTO ninguna VALUES (1)", "DELETE FROM lineas" }, out counts, out error));
            Assert.Equal(new object[] { 1 }, counts);
            Assert.Contains("ninguna", error);
            Assert.Equal("uno", Names(All(ante, "lineas")));
            TimedOut(ante, () => ante.EjecutarSQL(new object[] { "INSERT INTO lineas VALUES (2, 'dos')" }, out counts, out error));
        }

        [Fact]
        public void AS_GetProviderNames_ListsTheTables()
        {
            KNmPAnte ante = Login();
            Table(ante, "proveedor_a");
            Table(ante, "proveedor_b");
            string[] names = ((string)ante.AS_GetProviderNames()).Split(',');
            Assert.Contains("proveedor_a", names);
            Assert.Contains("proveedor_b", names);
        }

        [Fact]
        public void AS_GetRecords_AnswersCountRowsOfTheCommand()
        {
            KNmPAnte ante = Login();
            Table(ante, "registros");
            object param = new object[] { 1 };
            // Parameter 1 binds to ?, so codigo > 1 matches dos and tres, and count 1 keeps only
            // dos.
            object packet = ante.AS_GetRecords("registros", 1, out recs, 0, "SELECT * FROM registros WHERE codigo > ? ORDER BY codigo", ref param, ref owner);
            Assert.Equal("dos", Names(packet));
            Assert.Equal(1, recs);
            // The parameter comes back as an empty string.
            Assert.Equal("", param);
            Assert.Equal("propio", owner);
        }

        [Fact]
        public void DBNull_IsSentAsAnEmptyString()
        {
            KNmPAnte ante = Login();
            ante.EjecutarSQL(new object[] { "CREATE TABLE vacio (codigo TEXT, nombre TEXT)", "INSERT INTO vacio VALUES ('', 'sin codigo'), ('a', 'con codigo')" }, out counts, out error);
            object dataOut;
            // DBNull reaches the server as "", so Generic appends one empty string.
            ante.Generic(DBNull.Value, out dataOut);
            Assert.Equal(new object[] { "ana", null, null, "" }, dataOut);
            // The key "" matches the row whose codigo was inserted as ''.
            Assert.Equal("sin codigo", Names(ante.AS_DataRequest("vacio", DBNull.Value)));
            object param = DBNull.Value;
            Assert.Equal("sin codigo", Names(ante.AS_GetRecords("vacio", -1, out recs, 0, "SELECT * FROM vacio WHERE codigo = ?", ref param, ref owner)));
            Assert.Equal("", param);
        }

        [Fact]
        public void AS_ApplyUpdates_AnswersDBNullOrTheErrorCount()
        {
            KNmPAnte ante = Login();
            Table(ante, "origen");
            ante.EjecutarSQL(new object[] { "CREATE TABLE destino (codigo INTEGER PRIMARY KEY, nombre TEXT)" }, out counts, out error);
            object delta = All(ante, "origen");
            int errors;
            // destino starts empty, so all three rows go in, the result is DBNull and there are no
            // errors.
            Assert.Equal(DBNull.Value, ante.AS_ApplyUpdates("destino", delta, -1, out errors, ref owner));
            Assert.Equal(0, errors);
            // Sending the same rows again breaks the primary key on every row: 3 errors and a
            // message string.
            Assert.Contains("UNIQUE", (string)ante.AS_ApplyUpdates("destino", delta, -1, out errors, ref owner));
            Assert.Equal(3, errors);
            // The failed second apply changed nothing.
            Assert.Equal("uno,dos,tres", Names(All(ante, "destino")));
            TimedOut(ante, () => ante.AS_ApplyUpdates("destino", delta, -1, out errors, ref owner));
        }

        [Fact]
        public void AS_DataRequestAndAS_RowRequest_AnswerTheRowOfTheKey()
        {
            KNmPAnte ante = Login();
            Table(ante, "buscar");
            // The key 2 selects the row (2, dos).
            Assert.Equal("dos", Names(ante.AS_DataRequest("buscar", new object[] { 2 })));
            Assert.Equal("tres", Names(ante.AS_RowRequest("buscar", 3, 0, ref owner)));
        }

        [Fact]
        public void AS_GetParams_AnswersTheProvidersParameters()
        {
            KNmPAnte ante = Login();
            Table(ante, "parametros");
            // The answer is the table's column names joined with commas.
            Assert.Equal("codigo,nombre", ante.AS_GetParams("parametros", ref owner));
        }

        [Fact]
        public void AS_Execute_RunsTheCommandWithItsParams()
        {
            KNmPAnte ante = Login();
            Table(ante, "ejecutar");
            object param = 2;
            // The parameter 2 binds to ?, so only row 2 is deleted.
            ante.AS_Execute("ejecutar", "DELETE FROM ejecutar WHERE codigo = ?", ref param, ref owner);
            Assert.Equal("uno,tres", Names(All(ante, "ejecutar")));
        }

        [Fact]
        public void AfterAServerRestart_TheCallLogsInAgainAndAnswers()
        {
            KNmPAnte ante = Login();
            Table(ante, "reconectar");
            // The table survives the restart because db is a static field, not state owned by the
            // host.
            server.Host.Close();
            server.Host = AppServer.Program.Start(server.Port, Server.Service);
            // The old session is unknown to the new host, yet the read works because the client
            // logs in again.
            Assert.Equal("uno,dos,tres", Names(All(ante, "reconectar")));
            server.Host.Close();
            server.Host = AppServer.Program.Start(server.Port, Server.Service);
            // En Mono la conexión caída llega como TimeoutException: la escritura no se reenvía, pero la sesión se renueva.
            Assert.Throws<COMException>(() => ante.EjecutarSQL(new object[] { "DELETE FROM reconectar" }, out counts, out error));
            // The retry works, and the count of 3 shows that the failed DELETE never ran.
            Assert.Equal(0, ante.EjecutarSQL(new object[] { "DELETE FROM reconectar" }, out counts, out error));
            Assert.Equal(new object[] { 3 }, counts);
        }

        [Fact]
        public void ServerErrors_ReachTheCallerAsCOMException()
        {
            KNmPAnte ante = Connect();
            // Calls made before logging in fail with the server's message.
            Assert.Contains("no ha iniciado sesión", Assert.Throws<COMException>(() => ante.BuscarFechaServidor()).Message);
            ante = Login();
            // A missing table's error text reaches the caller in the COMException message.
            Assert.Contains("no such table", Assert.Throws<COMException>(() => All(ante, "ninguna")).Message);
        }

        [Fact]
        public void Dispose_ClosesTheChannel()
        {
            // En un host que no se cierra: en Mono, cerrar el host justo tras cerrar un canal puede hacer caer el proceso.
            KNmPAnte ante = Login(new Server());
            // Dispose closes the client's channel, so the next call fails as COMException.
            ante.Dispose();
            Assert.Throws<COMException>(() => ante.BuscarFechaServidor());
        }
    }
}
