using System;
using System.Runtime.InteropServices;

namespace Garvaren.net.Security
{
		public class GarvarenVerify
    {
        //调用的Dll库名称
        private const string CT_DLL_PATH = "libopenssl.dll";
        /// <summary>
        /// Strings marshal as ANSI by default here.
        /// </summary>
        [DllImport(CT_DLL_PATH, EntryPoint = "DllVerify")]
        public static extern Int32 DllVerify(string message, int msglen, string signature, string publickey);

        //构造函数
        public GarvarenVerify()
        {
        }

        public Int32 VerifyMessage(string publickey, string message,string signature)
        {
            // The length passed is the byte count of the marshalled ANSI string (the system's
            // default encoding), not the UTF-16 char count; multibyte characters make these differ.
            return DllVerify(message, System.Text.Encoding.Default.GetByteCount(message), signature, publickey);
        }
    }

}
