/*
 * Adds stat, achievement and leaderboard queries to GameSupport, each reporting asynchronously
 * through a caller-supplied delegate. With a delegate, a wrapper is created for it, and the native
 * call gets the shared static native callback plus the wrapper's CallerIdentifier as its context.
 * Without one, null and a zero context are passed, and no result reaches the caller. A managed
 * exception is reported by invoking the delegate directly, with a callback result from
 * CreateManagedCallbackResultV1 and an empty or null payload. The structs carry request and result
 * data and print themselves field by field.
 */
using System;
using Caldafen.PCSDK.Interop;
using static Caldafen.PCSDK.Interop.GameSupportInteropV1;

namespace Caldafen.PCSDK
{
	public static partial class GameSupport
	{
        #region msg
        /// <summary>
        /// Names a stat by game and stat id; its multi-line ToString output is nested inside
        /// CaldafenPCStat's output.
        /// </summary>
        public struct CaldafenPCStatFullId
			{
				public string gameId;
				public string statId;

				public override string ToString()
				{
					return $"CaldafenPCStatFullId[\n" + 
						$"gameId={gameId},\n" +
						$"statId={statId}]";
				}
			}

		/// <summary>
		/// A default instance, with null id strings and zero values, is what the exception path
		/// hands to OnStatFinished.
		/// </summary>
		public struct CaldafenPCStat
			{
				public CaldafenPCStatFullId statFullId;
				public ulong updatedAt;
				public int currentValue;

				public override string ToString()
				{
					return $"CaldafenPCStat[\n" + 
						$"statFullId={statFullId},\n" +
						$"updatedAt={updatedAt},\n" +
						$"currentValue={currentValue}]";
				}
			}

		/// <summary>
		/// On the exception path the callback receives a default instance, so updated is false and
		/// errorMessage is null.
		/// </summary>
		public struct CaldafenPCModifyStatValue
			{
				public string errorMessage;
				public int currentValue;
				public bool updated;

				public override string ToString()
				{
					return $"CaldafenPCModifyStatValue[\n" + 
						$"errorMessage={errorMessage},\n" +
						$"currentValue={currentValue},\n" +
						$"updated={updated}]";
				}
			}

		public struct CaldafenPCAchievementCondition
			{
				public string valueOperation;
				public string type;
				public int goalValue;

				public override string ToString()
				{
					return $"CaldafenPCAchievementCondition[\n" +
					 $"valueOperation={valueOperation},\n" +
					 $"type={type},\n" +
					 $"goalValue={goalValue}]";
				}

			}

		/// <summary>
		/// Because condition is a nested struct, a default instance still has a condition, with
		/// null strings and a goalValue of zero.
		/// </summary>
		public struct CaldafenPCAchievement
			{
				public CaldafenPCAchievementCondition condition;
				public int value;
				public string achievementId;
				public string name;
				public string description;
				public string defaultImageUrl;
				public string achievedImageUrl;
				public string status;

				public override string ToString()
				{
					return $"CaldafenPCAchievement[\n" + 
						$"condition={condition},\n" +
						$"value={value},\n" +
						$"achievementId={achievementId},\n" +
						$"name={name},\n" +
						$"description= {description},\n" +
						$"defaultImageUrl={defaultImageUrl},\n" +
						$"achievedImageUrl={achievedImageUrl},\n" +
						$"status={status}]";
				}
			}

		/// <summary>
		/// Sent to native code after conversion by CaldafenRankParamsNative; pageIndex and pageSize
		/// pick which slice of the leaderboard comes back.
		/// </summary>
		public struct CaldafenPCRankParams
			{
				#region msg
				public string leaderboardId;
			    public uint pageIndex;
			    public uint pageSize;
			    public bool includeMyRank;
				#endregion

				public override string ToString()
				{
					return $"CaldafenPCRankParams[\n" + 
						$"leaderboardId={leaderboardId},\n" +
						$"pageIndex={pageIndex},\n" +
						$"pageSize={pageSize},\n" +
						$"includeMyRank={includeMyRank}]";
				}
			}

		/// <summary>
		/// One leaderboard row, as delivered in the array given to OnRankFinished.
		/// </summary>
		public struct CaldafenPCRank
			{
				public string nickname;
				public string profileImage;
				public int score;
				public uint rank;

				public override string ToString()
				{
					return $"CaldafenPCRank[\n" +
						$"nickname={nickname},\n" +
						$"profileImage={profileImage},\n" +
						$"score={score},\n" +
						$"rank={rank}]";
				}
			}
        #endregion

        #region delegate
        public delegate void OnStatFinished(Base.CallbackResult result, CaldafenPCStat stat);
		public delegate void OnModifyStatFinished(Base.CallbackResult result, CaldafenPCModifyStatValue statValue);
		public delegate void OnAchievementFinished(Base.CallbackResult result, CaldafenPCAchievement achievement);
		public delegate void OnAllAchievementFinished(Base.CallbackResult result, CaldafenPCAchievement[] achievements);
		/// <summary>
		/// rankTotalCount is a separate argument from the array length; on the exception path the
		/// array is null and the count is 0.
		/// </summary>
		public delegate void OnRankFinished(Base.CallbackResult result, CaldafenPCRank[] ranks, uint rankTotalCount);
		#endregion

		#region interface
		public static void GameSupport_Stat(string statId, OnStatFinished onFinished)
		{
			try
			{
				if(onFinished != null)
				{
					OnStatFinishedWrapper onStatWrapper = new OnStatFinishedWrapper(onFinished);

					// The same static callback field serves every Stat call, so the per-call
					// identifier passed beside it is the only value linking a native completion to
					// this wrapper.
					CaldafenAPI_Stat(statId, s_onStatNative, (IntPtr)onStatWrapper.CallerIdentifier);
				}
				else
				{
					// With no delegate the request is still sent, but native code is given nothing
					// to report back through.
					CaldafenAPI_Stat(statId, null, (IntPtr)0);
				}
			}
			catch (Exception ex)
			{
				// Without a delegate an exception is dropped here, since there is nowhere to
				// report it.
				if(onFinished != null)
				{
					onFinished(Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV1("GameSupportSDK_NET", Convert.ToUInt32(GameSupportSDKMethod.STAT), ex), new CaldafenPCStat());
				}
			}
		}

		/// <summary>
		/// statValue is sent as given; the outcome, including whether the stat was updated, arrives
		/// in CaldafenPCModifyStatValue.
		/// </summary>
		public static void GameSupport_ModifyStat(string statId, int statValue, OnModifyStatFinished onFinished)
		{
			try
			{
				if(onFinished != null)
				{
					OnModifyStatFinishedWrapper onModifyStatWrapper = new OnModifyStatFinishedWrapper(onFinished);

					CaldafenAPI_ModifyStat(statId, statValue, s_onModifyStatNative, (IntPtr)onModifyStatWrapper.CallerIdentifier);
				}
				else
				{
					CaldafenAPI_ModifyStat(statId, statValue, null, (IntPtr)0);
				}
			}
			catch (Exception ex)
			{
				if(onFinished != null)
				{
					onFinished(Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV1("GameSupportSDK_NET", Convert.ToUInt32(GameSupportSDKMethod.MODIFY_STAT), ex), new CaldafenPCModifyStatValue());
				}
			}
		}

		public static void GameSupport_Achievement(string achievementId, OnAchievementFinished onFinished)
		{
			try
			{
				if(onFinished != null)
				{
					OnAchievementFinishedWrapper onAchievementWrapper = new OnAchievementFinishedWrapper(onFinished);

					CaldafenAPI_Achievement(achievementId, s_onAchievementNative, (IntPtr)onAchievementWrapper.CallerIdentifier);
				}
				else
				{
					CaldafenAPI_Achievement(achievementId, null, (IntPtr)0);
				}
			}
			catch (Exception ex)
			{
				if(onFinished != null)
				{
					onFinished(Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV1("GameSupportSDK_NET", Convert.ToUInt32(GameSupportSDKMethod.ACHIEVEMENT), ex), new CaldafenPCAchievement());
				}
			}
		}

		public static void GameSupport_AllAchievement(OnAllAchievementFinished onFinished)
		{
			try
			{
				if(onFinished != null)
				{
					OnAllAchievementFinishedWrapper onAllAchievementWrapper = new OnAllAchievementFinishedWrapper(onFinished);

					CaldafenAPI_AllAchievement(s_onAllAchievementNative, (IntPtr)onAllAchievementWrapper.CallerIdentifier);
				}
				else
				{
					CaldafenAPI_AllAchievement(null, (IntPtr)0);
				}
			}
			catch (Exception ex)
			{
				if(onFinished != null)
				{
					// The achievements argument is null, not an empty array, so handlers must
					// check for null before iterating.
					onFinished(Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV1("GameSupportSDK_NET", Convert.ToUInt32(GameSupportSDKMethod.ALLACHIEVEMENT), ex), null);
				}
			}
		}

		public static void GameSupport_Rank(CaldafenPCRankParams rankParams, OnRankFinished onFinished)
		{
			try
			{

				// Conversion runs before the inner try, so if ToNative throws there is nothing to
				// dispose, and control goes straight to the outer catch.
				var nativeRankParams = new CaldafenRankParamsNative().ToNative(rankParams);

				try
				{
					if(onFinished != null)
					{
						OnRankFinishedWrapper onRankWrapper = new OnRankFinishedWrapper(onFinished);

						// nativeRankParams is passed by reference to the native call and is
						// disposed in the finally below, whatever the outcome.
						CaldafenAPI_Rank(ref nativeRankParams, s_onRankNative, (IntPtr)onRankWrapper.CallerIdentifier);
					}
					else
					{
						CaldafenAPI_Rank(ref nativeRankParams, null, (IntPtr)0);
					}
				}
				finally
				{
					// Runs right after the native call returns or throws, so the native side must
					// not keep the params past the call.
					nativeRankParams.Dispose();
				}
			}
			catch (Exception ex)
			{
				if(onFinished != null)
				{
					// Reports the failure with a null rank array and a total count of 0.
					onFinished(Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV1("GameSupportSDK_NET", Convert.ToUInt32(GameSupportSDKMethod.RANK), ex), null, 0);
				}
			}
		}

		#endregion
	}
}
