/*
 * Tests the log module of both APIs by sending logs and reading back the lines written to a file.
 * Each test instance points CALDAFEN_STUB_LOG_FILE at its own temp file through libc setenv, and
 * Dispose clears the variable and deletes the file. SendV1 and SendV3 send one log with fixed
 * fields and pump until the send callback arrives.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using static Caldafen.PCSDK.Log;
using V3Base = Caldafen.PCSDK.V3.Base;
using V3Log = Caldafen.PCSDK.V3.Log;

namespace Caldafen.PCSDK.Tests
{
    public class LogTests : StandIn
    {
        [DllImport("libc", EntryPoint = "setenv")]
        static extern int SetEnv(string name, string value, int overwrite);
        [DllImport("libc", EntryPoint = "unsetenv")]
        static extern int UnsetEnv(string name);

        // the file the stand-in's log server appends the logs it accepts to
        readonly string logFile = Path.Combine(Path.GetTempPath(), $"caldafen-logs-{Guid.NewGuid():N}.txt");

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh file name; the 1
        /// overwrites any value left by an earlier test.
        /// </summary>
        public LogTests() => SetEnv("CALDAFEN_STUB_LOG_FILE", logFile, 1);

        /// <summary>
        /// Runs the base cleanup first, then clears the variable; File.Delete does nothing when no
        /// log was written.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            UnsetEnv("CALDAFEN_STUB_LOG_FILE");
            File.Delete(logFile);
        }

        static uint Code(LogSDKResultCode code) => (uint)code;

        static Base.CallbackResult SendV1(string contents)
        {
            Base.CallbackResult? got = null;
            // Sets only some fields; the rest reach the file as empty values.
            Log_Send(new CaldafenPCLogSendParam { auid = 7, cuid = 8, mktType1 = "ad", gameVersion = "1.2", lvCd = "level", contents = contents }, r => got = r);
            RunUntil(() => got.HasValue, Base.Base_RunCallback);
            return got.Value;
        }

        static V3Base.ICaldafenCallbackResult SendV3(string contents)
        {
            V3Base.ICaldafenCallbackResult? got = null;
            // V3 takes a server code and an external id but no cuid.
            V3Log.Caldafen_SendLog(new V3Log.ICaldafenSendLogParam { Auid = 9, ServerCode = "s1", ExternalId = "ticket", Contents = contents }, r => got = r);
            RunUntil(() => got.HasValue, V3Base.Caldafen_RunCallback);
            return got.Value;
        }

        [Fact]
        public void V1LogModuleStartsAfterBaseOnlyOnce()
        {
            // Before Base starts, V1 reports BASE_NOT_INITIALIZED; a second start and a second
            // stop report ALREADY_INITIALIZED and NOT_INITIALIZED.
            Assert.Equal(Code(LogSDKResultCode.BASE_NOT_INITIALIZED), Log_Initialize().resultCode);
            StartV1();
            Assert.True(Log_Initialize().IsSuccessful());
            Assert.Equal(Code(LogSDKResultCode.ALREADY_INITIALIZED), Log_Initialize().resultCode);
            string version = "";
            Assert.True(Log_GetVersion(ref version, 64).IsSuccessful());
            Assert.NotEmpty(version);
            Assert.True(Log_UnInitialize().IsSuccessful());
            Assert.Equal(Code(LogSDKResultCode.NOT_INITIALIZED), Log_UnInitialize().resultCode);
        }

        [Fact]
        public void V1LogArrivesAtTheLogServerWithAllItsFields()
        {
            StartV1();
            Log_Initialize();
            // The trailing newline in contents is written escaped as a backslash and n, so the
            // whole log stays on one line.
            var sent = SendV1("{\"event\":\"login\"}\n");
            Assert.True(sent.result.IsSuccessful());
            Assert.Equal((uint)LogSDKMethod.SEND, sent.result.methodCode);
            // Every field is written as name=value, tab-separated in a fixed order, with unset
            // fields empty.
            Assert.Equal(new[] { "auid=7\tcuid=8\tmktType1=ad\tmktId1=\tmktType2=\tmktId2=\tgameVersion=1.2\tlogGroupId=\tserverCd=\tserverCdDet=" +
                "\tlvCd=level\tlvCdDet=\texternalId=\tcontents={\"event\":\"login\"}\\n" }, File.ReadAllLines(logFile));
        }

        [Fact]
        public void V3LogArrivesAtTheLogServerWithAllItsFields()
        {
            StartV3();
            var sent = SendV3("{\"event\":\"quest\"}");
            Assert.True(sent.Result.IsSuccessful);
            Assert.Equal((uint)V3Log.ECaldafenLogMethodCode.k_ECaldafenLogMethodCode_SendLog, sent.Result.MethodCode);
            // The unset cuid is written as 0.
            Assert.Equal(new[] { "auid=9\tcuid=0\tmktType1=\tmktId1=\tmktType2=\tmktId2=\tgameVersion=\tlogGroupId=\tserverCd=s1\tserverCdDet=" +
                "\tlvCd=\tlvCdDet=\texternalId=ticket\tcontents={\"event\":\"quest\"}" }, File.ReadAllLines(logFile));
        }

        [Fact]
        public void LogsWithoutContentsOrBeforeTheStartAreRefusedAndNotWritten()
        {
            Assert.Equal(Code(LogSDKResultCode.BASE_NOT_INITIALIZED), SendV1("x").result.resultCode);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), SendV3("x").Result.ResultCode);
            StartV1();
            // With Base started but Log_Initialize not yet called, V1 reports NOT_INITIALIZED.
            Assert.Equal(Code(LogSDKResultCode.NOT_INITIALIZED), SendV1("x").result.resultCode);
            Log_Initialize();
            // Empty contents in V1 and null contents in V3 are invalid parameters.
            Assert.Equal(Code(LogSDKResultCode.INVALID_PARAM), SendV1("").result.resultCode);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam), SendV3(null).Result.ResultCode);
            // None of the refused logs wrote anything, so the file was never created.
            Assert.False(File.Exists(logFile));
        }
    }
}
