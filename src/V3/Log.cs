using System;
using static Caldafen.PCSDK.Interop.BaseInteropV2;

using static Caldafen.PCSDK.Interop.LogInteropV2;
using ICaldafenSendLogParamRaw = Caldafen.PCSDK.Interop.LogInteropV2.ICaldafenSendLogParamRaw;

namespace Caldafen.PCSDK.V3
{
    /// <summary>
    /// Log SDK 모듈
    ///
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// 로그 전송
        ///
        /// Caldafen_SendLog()는 게임에서 CALDAFEN PC SDK 사용 방법과 규칙에 맞게 정상적으로 인증처리를 진행한 시점에서 호출할 수 있다.
        /// 게임에서 전달 가능한 파라미터 정보는 ICaldafenSendLogParam을 통해 전달한다.
        /// </summary>
        /// <param name="logSendParam"> 로그 전송에 필요한 파라미터를 전달하기 위한 구조체</param>
        /// <param name="onFinished"> 전송이 완료되면 결과가 전달된다</param>
        public static void Caldafen_SendLog(ICaldafenSendLogParam logSendParam, OnSendLogCallback onFinished) {
            // Starts as default so the finally block can pass it to Destroy even when building the
            // handle throws before assignment.
            NativeHandle<ICaldafenSendLogParamRaw> paramRaw = default;
            try
            {
                // The parameter handle is built before any callback wrapper exists, so a failure
                // here reaches the catch with no wrapper registered.
                paramRaw = BuildLogSendParamHandle(logSendParam);
                // A null callback sends the log without a result; the native call then gets a null
                // function pointer and a default caller identifier.
                if (onFinished != null)
                {
                    // The wrapper carries a CallerIdentifier that the shared static s_onSendLogRaw
                    // receives back, so one raw callback can serve many pending requests.
                    var pOnSendLog = new OnSendLogCallbackWrapper(onFinished);
                    Interop.LogInteropV2.Caldafen_SendLog(paramRaw, s_onSendLogRaw, pOnSendLog.CallerIdentifier);
                }
                else
                {
                    Interop.LogInteropV2.Caldafen_SendLog(paramRaw, null, default);
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown on the managed side are turned into a callback result tagged
                // "LogSDK_NET" and the SendLog method code, so the caller sees one error path.
                // With no callback the exception is swallowed.
                onFinished?.Invoke(BaseUtil.CreateManagedCallbackResultV2("LogSDK_NET", Convert.ToUInt32(ECaldafenLogMethodCode.k_ECaldafenLogMethodCode_SendLog), e));
            }
            finally
            {
                // Runs on success and failure alike, so the native parameter object is freed after
                // the call returns. The native call must therefore not need the handle once it has
                // returned.
                ICaldafenTypeBaseRaw.Destroy(paramRaw);
            }
        }
        #region "raw conversions"
        /// <summary>
        /// Copies every field of the managed struct into a new native parameter object of kind
        /// SendLogParam. The caller owns the returned handle and must destroy it.
        /// </summary>
        private static NativeHandle<ICaldafenSendLogParamRaw> BuildLogSendParamHandle(ICaldafenSendLogParam managed)
        {
            var handle = CreateParamAs<ICaldafenSendLogParamRaw>(ECaldafenLogTypeKind.k_ECaldafenLogTypeKind_SendLogParam);
            // If a setter throws, the handle is already allocated but never reaches the caller,
            // so the caller's finally does not destroy it.
            ICaldafenSendLogParamRaw.SetAuid(handle, managed.Auid);

            ICaldafenSendLogParamRaw.SetCuid(handle, managed.Cuid);
            ICaldafenSendLogParamRaw.SetMktType1(handle, managed.MktType1);

            ICaldafenSendLogParamRaw.SetMktId1(handle, managed.MktId1);

            ICaldafenSendLogParamRaw.SetMktType2(handle, managed.MktType2);

            ICaldafenSendLogParamRaw.SetMktId2(handle, managed.MktId2);

            ICaldafenSendLogParamRaw.SetGameVersion(handle, managed.GameVersion);

            ICaldafenSendLogParamRaw.SetLogGroupId(handle, managed.LogGroupId);
            ICaldafenSendLogParamRaw.SetServerCode(handle, managed.ServerCode);

            ICaldafenSendLogParamRaw.SetServerCodeDetail(handle, managed.ServerCodeDetail);
            ICaldafenSendLogParamRaw.SetLevelCode(handle, managed.LevelCode);

            ICaldafenSendLogParamRaw.SetLevelCodeDetail(handle, managed.LevelCodeDetail);

            ICaldafenSendLogParamRaw.SetExternalId(handle, managed.ExternalId);

            ICaldafenSendLogParamRaw.SetContents(handle, managed.Contents);

            return handle;
        }
        #endregion
        /// <summary>
        /// Caldafen_SendLog() 함수에 전달하는 파라미터 타입
        /// </summary>
        public struct ICaldafenSendLogParam
        {
            /// <summary>
            /// 메트릭스 로그 공통 서비스 대상 유저의 Auid
            /// </summary>
            public long Auid { get; set; }

            /// <summary>
            /// 메트릭스 로그 공통 서비스 대상 유저의 Cuid
            /// </summary>
            public long Cuid { get; set; }

            /// <summary>
            /// 메트릭스 로그를 전송하고자 하는 대상 정보 1 타입명
            /// </summary>
            public string MktType1 { get; set; }

            /// <summary>
            /// 메트릭스 로그를 전송하고자 하는 대상 정보 1 ID
            /// </summary>
            public string MktId1 { get; set; }

            /// <summary>
            /// 메트릭스 로그를 전송하고자 하는 대상 정보 2 타입명
            /// </summary>
            public string MktType2 { get; set; }

            /// <summary>
            /// 메트릭스 로그를 전송하고자 하는 대상 정보 2 ID
            /// </summary>
            public string MktId2 { get; set; }

            /// <summary>
            /// 메트릭스 로그를 전송하는 시점에 게임이 사용하는 게임 버전
            /// </summary>
            public string GameVersion { get; set; }

            /// <summary>
            /// 메트릭스 로그 데이터를 정순으로 정렬하기 위한 Key(interval 값이 존재하거나 로그 전송을 위한 게임 로직 상 이동 시간이 최소 2초 이상 소요되야 된다)
            /// </summary>
            public string LogGroupId { get; set; }

            /// <summary>
            /// 클라이언트의 현재 서버ID
            /// </summary>
            public string ServerCode { get; set; }

            /// <summary>
            /// 클라이언트의 현재 서버 상세ID 값 (서버에서 Instance Dungeon을 통하여 이동한 후의 InstanceDungeon ID 등)
            /// </summary>
            public string ServerCodeDetail { get; set; }

            /// <summary>
            /// 클라이언트의 현재 Level ID 값
            /// </summary>
            public string LevelCode { get; set; }

            /// <summary>
            /// Level 하위 구조의 상세 Level ID 값 (월드던전 Level의 하위 단계 세부 Area 등)
            /// </summary>
            public string LevelCodeDetail { get; set; }

            /// <summary>
            /// STOVE의 Web 서버로 로그를 전송하기 위해 게임 서버에서 발급된 ticket
            /// </summary>
            public string ExternalId { get; set; }

            /// <summary>
            /// 해당 로그에서 전송하고자 하는 데이터 Object. CALDAFEN Web 서버에 Encoding 패킷으로 게임 클라이언트에서 전달해 주는 JSON 구조의 String 문자열
            /// </summary>
            public string Contents { get; set; }
        }

        /// <summary>
        /// These numbers are shared with native code; the method code is reported back in error
        /// results. The Max member pins the enum's storage size to 32 bits.
        /// </summary>
        public enum ECaldafenLogMethodCode
        {
            // 유효값 판별
            k_ECaldafenLogMethodCode_Invalid = -1,

            /**
             * 로그 MKT 서버로 전송
             *  
             * 게이밍 로그 및 사전등록 로그 기록용입니다. 일반 게임 로그는 별도 서버로 분리하였으며 전달규격이 변경되었으니 혼동 없으시길 바랍니다.
             * [BaseSDK.SDK_init API]를 통해 SDK 인증처리가 완료된 이후에 호출이 가능합니다.
            */
            k_ECaldafenLogMethodCode_SendLog = 6000,

            // 최대 열거값 (바이너리 사이즈 조정용)
            k_ECaldafenLogMethodCode_Max = int.MaxValue,
        };

        /// <summary>
        /// Type kind passed to CreateParamAs to pick which native object is allocated; the value
        /// must match the native side.
        /// </summary>
        public enum ECaldafenLogTypeKind
        {
            // 유효값 판별
            k_ECaldafenLogTypeKind_Invalid = -1,

            /**
             * 로그 요청을 위한 파라미터
            */
            k_ECaldafenLogTypeKind_SendLogParam = 6500,

            // 최대 열거값 (바이너리 사이즈 조정용)
            k_ECaldafenLogTypeKind_Max = int.MaxValue,
        };

        /// <summary>
        /// 로그 전송 완료 시 전달되는 콜백 대리자
        /// </summary>
        /// <param name="callbackResult">처리요청에 대한 결과</param>
        public delegate void OnSendLogCallback(Base.ICaldafenCallbackResult callbackResult);

    }

}
