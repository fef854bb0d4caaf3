namespace Caldafen.PCSDK
{
    using System.Runtime.InteropServices;

    static class BaseConstant
    {
        /// <summary>
        /// The file name resolved for every DllImport, without an extension.
        /// </summary>
        public const string NativeDllName = "BaseSDK";
        public const string ManagedDllName = "BaseSDK_NET";

        /// <summary>
        /// Must match the native export convention. The V3 View interop's DllImports read it.
        /// </summary>
        public const CallingConvention NativeAPICallingConvention = CallingConvention.Cdecl;
        public const CallingConvention NativeCallbackCallingConvention = CallingConvention.Cdecl;
    }
}
