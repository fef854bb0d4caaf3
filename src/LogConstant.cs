/*
 * Names the native and managed libraries of the Log binding and fixes cdecl for both its API
 * imports and its callbacks.
 */
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK
{
    class LogConstant
    {
        public const string NativeDllName = "LogSDK";
        public const string BaseNativeDllName = "BaseSDK";
        public const string ManagedDllName = "LogSDK_NET";
        public const CallingConvention NativeAPICallingConvention = CallingConvention.Cdecl;
        public const CallingConvention NativeCallbackCallingConvention = CallingConvention.Cdecl;
    }
}
