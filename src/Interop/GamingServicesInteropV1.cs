/*
 * Binds the native GamingServicesSDK library to fetch character data for a world and channel id
 * and routes its reply to the game's managed callback. CaldafenAPI_FetchCharacter takes an
 * OnFetchCharacterNative callback and a userData pointer. OnFetchCharacterNativeImpl reads the
 * callback result, casts its userData to a CallbackId, and finds the wrapper in the shared
 * callbackContainer. Unless discardingCallbacks is set, it invokes the callback with the JSON
 * text, then disposes the wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK.Interop
{
    using static BaseCommon;
    using static BaseCommon.ICallbackObject;

    internal static class GamingServicesInteropV1
    {
        #region extern native functions

        [DllImport(dllName: "GamingServicesSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_GamingServicesInitialize();

        [DllImport(dllName: "GamingServicesSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_GamingServicesUnInitialize();

        /// <summary>
        /// Both ids are marshaled as UTF-16 strings for the duration of the call only; the data
        /// comes back only through onFinished.
        /// </summary>
        [DllImport(dllName: "GamingServicesSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchCharacter(
            [MarshalAs(UnmanagedType.LPWStr)] string worldId,
            [MarshalAs(UnmanagedType.LPWStr)] string channelId,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchCharacterNative onFinished,
            IntPtr userData);

        [DllImport(dllName: "GamingServicesSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_GamingServicesGetVersion(IntPtr version,
            [MarshalAs(UnmanagedType.U4)] uint size);

        #endregion

        #region callback wrapper

        internal class OnFetchCharacterFinishedWrapper : ICallbackWrapper<Caldafen.PCSDK.GamingServices.OnFetchCharacterFinished>
        {
            public OnFetchCharacterFinishedWrapper(Caldafen.PCSDK.GamingServices.OnFetchCharacterFinished cb) : base(cb)
            {
            }
        }


        #endregion

        #region native callbacks

        /// <summary>
        /// The explicit LPWStr makes the runtime turn jsonString into a managed string before the
        /// handler runs, so the delegate needs no CharSet for it.
        /// </summary>
        [UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl)]
        internal delegate void OnFetchCharacterNative(
            IntPtr callbackResultNativePtr,
            [MarshalAs(UnmanagedType.LPWStr)] string jsonString);

        /// <summary>
        /// The static field keeps the delegate reachable, so its function pointer stays valid when
        /// native code calls back later.
        /// </summary>
        internal static readonly OnFetchCharacterNative s_onFetchCharacterNative = OnFetchCharacterNativeImpl;

        [BaseCommon.MonoPInvokeCallback(typeof(OnFetchCharacterNative))]
        internal static void OnFetchCharacterNativeImpl(IntPtr callbackResultNativePtr,
            [MarshalAs(UnmanagedType.LPWStr)] string jsonString)
        {
            // jsonString is not checked here, so a null string reaches the game unchanged.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var callbackResultNative =
                (BaseInteropV1.CaldafenAPICallbackResultNative) Marshal.PtrToStructure(ptr: callbackResultNativePtr,
                    structureType: typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            var callbackWrapper =
                callbackContainer.Find<Caldafen.PCSDK.GamingServices.OnFetchCharacterFinished>(
                    callbackId: (CallbackId) callbackResultNative.userData);
            if (callbackWrapper == null)
            {
                // no callback requested
                return;
            }

            if (discardingCallbacks)
            {
                callbackWrapper.Dispose();
                return;
            }

            {
                // from here, C# is managed space

                Caldafen.PCSDK.Base.CallbackResult callbackResult = default;

                // Only the callback result needs conversion; the JSON text is already a managed
                // string and is handed over without parsing.
                BaseCommon.TryCatchExecute(callback: () =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                }, outResult: ref callbackResult);

                callbackWrapper.ManagedCallback?.Invoke(callbackResult, jsonString);

                callbackWrapper.Dispose();
            }
        }

        #endregion
    }
}
