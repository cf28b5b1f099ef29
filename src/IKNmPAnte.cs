using System;
using System.Runtime.InteropServices;

namespace KNmPAnteBD
{
    /// <summary>
    ///Esta Interface crea todas las propiedades del componente KNmPAnteBD::KNmPAnte
    ///</summary>
    [ComVisible(true)]
    [Guid("AB4AFB37-7998-4D3F-A61E-75D97C7C91A8")]
    public interface IKNmPAnte
    {
        /// <summary>
        ///Inicializa los datos para el acceso a BD.
        ///</summary>
        void Set_Appserver(String valueA, String valueB);

        /// <summary>
        ///Logea al usuario de una sesión en un programa.
        ///</summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        /// <summary>
        ///Método que actualiza las variables de salida.
        ///</summary>
        int Generic(object pDataIN, out object pDataOUT);
        /// <summary>
        ///Función que busca la fecha del servidor.
        ///</summary>
        DateTime BuscarFechaServidor(); 

        /// <summary>
        ///Actualiza las variables de salida del programa seleccionado en el entorno atencion.
        ///</summary>
        void ActualizarSalidas(string pStCodProg);

        /// <summary>
        ///Busca los path y el código de los programas selecionados en el entorno atención.
        ///</summary>
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        /// <summary>
        ///Método que actualiza las variables de salida.
        ///</summary>
        int GenerarRMT(object pDataIN);

        /// <summary>
        ///Método que asigna la empresa activa en atención.
        ///</summary>
        void AsignaEmpresa(object pDataIN);

        /// <summary>
        ///Ejecuta lineas de SQL sin logueo en la BD.
        ///</summary>
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
