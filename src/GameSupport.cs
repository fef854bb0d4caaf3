/*
 * Exposes the game support SDK's start-up, shutdown and version calls as static methods that
 * forward to the native interop layer and convert its result with ToExtern. Each method catches
 * any managed exception and turns it into a Base.Result through CreateManagedExceptionV1, tagged
 * with the SDK name and the method's number from GameSupportSDKMethod, so callers get a result
 * instead of an exception. The enums here are also used by the stat, achievement and rank methods
 * in the other part of this partial class.
 */
using System;
using Caldafen.PCSDK.Interop;
using static Caldafen.PCSDK.Interop.GameSupportInteropV1;

namespace Caldafen.PCSDK
{
    public static partial class GameSupport
    {
		#region enum

		/// <summary>
		/// These numbers identify the call in managed-exception results, because Convert.ToUInt32
		/// turns a member into its value: INITIALIZE is reported as 1 and RANK as 84.
		/// </summary>
		public enum GameSupportSDKMethod : int
			{
				INITIALIZE = 1,
                UNINITIALIZE = 2,
                INTERNAL_SEND_81PLUG = 3,
                INTERNAL_UPDATE_81PLUG = 4,
                GET_VERSION = 5,
                STAT = 80,
                MODIFY_STAT = 81,
                ACHIEVEMENT = 82,
                ALLACHIEVEMENT = 83,
                RANK = 84,
            }

        /// <summary>
        /// Every value is set explicitly, so adding or reordering members leaves existing codes
        /// unchanged; there are gaps between 5 and 16 and between 31 and 251.
        /// </summary>
        public enum GameSupportSDKResultCode : int
			{
				SUCCESS = 0,

                FAIL = 1,

                INVALID_CONFIG = 2,

                INVALID_LOG_LEVEL = 3,

                INVALID_LOG_PATH = 4,

                INVALID_PARAM = 5,

                BASE_NOT_INITIALIZED = 16,

                NOT_INITIALIZED = 17,

                ALREADY_INITIALIZED = 18,

                INVALID_ACCESS_TOKEN = 19,

                NULL_TOKEN_ENTITY = 20,

                NULL_ENTITY = 21,

                HTTP_ERROR = 22,

                RESPONSE_ERROR = 23,

                RESPONSE_INVALID_CODE = 24,

                RESPONSE_VALUE_IS_NULL = 25,

                RESPONSE_INVALID_VALUE_FORMAT = 26,

                LOG_81PLUG_ERROR = 27,

                UPDATE_81PLUG_FEED_ERROR = 28,

                ASYNC_OPERATION_IN_PROGRESS = 29,

                BASE_UNINITIALIZED = 30,

                NOT_SUPPORTED_COUNTRY = 31,

                PCSDK_DLL_NOT_FOUND = 251,

                NOT_IMPLEMENTED = 252,

                UNMANAGED_EXCEPTION = 253,

                MANAGED_EXCEPTION = 254,

                UNKNOWN_ERROR = 255,
			}

		#endregion

		#region interface

		public static Base.Result GameSupport_Initialize()
		{
			try
			{
				var resultInternal = CaldafenAPI_GameSupportInitialize();

				return resultInternal.ToExtern();
			}
			catch (Exception ex)
			{
				return Caldafen.PCSDK.BaseUtil.CreateManagedExceptionV1("GameSupportSDK_NET", Convert.ToUInt32(GameSupportSDKMethod.INITIALIZE), ex);
			}
		}

		public static Base.Result GameSupport_UnInitialize()
		{
			try
			{
				var resultInternal = CaldafenAPI_GameSupportUnInitialize();

				return resultInternal.ToExtern();
			}
			catch (Exception ex)
			{
				return Caldafen.PCSDK.BaseUtil.CreateManagedExceptionV1("GameSupportSDK_NET", Convert.ToUInt32(GameSupportSDKMethod.UNINITIALIZE), ex);
			}
		}

		public static Base.Result GameSupport_GetVersion(ref string version, uint length)
		{
			try
			{
				// Adapts the native version call to the helper's signature: the helper chooses the
				// pointer and size it passes in, and the lambda forwards them and converts the
				// native result.
				Func<IntPtr, uint, Base.Result> internalFunc = (nativePtr, innerSize) =>
				{
					return CaldafenAPI_GameSupportGetVersion(nativePtr, innerSize).ToExtern();
				};

				return Caldafen.PCSDK.BaseUtil.NativePtrToManagedStr<Base.Result>(ref version, internalFunc, length, true);
			}
			catch (Exception ex)
			{
				return Caldafen.PCSDK.BaseUtil.CreateManagedExceptionV1("GameSupportSDK_NET", Convert.ToUInt32(GameSupportSDKMethod.GET_VERSION), ex);
			}
		}
		#endregion
	}
}
