using System;
using System.Collections;
using System.Collections.Generic;
using static Caldafen.PCSDK.Interop.BaseInteropV2;

using static Caldafen.PCSDK.Interop.OwnershipInteropV2;
using ICaldafenOwnershipRaw = Caldafen.PCSDK.Interop.OwnershipInteropV2.ICaldafenOwnershipRaw;
using ICaldafenOwnershipListRaw = Caldafen.PCSDK.Interop.OwnershipInteropV2.ICaldafenOwnershipListRaw;

namespace Caldafen.PCSDK.V3
{
    /// <summary>
    /// Ownership SDK 모듈
    ///
    /// </summary>
    public static class Ownership
    {

        /// <summary>
        /// 유저 소유권 정보 조회
        ///
        /// Caldafen_FetchOwnerships()은 콘솔3사 게임에서 유저의 리셋 계정 연동 후 구매한 소유권 정보를 조회 요청하기 위한 함수이다.
        /// </summary>
        /// <param name="onFinished">조회가 완료되면 결과가 전달된다</param>
        public static void Caldafen_FetchOwnerships(OnOwnershipListCallback onFinished)
        {
            // Unlike SendLog there is no native parameter to build or free; default is passed in
            // its place.
            try
            {
                // With no callback the fetch is still issued, with a null function pointer and a
                // default identifier, so the result is dropped.
                if (onFinished != null)
                {
                    var pOnOwnershipList = new OnOwnershipListCallbackWrapper(onFinished);
                    Interop.OwnershipInteropV2.Caldafen_FetchOwnerships(default, s_onOwnershipListRaw, pOnOwnershipList.CallerIdentifier);
                }
                else
                {
                    Interop.OwnershipInteropV2.Caldafen_FetchOwnerships(default, null, default);
                }
            }
            catch (Exception e)
            {
                // On a managed exception the list argument is default, whose internal array is
                // null. Count then reports 0, but indexing or enumerating it depends on how null
                // is handled.
                onFinished?.Invoke(
                    BaseUtil.CreateManagedCallbackResultV2("OwnershipSDK_NET", Convert.ToUInt32(ECaldafenOwnershipMethodCode.k_ECaldafenOwnershipMethodCode_FetchOwnerships), e),
                    default
                    );
            }
        }

        /// <summary>
        /// Immutable snapshot of one owned item; all values are set once in the constructor.
        /// </summary>
        public readonly struct ICaldafenOwnership
        {
            public string GameId { get; }

            public ECaldafenOwnershipGameCode GameCode { get; }

            public ECaldafenOwnershipCode OwnershipCode { get; }

            public UInt64 PurchaseDate { get; }

            public ICaldafenOwnership(string gameId, ECaldafenOwnershipGameCode gameCode, ECaldafenOwnershipCode ownershipCode, UInt64 purchaseDate)
            {
                GameId = gameId;
                GameCode = gameCode;
                OwnershipCode = ownershipCode;
                PurchaseDate = purchaseDate;
            }

            public override String ToString()
            {
                return $"{nameof(ICaldafenOwnership)}[GameId={GameId},\n{nameof(GameCode)}={GameCode},\n" +
                    $"{nameof(OwnershipCode)}={OwnershipCode},\n{nameof(PurchaseDate)}={PurchaseDate}]";
            }
        }

        /// <summary>
        /// Wraps an array without copying it, so changes to the source array after construction
        /// show through.
        /// </summary>
        public readonly struct ICaldafenOwnershipList : IReadOnlyList<ICaldafenOwnership>, 
        System.Collections.IEnumerable
        {
            private readonly ICaldafenOwnership[] _items;

            /// <summary>
            /// A default instance has a null array; this guard makes Count 0 instead of throwing.
            /// </summary>
            public int Count => _items?.Length ?? 0;

            /// <summary>
            /// No null guard here, so indexing a default list throws even though Count reports 0.
            /// </summary>
            public ICaldafenOwnership this[int index] => _items[index];

            /// <summary>
            /// Returns the struct enumerator directly so foreach over the concrete type uses it
            /// without going through the interface.
            /// </summary>
            public CaldafenReadOnlyArrayEnumerator<ICaldafenOwnership> GetEnumerator() => new CaldafenReadOnlyArrayEnumerator<ICaldafenOwnership>(_items);

            System.Collections.Generic.IEnumerator<ICaldafenOwnership> IEnumerable<ICaldafenOwnership>.GetEnumerator() => GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            public ICaldafenOwnershipList(ICaldafenOwnership[] items)
            {
                _items = items;
            }

            public override String ToString()
            {
                return $"{nameof(ICaldafenOwnershipList)}[{nameof(Count)}={Count}]";
            }
        }
        /// <summary>
        /// Values cross the native boundary as integers and must match the native definitions; Max
        /// keeps the enum at 32 bits.
        /// </summary>
        public enum ECaldafenOwnershipCode
        {
            // Invalid value checking
            k_ECaldafenOwnershipCode_Invalid = -1,

            k_ECaldafenOwnershipCode_None = 0,
            k_ECaldafenOwnershipCode_Acquire = 1,
            k_ECaldafenOwnershipCode_Lose = 2,

            // Enum maximum value (For adjusting the binary size)
            k_ECaldafenOwnershipCode_Max = int.MaxValue,
        }

        /// <summary>
        /// Values 1 and 2 are not defined here; native values outside these members still convert
        /// to this enum without error.
        /// </summary>
        public enum ECaldafenOwnershipGameCode
        {
            k_ECaldafenOwnershipGameCode_Invalid = -1,
            k_ECaldafenOwnershipGameCode_None = 0,
            k_ECaldafenOwnershipGameCode_Basic = 3,
            k_ECaldafenOwnershipGameCode_Demo = 4,
            k_ECaldafenOwnershipGameCode_Dlc = 5,
            k_ECaldafenOwnershipGameCode_Max = int.MaxValue,
        }

        public enum ECaldafenOwnershipMethodCode
        {
            // Invalid value checking
            k_ECaldafenOwnershipMethodCode_Invalid = -1,

            /**
             * Console user ownership inquiry
            *  Function: request Console 3 SDK user ownership inquiry
            *  
            *  [BaseSDK.SDK_init API]After the SDK certification processing normally completed, the users can request the API.
            */
            k_ECaldafenOwnershipMethodCode_FetchOwnerships = 4000,

            // Enum maximum value (For adjusting the binary size)
            k_ECaldafenOwnershipMethodCode_Max = int.MaxValue,
        }

        public enum ECaldafenOwnershipTypeKind
        {
            k_ECaldafenOwnershipTypeKind_Invalid = -1,

            /**
             * Ownership information
             * [caution]As ownership module can provide multiple ownerships at the time of inquiry, by using Ownerships interface, you have access to multiple ICaldafenOwnership.
            */
            k_ECaldafenOwnershipTypeKind_CaldafenOwnership = 4000,

            /**
             * Bundle of game ownership information
             * [caution] GetCaldafenOwnership function is used to get ICaldafenOwnership from ICaldafenOwnerships interface.
            */
            k_ECaldafenOwnershipTypeKind_OwnershipList = 4001,

            // Enum maximum value (For adjusting the binary size)
            k_ECaldafenOwnershipTypeKind_Max = int.MaxValue,
        };



        /// <summary>
        /// 유저 소유권 정보 전달
        /// </summary>
        /// <param name="callbackResult">처리요청에 대한 결과</param>
        public delegate void OnOwnershipListCallback(Base.ICaldafenCallbackResult callbackResult, ICaldafenOwnershipList ownerships);
    }
}
