/*
 * Names the native and managed libraries of the Ownership binding and fixes cdecl for both its API
 * imports and its callbacks.
 */
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK
{
    class OwnershipConstant
    {
        public const string NativeDllName = "OwnershipSDK";
        public const string BaseNativeDllName = "BaseSDK";
        public const string ManagedDllName = "OwnershipSDK_NET";
        public const CallingConvention NativeAPICallingConvention = CallingConvention.Cdecl;
        public const CallingConvention NativeCallbackCallingConvention = CallingConvention.Cdecl;
    }
}
