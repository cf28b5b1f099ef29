namespace KNmPAnteBD {
    /// <summary>
    ///Clase que contiene las funciones de conexion a la capa de batch
    ///la leendo la hace leer este componente
    ///</summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("99A3A969-8B6E-4653-A6A1-C84D0CE2111D")]
    [System.Runtime.InteropServices.ProgId("KNmPAnteBD.KNmPAnte")]
    public class KNmPAnte : IKNmPAnte, Midas.IAppServer, System.IDisposable
    {
        private System.String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        private ServiceReference.IKNmPAnteWCF com;
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        private string g_valueA;
        private string g_valueB;

        /// <summary>
        ///Constructor por defecto.
        ///</summary>
        public KNmPAnte()
        {
        }

        private void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
        }

        /// <summary>
        ///Inicializa los datos para el acceso a BD.
        ///</summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            if (com != null)
                ((System.ServiceModel.IClientChannel)com).Abort();
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKNmPAnteWCF>(valueA, valueB).Channel;
        }

        //Indica la acción que debe efectuarse ante un evento de fallo en la comunicación 
        private void OnChannelFaulted(object sender, System.EventArgs e)
        {
        }    
        //! \ingroup Paquete_WKNmPAnte
        #region Midas.IAppServer Members

        /// <summary>
        ///Es utilizada por el documento para publicar todos los cambios realizados en la tabla.
        ///</summary>
        public System.Object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref System.Object OwnerData)
        {
            try
            {
                object obj_return;
                obj_return = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj_return == null)
                    return System.DBNull.Value;
                else
                    return obj_return;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object obj_return = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj_return == null)
                    return System.DBNull.Value;
                else
                    return obj_return;
            }
            catch (System.TimeoutException ex)
            {
                InicializaServer();
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        ///Utilizada por el documento para traer una serie de registros desde una tabla.
        ///</summary>
        public System.Object AS_GetRecords(string ProviderName, System.Int32 Count, out System.Int32 RecsOut, System.Int32 Options, System.String CommandText, ref System.Object Params, ref System.Object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            if (Params is System.DBNull)
                Params = "";

            object[] objParams; 

            if (Params is object[] && !(Params is System.DBNull))
                objParams = (object[])Params;
            else
            {
                objParams = new object[1];
                objParams[0] = Params;
            }
            try
            {
                object obj_return;
                obj_return = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objParams, ref OwnerData);
                Params = "";
                return obj_return;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object obj_return = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objParams, ref OwnerData);
                Params = "";
                return obj_return;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object obj_return = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objParams, ref OwnerData);
                Params = "";
                return obj_return;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        ///Utilizada por el campo de Atención para los campos que necesitan Lookup.
        ///</summary>
        public System.Object AS_DataRequest(string ProviderName, System.Object Data)
        {
            object[] objData;

            if (!(Data is System.DBNull))
                objData = (object[])Data;
            else
            {
                objData = new object[1];
                objData[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, objData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, objData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        ///Utilizado por el documento para recuperar la lista de proveedores.
        ///</summary>
        public System.Object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        ///Es utilizado por el Cliente para recuperar los parámetros del Proveedor.
        ///</summary>
        public System.Object AS_GetParams(string ProviderName, ref System.Object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        ///Es utilizado para recuperar registros individuales.
        ///</summary>
        public System.Object AS_RowRequest(string ProviderName, System.Object Row, System.Int32 RequestType, ref System.Object OwnerData)
        {
            try
            {
             return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        ///Es utilizado si el documento es de tipo de solo modo.
        ///</summary>
        public void AS_Execute(string ProviderName, string CommandText, ref System.Object Params, ref System.Object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText,ref Params, ref OwnerData);            
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        #endregion
        /// <summary>
        ///Logea al usuario de una sesión en un programa.
        ///</summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] objdata_in = (object[]) p_data_in;
                object[] objdata_out;
                int intResult = com.ProgramLogin(objdata_in, out objdata_out, out p_txtError);
                p_data_out = objdata_out;
                return intResult;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }

        /// <summary>
        ///Método que actualiza las variables de salida.
        ///</summary>
        public int Generic(object pDataIN, out object pDataOUT) 
        {
            object[] objdata;
            if (pDataIN is System.DBNull)
            {
                objdata = new object[1];
                objdata[0] = "";
            }
            else
                objdata = (object[]) pDataIN;

            try
            {
                object[] objdata_out;
                int intResult = com.Generic(objdata, out objdata_out);   
                pDataOUT = objdata_out;
                return intResult;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        ///Función que busca la fecha del servidor.
        ///</summary>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        ///Actualiza las variables de salida del programa seleccionado en el entorno atencion.
        ///</summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        ///Busca los path y el código de los programas selecionados en el entorno atención.
        ///</summary>
        public void BuscarPathProgramaArreglo(System.Object pArrPrograma, System.String pStParams, System.String pStTipUsua, System.String pStCodUsua, out System.Object pDataOUT)
        {
            try
            {
                object [] objArrPrograma = (object[]) pArrPrograma; 
                object[] objdata_out;
                com.BuscarPathProgramaArreglo(objArrPrograma, pStParams, pStTipUsua, pStCodUsua, out objdata_out);
                pDataOUT = objdata_out;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        ///Método que actualiza las variables de salida.
        ///</summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] objdata = (object[]) pDataIN;
                return com.GenerarRMT(objdata);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        ///Método que asigna la empresa activa en atención.
        ///</summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] objdata = (object[]) pDataIN;
                com.AsignaEmpresa(objdata);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        ///Ejecuta lineas de SQL sin logueo en la BD.
        ///</summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] objdata;
                objdata = (object[])pDataIN;
                object[] objdata_out;
                int intResult = com.EjecutarSQL(objdata, out objdata_out, out pStError);
                pDataOUT = objdata_out;
                return intResult;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                object[] objdata;
                object[] objdata_out;
                InicializaServer();
                objdata = (object[])pDataIN;
                int intResult = com.EjecutarSQL(objdata, out objdata_out, out pStError);
                pDataOUT = objdata_out;
                return intResult;
            }
            catch (System.TimeoutException ex)
            {
                InicializaServer();
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void Dispose()
        {
            if (com != null)
            {
                System.ServiceModel.IClientChannel channel = (System.ServiceModel.IClientChannel)com;
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }
    }
}
