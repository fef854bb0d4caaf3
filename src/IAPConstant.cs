/*
 * Names the native and managed libraries of the IAP binding and fixes cdecl for both its API
 * imports and its callbacks.
 */
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK
{
    class IAPConstant
    {
        public const string NativeDllName = "IAPSDK";
        public const string BaseNativeDllName = "BaseSDK";
        public const string ManagedDllName = "IAPSDK_NET";
        public const CallingConvention NativeAPICallingConvention = CallingConvention.Cdecl;
        public const CallingConvention NativeCallbackCallingConvention = CallingConvention.Cdecl;
    }
}
