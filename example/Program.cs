// Ejemplo: un cliente usa KNmPAnte contra el servidor de aplicaciones SERVIDOR (host:puerto) y SERVICIO.
public static class Program
{
    public static void Main(string[] args)
    {
        using (KNmPAnteBD.KNmPAnte ante = new KNmPAnteBD.KNmPAnte())
        {
            // Both arguments are required: with fewer than two, indexing args throws
            // IndexOutOfRangeException before any call reaches the server.
            ante.Set_Appserver(args[0], args[1]);
            object dataOut, result;
            string error;
            ante.ProgramLogin(new object[] { "ejemplo", "clave" }, out dataOut, out error);
            // Running CREATE TABLE IF NOT EXISTS and then DELETE before the inserts lets the
            // example run again on the same table without an error or duplicated rows.
            ante.EjecutarSQL(new object[] {
                "CREATE TABLE IF NOT EXISTS ciudad (codigo INTEGER, nombre TEXT)",
                "DELETE FROM ciudad",
                "INSERT INTO ciudad VALUES (1, 'Bogotá')",
                "INSERT INTO ciudad VALUES (2, 'Medellín')" }, out result, out error);
            int rows;
            object param = System.DBNull.Value, owner = null;
            System.Data.DataTable table = new System.Data.DataTable();
            // ReadXml builds the columns and rows of the empty table from the returned text, so
            // the cast needs AS_GetRecords to return an XML string.
            table.ReadXml(new System.IO.StringReader((string)ante.AS_GetRecords("ciudad", -1, out rows, 0, "", ref param, ref owner)));
            // Indexing by name throws if the packet has no codigo or nombre column.
            foreach (System.Data.DataRow row in table.Rows)
                System.Console.WriteLine(row["codigo"] + " " + row["nombre"]);
            System.Console.WriteLine("Fecha del servidor: " + ante.BuscarFechaServidor());
        }
    }
}
