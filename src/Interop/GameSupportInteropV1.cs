/*
 * Binds the native GameSupportSDK library for stats, stat changes, achievements and leaderboard
 * ranks, and turns its asynchronous replies into calls on the game's managed callbacks. Each
 * request import takes a callback of one of the native delegate types plus a userData pointer.
 * When native code answers, the matching On*NativeImpl reads the CaldafenAPICallbackResultNative,
 * casts its userData to a CallbackId and looks up the wrapper in the shared callbackContainer.
 * Unless discardingCallbacks is set, it copies the native structs into managed ones through their
 * ToExtern methods inside BaseCommon.TryCatchExecute, invokes the managed callback and disposes
 * the wrapper. Rank requests also flow the other way, through CaldafenRankParamsNative.ToNative.
 */
using System;
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK.Interop
{
    using static BaseCommon;
    using static BaseCommon.ICallbackObject;

    internal static class GameSupportInteropV1
    {
        #region extern native functions

        /// <summary>
        /// Returns its status by value; Cdecl matches the calling convention declared on every
        /// import and callback delegate in this class.
        /// </summary>
        [DllImport(dllName: "GameSupportSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_GameSupportInitialize();

        [DllImport(dllName: "GameSupportSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_GameSupportUnInitialize();

        /// <summary>
        /// Returns nothing: the outcome arrives later through onFinished, so the delegate behind
        /// that function pointer must stay reachable until then. statId is marshaled as a UTF-16
        /// null-terminated string only for the duration of the call.
        /// </summary>
        [DllImport(dllName: "GameSupportSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_Stat(
            [MarshalAs(UnmanagedType.LPWStr)] string statId,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnStatNative onFinished,
            IntPtr userData);

        /// <summary>
        /// statValue crosses as a 4-byte signed integer; the reply arrives as a
        /// CaldafenModifyStatValueNative pointer through OnModifyStatNative.
        /// </summary>
        [DllImport(dllName: "GameSupportSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_ModifyStat(
            [MarshalAs(UnmanagedType.LPWStr)] string statId,
            [MarshalAs(UnmanagedType.I4)] int statValue,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnModifyStatNative onFinished,
            IntPtr userData);

        [DllImport(dllName: "GameSupportSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_Achievement(
            [MarshalAs(UnmanagedType.LPWStr)] string achievementId,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnAchievementNative onFinished,
            IntPtr userData);

        /// <summary>
        /// Takes no id: its callback receives an array pointer and an element count instead of a
        /// single struct.
        /// </summary>
        [DllImport(dllName: "GameSupportSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_AllAchievement(
            [MarshalAs(UnmanagedType.FunctionPtr)] OnAllAchievementNative onFinished,
            IntPtr userData);

        /// <summary>
        /// rankParams is passed by reference, so native code reads the struct in place, including
        /// the leaderboardId pointer that ToNative stored in it.
        /// </summary>
        [DllImport(dllName: "GameSupportSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_Rank(
            ref CaldafenRankParamsNative rankParams,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnRankNative onFinished,
            IntPtr userData);

        /// <summary>
        /// The caller supplies the buffer in version and its capacity in size; this import is not
        /// given any way to grow the buffer.
        /// </summary>
        [DllImport(dllName: "GameSupportSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_GameSupportGetVersion(IntPtr version,
            [MarshalAs(UnmanagedType.U4)] uint size);

        #endregion

        #region native structure

        /// <summary>
        /// Pack = 4 caps field alignment at four bytes, so each struct in this region must match a
        /// native definition built with the same packing, or field offsets drift.
        /// </summary>
        [StructLayout(layoutKind: LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenStatFullIdNative : IFromCpp<Caldafen.PCSDK.GameSupport.CaldafenPCStatFullId>
        {
            /// <summary>
            /// ToExtern leaves this field out of the managed result, but it still occupies the
            /// first slot, so removing it would shift every later field.
            /// </summary>
            public IntPtr caldafenDeleter;
            public IntPtr gameId;
            public IntPtr statId;

            /// <summary>
            /// Each string pointer goes through NativePtrToManagedStr with freeNativeDatas: true,
            /// so run ToExtern once per received struct; a second run hands the same pointers over
            /// again.
            /// </summary>
            public Caldafen.PCSDK.GameSupport.CaldafenPCStatFullId ToExtern()
            {
                return new Caldafen.PCSDK.GameSupport.CaldafenPCStatFullId
                {
                    gameId = BaseUtil.NativePtrToManagedStr(nativePtr: gameId, freeNativeDatas: true),
                    statId = BaseUtil.NativePtrToManagedStr(nativePtr: statId, freeNativeDatas: true),
                };
            }
        }

        [StructLayout(layoutKind: LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenStatNative : IFromCpp<Caldafen.PCSDK.GameSupport.CaldafenPCStat>
        {
            public IntPtr caldafenDeleter;
            /// <summary>
            /// Embedded by value, so its three pointers sit inline between caldafenDeleter and
            /// updatedAt. In a 64-bit process updatedAt lands at offset 32: 8 bytes for the deleter
            /// plus 24 for the three pointers.
            /// </summary>
            public CaldafenStatFullIdNative statFullId;
            /// <summary>
            /// U8 keeps this an unsigned 64-bit value; under Pack = 4 it needs only 4-byte
            /// alignment in the native layout.
            /// </summary>
            [MarshalAs(UnmanagedType.U8)] public UInt64 updatedAt;
            [MarshalAs(UnmanagedType.I4)] public Int32 currentValue;

            public Caldafen.PCSDK.GameSupport.CaldafenPCStat ToExtern()
            {
                return new Caldafen.PCSDK.GameSupport.CaldafenPCStat
                {
                    statFullId = statFullId.ToExtern(),
                    updatedAt = updatedAt,
                    currentValue = currentValue
                };
            }
        }

        [StructLayout(layoutKind: LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenModifyStatValueNative : IFromCpp<Caldafen.PCSDK.GameSupport.CaldafenPCModifyStatValue>
        {
            public IntPtr caldafenDeleter;
            public IntPtr errorMessage;
            [MarshalAs(UnmanagedType.I4)] public Int32 currentValue;
            /// <summary>
            /// I1 marshals the Boolean as a single byte, like a C++ bool, instead of the runtime's
            /// default four-byte BOOL.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)] public Boolean updated;

            public Caldafen.PCSDK.GameSupport.CaldafenPCModifyStatValue ToExtern()
            {
                return new Caldafen.PCSDK.GameSupport.CaldafenPCModifyStatValue
                {
                    errorMessage = BaseUtil.NativePtrToManagedStr(nativePtr: errorMessage, freeNativeDatas: true),
                    currentValue = currentValue,
                    updated = updated
                };
            }
        }

        [StructLayout(layoutKind: LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenAchievementConditionNative : IFromCpp<Caldafen.PCSDK.GameSupport.CaldafenPCAchievementCondition>
        {
            public IntPtr caldafenDeleter;
            public IntPtr valueOperation;
            public IntPtr type;
            [MarshalAs(UnmanagedType.I4)] public Int32 goalValue;

            public Caldafen.PCSDK.GameSupport.CaldafenPCAchievementCondition ToExtern()
            {
                return new Caldafen.PCSDK.GameSupport.CaldafenPCAchievementCondition
                {
                    valueOperation = BaseUtil.NativePtrToManagedStr(nativePtr: valueOperation, freeNativeDatas: true),
                    type = BaseUtil.NativePtrToManagedStr(nativePtr: type, freeNativeDatas: true),
                    goalValue = goalValue
                };
            }
        }

        [StructLayout(layoutKind: LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenAchievementNative : IFromCpp<Caldafen.PCSDK.GameSupport.CaldafenPCAchievement>
        {
            public IntPtr caldafenDeleter;
            /// <summary>
            /// Nested by value, so one PtrToStructure of the outer struct reads it too. Its two
            /// string pointers are converted when this struct's ToExtern calls condition.ToExtern.
            /// </summary>
            public CaldafenAchievementConditionNative condition;
            [MarshalAs(UnmanagedType.I4)] public Int32 value;
            public IntPtr achievementId;
            public IntPtr name;
            public IntPtr description;
            public IntPtr defaultImageUrl;
            public IntPtr achievedImageUrl;
            public IntPtr status;

            /// <summary>
            /// Converts the nested condition first, then six string pointers, each with
            /// freeNativeDatas: true; value is copied unchanged.
            /// </summary>
            public Caldafen.PCSDK.GameSupport.CaldafenPCAchievement ToExtern()
            {
                return new Caldafen.PCSDK.GameSupport.CaldafenPCAchievement
                {
                    condition = condition.ToExtern(),
                    value = value,
                    achievementId = BaseUtil.NativePtrToManagedStr(nativePtr: achievementId, freeNativeDatas: true),
                    name = BaseUtil.NativePtrToManagedStr(nativePtr: name, freeNativeDatas: true),
                    description = BaseUtil.NativePtrToManagedStr(nativePtr: description, freeNativeDatas: true),
                    defaultImageUrl = BaseUtil.NativePtrToManagedStr(nativePtr: defaultImageUrl, freeNativeDatas: true),
                    achievedImageUrl = BaseUtil.NativePtrToManagedStr(nativePtr: achievedImageUrl, freeNativeDatas: true),
                    status = BaseUtil.NativePtrToManagedStr(nativePtr: status, freeNativeDatas: true)
                };
            }
        }

        /// <summary>
        /// Managed-to-native parameters. ToNative allocates a native string for leaderboardId,
        /// which only Dispose releases, so every ToNative must be matched by a Dispose after
        /// CaldafenAPI_Rank returns.
        /// </summary>
        [StructLayout(layoutKind: LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenRankParamsNative : IToCpp<CaldafenRankParamsNative, Caldafen.PCSDK.GameSupport.CaldafenPCRankParams>, IDisposable
        {
            public IntPtr leaderboardId;
            [MarshalAs(UnmanagedType.U4)] public UInt32 pageIndex;
            [MarshalAs(UnmanagedType.U4)] public UInt32 pageSize;
            [MarshalAs(UnmanagedType.I1)] public Boolean includeMyRank;

            /// <summary>
            /// Writes into this instance and then returns it. Because the type is a struct, the
            /// caller gets a copy holding the same leaderboardId pointer, so either copy can be
            /// passed to CaldafenAPI_Rank and disposed.
            /// </summary>
            public CaldafenRankParamsNative ToNative(Caldafen.PCSDK.GameSupport.CaldafenPCRankParams externStruct)
            {
                // Allocates on every call, so calling ToNative twice without a Dispose in between
                // overwrites the first pointer and loses it.
                leaderboardId = BaseUtil.ManagedStrToNativePtr(managedStr: externStruct.leaderboardId);
                pageIndex = externStruct.pageIndex;
                pageSize = externStruct.pageSize;
                includeMyRank = externStruct.includeMyRank;

                return this;
            }

            /// <summary>
            /// Only leaderboardId needs releasing; pageIndex, pageSize and includeMyRank are plain
            /// values.
            /// </summary>
            public void Dispose()
            {
                BaseUtil.FreeNativePtrFromManagedData(nativePtr: leaderboardId);
            }
        }

        [StructLayout(layoutKind: LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenRankNative : IFromCpp<Caldafen.PCSDK.GameSupport.CaldafenPCRank>
        {
            public IntPtr caldafenDeleter;
            public IntPtr nickname;
            public IntPtr profileImage;
            [MarshalAs(UnmanagedType.I4)] public Int32 score;
            [MarshalAs(UnmanagedType.U4)] public UInt32 rank;

            public Caldafen.PCSDK.GameSupport.CaldafenPCRank ToExtern()
            {
                return new Caldafen.PCSDK.GameSupport.CaldafenPCRank
                {
                    nickname = BaseUtil.NativePtrToManagedStr(nativePtr: nickname, freeNativeDatas: true),
                    profileImage = BaseUtil.NativePtrToManagedStr(nativePtr: profileImage, freeNativeDatas: true),
                    score = score,
                    rank = rank
                };
            }
        }

        /// <summary>
        /// Both arguments arrive as raw pointers; OnStatNativeImpl copies them with
        /// Marshal.PtrToStructure instead of letting the runtime marshal them.
        /// </summary>
        [UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnStatNative(
            IntPtr callbackResultNativePtr,
            IntPtr statNativePtr);

        [UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnModifyStatNative(
            IntPtr callbackResultNativePtr,
            IntPtr statValueNativePtr);

        [UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnAchievementNative(
            IntPtr callbackResultNativePtr,
            IntPtr achievementNativePtr);

        /// <summary>
        /// The achievement array arrives as a raw pointer plus a count and is read by
        /// BaseUtil.NativePtrToManagedArr, unlike OnRankNative, where the runtime builds the array.
        /// </summary>
        [UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnAllAchievementNative(
            IntPtr callbackResultNativePtr,
            IntPtr achievementNativeArr,
            [MarshalAs(UnmanagedType.U4)] UInt32 size);

        /// <summary>
        /// SizeParamIndex = 2 points at size, counting from zero, so the runtime copies size
        /// elements into a new CaldafenRankNative[] before the handler runs. rankTotalCount is a
        /// separate value that is only passed through.
        /// </summary>
        [UnmanagedFunctionPointer(callingConvention: CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnRankNative(
            IntPtr callbackResultNativePtr,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]
            CaldafenRankNative[] rankNativeArr,
            [MarshalAs(UnmanagedType.U4)] UInt32 size,
            [MarshalAs(UnmanagedType.U4)] UInt32 rankTotalCount);

        #endregion

        #region callback wrapper

        /// <summary>
        /// Each wrapper only binds a managed delegate type to the ICallbackWrapper base through its
        /// constructor; callbackContainer.Find is called with that same delegate type.
        /// </summary>
        internal class OnStatFinishedWrapper : ICallbackWrapper<Caldafen.PCSDK.GameSupport.OnStatFinished>
        {
            public OnStatFinishedWrapper(Caldafen.PCSDK.GameSupport.OnStatFinished cb) : base(cb)
            {
            }
        }

        internal class OnModifyStatFinishedWrapper : ICallbackWrapper<Caldafen.PCSDK.GameSupport.OnModifyStatFinished>
        {
            public OnModifyStatFinishedWrapper(Caldafen.PCSDK.GameSupport.OnModifyStatFinished cb) : base(cb)
            {
            }
        }

        internal class OnAchievementFinishedWrapper : ICallbackWrapper<Caldafen.PCSDK.GameSupport.OnAchievementFinished>
        {
            public OnAchievementFinishedWrapper(Caldafen.PCSDK.GameSupport.OnAchievementFinished cb) : base(cb)
            {
            }
        }

        internal class OnAllAchievementFinishedWrapper : ICallbackWrapper<Caldafen.PCSDK.GameSupport.OnAllAchievementFinished
        >
        {
            public OnAllAchievementFinishedWrapper(Caldafen.PCSDK.GameSupport.OnAllAchievementFinished cb) : base(cb)
            {
            }
        }

        internal class OnRankFinishedWrapper : ICallbackWrapper<Caldafen.PCSDK.GameSupport.OnRankFinished>
        {
            public OnRankFinishedWrapper(Caldafen.PCSDK.GameSupport.OnRankFinished cb) : base(cb)
            {
            }
        }

        #endregion

        #region native callbacks

        /// <summary>
        /// A static readonly field keeps this one delegate instance reachable for the program's
        /// lifetime, so a function pointer taken from it stays valid whenever native code calls
        /// back.
        /// </summary>
        internal static readonly OnStatNative s_onStatNative = OnStatNativeImpl;

        [BaseCommon.MonoPInvokeCallback(typeof(OnStatNative))]
        internal static void OnStatNativeImpl(IntPtr callbackResultNativePtr, IntPtr statNativePtr)
        {
            // Without both pointers there is neither a userData for the lookup nor a stat to
            // convert, so the reply is dropped before any wrapper is found.
            if (callbackResultNativePtr == IntPtr.Zero || statNativePtr == IntPtr.Zero)
            {
                return;
            }

            // Copies the native struct into managed memory; the string pointers inside are still
            // native and are turned into strings only by ToExtern below.
            var callbackResultNative =
                (BaseInteropV1.CaldafenAPICallbackResultNative) Marshal.PtrToStructure(ptr: callbackResultNativePtr,
                    structureType: typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            var statNative = (CaldafenStatNative) Marshal.PtrToStructure(ptr: statNativePtr,
                structureType: typeof(CaldafenStatNative));

            // The userData field of the callback result is cast to a CallbackId and used to look
            // up the wrapper for this delegate type in the shared container.
            var callbackWrapper =
                callbackContainer.Find<Caldafen.PCSDK.GameSupport.OnStatFinished>(
                    callbackId: (CallbackId) callbackResultNative.userData);
            if (callbackWrapper == null)
            {
                // no callback requested
                return;
            }

            // While callbacks are being discarded, the wrapper is still disposed, but the game's
            // callback is not invoked.
            if (discardingCallbacks)
            {
                callbackWrapper.Dispose();
                return;
            }

            {
                // from here, C# is managed space

                Caldafen.PCSDK.Base.CallbackResult callbackResult = default;
                Caldafen.PCSDK.GameSupport.CaldafenPCStat stat = default;

                // Conversion runs inside TryCatchExecute, which gets callbackResult by reference
                // and so can write to it. stat keeps its default value if its ToExtern throws
                // before the assignment.
                BaseCommon.TryCatchExecute(callback: () =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    stat = statNative.ToExtern();
                }, outResult: ref callbackResult);

                // Runs after TryCatchExecute returns, with whatever callbackResult and stat hold
                // at that point. A null ManagedCallback is skipped, but the wrapper is still
                // disposed below.
                callbackWrapper.ManagedCallback?.Invoke(callbackResult, stat);

                callbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// The modify-stat handler, kept as a single long-lived delegate for the same reason as
        /// s_onStatNative.
        /// </summary>
        internal static readonly OnModifyStatNative s_onModifyStatNative = OnModifyStatNativeImpl;

        [BaseCommon.MonoPInvokeCallback(typeof(OnModifyStatNative))]
        internal static void OnModifyStatNativeImpl(IntPtr callbackResultNativePtr, IntPtr statValueNativePtr)
        {
            // Both pointers are required here too; a reply without the value struct returns before
            // the wrapper lookup.
            if (callbackResultNativePtr == IntPtr.Zero || statValueNativePtr == IntPtr.Zero)
            {
                return;
            }

            var callbackResultNative =
                (BaseInteropV1.CaldafenAPICallbackResultNative) Marshal.PtrToStructure(ptr: callbackResultNativePtr,
                    structureType: typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            var statValueNative =
                (CaldafenModifyStatValueNative) Marshal.PtrToStructure(ptr: statValueNativePtr,
                    structureType: typeof(CaldafenModifyStatValueNative));

            var callbackWrapper =
                callbackContainer.Find<Caldafen.PCSDK.GameSupport.OnModifyStatFinished>(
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
                Caldafen.PCSDK.GameSupport.CaldafenPCModifyStatValue statValue = default;

                BaseCommon.TryCatchExecute(callback: () =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    statValue = statValueNative.ToExtern();
                }, outResult: ref callbackResult);

                callbackWrapper.ManagedCallback?.Invoke(callbackResult, statValue);

                callbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// The achievement handler, kept as a single long-lived delegate like the other s_on*Native
        /// fields.
        /// </summary>
        internal static readonly OnAchievementNative s_onAchievementNative = OnAchievementNativeImpl;

        [BaseCommon.MonoPInvokeCallback(typeof(OnAchievementNative))]
        internal static void OnAchievementNativeImpl(IntPtr callbackResultNativePtr, IntPtr achievementNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero || achievementNativePtr == IntPtr.Zero)
            {
                return;
            }

            var callbackResultNative =
                (BaseInteropV1.CaldafenAPICallbackResultNative) Marshal.PtrToStructure(ptr: callbackResultNativePtr,
                    structureType: typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            // The nested condition struct is read in the same copy, since it is laid out inline.
            var achievementNative = (CaldafenAchievementNative) Marshal.PtrToStructure(ptr: achievementNativePtr,
                structureType: typeof(CaldafenAchievementNative));

            var callbackWrapper =
                callbackContainer.Find<Caldafen.PCSDK.GameSupport.OnAchievementFinished>(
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
                Caldafen.PCSDK.GameSupport.CaldafenPCAchievement achievement = default;

                BaseCommon.TryCatchExecute(callback: () =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    achievement = achievementNative.ToExtern();
                }, outResult: ref callbackResult);

                callbackWrapper.ManagedCallback?.Invoke(callbackResult, achievement);

                callbackWrapper.Dispose();
            }
        }

        internal static readonly OnAllAchievementNative s_onAllAchievementNative = OnAllAchievementNativeImpl;

        [BaseCommon.MonoPInvokeCallback(typeof(OnAllAchievementNative))]
        internal static void OnAllAchievementNativeImpl(IntPtr callbackResultNativePtr, IntPtr achievementNativeArr,
            UInt32 size)
        {
            // Only the result pointer is checked; a null array pointer does not stop the reply
            // here and is passed on to NativePtrToManagedArr inside the guarded block.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var callbackResultNative =
                (BaseInteropV1.CaldafenAPICallbackResultNative) Marshal.PtrToStructure(ptr: callbackResultNativePtr,
                    structureType: typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            var callbackWrapper =
                callbackContainer.Find<Caldafen.PCSDK.GameSupport.OnAllAchievementFinished>(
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
                // Starts empty rather than null, so the game receives a zero-length array when
                // size is 0 or the native array cannot be read.
                Caldafen.PCSDK.GameSupport.CaldafenPCAchievement[] achievementsExtern =
                    Array.Empty<Caldafen.PCSDK.GameSupport.CaldafenPCAchievement>();

                BaseCommon.TryCatchExecute(callback: () =>
                {
                    callbackResult = callbackResultNative.ToExtern();

                    // The output length comes from the array this helper returns, not from size
                    // directly. With three elements returned, the loop converts indices 0 to 2.
                    var achievementsNative =
                        BaseUtil.NativePtrToManagedArr<CaldafenAchievementNative>(nativePtr: achievementNativeArr,
                            size: size);
                    // Allocated only after the native array has been read, so an exception during
                    // the read leaves achievementsExtern as the empty array set above.
                    achievementsExtern = new Caldafen.PCSDK.GameSupport.CaldafenPCAchievement[achievementsNative.Length];
                    for (var i = 0; i < achievementsExtern.Length; i++)
                    {
                        achievementsExtern[i] = achievementsNative[i].ToExtern();
                    }
                }, outResult: ref callbackResult);

                callbackWrapper.ManagedCallback?.Invoke(callbackResult, achievementsExtern);

                callbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// The rank handler, kept as a single long-lived delegate like the others.
        /// </summary>
        internal static readonly OnRankNative s_onRankNative = OnRankNativeImpl;

        [BaseCommon.MonoPInvokeCallback(typeof(OnRankNative))]
        internal static void OnRankNativeImpl(IntPtr callbackResultNativePtr,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]
            CaldafenRankNative[] rankNativeArr,
            UInt32 size,
            UInt32 rankTotalCount)
        {
            // Only the result pointer is checked; a missing rank array shows up later as a null or
            // empty array marshaled by the runtime.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var callbackResultNative =
                (BaseInteropV1.CaldafenAPICallbackResultNative) Marshal.PtrToStructure(ptr: callbackResultNativePtr,
                    structureType: typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            var callbackWrapper =
                callbackContainer.Find<Caldafen.PCSDK.GameSupport.OnRankFinished>(
                    callbackId: (CallbackId) callbackResultNative.userData);
            if (callbackWrapper == null)
            {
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
                // Starts empty, so the game receives a zero-length array, not null, when no ranks
                // are delivered or the conversion throws first.
                var ranksExtern = Array.Empty<Caldafen.PCSDK.GameSupport.CaldafenPCRank>();
                BaseCommon.TryCatchExecute(callback: () =>
                {
                    callbackResult = callbackResultNative.ToExtern();

                    // A new array is made only when there is at least one rank; otherwise the loop
                    // below sees length 0 and does nothing. For size 4, ranksExtern gets four
                    // slots, each filled from the native element at the same index.
                    if (rankNativeArr != null && rankNativeArr.Length >= 1)
                    {
                        ranksExtern = new Caldafen.PCSDK.GameSupport.CaldafenPCRank[rankNativeArr.Length];
                    }

                    for (var i = 0; i < ranksExtern.Length; i++)
                    {
                        ranksExtern[i] = rankNativeArr[i].ToExtern();
                    }
                }, outResult: ref callbackResult);

                // rankTotalCount is passed through untouched, next to the converted ranks.
                callbackWrapper.ManagedCallback?.Invoke(callbackResult, ranksExtern,
                    rankTotalCount);

                callbackWrapper.Dispose();
            }
        }

        #endregion
    }
}
