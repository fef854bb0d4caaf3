/*
 * Requests character data for a world and channel and hands it to the caller's delegate as a
 * string. When a delegate is given, the call uses a per-call wrapper and the shared static native
 * callback.
 */
using System;
using Caldafen.PCSDK.Interop;
using static Caldafen.PCSDK.Interop.GamingServicesInteropV1;

namespace Caldafen.PCSDK
{
	public static partial class GamingServices
	{
		#region delegate
		public delegate void OnFetchCharacterFinished(Base.CallbackResult result, string jsonString);
		#endregion

		#region interface
		public static void GamingServices_FetchCharacter(string worldId, string channelId, OnFetchCharacterFinished onFinished)
		{
			try
			{
				if(onFinished != null)
				{
					OnFetchCharacterFinishedWrapper onFetchCharacterWrapper = new OnFetchCharacterFinishedWrapper(onFinished);

					CaldafenAPI_FetchCharacter(worldId, channelId, s_onFetchCharacterNative, (IntPtr)onFetchCharacterWrapper.CallerIdentifier);
				}
				else
				{
					CaldafenAPI_FetchCharacter(worldId, channelId, null, (IntPtr)0);
				}
			}
			catch (Exception ex)
			{
				if(onFinished != null)
				{
					// On a managed exception the string argument is null.
					onFinished(Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV1("GamingServicesSDK_NET", Convert.ToUInt32(GamingServicesSDKMethod.FETCH_CHRACTER), ex), null);
				}
			}
		}
		#endregion
	}
}
