/*
 * Binds the native BaseSDK in-app purchase functions for managed code and converts their
 * asynchronous replies into managed objects. Native param objects are allocated through
 * CreateParamAs and filled through the typed Raw setter structs before one of the seven entry
 * points is called. Replies land in the NativeImpl methods wrapped by the static raw delegates.
 * Each NativeImpl looks up the registered managed wrapper by the user data inside the callback
 * result, converts the result and payload through the Marshal helpers, invokes the managed
 * callback and disposes the wrapper. String getters pass through Str, which turns UTF-16 pointers
 * into managed strings and zero pointers into null.
 */
using System;
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK.Interop {
	using static BaseCommon;
	using static BaseInteropV2;
	using static V3.Base;
	using static V3.IAP;

	/// <summary>
	/// Holds no state besides the static raw delegate fields, so every member is used without an
	/// instance. The nested Raw structs carry no instance data and only serve as type arguments for
	/// NativeHandle. That stops, at compile time, a product handle from reaching an inventory
	/// accessor, even though every handle becomes a plain IntPtr at the native boundary.
	/// </summary>
	internal static class IAPInteropV2 {

		/// <summary>
		/// Every import loads from the BaseSDK library with the Cdecl convention, which has to
		/// match the native exports or the stack is left unbalanced after each call. The callback
		/// is marshalled as a function pointer, and the delegate behind it must stay reachable
		/// until the native reply arrives. OnFetchShopCategoriesNativeImpl matches the reply by the
		/// user data it reads back from the callback result.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_FetchShopCategories(IntPtr param, [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchShopCategoriesCallbackRaw callback, IntPtr userData);

		/// <summary>
		/// Same shape as the category fetch: a native param pointer, one completion function
		/// pointer and one user data value. The list pointer in the reply is converted by
		/// MarshalProductList inside OnFetchProductsNativeImpl.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_FetchProducts(IntPtr pParams, [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchProductsCallbackRaw callback, IntPtr userData);

		/// <summary>
		/// Unlike the fetch calls, this entry point takes two function pointers, each with its own
		/// user data. onFinished delivers the outcome to OnStartPurchaseNativeImpl, and onDestroy
		/// delivers a notification holding only a callback result and a reserved pointer to
		/// OnIAPPopupDestroyNativeImpl.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_StartPurchase(IntPtr pParams, [MarshalAs(UnmanagedType.FunctionPtr)] OnStartPurchaseCallbackRaw onFinished, [MarshalAs(UnmanagedType.FunctionPtr)] OnIAPPopupDestroyCallbackRaw onDestroy, IntPtr userData1, IntPtr userData2);

		/// <summary>
		/// Takes a single completion pointer. Its outcome carries no popup flag, so
		/// OnConfirmPurchaseNativeImpl ends with a plain Dispose.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ConfirmPurchase(IntPtr pConfirmPurchaseParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnConfirmPurchaseCallbackRaw callback, IntPtr userData);

		/// <summary>
		/// The inventory reply is a list pointer that MarshalInventoryList walks by index.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_FetchInventory(IntPtr param, [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchInventoryCallbackRaw callback, IntPtr userData);

		/// <summary>
		/// Uses the same two-callback shape as Caldafen_StartPurchase: the outcome goes to
		/// OnFetchTermsAgreementNativeImpl and the destroy notification goes to
		/// OnIAPPopupDestroyNativeImpl.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_FetchTermsAgreement(IntPtr pOptions, [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchTermsAgreementCallbackRaw onFinished, [MarshalAs(UnmanagedType.FunctionPtr)] OnIAPPopupDestroyCallbackRaw onDestroy, IntPtr userData1, IntPtr userData2);

		/// <summary>
		/// Also uses the two-callback shape. The popup flag in the withdraw outcome decides how
		/// OnWithdrawGameNativeImpl disposes its wrapper.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_WithdrawGame(IntPtr pOptions, [MarshalAs(UnmanagedType.FunctionPtr)] OnWithdrawGameCallbackRaw onFinished, [MarshalAs(UnmanagedType.FunctionPtr)] OnIAPPopupDestroyCallbackRaw onDestroy, IntPtr userData1, IntPtr userData2);

		/// <summary>
		/// Object getters take the native object pointer as self and return either a value directly
		/// or a pointer to a UTF-16 string. String pointers are never handed upward as IntPtr: the
		/// matching Raw struct method passes them through Str, so a zero pointer becomes null.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenShopCategory_GetCategoryId(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenShopCategory_GetCategoryParentId(IntPtr self);

		/// <summary>
		/// Integer getters return the native value unchanged, and nothing between here and the
		/// managed object checks its range.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenShopCategory_GetCategoryDisplayNo(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenShopCategory_GetCategoryName(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenShopCategory_GetCategoryDepth(IntPtr self);

		/// <summary>
		/// Product ids cross the boundary as 64-bit longs and reach ICaldafenProduct unchanged.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenProduct_GetProductId(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetInserviceItemId(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetProductName(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetProductDescription(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetQuantity(IntPtr self);

		/// <summary>
		/// Type codes, discount types, purchase limit type codes and purchase progress come back as
		/// plain int and are cast to their enums in the Raw structs. C# allows that cast for any
		/// int, so a code the enum does not name still arrives as a numeric enum value and does not
		/// fail.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetProductTypeCode(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetCategoryId(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetCategoryName(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetCurrencyCode(IntPtr self);

		/// <summary>
		/// Prices come back as double, and no rounding or currency handling is applied here. The
		/// display string form is fetched separately through GetStrDisplayPrice, so the numeric and
		/// string values are two independent native reads.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern double Caldafen_ICaldafenProduct_GetPrice(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern double Caldafen_ICaldafenProduct_GetDisplayPrice(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetStrDisplayPrice(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern double Caldafen_ICaldafenProduct_GetSalePrice(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern double Caldafen_ICaldafenProduct_GetDisplaySalePrice(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetStrDisplaySalePrice(IntPtr self);

		/// <summary>
		/// MarshalAs I1 reads the boolean result as a single byte. The default bool marshalling
		/// reads a four-byte value and could pick up stray upper bytes from a native one-byte bool.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenProduct_IsDiscounted(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetDiscountType(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetDiscountTypeValue(IntPtr self);

		/// <summary>
		/// Discount and sales dates are raw long values. Nothing in this class converts them to
		/// DateTime.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenProduct_GetDiscountStartDate(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenProduct_GetDiscountEndDate(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetTotalQuantity(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetMemberQuantity(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetGuidQuantity(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProduct_GetThumbnailUrl(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenProduct_IsWithdrawable(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenProduct_HasPurchased(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetPurchaseLimitTypeCode(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetPurchaseLimitCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenProduct_GetSaleLimitCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenProduct_GetSalesStartDate(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenProduct_GetSalesEndDate(IntPtr self);

		/// <summary>
		/// The only product getter that returns short. GetPurchaseAvailabilityCode hands it on as
		/// short with no enum cast.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern short Caldafen_ICaldafenProduct_GetPurchaseAvailabilityCode(IntPtr self);

		/// <summary>
		/// The purchased product getters cover exactly the six fields that MarshalPurchasedProduct
		/// reads.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenPurchasedProduct_GetTxnDetailNo(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenPurchasedProduct_GetProductId(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenPurchasedProduct_GetCategoryId(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchasedProduct_GetTotalQuantity(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchasedProduct_GetMemberQuantity(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchasedProduct_GetGuidQuantity(IntPtr self);

		/// <summary>
		/// Charge info exposes two doubles, an int type and a type name string, and
		/// MarshalChargeInfo reads all four.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern double Caldafen_ICaldafenChargeInfo_GetChargeDeductVal(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern double Caldafen_ICaldafenChargeInfo_GetChargeDisplayDeductVal(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenChargeInfo_GetChargeType(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenChargeInfo_GetChargeTypeName(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenStartPurchaseOutcome_GetTxnMasterNo(IntPtr self);

		/// <summary>
		/// Returns a pointer to a contiguous native array of longs. Its length is known only from
		/// GetTxnDetailNosCount, so both must be read from the same outcome before copying.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseOutcome_GetTxnDetailNos(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenStartPurchaseOutcome_GetTxnDetailNosCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseOutcome_GetTempPaymentUrl(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenStartPurchaseOutcome_GetPurchaseProgress(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenStartPurchaseOutcome_IsPurchased(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseOutcome_GetExtraData(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenStartPurchaseOutcome_GetPurchasedProductCount(IntPtr self);

		/// <summary>
		/// Indexed accessors take a uint index. The Marshal helpers call them only with indices
		/// from 0 up to one less than the count from the matching count getter.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseOutcome_GetPurchasedProductAt(IntPtr self, uint index);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenStartPurchaseOutcome_GetChargeInfoCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseOutcome_GetChargeInfoAt(IntPtr self, uint index);

		/// <summary>
		/// This popup flag feeds the outcome object and, through it, the popupCreated local in
		/// OnStartPurchaseNativeImpl.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenStartPurchaseOutcome_IsPopupCreated(IntPtr self);

		/// <summary>
		/// The confirm outcome exposes a confirmed flag and two indexed lists, but no popup flag.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenConfirmPurchaseOutcome_IsConfirmed(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenConfirmPurchaseOutcome_GetPurchasedProductCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenConfirmPurchaseOutcome_GetPurchasedProductAt(IntPtr self, uint index);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenConfirmPurchaseOutcome_GetChargeInfoCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenConfirmPurchaseOutcome_GetChargeInfoAt(IntPtr self, uint index);

		/// <summary>
		/// Withdraw and terms outcomes each carry their own IsPopupCreated, which their handlers
		/// read the same way as the start purchase handler.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenWithdrawGameOutcome_IsGameWithdrawn(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenWithdrawGameOutcome_IsPopupCreated(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenTermsAgreementOutcome_IsAgreed(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenTermsAgreementOutcome_GetUrl(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool Caldafen_ICaldafenTermsAgreementOutcome_IsPopupCreated(IntPtr self);

		/// <summary>
		/// Each list object exposes a count and an indexed accessor. The managed array is filled by
		/// calling GetAt once for every index below the count.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenShopCategoryList_GetCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenShopCategoryList_GetAt(IntPtr self, uint index);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenProductList_GetCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenProductList_GetAt(IntPtr self, uint index);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenInventoryList_GetCount(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenInventoryList_GetAt(IntPtr self, uint index);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenInventoryItem_GetTxnMasterNo(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenInventoryItem_GetTxnDetailNo(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenInventoryItem_GetProductId(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenInventoryItem_GetInserviceItemId(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenInventoryItem_GetProductName(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenInventoryItem_GetQuantity(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenInventoryItem_GetThumbnailUrl(IntPtr self);

		/// <summary>
		/// Param getters and setters read and write fields of a native param object, such as one
		/// allocated through CreateParamAs.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenFetchProductsParam_GetCategoryId(IntPtr self);

		/// <summary>
		/// CharSet Unicode with LPWStr hands the native side a pointer to a UTF-16 copy of the
		/// managed string. That pointer is valid only during the call, so the native side must copy
		/// the text if it keeps it. A null string is passed as a null pointer.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		public static extern void Caldafen_ICaldafenFetchProductsParam_SetCategoryId(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenFetchProductsParam_GetPageIndex(IntPtr self);

		/// <summary>
		/// Page index and page size are uint, so negative values cannot be expressed. No other
		/// bounds are checked before the call.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenFetchProductsParam_SetPageIndex(IntPtr self, uint val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenFetchProductsParam_GetPageSize(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenFetchProductsParam_SetPageSize(IntPtr self, uint val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenOrderProductParam_GetProductId(IntPtr self);

		/// <summary>
		/// An order product carries a product id, a sale price and a signed int quantity, each
		/// forwarded without a range check.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenOrderProductParam_SetProductId(IntPtr self, long val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern double Caldafen_ICaldafenOrderProductParam_GetSalePrice(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenOrderProductParam_SetSalePrice(IntPtr self, double val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenOrderProductParam_GetQuantity(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenOrderProductParam_SetQuantity(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchaseParam_GetOperation(IntPtr self);

		/// <summary>
		/// Operation and web view mode cross as int, and the Raw setters cast the enum values
		/// before calling.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenPurchaseParam_SetOperation(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchaseParam_GetWebViewMode(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenPurchaseParam_SetWebViewMode(IntPtr self, int val);

		/// <summary>
		/// Web view position and size are plain ints forwarded unchanged. The same five-field web
		/// view layout of mode, x, y, width and height appears again on the terms agreement and
		/// withdraw params.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchaseParam_GetWebViewPosX(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenPurchaseParam_SetWebViewPosX(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchaseParam_GetWebViewPosY(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenPurchaseParam_SetWebViewPosY(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchaseParam_GetWebViewWidth(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenPurchaseParam_SetWebViewWidth(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenPurchaseParam_GetWebViewHeight(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenPurchaseParam_SetWebViewHeight(IntPtr self, int val);

		/// <summary>
		/// Products are exposed as a raw pointer plus a separate count, not as handles, so reading
		/// them means pairing GetProducts with GetProductsCount.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseParam_GetProducts(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint Caldafen_ICaldafenStartPurchaseParam_GetProductsCount(IntPtr self);

		/// <summary>
		/// The pointer and count are passed straight through. This class neither builds the array
		/// behind the pointer nor frees it.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenStartPurchaseParam_SetProducts(IntPtr self, IntPtr products, uint count);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseParam_GetPurchaseParam(IntPtr self);

		/// <summary>
		/// The purchase param is a separate native object attached by pointer. Its operation and
		/// web view fields are set through ICaldafenPurchaseParamRaw, not on the start purchase
		/// param itself.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenStartPurchaseParam_SetPurchaseParam(IntPtr self, IntPtr param);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseParam_GetServiceTxnNo(IntPtr self);

		/// <summary>
		/// The service transaction number and extra data are UTF-16 strings, marshalled the same
		/// way as the category id setter.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		public static extern void Caldafen_ICaldafenStartPurchaseParam_SetServiceTxnNo(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Caldafen_ICaldafenStartPurchaseParam_GetExtraData(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		public static extern void Caldafen_ICaldafenStartPurchaseParam_SetExtraData(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);

		/// <summary>
		/// Terms agreement params put an operation code in front of the five web view fields.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenFetchTermsAgreementParam_GetOperation(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenFetchTermsAgreementParam_SetOperation(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewMode(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewMode(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewPosX(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewPosX(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewPosY(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewPosY(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewWidth(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewWidth(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewHeight(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewHeight(IntPtr self, int val);

		/// <summary>
		/// Withdraw params have only the five web view fields and no operation.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenWithdrawGameParam_GetWebViewMode(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenWithdrawGameParam_SetWebViewMode(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenWithdrawGameParam_GetWebViewPosX(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenWithdrawGameParam_SetWebViewPosX(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenWithdrawGameParam_GetWebViewPosY(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenWithdrawGameParam_SetWebViewPosY(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenWithdrawGameParam_GetWebViewWidth(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenWithdrawGameParam_SetWebViewWidth(IntPtr self, int val);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Caldafen_ICaldafenWithdrawGameParam_GetWebViewHeight(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenWithdrawGameParam_SetWebViewHeight(IntPtr self, int val);

		/// <summary>
		/// Confirm params carry only a transaction master number as a long.
		/// </summary>
		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern long Caldafen_ICaldafenConfirmPurchaseParam_GetTxnMasterNo(IntPtr self);

		[DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Caldafen_ICaldafenConfirmPurchaseParam_SetTxnMasterNo(IntPtr self, long val);

		/// <summary>
		/// Holding the delegate in a static readonly field keeps it reachable for the life of the
		/// class, so the garbage collector cannot reclaim it while native code still holds the
		/// function pointer made from it. A delegate created inline at the call site could be
		/// collected before the asynchronous reply, and the native side would then call into freed
		/// memory.
		/// </summary>
		internal static readonly OnFetchShopCategoriesCallbackRaw s_onFetchShopCategoriesRaw
			= new OnFetchShopCategoriesCallbackRaw(OnFetchShopCategoriesNativeImpl);

		/// <summary>
		/// Concrete wrapper for the managed category callback. It adds nothing to ICallbackWrapper
		/// beyond fixing the type argument, which matches the delegate type used in the Find call
		/// below.
		/// </summary>
		internal class OnFetchShopCategoriesCallbackWrapper : ICallbackWrapper<OnFetchShopCategoriesCallback> {
			public OnFetchShopCategoriesCallbackWrapper(OnFetchShopCategoriesCallback cb) : base(cb) {}
		}

		/// <summary>
		/// MonoPInvokeCallback marks the static method as callable from native code under
		/// ahead-of-time compilation, where an instance method or lambda cannot become a native
		/// entry point. The attribute's type argument must name the raw delegate that wraps the
		/// method.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnFetchShopCategoriesCallbackRaw))]
		internal static void OnFetchShopCategoriesNativeImpl(IntPtr cbPtr, IntPtr listPtr) {
			// A zero callback result pointer carries no user data to look up, so the reply is
			// dropped: no wrapper is found or disposed and the managed callback does not run.
			if (cbPtr == IntPtr.Zero)
				return;

			// The user data carried inside the native callback result is the key Find uses to
			// locate the wrapper registered for this request.
			var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(cbPtr);
			var h = ICallbackObject.callbackContainer.Find<OnFetchShopCategoriesCallback>(BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle));

			// When Find returns null, the reply is ignored and the list pointer is never read.
			if (h != null) {
				// While callbacks are being discarded, the wrapper is still disposed, but the
				// payload is not converted and the managed callback is skipped.
				if (ICallbackObject.discardingCallbacks) {
					h.Dispose();
					return;
				}
				// Both values start as parameterless-constructed objects. If control reaches the
				// callback after the conversion stopped early, the callback therefore gets those
				// defaults and not null.
				ICaldafenCallbackResult callbackResult = new ICaldafenCallbackResult();
				ICaldafenShopCategoryList list = new ICaldafenShopCategoryList();

				// Both conversions run inside TryCatchExecute, which receives callbackResult by
				// reference and so can replace it. The native result is converted first, so the
				// list is read only after callbackResult has been assigned.
				TryCatchExecute(() => {
					callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
					list = MarshalShopCategoryList(new NativeHandle<ICaldafenShopCategoryListRaw>(listPtr));
				}, ref callbackResult);

				// A wrapper without a managed callback is still disposed below, so a request can
				// complete with no listener.
				if (h.ManagedCallback != null) {
					h.ManagedCallback(callbackResult, list);
				}

				// The wrapper is disposed after every reply that found it, so each registration
				// serves a single reply.
				h.Dispose();
			}
		}

		/// <summary>
		/// This field is held statically for the same reason as the shop category delegate. The
		/// pointer given to Caldafen_FetchProducts must outlive the asynchronous reply.
		/// </summary>
		internal static readonly OnFetchProductsCallbackRaw s_onFetchProductsRaw
			= new OnFetchProductsCallbackRaw(OnFetchProductsNativeImpl);

		/// <summary>
		/// Same wrapper pattern as the category callback, fixed to OnFetchProductsCallback.
		/// </summary>
		internal class OnFetchProductsCallbackWrapper : ICallbackWrapper<OnFetchProductsCallback> {
			public OnFetchProductsCallbackWrapper(OnFetchProductsCallback cb) : base(cb) {}
		}

		/// <summary>
		/// Mirrors OnFetchShopCategoriesNativeImpl step for step. Only the payload conversion
		/// differs, and MarshalProductList does the most native work of any conversion in this
		/// class.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnFetchProductsCallbackRaw))]
		internal static void OnFetchProductsNativeImpl(IntPtr cbPtr, IntPtr listPtr) {
			if (cbPtr == IntPtr.Zero)
				return;

			var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(cbPtr);
			var h = ICallbackObject.callbackContainer.Find<OnFetchProductsCallback>(BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle));

			if (h != null) {
				if (ICallbackObject.discardingCallbacks) {
					h.Dispose();
					return;
				}
				ICaldafenCallbackResult callbackResult = new ICaldafenCallbackResult();
				ICaldafenProductList list = new ICaldafenProductList();

				// Each product costs 32 native getter calls inside MarshalProduct. A page of 20
				// products therefore makes 640 getter calls plus 21 list calls (one count, twenty
				// GetAt) before the managed callback sees anything.
				TryCatchExecute(() => {
					callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
					list = MarshalProductList(new NativeHandle<ICaldafenProductListRaw>(listPtr));
				}, ref callbackResult);

				if (h.ManagedCallback != null) {
					h.ManagedCallback(callbackResult, list);
				}

				h.Dispose();
			}
		}

		/// <summary>
		/// Kept static like the other raw callback delegates, so the function pointer handed to
		/// Caldafen_StartPurchase stays valid until its reply.
		/// </summary>
		internal static readonly OnStartPurchaseCallbackRaw s_onStartPurchaseRaw
			= new OnStartPurchaseCallbackRaw(OnStartPurchaseNativeImpl);

		/// <summary>
		/// Wrapper for the start purchase callback. The destroy notification has its own wrapper
		/// type, OnIAPPopupDestroyCallbackWrapper.
		/// </summary>
		internal class OnStartPurchaseCallbackWrapper : ICallbackWrapper<OnStartPurchaseCallback> {
			public OnStartPurchaseCallbackWrapper(OnStartPurchaseCallback cb) : base(cb) {}
		}

		[MonoPInvokeCallback(typeof(OnStartPurchaseCallbackRaw))]
		internal static void OnStartPurchaseNativeImpl(IntPtr cbPtr, IntPtr outcomePtr) {
			if (cbPtr == IntPtr.Zero)
				return;

			var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(cbPtr);
			var h = ICallbackObject.callbackContainer.Find<OnStartPurchaseCallback>(BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle));

			if (h != null) {
				if (ICallbackObject.discardingCallbacks) {
					h.Dispose();
					return;
				}
				ICaldafenCallbackResult callbackResult = new ICaldafenCallbackResult();
				ICaldafenStartPurchaseOutcome outcome = new ICaldafenStartPurchaseOutcome();
				// The flag starts true and changes only when the outcome handle is valid. If
				// outcomePtr gives an invalid handle, MarshalStartPurchaseOutcome returns an empty
				// outcome, the IsValid check fails and the flag stays true. A valid outcome
				// reporting false sets it to false.
				var popupCreated = true;

				TryCatchExecute(() => {
					callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);

					var outH = new NativeHandle<ICaldafenStartPurchaseOutcomeRaw>(outcomePtr);
					outcome = MarshalStartPurchaseOutcome(outH);
					// The check uses the handle, not the outcome. Otherwise the empty outcome
					// built for an invalid handle would overwrite the default true with whatever
					// that empty object reports.
					if (outH.IsValid)
						popupCreated = outcome.IsPopupCreated;
				}, ref callbackResult);

				// The callback receives the outcome even when the flag kept its default, so in
				// that case callers see the empty outcome.
				if (h.ManagedCallback != null) {
					h.ManagedCallback(callbackResult, outcome);
				}

				// Ends with DisposeAsPopupFinished and the computed flag, not the plain Dispose
				// used by the fetch and confirm handlers.
				h.DisposeAsPopupFinished(popupCreated);
			}
		}

		/// <summary>
		/// This field is held statically so the function pointer given to Caldafen_ConfirmPurchase
		/// stays alive until the reply.
		/// </summary>
		internal static readonly OnConfirmPurchaseCallbackRaw s_onConfirmPurchaseRaw
			= new OnConfirmPurchaseCallbackRaw(OnConfirmPurchaseNativeImpl);

		/// <summary>
		/// Wrapper for the confirm callback, fixed to OnConfirmPurchaseCallback.
		/// </summary>
		internal class OnConfirmPurchaseCallbackWrapper : ICallbackWrapper<OnConfirmPurchaseCallback> {
			public OnConfirmPurchaseCallbackWrapper(OnConfirmPurchaseCallback cb) : base(cb) {}
		}

		[MonoPInvokeCallback(typeof(OnConfirmPurchaseCallbackRaw))]
		internal static void OnConfirmPurchaseNativeImpl(IntPtr cbPtr, IntPtr outcomePtr) {
			if (cbPtr == IntPtr.Zero)
				return;

			var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(cbPtr);
			var h = ICallbackObject.callbackContainer.Find<OnConfirmPurchaseCallback>(BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle));

			if (h != null) {
				// As in the other handlers, discarding skips the outcome conversion entirely.
				if (ICallbackObject.discardingCallbacks) {
					h.Dispose();
					return;
				}
				ICaldafenCallbackResult callbackResult = new ICaldafenCallbackResult();
				ICaldafenConfirmPurchaseOutcome outcome = new ICaldafenConfirmPurchaseOutcome();

				TryCatchExecute(() => {
					callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
					// MarshalConfirmPurchaseOutcome walks the purchased products and charge info
					// by index. One confirmed product with one charge costs six product getter
					// calls, four charge getter calls, two count calls, two GetAt calls and the
					// IsConfirmed read.
					outcome = MarshalConfirmPurchaseOutcome(new NativeHandle<ICaldafenConfirmPurchaseOutcomeRaw>(outcomePtr));
				}, ref callbackResult);

				if (h.ManagedCallback != null) {
					h.ManagedCallback(callbackResult, outcome);
				}

				h.Dispose();
			}
		}

		/// <summary>
		/// This field is held statically so the function pointer given to Caldafen_FetchInventory
		/// stays alive until the reply.
		/// </summary>
		internal static readonly OnFetchInventoryCallbackRaw s_onFetchInventoryRaw
			= new OnFetchInventoryCallbackRaw(OnFetchInventoryNativeImpl);

		/// <summary>
		/// Wrapper for the inventory callback, fixed to OnFetchInventoryCallback.
		/// </summary>
		internal class OnFetchInventoryCallbackWrapper : ICallbackWrapper<OnFetchInventoryCallback> {
			public OnFetchInventoryCallbackWrapper(OnFetchInventoryCallback cb) : base(cb) {}
		}

		[MonoPInvokeCallback(typeof(OnFetchInventoryCallbackRaw))]
		internal static void OnFetchInventoryNativeImpl(IntPtr cbPtr, IntPtr listPtr) {
			if (cbPtr == IntPtr.Zero)
				return;

			var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(cbPtr);
			var h = ICallbackObject.callbackContainer.Find<OnFetchInventoryCallback>(BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle));

			if (h != null) {
				if (ICallbackObject.discardingCallbacks) {
					h.Dispose();
					return;
				}
				ICaldafenCallbackResult callbackResult = new ICaldafenCallbackResult();
				ICaldafenInventoryList list = new ICaldafenInventoryList();

				TryCatchExecute(() => {
					callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
					list = MarshalInventoryList(new NativeHandle<ICaldafenInventoryListRaw>(listPtr));
				}, ref callbackResult);

				if (h.ManagedCallback != null) {
					h.ManagedCallback(callbackResult, list);
				}

				h.Dispose();
			}
		}

		/// <summary>
		/// Kept static so the function pointer handed to Caldafen_FetchTermsAgreement outlives its
		/// asynchronous reply.
		/// </summary>
		internal static readonly OnFetchTermsAgreementCallbackRaw s_onFetchTermsAgreementRaw
			= new OnFetchTermsAgreementCallbackRaw(OnFetchTermsAgreementNativeImpl);

		internal class OnFetchTermsAgreementCallbackWrapper : ICallbackWrapper<OnFetchTermsAgreementCallback> {
			public OnFetchTermsAgreementCallbackWrapper(OnFetchTermsAgreementCallback cb) : base(cb) {}
		}

		[MonoPInvokeCallback(typeof(OnFetchTermsAgreementCallbackRaw))]
		internal static void OnFetchTermsAgreementNativeImpl(IntPtr cbPtr, IntPtr outcomePtr) {
			if (cbPtr == IntPtr.Zero)
				return;

			var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(cbPtr);
			var h = ICallbackObject.callbackContainer.Find<OnFetchTermsAgreementCallback>(BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle));

			if (h != null) {
				if (ICallbackObject.discardingCallbacks) {
					h.Dispose();
					return;
				}
				ICaldafenCallbackResult callbackResult = new ICaldafenCallbackResult();
				ICaldafenTermsAgreementOutcome outcome = new ICaldafenTermsAgreementOutcome();
				var popupCreated = true;

				TryCatchExecute(() => {
					callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);

					var outH = new NativeHandle<ICaldafenTermsAgreementOutcomeRaw>(outcomePtr);
					outcome = MarshalTermsAgreementOutcome(outH);
					// The handle check keeps an empty outcome from an invalid pointer from
					// changing the default true.
					if (outH.IsValid)
						popupCreated = outcome.IsPopupCreated;
				}, ref callbackResult);

				if (h.ManagedCallback != null) {
					h.ManagedCallback(callbackResult, outcome);
				}

				h.DisposeAsPopupFinished(popupCreated);
			}
		}

		/// <summary>
		/// The start purchase, terms agreement and withdraw entry points all declare the same raw
		/// delegate type for onDestroy, so this single static field fits each of them.
		/// </summary>
		internal static readonly OnIAPPopupDestroyCallbackRaw s_onIAPPopupDestroyRaw
			= new OnIAPPopupDestroyCallbackRaw(OnIAPPopupDestroyNativeImpl);

		/// <summary>
		/// Wrapper for the destroy notification. Its managed callback takes only the callback
		/// result.
		/// </summary>
		internal class OnIAPPopupDestroyCallbackWrapper : ICallbackWrapper<OnIAPPopupDestroyCallback> {
			public OnIAPPopupDestroyCallbackWrapper(OnIAPPopupDestroyCallback cb) : base(cb) {}
		}

		[MonoPInvokeCallback(typeof(OnIAPPopupDestroyCallbackRaw))]
		internal static void OnIAPPopupDestroyNativeImpl(IntPtr cbPtr, IntPtr reserved) {
			if (cbPtr == IntPtr.Zero)
				return;

			var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(cbPtr);
			var h = ICallbackObject.callbackContainer.Find<OnIAPPopupDestroyCallback>(BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle));

			if (h != null) {
				if (ICallbackObject.discardingCallbacks) {
					h.Dispose();
					return;
				}
				// This notification has no payload, so callbackResult is the only value
				// initialized and converted.
				ICaldafenCallbackResult callbackResult = new ICaldafenCallbackResult();

				TryCatchExecute(() => {
					callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
				}, ref callbackResult);

				if (h.ManagedCallback != null) {
					h.ManagedCallback(callbackResult);
				}

				// Ends with plain Dispose, not DisposeAsPopupFinished, because the notification
				// itself carries no popup flag.
				h.Dispose();
			}
		}

		/// <summary>
		/// Kept static so the function pointer handed to Caldafen_WithdrawGame outlives its
		/// asynchronous reply.
		/// </summary>
		internal static readonly OnWithdrawGameCallbackRaw s_onWithdrawGameRaw
			= new OnWithdrawGameCallbackRaw(OnWithdrawGameNativeImpl);

		internal class OnWithdrawGameCallbackWrapper : ICallbackWrapper<OnWithdrawGameCallback> {
			public OnWithdrawGameCallbackWrapper(OnWithdrawGameCallback cb) : base(cb) {}
		}

		[MonoPInvokeCallback(typeof(OnWithdrawGameCallbackRaw))]
		internal static void OnWithdrawGameNativeImpl(IntPtr cbPtr, IntPtr outcomePtr) {
			if (cbPtr == IntPtr.Zero)
				return;

			var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(cbPtr);
			var h = ICallbackObject.callbackContainer.Find<OnWithdrawGameCallback>(BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle));

			if (h != null) {
				if (ICallbackObject.discardingCallbacks) {
					h.Dispose();
					return;
				}
				ICaldafenCallbackResult callbackResult = new ICaldafenCallbackResult();
				ICaldafenWithdrawGameOutcome outcome = new ICaldafenWithdrawGameOutcome();
				var popupCreated = true;

				TryCatchExecute(() => {
					callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);

					var outH = new NativeHandle<ICaldafenWithdrawGameOutcomeRaw>(outcomePtr);
					outcome = MarshalWithdrawGameOutcome(outH);
					// The handle check, not the outcome, decides whether the popup flag may
					// replace its default true.
					if (outH.IsValid)
						popupCreated = outcome.IsPopupCreated;
				}, ref callbackResult);

				if (h.ManagedCallback != null) {
					h.ManagedCallback(callbackResult, outcome);
				}

				// Hands the withdraw popup flag to DisposeAsPopupFinished, like the other two
				// popup handlers.
				h.DisposeAsPopupFinished(popupCreated);
			}
		}

		/// <summary>
		/// Every Marshal helper opens with the same guard: an invalid handle yields a
		/// parameterless-constructed object and no native getter is called on it. The first two
		/// constructor arguments are both strings, so swapping id and parent id would still
		/// compile.
		/// </summary>
		internal static ICaldafenShopCategory MarshalShopCategory(NativeHandle<ICaldafenShopCategoryRaw> h) {
			if (!h.IsValid) return new ICaldafenShopCategory();
			return new ICaldafenShopCategory(
				ICaldafenShopCategoryRaw.GetCategoryId(h),
				ICaldafenShopCategoryRaw.GetCategoryParentId(h),
				ICaldafenShopCategoryRaw.GetCategoryDisplayNo(h),
				ICaldafenShopCategoryRaw.GetCategoryName(h),
				ICaldafenShopCategoryRaw.GetCategoryDepth(h)
			);
		}

		/// <summary>
		/// The argument order must match the ICaldafenProduct constructor exactly. Several adjacent
		/// parameters share a type, such as the many int, double and long values, so a swap would
		/// still compile and silently mix up fields.
		/// </summary>
		internal static ICaldafenProduct MarshalProduct(NativeHandle<ICaldafenProductRaw> h) {
			if (!h.IsValid) return new ICaldafenProduct();
			return new ICaldafenProduct(
				ICaldafenProductRaw.GetProductId(h),
				ICaldafenProductRaw.GetInserviceItemId(h),
				ICaldafenProductRaw.GetProductName(h),
				ICaldafenProductRaw.GetProductDescription(h),
				ICaldafenProductRaw.GetQuantity(h),
				ICaldafenProductRaw.GetProductTypeCode(h),
				ICaldafenProductRaw.GetCategoryId(h),
				ICaldafenProductRaw.GetCategoryName(h),
				ICaldafenProductRaw.GetCurrencyCode(h),
				ICaldafenProductRaw.GetPrice(h),
				ICaldafenProductRaw.GetDisplayPrice(h),
				ICaldafenProductRaw.GetStrDisplayPrice(h),
				ICaldafenProductRaw.GetSalePrice(h),
				ICaldafenProductRaw.GetDisplaySalePrice(h),
				ICaldafenProductRaw.GetStrDisplaySalePrice(h),
				ICaldafenProductRaw.IsDiscounted(h),
				ICaldafenProductRaw.GetDiscountType(h),
				ICaldafenProductRaw.GetDiscountTypeValue(h),
				ICaldafenProductRaw.GetDiscountStartDate(h),
				ICaldafenProductRaw.GetDiscountEndDate(h),
				ICaldafenProductRaw.GetTotalQuantity(h),
				ICaldafenProductRaw.GetMemberQuantity(h),
				ICaldafenProductRaw.GetGuidQuantity(h),
				ICaldafenProductRaw.GetThumbnailUrl(h),
				ICaldafenProductRaw.IsWithdrawable(h),
				ICaldafenProductRaw.HasPurchased(h),
				ICaldafenProductRaw.GetPurchaseLimitTypeCode(h),
				ICaldafenProductRaw.GetPurchaseLimitCount(h),
				ICaldafenProductRaw.GetSaleLimitCount(h),
				ICaldafenProductRaw.GetSalesStartDate(h),
				ICaldafenProductRaw.GetSalesEndDate(h),
				ICaldafenProductRaw.GetPurchaseAvailabilityCode(h)
			);
		}

		/// <summary>
		/// The argument order must match the ICaldafenPurchasedProduct constructor. The three
		/// quantity ints are adjacent, so swapping them would not be caught at compile time.
		/// </summary>
		internal static ICaldafenPurchasedProduct MarshalPurchasedProduct(NativeHandle<ICaldafenPurchasedProductRaw> h) {
			if (!h.IsValid) return new ICaldafenPurchasedProduct();
			return new ICaldafenPurchasedProduct(
				ICaldafenPurchasedProductRaw.GetTxnDetailNo(h),
				ICaldafenPurchasedProductRaw.GetProductId(h),
				ICaldafenPurchasedProductRaw.GetCategoryId(h),
				ICaldafenPurchasedProductRaw.GetTotalQuantity(h),
				ICaldafenPurchasedProductRaw.GetMemberQuantity(h),
				ICaldafenPurchasedProductRaw.GetGuidQuantity(h)
			);
		}

		/// <summary>
		/// The argument order must match the ICaldafenChargeInfo constructor. The two doubles come
		/// first and could be swapped without a compile error.
		/// </summary>
		internal static ICaldafenChargeInfo MarshalChargeInfo(NativeHandle<ICaldafenChargeInfoRaw> h) {
			if (!h.IsValid) return new ICaldafenChargeInfo();
			return new ICaldafenChargeInfo(
				ICaldafenChargeInfoRaw.GetChargeDeductVal(h),
				ICaldafenChargeInfoRaw.GetChargeDisplayDeductVal(h),
				ICaldafenChargeInfoRaw.GetChargeType(h),
				ICaldafenChargeInfoRaw.GetChargeTypeName(h)
			);
		}

		/// <summary>
		/// Builds the outcome in three stages through the same handle: first the detail numbers are
		/// copied out of a raw long array, then the purchased products and charge info are
		/// converted by index, and last the scalar fields are read while the constructor arguments
		/// are evaluated.
		/// </summary>
		internal static ICaldafenStartPurchaseOutcome MarshalStartPurchaseOutcome(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> h) {
			if (!h.IsValid) return new ICaldafenStartPurchaseOutcome();
			// Starts from the shared empty array, so the outcome never holds null for the detail
			// numbers, even when the native pointer or count is zero.
			long[] txnDetailNos = Array.Empty<long>();
			{
				var ptr = ICaldafenStartPurchaseOutcomeRaw.GetTxnDetailNos(h);
				var count = ICaldafenStartPurchaseOutcomeRaw.GetTxnDetailNosCount(h);
				// Both conditions must hold: a zero pointer has nothing to copy from, and a zero
				// count needs no new array.
				if (ptr != IntPtr.Zero && count > 0) {
					txnDetailNos = new long[(int)count];
					// Marshal.Copy copies count 64-bit values in order. With a count of 3 it reads
					// 24 bytes starting at ptr into indices 0 to 2.
					Marshal.Copy(ptr, txnDetailNos, 0, (int)count);
				}
			}
			// The uint count sizes the array directly. With a count of 0 the array is empty and
			// the loop never runs, so the outcome gets an empty array, not null.
			uint purchasedProductCount = ICaldafenStartPurchaseOutcomeRaw.GetPurchasedProductCount(h);
			var purchasedProducts = new ICaldafenPurchasedProduct[purchasedProductCount];
			for (uint i = 0; i < purchasedProductCount; ++i) {
				// Each element handle comes from the native accessor by index. An invalid element
				// handle becomes an empty ICaldafenPurchasedProduct instead of stopping the loop.
				purchasedProducts[i] = MarshalPurchasedProduct(ICaldafenStartPurchaseOutcomeRaw.GetPurchasedProductAt(h, i));
			}
			// The charge info count is read separately from the purchased product count, so the
			// two arrays may differ in length.
			uint chargeInfoCount = ICaldafenStartPurchaseOutcomeRaw.GetChargeInfoCount(h);
			var chargeInfo = new ICaldafenChargeInfo[chargeInfoCount];
			for (uint i = 0; i < chargeInfoCount; ++i) {
				chargeInfo[i] = MarshalChargeInfo(ICaldafenStartPurchaseOutcomeRaw.GetChargeInfoAt(h, i));
			}
			// Argument order is master number, detail numbers, temporary payment URL, progress,
			// purchased flag, extra data, the two arrays, then the popup flag. The two strings are
			// not adjacent, but any reordering of same-typed arguments would still compile.
			return new ICaldafenStartPurchaseOutcome(
				ICaldafenStartPurchaseOutcomeRaw.GetTxnMasterNo(h),
				txnDetailNos,
				ICaldafenStartPurchaseOutcomeRaw.GetTempPaymentUrl(h),
				ICaldafenStartPurchaseOutcomeRaw.GetPurchaseProgress(h),
				ICaldafenStartPurchaseOutcomeRaw.IsPurchased(h),
				ICaldafenStartPurchaseOutcomeRaw.GetExtraData(h),
				purchasedProducts,
				chargeInfo,
				ICaldafenStartPurchaseOutcomeRaw.IsPopupCreated(h)
			);
		}

		/// <summary>
		/// Same index-loop construction as the start purchase outcome, without the detail number
		/// array and the popup flag. IsConfirmed is read while evaluating the constructor
		/// arguments, after both loops finish.
		/// </summary>
		internal static ICaldafenConfirmPurchaseOutcome MarshalConfirmPurchaseOutcome(NativeHandle<ICaldafenConfirmPurchaseOutcomeRaw> h) {
			if (!h.IsValid) return new ICaldafenConfirmPurchaseOutcome();
			uint purchasedProductCount = ICaldafenConfirmPurchaseOutcomeRaw.GetPurchasedProductCount(h);
			var purchasedProducts = new ICaldafenPurchasedProduct[purchasedProductCount];
			for (uint i = 0; i < purchasedProductCount; ++i) {
				purchasedProducts[i] = MarshalPurchasedProduct(ICaldafenConfirmPurchaseOutcomeRaw.GetPurchasedProductAt(h, i));
			}
			uint chargeInfoCount = ICaldafenConfirmPurchaseOutcomeRaw.GetChargeInfoCount(h);
			var chargeInfo = new ICaldafenChargeInfo[chargeInfoCount];
			for (uint i = 0; i < chargeInfoCount; ++i) {
				chargeInfo[i] = MarshalChargeInfo(ICaldafenConfirmPurchaseOutcomeRaw.GetChargeInfoAt(h, i));
			}
			return new ICaldafenConfirmPurchaseOutcome(
				ICaldafenConfirmPurchaseOutcomeRaw.IsConfirmed(h),
				purchasedProducts,
				chargeInfo
			);
		}

		/// <summary>
		/// Two bools in a row: swapping IsGameWithdrawn and IsPopupCreated would compile and
		/// quietly change both what the withdraw callback sees and how its wrapper is disposed.
		/// </summary>
		internal static ICaldafenWithdrawGameOutcome MarshalWithdrawGameOutcome(NativeHandle<ICaldafenWithdrawGameOutcomeRaw> h) {
			if (!h.IsValid) return new ICaldafenWithdrawGameOutcome();
			return new ICaldafenWithdrawGameOutcome(
				ICaldafenWithdrawGameOutcomeRaw.IsGameWithdrawn(h),
				ICaldafenWithdrawGameOutcomeRaw.IsPopupCreated(h)
			);
		}

		/// <summary>
		/// Reads the agreement flag, the URL string and the popup flag. The popup flag also feeds
		/// popupCreated in OnFetchTermsAgreementNativeImpl.
		/// </summary>
		internal static ICaldafenTermsAgreementOutcome MarshalTermsAgreementOutcome(NativeHandle<ICaldafenTermsAgreementOutcomeRaw> h) {
			if (!h.IsValid) return new ICaldafenTermsAgreementOutcome();
			return new ICaldafenTermsAgreementOutcome(
				ICaldafenTermsAgreementOutcomeRaw.IsAgreed(h),
				ICaldafenTermsAgreementOutcomeRaw.GetUrl(h),
				ICaldafenTermsAgreementOutcomeRaw.IsPopupCreated(h)
			);
		}

		/// <summary>
		/// Three adjacent long arguments come first (master number, detail number, product id), so
		/// the compiler cannot check their order against the ICaldafenInventoryItem constructor.
		/// </summary>
		internal static ICaldafenInventoryItem MarshalInventoryItem(NativeHandle<ICaldafenInventoryItemRaw> h) {
			if (!h.IsValid) return new ICaldafenInventoryItem();
			return new ICaldafenInventoryItem(
				ICaldafenInventoryItemRaw.GetTxnMasterNo(h),
				ICaldafenInventoryItemRaw.GetTxnDetailNo(h),
				ICaldafenInventoryItemRaw.GetProductId(h),
				ICaldafenInventoryItemRaw.GetInserviceItemId(h),
				ICaldafenInventoryItemRaw.GetProductName(h),
				ICaldafenInventoryItemRaw.GetQuantity(h),
				ICaldafenInventoryItemRaw.GetThumbnailUrl(h)
			);
		}

		/// <summary>
		/// Reads the count once, allocates the managed array and fills it by index. An element with
		/// an invalid handle becomes an empty category, so the array holds no null entries.
		/// </summary>
		internal static ICaldafenShopCategoryList MarshalShopCategoryList(NativeHandle<ICaldafenShopCategoryListRaw> h) {
			if (!h.IsValid) return new ICaldafenShopCategoryList();
			var count = ICaldafenShopCategoryListRaw.GetCount(h);
			var arr = new ICaldafenShopCategory[count];
			for (uint i = 0; i < count; ++i) {
				arr[i] = MarshalShopCategory(ICaldafenShopCategoryListRaw.GetAt(h, i));
			}
			return new ICaldafenShopCategoryList(arr);
		}

		/// <summary>
		/// Same list conversion as the categories, with each element going through MarshalProduct.
		/// </summary>
		internal static ICaldafenProductList MarshalProductList(NativeHandle<ICaldafenProductListRaw> h) {
			if (!h.IsValid) return new ICaldafenProductList();
			var count = ICaldafenProductListRaw.GetCount(h);
			var arr = new ICaldafenProduct[count];
			for (uint i = 0; i < count; ++i) {
				arr[i] = MarshalProduct(ICaldafenProductListRaw.GetAt(h, i));
			}
			return new ICaldafenProductList(arr);
		}

		/// <summary>
		/// Same list conversion again, with each element going through MarshalInventoryItem.
		/// </summary>
		internal static ICaldafenInventoryList MarshalInventoryList(NativeHandle<ICaldafenInventoryListRaw> h) {
			if (!h.IsValid) return new ICaldafenInventoryList();
			var count = ICaldafenInventoryListRaw.GetCount(h);
			var arr = new ICaldafenInventoryItem[count];
			for (uint i = 0; i < count; ++i) {
				arr[i] = MarshalInventoryItem(ICaldafenInventoryListRaw.GetAt(h, i));
			}
			return new ICaldafenInventoryList(arr);
		}

		/// <summary>
		/// Marshal.PtrToStringUni reads UTF-16 characters up to the first null character and
		/// returns a new managed string. The native buffer is left untouched and is not released
		/// here. The zero check makes the null result for a zero pointer explicit for every string
		/// getter.
		/// </summary>
		private static string Str(IntPtr p) { return p != IntPtr.Zero ? Marshal.PtrToStringUni(p) : null; }

		/// <summary>
		/// Raw struct methods are thin static wrappers. Each takes a typed handle, relies on
		/// NativeHandle converting implicitly to IntPtr for the extern call, and adds only Str for
		/// strings or an enum cast for codes.
		/// </summary>
		public struct ICaldafenShopCategoryRaw {
			public static string GetCategoryId(NativeHandle<ICaldafenShopCategoryRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenShopCategory_GetCategoryId(self));
			}

			public static string GetCategoryParentId(NativeHandle<ICaldafenShopCategoryRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenShopCategory_GetCategoryParentId(self));
			}

			public static int GetCategoryDisplayNo(NativeHandle<ICaldafenShopCategoryRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenShopCategory_GetCategoryDisplayNo(self);
			}

			public static string GetCategoryName(NativeHandle<ICaldafenShopCategoryRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenShopCategory_GetCategoryName(self));
			}

			public static int GetCategoryDepth(NativeHandle<ICaldafenShopCategoryRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenShopCategory_GetCategoryDepth(self);
			}
		}

		public struct ICaldafenProductRaw {
			public static long GetProductId(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetProductId(self);
			}

			public static string GetInserviceItemId(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetInserviceItemId(self));
			}

			public static string GetProductName(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetProductName(self));
			}

			public static string GetProductDescription(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetProductDescription(self));
			}

			public static int GetQuantity(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetQuantity(self);
			}

			/// <summary>
			/// The int is cast to ECaldafenProductTypeCode without validation, so code switching on
			/// the result needs a default branch for unnamed values.
			/// </summary>
			public static ECaldafenProductTypeCode GetProductTypeCode(NativeHandle<ICaldafenProductRaw> self) {
				return (ECaldafenProductTypeCode)IAPInteropV2.Caldafen_ICaldafenProduct_GetProductTypeCode(self);
			}

			public static string GetCategoryId(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetCategoryId(self));
			}

			public static string GetCategoryName(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetCategoryName(self));
			}

			public static string GetCurrencyCode(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetCurrencyCode(self));
			}

			public static double GetPrice(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetPrice(self);
			}

			public static double GetDisplayPrice(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetDisplayPrice(self);
			}

			public static string GetStrDisplayPrice(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetStrDisplayPrice(self));
			}

			public static double GetSalePrice(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetSalePrice(self);
			}

			public static double GetDisplaySalePrice(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetDisplaySalePrice(self);
			}

			public static string GetStrDisplaySalePrice(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetStrDisplaySalePrice(self));
			}

			/// <summary>
			/// Returns the byte-marshalled bool from the extern unchanged.
			/// </summary>
			public static bool IsDiscounted(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_IsDiscounted(self);
			}

			public static ECaldafenDiscountType GetDiscountType(NativeHandle<ICaldafenProductRaw> self) {
				return (ECaldafenDiscountType)IAPInteropV2.Caldafen_ICaldafenProduct_GetDiscountType(self);
			}

			public static int GetDiscountTypeValue(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetDiscountTypeValue(self);
			}

			public static long GetDiscountStartDate(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetDiscountStartDate(self);
			}

			public static long GetDiscountEndDate(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetDiscountEndDate(self);
			}

			public static int GetTotalQuantity(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetTotalQuantity(self);
			}

			public static int GetMemberQuantity(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetMemberQuantity(self);
			}

			public static int GetGuidQuantity(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetGuidQuantity(self);
			}

			public static string GetThumbnailUrl(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenProduct_GetThumbnailUrl(self));
			}

			public static bool IsWithdrawable(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_IsWithdrawable(self);
			}

			public static bool HasPurchased(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_HasPurchased(self);
			}

			public static ECaldafenPurchaseLimitTypeCode GetPurchaseLimitTypeCode(NativeHandle<ICaldafenProductRaw> self) {
				return (ECaldafenPurchaseLimitTypeCode)IAPInteropV2.Caldafen_ICaldafenProduct_GetPurchaseLimitTypeCode(self);
			}

			public static int GetPurchaseLimitCount(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetPurchaseLimitCount(self);
			}

			public static int GetSaleLimitCount(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetSaleLimitCount(self);
			}

			public static long GetSalesStartDate(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetSalesStartDate(self);
			}

			public static long GetSalesEndDate(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetSalesEndDate(self);
			}

			/// <summary>
			/// Passes the short through as is. Unlike the other codes, it is not mapped to an enum.
			/// </summary>
			public static short GetPurchaseAvailabilityCode(NativeHandle<ICaldafenProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProduct_GetPurchaseAvailabilityCode(self);
			}
		}

		public struct ICaldafenPurchasedProductRaw {
			public static long GetTxnDetailNo(NativeHandle<ICaldafenPurchasedProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchasedProduct_GetTxnDetailNo(self);
			}

			public static long GetProductId(NativeHandle<ICaldafenPurchasedProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchasedProduct_GetProductId(self);
			}

			public static string GetCategoryId(NativeHandle<ICaldafenPurchasedProductRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenPurchasedProduct_GetCategoryId(self));
			}

			public static int GetTotalQuantity(NativeHandle<ICaldafenPurchasedProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchasedProduct_GetTotalQuantity(self);
			}

			public static int GetMemberQuantity(NativeHandle<ICaldafenPurchasedProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchasedProduct_GetMemberQuantity(self);
			}

			public static int GetGuidQuantity(NativeHandle<ICaldafenPurchasedProductRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchasedProduct_GetGuidQuantity(self);
			}
		}

		public struct ICaldafenChargeInfoRaw {
			public static double GetChargeDeductVal(NativeHandle<ICaldafenChargeInfoRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenChargeInfo_GetChargeDeductVal(self);
			}

			public static double GetChargeDisplayDeductVal(NativeHandle<ICaldafenChargeInfoRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenChargeInfo_GetChargeDisplayDeductVal(self);
			}

			public static int GetChargeType(NativeHandle<ICaldafenChargeInfoRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenChargeInfo_GetChargeType(self);
			}

			public static string GetChargeTypeName(NativeHandle<ICaldafenChargeInfoRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenChargeInfo_GetChargeTypeName(self));
			}
		}

		public struct ICaldafenStartPurchaseOutcomeRaw {
			public static long GetTxnMasterNo(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetTxnMasterNo(self);
			}

			/// <summary>
			/// Returns the pointer, not a managed array. MarshalStartPurchaseOutcome does the
			/// copying and pairs the pointer with its count.
			/// </summary>
			public static IntPtr GetTxnDetailNos(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetTxnDetailNos(self);
			}

			public static uint GetTxnDetailNosCount(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetTxnDetailNosCount(self);
			}

			public static string GetTempPaymentUrl(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetTempPaymentUrl(self));
			}

			public static ECaldafenPurchaseProgress GetPurchaseProgress(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return (ECaldafenPurchaseProgress)IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetPurchaseProgress(self);
			}

			public static bool IsPurchased(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_IsPurchased(self);
			}

			public static string GetExtraData(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetExtraData(self));
			}

			public static uint GetPurchasedProductCount(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetPurchasedProductCount(self);
			}

			/// <summary>
			/// Wraps the element pointer in a typed handle so MarshalPurchasedProduct can check
			/// validity itself. The index is forwarded unchecked.
			/// </summary>
			public static NativeHandle<ICaldafenPurchasedProductRaw> GetPurchasedProductAt(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self, uint index) {
				return new NativeHandle<ICaldafenPurchasedProductRaw>(IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetPurchasedProductAt(self, index));
			}

			public static uint GetChargeInfoCount(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetChargeInfoCount(self);
			}

			public static NativeHandle<ICaldafenChargeInfoRaw> GetChargeInfoAt(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self, uint index) {
				return new NativeHandle<ICaldafenChargeInfoRaw>(IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_GetChargeInfoAt(self, index));
			}

			public static bool IsPopupCreated(NativeHandle<ICaldafenStartPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseOutcome_IsPopupCreated(self);
			}
		}

		public struct ICaldafenConfirmPurchaseOutcomeRaw {
			public static bool IsConfirmed(NativeHandle<ICaldafenConfirmPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenConfirmPurchaseOutcome_IsConfirmed(self);
			}

			public static uint GetPurchasedProductCount(NativeHandle<ICaldafenConfirmPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenConfirmPurchaseOutcome_GetPurchasedProductCount(self);
			}

			/// <summary>
			/// Same element accessor shape as the start purchase outcome, but bound to the confirm
			/// outcome export.
			/// </summary>
			public static NativeHandle<ICaldafenPurchasedProductRaw> GetPurchasedProductAt(NativeHandle<ICaldafenConfirmPurchaseOutcomeRaw> self, uint index) {
				return new NativeHandle<ICaldafenPurchasedProductRaw>(IAPInteropV2.Caldafen_ICaldafenConfirmPurchaseOutcome_GetPurchasedProductAt(self, index));
			}

			public static uint GetChargeInfoCount(NativeHandle<ICaldafenConfirmPurchaseOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenConfirmPurchaseOutcome_GetChargeInfoCount(self);
			}

			public static NativeHandle<ICaldafenChargeInfoRaw> GetChargeInfoAt(NativeHandle<ICaldafenConfirmPurchaseOutcomeRaw> self, uint index) {
				return new NativeHandle<ICaldafenChargeInfoRaw>(IAPInteropV2.Caldafen_ICaldafenConfirmPurchaseOutcome_GetChargeInfoAt(self, index));
			}
		}

		public struct ICaldafenWithdrawGameOutcomeRaw {
			public static bool IsGameWithdrawn(NativeHandle<ICaldafenWithdrawGameOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenWithdrawGameOutcome_IsGameWithdrawn(self);
			}

			public static bool IsPopupCreated(NativeHandle<ICaldafenWithdrawGameOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenWithdrawGameOutcome_IsPopupCreated(self);
			}
		}

		public struct ICaldafenTermsAgreementOutcomeRaw {
			public static bool IsAgreed(NativeHandle<ICaldafenTermsAgreementOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenTermsAgreementOutcome_IsAgreed(self);
			}

			public static string GetUrl(NativeHandle<ICaldafenTermsAgreementOutcomeRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenTermsAgreementOutcome_GetUrl(self));
			}

			public static bool IsPopupCreated(NativeHandle<ICaldafenTermsAgreementOutcomeRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenTermsAgreementOutcome_IsPopupCreated(self);
			}
		}

		public struct ICaldafenShopCategoryListRaw {
			public static uint GetCount(NativeHandle<ICaldafenShopCategoryListRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenShopCategoryList_GetCount(self);
			}

			/// <summary>
			/// GetAt returns a new typed handle for each index. The list handle and the element
			/// handle are separate values.
			/// </summary>
			public static NativeHandle<ICaldafenShopCategoryRaw> GetAt(NativeHandle<ICaldafenShopCategoryListRaw> self, uint index) {
				return new NativeHandle<ICaldafenShopCategoryRaw>(IAPInteropV2.Caldafen_ICaldafenShopCategoryList_GetAt(self, index));
			}
		}

		public struct ICaldafenProductListRaw {
			public static uint GetCount(NativeHandle<ICaldafenProductListRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenProductList_GetCount(self);
			}

			public static NativeHandle<ICaldafenProductRaw> GetAt(NativeHandle<ICaldafenProductListRaw> self, uint index) {
				return new NativeHandle<ICaldafenProductRaw>(IAPInteropV2.Caldafen_ICaldafenProductList_GetAt(self, index));
			}
		}

		public struct ICaldafenInventoryListRaw {
			public static uint GetCount(NativeHandle<ICaldafenInventoryListRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenInventoryList_GetCount(self);
			}

			public static NativeHandle<ICaldafenInventoryItemRaw> GetAt(NativeHandle<ICaldafenInventoryListRaw> self, uint index) {
				return new NativeHandle<ICaldafenInventoryItemRaw>(IAPInteropV2.Caldafen_ICaldafenInventoryList_GetAt(self, index));
			}
		}

		public struct ICaldafenInventoryItemRaw {
			public static long GetTxnMasterNo(NativeHandle<ICaldafenInventoryItemRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenInventoryItem_GetTxnMasterNo(self);
			}

			public static long GetTxnDetailNo(NativeHandle<ICaldafenInventoryItemRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenInventoryItem_GetTxnDetailNo(self);
			}

			public static long GetProductId(NativeHandle<ICaldafenInventoryItemRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenInventoryItem_GetProductId(self);
			}

			public static string GetInserviceItemId(NativeHandle<ICaldafenInventoryItemRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenInventoryItem_GetInserviceItemId(self));
			}

			public static string GetProductName(NativeHandle<ICaldafenInventoryItemRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenInventoryItem_GetProductName(self));
			}

			public static int GetQuantity(NativeHandle<ICaldafenInventoryItemRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenInventoryItem_GetQuantity(self);
			}

			public static string GetThumbnailUrl(NativeHandle<ICaldafenInventoryItemRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenInventoryItem_GetThumbnailUrl(self));
			}
		}

		public struct ICaldafenFetchProductsParamRaw {
			public static string GetCategoryId(NativeHandle<ICaldafenFetchProductsParamRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenFetchProductsParam_GetCategoryId(self));
			}

			/// <summary>
			/// Sends the managed string as LPWStr for the duration of the call only. A null
			/// argument becomes a null pointer, and its meaning is left to the native library.
			/// </summary>
			public static void SetCategoryId(NativeHandle<ICaldafenFetchProductsParamRaw> self, string val) {
				IAPInteropV2.Caldafen_ICaldafenFetchProductsParam_SetCategoryId(self, val);
			}

			public static uint GetPageIndex(NativeHandle<ICaldafenFetchProductsParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenFetchProductsParam_GetPageIndex(self);
			}

			/// <summary>
			/// The page index is forwarded as given, with no relation to the page size checked
			/// here.
			/// </summary>
			public static void SetPageIndex(NativeHandle<ICaldafenFetchProductsParamRaw> self, uint val) {
				IAPInteropV2.Caldafen_ICaldafenFetchProductsParam_SetPageIndex(self, val);
			}

			public static uint GetPageSize(NativeHandle<ICaldafenFetchProductsParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenFetchProductsParam_GetPageSize(self);
			}

			public static void SetPageSize(NativeHandle<ICaldafenFetchProductsParamRaw> self, uint val) {
				IAPInteropV2.Caldafen_ICaldafenFetchProductsParam_SetPageSize(self, val);
			}
		}

		public struct ICaldafenOrderProductParamRaw {
			public static long GetProductId(NativeHandle<ICaldafenOrderProductParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenOrderProductParam_GetProductId(self);
			}

			public static void SetProductId(NativeHandle<ICaldafenOrderProductParamRaw> self, long val) {
				IAPInteropV2.Caldafen_ICaldafenOrderProductParam_SetProductId(self, val);
			}

			public static double GetSalePrice(NativeHandle<ICaldafenOrderProductParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenOrderProductParam_GetSalePrice(self);
			}

			public static void SetSalePrice(NativeHandle<ICaldafenOrderProductParamRaw> self, double val) {
				IAPInteropV2.Caldafen_ICaldafenOrderProductParam_SetSalePrice(self, val);
			}

			public static int GetQuantity(NativeHandle<ICaldafenOrderProductParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenOrderProductParam_GetQuantity(self);
			}

			public static void SetQuantity(NativeHandle<ICaldafenOrderProductParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenOrderProductParam_SetQuantity(self, val);
			}
		}

		public struct ICaldafenPurchaseParamRaw {
			public static ECaldafenPurchaseOperation GetOperation(NativeHandle<ICaldafenPurchaseParamRaw> self) {
				return (ECaldafenPurchaseOperation)IAPInteropV2.Caldafen_ICaldafenPurchaseParam_GetOperation(self);
			}

			/// <summary>
			/// The enum is cast to int for the call, so any enum value, named or not, is sent as
			/// its number.
			/// </summary>
			public static void SetOperation(NativeHandle<ICaldafenPurchaseParamRaw> self, ECaldafenPurchaseOperation val) {
				IAPInteropV2.Caldafen_ICaldafenPurchaseParam_SetOperation(self, (int)val);
			}

			public static ECaldafenWebViewMode GetWebViewMode(NativeHandle<ICaldafenPurchaseParamRaw> self) {
				return (ECaldafenWebViewMode)IAPInteropV2.Caldafen_ICaldafenPurchaseParam_GetWebViewMode(self);
			}

			public static void SetWebViewMode(NativeHandle<ICaldafenPurchaseParamRaw> self, ECaldafenWebViewMode val) {
				IAPInteropV2.Caldafen_ICaldafenPurchaseParam_SetWebViewMode(self, (int)val);
			}

			public static int GetWebViewPosX(NativeHandle<ICaldafenPurchaseParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchaseParam_GetWebViewPosX(self);
			}

			public static void SetWebViewPosX(NativeHandle<ICaldafenPurchaseParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenPurchaseParam_SetWebViewPosX(self, val);
			}

			public static int GetWebViewPosY(NativeHandle<ICaldafenPurchaseParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchaseParam_GetWebViewPosY(self);
			}

			public static void SetWebViewPosY(NativeHandle<ICaldafenPurchaseParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenPurchaseParam_SetWebViewPosY(self, val);
			}

			public static int GetWebViewWidth(NativeHandle<ICaldafenPurchaseParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchaseParam_GetWebViewWidth(self);
			}

			public static void SetWebViewWidth(NativeHandle<ICaldafenPurchaseParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenPurchaseParam_SetWebViewWidth(self, val);
			}

			public static int GetWebViewHeight(NativeHandle<ICaldafenPurchaseParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenPurchaseParam_GetWebViewHeight(self);
			}

			public static void SetWebViewHeight(NativeHandle<ICaldafenPurchaseParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenPurchaseParam_SetWebViewHeight(self, val);
			}
		}

		public struct ICaldafenStartPurchaseParamRaw {
			public static IntPtr GetProducts(NativeHandle<ICaldafenStartPurchaseParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_GetProducts(self);
			}

			public static uint GetProductsCount(NativeHandle<ICaldafenStartPurchaseParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_GetProductsCount(self);
			}

			/// <summary>
			/// Needs an already built native array pointer and its element count. A count larger
			/// than the array would let the native side read past its end.
			/// </summary>
			public static void SetProducts(NativeHandle<ICaldafenStartPurchaseParamRaw> self, IntPtr products, uint count) {
				IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_SetProducts(self, products, count);
			}

			public static IntPtr GetPurchaseParam(NativeHandle<ICaldafenStartPurchaseParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_GetPurchaseParam(self);
			}

			/// <summary>
			/// Takes a typed handle rather than a raw pointer, so only a purchase param handle can
			/// be attached. It is converted to IntPtr for the call.
			/// </summary>
			public static void SetPurchaseParam(NativeHandle<ICaldafenStartPurchaseParamRaw> self, NativeHandle<ICaldafenPurchaseParamRaw> param) {
				IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_SetPurchaseParam(self, param);
			}

			public static string GetServiceTxnNo(NativeHandle<ICaldafenStartPurchaseParamRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_GetServiceTxnNo(self));
			}

			/// <summary>
			/// Marshalled as a UTF-16 string for the call, the same as SetExtraData below.
			/// </summary>
			public static void SetServiceTxnNo(NativeHandle<ICaldafenStartPurchaseParamRaw> self, string val) {
				IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_SetServiceTxnNo(self, val);
			}

			public static string GetExtraData(NativeHandle<ICaldafenStartPurchaseParamRaw> self) {
				return IAPInteropV2.Str(IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_GetExtraData(self));
			}

			public static void SetExtraData(NativeHandle<ICaldafenStartPurchaseParamRaw> self, string val) {
				IAPInteropV2.Caldafen_ICaldafenStartPurchaseParam_SetExtraData(self, val);
			}
		}

		public struct ICaldafenFetchTermsAgreementParamRaw {
			public static ECaldafenTermsOperation GetOperation(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self) {
				return (ECaldafenTermsOperation)IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_GetOperation(self);
			}

			/// <summary>
			/// The terms operation enum is cast to int, as with the purchase operation setter.
			/// </summary>
			public static void SetOperation(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self, ECaldafenTermsOperation val) {
				IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_SetOperation(self, (int)val);
			}

			public static ECaldafenWebViewMode GetWebViewMode(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self) {
				return (ECaldafenWebViewMode)IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewMode(self);
			}

			public static void SetWebViewMode(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self, ECaldafenWebViewMode val) {
				IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewMode(self, (int)val);
			}

			public static int GetWebViewPosX(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewPosX(self);
			}

			public static void SetWebViewPosX(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewPosX(self, val);
			}

			public static int GetWebViewPosY(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewPosY(self);
			}

			public static void SetWebViewPosY(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewPosY(self, val);
			}

			public static int GetWebViewWidth(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewWidth(self);
			}

			public static void SetWebViewWidth(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewWidth(self, val);
			}

			public static int GetWebViewHeight(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_GetWebViewHeight(self);
			}

			public static void SetWebViewHeight(NativeHandle<ICaldafenFetchTermsAgreementParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenFetchTermsAgreementParam_SetWebViewHeight(self, val);
			}
		}

		public struct ICaldafenWithdrawGameParamRaw {
			public static ECaldafenWebViewMode GetWebViewMode(NativeHandle<ICaldafenWithdrawGameParamRaw> self) {
				return (ECaldafenWebViewMode)IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_GetWebViewMode(self);
			}

			public static void SetWebViewMode(NativeHandle<ICaldafenWithdrawGameParamRaw> self, ECaldafenWebViewMode val) {
				IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_SetWebViewMode(self, (int)val);
			}

			public static int GetWebViewPosX(NativeHandle<ICaldafenWithdrawGameParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_GetWebViewPosX(self);
			}

			public static void SetWebViewPosX(NativeHandle<ICaldafenWithdrawGameParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_SetWebViewPosX(self, val);
			}

			public static int GetWebViewPosY(NativeHandle<ICaldafenWithdrawGameParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_GetWebViewPosY(self);
			}

			public static void SetWebViewPosY(NativeHandle<ICaldafenWithdrawGameParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_SetWebViewPosY(self, val);
			}

			public static int GetWebViewWidth(NativeHandle<ICaldafenWithdrawGameParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_GetWebViewWidth(self);
			}

			public static void SetWebViewWidth(NativeHandle<ICaldafenWithdrawGameParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_SetWebViewWidth(self, val);
			}

			public static int GetWebViewHeight(NativeHandle<ICaldafenWithdrawGameParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_GetWebViewHeight(self);
			}

			public static void SetWebViewHeight(NativeHandle<ICaldafenWithdrawGameParamRaw> self, int val) {
				IAPInteropV2.Caldafen_ICaldafenWithdrawGameParam_SetWebViewHeight(self, val);
			}
		}

		public struct ICaldafenConfirmPurchaseParamRaw {
			public static long GetTxnMasterNo(NativeHandle<ICaldafenConfirmPurchaseParamRaw> self) {
				return IAPInteropV2.Caldafen_ICaldafenConfirmPurchaseParam_GetTxnMasterNo(self);
			}

			/// <summary>
			/// Writes the master number into the confirm param. No value is checked or looked up on
			/// the managed side.
			/// </summary>
			public static void SetTxnMasterNo(NativeHandle<ICaldafenConfirmPurchaseParamRaw> self, long val) {
				IAPInteropV2.Caldafen_ICaldafenConfirmPurchaseParam_SetTxnMasterNo(self, val);
			}
		}

		/// <summary>
		/// Allocates a native param of the given kind through Caldafen_CreateParam, passing the
		/// kind as its int value, and wraps the returned pointer in a handle typed as T. Kind and T
		/// are not checked against each other, so pairing a Raw type with a kind meant for another
		/// param compiles and yields a mistyped handle.
		/// </summary>
		public static NativeHandle<T> CreateParamAs<T>(ECaldafenIAPTypeKind kind) where T : struct {
			return new NativeHandle<T>(BaseInteropV2.Caldafen_CreateParam((int)kind));
		}

		/// <summary>
		/// UnmanagedFunctionPointer with Cdecl makes the function pointers made from these
		/// delegates match the native callback convention. Every delegate here takes the callback
		/// result pointer first and a payload pointer second.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnConfirmPurchaseCallbackRaw(IntPtr callbackResult, IntPtr outcome);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnFetchInventoryCallbackRaw(IntPtr callbackResult, IntPtr list);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnFetchProductsCallbackRaw(IntPtr callbackResult, IntPtr list);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnFetchShopCategoriesCallbackRaw(IntPtr callbackResult, IntPtr list);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnFetchTermsAgreementCallbackRaw(IntPtr callbackResult, IntPtr outcome);

		/// <summary>
		/// The second argument is named reserved, and OnIAPPopupDestroyNativeImpl never reads it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnIAPPopupDestroyCallbackRaw(IntPtr callbackResult, IntPtr reserved);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnStartPurchaseCallbackRaw(IntPtr callbackResult, IntPtr outcome);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OnWithdrawGameCallbackRaw(IntPtr callbackResult, IntPtr outcome);

	}
}
