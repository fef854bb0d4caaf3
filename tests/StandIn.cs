using System;
using System.IO;
using System.Runtime.InteropServices;
using Caldafen.PCSDK;
using V3Base = Caldafen.PCSDK.V3.Base;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Caldafen.PCSDK.Tests
{
    /// <summary>
    /// Starts and stops the SDK over the native stand-in (stubs/) the way a game does, and
    /// reaches the stand-in's test-only exports. The SDK keeps one global state, so every test
    /// class derives from this and leaves the SDK stopped.
    /// </summary>
    public abstract class StandIn : IDisposable
    {
        public const string GameId = "GAME_TEST_01";
        public const string AppKey = "app-key-0123";

        [DllImport("BaseSDK")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool CaldafenStub_PushNotice(int kind);

        // The native side reads the process environment, which Environment.SetEnvironmentVariable
        // does not change on Linux.
        [DllImport("libc", EntryPoint = "setenv")]
        static extern int SetEnv(string name, string value, int overwrite);
        [DllImport("libc", EntryPoint = "unsetenv")]
        static extern int UnsetEnv(string name);

        protected StandIn()
        {
            UnsetEnv("CALDAFEN_STUB_DATA");
            Base.Base_UnInitialize();
        }

        public virtual void Dispose()
        {
            Base.Base_UnInitialize();
            UnsetEnv("CALDAFEN_STUB_DATA");
        }

        /// <summary>Points the stand-in at a data file of the test's own, read at the next start.</summary>
        protected static void UseData(string rows)
        {
            var path = Path.Combine(Path.GetTempPath(), $"caldafen-data-{Guid.NewGuid():N}.txt");
            File.WriteAllText(path, rows);
            SetEnv("CALDAFEN_STUB_DATA", path, 1);
        }

        protected static Base.CaldafenPCInitializeParam V1Param(string gameId = GameId, string appKey = AppKey) =>
            new Base.CaldafenPCInitializeParam { environment = "live", gameId = gameId, applicationKey = appKey };

        /// <summary>V1 start: Base_Initialize, then Base_RunCallback until the init callback.</summary>
        protected static Base.CallbackResult StartV1(string gameId = GameId, string appKey = AppKey)
        {
            Base.CallbackResult? got = null;
            Base.Base_Initialize(V1Param(gameId, appKey), r => got = r);
            RunUntil(() => got.HasValue, Base.Base_RunCallback);
            return got.Value;
        }

        /// <summary>V3 start: the launcher check hands over the game id and key, then the start.</summary>
        protected static V3Base.ICaldafenResult StartV3(string shopKey = "shop-key")
        {
            bool checkedLauncher = false;
            V3Base.Caldafen_RestartAppIfNecessary(new V3Base.ICaldafenRestartAppIfNecessaryParam
            {
                Environment = "live", GameId = GameId, AppKey = AppKey, PlatformName = "test"
            }, (r, o) => checkedLauncher = true);
            RunUntil(() => checkedLauncher, V3Base.Caldafen_RunCallback);
            return V3Base.Caldafen_Initialize(new V3Base.ICaldafenInitializeParam { ShopKey = shopKey });
        }

        /// <summary>Pumps the callbacks until done, failing after a few hundred rounds.</summary>
        protected static void RunUntil(Func<bool> done, Action runCallback)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                runCallback();
            }
            Xunit.Assert.True(done(), "the callback did not arrive");
        }

        protected static uint Code(Base.BaseSDKResultCode code) => (uint)code;
        protected static uint Code(V3Base.ECaldafenCommonResultCode code) => (uint)code;
    }
}
