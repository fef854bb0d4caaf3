/*
 * Binds the native BaseSDK send-log functions for managed code. A log parameter object is created
 * natively through CreateParamAs, its fields are read and written through the
 * ICaldafenSendLogParamRaw wrappers, and Caldafen_SendLog submits it with a function pointer and
 * user data. When native code reports completion it calls OnSendLogNativeImpl, which uses the user
 * data to find the registered managed wrapper, turns the native result into an
 * ICaldafenCallbackResult and hands it to the user callback. String fields cross as UTF-16:
 * setters send managed strings as LPWStr, and getters copy native buffers back through Str.
 */
namespace Caldafen.PCSDK.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using static BaseCommon;
    using static Caldafen.PCSDK.V3.Base;
    using static Caldafen.PCSDK.V3.Log;

    // see - Log.h
    internal static class LogInteropV2
    {
        /// <summary>
        /// Submits a send-log parameter object built through the setters below; callback and
        /// userData are both optional. The delegate becomes a native function pointer, which stays
        /// callable only while the delegate object is reachable. Passing the static s_onSendLogRaw
        /// keeps it reachable for the life of the process. userData comes back inside the callback
        /// result, where OnSendLogNativeImpl reads it.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static void
        Caldafen_SendLog(
            IntPtr pLogSendParam /* _In_ */,
            [MarshalAs(UnmanagedType.FunctionPtr)] LogInteropV2.OnSendLogCallbackRaw callback /* _In_opt_ */,
            IntPtr userData /* _In_opt_ */
        );

        /// <summary>
        /// Auid and Cuid are plain 64-bit integers passed by value, so unlike the string fields
        /// they need no marshalling and have no null case.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static Int64
        Caldafen_ICaldafenSendLogParam_GetAuid(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetAuid(
            IntPtr self /* _In_ */,
            Int64 val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static Int64
        Caldafen_ICaldafenSendLogParam_GetCuid(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetCuid(
            IntPtr self /* _In_ */,
            Int64 val /* _In_ */
        );

        /// <summary>
        /// String getters return a raw pointer to native UTF-16 text, which may be null. The Raw
        /// wrappers copy it into a managed string through Str and never free it.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetMktType1(
            IntPtr self /* _In_ */
        );

        /// <summary>
        /// CharSet.Unicode with LPWStr sends the managed string as a null-terminated UTF-16
        /// pointer. That pointer is only guaranteed valid for the duration of the call, so native
        /// code has to copy the text to keep it. A null string arrives as a null pointer.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetMktType1(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetMktId1(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetMktId1(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetMktType2(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetMktType2(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetMktId2(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetMktId2(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetGameVersion(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetGameVersion(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetLogGroupId(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetLogGroupId(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetServerCode(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetServerCode(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetServerCodeDetail(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetServerCodeDetail(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetLevelCode(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetLevelCode(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetLevelCodeDetail(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetLevelCodeDetail(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetExternalId(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetExternalId(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        /// <summary>
        /// Contents follows the same pointer-returning pattern as the other string fields, so
        /// GetContents builds a new managed copy on every call.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenSendLogParam_GetContents(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public extern static void
        Caldafen_ICaldafenSendLogParam_SetContents(
            IntPtr self /* _In_ */,
            [MarshalAs(UnmanagedType.LPWStr)] string val /* _In_ */
        );

        // raw callbacks
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnSendLogCallbackRaw(
            IntPtr callbackResult /* _In_opt_ */,
            IntPtr reserved /* _Reserved_ */
        );

        // raw callbacks receivers

        [MonoPInvokeCallbackAttribute(typeof(OnSendLogCallbackRaw))]
        internal static void OnSendLogNativeImpl(
            IntPtr callbackResultNativePtr /* _In_opt_ */,
            IntPtr reserved /* _Reserved_ */
        )
        {
            // A null result pointer leaves nothing to read the user data from, so the call is
            // dropped and any registered wrapper is left as it is.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            // Wrapping the pointer as a typed handle lets the ICaldafenCallbackResultRaw accessors
            // and MarshalCallbackResult accept it.
            var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            // The user data passed to Caldafen_SendLog is the CallbackId of the registered wrapper,
            // so it is read back here to locate that wrapper.
            var userData = BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            var managedWrapper = ICallbackObject.callbackContainer.Find<OnSendLogCallback>((CallbackId)userData);
            // No wrapper is registered under that id, so the completion is ignored and no user
            // code runs.
            if (null == managedWrapper)
            {
                return;
            }

            // clear callback before executing
            if (ICallbackObject.discardingCallbacks)
            {
                // While discarding is on, the wrapper is disposed without the result being
                // marshalled or the user callback running, so late completions release their
                // wrapper with no other visible effect.
                managedWrapper.Dispose();
                return;
            }

            var callbackResult = default(ICaldafenCallbackResult);
            // Marshalling runs through TryCatchExecute, which is also given callbackResult by
            // reference. Whatever callbackResult holds when it returns is what the user callback
            // receives.
            TryCatchExecute(() =>
            {
                callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
            }, ref callbackResult);

            // A wrapper may hold a null callback. In that case the result is still marshalled and
            // the wrapper still disposed, but nothing is invoked.
            if (null != managedWrapper.ManagedCallback)
            {
                managedWrapper.ManagedCallback(callbackResult);
            }

            // Each path that found a wrapper ends by disposing it, so one wrapper serves at most
            // one completion in this handler.
            managedWrapper.Dispose();
        }

        // callback points
        internal static readonly OnSendLogCallbackRaw s_onSendLogRaw = OnSendLogNativeImpl;

        // callback data wrapper (for holding pointer temp)
        internal class OnSendLogCallbackWrapper : ICallbackWrapper<OnSendLogCallback>
        {
            /// <summary>
            /// Adds nothing to ICallbackWrapper. Its base type argument OnSendLogCallback matches
            /// the type the handler passes to Find, which is how a completion gets back to this
            /// user callback.
            /// </summary>
            public OnSendLogCallbackWrapper(OnSendLogCallback cb) : base(cb)
            {
            }
        }

        // marshal helpers

        static string Str(IntPtr p)
        {
            // A zero pointer is mapped to null before any read. Otherwise PtrToStringUni copies
            // UTF-16 characters up to the first null terminator into a new managed string, neither
            // freeing nor keeping the native buffer.
            return p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);
        }

        // direct functions

        // ICaldafenSendLogParam - functions
        public struct ICaldafenSendLogParamRaw
        {
            /// <summary>
            /// Each wrapper takes a NativeHandle typed with ICaldafenSendLogParamRaw, so a handle
            /// of another raw type does not compile here. The explicit IntPtr cast unwraps it for
            /// the DllImport call. The struct holds no fields and only serves as that type tag.
            /// </summary>
            public static Int64
            GetAuid(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Caldafen_ICaldafenSendLogParam_GetAuid((IntPtr)self);
            }

            /// <summary>
            /// Writes the 64-bit value as it is; no range or validity check is made on the managed
            /// side.
            /// </summary>
            public static void
            SetAuid(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                Int64 val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetAuid((IntPtr)self, val);
            }

            public static Int64
            GetCuid(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Caldafen_ICaldafenSendLogParam_GetCuid((IntPtr)self);
            }

            public static void
            SetCuid(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                Int64 val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetCuid((IntPtr)self, val);
            }

            /// <summary>
            /// Callers get null, not an empty string, when the native getter yields a null pointer.
            /// An empty native string still comes back as an empty managed string.
            /// </summary>
            public static string
            GetMktType1(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetMktType1((IntPtr)self));
            }

            /// <summary>
            /// Passes val through unchanged: a null val reaches native code as a null pointer, and
            /// this wrapper checks neither length nor content.
            /// </summary>
            public static void
            SetMktType1(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetMktType1((IntPtr)self, val);
            }

            public static string
            GetMktId1(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetMktId1((IntPtr)self));
            }

            public static void
            SetMktId1(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetMktId1((IntPtr)self, val);
            }

            public static string
            GetMktType2(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetMktType2((IntPtr)self));
            }

            public static void
            SetMktType2(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetMktType2((IntPtr)self, val);
            }

            public static string
            GetMktId2(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetMktId2((IntPtr)self));
            }

            public static void
            SetMktId2(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetMktId2((IntPtr)self, val);
            }

            public static string
            GetGameVersion(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetGameVersion((IntPtr)self));
            }

            public static void
            SetGameVersion(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetGameVersion((IntPtr)self, val);
            }

            public static string
            GetLogGroupId(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetLogGroupId((IntPtr)self));
            }

            public static void
            SetLogGroupId(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetLogGroupId((IntPtr)self, val);
            }

            public static string
            GetServerCode(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetServerCode((IntPtr)self));
            }

            public static void
            SetServerCode(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetServerCode((IntPtr)self, val);
            }

            public static string
            GetServerCodeDetail(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetServerCodeDetail((IntPtr)self));
            }

            public static void
            SetServerCodeDetail(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetServerCodeDetail((IntPtr)self, val);
            }

            public static string
            GetLevelCode(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetLevelCode((IntPtr)self));
            }

            public static void
            SetLevelCode(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetLevelCode((IntPtr)self, val);
            }

            public static string
            GetLevelCodeDetail(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetLevelCodeDetail((IntPtr)self));
            }

            public static void
            SetLevelCodeDetail(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetLevelCodeDetail((IntPtr)self, val);
            }

            public static string
            GetExternalId(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetExternalId((IntPtr)self));
            }

            public static void
            SetExternalId(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetExternalId((IntPtr)self, val);
            }

            public static string
            GetContents(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */
            )
            {
                return LogInteropV2.Str(LogInteropV2.Caldafen_ICaldafenSendLogParam_GetContents((IntPtr)self));
            }

            /// <summary>
            /// Like the other setters it holds no state, so the handle alone decides which native
            /// parameter object is changed.
            /// </summary>
            public static void
            SetContents(
                BaseInteropV2.NativeHandle<ICaldafenSendLogParamRaw> self /* _In_ */,
                string val /* _In_ */
            )
            {
                LogInteropV2.Caldafen_ICaldafenSendLogParam_SetContents((IntPtr)self, val);
            }

        }

        /// <summary>
        /// Creates a native parameter object for the given kind and wraps it as a handle typed by
        /// T. T carries no data and only selects which Raw accessor set accepts the handle, so the
        /// caller must pick the T that matches kind; nothing here checks the pair. For example,
        /// CreateParamAs&lt;ICaldafenSendLogParamRaw&gt;(kind) yields a handle that SetContents and
        /// the other send-log setters accept.
        /// </summary>
        public static BaseInteropV2.NativeHandle<T> CreateParamAs<T>(ECaldafenLogTypeKind kind)
        where T : struct
        {
            // The enum is cast to int because the native creator takes a plain integer kind. No
            // null check is made here on the returned pointer.
            return new BaseInteropV2.NativeHandle<T>(BaseInteropV2.Caldafen_CreateParam((int)kind));
        }
    }
}
