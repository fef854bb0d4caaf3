/*
 * Wraps the native BaseSDK library for managed callers. Its layers are flat P/Invoke declarations,
 * field-less "Raw" structs that group typed getters and setters over opaque pointers, and Marshal*
 * functions that copy native objects into managed ICaldafen* values. Asynchronous calls pass a
 * static raw delegate plus a userData pointer that carries a CallbackId. A *NativeImpl handler
 * reads that id back, finds the typed wrapper in ICallbackObject.callbackContainer, marshals the
 * payload and invokes the managed delegate. The shared state is that container and the
 * ICallbackObject.discardingCallbacks flag. Only the Result, User, Gds and Signin marshalers
 * destroy native objects, and only when ShouldDestroy returns true.
 */
namespace Caldafen.PCSDK.Interop
{
	using static BaseCommon;
	using static Caldafen.PCSDK.V3.Base;
	using System;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>Facade Pattern으로 Native C API를 단순화 한다</summary>
	internal static class BaseInteropV2
	{
		// Delegate
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnAccessTokenRenewedCallbackRaw(IntPtr callbackResult, /* ICaldafenAccessToken */ IntPtr token);
		/// <summary>
		/// Every raw callback delegate takes the native callback-result object first and a payload
		/// second, and is Cdecl to match the extern functions that receive it. For open URL the
		/// second argument is only a placeholder: OnOpenExternalUrlNativeImpl never reads it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnOpenExternalUrlCallbackRaw(IntPtr callbackResult, /* void */ IntPtr reserved);
		/// <summary>
		/// The payload pointer here is read through ICaldafenOverImmersionInfoRaw; its handler
		/// drops the event if the pointer is zero.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnOverImmersionNotificationCallbackRaw(IntPtr callbackResult, /* ICaldafenOverImmersionInfo */ IntPtr overImmersion);
		/// <summary>
		/// This is the only callback whose handler tolerates a zero payload, which becomes a
		/// default outcome.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnRestartAppIfNecessaryCallbackRaw(IntPtr callbackResult, /* ICaldafenRestartAppIfNecessaryOutcome */ IntPtr outcome);
		/// <summary>
		/// The payload is read through ICaldafenShutdownInfoRaw. Its handler leaves the wrapper
		/// undisposed after each delivery.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnShutdownNotificationCallbackRaw(IntPtr callbackResult, /* ICaldafenShutdownInfo */ IntPtr shutdown);
		/// <summary>
		/// The payload is read through ICaldafenVietnamAgeRatingInfoRaw, which exposes nine values.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnVietnamAgeRatingNotificationCallbackRaw(IntPtr callbackResult, /* ICaldafenVietnamAgeRatingInfo */ IntPtr ageRatingInfo);
		/// <summary>
		/// The payload is read through ICaldafenVietnamOverimmersionInfoRaw, which exposes thirteen
		/// values.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnVietnamOverimmersionNotificationCallbackRaw(IntPtr callbackResult, /* ICaldafenVietnamOverimmersionInfo */ IntPtr overimmersionInfo);

		// InteropV2 (Caldafen_)
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_CreateParam")]
		public static extern IntPtr Caldafen_CreateParam(/* ECaldafenBaseTypeKind */ int kind);

		/// <summary>
		/// The outcome arrives later through callback. The handler reads userData back with
		/// GetUserData and converts it to a CallbackId to find the managed wrapper. Passing
		/// s_onRestartAppIfNecessaryRaw rather than a fresh delegate keeps the delegate reachable
		/// while native code holds its function pointer.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_RestartAppIfNecessary")]
		public static extern void Caldafen_RestartAppIfNecessary(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ pInitParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnRestartAppIfNecessaryCallbackRaw /* OnRestartAppIfNecessaryCallback */ callback, IntPtr /* void */ userData);
		/// <summary>
		/// Takes a parameter object, for example one from
		/// CreateParamAs&lt;ICaldafenInitializeParamRaw&gt; filled through its setters. The
		/// returned pointer is left for the caller to interpret; this file does not wrap it.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_Initialize")]
		public static extern IntPtr Caldafen_Initialize(IntPtr /* ICaldafenInitializeParam */ pInitParam);
		/// <summary>
		/// Takes no arguments and, like Initialize, returns a raw pointer rather than a managed
		/// value.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_Uninitialize")]
		public static extern IntPtr Caldafen_Uninitialize();
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_RunCallback")]
		public static extern void Caldafen_RunCallback();
		/// <summary>
		/// The timeout is an unsigned millisecond count, so a negative value cannot be expressed at
		/// this boundary.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_RunCallbackWithTimeout")]
		public static extern void Caldafen_RunCallbackWithTimeout(/* uint */ uint timeoutMillisec);

		/// <summary>
		/// With CharSet.Unicode the StringBuilder is marshalled as a UTF-16 buffer that native code
		/// writes into, with length passed alongside it. The returned pointer is left for the
		/// caller.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_GetAccessToken")]
		public static extern IntPtr Caldafen_GetAccessToken(StringBuilder outAccessToken, /* uint */ uint length);
		/// <summary>
		/// Registers for renewal events. Its handler leaves the wrapper undisposed after each
		/// delivery, so the same wrapper is looked up again for later events.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_AccessTokenRenewed")]
		public static extern void Caldafen_AccessTokenRenewed(IntPtr param, [MarshalAs(UnmanagedType.FunctionPtr)] OnAccessTokenRenewedCallbackRaw /* OnAccessTokenRenewedCallback */ callback, IntPtr /* void */ userData);

		/// <summary>
		/// Writes the user object to outUser. Wrapping that pointer in
		/// NativeHandle&lt;ICaldafenUserRaw&gt; lets MarshalUserAndDestroyHandleIfNeed copy it and
		/// release it when ShouldDestroy asks.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_GetUser")]
		public static extern IntPtr Caldafen_GetUser(out IntPtr /* ICaldafenUser */ outUser);
		/// <summary>
		/// Same out-pointer pattern as GetUser. The matching reader is
		/// MarshalGdsAndDestroyHandleIfNeed.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_GetGds")]
		public static extern IntPtr Caldafen_GetGds(out IntPtr /* ICaldafenGds */ outGds);
		/// <summary>
		/// Same out-pointer pattern. The matching reader is MarshalSigninAndDestroyHandleIfNeed,
		/// which reads two of its strings as narrow ANSI text.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_GetSignin")]
		public static extern IntPtr Caldafen_GetSignin(out IntPtr /* ICaldafenSignin */ outSignin);

		/// <summary>
		/// The managed string is marshalled as a null-terminated UTF-16 copy that exists only for
		/// the duration of the call.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_SetLanguage")]
		public static extern IntPtr Caldafen_SetLanguage([MarshalAs(UnmanagedType.LPWStr)] string language);

		/// <summary>
		/// The four notification registrations share this shape: a param pointer, a raw delegate
		/// and userData that later comes back as a CallbackId.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_OverImmersionNotification")]
		public static extern void Caldafen_OverImmersionNotification(IntPtr param, [MarshalAs(UnmanagedType.FunctionPtr)] OnOverImmersionNotificationCallbackRaw /* OnOverImmersionNotificationCallback */ callback, IntPtr /* void */ userData);
		/// <summary>
		/// Shutdown events go to OnShutdownNotificationNativeImpl, which needs both pointers to be
		/// non-zero.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ShutdownNotification")]
		public static extern void Caldafen_ShutdownNotification(IntPtr param, [MarshalAs(UnmanagedType.FunctionPtr)] OnShutdownNotificationCallbackRaw /* OnShutdownNotificationCallback */ callback, IntPtr /* void */ userData);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_VietnamAgeRatingNotification")]
		public static extern void Caldafen_VietnamAgeRatingNotification(IntPtr param, [MarshalAs(UnmanagedType.FunctionPtr)] OnVietnamAgeRatingNotificationCallbackRaw /* OnVietnamAgeRatingNotificationCallback */ callback, IntPtr /* void */ userData);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_VietnamOverimmersionNotification")]
		public static extern void Caldafen_VietnamOverimmersionNotification(IntPtr param, [MarshalAs(UnmanagedType.FunctionPtr)] OnVietnamOverimmersionNotificationCallbackRaw /* OnVietnamOverimmersionNotificationCallback */ callback, IntPtr /* void */ userData);
		/// <summary>
		/// Takes a parameter object filled through ICaldafenSetGameProfileParamRaw setters and
		/// returns a raw pointer.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_SetGameProfile")]
		public static extern IntPtr Caldafen_SetGameProfile(IntPtr /* ICaldafenSetGameProfileParam */ pGameProfileParam);

		/// <summary>
		/// The URL is copied as UTF-16 for the call. OnOpenExternalUrlNativeImpl disposes the
		/// wrapper after its first delivery, so each call needs its own registered wrapper.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_OpenExternalUrl")]
		public static extern void Caldafen_OpenExternalUrl([MarshalAs(UnmanagedType.LPWStr)] string url, [MarshalAs(UnmanagedType.FunctionPtr)] OnOpenExternalUrlCallbackRaw /* OnOpenExternalUrlCallback */ callback, IntPtr /* void */ userData);

		/// <summary>
		/// Uses the same caller-supplied StringBuilder buffer and length pair as GetAccessToken.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_GetCloudSavingPath")]
		public static extern IntPtr Caldafen_GetCloudSavingPath(StringBuilder outPath, /* uint */ uint length);
		/// <summary>
		/// Also fills a caller-supplied UTF-16 StringBuilder buffer of the given length.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_GetVersion")]
		public static extern IntPtr Caldafen_GetVersion(StringBuilder outVersion, /* uint */ uint length);

		/// <summary>
		/// Takes no arguments and returns a raw pointer left for the caller.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_CloseAllPopups")]
		public static extern IntPtr Caldafen_CloseAllPopups();

		// InteropV2Obj (ICaldafen)
		// ICaldafenTypeBase
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenTypeBase_GetTypeKind")]
		public static extern /* ECaldafenBaseTypeKind */ int Caldafen_ICaldafenTypeBase_GetTypeKind(IntPtr /* ICaldafenTypeBase */ self);
		/// <summary>
		/// MarshalAs U1 reads the return as a single byte, the size of a C++ bool, instead of the
		/// default four-byte Windows BOOL. Every bool in this file is declared this way.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenTypeBase_ShouldDestroy")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern /* bool */ bool Caldafen_ICaldafenTypeBase_ShouldDestroy(IntPtr /* ICaldafenTypeBase */ self);
		/// <summary>
		/// Within this file Destroy is always called after ShouldDestroy returned true, and only
		/// once every field has been copied out; the pointer is not read afterwards.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenTypeBase_Destroy")]
		public static extern void Caldafen_ICaldafenTypeBase_Destroy(IntPtr /* ICaldafenTypeBase */ self);
		/// <summary>
		/// extId selects the extension requested from the object, and the answer comes back as an
		/// untyped pointer. IsPopupCreated below is one reader of such a pointer and treats zero
		/// specially.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenTypeBase_QueryExt")]
		public static extern IntPtr /* ICaldafenTypeBase */ Caldafen_ICaldafenTypeBase_QueryExt(IntPtr /* ICaldafenTypeBase */ self, uint extId);

		// ICaldafenPopupCreationInfo (ext = CaldafenPopupCreationInfoExt)
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenPopupCreationInfo_IsPopupCreated")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern /* bool */ bool Caldafen_ICaldafenPopupCreationInfo_IsPopupCreated(IntPtr /* ICaldafenPopupCreationInfo */ self);

		// ICaldafenResult
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenResult_GetMethodCode")]
		public static extern /* uint */ uint Caldafen_ICaldafenResult_GetMethodCode(IntPtr /* ICaldafenResult */ self);
		/// <summary>
		/// The method code and result code are two separate unsigned values read from the same
		/// object.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenResult_GetResultCode")]
		public static extern /* uint */ uint Caldafen_ICaldafenResult_GetResultCode(IntPtr /* ICaldafenResult */ self);

		// ICaldafenCallbackResult
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenCallbackResult_GetResult")]
		public static extern /* ICaldafenResult */ IntPtr Caldafen_ICaldafenCallbackResult_GetResult(IntPtr /* ICaldafenCallbackResult */ self);
		/// <summary>
		/// Returns a borrowed wide-string pointer. ICaldafenCallbackResultRaw.GetErrorMessage
		/// copies it through Str, turning zero into null.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenCallbackResult_GetErrorMessage")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenCallbackResult_GetErrorMessage(IntPtr /* ICaldafenCallbackResult */ self);
		/// <summary>
		/// A plain int copied as is; this file applies no interpretation to it.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenCallbackResult_GetExternalError")]
		public static extern /* int */ int Caldafen_ICaldafenCallbackResult_GetExternalError(IntPtr /* ICaldafenCallbackResult */ self);
		/// <summary>
		/// The void* returned here is the userData given at registration. Every *NativeImpl handler
		/// converts it to CallbackId to find its wrapper.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenCallbackResult_GetUserData")]
		public static extern /* void */ IntPtr Caldafen_ICaldafenCallbackResult_GetUserData(IntPtr /* ICaldafenCallbackResult */ self);

		// ICaldafenRestartAppIfNecessaryParam
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_GetEnvironment")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenRestartAppIfNecessaryParam_GetEnvironment(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self);
		/// <summary>
		/// Setters copy managed strings as UTF-16 for the call, while the matching getters return
		/// pointers that Str copies into new managed strings.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_SetEnvironment")]
		public static extern /* void */ void Caldafen_ICaldafenRestartAppIfNecessaryParam_SetEnvironment(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self, [MarshalAs(UnmanagedType.LPWStr)] string val);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_GetGameId")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenRestartAppIfNecessaryParam_GetGameId(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_SetGameId")]
		public static extern /* void */ void Caldafen_ICaldafenRestartAppIfNecessaryParam_SetGameId(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self, [MarshalAs(UnmanagedType.LPWStr)] string val);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_GetAppKey")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenRestartAppIfNecessaryParam_GetAppKey(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_SetAppKey")]
		public static extern /* void */ void Caldafen_ICaldafenRestartAppIfNecessaryParam_SetAppKey(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self, [MarshalAs(UnmanagedType.LPWStr)] string val);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_GetWaitTimeMilliSec")]
		public static extern /* uint */ uint Caldafen_ICaldafenRestartAppIfNecessaryParam_GetWaitTimeMilliSec(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self);
		/// <summary>
		/// Unsigned milliseconds, matching the uint used by RunCallbackWithTimeout.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_SetWaitTimeMilliSec")]
		public static extern /* void */ void Caldafen_ICaldafenRestartAppIfNecessaryParam_SetWaitTimeMilliSec(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self, /* uint */ uint ms);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_GetLaunchCaldafenLauncher")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern /* bool */ bool Caldafen_ICaldafenRestartAppIfNecessaryParam_GetLaunchCaldafenLauncher(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self);
		/// <summary>
		/// MarshalAs U1 on the parameter sends the managed bool as one byte, mirroring the U1
		/// return of the getter.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_SetLaunchCaldafenLauncher")]
		public static extern /* void */ void Caldafen_ICaldafenRestartAppIfNecessaryParam_SetLaunchCaldafenLauncher(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self, [MarshalAs(UnmanagedType.U1)] /* bool */ bool val);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_GetPlatformName")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenRestartAppIfNecessaryParam_GetPlatformName(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryParam_SetPlatformName")]
		public static extern /* void */ void Caldafen_ICaldafenRestartAppIfNecessaryParam_SetPlatformName(IntPtr /* ICaldafenRestartAppIfNecessaryParam */ self, [MarshalAs(UnmanagedType.LPWStr)] string val);

		// ICaldafenInitializeParam
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenInitializeParam_GetShopKey")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenInitializeParam_GetShopKey(IntPtr /* ICaldafenInitializeParam */ self);
		/// <summary>
		/// A string setter on the initialize parameter; the value is copied as UTF-16 for the call
		/// only.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_ICaldafenInitializeParam_SetShopKey")]
		public static extern /* void */ void Caldafen_ICaldafenInitializeParam_SetShopKey(IntPtr /* ICaldafenInitializeParam */ self, [MarshalAs(UnmanagedType.LPWStr)] string val);
		/// <summary>
		/// The window handle crosses the boundary as an opaque pointer-sized value with no
		/// conversion.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenInitializeParam_GetMainWndHandle")]
		public static extern /* void* */ IntPtr Caldafen_ICaldafenInitializeParam_GetMainWndHandle(IntPtr /* ICaldafenInitializeParam */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenInitializeParam_SetMainWndHandle")]
		public static extern /* void */ void Caldafen_ICaldafenInitializeParam_SetMainWndHandle(IntPtr /* ICaldafenInitializeParam */ self, /* void* */ IntPtr val);

		// ICaldafenAccessToken
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenAccessToken_GetAccessToken")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenAccessToken_GetAccessToken(IntPtr /* ICaldafenAccessToken */ self);
		/// <summary>
		/// The expiry is a plain int, copied into ICaldafenAccessToken unchanged.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenAccessToken_GetExpireIn")]
		public static extern /* int */ int Caldafen_ICaldafenAccessToken_GetExpireIn(IntPtr /* ICaldafenAccessToken */ self);

		// ICaldafenUser
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenUser_GetNickName")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenUser_GetNickName(IntPtr /* ICaldafenUser */ self);
		/// <summary>
		/// The id is a 64-bit unsigned value, so it fits a ulong without truncation on 32-bit
		/// processes too.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenUser_GetUserId")]
		public static extern /* ulong */ ulong Caldafen_ICaldafenUser_GetUserId(IntPtr /* ICaldafenUser */ self);

		// ICaldafenGds 		
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenGds_IsDefault")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern /* bool */ bool Caldafen_ICaldafenGds_IsDefault(IntPtr /* ICaldafenGds */ self);
		/// <summary>
		/// Nation, regulation and timezone are wide strings read through Str.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenGds_GetNation")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenGds_GetNation(IntPtr /* ICaldafenGds */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenGds_GetRegulation")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenGds_GetRegulation(IntPtr /* ICaldafenGds */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenGds_GetTimezone")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenGds_GetTimezone(IntPtr /* ICaldafenGds */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenGds_GetUtcOffset")]
		public static extern /* int */ int Caldafen_ICaldafenGds_GetUtcOffset(IntPtr /* ICaldafenGds */ self);
		/// <summary>
		/// Unlike the other GDS strings this returns a narrow char*, so the wrapper reads it with
		/// PtrToStringAnsi. That call also yields null for a zero pointer.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenGds_GetLang")]
		public static extern /* const char* */ IntPtr Caldafen_ICaldafenGds_GetLang(IntPtr /* ICaldafenGds */ self);

		// ICaldafenSignin
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenSignin_IsPersonVerified")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern /* bool */ bool Caldafen_ICaldafenSignin_IsPersonVerified(IntPtr /* ICaldafenSignin */ self);
		/// <summary>
		/// Both verification flags are one-byte bools marshalled with U1.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenSignin_IsEmailVerified")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern /* bool */ bool Caldafen_ICaldafenSignin_IsEmailVerified(IntPtr /* ICaldafenSignin */ self);
		/// <summary>
		/// The country and provider codes are narrow strings read with PtrToStringAnsi, not through
		/// Str.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenSignin_GetRegisteredCountryCode")]
		public static extern /* const char* */ IntPtr Caldafen_ICaldafenSignin_GetRegisteredCountryCode(IntPtr /* ICaldafenSignin */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenSignin_GetProviderCode")]
		public static extern /* const char* */ IntPtr Caldafen_ICaldafenSignin_GetProviderCode(IntPtr /* ICaldafenSignin */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenSignin_GetAccountType")]
		public static extern /* int */ int Caldafen_ICaldafenSignin_GetAccountType(IntPtr /* ICaldafenSignin */ self);

		// ICaldafenOverImmersionInfo
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenOverImmersionInfo_GetMsg")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenOverImmersionInfo_GetMsg(IntPtr /* ICaldafenOverImmersionInfo */ self);
		/// <summary>
		/// Elapsed hours and exposure time are both plain ints copied without conversion.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenOverImmersionInfo_GetElapsedHours")]
		public static extern /* int */ int Caldafen_ICaldafenOverImmersionInfo_GetElapsedHours(IntPtr /* ICaldafenOverImmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenOverImmersionInfo_GetExposureTime")]
		public static extern /* int */ int Caldafen_ICaldafenOverImmersionInfo_GetExposureTime(IntPtr /* ICaldafenOverImmersionInfo */ self);

		// ICaldafenVietnamAgeRatingInfo
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayMode")]
		public static extern /* int */ int Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayMode(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);
		/// <summary>
		/// Overlay mode, type and age rating come back as raw ints; the managed side receives them
		/// unconverted.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayType")]
		public static extern /* int */ int Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayType(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);
		/// <summary>
		/// Scale, opacity and the two display positions are floats passed through unchanged.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayScale")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayScale(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayOpacity")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayOpacity(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetAgeRating")]
		public static extern /* int */ int Caldafen_ICaldafenVietnamAgeRatingInfo_GetAgeRating(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetMsg")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenVietnamAgeRatingInfo_GetMsg(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);
		/// <summary>
		/// X and Y positions are separate calls; the managed struct receives them in X, Y order.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetDisplayPositionX")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamAgeRatingInfo_GetDisplayPositionX(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetDisplayPositionY")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamAgeRatingInfo_GetDisplayPositionY(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamAgeRatingInfo_GetLanguage")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenVietnamAgeRatingInfo_GetLanguage(IntPtr /* ICaldafenVietnamAgeRatingInfo */ self);

		// ICaldafenVietnamOverimmersionInfo
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayMode")]
		public static extern /* int */ int Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayMode(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		/// <summary>
		/// The overimmersion overlay shares the age-rating getters and adds a styled message,
		/// elapsed minutes, exposure time and an expand animation time.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayType")]
		public static extern /* int */ int Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayType(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayScale")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayScale(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayOpacity")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayOpacity(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetAgeRating")]
		public static extern /* int */ int Caldafen_ICaldafenVietnamOverimmersionInfo_GetAgeRating(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetMsg")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenVietnamOverimmersionInfo_GetMsg(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		/// <summary>
		/// A second wide string alongside GetMsg, also copied through Str, so either can be null
		/// independently.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetStyledMsg")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenVietnamOverimmersionInfo_GetStyledMsg(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetElapsedMinutes")]
		public static extern /* int */ int Caldafen_ICaldafenVietnamOverimmersionInfo_GetElapsedMinutes(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetExposureTime")]
		public static extern /* int */ int Caldafen_ICaldafenVietnamOverimmersionInfo_GetExposureTime(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		/// <summary>
		/// A float, unlike the int exposure and elapsed values next to it.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetExpandAnimationTime")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamOverimmersionInfo_GetExpandAnimationTime(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetDisplayPositionX")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamOverimmersionInfo_GetDisplayPositionX(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetDisplayPositionY")]
		public static extern /* float */ float Caldafen_ICaldafenVietnamOverimmersionInfo_GetDisplayPositionY(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenVietnamOverimmersionInfo_GetLanguage")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenVietnamOverimmersionInfo_GetLanguage(IntPtr /* ICaldafenVietnamOverimmersionInfo */ self);

		// ICaldafenShutdownInfo
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenShutdownInfo_GetMsg")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenShutdownInfo_GetMsg(IntPtr /* ICaldafenShutdownInfo */ self);
		/// <summary>
		/// The shutdown exposure time and in-advance minutes are plain ints.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenShutdownInfo_GetExposureTime")]
		public static extern /* int */ int Caldafen_ICaldafenShutdownInfo_GetExposureTime(IntPtr /* ICaldafenShutdownInfo */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenShutdownInfo_GetInadvanceMinutes")]
		public static extern /* int */ int Caldafen_ICaldafenShutdownInfo_GetInadvanceMinutes(IntPtr /* ICaldafenShutdownInfo */ self);

		// ICaldafenRestartAppIfNecessaryOutcome
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenRestartAppIfNecessaryOutcome_IsRestartRequired")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern /* bool */ bool Caldafen_ICaldafenRestartAppIfNecessaryOutcome_IsRestartRequired(IntPtr /* ICaldafenRestartAppIfNecessaryOutcome */ self);
		// ICaldafenSetGameProfileParam
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenSetGameProfileParam_GetWorldId")]
		public static extern /* const wchar_t* */ IntPtr Caldafen_ICaldafenSetGameProfileParam_GetWorldId(IntPtr /* ICaldafenSetGameProfileParam */ self);
		/// <summary>
		/// The world id is copied as UTF-16 for the call; the getter reads it back through Str.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Caldafen_ICaldafenSetGameProfileParam_SetWorldId")]
		public static extern /* void */ void Caldafen_ICaldafenSetGameProfileParam_SetWorldId(IntPtr /* ICaldafenSetGameProfileParam */ self, [MarshalAs(UnmanagedType.LPWStr)] string val);
		/// <summary>
		/// The character number is a signed 64-bit value on both sides.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenSetGameProfileParam_GetCharacterNo")]
		public static extern /* long */ long Caldafen_ICaldafenSetGameProfileParam_GetCharacterNo(IntPtr /* ICaldafenSetGameProfileParam */ self);
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Caldafen_ICaldafenSetGameProfileParam_SetCharacterNo")]
		public static extern /* void */ void Caldafen_ICaldafenSetGameProfileParam_SetCharacterNo(IntPtr /* ICaldafenSetGameProfileParam */ self, /* long */ long characterNo);

		/// <summary>
		/// Shared handler steps: return on a zero callback result, read userData as a CallbackId,
		/// and find the typed wrapper. While callbacks are discarded the wrapper is disposed
		/// instead of called. Otherwise the handler marshals inside TryCatchExecute and invokes
		/// ManagedCallback if it is set. This handler also disposes the wrapper after delivery.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnRestartAppIfNecessaryCallbackRaw))]
		internal static void OnRestartAppIfNecessaryNativeImpl(IntPtr callbackResultNativePtr, IntPtr outcomeNativePtr)
		{
			// Only the callback result is required. With a non-zero callback result and a zero
			// outcome, the event still goes through, and MarshalRestartAppIfNecessaryOutcome
			// returns default(ICaldafenRestartAppIfNecessaryOutcome) because IsValid is false.
			if (callbackResultNativePtr == IntPtr.Zero) // outcome can be nullptr
			{
				return;
			}
			// These handles only tag the pointers; creating them neither copies nor takes
			// ownership of the native objects.
			var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
			var outcomeHandle = new NativeHandle<ICaldafenRestartAppIfNecessaryOutcomeRaw>(outcomeNativePtr);
			// The userData pointer is not dereferenced; its value is converted to a CallbackId and
			// used only as a lookup key.
			var callbackId = (CallbackId)ICaldafenCallbackResultRaw.GetUserData(cbHandle);
			// Find is asked for the OnRestartAppIfNecessaryCallback type. A null result drops the
			// event without marshalling anything.
			var callbackWrapper = ICallbackObject.callbackContainer.Find<OnRestartAppIfNecessaryCallback>(callbackId);
			if (callbackWrapper != null)
			{
				// While discardingCallbacks is set, the event is dropped but the wrapper is still
				// disposed rather than left registered.
				if (ICallbackObject.discardingCallbacks)
				{
					callbackWrapper.Dispose();
					return;
				}
				// Both values start at their defaults, so if marshalling throws partway, the
				// callback receives whatever was assigned before that point. result is passed by
				// ref, so TryCatchExecute can also write to it.
				var result = default(ICaldafenCallbackResult);
				var outcome = default(ICaldafenRestartAppIfNecessaryOutcome);
				TryCatchExecute(() =>
				{
					// MarshalCallbackResult also destroys the nested result object when
					// ShouldDestroy reports that it should.
					result = MarshalCallbackResult(cbHandle);
					outcome = MarshalRestartAppIfNecessaryOutcome(outcomeHandle);
				}, ref result);
				// A wrapper may hold a null delegate; in that case nothing is invoked but the
				// wrapper is still disposed below.
				if (callbackWrapper.ManagedCallback != null)
				{
					callbackWrapper.ManagedCallback(result, outcome);
				}
				// Disposal happens after the call even when ManagedCallback was null.
				callbackWrapper.Dispose(); // 만료
			}
		}

		/// <summary>
		/// Unlike the restart handler, this one needs both pointers to be non-zero, and it leaves
		/// the wrapper undisposed after delivery.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnAccessTokenRenewedCallbackRaw))]
		internal static void OnAccessTokenRenewedNativeImpl(IntPtr callbackResultNativePtr, IntPtr tokenNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero || tokenNativePtr == IntPtr.Zero)
			{
				return;
			}
			var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
			var tokenHandle = new NativeHandle<ICaldafenAccessTokenRaw>(tokenNativePtr);
			// The same userData-to-CallbackId lookup as the other handlers, typed for
			// OnAccessTokenRenewedCallback.
			var callbackId = (CallbackId)ICaldafenCallbackResultRaw.GetUserData(cbHandle);
			var callbackWrapper = ICallbackObject.callbackContainer.Find<OnAccessTokenRenewedCallback>(callbackId);
			if (callbackWrapper != null)
			{
				// Discarding disposes the wrapper here too, which is the only place this handler
				// disposes it.
				if (ICallbackObject.discardingCallbacks)
				{
					callbackWrapper.Dispose();
					return;
				}
				var result = default(ICaldafenCallbackResult);
				var token = default(ICaldafenAccessToken);
				TryCatchExecute(() =>
				{
					result = MarshalCallbackResult(cbHandle);
					// The token object is copied but not destroyed. Among the marshalers, only
					// those for Result, User, Gds and Signin call Destroy.
					token = MarshalAccessToken(tokenHandle);
				}, ref result);
				if (callbackWrapper.ManagedCallback != null)
				{
					// No Dispose follows the call, so the wrapper is found again on the next
					// renewal event.
					callbackWrapper.ManagedCallback(result, token);
				}
			}
		}

		/// <summary>
		/// Needs both pointers to be non-zero, and keeps the wrapper after delivery, like the token
		/// and shutdown handlers.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnOverImmersionNotificationCallbackRaw))]
		internal static void OnOverImmersionNotificationNativeImpl(IntPtr callbackResultNativePtr, IntPtr overImmersionNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero || overImmersionNativePtr == IntPtr.Zero)
			{
				return;
			}
			var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
			var oiHandle = new NativeHandle<ICaldafenOverImmersionInfoRaw>(overImmersionNativePtr);
			var callbackId = (CallbackId)ICaldafenCallbackResultRaw.GetUserData(cbHandle);
			var callbackWrapper = ICallbackObject.callbackContainer.Find<OnOverImmersionNotificationCallback>(callbackId);
			if (callbackWrapper != null)
			{
				if (ICallbackObject.discardingCallbacks)
				{
					callbackWrapper.Dispose();
					return;
				}
				var result = default(ICaldafenCallbackResult);
				var overImmersion = default(ICaldafenOverImmersionInfo);
				TryCatchExecute(() =>
				{
					result = MarshalCallbackResult(cbHandle);
					// The over-immersion payload is copied into a managed value and not destroyed
					// here.
					overImmersion = MarshalOverImmersionInfo(oiHandle);
				}, ref result);
				if (callbackWrapper.ManagedCallback != null)
				{
					callbackWrapper.ManagedCallback(result, overImmersion);
				}
			}
		}

		/// <summary>
		/// Needs both pointers to be non-zero and leaves the wrapper undisposed after delivery, so
		/// repeated shutdown notices reach the same managed delegate.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnShutdownNotificationCallbackRaw))]
		internal static void OnShutdownNotificationNativeImpl(IntPtr callbackResultNativePtr, IntPtr shutdownNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero || shutdownNativePtr == IntPtr.Zero)
			{
				return;
			}
			var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
			var sdHandle = new NativeHandle<ICaldafenShutdownInfoRaw>(shutdownNativePtr);
			var callbackId = (CallbackId)ICaldafenCallbackResultRaw.GetUserData(cbHandle);
			var callbackWrapper = ICallbackObject.callbackContainer.Find<OnShutdownNotificationCallback>(callbackId);
			if (callbackWrapper != null)
			{
				if (ICallbackObject.discardingCallbacks)
				{
					callbackWrapper.Dispose();
					return;
				}
				var result = default(ICaldafenCallbackResult);
				var shutdown = default(ICaldafenShutdownInfo);
				TryCatchExecute(() =>
				{
					result = MarshalCallbackResult(cbHandle);
					// The shutdown payload is copied and never destroyed by this file.
					shutdown = MarshalShutdownInfo(sdHandle);
				}, ref result);
				if (callbackWrapper.ManagedCallback != null)
				{
					callbackWrapper.ManagedCallback(result, shutdown);
				}
			}
		}

		/// <summary>
		/// The second pointer is ignored entirely, so only the callback result matters.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnOpenExternalUrlCallbackRaw))]
		internal static void OnOpenExternalUrlNativeImpl(IntPtr callbackResultNativePtr, IntPtr reservedNativePtr)
		{
			// This is the only check: the reserved pointer may be zero or anything else.
			if (callbackResultNativePtr == IntPtr.Zero)
			{
				return;
			}
			var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
			var callbackId = (CallbackId)ICaldafenCallbackResultRaw.GetUserData(cbHandle);
			var callbackWrapper = ICallbackObject.callbackContainer.Find<OnOpenExternalUrlCallback>(callbackId);
			if (callbackWrapper != null)
			{
				if (ICallbackObject.discardingCallbacks)
				{
					callbackWrapper.Dispose();
					return;
				}
				var result = default(ICaldafenCallbackResult);
				TryCatchExecute(() =>
				{
					// No payload is marshalled, so the managed callback receives only the callback
					// result.
					result = MarshalCallbackResult(cbHandle);
				}, ref result);
				if (callbackWrapper.ManagedCallback != null)
				{
					callbackWrapper.ManagedCallback(result);
				}
				// One-shot like the restart handler: each open-URL request is answered once and
				// its wrapper is then disposed.
				callbackWrapper.Dispose(); // 만료
			}
		}

		/// <summary>
		/// Needs both pointers to be non-zero and keeps the wrapper after delivery.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnVietnamAgeRatingNotificationCallbackRaw))]
		internal static void OnVietnamAgeRatingNotificationNativeImpl(IntPtr callbackResultNativePtr, IntPtr ageRatingInfoNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero || ageRatingInfoNativePtr == IntPtr.Zero)
			{
				return;
			}
			var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
			var arHandle = new NativeHandle<ICaldafenVietnamAgeRatingInfoRaw>(ageRatingInfoNativePtr);
			var callbackId = (CallbackId)ICaldafenCallbackResultRaw.GetUserData(cbHandle);
			var callbackWrapper = ICallbackObject.callbackContainer.Find<OnVietnamAgeRatingNotificationCallback>(callbackId);
			if (callbackWrapper != null)
			{
				if (ICallbackObject.discardingCallbacks)
				{
					callbackWrapper.Dispose();
					return;
				}
				var result = default(ICaldafenCallbackResult);
				var ageRatingInfo = default(ICaldafenVietnamAgeRatingInfo);
				TryCatchExecute(() =>
				{
					result = MarshalCallbackResult(cbHandle);
					// The age-rating payload is copied field by field and never destroyed here.
					ageRatingInfo = MarshalVietnamAgeRatingInfo(arHandle);
				}, ref result);
				if (callbackWrapper.ManagedCallback != null)
				{
					callbackWrapper.ManagedCallback(result, ageRatingInfo);
				}
			}
		}

		/// <summary>
		/// Needs both pointers to be non-zero and keeps the wrapper after delivery, like the other
		/// notification handlers.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnVietnamOverimmersionNotificationCallbackRaw))]
		internal static void OnVietnamOverimmersionNotificationNativeImpl(IntPtr callbackResultNativePtr, IntPtr overimmersionInfoNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero || overimmersionInfoNativePtr == IntPtr.Zero)
			{
				return;
			}
			var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
			var voHandle = new NativeHandle<ICaldafenVietnamOverimmersionInfoRaw>(overimmersionInfoNativePtr);
			var callbackId = (CallbackId)ICaldafenCallbackResultRaw.GetUserData(cbHandle);
			var callbackWrapper = ICallbackObject.callbackContainer.Find<OnVietnamOverimmersionNotificationCallback>(callbackId);
			if (callbackWrapper != null)
			{
				if (ICallbackObject.discardingCallbacks)
				{
					callbackWrapper.Dispose();
					return;
				}
				var result = default(ICaldafenCallbackResult);
				var overimmersionInfo = default(ICaldafenVietnamOverimmersionInfo);
				TryCatchExecute(() =>
				{
					result = MarshalCallbackResult(cbHandle);
					// The thirteen-field overimmersion payload is copied in one call; nothing here
					// destroys the native object.
					overimmersionInfo = MarshalVietnamOverimmersionInfo(voHandle);
				}, ref result);
				if (callbackWrapper.ManagedCallback != null)
				{
					callbackWrapper.ManagedCallback(result, overimmersionInfo);
				}
			}
		}

		/// <summary>
		/// Copies the method and result codes into a managed ICaldafenResult, then destroys the
		/// native object if ShouldDestroy returns true. The copy is taken first so that nothing is
		/// read after Destroy.
		/// </summary>
		internal static ICaldafenResult MarshalResultAndDestroyHandleIfNeed(NativeHandle<ICaldafenResultRaw> h)
		{
			// A zero handle yields default(ICaldafenResult) and performs no native calls at all.
			if (!h.IsValid)
			{
				return default(ICaldafenResult);
			}
			// The message slot is always string.Empty here; error text travels on
			// ICaldafenCallbackResult instead.
			var marshaled = new ICaldafenResult(ICaldafenResultRaw.GetMethodCode(h), ICaldafenResultRaw.GetResultCode(h), string.Empty);
			// The explicit IntPtr cast uses NativeHandle's implicit conversion, since the
			// ICaldafenTypeBaseRaw methods take untyped pointers.
			if (ICaldafenTypeBaseRaw.ShouldDestroy((IntPtr)h))
			{
				ICaldafenTypeBaseRaw.Destroy((IntPtr)h);
			}
			return marshaled;
		}

		/// <summary>
		/// Builds the managed callback result from three reads: the nested result, which is
		/// marshalled and possibly destroyed, the error message, and the external error code. The
		/// callback-result object itself is never destroyed here.
		/// </summary>
		internal static ICaldafenCallbackResult MarshalCallbackResult(NativeHandle<ICaldafenCallbackResultRaw> h)
		{
			if (!h.IsValid)
			{
				// A zero handle gives default(ICaldafenCallbackResult). The handlers already
				// return before this on zero, so this guards direct callers.
				return default(ICaldafenCallbackResult);
			}
			// C# evaluates arguments left to right, so the nested result is marshalled and
			// possibly destroyed before the error message and external error are read from the
			// outer object.
			return new ICaldafenCallbackResult(
				MarshalResultAndDestroyHandleIfNeed(ICaldafenCallbackResultRaw.GetResult(h)),
				ICaldafenCallbackResultRaw.GetErrorMessage(h),
				ICaldafenCallbackResultRaw.GetExternalError(h));
		}

		/// <summary>
		/// Copies the token string and expiry into a managed value without destroying the native
		/// token.
		/// </summary>
		internal static ICaldafenAccessToken MarshalAccessToken(NativeHandle<ICaldafenAccessTokenRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenAccessToken);
			}
			// The string becomes null if the native getter returns zero, because it goes through
			// Str.
			return new ICaldafenAccessToken(ICaldafenAccessTokenRaw.GetAccessToken(h), ICaldafenAccessTokenRaw.GetExpireIn(h));
		}

		/// <summary>
		/// Reads both fields first, then destroys the user object only if ShouldDestroy returns
		/// true.
		/// </summary>
		internal static ICaldafenUser MarshalUserAndDestroyHandleIfNeed(NativeHandle<ICaldafenUserRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenUser);
			}
			// The nickname is copied through Str and the id as a 64-bit ulong.
			var marshaled = new ICaldafenUser(ICaldafenUserRaw.GetNickName(h), ICaldafenUserRaw.GetUserId(h));
			if (ICaldafenTypeBaseRaw.ShouldDestroy((IntPtr)h))
			{
				ICaldafenTypeBaseRaw.Destroy((IntPtr)h);
			}
			return marshaled;
		}

		/// <summary>
		/// Reads all six GDS values, then destroys the object when ShouldDestroy says so. Mixing
		/// PtrToStringAnsi for the language with Str for the rest means each string is read with
		/// the width its native getter returns.
		/// </summary>
		internal static ICaldafenGds MarshalGdsAndDestroyHandleIfNeed(NativeHandle<ICaldafenGdsRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenGds);
			}
			// Argument order must match the ICaldafenGds constructor; the three wide strings are
			// all of type string, so a swap would still compile.
			var marshaled = new ICaldafenGds(
				ICaldafenGdsRaw.IsDefault(h),
				ICaldafenGdsRaw.GetNation(h),
				ICaldafenGdsRaw.GetRegulation(h),
				ICaldafenGdsRaw.GetTimezone(h),
				ICaldafenGdsRaw.GetUtcOffset(h),
				ICaldafenGdsRaw.GetLang(h));
			// Destroy comes last, after every getter has run.
			if (ICaldafenTypeBaseRaw.ShouldDestroy((IntPtr)h))
			{
				ICaldafenTypeBaseRaw.Destroy((IntPtr)h);
			}
			return marshaled;
		}

		/// <summary>
		/// Reads five sign-in values, then destroys the object if ShouldDestroy returns true.
		/// </summary>
		internal static ICaldafenSignin MarshalSigninAndDestroyHandleIfNeed(NativeHandle<ICaldafenSigninRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenSignin);
			}
			// The two codes are narrow strings and the account type is a raw int passed through
			// unchanged.
			var marshaled = new ICaldafenSignin(
				ICaldafenSigninRaw.IsPersonVerified(h),
				ICaldafenSigninRaw.IsEmailVerified(h),
				ICaldafenSigninRaw.GetRegisteredCountryCode(h),
				ICaldafenSigninRaw.GetProviderCode(h),
				ICaldafenSigninRaw.GetAccountType(h));
			// Same release rule as the user and GDS marshalers.
			if (ICaldafenTypeBaseRaw.ShouldDestroy((IntPtr)h))
			{
				ICaldafenTypeBaseRaw.Destroy((IntPtr)h);
			}
			return marshaled;
		}

		/// <summary>
		/// Copies message, elapsed hours and exposure time. The native object is left alone,
		/// because callback payloads are not destroyed here.
		/// </summary>
		internal static ICaldafenOverImmersionInfo MarshalOverImmersionInfo(NativeHandle<ICaldafenOverImmersionInfoRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenOverImmersionInfo);
			}
			return new ICaldafenOverImmersionInfo(
				ICaldafenOverImmersionInfoRaw.GetMsg(h),
				ICaldafenOverImmersionInfoRaw.GetElapsedHours(h),
				ICaldafenOverImmersionInfoRaw.GetExposureTime(h));
		}

		/// <summary>
		/// Copies message, exposure time and in-advance minutes, and does not destroy the payload.
		/// </summary>
		internal static ICaldafenShutdownInfo MarshalShutdownInfo(NativeHandle<ICaldafenShutdownInfoRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenShutdownInfo);
			}
			return new ICaldafenShutdownInfo(
				ICaldafenShutdownInfoRaw.GetMsg(h),
				ICaldafenShutdownInfoRaw.GetExposureTime(h),
				ICaldafenShutdownInfoRaw.GetInadvanceMinutes(h));
		}

		/// <summary>
		/// This turns the zero outcome accepted by the restart handler into a default value instead
		/// of a native call on zero.
		/// </summary>
		internal static ICaldafenRestartAppIfNecessaryOutcome MarshalRestartAppIfNecessaryOutcome(NativeHandle<ICaldafenRestartAppIfNecessaryOutcomeRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenRestartAppIfNecessaryOutcome);
			}
			// Only one field is read: whether a restart is required.
			return new ICaldafenRestartAppIfNecessaryOutcome(ICaldafenRestartAppIfNecessaryOutcomeRaw.IsRestartRequired(h));
		}

		/// <summary>
		/// Copies nine values without destroying the native object.
		/// </summary>
		internal static ICaldafenVietnamAgeRatingInfo MarshalVietnamAgeRatingInfo(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenVietnamAgeRatingInfo);
			}
			// The order must match the constructor. Mode, type and rating are ints and scale,
			// opacity, X and Y are floats, so neighbouring values of the same type could be
			// swapped without a compile error.
			return new ICaldafenVietnamAgeRatingInfo(
				ICaldafenVietnamAgeRatingInfoRaw.GetOverlayMode(h),
				ICaldafenVietnamAgeRatingInfoRaw.GetOverlayType(h),
				ICaldafenVietnamAgeRatingInfoRaw.GetOverlayScale(h),
				ICaldafenVietnamAgeRatingInfoRaw.GetOverlayOpacity(h),
				ICaldafenVietnamAgeRatingInfoRaw.GetAgeRating(h),
				ICaldafenVietnamAgeRatingInfoRaw.GetMsg(h),
				ICaldafenVietnamAgeRatingInfoRaw.GetDisplayPositionX(h),
				ICaldafenVietnamAgeRatingInfoRaw.GetDisplayPositionY(h),
				ICaldafenVietnamAgeRatingInfoRaw.GetLanguage(h));
		}

		/// <summary>
		/// Copies thirteen values without destroying the native object.
		/// </summary>
		internal static ICaldafenVietnamOverimmersionInfo MarshalVietnamOverimmersionInfo(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> h)
		{
			if (!h.IsValid)
			{
				return default(ICaldafenVietnamOverimmersionInfo);
			}
			// The same ordering rule applies. Message and styled message are both strings, and
			// elapsed minutes and exposure time are both ints, so swaps within those pairs still
			// compile.
			return new ICaldafenVietnamOverimmersionInfo(
				ICaldafenVietnamOverimmersionInfoRaw.GetOverlayMode(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetOverlayType(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetOverlayScale(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetOverlayOpacity(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetAgeRating(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetMsg(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetStyledMsg(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetElapsedMinutes(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetExposureTime(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetExpandAnimationTime(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetDisplayPositionX(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetDisplayPositionY(h),
				ICaldafenVietnamOverimmersionInfoRaw.GetLanguage(h));
		}

		/// <summary>
		/// Converts a native wide string to a managed copy, mapping a zero pointer to null rather
		/// than throwing. Fields declared as const char* on the native side are read as narrow
		/// strings instead.
		/// </summary>
		private static string Str(IntPtr p)
		{
			// PtrToStringUni reads up to the first zero UTF-16 unit, so a non-zero pointer must
			// reference a terminated string.
			return p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);
		}

		/// <summary>
		/// The enum is passed as its int value. Nothing checks that T matches kind; the caller
		/// pairs them. A zero return from Caldafen_CreateParam gives a handle whose IsValid is
		/// false.
		/// </summary>
		public static NativeHandle<T> CreateParamAs<T>(ECaldafenBaseTypeKind kind) where T : struct
		{
			return new NativeHandle<T>(Caldafen_CreateParam((int)kind));
		}

		/// <summary>
		/// Static readonly fields keep each delegate reachable for the life of the application
		/// domain. A function pointer handed to native code then stays valid however long native
		/// code holds it, whereas an inline delegate could be garbage-collected.
		/// </summary>
		internal static readonly OnRestartAppIfNecessaryCallbackRaw s_onRestartAppIfNecessaryRaw = new OnRestartAppIfNecessaryCallbackRaw(OnRestartAppIfNecessaryNativeImpl);
		internal static readonly OnAccessTokenRenewedCallbackRaw s_onAccessTokenRenewedRaw = new OnAccessTokenRenewedCallbackRaw(OnAccessTokenRenewedNativeImpl);
		internal static readonly OnOverImmersionNotificationCallbackRaw s_onOverImmersionNotificationRaw = new OnOverImmersionNotificationCallbackRaw(OnOverImmersionNotificationNativeImpl);
		internal static readonly OnShutdownNotificationCallbackRaw s_onShutdownNotificationRaw = new OnShutdownNotificationCallbackRaw(OnShutdownNotificationNativeImpl);
		/// <summary>
		/// The open-URL delegate is held the same way even though its wrappers are one-shot, since
		/// the same function pointer is reused for every request.
		/// </summary>
		internal static readonly OnOpenExternalUrlCallbackRaw s_onOpenExternalUrlRaw = new OnOpenExternalUrlCallbackRaw(OnOpenExternalUrlNativeImpl);
		internal static readonly OnVietnamAgeRatingNotificationCallbackRaw s_onVietnamAgeRatingNotificationRaw = new OnVietnamAgeRatingNotificationCallbackRaw(OnVietnamAgeRatingNotificationNativeImpl);
		internal static readonly OnVietnamOverimmersionNotificationCallbackRaw s_onVietnamOverimmersionNotificationRaw = new OnVietnamOverimmersionNotificationCallbackRaw(OnVietnamOverimmersionNotificationNativeImpl);

		/// <summary>
		/// Each wrapper class adds nothing beyond a constructor that forwards cb to
		/// ICallbackWrapper; the generic argument is what Find uses to type the lookup.
		/// </summary>
		internal class OnRestartAppIfNecessaryCallbackWrapper : ICallbackWrapper<OnRestartAppIfNecessaryCallback>
		{
			public OnRestartAppIfNecessaryCallbackWrapper(OnRestartAppIfNecessaryCallback cb) : base(cb) { }
		}
		internal class OnAccessTokenRenewedCallbackWrapper : ICallbackWrapper<OnAccessTokenRenewedCallback>
		{
			public OnAccessTokenRenewedCallbackWrapper(OnAccessTokenRenewedCallback cb) : base(cb) { }
		}
		internal class OnOverImmersionNotificationCallbackWrapper : ICallbackWrapper<OnOverImmersionNotificationCallback>
		{
			public OnOverImmersionNotificationCallbackWrapper(OnOverImmersionNotificationCallback cb) : base(cb) { }
		}
		internal class OnShutdownNotificationCallbackWrapper : ICallbackWrapper<OnShutdownNotificationCallback>
		{
			public OnShutdownNotificationCallbackWrapper(OnShutdownNotificationCallback cb) : base(cb) { }
		}
		internal class OnVietnamAgeRatingNotificationCallbackWrapper : ICallbackWrapper<OnVietnamAgeRatingNotificationCallback>
		{
			public OnVietnamAgeRatingNotificationCallbackWrapper(OnVietnamAgeRatingNotificationCallback cb) : base(cb) { }
		}
		internal class OnVietnamOverimmersionNotificationCallbackWrapper : ICallbackWrapper<OnVietnamOverimmersionNotificationCallback>
		{
			public OnVietnamOverimmersionNotificationCallbackWrapper(OnVietnamOverimmersionNotificationCallback cb) : base(cb) { }
		}
		/// <summary>
		/// Same forwarding-only shape as the other six wrappers.
		/// </summary>
		internal class OnOpenExternalUrlCallbackWrapper: ICallbackWrapper<OnOpenExternalUrlCallback>
		{
			public OnOpenExternalUrlCallbackWrapper(OnOpenExternalUrlCallback cb) : base(cb) { }
		}

		// Structure
		public struct ICaldafenTypeBaseRaw
		{
			/// <summary>
			/// Casting the int to the enum does not validate it, so a kind unknown to the managed
			/// enum arrives as an undefined enum value.
			/// </summary>
			public static ECaldafenBaseTypeKind GetTypeKind(IntPtr self)
			{
				return (ECaldafenBaseTypeKind)Caldafen_ICaldafenTypeBase_GetTypeKind(self);
			}

			/// <summary>
			/// These base helpers take IntPtr, so a NativeHandle of any tag type can be passed
			/// after conversion.
			/// </summary>
			public static bool ShouldDestroy(IntPtr self)
			{
				return Caldafen_ICaldafenTypeBase_ShouldDestroy(self);
			}
			public static void Destroy(IntPtr self)
			{
				Caldafen_ICaldafenTypeBase_Destroy(self);
			}
			/// <summary>
			/// The pointer is returned untyped; callers choose the tag when wrapping it.
			/// </summary>
			public static IntPtr /* ICaldafenTypeBase */ QueryExt(IntPtr self, uint extId)
			{
				return Caldafen_ICaldafenTypeBase_QueryExt(self, extId);
			}
		}
		public struct ICaldafenPopupCreationInfoRaw
		{
			/// <summary>
			/// A zero pointer returns true without a native call. Because || short-circuits, the
			/// native function is never called with zero.
			/// </summary>
			public static bool IsPopupCreated(IntPtr self)
			{
				return self == IntPtr.Zero || Caldafen_ICaldafenPopupCreationInfo_IsPopupCreated(self);
			}
		}
		public struct ICaldafenResultRaw
		{
			/// <summary>
			/// The raw structs hold no fields; they act as tag types for NativeHandle&lt;T&gt; and
			/// as static containers for their accessors.
			/// </summary>
			public static uint /* uint */ GetMethodCode(NativeHandle<ICaldafenResultRaw> self)
			{
				return Caldafen_ICaldafenResult_GetMethodCode((IntPtr)self);
			}
			public static uint /* uint */ GetResultCode(NativeHandle<ICaldafenResultRaw> self)
			{
				return Caldafen_ICaldafenResult_GetResultCode((IntPtr)self);
			}
		}
		public struct ICaldafenCallbackResultRaw
		{
			/// <summary>
			/// The nested pointer is wrapped without a check. A zero value becomes a handle whose
			/// IsValid is false, and MarshalResultAndDestroyHandleIfNeed then returns a default.
			/// </summary>
			public static NativeHandle<ICaldafenResultRaw> /* ICaldafenResult */ GetResult(NativeHandle<ICaldafenCallbackResultRaw> self)
			{
				return new NativeHandle<ICaldafenResultRaw>(Caldafen_ICaldafenCallbackResult_GetResult((IntPtr)self));
			}
			/// <summary>
			/// Null when the native side returns a zero pointer.
			/// </summary>
			public static string /* wchar_t* */ GetErrorMessage(NativeHandle<ICaldafenCallbackResultRaw> self)
			{
				return Str(Caldafen_ICaldafenCallbackResult_GetErrorMessage((IntPtr)self));
			}
			public static /* int */ int GetExternalError(NativeHandle<ICaldafenCallbackResultRaw> self)
			{
				return Caldafen_ICaldafenCallbackResult_GetExternalError((IntPtr)self);
			}
			/// <summary>
			/// Returned as a raw pointer; the handlers, not this accessor, turn it into a
			/// CallbackId.
			/// </summary>
			public static /* void* */ IntPtr GetUserData(NativeHandle<ICaldafenCallbackResultRaw> self)
			{
				return Caldafen_ICaldafenCallbackResult_GetUserData((IntPtr)self);
			}
		}
		public struct ICaldafenRestartAppIfNecessaryParamRaw
		{
			/// <summary>
			/// Every string getter on this struct copies through Str, and every string setter
			/// passes a managed string for UTF-16 marshalling.
			/// </summary>
			public static string GetEnvironment(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self)
			{
				return Str(Caldafen_ICaldafenRestartAppIfNecessaryParam_GetEnvironment((IntPtr)self));
			}
			public static void SetEnvironment(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self, string val)
			{
				Caldafen_ICaldafenRestartAppIfNecessaryParam_SetEnvironment((IntPtr)self, val);
			}
			public static string GetGameId(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self)
			{
				return Str(Caldafen_ICaldafenRestartAppIfNecessaryParam_GetGameId((IntPtr)self));
			}
			public static void SetGameId(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self, string val)
			{
				Caldafen_ICaldafenRestartAppIfNecessaryParam_SetGameId((IntPtr)self, val);
			}
			public static string GetAppKey(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self)
			{
				return Str(Caldafen_ICaldafenRestartAppIfNecessaryParam_GetAppKey((IntPtr)self));
			}
			public static void SetAppKey(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self, string val)
			{
				Caldafen_ICaldafenRestartAppIfNecessaryParam_SetAppKey((IntPtr)self, val);
			}
			/// <summary>
			/// Milliseconds as uint, round-tripped unchanged.
			/// </summary>
			public static uint GetWaitTimeMilliSec(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self)
			{
				return Caldafen_ICaldafenRestartAppIfNecessaryParam_GetWaitTimeMilliSec((IntPtr)self);
			}
			public static void SetWaitTimeMilliSec(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self, uint val)
			{
				Caldafen_ICaldafenRestartAppIfNecessaryParam_SetWaitTimeMilliSec((IntPtr)self, val);
			}
			/// <summary>
			/// A one-byte bool on both the getter and the setter side.
			/// </summary>
			public static bool GetLaunchCaldafenLauncher(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self)
			{
				return Caldafen_ICaldafenRestartAppIfNecessaryParam_GetLaunchCaldafenLauncher((IntPtr)self);
			}
			public static void SetLaunchCaldafenLauncher(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self, bool val)
			{
				Caldafen_ICaldafenRestartAppIfNecessaryParam_SetLaunchCaldafenLauncher((IntPtr)self, val);
			}
			public static string GetPlatformName(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self)
			{
				return Str(Caldafen_ICaldafenRestartAppIfNecessaryParam_GetPlatformName((IntPtr)self));
			}
			public static void SetPlatformName(NativeHandle<ICaldafenRestartAppIfNecessaryParamRaw> self, string val)
			{
				Caldafen_ICaldafenRestartAppIfNecessaryParam_SetPlatformName((IntPtr)self, val);
			}
		}
		public struct ICaldafenInitializeParamRaw
		{
			/// <summary>
			/// The getter yields null for a zero native pointer; the setter copies the value for
			/// the call.
			/// </summary>
			public static string /* wchar_t* */ GetShopKey(NativeHandle<ICaldafenInitializeParamRaw> self)
			{
				return Str(Caldafen_ICaldafenInitializeParam_GetShopKey((IntPtr)self));
			}
			public static void /* void */ SetShopKey(NativeHandle<ICaldafenInitializeParamRaw> self, string val)
			{
				Caldafen_ICaldafenInitializeParam_SetShopKey((IntPtr)self, val);
			}
			/// <summary>
			/// The handle comes back exactly as stored; no conversion is applied either way.
			/// </summary>
			public static /* void* */ IntPtr GetMainWndHandle(NativeHandle < ICaldafenInitializeParamRaw> self)
			{
				return Caldafen_ICaldafenInitializeParam_GetMainWndHandle((IntPtr)self);
			}
			public static void SetMainWndHandle(NativeHandle<ICaldafenInitializeParamRaw> self, IntPtr val)
			{
				Caldafen_ICaldafenInitializeParam_SetMainWndHandle((IntPtr)self, val);
			}
		}
		public struct ICaldafenAccessTokenRaw
		{
			/// <summary>
			/// Read through Str, so a missing token becomes null rather than an exception.
			/// </summary>
			public static string GetAccessToken(NativeHandle<ICaldafenAccessTokenRaw> self)
			{
				return Str(Caldafen_ICaldafenAccessToken_GetAccessToken((IntPtr)self));
			}
			public static int GetExpireIn(NativeHandle<ICaldafenAccessTokenRaw> self)
			{
				return Caldafen_ICaldafenAccessToken_GetExpireIn((IntPtr)self);
			}
		}
		public struct ICaldafenUserRaw
		{
			/// <summary>
			/// The nickname is copied through Str.
			/// </summary>
			public static string GetNickName(NativeHandle<ICaldafenUserRaw> self)
			{
				return Str(Caldafen_ICaldafenUser_GetNickName((IntPtr)self));
			}
			/// <summary>
			/// The 64-bit user id is passed through unchanged.
			/// </summary>
			public static ulong GetUserId(NativeHandle<ICaldafenUserRaw> self)
			{
				return Caldafen_ICaldafenUser_GetUserId((IntPtr)self);
			}
		}
		public struct ICaldafenGdsRaw
		{
			/// <summary>
			/// The flag arrives as a one-byte bool from the extern declaration.
			/// </summary>
			public static bool /* bool */ IsDefault(NativeHandle<ICaldafenGdsRaw> self)
			{
				return Caldafen_ICaldafenGds_IsDefault((IntPtr)self);
			}
			public static string /* const wchar_t* */ GetNation(NativeHandle<ICaldafenGdsRaw> self)
			{
				return Str(Caldafen_ICaldafenGds_GetNation((IntPtr)self));
			}

			public static string /* const wchar_t* */ GetRegulation(NativeHandle<ICaldafenGdsRaw> self)
			{
				return Str(Caldafen_ICaldafenGds_GetRegulation((IntPtr)self));
			}
			public static string /* const wchar_t* */ GetTimezone(NativeHandle<ICaldafenGdsRaw> self)
			{
				return Str(Caldafen_ICaldafenGds_GetTimezone((IntPtr)self));
			}
			public static int /* int */ GetUtcOffset(NativeHandle<ICaldafenGdsRaw> self)
			{
				return Caldafen_ICaldafenGds_GetUtcOffset((IntPtr)self);
			}
			/// <summary>
			/// The only GDS accessor that reads narrow text; PtrToStringAnsi returns null for zero.
			/// </summary>
			public static string /* const char* */ GetLang(NativeHandle<ICaldafenGdsRaw> self)
			{
				return Marshal.PtrToStringAnsi(Caldafen_ICaldafenGds_GetLang((IntPtr)self));
			}
		}
		public struct ICaldafenSigninRaw
		{
			/// <summary>
			/// Both flags arrive as one-byte bools.
			/// </summary>
			public static /* bool */ bool IsPersonVerified(NativeHandle<ICaldafenSigninRaw> self)
			{
				return Caldafen_ICaldafenSignin_IsPersonVerified((IntPtr)self);
			}
			public static /* bool */ bool IsEmailVerified(NativeHandle<ICaldafenSigninRaw> self)
			{
				return Caldafen_ICaldafenSignin_IsEmailVerified((IntPtr)self);
			}
			/// <summary>
			/// Narrow strings, read with PtrToStringAnsi, which returns null for a zero pointer.
			/// </summary>
			public static string /* const char* */ GetRegisteredCountryCode(NativeHandle<ICaldafenSigninRaw> self)
			{
				return Marshal.PtrToStringAnsi(Caldafen_ICaldafenSignin_GetRegisteredCountryCode((IntPtr)self));
			}
			public static string /* const char* */ GetProviderCode(NativeHandle<ICaldafenSigninRaw> self)
			{
				return Marshal.PtrToStringAnsi(Caldafen_ICaldafenSignin_GetProviderCode((IntPtr)self));
			}
			public static /* int */ int GetAccountType(NativeHandle<ICaldafenSigninRaw> self)
			{
				return Caldafen_ICaldafenSignin_GetAccountType((IntPtr)self);
			}
		}
		public struct ICaldafenOverImmersionInfoRaw
		{
			/// <summary>
			/// One wide string and two ints, each a single native call.
			/// </summary>
			public static string /* const wchar_t* */ GetMsg(NativeHandle<ICaldafenOverImmersionInfoRaw> self)
			{
				return Str(Caldafen_ICaldafenOverImmersionInfo_GetMsg((IntPtr)self));
			}
			public static /* int */ int GetElapsedHours(NativeHandle<ICaldafenOverImmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenOverImmersionInfo_GetElapsedHours((IntPtr)self);
			}
			public static /* int */ int GetExposureTime(NativeHandle<ICaldafenOverImmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenOverImmersionInfo_GetExposureTime((IntPtr)self);
			}
		}
		public struct ICaldafenVietnamAgeRatingInfoRaw
		{
			/// <summary>
			/// Every accessor is a direct pass-through. Only GetMsg and GetLanguage copy, via Str.
			/// </summary>
			public static /* int */ int GetOverlayMode(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayMode((IntPtr)self);
			}
			public static /* int */ int GetOverlayType(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayType((IntPtr)self);
			}
			public static /* float */ float GetOverlayScale(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayScale((IntPtr)self);
			}
			public static /* float */ float GetOverlayOpacity(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamAgeRatingInfo_GetOverlayOpacity((IntPtr)self);
			}
			public static /* int */ int GetAgeRating(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamAgeRatingInfo_GetAgeRating((IntPtr)self);
			}
			public static string /* const wchar_t* */ GetMsg(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Str(Caldafen_ICaldafenVietnamAgeRatingInfo_GetMsg((IntPtr)self));
			}
			public static /* float */ float GetDisplayPositionX(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamAgeRatingInfo_GetDisplayPositionX((IntPtr)self);
			}
			public static /* float */ float GetDisplayPositionY(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamAgeRatingInfo_GetDisplayPositionY((IntPtr)self);
			}
			public static string /* const wchar_t* */ GetLanguage(NativeHandle<ICaldafenVietnamAgeRatingInfoRaw> self)
			{
				return Str(Caldafen_ICaldafenVietnamAgeRatingInfo_GetLanguage((IntPtr)self));
			}
		}
		public struct ICaldafenVietnamOverimmersionInfoRaw
		{
			/// <summary>
			/// Every accessor is a pass-through except the three string getters, which copy through
			/// Str.
			/// </summary>
			public static /* int */ int GetOverlayMode(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayMode((IntPtr)self);
			}
			public static /* int */ int GetOverlayType(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayType((IntPtr)self);
			}
			public static /* float */ float GetOverlayScale(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayScale((IntPtr)self);
			}
			public static /* float */ float GetOverlayOpacity(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetOverlayOpacity((IntPtr)self);
			}
			public static /* int */ int GetAgeRating(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetAgeRating((IntPtr)self);
			}
			public static string /* const wchar_t* */ GetMsg(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Str(Caldafen_ICaldafenVietnamOverimmersionInfo_GetMsg((IntPtr)self));
			}
			public static string /* const wchar_t* */ GetStyledMsg(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Str(Caldafen_ICaldafenVietnamOverimmersionInfo_GetStyledMsg((IntPtr)self));
			}
			public static /* int */ int GetElapsedMinutes(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetElapsedMinutes((IntPtr)self);
			}
			public static /* int */ int GetExposureTime(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetExposureTime((IntPtr)self);
			}
			public static /* float */ float GetExpandAnimationTime(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetExpandAnimationTime((IntPtr)self);
			}
			public static /* float */ float GetDisplayPositionX(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetDisplayPositionX((IntPtr)self);
			}
			public static /* float */ float GetDisplayPositionY(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Caldafen_ICaldafenVietnamOverimmersionInfo_GetDisplayPositionY((IntPtr)self);
			}
			public static string /* const wchar_t* */ GetLanguage(NativeHandle<ICaldafenVietnamOverimmersionInfoRaw> self)
			{
				return Str(Caldafen_ICaldafenVietnamOverimmersionInfo_GetLanguage((IntPtr)self));
			}
		}
		public struct ICaldafenShutdownInfoRaw
		{
			/// <summary>
			/// The message copies through Str; the two ints pass through.
			/// </summary>
			public static string /* const wchar_t* */ GetMsg(NativeHandle<ICaldafenShutdownInfoRaw> self)
			{
				return Str(Caldafen_ICaldafenShutdownInfo_GetMsg((IntPtr)self));
			}
			public static /* int */ int GetExposureTime(NativeHandle<ICaldafenShutdownInfoRaw> self)
			{
				return Caldafen_ICaldafenShutdownInfo_GetExposureTime((IntPtr)self);
			}
			public static /* int */ int GetInadvanceMinutes(NativeHandle<ICaldafenShutdownInfoRaw> self)
			{
				return Caldafen_ICaldafenShutdownInfo_GetInadvanceMinutes((IntPtr)self);
			}
		}
		public struct ICaldafenRestartAppIfNecessaryOutcomeRaw
		{
			/// <summary>
			/// A single flag read with U1 marshalling.
			/// </summary>
			public static /* bool */ bool IsRestartRequired(NativeHandle<ICaldafenRestartAppIfNecessaryOutcomeRaw> self)
			{
				return Caldafen_ICaldafenRestartAppIfNecessaryOutcome_IsRestartRequired((IntPtr)self);
			}
		}
		public struct ICaldafenSetGameProfileParamRaw
		{
			/// <summary>
			/// The world id round-trips as a string, with null for a zero native pointer.
			/// </summary>
			public static string GetWorldId(NativeHandle<ICaldafenSetGameProfileParamRaw> self)
			{
				return Str(Caldafen_ICaldafenSetGameProfileParam_GetWorldId((IntPtr)self));
			}
			public static void SetWorldId(NativeHandle<ICaldafenSetGameProfileParamRaw> self, string val)
			{
				Caldafen_ICaldafenSetGameProfileParam_SetWorldId((IntPtr)self, val);
			}
			/// <summary>
			/// A signed 64-bit value, unchanged in both directions.
			/// </summary>
			public static long GetCharacterNo(NativeHandle<ICaldafenSetGameProfileParamRaw> self)
			{
				return Caldafen_ICaldafenSetGameProfileParam_GetCharacterNo((IntPtr)self);
			}
			public static void SetCharacterNo(NativeHandle<ICaldafenSetGameProfileParamRaw> self, long val)
			{
				Caldafen_ICaldafenSetGameProfileParam_SetCharacterNo((IntPtr)self, val);
			}
		}

		/// <summary>
		/// Tags a raw pointer with a marker type T, so a user handle cannot be passed where a GDS
		/// handle is expected. T is never instantiated, and only its Name appears in ToString. The
		/// struct does not own the pointer, so copying it or letting it go out of scope leaves the
		/// native object untouched.
		/// </summary>
		public struct NativeHandle<T> where T : struct // ICaldafenXXXXRaw
		{
			public bool IsValid
			{
				// Only zero is rejected; a dangling or destroyed pointer still reports as valid.
				get { return Ptr != IntPtr.Zero; }
			}
			/// <summary>
			/// Equivalent to new NativeHandle&lt;T&gt;(IntPtr.Zero); IsValid is false.
			/// </summary>
			public static NativeHandle<T> Null
			{
				get { return new NativeHandle<T>(IntPtr.Zero); }
			}
			public NativeHandle(IntPtr ptr)
			{
				this.Ptr = ptr;
			}
			/// <summary>
			/// The pointer is private, so the only ways to read it are the conversion to IntPtr and
			/// ToString.
			/// </summary>
			private IntPtr Ptr;
			/// <summary>
			/// Implicit, so a handle can be passed directly wherever an IntPtr is expected, such as
			/// the ICaldafenTypeBaseRaw helpers.
			/// </summary>
			public static implicit operator IntPtr(NativeHandle<T> h)
			{
				return h.Ptr;
			}
			/// <summary>
			/// Explicit, so that giving a raw pointer a type tag is always visible at the call
			/// site.
			/// </summary>
			public static explicit operator NativeHandle<T>(IntPtr p)
			{
				return new NativeHandle<T>(p);
			}
			public override string ToString()
			{
				// Prints the type name and the pointer in hex, for example
				// "ICaldafenUserRaw(0x1A2B)". Widening to Int64 keeps the format the same on 32- and
				// 64-bit processes.
				return string.Format("{0}(0x{1:X})", typeof(T).Name, Ptr.ToInt64());
			}
			/// <summary>
			/// Hashes only the pointer, consistent with Equals and the equality operators.
			/// </summary>
			public override int GetHashCode()
			{
				return Ptr.GetHashCode();
			}
			public override bool Equals(object obj)
			{
				// The type test means a NativeHandle<ICaldafenUserRaw> and a
				// NativeHandle<ICaldafenGdsRaw> holding the same pointer, say 0x10, are not Equal,
				// because the boxed object fails the is check.
				return obj is NativeHandle<T> && this.Ptr == ((NativeHandle<T>)obj).Ptr;
			}
			public static bool operator ==(NativeHandle<T> lhs, NativeHandle<T> rhs)
			{
				// The operators compare pointers only, and both operands must already share the
				// same T to compile.
				return lhs.Ptr == rhs.Ptr;
			}
			public static bool operator !=(NativeHandle<T> lhs, NativeHandle<T> rhs)
			{
				return lhs.Ptr != rhs.Ptr;
			}
		}
	}
}
