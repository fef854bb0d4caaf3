/*
 * Declares the P/Invoke surface of the native log library and the glue for its asynchronous send.
 * A managed send parameter is converted with ToNative, which allocates a Unicode HGlobal string
 * for each text field, and the struct must be disposed after the call to free them. When native
 * code reports completion, OnLogSendNativeImpl treats the result's userData as a CallbackId. It
 * finds the wrapper by that id, converts the result, invokes the managed callback and disposes the
 * wrapper.
 */
using System;
using System.Runtime.InteropServices;
using static Caldafen.PCSDK.Interop.BaseInteropV1;

namespace Caldafen.PCSDK
{
    static class LogInteropV1
    {
        [UnmanagedFunctionPointerAttribute(Caldafen.PCSDK.LogConstant.NativeAPICallingConvention, CharSet = CharSet.Unicode)]
        internal delegate void OnLogSendNative(IntPtr callbackResultNativePtr);

        /// <summary>
        /// Pack 4 and sequential layout fix the field offsets. The two ids travel as 64-bit
        /// integers and every text field as a pointer to a UTF-16 string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenLogSendParamNative : BaseCommon.IToCpp<CaldafenLogSendParamNative, Log.CaldafenPCLogSendParam>, IDisposable
        {
            [MarshalAs(UnmanagedType.I8)]
            public Int64 auid;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 cuid;
            public IntPtr mktType1;
            public IntPtr mktId1;
            public IntPtr mktType2;
            public IntPtr mktId2;
            public IntPtr gameVersion;
            public IntPtr logGroupId;
            public IntPtr serverCd;
            public IntPtr serverCdDet;
            public IntPtr lvCd;
            public IntPtr lvCdDet;
            public IntPtr contents;
            /// <summary>
            /// Fills this instance and returns a copy that holds the same pointers. Only one of the
            /// two should be disposed, and only after the native call has finished reading the
            /// strings. Null managed strings become zero pointers.
            /// </summary>
            public CaldafenLogSendParamNative ToNative(Log.CaldafenPCLogSendParam externStruct)
            {
                auid = externStruct.auid;
                cuid = externStruct.cuid;
                mktType1 = BaseUtil.ManagedStrToNativePtr(externStruct.mktType1, true);
                mktId1 = BaseUtil.ManagedStrToNativePtr(externStruct.mktId1, true);
                mktType2 = BaseUtil.ManagedStrToNativePtr(externStruct.mktType2, true);
                mktId2 = BaseUtil.ManagedStrToNativePtr(externStruct.mktId2, true);
                gameVersion = BaseUtil.ManagedStrToNativePtr(externStruct.gameVersion, true);
                logGroupId = BaseUtil.ManagedStrToNativePtr(externStruct.logGroupId, true);
                serverCd = BaseUtil.ManagedStrToNativePtr(externStruct.serverCd, true);
                serverCdDet = BaseUtil.ManagedStrToNativePtr(externStruct.serverCdDet, true);
                lvCd = BaseUtil.ManagedStrToNativePtr(externStruct.lvCd, true);
                lvCdDet = BaseUtil.ManagedStrToNativePtr(externStruct.lvCdDet, true);
                contents = BaseUtil.ManagedStrToNativePtr(externStruct.contents, true);
                return this;
            }
            /// <summary>
            /// Zero pointers are skipped, so a struct that was never filled can be disposed.
            /// </summary>
            public void Dispose()
            {
                BaseUtil.FreeNativePtrFromManagedData(mktType1);
                BaseUtil.FreeNativePtrFromManagedData(mktId1);
                BaseUtil.FreeNativePtrFromManagedData(mktType2);
                BaseUtil.FreeNativePtrFromManagedData(mktId2);
                BaseUtil.FreeNativePtrFromManagedData(gameVersion);
                BaseUtil.FreeNativePtrFromManagedData(logGroupId);
                BaseUtil.FreeNativePtrFromManagedData(serverCd);
                BaseUtil.FreeNativePtrFromManagedData(serverCdDet);
                BaseUtil.FreeNativePtrFromManagedData(lvCd);
                BaseUtil.FreeNativePtrFromManagedData(lvCdDet);
                BaseUtil.FreeNativePtrFromManagedData(contents);
            }
        }
        [DllImport(LogConstant.NativeDllName, CallingConvention = LogConstant.NativeAPICallingConvention)]
        public static extern CaldafenAPIResultNative CaldafenAPI_LogInitialize();

        [DllImport(LogConstant.NativeDllName, CallingConvention = LogConstant.NativeAPICallingConvention)]
        public static extern CaldafenAPIResultNative CaldafenAPI_LogUnInitialize();

        [DllImport(LogConstant.NativeDllName, CallingConvention = LogConstant.NativeAPICallingConvention)]
        public static extern void CaldafenAPI_LogSend(ref CaldafenLogSendParamNative logSendParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnLogSendNative onFinished, IntPtr userData);

        [DllImport(LogConstant.NativeDllName, CallingConvention = LogConstant.NativeAPICallingConvention)]
        public static extern CaldafenAPIResultNative CaldafenAPI_LogGetVersion(IntPtr version, [MarshalAs(UnmanagedType.U4)] UInt32 size);

        internal class OnLogSendFinishedWrapper : BaseCommon.ICallbackWrapper<Log.OnLogSendFinished>
        {
            public OnLogSendFinishedWrapper(Log.OnLogSendFinished cb)
                :base(cb)
            {

            }
        }

        /// <summary>
        /// A zero result pointer returns at once and leaves any wrapper registered. An id that is
        /// unknown, or that is registered for another delegate type, is ignored.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnLogSendNative))]
        static
        internal
        void OnLogSendNativeImpl(IntPtr callbackResultNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(CaldafenAPICallbackResultNative));

            var wrapper = BaseCommon.ICallbackObject.callbackContainer.Find<Log.OnLogSendFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
            if (wrapper != null)
            {
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    wrapper.Dispose();
                    return;
                }

                // The lambda assigns the same captured variable that is passed by reference. If
                // ToExtern throws, the callback still receives a default result that carries the
                // exception message and the managed-exception code.
                var callbackResult = new Base.CallbackResult();
                BaseCommon.TryCatchExecute(()=> {
                    callbackResult = callbackResultNative.ToExtern();
                },
                ref callbackResult);
                wrapper.ManagedCallback?.Invoke(callbackResult);
                // Disposing removes the id from the container, so a repeated completion for the
                // same id finds nothing.
                wrapper.Dispose();
            }
        }

        /// <summary>
        /// A static reference keeps this delegate from being garbage-collected while native code
        /// may still hold the function pointer made from it.
        /// </summary>
        internal static readonly OnLogSendNative s_onLogSendNative = OnLogSendNativeImpl;
    }
}
