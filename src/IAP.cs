/*
 * Wraps a native in-app purchase API in static managed methods and defines the data structs, enums
 * and callback delegates that cross that boundary. The synchronous calls (initialize,
 * uninitialize, close popups, version) turn the native result into a Base.Result with ToExtern.
 * Each asynchronous call wraps the caller's delegate in an IAPInteropV1 wrapper object and passes
 * the native side a shared static callback field together with the wrapper's CallerIdentifier cast
 * to IntPtr. Managed parameter structs are first converted to native structs with ToNative and
 * passed by ref. Every method catches managed exceptions and reports them as a Result or
 * CallbackResult tagged "IAPSDK_NET" plus an IAPSDKMethod code.
 */
using System;
using Caldafen.PCSDK.Interop;


namespace Caldafen.PCSDK
{
   
    ///<summary> ///<para>
    ///[IAPSDK]IAP 업무에서 사용하는 기능을 제공
    ///</para></summary>
    public static partial class IAP {
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static Base.Result IAP_Initialize(string shopKey) {
            // Anything thrown by the native call or by ToExtern is caught below, so callers get a
            // failure Result and never an exception.
            try {
                // shopKey is handed to the native call unchanged. This wrapper does not check it
                // for null or empty.
                BaseInteropV1.CaldafenAPIResultNative IAP_Initialize_NativeResult = IAPInteropV1.CaldafenAPI_IAPInitialize(shopKey);
                return IAP_Initialize_NativeResult.ToExtern();
            }
            catch (System.Exception e) {
                // Convert.ToUInt32 on the enum yields its numeric value, here 1. Together with the
                // "IAPSDK_NET" tag, that value is how managed failures are told apart from native
                // ones.
                return BaseUtil.CreateManagedExceptionV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.INITIALIZE), e);
            }
}




        ///<summary> ///<para>
        ///CaldafenPCIAP화면의 팝업을 정상적으로 띄우기 위해서 게임 메인 Window의 핸들정보를 전달해야 합니다.
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static Base.Result IAP_InitializeWithWndInfo(string shopKey, IntPtr mainWndHandle) {
            // Apart from the extra window handle, this follows the same path as IAP_Initialize.
            try {
                // mainWndHandle is passed as given, so IntPtr.Zero reaches the native side
                // unchanged.
                BaseInteropV1.CaldafenAPIResultNative IAP_InitializeWithWndInfo_NativeResult = IAPInteropV1.CaldafenAPI_IAPInitializeWithWndInfo(shopKey, mainWndHandle);
                return IAP_InitializeWithWndInfo_NativeResult.ToExtern();
            }
            catch (System.Exception e) {
                // This uses the same INITIALIZE code (1) as IAP_Initialize, so a managed failure
                // result does not show which of the two initializers produced it.
                return BaseUtil.CreateManagedExceptionV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.INITIALIZE), e);
            }
}




        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static Base.Result IAP_UnInitialize() {
            // Takes no arguments. The result comes only from the native call and ToExtern.
            try {
                BaseInteropV1.CaldafenAPIResultNative IAP_UnInitialize_NativeResult = IAPInteropV1.CaldafenAPI_IAPUnInitialize();
                return IAP_UnInitialize_NativeResult.ToExtern();
            }
            catch (System.Exception e) {
                // Failures carry UNINITIALIZE, which is 2.
                return BaseUtil.CreateManagedExceptionV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.UNINITIALIZE), e);
            }
}




        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCShopCategory
        ///</summary>
        public struct CaldafenPCShopCategory {
            /// <summary>
            /// parentCategoryId and depth describe where this category sits in the shop's category
            /// tree. categoryId is the value passed as CaldafenPCFetchProductParam.categoryId.
            /// </summary>
            public string categoryId;
            public string parentCategoryId;
            /// <summary>
            /// displayNumber is copied through and printed by ToString. Nothing in this struct
            /// sorts or checks it.
            /// </summary>
            public int displayNumber;
            public string name;
            public int depth;






/// <summary>
/// Splits the text over two string.Format calls and joins them. Each call numbers its own
/// placeholders from {0}, so arguments must be added to the matching call.
/// </summary>
public override string ToString()
{
// For categoryId "C1", parentCategoryId null, displayNumber 3, name "Gems", depth 1, the result
// starts "CaldafenPCShopCategory[categoryId=C1,\nparentCategoryId=,\ndisplayNumber=3," and ends
// "name=Gems,\ndepth=1]". A null string prints as empty.
return string.Format("CaldafenPCShopCategory[categoryId={0},\nparentCategoryId={1},\ndisplayNumber={2},\n", categoryId, parentCategoryId, displayNumber) +
string.Format("name={0},\ndepth={1}]", name, depth);
}

}    ///<summary> ///<para>
        ///상품 정보 리스트를 가져오는 함수 파라메터를 정의한 구조체입니다.<br/>카테고리 ID는 `IAP_FetchShopCategories()` 함수의 결과인 callbackResult에서 가져오거나, <br/>게임 웹 관리자 > 게임 상점 관리 > 판매 상품 관리에서 획득할 수 있습니다.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCFetchProductParam, CaldafenPCIAP::IAP_FetchShopCategories
        ///</summary>
        public struct CaldafenPCFetchProductParam {
            /// <summary>
            /// Is copied into the native parameter by ToNative in IAP_FetchProducts and
            /// IAP_FetchProductsEx.
            /// </summary>
            public string categoryId;
            /// <summary>
            /// pageNumber and pageSize are plain ints with no range check in this struct. Zero or
            /// negative values are passed on as set.
            /// </summary>
            public int pageNumber;
            public int pageSize;






/// <summary>
/// With categoryId "C1", pageNumber 1 and pageSize 20, this prints
/// "CaldafenPCFetchProductParam[categoryId=C1,\npageNumber=1,\npageSize=20]".
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCFetchProductParam[categoryId={0},\npageNumber={1},\npageSize={2}]", categoryId, pageNumber, pageSize);
}    }

        ///<summary> ///<para>
        ///상품 종류 코드 입니다.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public enum ProductTypeCode {
            /// <summary>
            /// NONE (0) is what productTypeCode holds in a default CaldafenPCProduct, before any
            /// value is assigned.
            /// </summary>
            NONE = 0,
            ///<summary> 인디패키지
            ///</summary>
            INDIE_PACKAGE_GAME_ITEM = 1,
            ///<summary> 게임 아이템
            ///</summary>
            IN_GAME_ITEM = 2,
            ///<summary> 패키지 아이템
            ///</summary>
            PACKAGE_ITEM = 3,
        }

        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::ProductTypeCode, CaldafenPCIAP::CaldafenPCProduct
        ///</summary>
        public struct CaldafenPCProduct {
            /// <summary>
            /// productId is the value placed in CaldafenPCOrderProduct.productId when starting a
            /// purchase.
            /// </summary>
            public long productId;
            /// <summary>
            /// gameItemId is a string, separate from the numeric productId. Both appear again in
            /// CaldafenPCInventoryItem.
            /// </summary>
            public string gameItemId;
            public string name;
            public string description;
            /// <summary>
            /// quantity is an int field of its own. It is separate from totalQuantity,
            /// memberQuantity and guidQuantity below.
            /// </summary>
            public int quantity;
            public ProductTypeCode productTypeCode;
            public string categoryId;
            public string categoryName;
            /// <summary>
            /// currencyCode is plain text. Nothing in this struct ties it to the numeric price
            /// fields.
            /// </summary>
            public string currencyCode;
            /// <summary>
            /// price, displayPrice, salePrice and displaySalePrice are independent doubles. The
            /// *String fields are separate text values, and nothing here derives one from another.
            /// </summary>
            public double price;
            public double displayPrice;
            public string displayPriceString;
            public double salePrice;
            public double displaySalePrice;
            public string displaySalePriceString;
            /// <summary>
            /// isDiscount, discountType and discountTypeValue are stored separately. A default
            /// struct has false, DiscountType.NONE and 0.
            /// </summary>
            public bool isDiscount;
            public DiscountType discountType;
            public int discountTypeValue;
            /// <summary>
            /// The begin and end values for discounts and sales are raw longs with no unit or range
            /// check in this struct.
            /// </summary>
            public long discountBeginDate;
            public long discountEndDate;
            public int totalQuantity;
            public int memberQuantity;
            public int guidQuantity;
            public string thumbnailUrl;
            public bool canWithdraw;
            public bool purchasedAtLeastOnce;
            /// <summary>
            /// A default product has PurchaseLimitTypeCode.NONE here and 0 in both limit counts.
            /// </summary>
            public PurchaseLimitTypeCode purchaseLimitTypeCode;
            public int purchaseLimitCount;
            public int saleLimitCount;
            public long saleBeginDate;
            public long saleEndDate;




/// <summary>
/// Builds the text from seven string.Format calls joined with +. Each call restarts its placeholder
/// numbering at {0}, so a new field must go into one call with its index counted inside that call.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCProduct[productId={0},\ngameItemId={1},\nname={2},\ndescription={3},\nquantity={4},\n", productId, gameItemId, name, description, quantity) +
string.Format("productTypeCode={0},\ncategoryId={1},\ncategoryName={2},\ncurrencyCode={3},\nprice={4},\ndisplayPrice={5},\n", productTypeCode, categoryId, categoryName, currencyCode, price, displayPrice) +
string.Format("displayPriceString={0}],\nsalePrice={1},\ndisplaySalePrice={2},\ndisplaySalePriceString={3},\n", displayPriceString, salePrice, displaySalePrice, displaySalePriceString) +
string.Format("isDiscount={0},\ndiscountType={1},\ndiscountTypeValue={2},\ndiscountBeginDate={3},\ndiscountEndDate={4},\n", isDiscount, discountType, discountTypeValue, discountBeginDate, discountEndDate) +
string.Format("totalQuantity={0},\nmemberQuantity={1},\nguidQuantity={2},\nthumbnailUrl={3},\ncanWithdraw={4},\n", totalQuantity, memberQuantity, guidQuantity, thumbnailUrl, canWithdraw) +
string.Format("purchasedAtLeastOnce={0},\npurchaseLimitTypeCode={1},\npurchaseLimitCount={2},\nsaleLimitCount={3},\n", purchasedAtLeastOnce, purchaseLimitTypeCode, purchaseLimitCount, saleLimitCount) +
string.Format("saleBeginDate={0},\nsaleEndDate={1}]", saleBeginDate, saleEndDate);
}
}

        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::ProductTypeCode, CaldafenPCIAP::CaldafenPCProductEx
        ///</summary>
        public struct CaldafenPCProductEx {
            /// <summary>
            /// The fields up to saleEndDate repeat CaldafenPCProduct in the same order and with the
            /// same types. A change to one struct usually needs the same change in the other.
            /// </summary>
            public long productId;
            public string gameItemId;
            public string name;
            public string description;
            public int quantity;
            public ProductTypeCode productTypeCode;
            public string categoryId;
            public string categoryName;
            public string currencyCode;
            public double price;
            public double displayPrice;
            public string displayPriceString;
            public double salePrice;
            public double displaySalePrice;
            public string displaySalePriceString;
            public bool isDiscount;
            public DiscountType discountType;
            public int discountTypeValue;
            public long discountBeginDate;
            public long discountEndDate;
            public int totalQuantity;
            public int memberQuantity;
            public int guidQuantity;
            public string thumbnailUrl;
            public bool canWithdraw;
            public bool purchasedAtLeastOnce;
            public PurchaseLimitTypeCode purchaseLimitTypeCode;
            public int purchaseLimitCount;
            public int saleLimitCount;
            public long saleBeginDate;
            public long saleEndDate;
            /// <summary>
            /// This is the only field CaldafenPCProductEx adds to CaldafenPCProduct. It is the reason
            /// OnFetchProductsExFinished uses a separate delegate and array type.
            /// </summary>
            public short purchaseAvailabilityCode;




/// <summary>
/// Same seven-part layout as CaldafenPCProduct.ToString, but the last Format call has a third
/// placeholder for purchaseAvailabilityCode.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCProduct[productId={0},\ngameItemId={1},\nname={2},\ndescription={3},\nquantity={4},\n", productId, gameItemId, name, description, quantity) +
string.Format("productTypeCode={0},\ncategoryId={1},\ncategoryName={2},\ncurrencyCode={3},\nprice={4},\ndisplayPrice={5},\n", productTypeCode, categoryId, categoryName, currencyCode, price, displayPrice) +
string.Format("displayPriceString={0}],\nsalePrice={1},\ndisplaySalePrice={2},\ndisplaySalePriceString={3},\n", displayPriceString, salePrice, displaySalePrice, displaySalePriceString) +
string.Format("isDiscount={0},\ndiscountType={1},\ndiscountTypeValue={2},\ndiscountBeginDate={3},\ndiscountEndDate={4},\n", isDiscount, discountType, discountTypeValue, discountBeginDate, discountEndDate) +
string.Format("totalQuantity={0},\nmemberQuantity={1},\nguidQuantity={2},\nthumbnailUrl={3},\ncanWithdraw={4},\n", totalQuantity, memberQuantity, guidQuantity, thumbnailUrl, canWithdraw) +
string.Format("purchasedAtLeastOnce={0},\npurchaseLimitTypeCode={1},\npurchaseLimitCount={2},\nsaleLimitCount={3},\n", purchasedAtLeastOnce, purchaseLimitTypeCode, purchaseLimitCount, saleLimitCount) +
string.Format("saleBeginDate={0},\nsaleEndDate={1},\npurchaseAvailabilityCode={2}]", saleBeginDate, saleEndDate, purchaseAvailabilityCode);
}
};


/// <summary>
/// Holds one line of an order. An array of these goes into CaldafenPCStartPurchaseParam.products.
/// </summary>
public struct CaldafenPCOrderProduct {
public long productId;
/// <summary>
/// salePrice is whatever the caller sets. It is not looked up from the product list here.
/// </summary>
public double salePrice;
/// <summary>
/// quantity is an int with no lower bound in this struct. Zero or negative values reach ToNative as
/// set.
/// </summary>
public int quantity;

public override string ToString()
{
// For productId 1001, salePrice 2.5 and quantity 3, this prints
// "CaldafenPCOrderProduct[productId=1001,\nsalePrice=2.5,\nquantity=3]". The decimal separator
// follows the current culture.
return string.Format("CaldafenPCOrderProduct[productId={0},\nsalePrice={1},\nquantity={2}]", productId, salePrice, quantity);
}
}


        ///<summary> ///<para>
        ///상품 구매 작업을 어떤 방식으로 진행할지를 정의한 열거형입니다.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public enum CaldafenPCPurchaseOperation {
            /// <summary>
            /// DEFAULT (0) is what an unset CaldafenPCPurchaseOption.operation holds.
            /// </summary>
            DEFAULT = 0,
            ///<summary> 구매 시 Stove에서 상품 구매 시 지원되는 결제수단을 선택할 수 있는 웹페이지를 Caldafen SDK에서 제공하는 웹뷰로 띄운다.
            ///</summary>
            WITH_WEBVIEW = 1,
            ///<summary> 구매 시 Stove에서 상품 구매 시 지원되는 결제수단을 선택할 수 있는 웹페이지를 Caldafen SDK에서 제공하는 웹뷰로 띄운다.
            ///</summary>
            WITH_WEBVIEW_AND_CONFIRM_RESULT = 2,
            /// <summary>
            /// _MAX_COUNT (3) is one past the last real operation, WITH_WEBVIEW_AND_CONFIRM_RESULT
            /// (2).
            /// </summary>
            _MAX_COUNT = 3,
        }

        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCPurchaseOperation, CaldafenPCIAP::CaldafenPCPurchaseOption
        ///</summary>
        public struct CaldafenPCPurchaseOption {
            public CaldafenPCPurchaseOperation operation;
            /// <summary>
            /// webviewMode comes from Base.WebViewMode, the same type used by the terms, payment
            /// and withdraw option structs.
            /// </summary>
            public Base.WebViewMode webviewMode;
            /// <summary>
            /// The webview position and size are plain ints with no check here. A default option
            /// has all four at 0.
            /// </summary>
            public int webviewPosX;
            public int webviewPosY;
            public int webviewWidth;
            public int webviewHeight;




/// <summary>
/// For a default option this prints operation=DEFAULT and all four geometry values as 0.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCPurchaseOption[operation={0},\nwebviewMode={1},\n", operation, webviewMode) +
string.Format("webviewPosX={0},\nwebviewPosY={1},\nwebviewWidth={2},\nwebviewHeight={3}]", webviewPosX, webviewPosY, webviewWidth, webviewHeight);
}
}

        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCOrderProduct, CaldafenPCIAP::CaldafenPCPurchaseOption, CaldafenPCIAP::CaldafenPCStartPurchaseParam
        ///</summary>
        public struct CaldafenPCStartPurchaseParam {
            /// <summary>
            /// products may be null. ToString treats null as an empty array.
            /// </summary>
            public CaldafenPCOrderProduct[] products;
            /// <summary>
            /// productsSize is a separate field from products. Nothing in this struct keeps it
            /// equal to products.Length, and ToString prints both as given.
            /// </summary>
            public uint productsSize;
            /// <summary>
            /// option is a nested struct. When unset it has operation DEFAULT and zero geometry.
            /// </summary>
            public CaldafenPCPurchaseOption option;
            /// <summary>
            /// serviceTxnNo and extraData are passed through with the purchase. extraData appears
            /// again in CaldafenPCPurchaseResult.extraData.
            /// </summary>
            public string serviceTxnNo;
            /// <summary>
            /// extraData is a free string with no length check here.
            /// </summary>
            public string extraData;




/// <summary>
/// Writes the products as one bracketed block, then productsSize, option (through its own
/// ToString), serviceTxnNo and extraData.
/// </summary>
public override string ToString()
{
System.Text.StringBuilder products_Builder = new System.Text.StringBuilder();
products_Builder.Append("CaldafenPCStartPurchaseParam[products[");
// The ?? gives an empty array when products is null, so foreach runs zero times and "products[]"
// is written instead of throwing.
foreach (CaldafenPCOrderProduct product in this.products ?? new CaldafenPCOrderProduct[0])
{
// Each product's text is added directly after the previous one, with no separator between them.
products_Builder.Append(product.ToString());
}
// string.Format puts option in as {1}, which calls CaldafenPCPurchaseOption.ToString.
products_Builder.Append(string.Format("],\nproductsSize={0},\noption={1},", productsSize, option) +
"\nserviceTxnNo=" + serviceTxnNo + ",\nextraData=" + extraData + "]");
return products_Builder.ToString();
}
}

        ///<summary> ///<para>
        ///구매한 상품 결제 행위에 대한 처리 결과입니다.<br/>CaldafenPCIAP::CaldafenPCPurchasedProduct 구조체는 트랜잭션 상세번호(transactionDetailNumber), 상품 아이디(productId), 카테고리 아이디(categoryId), 구매 수량(Quantity)로 이루어져 있습니다.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCPurchasedProduct
        ///</summary>
        public struct CaldafenPCPurchasedProduct {
            /// <summary>
            /// transactionDetailNumber matches one entry of
            /// CaldafenPCPurchaseResult.transactionDetailNumbers. It also appears on
            /// CaldafenPCInventoryItem.
            /// </summary>
            public long transactionDetailNumber;
            /// <summary>
            /// productId is a long, the same type as CaldafenPCProduct.productId.
            /// </summary>
            public long productId;
            public string categoryId;
            /// <summary>
            /// totalQuantity, memberQuantity and guidQuantity mirror the same counters on
            /// CaldafenPCProduct.
            /// </summary>
            public int totalQuantity;
            public int memberQuantity;
            public int guidQuantity;




/// <summary>
/// Prints the first three fields in one Format call and the three quantities in a second one.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCPurchasedProduct[transactionDetailNumber={0},\nproductId={1},\ncategoryId={2},\n", transactionDetailNumber, productId, categoryId) +
string.Format("totalQuantity={0},\nmemberQuantity={1},\nguidQuantity={2}]", totalQuantity, memberQuantity, guidQuantity);
}
}

        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCChargeInfo
        ///</summary>
        public struct CaldafenPCChargeInfo {
            /// <summary>
            /// chargeDeductVal and chargeDisplayDeductVal are separate doubles. Neither is computed
            /// from the other here.
            /// </summary>
            public double chargeDeductVal;
            public double chargeDisplayDeductVal;
            /// <summary>
            /// chargeType is a raw int rather than an enum, and chargeTypeName holds its text form.
            /// </summary>
            public int chargeType;
            public string chargeTypeName;




/// <summary>
/// For chargeType 1 and chargeTypeName "X", the second half prints
/// "\nchargeType=1,\nchargeTypeName=X]".
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCChargeInfo[chargeDeductVal={0},\nchargeDisplayDeductVal={1},", chargeDeductVal, chargeDisplayDeductVal) +
string.Format("\nchargeType={0},\nchargeTypeName={1}]", chargeType, chargeTypeName);
}
}

        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::PurchaseProgress, CaldafenPCIAP::CaldafenPCChargeInfo, CaldafenPCIAP::CaldafenPCPurchaseResult, CaldafenPCIAP::CaldafenPCPurchasedProduct
        ///</summary>
        public struct CaldafenPCPurchaseResult {
            public long transactionMasterNumber;
            /// <summary>
            /// There is one master number per purchase and one detail number per purchased product.
            /// The detail numbers match CaldafenPCPurchasedProduct.transactionDetailNumber.
            /// </summary>
            public long[] transactionDetailNumbers;
            /// <summary>
            /// oneTimePaymentUrl is a plain string. It is null in the default result that the catch
            /// paths send.
            /// </summary>
            public string oneTimePaymentUrl;
            /// <summary>
            /// purchaseProgress is NONE (0) in a default result.
            /// </summary>
            public PurchaseProgress purchaseProgress;
            /// <summary>
            /// purchased is false in a default result. Because of this, the managed failure path
            /// never reports a completed purchase.
            /// </summary>
            public bool purchased;
            public string extraData;
            /// <summary>
            /// purchasedProducts and chargeInfos are arrays that can be null. ToString treats null
            /// as empty.
            /// </summary>
            public CaldafenPCPurchasedProduct[] purchasedProducts;
            public CaldafenPCChargeInfo[] chargeInfos;




/// <summary>
/// Builds the text in one StringBuilder. It writes the scalar fields, then three bracketed array
/// blocks, and guards each array with ?? so a default result can be printed.
/// </summary>
public override string ToString()
{
System.Text.StringBuilder transactionDetailNumbers_Builder = new System.Text.StringBuilder();
transactionDetailNumbers_Builder.Append(string.Format("CaldafenPCPurchaseResult[transactionMasterNumber={0},\n", transactionMasterNumber));
transactionDetailNumbers_Builder.Append("transactionDetailNumbers[");
// A null transactionDetailNumbers prints as "transactionDetailNumbers[]", because the ?? supplies
// an empty long array.
foreach (long transactionDetailNumber in this.transactionDetailNumbers ?? new long[0])
{
transactionDetailNumbers_Builder.Append(string.Format("{0}", transactionDetailNumber));
}
transactionDetailNumbers_Builder.Append("],\n");
transactionDetailNumbers_Builder.Append(string.Format("oneTimePaymentUrl={0},\npurchaseProgress={1},\npurchased={2}],\n", oneTimePaymentUrl, purchaseProgress, purchased));
transactionDetailNumbers_Builder.Append("purchasedProducts[");
// Each purchased product is added through its own ToString, one after another.
foreach (CaldafenPCPurchasedProduct purchasedProduct in this.purchasedProducts ?? new CaldafenPCPurchasedProduct[0])
{
transactionDetailNumbers_Builder.Append(purchasedProduct.ToString());
}
transactionDetailNumbers_Builder.Append("],\n");
transactionDetailNumbers_Builder.Append("chargeInfos[");
// A null chargeInfos prints as "chargeInfos[]".
foreach (CaldafenPCChargeInfo chargeInfo in this.chargeInfos ?? new CaldafenPCChargeInfo[0])
{
transactionDetailNumbers_Builder.Append(chargeInfo.ToString());
}
transactionDetailNumbers_Builder.Append("]]");
return transactionDetailNumbers_Builder.ToString();
}
}

        ///<summary> ///<para>
        ///인벤토리 item 리스트를 가져오는 함수 콜백에 전달되는 인벤토리 item 정보를 정의합니다.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCInventoryItem
        ///</summary>
        public struct CaldafenPCInventoryItem {
            /// <summary>
            /// Each inventory item carries the master and detail transaction numbers of the
            /// purchase it came from, so it can be matched to a CaldafenPCPurchaseResult.
            /// </summary>
            public long transactionMasterNumber;
            /// <summary>
            /// transactionDetailNumber is a long, the same type as
            /// CaldafenPCPurchasedProduct.transactionDetailNumber.
            /// </summary>
            public long transactionDetailNumber;
            public long productId;
            public string gameItemId;
            public string productName;
            /// <summary>
            /// quantity is a plain int and is not checked in this struct.
            /// </summary>
            public int quantity;
            public string thumbnailUrl;




/// <summary>
/// Splits the text over two Format calls: the three numbers in the first call, and the item text
/// fields and quantity in the second.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCInventoryItem[transactionMasterNumber={0},\ntransactionDetailNumber={1},\nproductId={2},\n", transactionMasterNumber, transactionDetailNumber, productId) +
string.Format("gameItemId={0},\nproductName={1},\nquantity={2},\nthumbnailUrl={3}]", gameItemId, productName, quantity, thumbnailUrl);
}
}

        ///<summary> ///<para>
        ///TERMS NOT SUPPORTED NOW.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public enum CaldafenPCTermsOperation {
            /// <summary>
            /// DEFAULT (0) is what an unset CaldafenPCTermsOption.operation holds.
            /// </summary>
            DEFAULT = 0,
            WITH_WEBVIEW = 1,
            /// <summary>
            /// _MAX_COUNT (2) is one past the last real operation, WITH_WEBVIEW (1).
            /// </summary>
            _MAX_COUNT = 2,
        }

        ///<summary> ///<para>
        ///TERMS NOT SUPPORTED NOW.
        ///</para><para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCTermsOperation, CaldafenPCIAP::CaldafenPCTermsOption
        ///</summary>
        public struct CaldafenPCTermsOption {
            /// <summary>
            /// Has the same layout as CaldafenPCPurchaseOption, but the operation field uses
            /// CaldafenPCTermsOperation.
            /// </summary>
            public CaldafenPCTermsOperation operation;
            public Base.WebViewMode webviewMode;
            public int webviewPosX;
            public int webviewPosY;
            public int webviewWidth;
            public int webviewHeight;




/// <summary>
/// Output has the same shape as CaldafenPCPurchaseOption.ToString, with a different struct name.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCTermsOption[operation={0},\nwebviewMode={1},\n", operation, webviewMode) +
string.Format("webviewPosX={0},\nwebviewPosY={1},\nwebviewWidth={2},\nwebviewHeight={3}]", webviewPosX, webviewPosY, webviewWidth, webviewHeight);
}
}

        ///<summary> ///<para>
        ///PAYMENT NOT SUPPORTED NOW.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public enum CaldafenPCPaymentOperation {
            /// <summary>
            /// DEFAULT (0) is what an unset CaldafenPCPaymentOption.operation holds.
            /// </summary>
            DEFAULT = 0,
            WITH_WEBVIEW = 1,
            /// <summary>
            /// _MAX_COUNT (2) is one past WITH_WEBVIEW (1).
            /// </summary>
            _MAX_COUNT = 2,
        }

        ///<summary> ///<para>
        ///PAYMENT NOT SUPPORTED NOW.
        ///</para><para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCPaymentOperation, CaldafenPCIAP::CaldafenPCPaymentOption
        ///</summary>
        public struct CaldafenPCPaymentOption {
            /// <summary>
            /// Uses the same geometry fields as the purchase and terms options, with a
            /// CaldafenPCPaymentOperation operation.
            /// </summary>
            public CaldafenPCPaymentOperation operation;
            public Base.WebViewMode webviewMode;
            public int webviewPosX;
            public int webviewPosY;
            public int webviewWidth;
            public int webviewHeight;




/// <summary>
/// Output matches the other option ToString methods except for the struct name.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCPaymentOption[operation={0},\nwebviewMode={1},\n", operation, webviewMode) +
string.Format("webviewPosX={0},\nwebviewPosY={1},\nwebviewWidth={2},\nwebviewHeight={3}]", webviewPosX, webviewPosY, webviewWidth, webviewHeight);
}
}

        ///<summary> ///<para>
        ///VOIDED PURCHASES NOT SUPPORTED NOW.
        ///</para><para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCVoidedPurchase
        ///</summary>
        public struct CaldafenPCVoidedPurchase {
            /// <summary>
            /// tid is a long of its own. Nothing in this struct links it to the master or detail
            /// transaction numbers used elsewhere.
            /// </summary>
            public long tid;
            public string marketCode;
            /// <summary>
            /// Here productId is a string, while CaldafenPCProduct.productId is a long, so
            /// comparing the two needs a conversion.
            /// </summary>
            public string productId;
            public string marketProductId;
            public string userId;
            /// <summary>
            /// characterNo is a long and userId is a string. Both are copied through as received.
            /// </summary>
            public long characterNo;
            /// <summary>
            /// purchaseMillis and voidedMillis are raw longs that ToString prints without
            /// formatting.
            /// </summary>
            public long purchaseMillis;
            public long voidedMillis;




/// <summary>
/// Splits into two Format calls: tid and the three string ids first, then userId, characterNo and
/// the two times.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCVoidedPurchase[tid={0},\nmarketCode={1},\nproductId={2},\nmarketProductId={3},", tid, marketCode, productId, marketProductId) +
string.Format("\nuserId={0},\ncharacterNo={1},\npurchaseMillis={2},\nvoidedMillis={3}]", userId, characterNo, purchaseMillis, voidedMillis);
}
}

        ///<summary> ///<para>
        ///WITHDRAW GAME NOT SUPPORTED NOW.
        ///</para><para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP, CaldafenPCIAP::CaldafenPCWithdrawGameOption
        ///</summary>
        public struct CaldafenPCWithdrawGameOption {
            /// <summary>
            /// There is no operation field, unlike the other option structs. Only the webview mode
            /// and geometry are carried.
            /// </summary>
            public Base.WebViewMode webviewMode;
            public int webviewPosX;
            public int webviewPosY;
            public int webviewWidth;
            public int webviewHeight;




/// <summary>
/// For a default option this prints the default WebViewMode and four zeros.
/// </summary>
public override string ToString()
{
return string.Format("CaldafenPCWithdrawGameOption[webviewMode={0},\nwebviewPosX={1},\nwebviewPosY={2},", webviewMode, webviewPosX, webviewPosY) +
string.Format("\nwebviewWidth={0},\nwebviewHeight={1}]", webviewWidth, webviewHeight);
}
}

#region ErrorCode 
        ///<summary> ///<para>
        ///정의된 ErrorCode입니다.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public enum IAPSDKResultCode {

            /// <summary>
            /// SUCCESS is 0, and FAIL through INVALID_PARAM fill 1 to 5.
            /// </summary>
            SUCCESS = 0,
            FAIL = 1,
            INVALID_CONFIG = 2,
            INVALID_LOG_LEVEL = 3,
            INVALID_LOG_PATH = 4,
            INVALID_PARAM = 5,
            /// <summary>
            /// BASE_NOT_INITIALIZED through NOT_SUPPORTED_COUNTRY fill 16 to 31 without gaps.
            /// </summary>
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
            /// <summary>
            /// Values 251 to 255 are listed before the 80 to 89 group. Every value is explicit, so
            /// the order in the source does not change any number.
            /// </summary>
            PCSDK_DLL_NOT_FOUND = 251,
            NOT_IMPLEMENTED = 252,
            UNMANAGED_EXCEPTION = 253,
            /// <summary>
            /// MANAGED_EXCEPTION (254) is the code name matching the failures this file builds in
            /// its catch blocks.
            /// </summary>
            MANAGED_EXCEPTION = 254,
            UNKNOWN_ERROR = 255,
            /// <summary>
            /// VIEWUI_NOT_INITIALIZED through WEBVIEW_CLOSE_ALL_FAIL fill 80 to 89.
            /// </summary>
            VIEWUI_NOT_INITIALIZED = 80,
            VIEWUI_UNINIT_FAILED = 81,
            WEBVIEW_CREATE_FAIL = 82,
            WEBVIEW_LOAD_URL_FAIL = 83,
            WEBVIEW_CLOSED_BEFORE_PURCHASE = 84,
            PARAMETER_LENGTH_EXCEEDED = 85,
            INVALID_JSON_STRING = 86,
            WEBVIEW_CREATE_COOKIE_FAIL = 87,
            INVALID_ORDER_PRODUCT_INFORMATION = 88,
            WEBVIEW_CLOSE_ALL_FAIL = 89,

        }
        ///<summary> ///<para>
        ///IAP SDK 내부에서 사용하는 mothod Code 입니다.
        ///</para>
        ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public enum IAPSDKMethod {
           /// <summary>
           /// Every catch block in this file passes one of these values through Convert.ToUInt32.
           /// For example, INITIALIZE gives 1.
           /// </summary>
           INITIALIZE = 1,
           UNINITIALIZE = 2,
           INTERNAL_SEND_81PLUG = 3,
           INTERNAL_UPDATE_81PLUG = 4,
           GET_VERSION = 5,
           /// <summary>
           /// FETCH_SHOP_CATEGORIES through WITHDRAW_GAME fill 80 to 89. These match
           /// IAPSDKResultCode numbers only by coincidence, because the two are separate enums.
           /// </summary>
           FETCH_SHOP_CATEGORIES = 80,
           FETCH_PRODUCTS = 81,
           START_PURCHASE = 82,
           CONFIRM_PURCHASE = 83,
           FETCH_INVENTORY = 84,
           FETCH_TERMS_AGREEMENT = 85,
           START_PAYMENT = 86,
           FETCH_VOIDED_PURCHASES = 87,
           CLOSE_ALL_POPUPS = 88,
           WITHDRAW_GAME = 89,

        }
#endregion

        /// <summary>
        /// This gives the scope of CaldafenPCProduct.purchaseLimitCount. NONE (0) is the default for
        /// an unset product.
        /// </summary>
        public enum PurchaseLimitTypeCode {
            NONE = 0,
            UNLIMITED = 1,
            MEMBER = 2,
            CHARACTER = 3,
        }

        /// <summary>
        /// NONE (0) is the discountType of a default product.
        /// </summary>
        public enum DiscountType {
            NONE = 0,
            FIXED_RATE = 1,
            FLAT_RATE = 2,
        }

        /// <summary>
        /// NONE (0) is the purchaseProgress of default(CaldafenPCPurchaseResult), which the catch
        /// paths deliver.
        /// </summary>
        public enum PurchaseProgress {
            NONE = 0,
            NEED_PAYMENT_WINDOW = 1,
            NOT_NEED_PAYMENT_WINDOW = 2,
        }

        /// <summary>
        /// On a managed failure, IAP_FetchShopCategories calls this with a null shopCategories
        /// array.
        /// </summary>
        public delegate void OnFetchShopCategoriesFinished(Base.CallbackResult callbackResult, CaldafenPCShopCategory[] shopCategories);
        /// <summary>
        /// Both product fetches pass null for products on a managed failure.
        /// </summary>
        public delegate void OnFetchProductsFinished(Base.CallbackResult callbackResult, CaldafenPCProduct[] products);
        public delegate void OnFetchProductsExFinished(Base.CallbackResult callbackResult, CaldafenPCProductEx[] products);
        /// <summary>
        /// On managed failure, purchase is default(CaldafenPCPurchaseResult), with null arrays.
        /// </summary>
        public delegate void OnStartPurchaseFinished(Base.CallbackResult callbackResult, CaldafenPCPurchaseResult purchase);
        /// <summary>
        /// On a managed failure, status is false and both arrays are null.
        /// </summary>
        public delegate void OnConfirmPurchaseFinished(Base.CallbackResult callbackResult, bool status, CaldafenPCPurchasedProduct[] purchasedProducts, CaldafenPCChargeInfo[] chargeInfos);
        /// <summary>
        /// inventoryItems is null on a managed failure.
        /// </summary>
        public delegate void OnFetchInventoryFinished(Base.CallbackResult callbackResult, CaldafenPCInventoryItem[] inventoryItems);
        /// <summary>
        /// On a managed failure, agreed is false and url is null, from both terms methods.
        /// </summary>
        public delegate void OnFetchTermsAgreementFinished(Base.CallbackResult callbackResult, bool agreed, string url);
        /// <summary>
        /// url is null on a managed failure, from both payment methods.
        /// </summary>
        public delegate void OnStartPaymentFinished(Base.CallbackResult callbackResult, string url);
        /// <summary>
        /// voidedPurchase is null on a managed failure.
        /// </summary>
        public delegate void OnFetchVoidedPurchasesFinished(Base.CallbackResult callbackResult, CaldafenPCVoidedPurchase[] voidedPurchase);
        /// <summary>
        /// Its wrapper is created only inside the Ex methods and IAP_WithdrawGame, and only when
        /// onFinished is not null.
        /// </summary>
        public delegate void OnIAPPopupDestroyFinished(Base.CallbackResult callbackResult);
        /// <summary>
        /// gameWithdrawal is false on a managed failure.
        /// </summary>
        public delegate void OnWithdrawGameFinished(Base.CallbackResult result, bool gameWithdrawal);

    }
}

















namespace Caldafen.PCSDK {

    public static partial class IAP {

        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_FetchShopCategories(OnFetchShopCategoriesFinished onFinished) {
            // The same steps appear in every callback method below. If there is a delegate, wrap
            // it and pass the shared static native callback with the wrapper's identifier.
            // Otherwise make the call with null and IntPtr.Zero.
            try {
                if (onFinished != null) {
                    // The wrapper holds onFinished. Its CallerIdentifier, cast to IntPtr, is the
                    // only thing that differs between calls, because the native callback argument
                    // is the same static field every time.
                    IAPInteropV1.OnFetchShopCategoriesFinishedWrapper IAP_FetchShopCategories_Native_OnFinished_Wrapper = new IAPInteropV1.OnFetchShopCategoriesFinishedWrapper(onFinished);
                    IAPInteropV1.CaldafenAPI_FetchShopCategories(IAPInteropV1.s_onFetchShopCategoriesNative, (IntPtr)IAP_FetchShopCategories_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    // With no delegate, the request is still made, with no callback and a zero
                    // context value.
                    IAPInteropV1.CaldafenAPI_FetchShopCategories(null, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                // The catch path calls onFinished directly before the method returns. An exception
                // thrown by onFinished here is not caught and reaches the caller.
                if (onFinished != null) {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.FETCH_SHOP_CATEGORIES), e), null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_FetchProducts(CaldafenPCFetchProductParam productParam, OnFetchProductsFinished onFinished) {
            try {
                // The native parameter starts as default, and ToNative on the next line produces
                // the filled value that is passed by ref.
                IAPInteropV1.CaldafenFetchProductParamNative IAP_FetchProducts_Native_ProductParam_Native = default(IAPInteropV1.CaldafenFetchProductParamNative);
                // ToNative fills the default instance in place and returns it.
                IAP_FetchProducts_Native_ProductParam_Native = IAP_FetchProducts_Native_ProductParam_Native.ToNative(productParam);
                if (onFinished != null) {
                    IAPInteropV1.OnFetchProductsFinishedWrapper IAP_FetchProducts_Native_OnFinished_Wrapper = new IAPInteropV1.OnFetchProductsFinishedWrapper(onFinished);
                    // Passing by ref hands the native side the converted struct without a further
                    // copy.
                    IAPInteropV1.CaldafenAPI_FetchProducts(ref IAP_FetchProducts_Native_ProductParam_Native, IAPInteropV1.s_onFetchProductsNative, (IntPtr)IAP_FetchProducts_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    // Even without a callback, the converted parameter is still sent.
                    IAPInteropV1.CaldafenAPI_FetchProducts(ref IAP_FetchProducts_Native_ProductParam_Native, null, IntPtr.Zero);
                }
                // Dispose runs only after the native call has returned, in either branch, so the
                // converted parameter stays valid for the whole call.
                IAP_FetchProducts_Native_ProductParam_Native.Dispose();
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // The array argument is null here, so a handler must check it before using it.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.FETCH_PRODUCTS), e), null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_FetchProductsEx(CaldafenPCFetchProductParam productParam, OnFetchProductsExFinished onFinished) {
            try {
                IAPInteropV1.CaldafenFetchProductParamNative IAP_FetchProductsEx_Native_ProductParam_Native = default(IAPInteropV1.CaldafenFetchProductParamNative);
                // Converts the parameter with the same CaldafenFetchProductParamNative type as
                // IAP_FetchProducts. Only the native entry point and the callback type differ.
                IAP_FetchProductsEx_Native_ProductParam_Native = IAP_FetchProductsEx_Native_ProductParam_Native.ToNative(productParam);
                if (onFinished != null) {
                    IAPInteropV1.OnFetchProductsExFinishedWrapper IAP_FetchProductsEx_Native_OnFinished_Wrapper = new IAPInteropV1.OnFetchProductsExFinishedWrapper(onFinished);
                    // s_onFetchProductsExNative is a separate static callback from
                    // s_onFetchProductsNative, because the result element type is
                    // CaldafenPCProductEx.
                    IAPInteropV1.CaldafenAPI_FetchProductsEx(ref IAP_FetchProductsEx_Native_ProductParam_Native, IAPInteropV1.s_onFetchProductsExNative, (IntPtr)IAP_FetchProductsEx_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    IAPInteropV1.CaldafenAPI_FetchProductsEx(ref IAP_FetchProductsEx_Native_ProductParam_Native, null, IntPtr.Zero);
                }
                // As in IAP_FetchProducts, Dispose comes after the native call in both branches.
                IAP_FetchProductsEx_Native_ProductParam_Native.Dispose();
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // Uses FETCH_PRODUCTS (81) just like IAP_FetchProducts, because IAPSDKMethod
                    // has no separate code for the Ex variant.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.FETCH_PRODUCTS), e), null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_StartPurchase(CaldafenPCStartPurchaseParam startPurchaseParam, OnStartPurchaseFinished onFinished) {
            try {
                IAPInteropV1.CaldafenStartPurchaseParamNative IAP_StartPurchase_Native_StartPurchaseParam_Native = default(IAPInteropV1.CaldafenStartPurchaseParamNative);
                // ToNative converts the whole parameter, including the products array,
                // productsSize, option, serviceTxnNo and extraData.
                IAP_StartPurchase_Native_StartPurchaseParam_Native = IAP_StartPurchase_Native_StartPurchaseParam_Native.ToNative(startPurchaseParam);
                if (onFinished != null) {
                    IAPInteropV1.OnStartPurchaseFinishedWrapper IAP_StartPurchase_Native_OnFinished_Wrapper = new IAPInteropV1.OnStartPurchaseFinishedWrapper(onFinished);
                    // The converted purchase parameter, the shared start-purchase callback and
                    // this call's identifier go to the native side together.
                    IAPInteropV1.CaldafenAPI_StartPurchase(ref IAP_StartPurchase_Native_StartPurchaseParam_Native, IAPInteropV1.s_onStartPurchaseNative, (IntPtr)IAP_StartPurchase_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    IAPInteropV1.CaldafenAPI_StartPurchase(ref IAP_StartPurchase_Native_StartPurchaseParam_Native, null, IntPtr.Zero);
                }
                // Dispose follows the native call in both branches, as in the product fetches.
                IAP_StartPurchase_Native_StartPurchaseParam_Native.Dispose();
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // On failure the purchase result is default(CaldafenPCPurchaseResult). That means
                    // purchased is false, purchaseProgress is NONE, transactionMasterNumber is 0,
                    // and every array and string is null.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.START_PURCHASE), e), default(CaldafenPCPurchaseResult));
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_StartPurchaseEx(CaldafenPCStartPurchaseParam startPurchaseParam, OnStartPurchaseFinished onFinished, OnIAPPopupDestroyFinished onDestroy) {
            try {
                IAPInteropV1.CaldafenStartPurchaseParamNative IAP_StartPurchaseEx_Native_StartPurchaseParam_Native = default(IAPInteropV1.CaldafenStartPurchaseParamNative);
                // Converts the parameter in the same way as IAP_StartPurchase.
                IAP_StartPurchaseEx_Native_StartPurchaseParam_Native = IAP_StartPurchaseEx_Native_StartPurchaseParam_Native.ToNative(startPurchaseParam);
                if (onFinished != null) {
                    IAPInteropV1.OnStartPurchaseFinishedWrapper IAP_StartPurchaseEx_Native_OnFinished_Wrapper = new IAPInteropV1.OnStartPurchaseFinishedWrapper(onFinished);
                    // onDestroy gets its own wrapper with its own CallerIdentifier, even though it
                    // is created under the onFinished check.
                    IAPInteropV1.OnIAPPopupDestroyFinishedWrapper IAP_StartPurchaseEx_Native_OnDestroy_Wrapper = new IAPInteropV1.OnIAPPopupDestroyFinishedWrapper(onDestroy);
                    // Passes two static callbacks and two identifiers, in the same order: finish
                    // first, then popup destroy.
                    IAPInteropV1.CaldafenAPI_StartPurchaseEx(ref IAP_StartPurchaseEx_Native_StartPurchaseParam_Native, IAPInteropV1.s_onStartPurchaseNative, IAPInteropV1.s_onIAPPopupDestroyNative, (IntPtr)IAP_StartPurchaseEx_Native_OnFinished_Wrapper.CallerIdentifier, (IntPtr)IAP_StartPurchaseEx_Native_OnDestroy_Wrapper.CallerIdentifier);
                }
                else {
                    // Without onFinished, both callbacks and both identifiers are null or zero, so
                    // onDestroy is not registered either.
                    IAPInteropV1.CaldafenAPI_StartPurchaseEx(ref IAP_StartPurchaseEx_Native_StartPurchaseParam_Native, null, null, IntPtr.Zero, IntPtr.Zero);
                }
                // Dispose runs after either native call, as in IAP_StartPurchase.
                IAP_StartPurchaseEx_Native_StartPurchaseParam_Native.Dispose();
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // On a managed failure only onFinished is called, with the default result.
                    // onDestroy is not called here.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.START_PURCHASE), e), default(CaldafenPCPurchaseResult));
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_ConfirmPurchase(long transactionMasterNo, OnConfirmPurchaseFinished onFinished) {
            try {
                if (onFinished != null) {
                    IAPInteropV1.OnConfirmPurchaseFinishedWrapper IAP_ConfirmPurchase_Native_OnFinished_Wrapper = new IAPInteropV1.OnConfirmPurchaseFinishedWrapper(onFinished);
                    // transactionMasterNo is passed through unchanged. It is expected to come from
                    // CaldafenPCPurchaseResult.transactionMasterNumber of an earlier purchase.
                    IAPInteropV1.CaldafenAPI_ConfirmPurchase(transactionMasterNo, IAPInteropV1.s_onConfirmPurchaseNative, (IntPtr)IAP_ConfirmPurchase_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    // Without a callback, the confirmation request is still sent, with a zero
                    // context value.
                    IAPInteropV1.CaldafenAPI_ConfirmPurchase(transactionMasterNo, null, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // The three trailing arguments are false, null and null, matching
                    // OnConfirmPurchaseFinished's status and two arrays.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.CONFIRM_PURCHASE), e), false, null, null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_FetchInventory(OnFetchInventoryFinished onFinished) {
            // This takes no parameter struct, so there is no ToNative or Dispose step.
            try {
                if (onFinished != null) {
                    IAPInteropV1.OnFetchInventoryFinishedWrapper IAP_FetchInventory_Native_OnFinished_Wrapper = new IAPInteropV1.OnFetchInventoryFinishedWrapper(onFinished);
                    // The shared s_onFetchInventoryNative callback and this call's identifier go
                    // to the native side together.
                    IAPInteropV1.CaldafenAPI_FetchInventory(IAPInteropV1.s_onFetchInventoryNative, (IntPtr)IAP_FetchInventory_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    IAPInteropV1.CaldafenAPI_FetchInventory(null, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // Reports FETCH_INVENTORY (84) with a null item array.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.FETCH_INVENTORY), e), null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_FetchTermsAgreement(CaldafenPCTermsOption option, OnFetchTermsAgreementFinished onFinished) {
            try {
                IAPInteropV1.CaldafenTermsOptionNative IAP_FetchTermsAgreement_Native_Option_Native = default(IAPInteropV1.CaldafenTermsOptionNative);
                // CaldafenPCTermsOption is converted with ToNative and passed by ref to either
                // native entry point below.
                IAP_FetchTermsAgreement_Native_Option_Native = IAP_FetchTermsAgreement_Native_Option_Native.ToNative(option);
                if (onFinished != null) {
                    IAPInteropV1.OnFetchTermsAgreementFinishedWrapper IAP_FetchTermsAgreement_Native_OnFinished_Wrapper = new IAPInteropV1.OnFetchTermsAgreementFinishedWrapper(onFinished);
                    // The shared terms callback is passed with this call's identifier.
                    IAPInteropV1.CaldafenAPI_FetchTermsAgreement(ref IAP_FetchTermsAgreement_Native_Option_Native, IAPInteropV1.s_onFetchTermsAgreementNative, (IntPtr)IAP_FetchTermsAgreement_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    IAPInteropV1.CaldafenAPI_FetchTermsAgreement(ref IAP_FetchTermsAgreement_Native_Option_Native, null, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // Reports FETCH_TERMS_AGREEMENT (85) with agreed false and url null.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.FETCH_TERMS_AGREEMENT), e), false, null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_FetchTermsAgreementEx(CaldafenPCTermsOption option, OnFetchTermsAgreementFinished onFinished, OnIAPPopupDestroyFinished onDestroy) {
            try {
                IAPInteropV1.CaldafenTermsOptionNative IAP_FetchTermsAgreementEx_Native_Option_Native = default(IAPInteropV1.CaldafenTermsOptionNative);
                IAP_FetchTermsAgreementEx_Native_Option_Native = IAP_FetchTermsAgreementEx_Native_Option_Native.ToNative(option);
                if (onFinished != null) {
                    IAPInteropV1.OnFetchTermsAgreementFinishedWrapper IAP_FetchTermsAgreementEx_Native_OnFinished_Wrapper = new IAPInteropV1.OnFetchTermsAgreementFinishedWrapper(onFinished);
                    // As in IAP_StartPurchaseEx, the destroy wrapper is created only when
                    // onFinished is present.
                    IAPInteropV1.OnIAPPopupDestroyFinishedWrapper IAP_FetchTermsAgreementEx_Native_OnDestroy_Wrapper = new IAPInteropV1.OnIAPPopupDestroyFinishedWrapper(onDestroy);
                    IAPInteropV1.CaldafenAPI_FetchTermsAgreementEx(ref IAP_FetchTermsAgreementEx_Native_Option_Native, IAPInteropV1.s_onFetchTermsAgreementNative, IAPInteropV1.s_onIAPPopupDestroyNative, (IntPtr)IAP_FetchTermsAgreementEx_Native_OnFinished_Wrapper.CallerIdentifier, (IntPtr)IAP_FetchTermsAgreementEx_Native_OnDestroy_Wrapper.CallerIdentifier);
                }
                else {
                    // Without onFinished, onDestroy is not registered either.
                    IAPInteropV1.CaldafenAPI_FetchTermsAgreementEx(ref IAP_FetchTermsAgreementEx_Native_Option_Native, null, null, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // Shares FETCH_TERMS_AGREEMENT (85) with the non-Ex method.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.FETCH_TERMS_AGREEMENT), e), false, null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_StartPayment(CaldafenPCPaymentOption option, OnStartPaymentFinished onFinished) {
            try {
                IAPInteropV1.CaldafenPaymentOptionNative IAP_StartPayment_Native_Option_Native = default(IAPInteropV1.CaldafenPaymentOptionNative);
                // The payment option is converted in the same way as the terms option.
                IAP_StartPayment_Native_Option_Native = IAP_StartPayment_Native_Option_Native.ToNative(option);
                if (onFinished != null) {
                    IAPInteropV1.OnStartPaymentFinishedWrapper IAP_StartPayment_Native_OnFinished_Wrapper = new IAPInteropV1.OnStartPaymentFinishedWrapper(onFinished);
                    // The shared payment callback is passed with this call's identifier.
                    IAPInteropV1.CaldafenAPI_StartPayment(ref IAP_StartPayment_Native_Option_Native, IAPInteropV1.s_onStartPaymentNative, (IntPtr)IAP_StartPayment_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    IAPInteropV1.CaldafenAPI_StartPayment(ref IAP_StartPayment_Native_Option_Native, null, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // Reports START_PAYMENT (86) with a null url.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.START_PAYMENT), e), null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_StartPaymentEx(CaldafenPCPaymentOption option, OnStartPaymentFinished onFinished, OnIAPPopupDestroyFinished onDestroy) {
            try {
                IAPInteropV1.CaldafenPaymentOptionNative IAP_StartPaymentEx_Native_Option_Native = default(IAPInteropV1.CaldafenPaymentOptionNative);
                IAP_StartPaymentEx_Native_Option_Native = IAP_StartPaymentEx_Native_Option_Native.ToNative(option);
                if (onFinished != null) {
                    IAPInteropV1.OnStartPaymentFinishedWrapper IAP_StartPaymentEx_Native_OnFinished_Wrapper = new IAPInteropV1.OnStartPaymentFinishedWrapper(onFinished);
                    // A destroy wrapper is created next to the finish wrapper, as in the other Ex
                    // methods.
                    IAPInteropV1.OnIAPPopupDestroyFinishedWrapper IAP_StartPaymentEx_Native_OnDestroy_Wrapper = new IAPInteropV1.OnIAPPopupDestroyFinishedWrapper(onDestroy);
                    // The argument order matches the other Ex calls: option, finish callback,
                    // destroy callback, finish identifier, destroy identifier.
                    IAPInteropV1.CaldafenAPI_StartPaymentEx(ref IAP_StartPaymentEx_Native_Option_Native, IAPInteropV1.s_onStartPaymentNative, IAPInteropV1.s_onIAPPopupDestroyNative, (IntPtr)IAP_StartPaymentEx_Native_OnFinished_Wrapper.CallerIdentifier, (IntPtr)IAP_StartPaymentEx_Native_OnDestroy_Wrapper.CallerIdentifier);
                }
                else {
                    // Without onFinished, onDestroy is dropped as well.
                    IAPInteropV1.CaldafenAPI_StartPaymentEx(ref IAP_StartPaymentEx_Native_Option_Native, null, null, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // Shares START_PAYMENT (86) with IAP_StartPayment.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.START_PAYMENT), e), null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_FetchVoidedPurchases(OnFetchVoidedPurchasesFinished onFinished) {
            try {
                if (onFinished != null) {
                    IAPInteropV1.OnFetchVoidedPurchasesFinishedWrapper IAP_FetchVoidedPurchases_Native_OnFinished_Wrapper = new IAPInteropV1.OnFetchVoidedPurchasesFinishedWrapper(onFinished);
                    // This takes no parameter struct. Only the callback and identifier are passed.
                    IAPInteropV1.CaldafenAPI_FetchVoidedPurchases(IAPInteropV1.s_onFetchVoidedPurchasesNative, (IntPtr)IAP_FetchVoidedPurchases_Native_OnFinished_Wrapper.CallerIdentifier);
                }
                else {
                    IAPInteropV1.CaldafenAPI_FetchVoidedPurchases(null, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // Reports FETCH_VOIDED_PURCHASES (87) with a null array.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.FETCH_VOIDED_PURCHASES), e), null);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static Base.Result IAP_CloseAllPopups() {
            try {
                // This is synchronous like IAP_Initialize. The native result is converted and
                // returned directly, with no callback.
                BaseInteropV1.CaldafenAPIResultNative IAP_CloseAllPopups_NativeResult = IAPInteropV1.CaldafenAPI_IAPCloseAllPopups();
                return IAP_CloseAllPopups_NativeResult.ToExtern();
            }
            catch (System.Exception e) {
                // Managed failures carry CLOSE_ALL_POPUPS (88).
                return BaseUtil.CreateManagedExceptionV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.CLOSE_ALL_POPUPS), e);
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static void IAP_WithdrawGame(CaldafenPCWithdrawGameOption option, OnWithdrawGameFinished onFinished, OnIAPPopupDestroyFinished onDestroy) {
            try {
                IAPInteropV1.CaldafenPCWithdrawGameOptionNative IAP_WithdrawGame_Native_Option_Native = default(IAPInteropV1.CaldafenPCWithdrawGameOptionNative);
                // The withdraw option is converted with its own native type,
                // CaldafenPCWithdrawGameOptionNative.
                IAP_WithdrawGame_Native_Option_Native = IAP_WithdrawGame_Native_Option_Native.ToNative(option);
                if (onFinished != null) {
                    IAPInteropV1.OnWithdrawGameFinishedWrapper IAP_WithdrawGame_Native_OnFinished_Wrapper = new IAPInteropV1.OnWithdrawGameFinishedWrapper(onFinished);
                    IAPInteropV1.OnIAPPopupDestroyFinishedWrapper IAP_WithdrawGame_Native_OnDestroy_Wrapper = new IAPInteropV1.OnIAPPopupDestroyFinishedWrapper(onDestroy);
                    // Passes the withdraw callback and the shared popup-destroy callback, each
                    // with its own identifier.
                    IAPInteropV1.CaldafenAPI_WithdrawGame(ref IAP_WithdrawGame_Native_Option_Native, IAPInteropV1.s_onWithdrawGameNative, IAPInteropV1.s_onIAPPopupDestroyNative, (IntPtr)IAP_WithdrawGame_Native_OnFinished_Wrapper.CallerIdentifier, (IntPtr)IAP_WithdrawGame_Native_OnDestroy_Wrapper.CallerIdentifier);
                }
                else {
                    // Without onFinished, neither callback is registered.
                    IAPInteropV1.CaldafenAPI_WithdrawGame(ref IAP_WithdrawGame_Native_Option_Native, null, null, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (System.Exception e) {
                if (onFinished != null) {
                    // Reports WITHDRAW_GAME (89) with gameWithdrawal false. onDestroy is not
                    // called.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.WITHDRAW_GAME), e), false);
                }
            }
}
        ///<summary> ///<para>
        ///CaldafenPCIAP
        ///</para>
        ///@see CaldafenPCIAP
        ///</summary>
        public static Base.Result IAP_GetVersion(ref string version, uint length) {
            try {
                // Adapts the native version call to the Func shape that
                // BaseUtil.NativePtrToManagedStr takes: a pointer and a size in, a Base.Result
                // out.
                Func<IntPtr, uint, Base.Result> 
                nativeIAPGetVersion =
                (nativePtr, innerSize) => {
                    // Forwards the pointer and size unchanged, and converts the native result with
                    // ToExtern.
                    return IAPInteropV1.CaldafenAPI_IAPGetVersion(nativePtr, innerSize).ToExtern();
                }
                ;
                // version is passed by ref so the helper can assign it. length and the lambda are
                // handed over as given, and the helper's Result is returned as is.
                return BaseUtil.NativePtrToManagedStr(ref version, nativeIAPGetVersion, length, true);
            }
            catch (System.Exception e) {
                // Any exception, including one raised inside the lambda, is reported with
                // GET_VERSION (5).
                return BaseUtil.CreateManagedExceptionV1("IAPSDK_NET", Convert.ToUInt32(IAPSDKMethod.GET_VERSION), e);
            }
}

    }
}
