// Stand-in del servidor de aplicaciones: calcula cada respuesta de lo que recibe y guarda sus datos
// en una base SQLite en memoria que vive lo que vive el proceso. Un proveedor es una tabla; un paquete
// de datos es la tabla escrita con DataTable.WriteXml (con esquema).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using Mono.Data.Sqlite;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmPAnteWCF : KNmPAnteBD.ServiceReference.IKNmPAnteWCF
    {
        private static readonly SqliteConnection db = Open();
        private string user;
        private string company;
        private string program;

        private static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            return connection;
        }

        private void CheckLogin()
        {
            if (user == null)
                throw new InvalidOperationException("El usuario no ha iniciado sesión en el servidor");
        }

        private static SqliteCommand Command(string sql, object[] values)
        {
            SqliteCommand command = new SqliteCommand(sql, db);
            if (values != null)
                foreach (object value in values)
                    command.Parameters.Add(new SqliteParameter { Value = value });
            return command;
        }

        private static int Run(string sql, object[] values)
        {
            lock (db)
                using (SqliteCommand command = Command(sql, values))
                    return command.ExecuteNonQuery();
        }

        // Paquete con las filas de la consulta (a lo sumo count cuando count >= 0).
        private static string Packet(string provider, string sql, object[] values, int count, out int rows)
        {
            DataTable table = new DataTable(provider);
            lock (db)
                using (SqliteCommand command = Command(sql, values))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                    while ((count < 0 || table.Rows.Count < count) && reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        table.Rows.Add(row);
                    }
                }
            rows = table.Rows.Count;
            StringWriter writer = new StringWriter();
            table.WriteXml(writer, XmlWriteMode.WriteSchema);
            return writer.ToString();
        }

        private static string[] Columns(string provider)
        {
            lock (db)
                using (SqliteCommand command = Command("SELECT * FROM " + provider, null))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    string[] names = new string[reader.FieldCount];
                    for (int i = 0; i < names.Length; i++)
                        names[i] = reader.GetName(i);
                    return names;
                }
        }

        // Paquete de las filas del proveedor cuya primera columna vale key.
        private static string RowsByKey(string provider, object key)
        {
            int rows;
            return Packet(provider, "SELECT * FROM " + provider + " WHERE " + Columns(provider)[0] + " = ?", new[] { key }, -1, out rows);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pDataOUT = new object[0];
                pStError = "Falta el usuario";
                return 1;
            }
            // Stand-in de inicio de sesión: la clave no se verifica.
            user = (string)pDataIN[0];
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            CheckLogin();
            return DateTime.Now;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            CheckLogin();
            company = (string)pDataIN[0];
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            CheckLogin();
            program = pStCodProg;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            CheckLogin();
            List<object> data = new List<object> { user, company, program };
            data.AddRange(pDataIN);
            pDataOUT = data.ToArray();
            return 0;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++)
                pDataOUT[i] = new object[] { pArrPrograma[i], pArrPrograma[i] + ".exe" };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            CheckLogin();
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            CheckLogin();
            List<object> counts = new List<object>();
            pStError = "";
            try
            {
                foreach (object line in pDataIN)
                    counts.Add(Run((string)line, null));
                return 0;
            }
            catch (SqliteException ex)
            {
                pStError = ex.Message;
                return 1;
            }
            finally
            {
                pDataOUT = counts.ToArray();
            }
        }

        public object AS_GetProviderNames()
        {
            CheckLogin();
            List<string> names = new List<string>();
            lock (db)
                using (SqliteCommand command = Command("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name", null))
                using (SqliteDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        names.Add(reader.GetString(0));
            return string.Join(",", names);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            CheckLogin();
            return string.Join(",", Columns(ProviderName));
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            CheckLogin();
            string sql = string.IsNullOrEmpty(CommandText) ? "SELECT * FROM " + ProviderName : CommandText;
            return Packet(ProviderName, sql, Params, Count, out RecsOut);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            CheckLogin();
            return RowsByKey(ProviderName, Row);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            CheckLogin();
            return RowsByKey(ProviderName, Data[0]);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            CheckLogin();
            DataTable table = new DataTable();
            table.ReadXml(new StringReader((string)Delta));
            List<string> columns = new List<string>();
            foreach (DataColumn column in table.Columns)
                columns.Add(column.ColumnName);
            string sql = "INSERT INTO " + ProviderName + " (" + string.Join(", ", columns) + ") VALUES ("
                + string.Join(", ", columns.ConvertAll(c => "?")) + ")";
            List<string> errors = new List<string>();
            foreach (DataRow row in table.Rows)
            {
                if (MaxErrors >= 0 && errors.Count > MaxErrors)
                    break;
                try
                {
                    Run(sql, row.ItemArray);
                }
                catch (SqliteException ex)
                {
                    errors.Add(ex.Message);
                }
            }
            ErrorCount = errors.Count;
            return errors.Count == 0 ? null : string.Join("\n", errors);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            CheckLogin();
            Run(CommandText, Params == null ? null : Params as object[] ?? new[] { Params });
        }
    }
}
