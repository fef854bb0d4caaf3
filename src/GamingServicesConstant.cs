/*
 * Names the native and managed libraries of the GamingServices binding and fixes cdecl for both
 * its API imports and its callbacks.
 */
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK
{
    class GamingServicesConstant
    {
        public const string NativeDllName = "GamingServicesSDK";
        public const string BaseNativeDllName = "BaseSDK";
        public const string ManagedDllName = "GamingServicesSDK_NET";
        public const CallingConvention NativeAPICallingConvention = CallingConvention.Cdecl;
        public const CallingConvention NativeCallbackCallingConvention = CallingConvention.Cdecl;
    }
}
