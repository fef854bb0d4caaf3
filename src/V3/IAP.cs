/*
 * Wraps the native in-app purchase calls for managed callers. It declares the enums, mutable input
 * structs, read-only result structs, list views and callback delegates. Its public static methods
 * turn those inputs into native parameter handles and then call the matching IAPInteropV2 entry. A
 * non-null callback is wrapped, and the native call receives a static raw callback plus the
 * wrapper's CallerIdentifier instead of the delegate itself. If building or calling throws, the
 * method disposes its wrappers and invokes the delegate directly with an error result made from
 * the exception and a default outcome. Parameter handles are destroyed in finally blocks as soon
 * as the native call returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Runtime.InteropServices;

using Caldafen.PCSDK.Interop;


namespace Caldafen.PCSDK.V3
{
  /// <summary>
  /// Holds every IAP type and entry point but no fields. Each call therefore builds, uses and
  /// destroys its own native parameters, and nothing in this class carries over from one call to
  /// the next.
  /// </summary>
  public static class IAP
  {

    #region ECaldafenIAPTypeKind

    /// <summary>
    /// Passed to IAPInteropV2.CreateParamAs together with the raw type it should return. The
    /// methods in this class pass only the parameter kinds numbered 2500 and up; they never pass
    /// Invalid, Max, or the outcome and list kinds.
    /// </summary>
    public enum ECaldafenIAPTypeKind {
      k_ECaldafenIAPTypeKind_Invalid = -1,
      k_ECaldafenIAPTypeKind_ShopCategory = 2000,
      k_ECaldafenIAPTypeKind_Product = 2001,
      k_ECaldafenIAPTypeKind_StartPurchaseOutcome = 2002,
      k_ECaldafenIAPTypeKind_PurchasedProduct = 2003,
      k_ECaldafenIAPTypeKind_ChargeInfo = 2004,
      k_ECaldafenIAPTypeKind_InventoryItem = 2005,
      k_ECaldafenIAPTypeKind_ConfirmPurchaseOutcome = 2008,
      k_ECaldafenIAPTypeKind_WithdrawGameOutcome = 2009,
      k_ECaldafenIAPTypeKind_TermsAgreementOutcome = 2010,
      k_ECaldafenIAPTypeKind_ShopCategoryList = 2011,
      k_ECaldafenIAPTypeKind_ProductList = 2012,
      k_ECaldafenIAPTypeKind_InventoryList = 2013,
      k_ECaldafenIAPTypeKind_FetchProductsParam = 2500,
      k_ECaldafenIAPTypeKind_OrderProductParam = 2501,
      k_ECaldafenIAPTypeKind_PurchaseParam = 2502,
      k_ECaldafenIAPTypeKind_StartPurchaseParam = 2503,
      k_ECaldafenIAPTypeKind_FetchTermsAgreementParam = 2504,
      k_ECaldafenIAPTypeKind_WithdrawGameParam = 2506,
      k_ECaldafenIAPTypeKind_ConfirmPurchaseParam = 2507,
      /// <summary>
      /// Neither Invalid nor Max is used by any method here, so new kinds must be added between
      /// them with values that do not collide with the existing ones.
      /// </summary>
      k_ECaldafenIAPTypeKind_Max = int.MaxValue,
    }
    #endregion

    #region ECaldafenIAPMethodCode

    /// <summary>
    /// Identifies the failing operation in error results built on the managed side. Each catch
    /// block converts its code with Convert.ToUInt32, so a FetchProducts failure is tagged 2001.
    /// The same numbers mean other things in ECaldafenIAPTypeKind, where 2001 is Product, so the
    /// two enums must not be mixed.
    /// </summary>
    public enum ECaldafenIAPMethodCode {
      k_ECaldafenIAPMethodCode_Invalid = -1,
      k_ECaldafenIAPMethodCode_FetchShopCategories = 2000,
      k_ECaldafenIAPMethodCode_FetchProducts = 2001,
      k_ECaldafenIAPMethodCode_StartPurchase = 2002,
      k_ECaldafenIAPMethodCode_ConfirmPurchase = 2003,
      k_ECaldafenIAPMethodCode_FetchInventory = 2004,
      k_ECaldafenIAPMethodCode_FetchTermsAgreement = 2005,
      k_ECaldafenIAPMethodCode_WithdrawGame = 2006,
      k_ECaldafenIAPMethodCode_Max = int.MaxValue,
    }

    #endregion

    #region ECaldafenProductTypeCode

    /// <summary>
    /// Stored in ICaldafenProduct.ProductTypeCode. None has the value 0, so
    /// default(ICaldafenProduct) reports None.
    /// </summary>
    public enum ECaldafenProductTypeCode {
      k_ECaldafenProductTypeCode_None = 0,
      k_ECaldafenProductTypeCode_IndiePackageGameItem = 1,
      k_ECaldafenProductTypeCode_InGameItem = 2,
      k_ECaldafenProductTypeCode_PackageItem = 3,
      k_ECaldafenProductTypeCode_Max = int.MaxValue,
    }
    #endregion

    #region ECaldafenDiscountType

    /// <summary>
    /// Stored in ICaldafenProduct.DiscountType next to DiscountTypeValue. None is 0 and is what a
    /// default product carries.
    /// </summary>
    public enum ECaldafenDiscountType {
      k_ECaldafenDiscountType_None = 0,
      k_ECaldafenDiscountType_FixedRate = 1,
      k_ECaldafenDiscountType_FlatRate = 2,
      k_ECaldafenDiscountType_Max = int.MaxValue,
    }
    #endregion

    #region ECaldafenPurchaseLimitTypeCode

    /// <summary>
    /// Stored in ICaldafenProduct.PurchaseLimitTypeCode beside PurchaseLimitCount. The zero-valued
    /// None is the default and is a different value from Unlimited, which is 1.
    /// </summary>
    public enum ECaldafenPurchaseLimitTypeCode {
      k_ECaldafenPurchaseLimitTypeCode_None = 0,
      k_ECaldafenPurchaseLimitTypeCode_Unlimited = 1,
      k_ECaldafenPurchaseLimitTypeCode_Member = 2,
      k_ECaldafenPurchaseLimitTypeCode_Character = 3,
      k_ECaldafenPurchaseLimitTypeCode_Max = int.MaxValue,
    }
    #endregion

    #region ECaldafenPurchaseProgress

    /// <summary>
    /// Returned in ICaldafenStartPurchaseOutcome.PurchaseProgress. The default outcome passed to
    /// the callback on the managed error path reports None here.
    /// </summary>
    public enum ECaldafenPurchaseProgress {
      k_ECaldafenPurchaseProgress_None = 0,
      k_ECaldafenPurchaseProgress_NeedPaymentWindow = 1,
      k_ECaldafenPurchaseProgress_NotNeedPaymentWindow = 2,
      k_ECaldafenPurchaseProgress_Max = int.MaxValue,
    }
    #endregion

    #region ECaldafenPurchaseOperation

    /// <summary>
    /// Set by the caller in ICaldafenPurchaseParam.Operation and forwarded unchanged through
    /// SetOperation. A purchase parameter struct left unset sends Default, which is 0.
    /// </summary>
    public enum ECaldafenPurchaseOperation {
      k_ECaldafenPurchaseOperation_Default = 0,
      k_ECaldafenPurchaseOperation_WithWebView = 1,
      k_ECaldafenPurchaseOperation_WithWebViewAndConfirmResult = 2,
      k_ECaldafenPurchaseOperation_Max = int.MaxValue,
    }
    #endregion

    #region ECaldafenTermsOperation

    /// <summary>
    /// Plays the same role as ECaldafenPurchaseOperation but for ICaldafenFetchTermsAgreementParam,
    /// and it has no confirm-result variant.
    /// </summary>
    public enum ECaldafenTermsOperation {
      k_ECaldafenTermsOperation_Default = 0,
      k_ECaldafenTermsOperation_WithWebView = 1,
      k_ECaldafenTermsOperation_Max = int.MaxValue,
    }
    #endregion

    #region (managed) ICaldafenFetchProductsParam

    /// <summary>
    /// Input for Caldafen_FetchProducts, which BuildFetchProductParamHandle copies field by field
    /// into a native handle. A null CategoryId is sent as an empty string, and the unsigned page
    /// fields cannot carry negative values.
    /// </summary>
    public struct ICaldafenFetchProductsParam
    {
      public string CategoryId { get; set; }
      public uint PageIndex { get; set; }
      public uint PageSize { get; set; }
    }
    #endregion

    #region (managed) ICaldafenFetchTermsAgreementParam

    /// <summary>
    /// Input for Caldafen_FetchTermsAgreement. BuildTermsParamHandle forwards all six properties
    /// without checking or clamping them, so an unset struct sends zero position, zero size and the
    /// zero values of both enums.
    /// </summary>
    public struct ICaldafenFetchTermsAgreementParam
    {
      public IAP.ECaldafenTermsOperation Operation { get; set; }
      public Caldafen.PCSDK.V3.Base.ECaldafenWebViewMode WebViewMode { get; set; }

      public int WebViewPosX { get; set; }

      public int WebViewPosY { get; set; }

      public int WebViewWidth { get; set; }

      public int WebViewHeight { get; set; }
    }
    #endregion

    #region (managed) ICaldafenWithdrawGameParam

    /// <summary>
    /// Like the terms parameter but without an Operation. BuildWithdrawGameParamHandle forwards the
    /// web view mode and the four geometry values unchanged.
    /// </summary>
    public struct ICaldafenWithdrawGameParam
    {
      public Caldafen.PCSDK.V3.Base.ECaldafenWebViewMode WebViewMode { get; set; }

      public int WebViewPosX { get; set; }

      public int WebViewPosY { get; set; }

      public int WebViewWidth { get; set; }

      public int WebViewHeight { get; set; }
    }
    #endregion

    #region (managed) ICaldafenOrderProductParam

    /// <summary>
    /// One line of an order. Each entry becomes its own native handle in Caldafen_StartPurchase.
    /// </summary>
    public struct ICaldafenOrderProductParam
    {
      /// <summary>
      /// Each field goes to its own setter on the native order handle with no range check, so a
      /// zero or negative Quantity or SalePrice reaches the native side exactly as given.
      /// </summary>
      public long ProductId { get; set; }
      public double SalePrice { get; set; }
      public int Quantity { get; set; }
    }
    #endregion

    #region (managed) ICaldafenPurchaseParam

    /// <summary>
    /// Window settings for the purchase. Caldafen_StartPurchase builds a separate native handle
    /// from this struct and attaches it to the start-purchase handle through SetPurchaseParam.
    /// </summary>
    public struct ICaldafenPurchaseParam
    {
      public IAP.ECaldafenPurchaseOperation Operation { get; set; }
      public Caldafen.PCSDK.V3.Base.ECaldafenWebViewMode WebViewMode { get; set; }

      public int WebViewPosX { get; set; }

      public int WebViewPosY { get; set; }

      public int WebViewWidth { get; set; }

      public int WebViewHeight { get; set; }
    }
    #endregion

    #region (managed) ICaldafenStartPurchaseParam

    /// <summary>
    /// Full input for Caldafen_StartPurchase. A null Products array is treated as empty, and a null
    /// ServiceTxnNo or ExtraData is sent as an empty string.
    /// </summary>
    public struct ICaldafenStartPurchaseParam
    {
      /// <summary>
      /// The array is read once, inside the call. Its values are copied into native handles that
      /// are destroyed before the method returns, so later changes to the array do not affect that
      /// purchase.
      /// </summary>
      public IAP.ICaldafenOrderProductParam[] Products { get; set; }
      public IAP.ICaldafenPurchaseParam PurchaseParam { get; set; }
      public string ServiceTxnNo { get; set; }
      public string ExtraData { get; set; }
    }
    #endregion

    #region (managed) ICaldafenConfirmPurchaseParam

    /// <summary>
    /// Input for Caldafen_ConfirmPurchase. Its single field is copied into a native handle with
    /// SetTxnMasterNo and is not checked, so zero is sent as zero.
    /// </summary>
    public struct ICaldafenConfirmPurchaseParam
    {
      public long TxnMasterNo { get; set; }
    }
    #endregion

    #region (managed) ICaldafenShopCategory

    /// <summary>
    /// Immutable category record exposed through ICaldafenShopCategoryList. A default instance has
    /// null strings and zero numbers.
    /// </summary>
    public readonly struct ICaldafenShopCategory
    {
      public string CategoryId { get; }
      public string CategoryParentId { get; }
      public int CategoryDisplayNo { get; }
      public string CategoryName { get; }
      public int CategoryDepth { get; }

      public ICaldafenShopCategory(
          string categoryId,
          string categoryParentId,
          int categoryDisplayNo,
          string categoryName,
          int categoryDepth)
      {
        this.CategoryId = categoryId;
        this.CategoryParentId = categoryParentId;
        this.CategoryDisplayNo = categoryDisplayNo;
        this.CategoryName = categoryName;
        this.CategoryDepth = categoryDepth;
      }

      /// <summary>
      /// Puts each field on its own line. Null strings print as empty text, because both string
      /// concatenation and interpolation render null as empty.
      /// </summary>
      public override string ToString()
      {
        return "ICaldafenShopCategory[CategoryId=" + this.CategoryId + ",\n"
                        + "CategoryParentId=" + this.CategoryParentId + ",\n"
                        + $"CategoryDisplayNo={this.CategoryDisplayNo},\nCategoryName={this.CategoryName},\nCategoryDepth={this.CategoryDepth}]";
            }
    }
    #endregion

    #region (managed) ICaldafenProduct

    /// <summary>
    /// Immutable product record returned through ICaldafenProductList. The numeric and string
    /// prices are stored side by side and are not derived from one another here, and the date
    /// fields are plain longs that nothing in this class interprets.
    /// </summary>
    public readonly struct ICaldafenProduct
    {
      public long ProductId { get; }
      public string InserviceItemId { get; }
      public string ProductName { get; }
      public string ProductDescription { get; }
      public int Quantity { get; }
      public IAP.ECaldafenProductTypeCode ProductTypeCode { get; }
      public string CategoryId { get; }
      public string CategoryName { get; }
      public string CurrencyCode { get; }
      public double Price { get; }
      public double DisplayPrice { get; }
      public string StrDisplayPrice { get; }
      public double SalePrice { get; }
      public double DisplaySalePrice { get; }
      public string StrDisplaySalePrice { get; }
      /// <summary>
      /// IsDiscounted is stored independently of DiscountType and the discount dates; this struct
      /// does nothing to keep them consistent.
      /// </summary>
      public bool IsDiscounted { get; }
      public IAP.ECaldafenDiscountType DiscountType { get; }
      public int DiscountTypeValue { get; }
      public long DiscountStartDate { get; }
      public long DiscountEndDate { get; }
      public int TotalQuantity { get; }
      public int MemberQuantity { get; }
      public int GuidQuantity { get; }
      public string ThumbnailUrl { get; }
      public bool IsWithdrawable { get; }
      public bool HasPurchased { get; }
      public IAP.ECaldafenPurchaseLimitTypeCode PurchaseLimitTypeCode { get; }
      public int PurchaseLimitCount { get; }
      public int SaleLimitCount { get; }
      public long SalesStartDate { get; }
      public long SalesEndDate { get; }
      /// <summary>
      /// The only short field in the record; no enum in this class decodes its values.
      /// </summary>
      public short PurchaseAvailabilityCode { get; }

      /// <summary>
      /// Takes all 32 values positionally, in property order. Several neighbours share a type, such
      /// as price and displayPrice, salePrice and displaySalePrice, and the start and end dates, so
      /// swapped arguments compile without error and must be checked by eye.
      /// </summary>
      public ICaldafenProduct(
          long productId,
          string inserviceItemId,
          string productName,
          string productDescription,
          int quantity,
          IAP.ECaldafenProductTypeCode productTypeCode,
          string categoryId,
          string categoryName,
          string currencyCode,
          double price,
          double displayPrice,
          string strDisplayPrice,
          double salePrice,
          double displaySalePrice,
          string strDisplaySalePrice,
          bool isDiscounted,
          IAP.ECaldafenDiscountType discountType,
          int discountTypeValue,
          long discountStartDate,
          long discountEndDate,
          int totalQuantity,
          int memberQuantity,
          int guidQuantity,
          string thumbnailUrl,
          bool isWithdrawable,
          bool hasPurchased,
          IAP.ECaldafenPurchaseLimitTypeCode purchaseLimitTypeCode,
          int purchaseLimitCount,
          int saleLimitCount,
          long salesStartDate,
          long salesEndDate,
          short purchaseAvailabilityCode)
      {
        this.ProductId = productId;
        this.InserviceItemId = inserviceItemId;
        this.ProductName = productName;
        this.ProductDescription = productDescription;
        this.Quantity = quantity;
        this.ProductTypeCode = productTypeCode;
        this.CategoryId = categoryId;
        this.CategoryName = categoryName;
        this.CurrencyCode = currencyCode;
        this.Price = price;
        this.DisplayPrice = displayPrice;
        this.StrDisplayPrice = strDisplayPrice;
        this.SalePrice = salePrice;
        this.DisplaySalePrice = displaySalePrice;
        this.StrDisplaySalePrice = strDisplaySalePrice;
        this.IsDiscounted = isDiscounted;
        this.DiscountType = discountType;
        this.DiscountTypeValue = discountTypeValue;
        this.DiscountStartDate = discountStartDate;
        this.DiscountEndDate = discountEndDate;
        this.TotalQuantity = totalQuantity;
        this.MemberQuantity = memberQuantity;
        this.GuidQuantity = guidQuantity;
        this.ThumbnailUrl = thumbnailUrl;
        this.IsWithdrawable = isWithdrawable;
        this.HasPurchased = hasPurchased;
        this.PurchaseLimitTypeCode = purchaseLimitTypeCode;
        this.PurchaseLimitCount = purchaseLimitCount;
        this.SaleLimitCount = saleLimitCount;
        this.SalesStartDate = salesStartDate;
        this.SalesEndDate = salesEndDate;
        this.PurchaseAvailabilityCode = purchaseAvailabilityCode;
      }

      /// <summary>
      /// Lists every property on its own line. Doubles are formatted through interpolation, which
      /// uses the current culture, so the decimal separator can differ between machines.
      /// </summary>
      public override string ToString()
      {
        return $"ICaldafenProduct[ProductId={this.ProductId},\nInserviceItemId={this.InserviceItemId},\nProductName={this.ProductName},\n"
                        + $"ProductDescription={this.ProductDescription},\nQuantity={this.Quantity},\nProductTypeCode={this.ProductTypeCode},\n"
                        + $"CategoryId={this.CategoryId},\nCategoryName={this.CategoryName},\nCurrencyCode={this.CurrencyCode},\n"
                        + $"Price={this.Price},\nDisplayPrice={this.DisplayPrice},\nStrDisplayPrice={this.StrDisplayPrice},\n"
                        + $"SalePrice={this.SalePrice},\nDisplaySalePrice={this.DisplaySalePrice},\nStrDisplaySalePrice={this.StrDisplaySalePrice},\n"
                        + $"IsDiscounted={this.IsDiscounted},\nDiscountType={this.DiscountType},\nDiscountTypeValue={this.DiscountTypeValue},\n"
                        + $"DiscountStartDate={this.DiscountStartDate},\nDiscountEndDate={this.DiscountEndDate},\n"
                        + $"TotalQuantity={this.TotalQuantity},\nMemberQuantity={this.MemberQuantity},\nGuidQuantity={this.GuidQuantity},\n"
                        + $"ThumbnailUrl={this.ThumbnailUrl},\nIsWithdrawable={this.IsWithdrawable},\nHasPurchased={this.HasPurchased},\n"
                        + $"PurchaseLimitTypeCode={this.PurchaseLimitTypeCode},\nPurchaseLimitCount={this.PurchaseLimitCount},\nSaleLimitCount={this.SaleLimitCount},\n"
                        + $"SalesStartDate={this.SalesStartDate},\nSalesEndDate={this.SalesEndDate},\nPurchaseAvailabilityCode={this.PurchaseAvailabilityCode}]";
            }
    }
    #endregion

    #region (managed) ICaldafenPurchasedProduct

    /// <summary>
    /// One purchased line, used by both ICaldafenStartPurchaseOutcome and
    /// ICaldafenConfirmPurchaseOutcome. The constructor parameter txnDtlNo fills TxnDetailNo.
    /// </summary>
    public readonly struct ICaldafenPurchasedProduct
    {
      public long TxnDetailNo { get; }
      public long ProductId { get; }
      public string CategoryId { get; }
      public int TotalQuantity { get; }
      public int MemberQuantity { get; }
      public int GuidQuantity { get; }

      /// <summary>
      /// Parameters follow the property order one to one. The three int quantities sit next to each
      /// other, so their order must match at every call site.
      /// </summary>
      public ICaldafenPurchasedProduct(
          long txnDtlNo,
          long productId,
          string categoryId,
          int totalQuantity,
          int memberQuantity,
          int guidQuantity)
      {
        this.TxnDetailNo = txnDtlNo;
        this.ProductId = productId;
        this.CategoryId = categoryId;
        this.TotalQuantity = totalQuantity;
        this.MemberQuantity = memberQuantity;
        this.GuidQuantity = guidQuantity;
      }

      public override string ToString()
      {
        return $"ICaldafenPurchasedProduct[TxnDetailNo={this.TxnDetailNo},\nProductId={this.ProductId},\nCategoryId={this.CategoryId},\n"
                        + $"TotalQuantity={this.TotalQuantity},\nMemberQuantity={this.MemberQuantity},\nGuidQuantity={this.GuidQuantity}]";
            }
    }
    #endregion

    #region (managed) ICaldafenChargeInfo

    /// <summary>
    /// Charge line carried in both purchase outcomes. ChargeType is a raw int whose label travels
    /// in ChargeTypeName, and no enum here maps it.
    /// </summary>
    public readonly struct ICaldafenChargeInfo
    {
      public double ChargeDeductVal { get; }
      public double ChargeDisplayDeductVal { get; }
      public int ChargeType { get; }
      public string ChargeTypeName { get; }

      public ICaldafenChargeInfo(
          double chargeDeductVal,
          double chargeDisplayDeductVal,
          int chargeType,
          string chargeTypeName)
      {
        this.ChargeDeductVal = chargeDeductVal;
        this.ChargeDisplayDeductVal = chargeDisplayDeductVal;
        this.ChargeType = chargeType;
        this.ChargeTypeName = chargeTypeName;
      }

      public override string ToString()
      {
        return $"ICaldafenChargeInfo[ChargeDeductVal={this.ChargeDeductVal},\nChargeDisplayDeductVal={this.ChargeDisplayDeductVal},\n"
                        + $"ChargeType={this.ChargeType},\nChargeTypeName={this.ChargeTypeName}]";
            }
    }
    #endregion

    #region (managed) ICaldafenStartPurchaseOutcome

    /// <summary>
    /// Result of starting a purchase. TxnMasterNo is the value that ICaldafenConfirmPurchaseParam
    /// expects. On a failed call all fields hold their default values, so the arrays are null.
    /// </summary>
    public readonly struct ICaldafenStartPurchaseOutcome
    {
      public long TxnMasterNo { get; }
      /// <summary>
      /// Each PurchasedProducts entry also carries a TxnDetailNo. This struct stores the two arrays
      /// as given and does not relate them to each other.
      /// </summary>
      public long[] TxnDetailNos { get; }
      public string TempPaymentUrl { get; }
      public IAP.ECaldafenPurchaseProgress PurchaseProgress { get; }
      public bool IsPurchased { get; }
      public string ExtraData { get; }
      public IAP.ICaldafenPurchasedProduct[] PurchasedProducts { get; }
      public IAP.ICaldafenChargeInfo[] ChargeInfos { get; }
      /// <summary>
      /// The start, terms and withdraw outcomes all have this flag, and each of their entry methods
      /// also accepts an OnIAPPopupDestroyCallback.
      /// </summary>
      public bool IsPopupCreated { get; }

      public ICaldafenStartPurchaseOutcome(
          long txnMstNo,
          long[] txnDtlNos,
          string tempPaymentUrl,
          IAP.ECaldafenPurchaseProgress purchaseProgress,
          bool isPurchased,
          string extraData,
          IAP.ICaldafenPurchasedProduct[] purchasedProducts,
          IAP.ICaldafenChargeInfo[] chargeInfos,
          bool isPopupCreated)
      {
        this.TxnMasterNo = txnMstNo;
        this.TxnDetailNos = txnDtlNos;
        this.TempPaymentUrl = tempPaymentUrl;
        this.PurchaseProgress = purchaseProgress;
        this.IsPurchased = isPurchased;
        this.ExtraData = extraData;
        this.PurchasedProducts = purchasedProducts;
        this.ChargeInfos = chargeInfos;
        this.IsPopupCreated = isPopupCreated;
      }

      /// <summary>
      /// Prints only the array lengths, using null-conditional access with a fallback of 0. A
      /// default outcome from the error path therefore prints without throwing.
      /// </summary>
      public override string ToString()
      {
        return $"ICaldafenStartPurchaseOutcome[TxnMasterNo={this.TxnMasterNo},\nTxnDetailNos.Length={this.TxnDetailNos?.Length ?? 0},\n"
                        + $"TempPaymentUrl={this.TempPaymentUrl},\nPurchaseProgress={this.PurchaseProgress},\nIsPurchased={this.IsPurchased},\n"
                        + $"ExtraData={this.ExtraData},\nPurchasedProducts.Length={this.PurchasedProducts?.Length ?? 0},\n"
                        + $"ChargeInfos.Length={this.ChargeInfos?.Length ?? 0},\n"
                        + $"IsPopupCreated={this.IsPopupCreated}]";
            }
    }
    #endregion

    #region (managed) ICaldafenConfirmPurchaseOutcome

    /// <summary>
    /// Result of Caldafen_ConfirmPurchase. The managed error path delivers the default value, in
    /// which IsConfirmed is false and both arrays are null.
    /// </summary>
    public readonly struct ICaldafenConfirmPurchaseOutcome
    {
      public bool IsConfirmed { get; }
      public IAP.ICaldafenPurchasedProduct[] PurchasedProducts { get; }
      public IAP.ICaldafenChargeInfo[] ChargeInfos { get; }

      public ICaldafenConfirmPurchaseOutcome(
          bool isConfirmed,
          IAP.ICaldafenPurchasedProduct[] purchasedProducts,
          IAP.ICaldafenChargeInfo[] chargeInfos)
      {
        this.IsConfirmed = isConfirmed;
        this.PurchasedProducts = purchasedProducts;
        this.ChargeInfos = chargeInfos;
      }

      public override string ToString()
      {
        // Applies the same null handling as the start outcome, so missing arrays print as length
        // 0.
        return $"ICaldafenConfirmPurchaseOutcome[IsConfirmed={this.IsConfirmed},\n"
                        + $"PurchasedProducts.Length={this.PurchasedProducts?.Length ?? 0},\n"
                        + $"ChargeInfos.Length={this.ChargeInfos?.Length ?? 0}]";
            }
    }
    #endregion

    #region (managed) ICaldafenWithdrawGameOutcome

    /// <summary>
    /// Result of Caldafen_WithdrawGame. Both flags are false in the default value sent on the
    /// managed error path.
    /// </summary>
    public readonly struct ICaldafenWithdrawGameOutcome
    {
      public bool IsGameWithdrawn { get; }
      public bool IsPopupCreated { get; }

      public ICaldafenWithdrawGameOutcome(
          bool isGameWithdrawn,
          bool isPopupCreated)
      {
        this.IsGameWithdrawn = isGameWithdrawn;
        this.IsPopupCreated = isPopupCreated;
      }

      public override string ToString()
      {
        return $"ICaldafenWithdrawGameOutcome[IsGameWithdrawn={this.IsGameWithdrawn},\nIsPopupCreated={this.IsPopupCreated}]";
            }
    }
    #endregion

    #region (managed) ICaldafenTermsAgreementOutcome

    /// <summary>
    /// Result of Caldafen_FetchTermsAgreement. On the managed error path IsAgreed and
    /// IsPopupCreated are false and Url is null.
    /// </summary>
    public readonly struct ICaldafenTermsAgreementOutcome
    {
      public bool IsAgreed { get; }
      public string Url { get; }
      public bool IsPopupCreated { get; }

      public ICaldafenTermsAgreementOutcome(
          bool isAgreed,
          string url,
          bool isPopupCreated)
      {
        this.IsAgreed = isAgreed;
        this.Url = url;
        this.IsPopupCreated = isPopupCreated;
      }

      public override string ToString()
      {
        return $"ICaldafenTermsAgreementOutcome[IsAgreed={this.IsAgreed},\nUrl={this.Url},\nIsPopupCreated={this.IsPopupCreated}]";
            }
    }
    #endregion

    #region (managed) ICaldafenInventoryItem

    /// <summary>
    /// One owned item from Caldafen_FetchInventory. It keeps both the master and the detail
    /// transaction numbers next to the product data.
    /// </summary>
    public readonly struct ICaldafenInventoryItem
    {
      public long TxnMasterNo { get; }
      public long TxnDetailNo { get; }
      public long ProductId { get; }
      public string InserviceItemId { get; }
      public string ProductName { get; }
      public int Quantity { get; }
      public string ThumbnailUrl { get; }

      public ICaldafenInventoryItem(
          long txnMstNo,
          long txnDtlNo,
          long productId,
          string inserviceItemId,
          string productName,
          int quantity,
          string thumbnailUrl)
      {
        this.TxnMasterNo = txnMstNo;
        this.TxnDetailNo = txnDtlNo;
        this.ProductId = productId;
        this.InserviceItemId = inserviceItemId;
        this.ProductName = productName;
        this.Quantity = quantity;
        this.ThumbnailUrl = thumbnailUrl;
      }

      public override string ToString()
      {
        return $"ICaldafenInventoryItem[TxnMasterNo={this.TxnMasterNo},\nTxnDetailNo={this.TxnDetailNo},\nProductId={this.ProductId},\n"
                        + $"InserviceItemId={this.InserviceItemId},\nProductName={this.ProductName},\nQuantity={this.Quantity},\nThumbnailUrl={this.ThumbnailUrl}]";
            }
    }
    #endregion

    #region (managed) ICaldafenShopCategoryList

    /// <summary>
    /// Read-only list view over a category array. The constructor keeps the array reference it is
    /// given rather than copying it, so the list shares that array with its creator and later
    /// writes to it show through.
    /// </summary>
    public readonly struct ICaldafenShopCategoryList : IReadOnlyList<ICaldafenShopCategory>
    {
      /// <summary>
      /// The only state of the list. It is null in default(ICaldafenShopCategoryList) and whenever
      /// null is passed to the constructor.
      /// </summary>
      private readonly ICaldafenShopCategory[] _items;

      public int Count
      {
        get
        {
          // A null array counts as empty, so default(ICaldafenShopCategoryList), which the error path
          // hands to callbacks, reports a Count of 0.
          if (this._items == null)
          {
            return 0;
          }

          return this._items.Length;
        }
      }

      public ICaldafenShopCategory this[int index]
      {
        get
        {
          // Indexes the array directly. An index outside 0 to Count-1 throws
          // IndexOutOfRangeException, and on a default list, where the array is null, any index
          // throws NullReferenceException.
          return this._items[index];
        }
      }

      /// <summary>
      /// Public and typed as the concrete enumerator, so foreach over the list binds to this method
      /// directly. The two explicit interface versions below forward here for callers that see the
      /// list only through an interface.
      /// </summary>
      public CaldafenReadOnlyArrayEnumerator<ICaldafenShopCategory> GetEnumerator()
      {
        return new CaldafenReadOnlyArrayEnumerator<ICaldafenShopCategory>(this._items);
            }

      System.Collections.Generic.IEnumerator<ICaldafenShopCategory> System.Collections.Generic.IEnumerable<ICaldafenShopCategory>.GetEnumerator()
      {
        return this.GetEnumerator();
            }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
            }

      /// <summary>
      /// Accepts null, which gives the same Count of 0 as the default list.
      /// </summary>
      public ICaldafenShopCategoryList(ICaldafenShopCategory[] items)
      {
        this._items = items;
      }

      public override string ToString()
      {
        return $"ICaldafenShopCategoryList[Count={this.Count}]";
            }
    }
    #endregion

    #region (managed) ICaldafenProductList

    /// <summary>
    /// Same shape as ICaldafenShopCategoryList, over product records. A default value from the
    /// error path reports Count 0, and indexing it throws.
    /// </summary>
    public readonly struct ICaldafenProductList : IReadOnlyList<ICaldafenProduct>
    {
      private readonly ICaldafenProduct[] _items;

      public int Count
      {
        get
        {
          if (this._items == null)
          {
            return 0;
          }

          return this._items.Length;
        }
      }

      public ICaldafenProduct this[int index]
      {
        get
        {
          return this._items[index];
        }
      }

      public CaldafenReadOnlyArrayEnumerator<ICaldafenProduct> GetEnumerator()
      {
        return new CaldafenReadOnlyArrayEnumerator<ICaldafenProduct>(this._items);
            }

      System.Collections.Generic.IEnumerator<ICaldafenProduct> System.Collections.Generic.IEnumerable<ICaldafenProduct>.GetEnumerator()
      {
        return this.GetEnumerator();
            }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
            }

      public ICaldafenProductList(ICaldafenProduct[] items)
      {
        this._items = items;
      }

      public override string ToString()
      {
        return $"ICaldafenProductList[Count={this.Count}]";
            }
    }
    #endregion

    #region (managed) ICaldafenInventoryList

    /// <summary>
    /// Same shape again, over inventory items. The Caldafen_FetchInventory callback receives
    /// default(ICaldafenInventoryList) on the managed error path.
    /// </summary>
    public readonly struct ICaldafenInventoryList : IReadOnlyList<ICaldafenInventoryItem>
    {
      private readonly ICaldafenInventoryItem[] _items;

      public int Count
      {
        get
        {
          if (this._items == null)
          {
            return 0;
          }

          return this._items.Length;
        }
      }

      public ICaldafenInventoryItem this[int index]
      {
        get
        {
          return this._items[index];
        }
      }

      public CaldafenReadOnlyArrayEnumerator<ICaldafenInventoryItem> GetEnumerator()
      {
        return new CaldafenReadOnlyArrayEnumerator<ICaldafenInventoryItem>(this._items);
            }

      System.Collections.Generic.IEnumerator<ICaldafenInventoryItem> System.Collections.Generic.IEnumerable<ICaldafenInventoryItem>.GetEnumerator()
      {
        return this.GetEnumerator();
            }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
            }

      public ICaldafenInventoryList(ICaldafenInventoryItem[] items)
      {
        this._items = items;
      }

      public override string ToString()
      {
        return $"ICaldafenInventoryList[Count={this.Count}]";
            }
    }
    #endregion

    #region Delegates

    /// <summary>
    /// Each callback receives a result object plus an outcome. When a method here reports its own
    /// exception, the outcome is the default value of its type, so read callbackResult before
    /// trusting the outcome.
    /// </summary>
    public delegate void OnConfirmPurchaseCallback(Caldafen.PCSDK.V3.Base.ICaldafenCallbackResult callbackResult, IAP.ICaldafenConfirmPurchaseOutcome outcome);
    public delegate void OnFetchInventoryCallback(Caldafen.PCSDK.V3.Base.ICaldafenCallbackResult callbackResult, IAP.ICaldafenInventoryList list);
    public delegate void OnFetchProductsCallback(Caldafen.PCSDK.V3.Base.ICaldafenCallbackResult callbackResult, IAP.ICaldafenProductList list);
    public delegate void OnFetchShopCategoriesCallback(Caldafen.PCSDK.V3.Base.ICaldafenCallbackResult callbackResult, IAP.ICaldafenShopCategoryList list);
    public delegate void OnFetchTermsAgreementCallback(Caldafen.PCSDK.V3.Base.ICaldafenCallbackResult callbackResult, IAP.ICaldafenTermsAgreementOutcome outcome);
    /// <summary>
    /// Takes no outcome argument. It is registered only together with a finish callback, in
    /// StartPurchase, FetchTermsAgreement and WithdrawGame.
    /// </summary>
    public delegate void OnIAPPopupDestroyCallback(Caldafen.PCSDK.V3.Base.ICaldafenCallbackResult callbackResult);
    public delegate void OnStartPurchaseCallback(Caldafen.PCSDK.V3.Base.ICaldafenCallbackResult callbackResult, IAP.ICaldafenStartPurchaseOutcome outcome);
    public delegate void OnWithdrawGameCallback(Caldafen.PCSDK.V3.Base.ICaldafenCallbackResult callbackResult, IAP.ICaldafenWithdrawGameOutcome outcome);
    #endregion

    /// <summary>
    /// Takes no input, so IntPtr.Zero is passed as the native parameter and there is no handle to
    /// destroy. With a null callback the native call is still made, with a null raw callback and a
    /// zero identifier.
    /// </summary>
    public static void Caldafen_FetchShopCategories(OnFetchShopCategoriesCallback onFinished)
    {
      IAPInteropV2.OnFetchShopCategoriesCallbackWrapper caller = null;
      try
      {
        if (onFinished != null)
        {
          caller = new IAPInteropV2.OnFetchShopCategoriesCallbackWrapper(onFinished);
          IAPInteropV2.Caldafen_FetchShopCategories(IntPtr.Zero, IAPInteropV2.s_onFetchShopCategoriesRaw, caller.CallerIdentifier);
        }
        else
        {
          IAPInteropV2.Caldafen_FetchShopCategories(IntPtr.Zero, null, IntPtr.Zero);
        }
      }
      catch (Exception ex)
      {
        // Reached when creating the wrapper or making the native call throws. The wrapper is
        // disposed first, then the delegate runs synchronously on this thread. An exception thrown
        // by the delegate leaves this method.
        if (caller != null)
        {
          caller.Dispose();
        }

        if (onFinished != null)
        {
          // The error result is tagged with "IAPSDK_NET" and method code 2000. The list is
          // default, so its Count is 0.
          onFinished(
            Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV2("IAPSDK_NET", Convert.ToUInt32(IAP.ECaldafenIAPMethodCode.k_ECaldafenIAPMethodCode_FetchShopCategories), ex),
            default(IAP.ICaldafenShopCategoryList));
        }
      }
    }
    /// <summary>
    /// Builds the fetch parameter handle, calls the native entry, and destroys the handle in
    /// finally whether the call succeeded or threw.
    /// </summary>
    public static void Caldafen_FetchProducts(IAP.ICaldafenFetchProductsParam fetchProductParam, OnFetchProductsCallback onFinished)
    {
      BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenFetchProductsParamRaw> paramAsFetchProductsParam = default(BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenFetchProductsParamRaw>);
      IAPInteropV2.OnFetchProductsCallbackWrapper caller = null;
      try
      {
        // Built inside try, so a failure while creating or filling the handle goes to the catch
        // block and is reported through onFinished instead of escaping.
        paramAsFetchProductsParam = BuildFetchProductParamHandle(fetchProductParam);
        if (onFinished != null)
        {
          caller = new IAPInteropV2.OnFetchProductsCallbackWrapper(onFinished);
          IAPInteropV2.Caldafen_FetchProducts(paramAsFetchProductsParam, IAPInteropV2.s_onFetchProductsRaw, caller.CallerIdentifier);
        }
        else
        {
          IAPInteropV2.Caldafen_FetchProducts(paramAsFetchProductsParam, null, IntPtr.Zero);
        }
        // finally still runs after this return, so the handle is destroyed once the native call
        // has returned, whether or not the callback has fired by then.
        return;

      }
      catch (Exception ex)
      {
        if (caller != null)
        {
          caller.Dispose();
        }

        if (onFinished != null)
        {
          onFinished(
            Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV2("IAPSDK_NET", Convert.ToUInt32(IAP.ECaldafenIAPMethodCode.k_ECaldafenIAPMethodCode_FetchProducts), ex),
            default(IAP.ICaldafenProductList));
        }
        return;

      }
      finally
      {
        // Runs on every path. If the handle was never assigned it still holds its default value,
        // and that value is passed to Destroy as is.
        BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(paramAsFetchProductsParam);
      }
    }
    /// <summary>
    /// Builds a small tree of native handles: one per order line, a pointer buffer listing them, a
    /// purchase-window handle, and the start-purchase handle that references both. It calls native
    /// once, then tears everything down in finally.
    /// </summary>
    public static void Caldafen_StartPurchase(IAP.ICaldafenStartPurchaseParam startPurchaseParam, OnStartPurchaseCallback onFinished, OnIAPPopupDestroyCallback onDestroy)
    {
      BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenStartPurchaseParamRaw> paramAsStartPurchaseParam = default(BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenStartPurchaseParamRaw>);
      BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenPurchaseParamRaw> purchaseParamAsPurchaseParam = default(BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenPurchaseParamRaw>);
      // Allocated before any order handle exists, so finally can walk it even when creation fails
      // partway. Slots not yet filled keep their default handle value.
      BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenOrderProductParamRaw>[] nativeOrderProductParams = null;
      // Stays IntPtr.Zero when there are no products, and finally uses that to decide whether to
      // free it.
      IntPtr nativeOrderProductParamsArray = IntPtr.Zero;
      IAPInteropV2.OnStartPurchaseCallbackWrapper caller = null;
      IAPInteropV2.OnIAPPopupDestroyCallbackWrapper purchaseWindowDtorCallbackWrapper = null;
      try
      {
        // A null Products array becomes an empty one, so the count is 0 and no buffer is allocated
        // later.
        var orderProductParamList = startPurchaseParam.Products ?? Array.Empty<IAP.ICaldafenOrderProductParam>();
        int orderProductParamCount = orderProductParamList.Length;
        nativeOrderProductParams = new BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenOrderProductParamRaw>[orderProductParamCount];
        // Declared here and assigned further down, after all native parameters are built, so the
        // callback choice cannot depend on a half-built state.
        IAP.ICaldafenPurchaseParam purchaseParam;
        IAPInteropV2.OnStartPurchaseCallbackRaw onStartPurchaseRawCallback;
        IAPInteropV2.OnIAPPopupDestroyCallbackRaw onPurchaseWindowDtorRawCallback;
        IntPtr onFinishedCallerIdentifier;
        IntPtr onPurchaseWindowDtorCallerIdentifier;
        // Each order line gets its own handle, filled from the managed struct and stored at the
        // same index, so slot i of the pointer buffer later matches Products[i].
        for (int i = 0; i < orderProductParamCount; ++i)
        {
          var managedOrderProductParam = orderProductParamList[i];
          var orderProductParam = IAPInteropV2.CreateParamAs<IAPInteropV2.ICaldafenOrderProductParamRaw>(IAP.ECaldafenIAPTypeKind.k_ECaldafenIAPTypeKind_OrderProductParam);
          IAPInteropV2.ICaldafenOrderProductParamRaw.SetProductId(orderProductParam, managedOrderProductParam.ProductId);
          IAPInteropV2.ICaldafenOrderProductParamRaw.SetSalePrice(orderProductParam, managedOrderProductParam.SalePrice);
          IAPInteropV2.ICaldafenOrderProductParamRaw.SetQuantity(orderProductParam, managedOrderProductParam.Quantity);
          nativeOrderProductParams[i] = orderProductParam;
        }
        // With zero products this block is skipped, and SetProducts receives IntPtr.Zero with a
        // count of 0.
        if (orderProductParamCount > 0)
        {
          // The buffer holds one pointer-sized slot per product. For example, 3 products on a
          // 64-bit process need 8 * 3 = 24 bytes, written at offsets 0, 8 and 16.
          nativeOrderProductParamsArray = Marshal.AllocHGlobal(IntPtr.Size * orderProductParamCount);
          for (int i = 0; i < orderProductParamCount; ++i)
          {
            // Stores each handle as a raw pointer, which relies on NativeHandle converting to
            // IntPtr.
            Marshal.WriteIntPtr(nativeOrderProductParamsArray, i * IntPtr.Size, nativeOrderProductParams[i]);
          }
        }
        // The window settings get their own handle before the start-purchase handle is created, so
        // it already exists when SetPurchaseParam attaches it.
        purchaseParamAsPurchaseParam = IAPInteropV2.CreateParamAs<IAPInteropV2.ICaldafenPurchaseParamRaw>(IAP.ECaldafenIAPTypeKind.k_ECaldafenIAPTypeKind_PurchaseParam);
        // PurchaseParam is a struct property, so this reads a copy. Defaults apply if the caller
        // never set it.
        purchaseParam = startPurchaseParam.PurchaseParam;
        IAPInteropV2.ICaldafenPurchaseParamRaw.SetOperation(purchaseParamAsPurchaseParam, purchaseParam.Operation);
        IAPInteropV2.ICaldafenPurchaseParamRaw.SetWebViewMode(purchaseParamAsPurchaseParam, purchaseParam.WebViewMode);
        IAPInteropV2.ICaldafenPurchaseParamRaw.SetWebViewPosX(purchaseParamAsPurchaseParam, purchaseParam.WebViewPosX);
        IAPInteropV2.ICaldafenPurchaseParamRaw.SetWebViewPosY(purchaseParamAsPurchaseParam, purchaseParam.WebViewPosY);
        IAPInteropV2.ICaldafenPurchaseParamRaw.SetWebViewWidth(purchaseParamAsPurchaseParam, purchaseParam.WebViewWidth);
        IAPInteropV2.ICaldafenPurchaseParamRaw.SetWebViewHeight(purchaseParamAsPurchaseParam, purchaseParam.WebViewHeight);
        paramAsStartPurchaseParam = IAPInteropV2.CreateParamAs<IAPInteropV2.ICaldafenStartPurchaseParamRaw>(IAP.ECaldafenIAPTypeKind.k_ECaldafenIAPTypeKind_StartPurchaseParam);
        // Passes the buffer together with its length as a uint. The cast cannot go negative
        // because the count comes from an array length.
        IAPInteropV2.ICaldafenStartPurchaseParamRaw.SetProducts(paramAsStartPurchaseParam, nativeOrderProductParamsArray, (uint)orderProductParamCount);
        IAPInteropV2.ICaldafenStartPurchaseParamRaw.SetPurchaseParam(paramAsStartPurchaseParam, purchaseParamAsPurchaseParam);
        // Null strings are replaced with empty ones, so the setters never receive null.
        IAPInteropV2.ICaldafenStartPurchaseParamRaw.SetServiceTxnNo(paramAsStartPurchaseParam, startPurchaseParam.ServiceTxnNo ?? string.Empty);
        IAPInteropV2.ICaldafenStartPurchaseParamRaw.SetExtraData(paramAsStartPurchaseParam, startPurchaseParam.ExtraData ?? string.Empty);
        // Defaults for the case without a callback: when onFinished is null, the native call gets
        // null raw callbacks and zero identifiers for both slots.
        onStartPurchaseRawCallback = null;
        onPurchaseWindowDtorRawCallback = null;
        onFinishedCallerIdentifier = IntPtr.Zero;
        onPurchaseWindowDtorCallerIdentifier = IntPtr.Zero;
        if (onFinished != null)
        {
          caller = new IAPInteropV2.OnStartPurchaseCallbackWrapper(onFinished);
          onStartPurchaseRawCallback = IAPInteropV2.s_onStartPurchaseRaw;
          onFinishedCallerIdentifier = caller.CallerIdentifier;
          // onDestroy is wired up only when onFinished is present. A destroy callback passed
          // alongside a null finish callback is ignored.
          if (onDestroy != null)
          {
            purchaseWindowDtorCallbackWrapper = new IAPInteropV2.OnIAPPopupDestroyCallbackWrapper(onDestroy);
            onPurchaseWindowDtorRawCallback = IAPInteropV2.s_onIAPPopupDestroyRaw;
            onPurchaseWindowDtorCallerIdentifier = purchaseWindowDtorCallbackWrapper.CallerIdentifier;
            // Links the destroy wrapper to the finish wrapper. Both identifiers are also passed to
            // the native call separately.
            caller.PairDestroy(purchaseWindowDtorCallbackWrapper);
          }
        }
        IAPInteropV2.Caldafen_StartPurchase(paramAsStartPurchaseParam, onStartPurchaseRawCallback, onPurchaseWindowDtorRawCallback, onFinishedCallerIdentifier, onPurchaseWindowDtorCallerIdentifier);
        return;

      }
      catch (Exception ex)
      {
        // Either wrapper may already exist when the exception is thrown, so each is disposed if
        // present. The callback then receives a result tagged 2002.
        if (caller != null)
        {
          caller.Dispose();
        }

        if (purchaseWindowDtorCallbackWrapper != null)
        {
          purchaseWindowDtorCallbackWrapper.Dispose();
        }

        if (onFinished != null)
        {
          onFinished(
            Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV2("IAPSDK_NET", Convert.ToUInt32(IAP.ECaldafenIAPMethodCode.k_ECaldafenIAPMethodCode_StartPurchase), ex),
            default(IAP.ICaldafenStartPurchaseOutcome));
        }
        return;

      }
      finally
      {
        // Destroys the start-purchase handle first, then the purchase-window handle and the order
        // handles it referenced, and frees the pointer buffer last. Slots left empty by an early
        // failure are passed to Destroy with their default value.
        BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(paramAsStartPurchaseParam);
        BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(purchaseParamAsPurchaseParam);
        // Null only when the exception came before the handle array was allocated.
        if (nativeOrderProductParams != null)
        {
          for (int i = 0; i < nativeOrderProductParams.Length; ++i)
          {
            BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(nativeOrderProductParams[i]);
          }
        }

        if (nativeOrderProductParamsArray != IntPtr.Zero)
        {
          // Releases the AllocHGlobal block. The handles it pointed to were destroyed just above.
          Marshal.FreeHGlobal(nativeOrderProductParamsArray);
        }
      }
    }
    /// <summary>
    /// Confirms a purchase by its master transaction number, which is typically TxnMasterNo from
    /// ICaldafenStartPurchaseOutcome.
    /// </summary>
    public static void Caldafen_ConfirmPurchase(IAP.ICaldafenConfirmPurchaseParam confirmPurchaseParam, OnConfirmPurchaseCallback onFinished)
    {
      BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenConfirmPurchaseParamRaw> paramAsConfirmPurchaseParam = default(BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenConfirmPurchaseParamRaw>);
      IAPInteropV2.OnConfirmPurchaseCallbackWrapper caller = null;
      try
      {
        // Built inline rather than through a Build helper. A failure here still lands in catch and
        // is reported via onFinished with code 2003.
        paramAsConfirmPurchaseParam = IAPInteropV2.CreateParamAs<IAPInteropV2.ICaldafenConfirmPurchaseParamRaw>(IAP.ECaldafenIAPTypeKind.k_ECaldafenIAPTypeKind_ConfirmPurchaseParam);
        IAPInteropV2.ICaldafenConfirmPurchaseParamRaw.SetTxnMasterNo(paramAsConfirmPurchaseParam, confirmPurchaseParam.TxnMasterNo);
        if (onFinished != null)
        {
          caller = new IAPInteropV2.OnConfirmPurchaseCallbackWrapper(onFinished);
          IAPInteropV2.Caldafen_ConfirmPurchase(paramAsConfirmPurchaseParam, IAPInteropV2.s_onConfirmPurchaseRaw, caller.CallerIdentifier);
        }
        else
        {
          IAPInteropV2.Caldafen_ConfirmPurchase(paramAsConfirmPurchaseParam, null, IntPtr.Zero);
        }
        return;

      }
      catch (Exception ex)
      {
        if (caller != null)
        {
          caller.Dispose();
        }

        if (onFinished != null)
        {
          onFinished(
            Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV2("IAPSDK_NET", Convert.ToUInt32(IAP.ECaldafenIAPMethodCode.k_ECaldafenIAPMethodCode_ConfirmPurchase), ex),
            default(IAP.ICaldafenConfirmPurchaseOutcome));
        }
        return;

      }
      finally
      {
        // Runs after the native call returns on both the success and the failure path, so the
        // handle does not outlive this method.
        BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(paramAsConfirmPurchaseParam);
      }
    }
    /// <summary>
    /// Same pattern as Caldafen_FetchShopCategories: no parameters, IntPtr.Zero as the input, and
    /// no finally because nothing native is allocated here.
    /// </summary>
    public static void Caldafen_FetchInventory(OnFetchInventoryCallback onFinished)
    {
      IAPInteropV2.OnFetchInventoryCallbackWrapper caller = null;
      try
      {
        if (onFinished != null)
        {
          caller = new IAPInteropV2.OnFetchInventoryCallbackWrapper(onFinished);
          IAPInteropV2.Caldafen_FetchInventory(IntPtr.Zero, IAPInteropV2.s_onFetchInventoryRaw, caller.CallerIdentifier);
        }
        else
        {
          IAPInteropV2.Caldafen_FetchInventory(IntPtr.Zero, null, IntPtr.Zero);
        }
      }
      catch (Exception ex)
      {
        // Disposes the wrapper if it was created, then reports method code 2004 with an empty
        // inventory list.
        if (caller != null)
        {
          caller.Dispose();
        }

        if (onFinished != null)
        {
          onFinished(
            Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV2("IAPSDK_NET", Convert.ToUInt32(IAP.ECaldafenIAPMethodCode.k_ECaldafenIAPMethodCode_FetchInventory), ex),
            default(IAP.ICaldafenInventoryList));
        }
      }
    }
    /// <summary>
    /// Opens the terms flow. The raw callback locals start as null and zero, and onDestroy is wired
    /// up only when onFinished is given, exactly as in Caldafen_StartPurchase.
    /// </summary>
    public static void Caldafen_FetchTermsAgreement(IAP.ICaldafenFetchTermsAgreementParam termsParam, OnFetchTermsAgreementCallback onFinished, OnIAPPopupDestroyCallback onDestroy)
    {
      BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw> paramAsTerms = default(BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw>);
      IAPInteropV2.OnFetchTermsAgreementCallbackWrapper caller = null;
      IAPInteropV2.OnIAPPopupDestroyCallbackWrapper termsWindowDtorCallbackWrapper = null;
      try
      {
        // The helper creates and fills the handle. Calling it inside try means a failure while
        // building is reported through onFinished.
        paramAsTerms = BuildTermsParamHandle(termsParam);
        IAPInteropV2.OnFetchTermsAgreementCallbackRaw onFetchTermsRawCallback = null;
        IAPInteropV2.OnIAPPopupDestroyCallbackRaw onTermsWindowDtorRawCallback = null;
        System.IntPtr onFinishedCallerIdentifier = IntPtr.Zero;
        System.IntPtr onTermsWindowDtorCallerIdentifier = IntPtr.Zero;
        if (onFinished != null)
        {
          caller = new IAPInteropV2.OnFetchTermsAgreementCallbackWrapper(onFinished);
          onFetchTermsRawCallback = IAPInteropV2.s_onFetchTermsAgreementRaw;
          onFinishedCallerIdentifier = caller.CallerIdentifier;
          if (onDestroy != null)
          {
            termsWindowDtorCallbackWrapper = new IAPInteropV2.OnIAPPopupDestroyCallbackWrapper(onDestroy);
            onTermsWindowDtorRawCallback = IAPInteropV2.s_onIAPPopupDestroyRaw;
            onTermsWindowDtorCallerIdentifier = termsWindowDtorCallbackWrapper.CallerIdentifier;
            // Pairs the window-destroy wrapper with the finish wrapper, as the purchase flow does.
            caller.PairDestroy(termsWindowDtorCallbackWrapper);
          }
        }
        IAPInteropV2.Caldafen_FetchTermsAgreement(paramAsTerms, onFetchTermsRawCallback, onTermsWindowDtorRawCallback, onFinishedCallerIdentifier, onTermsWindowDtorCallerIdentifier);
        return;

      }
      catch (Exception ex)
      {
        // Disposes whichever wrappers exist, then reports method code 2005 with a default outcome.
        if (caller != null)
        {
          caller.Dispose();
        }

        if (termsWindowDtorCallbackWrapper != null)
        {
          termsWindowDtorCallbackWrapper.Dispose();
        }

        if (onFinished != null)
        {
          onFinished(
            Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV2("IAPSDK_NET", Convert.ToUInt32(IAP.ECaldafenIAPMethodCode.k_ECaldafenIAPMethodCode_FetchTermsAgreement), ex),
            default(IAP.ICaldafenTermsAgreementOutcome));
        }
        return;

      }
      finally
      {
        BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(paramAsTerms);
      }
    }
    /// <summary>
    /// Follows the same flow as Caldafen_FetchTermsAgreement, but with the withdraw parameter and
    /// method code 2006 on the error path.
    /// </summary>
    public static void Caldafen_WithdrawGame(IAP.ICaldafenWithdrawGameParam withdrawGameParam, OnWithdrawGameCallback onFinished, OnIAPPopupDestroyCallback onDestroy)
    {
      BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenWithdrawGameParamRaw> paramAsWithdrawGameParam = default(BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenWithdrawGameParamRaw>);
      IAPInteropV2.OnWithdrawGameCallbackWrapper caller = null;
      IAPInteropV2.OnIAPPopupDestroyCallbackWrapper withdrawWindowDtorCallbackWrapper = null;
      try
      {
        // Built inside try, so a failure in the helper goes to catch and reaches onFinished
        // instead of escaping.
        paramAsWithdrawGameParam = BuildWithdrawGameParamHandle(withdrawGameParam);
        IAPInteropV2.OnWithdrawGameCallbackRaw onWithdrawGameRawCallback = null;
        IAPInteropV2.OnIAPPopupDestroyCallbackRaw onWithdrawWindowDtorRawCallback = null;
        System.IntPtr onFinishedCallerIdentifier = IntPtr.Zero;
        System.IntPtr onWithdrawWindowDtorCallerIdentifier = IntPtr.Zero;
        if (onFinished != null)
        {
          caller = new IAPInteropV2.OnWithdrawGameCallbackWrapper(onFinished);
          onWithdrawGameRawCallback = IAPInteropV2.s_onWithdrawGameRaw;
          onFinishedCallerIdentifier = caller.CallerIdentifier;
          if (onDestroy != null)
          {
            withdrawWindowDtorCallbackWrapper = new IAPInteropV2.OnIAPPopupDestroyCallbackWrapper(onDestroy);
            onWithdrawWindowDtorRawCallback = IAPInteropV2.s_onIAPPopupDestroyRaw;
            onWithdrawWindowDtorCallerIdentifier = withdrawWindowDtorCallbackWrapper.CallerIdentifier;
            caller.PairDestroy(withdrawWindowDtorCallbackWrapper);
          }
        }
        IAPInteropV2.Caldafen_WithdrawGame(paramAsWithdrawGameParam, onWithdrawGameRawCallback, onWithdrawWindowDtorRawCallback, onFinishedCallerIdentifier, onWithdrawWindowDtorCallerIdentifier);
        return;

      }
      catch (Exception ex)
      {
        // Both wrappers are disposed when present before the error callback runs, so a failed
        // start does not keep them.
        if (caller != null)
        {
          caller.Dispose();
        }

        if (withdrawWindowDtorCallbackWrapper != null)
        {
          withdrawWindowDtorCallbackWrapper.Dispose();
        }

        if (onFinished != null)
        {
          onFinished(
            Caldafen.PCSDK.BaseUtil.CreateManagedCallbackResultV2("IAPSDK_NET", Convert.ToUInt32(IAP.ECaldafenIAPMethodCode.k_ECaldafenIAPMethodCode_WithdrawGame), ex),
            default(IAP.ICaldafenWithdrawGameOutcome));
        }
        return;

      }
      finally
      {
        BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(paramAsWithdrawGameParam);
      }
    }
    /// <summary>
    /// Creates a FetchProductsParam handle and copies the three fields. The page values go through
    /// unchanged, so a PageSize of 0 is sent as 0. The caller owns the returned handle and must
    /// destroy it.
    /// </summary>
    private static BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenFetchProductsParamRaw> BuildFetchProductParamHandle(IAP.ICaldafenFetchProductsParam managed)
    {
      var handle = IAPInteropV2.CreateParamAs<IAPInteropV2.ICaldafenFetchProductsParamRaw>(IAP.ECaldafenIAPTypeKind.k_ECaldafenIAPTypeKind_FetchProductsParam);

      IAPInteropV2.ICaldafenFetchProductsParamRaw.SetCategoryId(handle, managed.CategoryId ?? string.Empty);
      IAPInteropV2.ICaldafenFetchProductsParamRaw.SetPageIndex(handle, managed.PageIndex);
      IAPInteropV2.ICaldafenFetchProductsParamRaw.SetPageSize(handle, managed.PageSize);
      return handle;
    }
    /// <summary>
    /// Creates a FetchTermsAgreementParam handle and copies all six fields in declaration order.
    /// The caller destroys the returned handle in its finally block.
    /// </summary>
    private static BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw> BuildTermsParamHandle(IAP.ICaldafenFetchTermsAgreementParam managed)
    {
      var handle = IAPInteropV2.CreateParamAs<IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw>(IAP.ECaldafenIAPTypeKind.k_ECaldafenIAPTypeKind_FetchTermsAgreementParam);

      IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw.SetOperation(handle, managed.Operation);
      IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw.SetWebViewMode(handle, managed.WebViewMode);
      IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw.SetWebViewPosX(handle, managed.WebViewPosX);
      IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw.SetWebViewPosY(handle, managed.WebViewPosY);
      IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw.SetWebViewWidth(handle, managed.WebViewWidth);
      IAPInteropV2.ICaldafenFetchTermsAgreementParamRaw.SetWebViewHeight(handle, managed.WebViewHeight);
      return handle;
    }
    /// <summary>
    /// Creates a WithdrawGameParam handle and copies five fields. Unlike the terms and purchase
    /// parameters, it has no Operation to set.
    /// </summary>
    private static BaseInteropV2.NativeHandle<IAPInteropV2.ICaldafenWithdrawGameParamRaw> BuildWithdrawGameParamHandle(IAP.ICaldafenWithdrawGameParam managed)
    {
      var handle = IAPInteropV2.CreateParamAs<IAPInteropV2.ICaldafenWithdrawGameParamRaw>(IAP.ECaldafenIAPTypeKind.k_ECaldafenIAPTypeKind_WithdrawGameParam);

      IAPInteropV2.ICaldafenWithdrawGameParamRaw.SetWebViewMode(handle, managed.WebViewMode);
      IAPInteropV2.ICaldafenWithdrawGameParamRaw.SetWebViewPosX(handle, managed.WebViewPosX);
      IAPInteropV2.ICaldafenWithdrawGameParamRaw.SetWebViewPosY(handle, managed.WebViewPosY);
      IAPInteropV2.ICaldafenWithdrawGameParamRaw.SetWebViewWidth(handle, managed.WebViewWidth);
      IAPInteropV2.ICaldafenWithdrawGameParamRaw.SetWebViewHeight(handle, managed.WebViewHeight);
      return handle;
    }
  }
}
