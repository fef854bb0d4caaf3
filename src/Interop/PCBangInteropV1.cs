/*
 * Declares the native entry points of the PCBangSDK library and the static handlers that native
 * code calls back into when an asynchronous PC bang operation finishes. A caller passes one of the
 * static delegate fields as the function pointer, along with a userData value. When native code
 * invokes the handler, it copies the result structs into managed memory and uses the userData
 * carried in the callback result to look up the registered managed callback in the shared callback
 * container. It then converts the native structs to their public forms, invokes the callback, and
 * disposes the container entry. While callbacks are being discarded, the handlers dispose the
 * entry without invoking it.
 */
using System;
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK.Interop
{
	using static Base;

	using static PCBang;

	static class PCBangInteropV1
	{
		[DllImport("PCBangSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_PCBangInitialize();
		[DllImport("PCBangSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_PCBangUnInitialize();

		/// <summary>
		/// Takes two callbacks with two separate userData values, one for the login result and one
		/// for the benefit refresh, so each native reply can be matched to its own entry in the
		/// callback container.
		/// </summary>
		[DllImport("PCBangSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void CaldafenAPI_PCBangLogin(
			[MarshalAs(UnmanagedType.FunctionPtr)] OnPCBangLoginNative onFinished1,
			[MarshalAs(UnmanagedType.FunctionPtr)] OnRefreshPCBangUserBenefitNative onFinished2,
			IntPtr userData1,
			IntPtr userData2);
		[DllImport("PCBangSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void CaldafenAPI_PCBangUserLogout([MarshalAs(UnmanagedType.FunctionPtr)] OnPCBangLogoutNative onFinished, IntPtr userData);
		[DllImport("PCBangSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void CaldafenAPI_CheckPCBangUserStatus([MarshalAs(UnmanagedType.FunctionPtr)] OnCheckPCBangUserStatusNative onFinished, IntPtr userData);

		/// <summary>
		/// The caller supplies a buffer through version and passes its capacity in size, which is
		/// marshalled as a 4-byte unsigned value.
		/// </summary>
		[DllImport("PCBangSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_PCBangGetVersion(IntPtr version, [MarshalAs(UnmanagedType.U4)] uint size);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void OnPCBangLoginNative(IntPtr callbackResultNativePtr, IntPtr loginNativePtr);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void OnRefreshPCBangUserBenefitNative(IntPtr callbackResultNativePtr, IntPtr userBenefitsNativePtr);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void OnPCBangLogoutNative(IntPtr callbackResultNativePtr);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void OnCheckPCBangUserStatusNative(IntPtr callbackResultNativePtr, IntPtr statusNativePtr);

		/// <summary>
		/// These delegate instances are held in static readonly fields so that they stay reachable
		/// for the life of the program. A function pointer handed to native code must not outlive
		/// its delegate, or a later callback would call into collected memory.
		/// </summary>
		internal static readonly OnPCBangLoginNative s_onPCBangLoginNative = OnPCBangLoginNativeImpl;
		internal static readonly OnRefreshPCBangUserBenefitNative s_onRefreshPCBangUserBenefitNative = OnRefreshPCBangUserBenefitNativeImpl;
		internal static readonly OnPCBangLogoutNative s_onPCBangLogoutNative = OnPCBangLogoutNativeImpl;
		internal static readonly OnCheckPCBangUserStatusNative s_onCheckPCBangUserStatusNative = OnCheckPCBangUserStatusNativeImpl;

		/// <summary>
		/// If either pointer is zero, the handler returns before any lookup, so the managed
		/// callback is neither invoked nor disposed. The container lookup uses the userData from
		/// the native callback result cast to a CallbackId, so it finds only an entry registered
		/// under that id and of type OnPCBangUserLoginOnFinished.
		/// </summary>
		[BaseCommon.MonoPInvokeCallback(typeof(OnPCBangLoginNative))]
		internal static void OnPCBangLoginNativeImpl(IntPtr callbackResultNativePtr, IntPtr loginNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero || loginNativePtr == IntPtr.Zero) return;

			var callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
			var loginNative = (CaldafenPCBangLoginNative)Marshal.PtrToStructure(loginNativePtr, typeof(CaldafenPCBangLoginNative));

			var foundCallback = BaseCommon.ICallbackObject.callbackContainer.Find<OnPCBangUserLoginOnFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
			if (foundCallback != null)
			{
				if (BaseCommon.ICallbackObject.discardingCallbacks)
				{
					foundCallback.Dispose();
					return;
				}
				// Both results start at their defaults and are assigned inside the lambda. If
				// conversion stops partway, the callback still runs with whatever was set.
				// TryCatchExecute receives callbackResult by ref, which lets it write into the
				// result that is passed on.
				CallbackResult callbackResult = default(CallbackResult);
				CaldafenPCBangUserLogin loginResult = default(CaldafenPCBangUserLogin);
				BaseCommon.TryCatchExecute(() => {
					callbackResult = callbackResultNative.ToExtern();
					loginResult = loginNative.ToExtern();
				}, ref callbackResult);
				foundCallback.ManagedCallback?.Invoke(callbackResult, loginResult);
				foundCallback.Dispose();
			}
		}

		/// <summary>
		/// Follows the same null check, lookup and discard steps as the login handler, but uses the
		/// benefit struct. Outside the discard branch it invokes the callback without calling
		/// Dispose on the entry afterward.
		/// </summary>
		[BaseCommon.MonoPInvokeCallback(typeof(OnRefreshPCBangUserBenefitNative))]
		internal static void OnRefreshPCBangUserBenefitNativeImpl(IntPtr callbackResultNativePtr, IntPtr userBenefitsNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero || userBenefitsNativePtr == IntPtr.Zero) return;

			var callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
			var userBenefitsNative = (CaldafenPCBangUserBenefitNative)Marshal.PtrToStructure(userBenefitsNativePtr, typeof(CaldafenPCBangUserBenefitNative));

			var foundCallback = BaseCommon.ICallbackObject.callbackContainer.Find<OnPCBangRefreshUserBenefitsOnFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
			if (foundCallback != null)
			{
				if (BaseCommon.ICallbackObject.discardingCallbacks)
				{
					foundCallback.Dispose();
					return;
				}
				CallbackResult callbackResult = default(CallbackResult);
				CaldafenPCRefreshUserBenefits userBenefitsResult = default(CaldafenPCRefreshUserBenefits);
				BaseCommon.TryCatchExecute(() => {
					callbackResult = callbackResultNative.ToExtern();
					userBenefitsResult = userBenefitsNative.ToExtern();
				}, ref callbackResult);
				foundCallback.ManagedCallback?.Invoke(callbackResult, userBenefitsResult);
			}
		}

		/// <summary>
		/// Logout delivers only the callback result, so this handler checks just one pointer and
		/// converts just one struct.
		/// </summary>
		[BaseCommon.MonoPInvokeCallback(typeof(OnPCBangLogoutNative))]
		internal static void OnPCBangLogoutNativeImpl(IntPtr callbackResultNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero) return;

			var callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

			var foundCallback = BaseCommon.ICallbackObject.callbackContainer.Find<OnPCBangUserLogoutOnFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
			if (foundCallback != null)
			{
				if (BaseCommon.ICallbackObject.discardingCallbacks)
				{
					foundCallback.Dispose();
					return;
				}
				CallbackResult callbackResult = default(CallbackResult);
				BaseCommon.TryCatchExecute(() => {
					callbackResult = callbackResultNative.ToExtern();
				}, ref callbackResult);
				foundCallback.ManagedCallback?.Invoke(callbackResult);
				foundCallback.Dispose();
			}
		}

		/// <summary>
		/// Works like the login handler but reads a status struct. The callback receives the
		/// premium status, serial number and product code.
		/// </summary>
		[BaseCommon.MonoPInvokeCallback(typeof(OnCheckPCBangUserStatusNative))]
		internal static void OnCheckPCBangUserStatusNativeImpl(IntPtr callbackResultNativePtr, IntPtr statusNativePtr)
		{
			if (callbackResultNativePtr == IntPtr.Zero || statusNativePtr == IntPtr.Zero) return;

			var callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
			var statusNative = (CaldafenPCBangUserStatusNative)Marshal.PtrToStructure(statusNativePtr, typeof(CaldafenPCBangUserStatusNative));

			var foundCallback = BaseCommon.ICallbackObject.callbackContainer.Find<OnPCBangCheckPCBangStatusOnFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
			if (foundCallback != null)
			{
				if (BaseCommon.ICallbackObject.discardingCallbacks)
				{
					foundCallback.Dispose();
					return;
				}
				CallbackResult callbackResult = default(CallbackResult);
				CaldafenPCBangStatus statusResult = default(CaldafenPCBangStatus);
				BaseCommon.TryCatchExecute(() => {
					callbackResult = callbackResultNative.ToExtern();
					statusResult = statusNative.ToExtern();
				}, ref callbackResult);
				foundCallback.ManagedCallback?.Invoke(callbackResult, statusResult);
				foundCallback.Dispose();
			}
		}

		/// <summary>
		/// The sequential layout with 4-byte packing and the field order must match the native
		/// struct exactly, because PtrToStructure copies the fields by position.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
		public struct CaldafenPCBangLoginNative : BaseCommon.IFromCpp<CaldafenPCBangUserLogin>
		{
			/// <summary>
			/// The first native field is read so that the offsets of the later fields line up, but
			/// ToExtern does not copy it.
			/// </summary>
			public IntPtr caldafenDeleter;
			/// <summary>
			/// The enum is marshalled as a 4-byte integer, so native values map onto PCBangPremium
			/// members by number.
			/// </summary>
			[MarshalAs(UnmanagedType.I4)]
			public PCBangPremium premiumStatus;
			[MarshalAs(UnmanagedType.I4)]
			public int pcBangSerialNumber;
			[MarshalAs(UnmanagedType.I4)]
			public int remainTime;
			public CaldafenPCBangUserLogin ToExtern()
			{
				return new CaldafenPCBangUserLogin {
					premiumStatus = premiumStatus,
					pcBangSerialNumber = pcBangSerialNumber,
					remainTime = remainTime
				};
			}
		}

		/// <summary>
		/// Shares its first three fields with the login struct. The fourth slot holds productCode
		/// where the login struct holds remainTime.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
		public struct CaldafenPCBangUserStatusNative : BaseCommon.IFromCpp<CaldafenPCBangStatus>
		{
			public IntPtr caldafenDeleter;
			[MarshalAs(UnmanagedType.I4)]
			public PCBangPremium premiumStatus;
			[MarshalAs(UnmanagedType.I4)]
			public int pcBangSerialNumber;
			[MarshalAs(UnmanagedType.I4)]
			public int productCode;
			public CaldafenPCBangStatus ToExtern()
			{
				return new CaldafenPCBangStatus {
					premiumStatus = premiumStatus,
					pcBangSerialNumber = pcBangSerialNumber,
					productCode = productCode
				};
			}
		}

		/// <summary>
		/// Has only the deleter, the premium status and remainTime, so it is shorter than the login
		/// and status structs.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
		public struct CaldafenPCBangUserBenefitNative : BaseCommon.IFromCpp<CaldafenPCRefreshUserBenefits>
		{
			public IntPtr caldafenDeleter;
			[MarshalAs(UnmanagedType.I4)]
			public PCBangPremium premiumStatus;
			[MarshalAs(UnmanagedType.I4)]
			public int remainTime;
			public CaldafenPCRefreshUserBenefits ToExtern()
			{
				return new CaldafenPCRefreshUserBenefits {
					premiumStatus = premiumStatus,
					remainTime = remainTime
				};
			}
		}

		/// <summary>
		/// Each wrapper binds ICallbackWrapper to one managed callback type and passes the delegate
		/// to the base constructor. That type is the same type argument the matching native handler
		/// passes to Find.
		/// </summary>
		internal class OnPCBangUserLoginOnFinishedWrapper : BaseCommon.ICallbackWrapper<OnPCBangUserLoginOnFinished>
		{
			public OnPCBangUserLoginOnFinishedWrapper(OnPCBangUserLoginOnFinished cb) : base(cb) { }
		}
		internal class OnPCBangRefreshUserBenefitsOnFinishedWrapper : BaseCommon.ICallbackWrapper<OnPCBangRefreshUserBenefitsOnFinished>
		{
			public OnPCBangRefreshUserBenefitsOnFinishedWrapper(OnPCBangRefreshUserBenefitsOnFinished cb) : base(cb) { }
		}
		internal class OnPCBangUserLogoutOnFinishedWrapper : BaseCommon.ICallbackWrapper<OnPCBangUserLogoutOnFinished>
		{
			public OnPCBangUserLogoutOnFinishedWrapper(OnPCBangUserLogoutOnFinished cb) : base(cb) { }
		}
		internal class OnPCBangCheckPCBangStatusOnFinishedWrapper : BaseCommon.ICallbackWrapper<OnPCBangCheckPCBangStatusOnFinished>
		{
			public OnPCBangCheckPCBangStatusOnFinishedWrapper(OnPCBangCheckPCBangStatusOnFinished cb) : base(cb) { }
		}
	}
}
