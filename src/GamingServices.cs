/*
 * Provides the gaming services SDK's start-up, shutdown and version calls, each forwarding to the
 * native interop layer and converting its result with ToExtern. A managed exception is caught and
 * returned as a Base.Result built by CreateManagedExceptionV1, with the name GamingServicesSDK_NET
 * and the method's number. These methods therefore report failures through their return value. The
 * enums defined here are also used by the character fetch in the other part of this partial class.
 */
using System;
using Caldafen.PCSDK.Interop;
using static Caldafen.PCSDK.Interop.GamingServicesInteropV1;

namespace Caldafen.PCSDK
{
    public static partial class GamingServices
    {
		#region enum

		public enum GamingServicesSDKMethod : int
			{
				INITIALIZE = 1,
                UNINITIALIZE = 2,
                INTERNAL_SEND_81PLUG = 3,
                INTERNAL_UPDATE_81PLUG = 4,
                GET_VERSION = 5,
                /// <summary>
                /// A failed character fetch reports its method number as 80.
                /// </summary>
                FETCH_CHRACTER = 80,
            }

        /// <summary>
        /// These match the game support result codes member for member, so equal numbers carry
        /// equal names across the two SDKs.
        /// </summary>
        public enum GamingServicesSDKResultCode : int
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

		public static Base.Result GamingServices_Initialize()
		{
			try
			{
				var resultInternal = CaldafenAPI_GamingServicesInitialize();

				return resultInternal.ToExtern();
			}
			catch (Exception ex)
			{
				return Caldafen.PCSDK.BaseUtil.CreateManagedExceptionV1("GamingServicesSDK_NET", Convert.ToUInt32(GamingServicesSDKMethod.INITIALIZE), ex);
			}				
		}

		public static Base.Result GamingServices_UnInitialize()
		{
			try
			{
				var resultInternal = CaldafenAPI_GamingServicesUnInitialize();

				return resultInternal.ToExtern();
			}
			catch (Exception ex)
			{
				return Caldafen.PCSDK.BaseUtil.CreateManagedExceptionV1("GamingServicesSDK_NET", Convert.ToUInt32(GamingServicesSDKMethod.UNINITIALIZE), ex);
			}
		}

		public static Base.Result GamingServices_GetVersion(ref string version, uint length)
		{
			try
			{
				// The helper supplies the pointer and size; the lambda only forwards them and
				// converts the native result.
				Func<IntPtr, uint, Base.Result> internalFunc = (nativePtr, innerSize) =>
				{
					return CaldafenAPI_GamingServicesGetVersion(nativePtr, innerSize).ToExtern();
				};

				// An exception escaping the helper is caught below and reported as GET_VERSION,
				// number 5.
				return Caldafen.PCSDK.BaseUtil.NativePtrToManagedStr<Base.Result>(ref version, internalFunc, length, true);
			}
			catch (Exception ex)
			{
				return Caldafen.PCSDK.BaseUtil.CreateManagedExceptionV1("GamingServicesSDK_NET", Convert.ToUInt32(GamingServicesSDKMethod.GET_VERSION), ex);
			}
		}
		#endregion
	}
}
