/*
 * Names the native and managed libraries of the GameSupport binding and fixes cdecl for both its
 * API imports and its callbacks.
 */
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK
{
    class GameSupportConstant
    {
        public const string NativeDllName = "GameSupportSDK";
        public const string BaseNativeDllName = "BaseSDK";
        public const string ManagedDllName = "GameSupportSDK_NET";
        public const CallingConvention NativeAPICallingConvention = CallingConvention.Cdecl;
        public const CallingConvention NativeCallbackCallingConvention = CallingConvention.Cdecl;
    }
}
