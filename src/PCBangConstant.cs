/*
 * Names the native and managed libraries of the PCBang binding and fixes cdecl for both its API
 * imports and its callbacks.
 */
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK
{
    class PCBangConstant
    {
        public const string NativeDllName = "PCBangSDK";
        public const string BaseNativeDllName = "BaseSDK";
        public const string ManagedDllName = "PCBangSDK_NET";
        public const CallingConvention NativeAPICallingConvention = CallingConvention.Cdecl;
        public const CallingConvention NativeCallbackCallingConvention = CallingConvention.Cdecl;
    }
}
