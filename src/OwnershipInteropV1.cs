/*
 * Declares the P/Invoke surface of the native ownership library and converts its asynchronous list
 * result. Native code calls OnOwnershipListNativeImpl with a result struct and an array of
 * ownership records. The handler finds the registered wrapper by the result's userData and copies
 * each record into a managed CaldafenPCOwnership. It then invokes the callback with the result and
 * the array and disposes the wrapper. s_onOwnershipListNative sits in a static field so the
 * delegate stays alive while native code can call it.
 */
using System;
using System.Runtime.InteropServices;
using static Caldafen.PCSDK.Interop.BaseInteropV1;

namespace Caldafen.PCSDK
{
    static class OwnershipInteropV1
    {
        [UnmanagedFunctionPointerAttribute(Caldafen.PCSDK.OwnershipConstant.NativeCallbackCallingConvention)]
        internal delegate void OnOwnershipListNative(IntPtr callbackResultNativePtr, IntPtr ownershipNativeArr, uint size);

        /// <summary>
        /// Records are read at Marshal.SizeOf intervals, so this Pack 4 layout must match the
        /// native record. The enums travel as 32-bit values, and purchaseDate is copied unchanged
        /// as a raw 64-bit value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenOwnershipNative : BaseCommon.IFromCpp<Ownership.CaldafenPCOwnership>
        {
            public IntPtr caldafenDeleter;
            public IntPtr gameId;
            [MarshalAs(UnmanagedType.U4)]
            public Ownership.OwnershipGameCode gameCode;
            [MarshalAs(UnmanagedType.U4)]
            public Ownership.OwnershipCode ownershipCode;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 purchaseDate;
            /// <summary>
            /// Copies gameId into a managed string without freeing the native one.
            /// </summary>
            public Ownership.CaldafenPCOwnership ToExtern()
            {
                return new Ownership.CaldafenPCOwnership
                {
                    gameId = BaseUtil.NativePtrToManagedStr(gameId, true),
                    gameCode = gameCode,
                    ownershipCode = ownershipCode,
                    purchaseDate = purchaseDate,
                };
            }
        }
        [DllImport(OwnershipConstant.NativeDllName, CallingConvention = OwnershipConstant.NativeAPICallingConvention)]
        public static extern CaldafenAPIResultNative CaldafenAPI_OwnershipInitialize();

        [DllImport(OwnershipConstant.NativeDllName, CallingConvention = OwnershipConstant.NativeAPICallingConvention)]
        public static extern CaldafenAPIResultNative CaldafenAPI_OwnershipUnInitialize();

        [DllImport(OwnershipConstant.NativeDllName, CallingConvention = OwnershipConstant.NativeAPICallingConvention)]
        public static extern void CaldafenAPI_OwnershipList([MarshalAs(UnmanagedType.FunctionPtr)] OnOwnershipListNative onFinished, IntPtr userData);

        [DllImport(OwnershipConstant.NativeDllName, CallingConvention = OwnershipConstant.NativeAPICallingConvention)]
        public static extern CaldafenAPIResultNative CaldafenAPI_OwnershipGetVersion(IntPtr version, [MarshalAs(UnmanagedType.U4)] uint size);

        internal class OnOwnershipListFinishedWrapper : BaseCommon.ICallbackWrapper<Ownership.OnOwnershipListFinished>
        {
            public OnOwnershipListFinishedWrapper(Ownership.OnOwnershipListFinished cb)
                : base(cb)
            {

            }
        }

        [BaseCommon.MonoPInvokeCallback(typeof(OnOwnershipListNative))]
        static
        internal
        void OnOwnershipListNativeImpl(IntPtr callbackResultNativePtr, IntPtr ownershipNativeArr, uint size)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(CaldafenAPICallbackResultNative));

            var wrapper = BaseCommon.ICallbackObject.callbackContainer.Find<Ownership.OnOwnershipListFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
            if (wrapper != null)
            {
                // Discarding releases the wrapper without invoking the callback or reading the
                // array.
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    wrapper.Dispose();
                    return;
                }

                var callbackResult = new Base.CallbackResult();
                // Starts empty so the callback always receives a non-null array. If conversion
                // throws, a failure before or in NativePtrToManagedArr leaves it empty. A failure
                // converting record 2 of 5 leaves a length-5 array whose entries from index 2 on
                // are default values.
                Ownership.CaldafenPCOwnership[] ownershipsExtern = Array.Empty<Ownership.CaldafenPCOwnership>();
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    var ownershipsNative = BaseUtil.NativePtrToManagedArr<CaldafenOwnershipNative>(ownershipNativeArr, size);
                    ownershipsExtern = new Ownership.CaldafenPCOwnership[ownershipsNative.Length];
                    for (int i = 0; i < ownershipsExtern.Length; ++i)
                    {
                        ownershipsExtern[i] = ownershipsNative[i].ToExtern();
                    }
                },
                ref callbackResult);
                wrapper.ManagedCallback?.Invoke(callbackResult, ownershipsExtern);
                wrapper.Dispose();
            }
        }

        internal static readonly OnOwnershipListNative s_onOwnershipListNative = OnOwnershipListNativeImpl;
    }
}
