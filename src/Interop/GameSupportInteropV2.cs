/*
 * Binds the native BaseSDK game-support functions for stats, achievements and rankings and turns
 * their asynchronous results into managed values. A request goes out through a Caldafen_Fetch* or
 * Caldafen_SetStat import with a param pointer, one of the static raw delegates and a user-data
 * value. Native code later calls the matching On*NativeImpl handler, which reads the user data
 * back from the callback result and finds the registered entry in
 * ICallbackObject.callbackContainer. It then marshals the native objects through the Marshal*
 * functions and the *Raw accessor structs, invokes the managed callback and disposes the entry,
 * unless the shared discardingCallbacks flag says to drop the result.
 */
using System;
using System.Runtime.InteropServices;
using static Caldafen.PCSDK.V3.Base;
using static Caldafen.PCSDK.V3.GameSupport;

namespace Caldafen.PCSDK.Interop
{
    using static BaseCommon;
    using static BaseInteropV2;

    /// <summary>
    /// Static holder for the P/Invoke declarations, the native-to-managed result handlers and the
    /// handle accessors. It keeps no instance state; the handlers share only the callback container
    /// and discard flag on ICallbackObject, plus the static delegate fields declared further down.
    /// </summary>
    internal static class GameSupportInteropV2
    {
        #region DLL Imports

        /// <summary>
        /// Starts an asynchronous stat fetch. The callback parameter is marshalled as a native
        /// function pointer, so pass s_onStatRaw rather than a new delegate. The reply reaches
        /// OnGetStatNativeImpl, which casts the user data it reads from the callback result to a
        /// CallbackId to find the pending entry.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_FetchStat", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_FetchStat(IntPtr pStatParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnGetStatCallbackRaw callback, IntPtr userData);
        
        /// <summary>
        /// Same shape as Caldafen_FetchStat. Pass s_onSetStatRaw; the reply reaches
        /// OnSetStatNativeImpl, which looks up an OnSetStatCallback entry with the user data read
        /// back from the callback result.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_SetStat", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_SetStat(IntPtr pSetStatParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnSetStatCallbackRaw callback, IntPtr userData);
        
        /// <summary>
        /// Single-achievement fetch. Pair it with s_onAchievementRaw; the reply reaches
        /// OnGetAchievementNativeImpl, which looks up an OnGetAchievementCallback entry.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_FetchAchievement", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_FetchAchievement(IntPtr pAchievementParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnGetAchievementCallbackRaw callback, IntPtr userData);
        
        /// <summary>
        /// Achievement list fetch. Pair it with s_onAchievementsRaw; the reply reaches
        /// OnGetAchievementsNativeImpl, which hands the list pointer to MarshalAchievementList.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_FetchAchievements", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_FetchAchievements(IntPtr pAchievementsParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnGetAchievementsCallbackRaw callback, IntPtr userData);
        
        /// <summary>
        /// Ranking fetch. Pair it with s_onRankRaw; the reply reaches OnGetRankingNativeImpl, which
        /// hands the ranking pointer to MarshalRanking.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_FetchRanking", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_FetchRanking(IntPtr pRankParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnGetRankingCallbackRaw callback, IntPtr userData);
        
        #endregion
        #region Property DllImports

        // ICaldafenStatFullId
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenStatFullId_GetGameId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenStatFullId_GetGameId(IntPtr self);
        /// <summary>
        /// Returns a pointer to UTF-16 text, as do the other IntPtr-returning getters below.
        /// ICaldafenStatFullIdRaw.GetStatsId copies it with Str, which turns a zero pointer into
        /// null.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenStatFullId_GetStatsId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenStatFullId_GetStatsId(IntPtr self);

        // ICaldafenStat
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenStat_GetStatsFullId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenStat_GetStatsFullId(IntPtr self);
        /// <summary>
        /// The UInt64 is passed through unchanged into the ICaldafenStat built by MarshalStat; no
        /// conversion is applied on the managed side.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenStat_GetUpdatedAt", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt64 Caldafen_ICaldafenStat_GetUpdatedAt(IntPtr self);
        /// <summary>
        /// Returned by value as Int32 and becomes the third ICaldafenStat constructor argument.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenStat_GetCurrentValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 Caldafen_ICaldafenStat_GetCurrentValue(IntPtr self);

        // ICaldafenSetStatOutcome
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenSetStatOutcome_GetErrorMessage", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenSetStatOutcome_GetErrorMessage(IntPtr self);
        /// <summary>
        /// A plain Int32 return, so no pointer or string ownership is involved, unlike
        /// GetErrorMessage just above.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenSetStatOutcome_GetCurrentValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 Caldafen_ICaldafenSetStatOutcome_GetCurrentValue(IntPtr self);
        /// <summary>
        /// U1 marshals the return as a single byte, zero meaning false and any other value true.
        /// Without it the runtime would read a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenSetStatOutcome_IsUpdated", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool Caldafen_ICaldafenSetStatOutcome_IsUpdated(IntPtr self);

        // ICaldafenAchievementCondition
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievementCondition_GetValueOperation", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievementCondition_GetValueOperation(IntPtr self);
        /// <summary>
        /// The condition type comes back as a string pointer, not an enum;
        /// MarshalAchievementCondition stores the copied text as is.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievementCondition_GetType", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievementCondition_GetType(IntPtr self);
        /// <summary>
        /// Int32 goal value, copied unchanged as the third ICaldafenAchievementCondition argument.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievementCondition_GetGoalValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 Caldafen_ICaldafenAchievementCondition_GetGoalValue(IntPtr self);

        // ICaldafenAchievement
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievement_GetCondition", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievement_GetCondition(IntPtr self);
        /// <summary>
        /// Read by ICaldafenAchievementRaw.GetValue and passed as the second ICaldafenAchievement
        /// constructor argument, right after the condition.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievement_GetValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 Caldafen_ICaldafenAchievement_GetValue(IntPtr self);
        /// <summary>
        /// This getter and the string getters below return UTF-16 pointers. MarshalAchievement
        /// copies each through Str, so a zero pointer leaves that field null rather than empty.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievement_GetAchievementId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievement_GetAchievementId(IntPtr self);
        /// <summary>
        /// Name pointer; copied by ICaldafenAchievementRaw.GetName and placed fourth in the
        /// ICaldafenAchievement constructor.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievement_GetName", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievement_GetName(IntPtr self);
        /// <summary>
        /// Description pointer; fifth constructor argument after id and name, and it is a string
        /// like its neighbours, so an order swap would still compile.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievement_GetDescription", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievement_GetDescription(IntPtr self);
        /// <summary>
        /// Default-image value, returned as text and copied through Str like the other string
        /// getters.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievement_GetDefaultImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievement_GetDefaultImage(IntPtr self);
        /// <summary>
        /// Achieved-image value, the seventh constructor argument, directly after the default
        /// image; both are strings.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievement_GetAchievedImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievement_GetAchievedImage(IntPtr self);
        /// <summary>
        /// Status is also returned as text rather than a numeric code and is the last
        /// ICaldafenAchievement constructor argument.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievement_GetStatus", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievement_GetStatus(IntPtr self);

        // ICaldafenFetchRankingParam
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchRankingParam_GetLeaderboardId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenFetchRankingParam_GetLeaderboardId(IntPtr self);
        /// <summary>
        /// With CharSet.Unicode and LPWStr, the string is passed as a null-terminated UTF-16 buffer
        /// that exists only for the duration of the call. A null string is passed as a zero
        /// pointer.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchRankingParam_SetLeaderboardId", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void Caldafen_ICaldafenFetchRankingParam_SetLeaderboardId(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);
        /// <summary>
        /// UInt32 page index, returned as is; nothing on this side limits its range.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchRankingParam_GetPageIndex", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Caldafen_ICaldafenFetchRankingParam_GetPageIndex(IntPtr self);
        /// <summary>
        /// The value is forwarded unchanged; being unsigned, a negative index cannot be expressed
        /// from managed code.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchRankingParam_SetPageIndex", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_ICaldafenFetchRankingParam_SetPageIndex(IntPtr self, UInt32 val);
        /// <summary>
        /// UInt32 page size for ranking requests, independent of the achievement param's page size
        /// below.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchRankingParam_GetPageSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Caldafen_ICaldafenFetchRankingParam_GetPageSize(IntPtr self);
        /// <summary>
        /// Forwarded unchanged with no range check here, so a size of zero reaches native code as
        /// zero.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchRankingParam_SetPageSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_ICaldafenFetchRankingParam_SetPageSize(IntPtr self, UInt32 val);
        /// <summary>
        /// As with IsUpdated, U1 makes the return a single byte instead of a four-byte BOOL.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchRankingParam_GetIncludeMyRank", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool Caldafen_ICaldafenFetchRankingParam_GetIncludeMyRank(IntPtr self);
        /// <summary>
        /// U1 on the parameter sends true as a single non-zero byte and false as zero, matching the
        /// one-byte getter above.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchRankingParam_SetIncludeMyRank", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_ICaldafenFetchRankingParam_SetIncludeMyRank(IntPtr self, [MarshalAs(UnmanagedType.U1)] bool val);

        // ICaldafenRank
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenRank_GetNickname", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenRank_GetNickname(IntPtr self);
        /// <summary>
        /// Profile image comes back as a UTF-16 pointer; MarshalRank copies it with Str in second
        /// position.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenRank_GetProfileImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenRank_GetProfileImage(IntPtr self);
        /// <summary>
        /// Int32 score, the third ICaldafenRank constructor argument.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenRank_GetScore", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 Caldafen_ICaldafenRank_GetScore(IntPtr self);
        /// <summary>
        /// UInt32 rank, the fourth and last ICaldafenRank constructor argument.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenRank_GetRank", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Caldafen_ICaldafenRank_GetRank(IntPtr self);

        // ICaldafenFetchStatParam
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchStatParam_GetStatsId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenFetchStatParam_GetStatsId(IntPtr self);
        /// <summary>
        /// UTF-16 string marshalling as for SetLeaderboardId; the managed string is not kept after
        /// the call returns.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchStatParam_SetStatsId", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void Caldafen_ICaldafenFetchStatParam_SetStatsId(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);

        // ICaldafenSetStatParam
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenSetStatParam_GetStatsId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenSetStatParam_GetStatsId(IntPtr self);
        /// <summary>
        /// Set-stat param id setter; same UTF-16, call-scoped marshalling as the fetch param's
        /// SetStatsId.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenSetStatParam_SetStatsId", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void Caldafen_ICaldafenSetStatParam_SetStatsId(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);
        /// <summary>
        /// Reads back the Int32 value stored in the set-stat param.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenSetStatParam_GetStatValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 Caldafen_ICaldafenSetStatParam_GetStatValue(IntPtr self);
        /// <summary>
        /// Stores an Int32 value in the set-stat param; the full Int32 range is forwarded without
        /// checks.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenSetStatParam_SetStatValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_ICaldafenSetStatParam_SetStatValue(IntPtr self, Int32 val);

        // ICaldafenFetchAchievementParam
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchAchievementParam_GetAchievementId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenFetchAchievementParam_GetAchievementId(IntPtr self);
        /// <summary>
        /// Achievement id for a single-achievement fetch, marshalled as a call-scoped UTF-16
        /// string.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchAchievementParam_SetAchievementId", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void Caldafen_ICaldafenFetchAchievementParam_SetAchievementId(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);

        // ICaldafenFetchAchievementsParam
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchAchievementsParam_GetAchievementId", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenFetchAchievementsParam_GetAchievementId(IntPtr self);
        /// <summary>
        /// Same setter shape for the list param, which also carries a page size.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchAchievementsParam_SetAchievementId", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void Caldafen_ICaldafenFetchAchievementsParam_SetAchievementId(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);
        /// <summary>
        /// UInt32 page size for achievement list requests.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchAchievementsParam_GetPageSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Caldafen_ICaldafenFetchAchievementsParam_GetPageSize(IntPtr self);
        /// <summary>
        /// Forwarded unchanged; nothing here relates this size to the count later returned by
        /// ICaldafenAchievementList_GetCount.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenFetchAchievementsParam_SetPageSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_ICaldafenFetchAchievementsParam_SetPageSize(IntPtr self, UInt32 val);

        // ICaldafenAchievementList
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievementList_GetCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Caldafen_ICaldafenAchievementList_GetCount(IntPtr self);
        /// <summary>
        /// Indexed by UInt32. MarshalAchievementList calls it only with indices 0 through count -
        /// 1, using the count from GetCount.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievementList_GetAt", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenAchievementList_GetAt(IntPtr self, UInt32 index);
        /// <summary>
        /// Read separately from GetCount and stored alongside the array in
        /// ICaldafenAchievementList; the code does not tie the two values together.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenAchievementList_GetTotalCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Caldafen_ICaldafenAchievementList_GetTotalCount(IntPtr self);

        // ICaldafenRanking
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenRanking_GetCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Caldafen_ICaldafenRanking_GetCount(IntPtr self);
        /// <summary>
        /// Called by MarshalRanking for indices 0 through count - 1; the returned pointer is
        /// wrapped and checked through MarshalRank's IsValid guard.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenRanking_GetAt", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Caldafen_ICaldafenRanking_GetAt(IntPtr self, UInt32 index);
        /// <summary>
        /// Stored with the ranks array in ICaldafenRanking, independent of GetCount; for example,
        /// count 3 with total 50 gives a three-element array reporting 50.
        /// </summary>
        [DllImport("BaseSDK", EntryPoint = "Caldafen_ICaldafenRanking_GetTotalCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Caldafen_ICaldafenRanking_GetTotalCount(IntPtr self);
        #endregion

        #region Marshaling Functions
        /// <summary>
        /// Native entry point for Caldafen_FetchStat results. It resolves the managed entry from the
        /// user data carried in the callback result, marshals both native objects into managed
        /// values, calls the managed callback at most once, and then disposes the entry.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnGetStatCallbackRaw))]
        internal static void OnGetStatNativeImpl(IntPtr callbackResultNativePtr, IntPtr statNativePtr)
        {
            // Only the callback result pointer is required. A failed fetch carries a zero stat
            // pointer, which MarshalStat's IsValid check turns into a default stat.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                // Without the callback result there is no user data to look up, so the call is
                // dropped entirely: no entry is found or disposed and no managed callback runs.
                return;
            }

            // The handles only wrap the raw pointers here; the stat handle may hold zero and is
            // checked only later inside MarshalStat.
            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var statHandle = new NativeHandle<ICaldafenStatRaw>(statNativePtr);

            // The user data stored in the callback result is the key that links this native reply
            // back to the request that registered the entry.
            var userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            // The lookup is typed by callback kind. When no OnGetStatCallback entry matches,
            // cbEntry is null and the reply is silently ignored, with nothing disposed here.
            var cbEntry = ICallbackObject.callbackContainer.Find<OnGetStatCallback>((CallbackId)userData);
            if (cbEntry != null)
            {
                // The static discardingCallbacks flag is shared by all five handlers. While it is
                // set, the entry is released without marshalling anything or calling the managed
                // callback.
                if (ICallbackObject.discardingCallbacks)
                {
                    cbEntry.Dispose();
                    return;
                }

                // Both values start as defaults so the managed callback receives defined values
                // even if the lambda stops before assigning them.
                var callbackResult = default(ICaldafenCallbackResult);
                var stat = default(ICaldafenStat);

                // callbackResult is passed by ref, so whatever TryCatchExecute leaves in it is
                // what the managed callback receives.
                TryCatchExecute(() =>
                {
                    // The callback result is marshalled first. If marshalling the stat stops
                    // partway, callbackResult is already set and stat keeps its default.
                    callbackResult = MarshalCallbackResult(cbHandle);
                    stat = MarshalStat(statHandle);
                }, ref callbackResult);

                // A registered entry without a managed callback is still disposed below; only the
                // invocation is skipped.
                if (cbEntry.ManagedCallback != null)
                {
                    // The managed callback runs synchronously on the thread native code used to
                    // invoke this handler.
                    cbEntry.ManagedCallback(callbackResult, stat);
                }
                // Disposing after the call releases the entry, so the same user data cannot reach
                // this callback a second time.
                cbEntry.Dispose();
            }
        }
        /// <summary>
        /// Native entry point for Caldafen_SetStat results. It follows the same lookup, discard,
        /// marshal, invoke and dispose sequence as OnGetStatNativeImpl, with an
        /// ICaldafenSetStatOutcome as the payload.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnSetStatCallbackRaw))]
        internal static void OnSetStatNativeImpl(IntPtr callbackResultNativePtr, IntPtr statOutcomeNativePtr)
        {
            // As with stats, a zero outcome pointer (a failed call) is left to
            // MarshalSetStatOutcome's IsValid check.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                // As in the stat handler, a missing callback result ends the call before any
                // lookup or disposal.
                return;
            }

            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            // Wrapped even when zero; MarshalSetStatOutcome's IsValid check turns a zero handle
            // into a default outcome.
            var outcomeHandle = new NativeHandle<ICaldafenSetStatOutcomeRaw>(statOutcomeNativePtr);

            var userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            // Looks up an OnSetStatCallback entry; a user data value registered under a different
            // callback type does not match this typed Find.
            var cbEntry = ICallbackObject.callbackContainer.Find<OnSetStatCallback>((CallbackId)userData);
            if (cbEntry != null)
            {
                // Discarding releases the entry without reading the outcome or calling back.
                if (ICallbackObject.discardingCallbacks)
                {
                    cbEntry.Dispose();
                    return;
                }

                var callbackResult = default(ICaldafenCallbackResult);
                var statOutcome = default(ICaldafenSetStatOutcome);

                // The callback result is marshalled before the outcome, and callbackResult is
                // passed by ref so the helper's final value is what gets delivered.
                TryCatchExecute(() =>
                {
                    callbackResult = MarshalCallbackResult(cbHandle);
                    statOutcome = MarshalSetStatOutcome(outcomeHandle);
                }, ref callbackResult);

                // A null managed callback skips only the call; the entry is disposed either way.
                if (cbEntry.ManagedCallback != null)
                {
                    cbEntry.ManagedCallback(callbackResult, statOutcome);
                }
                // Disposal after invocation ends the entry's life, whether or not a managed
                // callback was present.
                cbEntry.Dispose();
            }
        }

        /// <summary>
        /// Native entry point for Caldafen_FetchAchievement results, delivering a single
        /// ICaldafenAchievement.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnGetAchievementCallbackRaw))]
        internal static void OnGetAchievementNativeImpl(IntPtr callbackResultNativePtr, IntPtr achievementNativePtr)
        {
            // A zero achievement pointer (a failed fetch) is left to MarshalAchievement's IsValid
            // check.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                // No callback result means no user data to look up, so the reply is dropped.
                return;
            }

            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var achHandle = new NativeHandle<ICaldafenAchievementRaw>(achievementNativePtr);

            var userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            // Looks up an OnGetAchievementCallback entry by the CallbackId taken from user data; a
            // miss leaves everything untouched.
            var cbEntry = ICallbackObject.callbackContainer.Find<OnGetAchievementCallback>((CallbackId)userData);
            if (cbEntry != null)
            {
                // The shared discard flag releases the entry without marshalling the achievement.
                if (ICallbackObject.discardingCallbacks)
                {
                    cbEntry.Dispose();
                    return;
                }

                var callbackResult = default(ICaldafenCallbackResult);
                var achievement = default(ICaldafenAchievement);

                // MarshalAchievement also marshals the nested condition handle, so a zero
                // condition pointer yields a default condition inside this achievement.
                TryCatchExecute(() =>
                {
                    callbackResult = MarshalCallbackResult(cbHandle);
                    achievement = MarshalAchievement(achHandle);
                }, ref callbackResult);

                if (cbEntry.ManagedCallback != null)
                {
                    cbEntry.ManagedCallback(callbackResult, achievement);
                }
                // The entry is disposed after the managed callback returns, or right away if no
                // callback was registered.
                cbEntry.Dispose();
            }
        }

        /// <summary>
        /// Native entry point for Caldafen_FetchAchievements results, delivering an
        /// ICaldafenAchievementList.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnGetAchievementsCallbackRaw))]
        internal static void OnGetAchievementsNativeImpl(IntPtr callbackResultNativePtr, IntPtr listNativePtr)
        {
            // As in the single-object handlers, only the callback result pointer is required
            // here. A zero list pointer is still wrapped and passed on, and
            // MarshalAchievementList's IsValid check decides whether it becomes a default list.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                // Dropped before lookup, just like the other handlers.
                return;
            }

            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var listHandle = new NativeHandle<ICaldafenAchievementListRaw>(listNativePtr);

            var userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            // The entry type must be OnGetAchievementsCallback for this reply to be delivered.
            var cbEntry = ICallbackObject.callbackContainer.Find<OnGetAchievementsCallback>((CallbackId)userData);
            if (cbEntry != null)
            {
                // While discarding, the list pointer is never read, so no per-element native calls
                // are made.
                if (ICallbackObject.discardingCallbacks)
                {
                    cbEntry.Dispose();
                    return;
                }

                var callbackResult = default(ICaldafenCallbackResult);
                var list = default(ICaldafenAchievementList);

                // List marshalling reads every element inside this lambda; if it stops partway,
                // list stays at its default.
                TryCatchExecute(() =>
                {
                    callbackResult = MarshalCallbackResult(cbHandle);
                    list = MarshalAchievementList(listHandle);
                }, ref callbackResult);

                if (cbEntry.ManagedCallback != null)
                {
                    cbEntry.ManagedCallback(callbackResult, list);
                }
                // Released after delivery, matching the single-achievement handler.
                cbEntry.Dispose();
            }
        }

        /// <summary>
        /// Native entry point for Caldafen_FetchRanking results, delivering an ICaldafenRanking.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnGetRankingCallbackRaw))]
        internal static void OnGetRankingNativeImpl(IntPtr callbackResultNativePtr, IntPtr rankingNativePtr)
        {
            // Only the callback result pointer is required. A zero ranking pointer is still
            // wrapped and turned into a default ranking by MarshalRanking's IsValid check.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var rankingHandle = new NativeHandle<ICaldafenRankingRaw>(rankingNativePtr);

            var userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            // Looks up an OnGetRankingCallback entry; no match means the ranking is never
            // marshalled.
            var cbEntry = ICallbackObject.callbackContainer.Find<OnGetRankingCallback>((CallbackId)userData);
            if (cbEntry != null)
            {
                // Discarding skips the per-rank native reads entirely and only releases the entry.
                if (ICallbackObject.discardingCallbacks)
                {
                    cbEntry.Dispose();
                    return;
                }

                var callbackResult = default(ICaldafenCallbackResult);
                var ranking = default(ICaldafenRanking);

                // callbackResult first, then the whole ranking including each rank; the ref
                // argument lets the helper decide the final callbackResult.
                TryCatchExecute(() =>
                {
                    callbackResult = MarshalCallbackResult(cbHandle);
                    ranking = MarshalRanking(rankingHandle);
                }, ref callbackResult);

                if (cbEntry.ManagedCallback != null)
                {
                    cbEntry.ManagedCallback(callbackResult, ranking);
                }
                // The entry is disposed after delivery, which ends this request's registration.
                cbEntry.Dispose();
            }
        }

        /// <summary>
        /// Builds a managed full id from game id then stats id, matching the constructor's
        /// parameter order. Because MarshalStat routes the nested handle here, a zero full-id
        /// pointer yields a default id inside an otherwise filled stat.
        /// </summary>
        internal static ICaldafenStatFullId MarshalStatFullId(NativeHandle<ICaldafenStatFullIdRaw> h)
        {
            // An invalid handle returns default before any accessor runs, so no native getter is
            // called with a zero pointer.
            if (!h.IsValid) return default(ICaldafenStatFullId);
            return new ICaldafenStatFullId(
                ICaldafenStatFullIdRaw.GetGameId(h),
                ICaldafenStatFullIdRaw.GetStatsId(h));
        }

        /// <summary>
        /// Copies a native stat into a managed ICaldafenStat. The full id is fetched as a separate
        /// native handle and marshalled through MarshalStatFullId, so it is also guarded by an
        /// IsValid check.
        /// </summary>
        internal static ICaldafenStat MarshalStat(NativeHandle<ICaldafenStatRaw> h)
        {
            // The IsValid guard keeps a zero stat pointer, which the handler wraps without
            // checking, away from the native getters.
            if (!h.IsValid) return default(ICaldafenStat);
            // The full id, updated-at and current value are read in constructor order; only the
            // full id goes through a nested handle.
            return new ICaldafenStat(
                MarshalStatFullId(ICaldafenStatRaw.GetStatsFullId(h)),
                ICaldafenStatRaw.GetUpdatedAt(h),
                ICaldafenStatRaw.GetCurrentValue(h));
        }

        /// <summary>
        /// Copies error message, current value and the updated flag in that order. The error
        /// message goes through Str, so a zero pointer gives null.
        /// </summary>
        internal static ICaldafenSetStatOutcome MarshalSetStatOutcome(NativeHandle<ICaldafenSetStatOutcomeRaw> h)
        {
            // A failed set-stat call with a zero outcome pointer ends here and yields a default
            // outcome.
            if (!h.IsValid) return default(ICaldafenSetStatOutcome);
            return new ICaldafenSetStatOutcome(
                ICaldafenSetStatOutcomeRaw.GetErrorMessage(h),
                ICaldafenSetStatOutcomeRaw.GetCurrentValue(h),
                ICaldafenSetStatOutcomeRaw.IsUpdated(h));
        }

        /// <summary>
        /// Copies a condition's operation text, type text and goal value, reached through
        /// ICaldafenAchievementRaw.GetCondition as its own handle.
        /// </summary>
        internal static ICaldafenAchievementCondition MarshalAchievementCondition(NativeHandle<ICaldafenAchievementConditionRaw> h)
        {
            // Returns default for a zero condition pointer so the surrounding achievement can
            // still be built.
            if (!h.IsValid) return default(ICaldafenAchievementCondition);
            return new ICaldafenAchievementCondition(
                ICaldafenAchievementConditionRaw.GetValueOperation(h),
                ICaldafenAchievementConditionRaw.GetType(h),
                ICaldafenAchievementConditionRaw.GetGoalValue(h));
        }

        /// <summary>
        /// Copies every achievement field in a single pass. The argument order must match the
        /// ICaldafenAchievement constructor, because several neighbouring parameters are all strings
        /// and a swap would still compile.
        /// </summary>
        internal static ICaldafenAchievement MarshalAchievement(NativeHandle<ICaldafenAchievementRaw> h)
        {
            // Guards both direct calls from OnGetAchievementNativeImpl and per-element calls from
            // MarshalAchievementList; an invalid element becomes a default entry in the array.
            if (!h.IsValid) return default(ICaldafenAchievement);
            return new ICaldafenAchievement(
                MarshalAchievementCondition(ICaldafenAchievementRaw.GetCondition(h)),
                ICaldafenAchievementRaw.GetValue(h),
                ICaldafenAchievementRaw.GetAchievementId(h),
                ICaldafenAchievementRaw.GetName(h),
                ICaldafenAchievementRaw.GetDescription(h),
                ICaldafenAchievementRaw.GetDefaultImage(h),
                ICaldafenAchievementRaw.GetAchievedImage(h),
                ICaldafenAchievementRaw.GetStatus(h));
        }

        /// <summary>
        /// Copies one leaderboard entry. The argument order must match the ICaldafenRank constructor:
        /// nickname, profile image, score, then rank.
        /// </summary>
        internal static ICaldafenRank MarshalRank(NativeHandle<ICaldafenRankRaw> h)
        {
            // A zero rank handle returns default without touching native getters; MarshalRanking
            // stores that default in place of the element.
            if (!h.IsValid) return default(ICaldafenRank);
            return new ICaldafenRank(
                ICaldafenRankRaw.GetNickname(h),
                ICaldafenRankRaw.GetProfileImage(h),
                ICaldafenRankRaw.GetScore(h),
                ICaldafenRankRaw.GetRank(h));
        }

        /// <summary>
        /// Copies a native achievement list into a managed array plus a total. For example,
        /// GetCount 3 and GetTotalCount 10 produce a three-element array and a list that reports
        /// 10.
        /// </summary>
        internal static ICaldafenAchievementList MarshalAchievementList(NativeHandle<ICaldafenAchievementListRaw> h)
        {
            // A zero list handle returns default. A valid list with count 0 instead yields a
            // zero-length array.
            if (!h.IsValid) return default(ICaldafenAchievementList);
            var count = ICaldafenAchievementListRaw.GetCount(h);
            var totalCount = ICaldafenAchievementListRaw.GetTotalCount(h);
            // The array is sized from the native count before the loop, so every slot from 0 to
            // count - 1 is filled.
            var achievements = new ICaldafenAchievement[count];
            // uint index matches the UInt32 count, and the loop does not run when count is 0.
            for (uint i = 0; i < count; i++)
            {
                // Each element handle is fetched by index; its validity is checked inside
                // MarshalAchievement.
                var achH = ICaldafenAchievementListRaw.GetAt(h, i);
                achievements[i] = MarshalAchievement(achH);
            }
            // The count is implied by the array length; totalCount is passed alongside it
            // unchanged.
            return new ICaldafenAchievementList(achievements, totalCount);
        }

        /// <summary>
        /// Parallel to MarshalAchievementList: count and total are read first, then each rank by
        /// index.
        /// </summary>
        internal static ICaldafenRanking MarshalRanking(NativeHandle<ICaldafenRankingRaw> h)
        {
            if (!h.IsValid) return default(ICaldafenRanking);
            // With count 0 the array is empty and the loop is skipped, but the total is still
            // carried.
            var count = ICaldafenRankingRaw.GetCount(h);
            var totalCount = ICaldafenRankingRaw.GetTotalCount(h);
            // Array sized from the native count; for example, count 5 gives slots 0 to 4.
            var ranks = new ICaldafenRank[count];
            // Each rank is fetched by index from 0 to count - 1. An invalid element handle becomes
            // a default ICaldafenRank.
            for (uint i = 0; i < count; i++)
            {
                var rankH = ICaldafenRankingRaw.GetAt(h, i);
                // MarshalRank's guard keeps a zero element pointer from reaching the rank getters.
                ranks[i] = MarshalRank(rankH);
            }
            // Returns the ranks with the separately read total.
            return new ICaldafenRanking(ranks, totalCount);
        }

        /// <summary>
        /// Each raw callback is stored in a static readonly field so the delegate stays reachable
        /// for the life of the process. The function pointer marshalled from a delegate is only
        /// valid while the delegate is alive, and native code may call back long after the fetch
        /// call has returned. Pass these fields to the Caldafen_Fetch* and Caldafen_SetStat imports
        /// instead of fresh method-group conversions, which could be collected before the callback
        /// fires.
        /// </summary>
        internal static readonly OnGetStatCallbackRaw s_onStatRaw = OnGetStatNativeImpl;
        /// <summary>
        /// Set-stat counterpart of s_onStatRaw, kept alive for the same reason and passed to
        /// Caldafen_SetStat.
        /// </summary>
        internal static readonly OnSetStatCallbackRaw s_onSetStatRaw = OnSetStatNativeImpl;
        /// <summary>
        /// Rooted delegate for Caldafen_FetchAchievement replies.
        /// </summary>
        internal static readonly OnGetAchievementCallbackRaw s_onAchievementRaw = OnGetAchievementNativeImpl;
        /// <summary>
        /// Rooted delegate for Caldafen_FetchAchievements replies.
        /// </summary>
        internal static readonly OnGetAchievementsCallbackRaw s_onAchievementsRaw = OnGetAchievementsNativeImpl;
        /// <summary>
        /// Rooted delegate for Caldafen_FetchRanking replies.
        /// </summary>
        internal static readonly OnGetRankingCallbackRaw s_onRankRaw = OnGetRankingNativeImpl;

        #endregion

        #region Object Callback Wrappers
        /// <summary>
        /// Typed subclasses of ICallbackWrapper that only forward the managed callback to the base
        /// constructor. They add no state or behaviour of their own.
        /// </summary>
        internal class OnGetStatCallbackWrapper : ICallbackWrapper<OnGetStatCallback>
        {
            public OnGetStatCallbackWrapper(OnGetStatCallback cb) : base(cb) { }
        }
        internal class OnSetStatCallbackWrapper : ICallbackWrapper<OnSetStatCallback>
        {
            public OnSetStatCallbackWrapper(OnSetStatCallback cb) : base(cb) { }
        }
        internal class OnGetAchievementCallbackWrapper : ICallbackWrapper<OnGetAchievementCallback>
        {
            public OnGetAchievementCallbackWrapper(OnGetAchievementCallback cb) : base(cb) { }
        }
        internal class OnGetAchievementsCallbackWrapper : ICallbackWrapper<OnGetAchievementsCallback>
        {
            public OnGetAchievementsCallbackWrapper(OnGetAchievementsCallback cb) : base(cb) { }
        }
        internal class OnGetRankingCallbackWrapper : ICallbackWrapper<OnGetRankingCallback>
        {
            public OnGetRankingCallbackWrapper(OnGetRankingCallback cb) : base(cb) { }
        }
        #endregion

        #region Raw Handle Wrappers & Property Helpers
        /// <summary>
        /// Empty marker structs with no fields. They serve as the type argument of
        /// NativeHandle&lt;T&gt;, so each handle's type records which native object kind it points
        /// to and selects the accessors that accept it. Each accessor passes the handle straight to
        /// an IntPtr parameter, which compiles only because NativeHandle&lt;T&gt; converts to
        /// IntPtr.
        /// </summary>
        public struct ICaldafenStatFullIdRaw
        {
            /// <summary>
            /// Str copies the native text into a new managed string, so the result stays usable
            /// after the native object is gone.
            /// </summary>
            public static string GetGameId(NativeHandle<ICaldafenStatFullIdRaw> self) { return Str(Caldafen_ICaldafenStatFullId_GetGameId(self)); }
            public static string GetStatsId(NativeHandle<ICaldafenStatFullIdRaw> self) { return Str(Caldafen_ICaldafenStatFullId_GetStatsId(self)); }
        }
        public struct ICaldafenStatRaw
        {
            /// <summary>
            /// Returns a nested handle rather than a value. It may wrap zero, and MarshalStatFullId
            /// checks that through IsValid.
            /// </summary>
            public static NativeHandle<ICaldafenStatFullIdRaw> GetStatsFullId(NativeHandle<ICaldafenStatRaw> self) { return new NativeHandle<ICaldafenStatFullIdRaw>(Caldafen_ICaldafenStat_GetStatsFullId(self)); }
            public static UInt64 GetUpdatedAt(NativeHandle<ICaldafenStatRaw> self) { return Caldafen_ICaldafenStat_GetUpdatedAt(self); }
            public static Int32 GetCurrentValue(NativeHandle<ICaldafenStatRaw> self) { return Caldafen_ICaldafenStat_GetCurrentValue(self); }
        }
        public struct ICaldafenSetStatOutcomeRaw
        {
            /// <summary>
            /// A zero error-message pointer becomes null.
            /// </summary>
            public static string GetErrorMessage(NativeHandle<ICaldafenSetStatOutcomeRaw> self) { return Str(Caldafen_ICaldafenSetStatOutcome_GetErrorMessage(self)); }
            public static Int32 GetCurrentValue(NativeHandle<ICaldafenSetStatOutcomeRaw> self) { return Caldafen_ICaldafenSetStatOutcome_GetCurrentValue(self); }
            /// <summary>
            /// Returns the U1-marshalled byte as a managed bool.
            /// </summary>
            public static bool IsUpdated(NativeHandle<ICaldafenSetStatOutcomeRaw> self) { return Caldafen_ICaldafenSetStatOutcome_IsUpdated(self); }
        }
        public struct ICaldafenAchievementConditionRaw
        {
            public static string GetValueOperation(NativeHandle<ICaldafenAchievementConditionRaw> self) { return Str(Caldafen_ICaldafenAchievementCondition_GetValueOperation(self)); }
            /// <summary>
            /// This static GetType takes a handle, so calls such as GetType(h) bind here; a
            /// parameterless GetType() on an instance still reaches object.GetType.
            /// </summary>
            public static string GetType(NativeHandle<ICaldafenAchievementConditionRaw> self) { return Str(Caldafen_ICaldafenAchievementCondition_GetType(self)); }
            public static Int32 GetGoalValue(NativeHandle<ICaldafenAchievementConditionRaw> self) { return Caldafen_ICaldafenAchievementCondition_GetGoalValue(self); }
        }
        public struct ICaldafenAchievementRaw
        {
            /// <summary>
            /// Wraps the condition pointer in its own handle; MarshalAchievement passes it to
            /// MarshalAchievementCondition.
            /// </summary>
            public static NativeHandle<ICaldafenAchievementConditionRaw> GetCondition(NativeHandle<ICaldafenAchievementRaw> self) { return new NativeHandle<ICaldafenAchievementConditionRaw>(Caldafen_ICaldafenAchievement_GetCondition(self)); }
            public static Int32 GetValue(NativeHandle<ICaldafenAchievementRaw> self) { return Caldafen_ICaldafenAchievement_GetValue(self); }
            public static string GetAchievementId(NativeHandle<ICaldafenAchievementRaw> self) { return Str(Caldafen_ICaldafenAchievement_GetAchievementId(self)); }
            public static string GetName(NativeHandle<ICaldafenAchievementRaw> self) { return Str(Caldafen_ICaldafenAchievement_GetName(self)); }
            public static string GetDescription(NativeHandle<ICaldafenAchievementRaw> self) { return Str(Caldafen_ICaldafenAchievement_GetDescription(self)); }
            public static string GetDefaultImage(NativeHandle<ICaldafenAchievementRaw> self) { return Str(Caldafen_ICaldafenAchievement_GetDefaultImage(self)); }
            public static string GetAchievedImage(NativeHandle<ICaldafenAchievementRaw> self) { return Str(Caldafen_ICaldafenAchievement_GetAchievedImage(self)); }
            public static string GetStatus(NativeHandle<ICaldafenAchievementRaw> self) { return Str(Caldafen_ICaldafenAchievement_GetStatus(self)); }
        }
        public struct ICaldafenFetchRankingParamRaw
        {
            public static string GetLeaderboardId(NativeHandle<ICaldafenFetchRankingParamRaw> self) { return Str(Caldafen_ICaldafenFetchRankingParam_GetLeaderboardId(self)); }
            /// <summary>
            /// The managed string is marshalled only for this call; the native side gets a
            /// temporary UTF-16 buffer.
            /// </summary>
            public static void SetLeaderboardId(NativeHandle<ICaldafenFetchRankingParamRaw> self, string val) { Caldafen_ICaldafenFetchRankingParam_SetLeaderboardId(self, val); }
            public static UInt32 GetPageIndex(NativeHandle<ICaldafenFetchRankingParamRaw> self) { return Caldafen_ICaldafenFetchRankingParam_GetPageIndex(self); }
            public static void SetPageIndex(NativeHandle<ICaldafenFetchRankingParamRaw> self, UInt32 val) { Caldafen_ICaldafenFetchRankingParam_SetPageIndex(self, val); }
            public static UInt32 GetPageSize(NativeHandle<ICaldafenFetchRankingParamRaw> self) { return Caldafen_ICaldafenFetchRankingParam_GetPageSize(self); }
            public static void SetPageSize(NativeHandle<ICaldafenFetchRankingParamRaw> self, UInt32 val) { Caldafen_ICaldafenFetchRankingParam_SetPageSize(self, val); }
            public static bool GetIncludeMyRank(NativeHandle<ICaldafenFetchRankingParamRaw> self) { return Caldafen_ICaldafenFetchRankingParam_GetIncludeMyRank(self); }
            /// <summary>
            /// Writes the bool as a single byte through the U1-marshalled import.
            /// </summary>
            public static void SetIncludeMyRank(NativeHandle<ICaldafenFetchRankingParamRaw> self, bool val) { Caldafen_ICaldafenFetchRankingParam_SetIncludeMyRank(self, val); }
        }
        public struct ICaldafenFetchStatParamRaw
        {
            public static string GetStatsId(NativeHandle<ICaldafenFetchStatParamRaw> self) { return Str(Caldafen_ICaldafenFetchStatParam_GetStatsId(self)); }
            /// <summary>
            /// Setter for the fetch-stat param's id; nothing is validated before it is forwarded.
            /// </summary>
            public static void SetStatsId(NativeHandle<ICaldafenFetchStatParamRaw> self, string val) { Caldafen_ICaldafenFetchStatParam_SetStatsId(self, val); }
        }
        public struct ICaldafenSetStatParamRaw
        {
            public static string GetStatsId(NativeHandle<ICaldafenSetStatParamRaw> self) { return Str(Caldafen_ICaldafenSetStatParam_GetStatsId(self)); }
            public static void SetStatsId(NativeHandle<ICaldafenSetStatParamRaw> self, string val) { Caldafen_ICaldafenSetStatParam_SetStatsId(self, val); }
            public static Int32 GetStatValue(NativeHandle<ICaldafenSetStatParamRaw> self) { return Caldafen_ICaldafenSetStatParam_GetStatValue(self); }
            /// <summary>
            /// Forwards any Int32 value unchanged.
            /// </summary>
            public static void SetStatValue(NativeHandle<ICaldafenSetStatParamRaw> self, Int32 val) { Caldafen_ICaldafenSetStatParam_SetStatValue(self, val); }
        }
        public struct ICaldafenFetchAchievementParamRaw
        {
            public static string GetAchievementId(NativeHandle<ICaldafenFetchAchievementParamRaw> self) { return Str(Caldafen_ICaldafenFetchAchievementParam_GetAchievementId(self)); }
            /// <summary>
            /// Forwards the id string; a null string reaches native code as a zero pointer.
            /// </summary>
            public static void SetAchievementId(NativeHandle<ICaldafenFetchAchievementParamRaw> self, string val) { Caldafen_ICaldafenFetchAchievementParam_SetAchievementId(self, val); }
        }
        public struct ICaldafenFetchAchievementsParamRaw
        {
            public static string GetAchievementId(NativeHandle<ICaldafenFetchAchievementsParamRaw> self) { return Str(Caldafen_ICaldafenFetchAchievementsParam_GetAchievementId(self)); }
            public static void SetAchievementId(NativeHandle<ICaldafenFetchAchievementsParamRaw> self, string val) { Caldafen_ICaldafenFetchAchievementsParam_SetAchievementId(self, val); }
            public static UInt32 GetPageSize(NativeHandle<ICaldafenFetchAchievementsParamRaw> self) { return Caldafen_ICaldafenFetchAchievementsParam_GetPageSize(self); }
            /// <summary>
            /// UInt32 page size forwarded unchanged.
            /// </summary>
            public static void SetPageSize(NativeHandle<ICaldafenFetchAchievementsParamRaw> self, UInt32 val) { Caldafen_ICaldafenFetchAchievementsParam_SetPageSize(self, val); }
        }
        public struct ICaldafenRankRaw
        {
            public static string GetNickname(NativeHandle<ICaldafenRankRaw> self) { return Str(Caldafen_ICaldafenRank_GetNickname(self)); }
            public static string GetProfileImage(NativeHandle<ICaldafenRankRaw> self) { return Str(Caldafen_ICaldafenRank_GetProfileImage(self)); }
            public static Int32 GetScore(NativeHandle<ICaldafenRankRaw> self) { return Caldafen_ICaldafenRank_GetScore(self); }
            /// <summary>
            /// Rank is unsigned while score is signed, which mirrors the two imports.
            /// </summary>
            public static UInt32 GetRank(NativeHandle<ICaldafenRankRaw> self) { return Caldafen_ICaldafenRank_GetRank(self); }
        }
        public struct ICaldafenAchievementListRaw
        {
            public static UInt32 GetCount(NativeHandle<ICaldafenAchievementListRaw> self) { return Caldafen_ICaldafenAchievementList_GetCount(self); }
            /// <summary>
            /// Wraps the element pointer without checking it; MarshalAchievement performs the
            /// IsValid check.
            /// </summary>
            public static NativeHandle<ICaldafenAchievementRaw> GetAt(NativeHandle<ICaldafenAchievementListRaw> self, UInt32 index) { return new NativeHandle<ICaldafenAchievementRaw>(Caldafen_ICaldafenAchievementList_GetAt(self, index)); }
            public static UInt32 GetTotalCount(NativeHandle<ICaldafenAchievementListRaw> self) { return Caldafen_ICaldafenAchievementList_GetTotalCount(self); }
        }
        public struct ICaldafenRankingRaw
        {
            public static UInt32 GetCount(NativeHandle<ICaldafenRankingRaw> self) { return Caldafen_ICaldafenRanking_GetCount(self); }
            /// <summary>
            /// Same index-to-handle wrap for ranks; validity is left to MarshalRank.
            /// </summary>
            public static NativeHandle<ICaldafenRankRaw> GetAt(NativeHandle<ICaldafenRankingRaw> self, UInt32 index) { return new NativeHandle<ICaldafenRankRaw>(Caldafen_ICaldafenRanking_GetAt(self, index)); }
            public static UInt32 GetTotalCount(NativeHandle<ICaldafenRankingRaw> self) { return Caldafen_ICaldafenRanking_GetTotalCount(self); }
        }
        #endregion

        #region OnCallbackRaw Delegates
        /// <summary>
        /// Cdecl matches the imports. Native code supplies the callback result first and the
        /// payload second, which is the order every On*NativeImpl handler reads them in.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnGetAchievementCallbackRaw(System.IntPtr callbackResult, System.IntPtr achievement);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnGetAchievementsCallbackRaw(System.IntPtr callbackResult, System.IntPtr list);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnGetRankingCallbackRaw(System.IntPtr callbackResult, System.IntPtr ranking);
        /// <summary>
        /// Signature shared by OnGetStatNativeImpl; changing the parameter order here would swap
        /// which pointer the handler treats as the callback result.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnGetStatCallbackRaw(System.IntPtr callbackResult, System.IntPtr stat);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnSetStatCallbackRaw(System.IntPtr callbackResult, System.IntPtr statOutcome);
        #endregion

        #region Helper Methods
        /// <summary>
        /// A zero pointer becomes null, not an empty string. Otherwise PtrToStringUni copies UTF-16
        /// characters up to the first null terminator into a new string, and nothing here frees the
        /// native buffer.
        /// </summary>
        private static string Str(IntPtr p)
        {
            return p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);
        }
        
        /// <summary>
        /// Wraps the pointer that Caldafen_CreateParam returns for the given kind. T only chooses
        /// the handle type, so the caller must pick a T that matches kind, since nothing here
        /// compares them.
        /// </summary>
        public static NativeHandle<T> CreateParamAs<T>(ECaldafenGameSupportTypeKind kind) where T : struct
        {
            // The enum is cast to int because the native entry point takes an integer kind value.
            return new NativeHandle<T>(BaseInteropV2.Caldafen_CreateParam((int)kind));
        }
        #endregion
    }
}
