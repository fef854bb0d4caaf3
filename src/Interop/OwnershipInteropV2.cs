/*
 * Binds the native ownership query. Caldafen_FetchOwnerships is called with a parameter pointer, a
 * function pointer and user data, and native code later calls OnOwnershipListNativeImpl with a
 * callback result and a list of ownership records. The handler finds the registered managed
 * wrapper by the CallbackId in the result, then marshals the result. It copies the native list
 * into a managed ICaldafenOwnershipList through MarshalOwnershipList and MarshalOwnership, then
 * invokes and disposes the wrapper. The Raw structs are type tags whose static methods unwrap a
 * NativeHandle and call the matching native getter.
 */
namespace Caldafen.PCSDK.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using static BaseCommon;
    using static Caldafen.PCSDK.V3.Base;
    using static Caldafen.PCSDK.V3.Ownership;

    // see - Ownership.h
    internal static class OwnershipInteropV2
    {
        /// <summary>
        /// Starts an ownership fetch. The delegate passed in must stay reachable until native code
        /// calls it, which the static s_onOwnershipListRaw field does, and userData comes back in
        /// the callback result.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static void
        Caldafen_FetchOwnerships(
            IntPtr param /* _In_ */,
            [MarshalAs(UnmanagedType.FunctionPtr)] OwnershipInteropV2.OnOwnershipListCallbackRaw callback /* _In_opt_ */,
            IntPtr userData /* _In_opt_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenOwnership_GetGameId(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static Int32
        Caldafen_ICaldafenOwnership_GetGameCode(
            IntPtr self /* _In_ */
        );

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static Int32
        Caldafen_ICaldafenOwnership_GetOwnershipCode(
            IntPtr self /* _In_ */
        );

        /// <summary>
        /// Returned as an unsigned 64-bit value and passed through unchanged; nothing in this class
        /// converts it to a date type.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt64
        Caldafen_ICaldafenOwnership_GetPurchaseDate(
            IntPtr self /* _In_ */
        );

        // ICaldafenOwnershipList - functions

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32
        Caldafen_ICaldafenOwnershipList_GetCount(
            IntPtr self /* _In_ */
        );

        /// <summary>
        /// Returns a raw pointer to the entry at index. A null entry is still wrapped and later
        /// marshalled as a default record.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr
        Caldafen_ICaldafenOwnershipList_GetAt(
            IntPtr self /* _In_ */,
            UInt32 index /* _In_ */
        );

        // raw callbacks
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnOwnershipListCallbackRaw(
            IntPtr callbackResult /* _In_opt_ */,
            IntPtr ownerships /* _In_opt_ */
        );

        // raw callbacks receivers

        [MonoPInvokeCallbackAttribute(typeof(OnOwnershipListCallbackRaw))]
        internal static void OnOwnershipListNativeImpl(
            IntPtr callbackResultNativePtr /* _In_opt_ */,
            IntPtr ownershipsNativePtr /* _In_opt_ */
        )
        {
            // Without a result pointer the user data cannot be read, so the call is dropped before
            // the list pointer is looked at.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            // The list pointer is optional and is wrapped without a null check.
            // MarshalOwnershipList tests IsValid and yields a default list when that fails.
            var listHandle = new BaseInteropV2.NativeHandle<OwnershipInteropV2.ICaldafenOwnershipListRaw>(ownershipsNativePtr);
            var userData = BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            var managedWrapper = ICallbackObject.callbackContainer.Find<OnOwnershipListCallback>((CallbackId)userData);
            if (null == managedWrapper)
            {
                return;
            }

            // clear callback before executing
            if (ICallbackObject.discardingCallbacks)
            {
                // Discarding disposes the wrapper before either native object is marshalled, so
                // neither the result nor the list is read.
                managedWrapper.Dispose();
                return;
            }

            var callbackResult = default(ICaldafenCallbackResult);
            var ownerships = default(ICaldafenOwnershipList);
            // The result is marshalled before the list, so it is already set if list marshalling
            // stops early. Only callbackResult is handed to TryCatchExecute by reference;
            // ownerships changes only through the lambda's assignment.
            TryCatchExecute(() =>
            {
                callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);

                ownerships = MarshalOwnershipList(listHandle);
            }, ref callbackResult);

            if (null != managedWrapper.ManagedCallback)
            {
                managedWrapper.ManagedCallback(callbackResult, ownerships);
            }

            // Every path that found a wrapper ends by disposing it, after the user callback when
            // one is set.
            managedWrapper.Dispose();
        }

        // callback points
        internal static readonly OnOwnershipListCallbackRaw s_onOwnershipListRaw = OnOwnershipListNativeImpl;

        // callback data wrapper (for holding pointer temp)
        internal class OnOwnershipListCallbackWrapper : ICallbackWrapper<OnOwnershipListCallback>
        {
            public OnOwnershipListCallbackWrapper(OnOwnershipListCallback cb) : base(cb)
            {
            }
        }

        // marshals 

        internal static ICaldafenOwnership MarshalOwnership(BaseInteropV2.NativeHandle<ICaldafenOwnershipRaw> h)
        {
            // An invalid handle yields a default record rather than an exception, and
            // MarshalOwnershipList relies on this for null entries.
            if (!h.IsValid)
            {
                return default(ICaldafenOwnership);
            }

            return new ICaldafenOwnership(
                ICaldafenOwnershipRaw.GetGameId(h),
                ICaldafenOwnershipRaw.GetGameCode(h),
                ICaldafenOwnershipRaw.GetOwnershipCode(h),
                ICaldafenOwnershipRaw.GetPurchaseDate(h)
            );
        }

        /// <summary>
        /// Copies the whole native list into a managed array in one pass by index. For example, a
        /// count of 3 reads GetAt(h, 0), GetAt(h, 1) and GetAt(h, 2) into slots 0 to 2.
        /// </summary>
        internal static ICaldafenOwnershipList MarshalOwnershipList(BaseInteropV2.NativeHandle<ICaldafenOwnershipListRaw> h)
        {
            if (!h.IsValid)
            {
                return default(ICaldafenOwnershipList);
            }

            var count = ICaldafenOwnershipListRaw.GetCount(h);
            // A count of zero gives an empty array and a list wrapping it, which differs from the
            // default list returned for an invalid handle.
            var ownerships = new ICaldafenOwnership[count];
            for (uint i = 0; i < count; i++)
            {
                // An entry whose pointer is null becomes a default ICaldafenOwnership in the array
                // instead of being skipped, so indexes stay aligned with the native list.
                var ownershipHandle = new BaseInteropV2.NativeHandle<ICaldafenOwnershipRaw>(ICaldafenOwnershipListRaw.GetAt(h, i));
                ownerships[i] = MarshalOwnership(ownershipHandle);
            }

            return new ICaldafenOwnershipList(ownerships);
        }

        // marshal helpers

        static string Str(IntPtr p)
        {
            return p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);
        }

        // direct functions

        // ICaldafenOwnership - functions
        public struct ICaldafenOwnershipRaw
        {
            public static string
            GetGameId(
                BaseInteropV2.NativeHandle<ICaldafenOwnershipRaw> self /* _In_ */
            )
            {
                return OwnershipInteropV2.Str(OwnershipInteropV2.Caldafen_ICaldafenOwnership_GetGameId((IntPtr)self));
            }

            public static ECaldafenOwnershipGameCode
            GetGameCode(
                BaseInteropV2.NativeHandle<ICaldafenOwnershipRaw> self /* _In_ */
            )
            {
                // The Int32 is cast straight to the enum, so a code with no named member keeps its
                // numeric value instead of failing.
                return (ECaldafenOwnershipGameCode)OwnershipInteropV2.Caldafen_ICaldafenOwnership_GetGameCode((IntPtr)self);
            }

            public static ECaldafenOwnershipCode
            GetOwnershipCode(
                BaseInteropV2.NativeHandle<ICaldafenOwnershipRaw> self /* _In_ */
            )
            {
                return (ECaldafenOwnershipCode)OwnershipInteropV2.Caldafen_ICaldafenOwnership_GetOwnershipCode((IntPtr)self);
            }

            public static UInt64
            GetPurchaseDate(
                BaseInteropV2.NativeHandle<ICaldafenOwnershipRaw> self /* _In_ */
            )
            {
                return OwnershipInteropV2.Caldafen_ICaldafenOwnership_GetPurchaseDate((IntPtr)self);
            }

        }
        // ICaldafenOwnershipList - functions
        public struct ICaldafenOwnershipListRaw
        {
            public static UInt32
            GetCount(
                BaseInteropV2.NativeHandle<ICaldafenOwnershipListRaw> self /* _In_ */
            )
            {
                return OwnershipInteropV2.Caldafen_ICaldafenOwnershipList_GetCount((IntPtr)self);
            }

            public static IntPtr
            GetAt(
                BaseInteropV2.NativeHandle<ICaldafenOwnershipListRaw> self /* _In_ */,
                UInt32 index /* _In_ */
            )
            {
                // No bounds check is made here; MarshalOwnershipList keeps index below GetCount.
                return OwnershipInteropV2.Caldafen_ICaldafenOwnershipList_GetAt((IntPtr)self, index);
            }

        }
    }
}
