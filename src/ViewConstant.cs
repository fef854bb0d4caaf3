/*
 * Names the native and managed libraries of the View binding and fixes cdecl for both its API
 * imports and its callbacks.
 */
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK
{
    class ViewConstant
    {
        public const string NativeDllName = "ViewSDK";
        public const string BaseNativeDllName = "BaseSDK";
        public const string ManagedDllName = "ViewSDK_NET";
        public const CallingConvention NativeAPICallingConvention = CallingConvention.Cdecl;
        public const CallingConvention NativeCallbackCallingConvention = CallingConvention.Cdecl;
    }
}
