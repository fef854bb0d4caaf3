/*
 * Wraps five native game-support calls (fetch a stat, set a stat, fetch one achievement, fetch a
 * page of achievements, fetch a ranking page) and defines the managed value types, enums and
 * callback delegates they use. Each call creates a native param handle of the matching type kind
 * and copies the managed param's fields into it. It then calls the native function either with a
 * static raw callback plus the identifier of a wrapper holding the managed delegate, or with null
 * and IntPtr.Zero when no delegate was given. Any exception along the way is reported to the
 * delegate as a callback result built from the SDK label, the method code and the exception, with
 * a default payload. The param handle is passed to Destroy in a finally block before the method
 * returns.
 */
using System;
using System.Collections.Generic;
using Caldafen.PCSDK.Interop;
using static Caldafen.PCSDK.V3.Base;

#pragma warning disable 0414
namespace Caldafen.PCSDK.V3
{
    public static class GameSupport
    {
        /// <summary>
        /// Passed as the first argument to BaseUtil.CreateManagedCallbackResultV2 in every catch
        /// block below, alongside the method code and the caught exception.
        /// </summary>
        private const string GameSupportSDKLabel = "GameSupportSDK_NET";

        public static void Caldafen_FetchStat(ICaldafenFetchStatParam statParam, OnGetStatCallback onFinished)
        {
            // The handle starts as default so the finally block has a value to pass to Destroy
            // even when CreateParamAs throws before assigning it.
            var nativeStatParam = default(BaseInteropV2.NativeHandle<GameSupportInteropV2.ICaldafenFetchStatParamRaw>);

            try
            {
                // The type kind (FetchStatParam, 5500) selects the native param to create, and the
                // generic argument names the raw type whose static setters are applied to the
                // handle next.
                nativeStatParam = GameSupportInteropV2.CreateParamAs<GameSupportInteropV2.ICaldafenFetchStatParamRaw>(
                    ECaldafenGameSupportTypeKind.k_ECaldafenGameSupportTypeKind_FetchStatParam
                );
                // ICaldafenFetchStatParam is a struct, so statParam itself cannot be null; only
                // StatsId can, and a null id is sent as an empty string.
                GameSupportInteropV2.ICaldafenFetchStatParamRaw.SetStatsId(nativeStatParam, statParam.StatsId ?? string.Empty);
                // Without a delegate the native call still runs, but with no raw callback and a
                // zero identifier, so no result comes back to managed code.
                if (onFinished != null)
                {
                    // The wrapper holds the managed delegate; the same static s_onStatRaw is
                    // passed on every call, and the wrapper's CallerIdentifier cast to IntPtr is
                    // what differs between calls.
                    var onStatWrapped = new GameSupportInteropV2.OnGetStatCallbackWrapper(onFinished);
                    GameSupportInteropV2.Caldafen_FetchStat((IntPtr)nativeStatParam, GameSupportInteropV2.s_onStatRaw,
                        (IntPtr)onStatWrapped.CallerIdentifier);
                }
                else
                {
                    GameSupportInteropV2.Caldafen_FetchStat((IntPtr)nativeStatParam, null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                // The catch covers both param setup and the native call; the exception is turned
                // into a callback result instead of being rethrown, and with no delegate it is not
                // surfaced at all.
                if (onFinished != null)
                {
                    // The method code goes through Convert.ToUInt32, so FetchStat's 5000 becomes
                    // 5000u; the stat payload is default, leaving StatsFullId's strings null and
                    // UpdatedAt and CurrentValue at 0.
                    onFinished(
                        BaseUtil.CreateManagedCallbackResultV2(
                            GameSupportSDKLabel,
                            Convert.ToUInt32(ECaldafenGameSupportMethodCode.k_ECaldafenGameSupportMethodCode_FetchStat),
                            ex
                        ),
                        default(ICaldafenStat)
                    );
                }
            }
            finally
            {
                // Runs on every path, including after the delegate has been invoked from the catch
                // block, so Destroy is always reached before this method returns.
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy((IntPtr)nativeStatParam);
            }
        }

        /// <summary>
        /// Same flow as Caldafen_FetchStat, but it sends StatsId and StatValue and reports through
        /// OnSetStatCallback.
        /// </summary>
        public static void Caldafen_SetStat(ICaldafenSetStatParam setStatParam, OnSetStatCallback onFinished)
        {
            var nativeStatParam = default(BaseInteropV2.NativeHandle<GameSupportInteropV2.ICaldafenSetStatParamRaw>);

            try
            {
                nativeStatParam = GameSupportInteropV2.CreateParamAs<GameSupportInteropV2.ICaldafenSetStatParamRaw>(
                    ECaldafenGameSupportTypeKind.k_ECaldafenGameSupportTypeKind_SetStatParam
                );
                GameSupportInteropV2.ICaldafenSetStatParamRaw.SetStatsId(nativeStatParam, setStatParam.StatsId ?? string.Empty);
                // StatValue is a plain int, so no null substitute is needed; zero and negative
                // values are copied as given.
                GameSupportInteropV2.ICaldafenSetStatParamRaw.SetStatValue(nativeStatParam, setStatParam.StatValue);
                if (onFinished != null)
                {
                    // The set-stat wrapper and s_onSetStatRaw are used here, matching the
                    // OnSetStatCallback delegate type rather than the fetch-stat variants.
                    var onStatWrapped = new GameSupportInteropV2.OnSetStatCallbackWrapper(onFinished);
                    GameSupportInteropV2.Caldafen_SetStat((IntPtr)nativeStatParam, GameSupportInteropV2.s_onSetStatRaw,
                        (IntPtr)onStatWrapped.CallerIdentifier);
                }
                else
                {
                    GameSupportInteropV2.Caldafen_SetStat((IntPtr)nativeStatParam, null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                if (onFinished != null)
                {
                    // On failure the outcome is default, so ErrorMessage is null, CurrentValue is
                    // 0 and IsUpdated is false; the exception reaches the caller through the
                    // callback result, not through ErrorMessage.
                    onFinished(
                        BaseUtil.CreateManagedCallbackResultV2(
                            GameSupportSDKLabel,
                            Convert.ToUInt32(ECaldafenGameSupportMethodCode.k_ECaldafenGameSupportMethodCode_SetStat),
                            ex
                        ),
                        default(ICaldafenSetStatOutcome)
                    );
                }
            }
            finally
            {
                // Destroys the set-stat param handle on every path, as the finally block in
                // Caldafen_FetchStat does.
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy((IntPtr)nativeStatParam);
            }
        }

        /// <summary>
        /// Fetches a single achievement by id. The flow matches Caldafen_FetchStat.
        /// </summary>
        public static void Caldafen_FetchAchievement(ICaldafenFetchAchievementParam achievementParam, OnGetAchievementCallback onFinished)
        {
            var nativeAchievementParam = default(BaseInteropV2.NativeHandle<GameSupportInteropV2.ICaldafenFetchAchievementParamRaw>);

            try
            {
                nativeAchievementParam = GameSupportInteropV2.CreateParamAs<GameSupportInteropV2.ICaldafenFetchAchievementParamRaw>(
                    ECaldafenGameSupportTypeKind.k_ECaldafenGameSupportTypeKind_FetchAchievementParam
                );
                // A null AchievementId is sent as an empty string; the param struct itself cannot
                // be null.
                GameSupportInteropV2.ICaldafenFetchAchievementParamRaw.SetAchievementId(nativeAchievementParam, achievementParam.AchievementId ?? string.Empty);
                if (onFinished != null)
                {
                    var onAchievementWrapped = new GameSupportInteropV2.OnGetAchievementCallbackWrapper(onFinished);
                    GameSupportInteropV2.Caldafen_FetchAchievement((IntPtr)nativeAchievementParam, GameSupportInteropV2.s_onAchievementRaw,
                        (IntPtr)onAchievementWrapped.CallerIdentifier);
                }
                else
                {
                    GameSupportInteropV2.Caldafen_FetchAchievement((IntPtr)nativeAchievementParam, null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                if (onFinished != null)
                {
                    // The method code here is 5002; the achievement payload is default, so its
                    // nested Condition is default too, every string field including Status is
                    // null, and Value is 0.
                    onFinished(
                        BaseUtil.CreateManagedCallbackResultV2(
                            GameSupportSDKLabel,
                            Convert.ToUInt32(ECaldafenGameSupportMethodCode.k_ECaldafenGameSupportMethodCode_FetchAchievement),
                            ex
                        ),
                        default(ICaldafenAchievement)
                    );
                }
            }
            finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy((IntPtr)nativeAchievementParam);
            }
        }

        public static void Caldafen_FetchAchievements(ICaldafenFetchAchievementsParam achievementsParam, OnGetAchievementsCallback onFinished)
        {
            var nativeAchievementsParam = default(BaseInteropV2.NativeHandle<GameSupportInteropV2.ICaldafenFetchAchievementsParamRaw>);

            try
            {
                nativeAchievementsParam = GameSupportInteropV2.CreateParamAs<GameSupportInteropV2.ICaldafenFetchAchievementsParamRaw>(
                    ECaldafenGameSupportTypeKind.k_ECaldafenGameSupportTypeKind_FetchAchievementsParam
                );
                // The page fetch also takes an AchievementId, with the same empty-string
                // substitute for null.
                GameSupportInteropV2.ICaldafenFetchAchievementsParamRaw.SetAchievementId(nativeAchievementsParam, achievementsParam.AchievementId ?? string.Empty);
                // PageSize is a uint copied unchanged; no range check happens here, so 0 reaches
                // native code as 0.
                GameSupportInteropV2.ICaldafenFetchAchievementsParamRaw.SetPageSize(nativeAchievementsParam, achievementsParam.PageSize);
                if (onFinished != null)
                {
                    var onCallbackWrapped = new GameSupportInteropV2.OnGetAchievementsCallbackWrapper(onFinished);
                    GameSupportInteropV2.Caldafen_FetchAchievements((IntPtr)nativeAchievementsParam, GameSupportInteropV2.s_onAchievementsRaw,
                        (IntPtr)onCallbackWrapped.CallerIdentifier);
                }
                else
                {
                    GameSupportInteropV2.Caldafen_FetchAchievements((IntPtr)nativeAchievementsParam, null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                if (onFinished != null)
                {
                    // On failure the list is default, so its array is null: Count and TotalCount
                    // read 0 and foreach yields nothing, but indexing throws
                    // NullReferenceException.
                    onFinished(
                        BaseUtil.CreateManagedCallbackResultV2(
                            GameSupportSDKLabel,
                            Convert.ToUInt32(ECaldafenGameSupportMethodCode.k_ECaldafenGameSupportMethodCode_FetchAchievements),
                            ex
                        ),
                        default(ICaldafenAchievementList)
                    );
                }
            }
            finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy((IntPtr)nativeAchievementsParam);
            }
        }

        public static void Caldafen_FetchRanking(ICaldafenFetchRankingParam rankParam, OnGetRankingCallback onFinished)
        {
            var nativeRankParam = default(BaseInteropV2.NativeHandle<GameSupportInteropV2.ICaldafenFetchRankingParamRaw>);

            try
            {
                nativeRankParam = GameSupportInteropV2.CreateParamAs<GameSupportInteropV2.ICaldafenFetchRankingParamRaw>(
                    ECaldafenGameSupportTypeKind.k_ECaldafenGameSupportTypeKind_FetchRankingParam
                );
                // LeaderboardId is passed as given, without the null-to-empty substitute the other
                // methods apply to their ids, so a null value reaches SetLeaderboardId.
                GameSupportInteropV2.ICaldafenFetchRankingParamRaw.SetLeaderboardId(nativeRankParam, rankParam.LeaderboardId);
                // PageIndex and PageSize are uints copied unchanged with no defaults or range
                // checks, so a default param sends 0 for both.
                GameSupportInteropV2.ICaldafenFetchRankingParamRaw.SetPageIndex(nativeRankParam, rankParam.PageIndex);
                GameSupportInteropV2.ICaldafenFetchRankingParamRaw.SetPageSize(nativeRankParam, rankParam.PageSize);
                // IncludeMyRank is copied as given; a default param struct sends false.
                GameSupportInteropV2.ICaldafenFetchRankingParamRaw.SetIncludeMyRank(nativeRankParam, rankParam.IncludeMyRank);
                if (onFinished != null)
                {
                    var onCallbackWrapped = new GameSupportInteropV2.OnGetRankingCallbackWrapper(onFinished);
                    GameSupportInteropV2.Caldafen_FetchRanking((IntPtr)nativeRankParam, GameSupportInteropV2.s_onRankRaw,
                        (IntPtr)onCallbackWrapped.CallerIdentifier);
                }
                else
                {
                    GameSupportInteropV2.Caldafen_FetchRanking((IntPtr)nativeRankParam, null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                if (onFinished != null)
                {
                    // The ranking payload is default and behaves like the empty achievement list:
                    // Count and TotalCount are 0 and enumeration yields nothing.
                    onFinished(
                        BaseUtil.CreateManagedCallbackResultV2(
                            GameSupportSDKLabel,
                            Convert.ToUInt32(ECaldafenGameSupportMethodCode.k_ECaldafenGameSupportMethodCode_FetchRanking),
                            ex
                        ),
                        default(ICaldafenRanking)
                    );
                }
            }
            finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy((IntPtr)nativeRankParam);
            }
        }

        #region Enums

        /// <summary>
        /// Each catch block above converts one of these codes with Convert.ToUInt32, which works
        /// for the non-negative members; Invalid's -1 would overflow that conversion, and none of
        /// the calls above use it.
        /// </summary>
        public enum ECaldafenGameSupportMethodCode : int
        {
            #region Base

            k_ECaldafenGameSupportMethodCode_Invalid = -1,

            #endregion Base

            #region Common

            /// <summary>
            /// Codes run from 5000 to 5004, one per public call, in the order the calls are
            /// declared.
            /// </summary>
            k_ECaldafenGameSupportMethodCode_FetchStat = 5000,                 // !< Caldafen_FetchStat
            k_ECaldafenGameSupportMethodCode_SetStat = 5001,                   // !< Caldafen_SetStat

            #endregion Common

            #region Achievement

            k_ECaldafenGameSupportMethodCode_FetchAchievement = 5002,		// !< Caldafen_FetchAchievement
            k_ECaldafenGameSupportMethodCode_FetchAchievements = 5003,		// !< Caldafen_FetchAchievements

            #endregion Achievement

            #region Ranking

            k_ECaldafenGameSupportMethodCode_FetchRanking = 5004,		// !< Caldafen_FetchRanking

            #endregion Ranking

            #region System

            k_ECaldafenGameSupportMethodCode_Max = int.MaxValue        // !< @internal max value forced into 32 bits enum type
            #endregion System
        }

        /// <summary>
        /// Type kinds use the same 5000 range as the method codes but form a separate enum; value
        /// kinds run from 5000 to 5007 and param kinds from 5500 to 5504.
        /// </summary>
        public enum ECaldafenGameSupportTypeKind : int
        {
            #region Invalid

            k_ECaldafenGameSupportTypeKind_Invalid = -1,            // !< @brief unknown type kind

            #endregion Invalid

            #region Common

            k_ECaldafenGameSupportTypeKind_StatFullId = 5000,                  // !< @brief ICaldafenStatFullId type kind
            k_ECaldafenGameSupportTypeKind_Stat = 5001,                        // !< @brief ICaldafenStat type kind
            k_ECaldafenGameSupportTypeKind_SetStatOutcome = 5002,              // !< @brief ICaldafenSetStatOutcome kind

            #endregion Common

            #region Achievement

            k_ECaldafenGameSupportTypeKind_AchievementCondition = 5003,        // !< @brief ICaldafenAchievementCondition kind
            k_ECaldafenGameSupportTypeKind_Achievement = 5004,                 // !< @brief ICaldafenAchievement kind

            #endregion Achievement

            #region Ranking

            k_ECaldafenGameSupportTypeKind_Rank = 5005,                          // !< @brief ICaldafenRank kind

            #endregion Ranking

            #region Lists

            k_ECaldafenGameSupportTypeKind_AchievementList = 5006,             // !< @brief ICaldafenAchievementList kind

            k_ECaldafenGameSupportTypeKind_Ranking = 5007,                     // !< @brief ICaldafenRanking kind

            #endregion Lists

            #region Param

            /// <summary>
            /// Only these param kinds are passed to CreateParamAs in the calls above, each by
            /// exactly one call.
            /// </summary>
            k_ECaldafenGameSupportTypeKind_FetchStatParam = 5500,              // !< @brief ICaldafenFetchStatParam kind
            k_ECaldafenGameSupportTypeKind_SetStatParam = 5501,                // !< @brief ICaldafenSetStatParam kind

            k_ECaldafenGameSupportTypeKind_FetchAchievementParam = 5502,       // !< @brief ICaldafenFetchAchievementParam kind
            k_ECaldafenGameSupportTypeKind_FetchAchievementsParam = 5503,      // !< @brief ICaldafenFetchAchievementsParam kind

            k_ECaldafenGameSupportTypeKind_FetchRankingParam = 5504,           // !< @brief ICaldafenFetchRankingParam kind

            #endregion Param

            #region System

            k_ECaldafenGameSupportTypeKind_Max = int.MaxValue                 // !< @internal max value forced into 32 bits enum type

            #endregion System
        }

        #endregion Enums

        #region Types

        /// <summary>
        /// Immutable pair of ids nested inside ICaldafenStat; a default instance has both strings
        /// null, which ToString prints as empty text.
        /// </summary>
        public readonly struct ICaldafenStatFullId
        {
            public string GameId { get; }
            public string StatsId { get; }

            public ICaldafenStatFullId(string gameId, string statsId)
            {
                GameId = gameId;
                StatsId = statsId;
            }

            public override string ToString()
            {
                // For GameId "g" and StatsId "s" this returns
                // "ICaldafenStatFullId[GameId=g,\nStatsId=s]", split over two lines by the
                // embedded newline.
                return "ICaldafenStatFullId[GameId=" + GameId + ",\n"
                     + "StatsId=" + StatsId + "]";
            }
        }

        /// <summary>
        /// Readonly struct, so each field is fixed at construction; the default instance used in
        /// Caldafen_FetchStat's failure path has UpdatedAt and CurrentValue at 0.
        /// </summary>
        public readonly struct ICaldafenStat
        {
            public ICaldafenStatFullId StatsFullId { get; }
            public ulong UpdatedAt { get; }
            public int CurrentValue { get; }

            public ICaldafenStat(ICaldafenStatFullId statsFullId, ulong updatedAt, int currentValue)
            {
                StatsFullId = statsFullId;
                UpdatedAt = updatedAt;
                CurrentValue = currentValue;
            }

            public override string ToString()
            {
                // StatsFullId is formatted with its own ToString, so the nested id text, including
                // its newline, appears inside the outer brackets.
                return $"ICaldafenStat[StatsFullId={StatsFullId},\n"
                     + $"UpdatedAt={UpdatedAt},\n"
                     + $"CurrentValue={CurrentValue}]";
            }
        }

        /// <summary>
        /// The struct enforces no relation between ErrorMessage, CurrentValue and IsUpdated; each
        /// is stored exactly as passed to the constructor.
        /// </summary>
        public readonly struct ICaldafenSetStatOutcome
        {
            public string ErrorMessage { get; }
            public int CurrentValue { get; }
            public bool IsUpdated { get; }

            public ICaldafenSetStatOutcome(string errorMessage, int currentValue, bool isUpdated)
            {
                ErrorMessage = errorMessage;
                CurrentValue = currentValue;
                IsUpdated = isUpdated;
            }

            public override string ToString()
            {
                return $"ICaldafenSetStatOutcome[ErrorMessage={ErrorMessage},\n"
                     + $"CurrentValue={CurrentValue},\n"
                     + $"IsUpdated={IsUpdated}]";
            }
        }

        /// <summary>
        /// ValueOperation and Type are free-form strings stored as passed, with no check against
        /// GoalValue or against each other.
        /// </summary>
        public readonly struct ICaldafenAchievementCondition
        {
            public string ValueOperation { get; }
            public string Type { get; }
            public int GoalValue { get; }

            public ICaldafenAchievementCondition(string valueOperation, string type, int goalValue)
            {
                ValueOperation = valueOperation;
                Type = type;
                GoalValue = goalValue;
            }

            public override string ToString()
            {
                return $"ICaldafenAchievementCondition[ValueOperation={ValueOperation},\n"
                     + $"Type={Type},\n"
                     + $"GoalValue={GoalValue}]";
            }
        }

        /// <summary>
        /// Value and Condition.GoalValue are separate ints; the struct does not compare them or
        /// derive Status from them.
        /// </summary>
        public readonly struct ICaldafenAchievement
        {
            public ICaldafenAchievementCondition Condition { get; }
            public int Value { get; }
            public string AchievementId { get; }
            public string Name { get; }
            public string Description { get; }
            public string DefaultImage { get; }
            public string AchievedImage { get; }
            public string Status { get; }

            public ICaldafenAchievement(ICaldafenAchievementCondition condition, int value, string achievementId, string name, string description,
                string defaultImage, string achievedImage, string status)
            {
                Condition = condition;
                Value = value;
                AchievementId = achievementId;
                Name = name;
                Description = description;
                DefaultImage = defaultImage;
                AchievedImage = achievedImage;
                Status = status;
            }

            public override string ToString()
            {
                // Condition is formatted with its own ToString, so the condition's bracketed
                // multi-line text is nested first in the output.
                return $"ICaldafenAchievement[Condition={Condition},\n"
                     + $"Value={Value},\n"
                     + $"AchievementId={AchievementId},\n"
                     + $"Name={Name},\n"
                     + $"Description={Description},\n"
                     + $"DefaultImage={DefaultImage},\n"
                     + $"AchievedImage={AchievedImage},\n"
                     + $"Status={Status}]";
            }
        }

        /// <summary>
        /// Score is signed and Rank unsigned; a default row has both at 0 and null strings.
        /// </summary>
        public readonly struct ICaldafenRank
        {
            public string Nickname { get; }
            public string ProfileImage { get; }
            public int Score { get; }
            public uint Rank { get; }

            public ICaldafenRank(string nickname, string profileImage, int score, uint rank)
            {
                Nickname = nickname;
                ProfileImage = profileImage;
                Score = score;
                Rank = rank;
            }

            public override string ToString()
            {
                return $"ICaldafenRank[Nickname={Nickname},\n"
                     + $"ProfileImage={ProfileImage},\n"
                     + $"Score={Score},\n"
                     + $"Rank={Rank}]";
            }
        }

        /// <summary>
        /// Wraps an array by reference: the constructor stores the array as passed, so later
        /// changes made by whoever owns that array show through this list.
        /// </summary>
        public readonly struct ICaldafenAchievementList : IReadOnlyList<ICaldafenAchievement>
        {
            private readonly ICaldafenAchievement[] _items;

            /// <summary>
            /// A null array, as in default(ICaldafenAchievementList), reports 0 instead of throwing.
            /// </summary>
            public int Count => _items == null ? 0 : _items.Length;
            /// <summary>
            /// TotalCount is stored separately from the array and never checked against it: items
            /// of length 10 with totalCount 42 give Count 10 and TotalCount 42.
            /// </summary>
            public uint TotalCount { get; }
            /// <summary>
            /// The indexer reads the array directly, so an out-of-range index throws
            /// IndexOutOfRangeException and a default list throws NullReferenceException, unlike
            /// Count.
            /// </summary>
            public ICaldafenAchievement this[int index] => _items[index];
            /// <summary>
            /// Returning the struct enumerator lets foreach over this type run without boxing; the
            /// two explicit interface versions below box it to satisfy IEnumerable.
            /// </summary>
            public CaldafenReadOnlyArrayEnumerator<ICaldafenAchievement> GetEnumerator() => new CaldafenReadOnlyArrayEnumerator<ICaldafenAchievement>(_items);
            System.Collections.Generic.IEnumerator<ICaldafenAchievement> System.Collections.Generic.IEnumerable<ICaldafenAchievement>.GetEnumerator() => GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

            public ICaldafenAchievementList(ICaldafenAchievement[] items, uint totalCount)
            {
                _items = items;
                TotalCount = totalCount;
            }

            public override string ToString()
            {
                return $"ICaldafenAchievementList[Count={Count}, TotalCount={TotalCount}]";
            }
        }

        /// <summary>
        /// Same shape and null handling as ICaldafenAchievementList, over ICaldafenRank rows.
        /// </summary>
        public readonly struct ICaldafenRanking : IReadOnlyList<ICaldafenRank>
        {
            private readonly ICaldafenRank[] _items;

            /// <summary>
            /// A default ranking has a null array, so Count reports 0 instead of throwing.
            /// </summary>
            public int Count => _items == null ? 0 : _items.Length;
            public uint TotalCount { get; }
            public ICaldafenRank this[int index] => _items[index];
            public CaldafenReadOnlyArrayEnumerator<ICaldafenRank> GetEnumerator() => new CaldafenReadOnlyArrayEnumerator<ICaldafenRank>(_items);
            System.Collections.Generic.IEnumerator<ICaldafenRank> System.Collections.Generic.IEnumerable<ICaldafenRank>.GetEnumerator() => GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

            public ICaldafenRanking(ICaldafenRank[] items, uint totalCount)
            {
                _items = items;
                TotalCount = totalCount;
            }

            public override string ToString()
            {
                return $"ICaldafenRanking[Count={Count}, TotalCount={TotalCount}]";
            }
        }

        /// <summary>
        /// The param structs are mutable; a default instance has null ids, zero numbers and false
        /// flags, which the calls above send as empty strings, zeros and false, with LeaderboardId
        /// passed as null.
        /// </summary>
        public struct ICaldafenFetchStatParam
        {
            /**
             * @brief Get stats id
             * @return Stats ID
             */
            public string StatsId { get; set; }
        }

        public struct ICaldafenSetStatParam
        {
            /**
             * @brief Get stats_id
             * @return Stats Id
             */
            public string StatsId { get; set; }
            /// <summary>
            /// Copied to native code by Caldafen_SetStat with no range check.
            /// </summary>
            public int StatValue { get; set; }
        }

        public struct ICaldafenFetchAchievementParam
        {
            /**
			 * @brief Get achievement id
			 * @return Achievement Id
			 */
            public string AchievementId { get; set; }
        }

        public struct ICaldafenFetchAchievementsParam
        {
            /**
			 * @brief Get achievement id
			 * @return Achievement Id
			 */
            public string AchievementId { get; set; }

            /**
			* @brief Get page size
			* @return Single page size
			*/
            public uint PageSize { get; set; }
        }

        /// <summary>
        /// All four properties are copied into the native param by Caldafen_FetchRanking, in
        /// declaration order.
        /// </summary>
        public struct ICaldafenFetchRankingParam
        {
            /**
			 * @brief Get leaderboard id
			 * @return Leaderboard ID
			 */
            public string LeaderboardId { get; set; }

            /**
			 * @brief Get page number
			 * @return Page number
			 */
            public uint PageIndex { get; set; }

            /**
			 * @brief Get page size
			 * @return Single page size
			 */
            public uint PageSize { get; set; }

            /**
			 * @brief Get include my rank
			 * @return Whether include my rank
			 */
            public bool IncludeMyRank { get; set; }
        }

        #endregion Types

        #region Delegates

        /// <summary>
        /// Each delegate receives a callback result plus a payload; when a call fails on the
        /// managed side the payload is the type's default, so the result must be checked before the
        /// payload is trusted.
        /// </summary>
        public delegate void OnGetStatCallback(ICaldafenCallbackResult callbackResult, ICaldafenStat stat);
        public delegate void OnSetStatCallback(ICaldafenCallbackResult callbackResult, ICaldafenSetStatOutcome statOutcome);
        public delegate void OnGetAchievementCallback(ICaldafenCallbackResult callbackResult, ICaldafenAchievement achievement);
        public delegate void OnGetAchievementsCallback(ICaldafenCallbackResult callbackResult, ICaldafenAchievementList list);
        public delegate void OnGetRankingCallback(ICaldafenCallbackResult callbackResult, ICaldafenRanking ranking);

        #endregion Delegates
    }
}
#pragma warning restore 0414
