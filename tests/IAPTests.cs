/*
 * Exercises the store module of both the V1 flat API and the V3 API against one fixed catalogue
 * that every test loads before starting the SDK. StoreStandIn feeds that catalogue through UseData
 * and starts either API. It wraps each asynchronous call in a helper that registers a callback
 * writing into a nullable local, then pumps the matching run-callback function until that local is
 * set. The test classes check start and stop rules, catalogue reads and paging, and the purchase
 * flow from order through payment to confirmation. They also cover inventory and the calls that
 * open popups. A test that moves from V1 to V3 stops Base first.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Caldafen.PCSDK;
using Xunit;
using static Caldafen.PCSDK.IAP;
using V3Base = Caldafen.PCSDK.V3.Base;
using V3IAP = Caldafen.PCSDK.V3.IAP;

namespace Caldafen.PCSDK.Tests
{
    /// <summary>Starts the store over a catalogue of the test's own and pumps the callbacks.</summary>
    public abstract class StoreStandIn : StandIn
    {
        /// <summary>
        /// Each line is one record: its kind, then pipe-separated key=value fields. The tests
        /// depend on these values. ITEMS holds 1001 and 1002 in that order, and PACKS, a child of
        /// ITEMS, holds 2001. 1001 sells for 1000 against a price of 1200, and 1002 has only a
        /// price of 500. The terms, payment and voided records supply what the page tests expect
        /// back.
        /// </summary>
        protected const string Shop =
            "shop_category | id=ITEMS | display_no=1 | name=Items | depth=1\n" +
            "shop_category | id=PACKS | parent=ITEMS | display_no=2 | name=Packs | depth=2\n" +
            "shop_product | id=1001 | category=ITEMS | game_item_id=gem | name=Gems | quantity=100 | type=2 | currency=KRW | price=1200 | sale_price=1000 | availability=3 | thumbnail=gem.png\n" +
            "shop_product | id=1002 | category=ITEMS | game_item_id=potion | name=Potion | price=500\n" +
            "shop_product | id=2001 | category=PACKS | name=Pack | price=9900\n" +
            "shop_terms | agreed=1 | url=https://terms.invalid\n" +
            "shop_payment | url=https://pay.invalid | charge_type=1 | charge_type_name=Cash\n" +
            "shop_voided | tid=5001 | market_code=MK | product_id=1001 | user_id=42 | voided_millis=1700000000000\n";

        /// <summary>Test-only: the buyer pays the transaction on the payment page.</summary>
        [DllImport("BaseSDK")]
        [return: MarshalAs(UnmanagedType.U1)]
        protected static extern bool CaldafenStub_PayTransaction(long master);

        /// <summary>
        /// The success code, compared against the raw uint codes that callbacks report.
        /// </summary>
        protected const uint Ok = 0;
        /// <summary>
        /// Casts a V1 store result code to the uint that results and callbacks carry, so both sides
        /// of an assertion have the same type.
        /// </summary>
        protected static uint Code(IAPSDKResultCode code) => (uint)code;

        /// <summary>
        /// Loads the catalogue first, then starts Base and opens the store with a non-empty shop
        /// key; the assertion stops the test at once if the store did not open.
        /// </summary>
        protected static void StartStoreV1()
        {
            UseData(Shop);
            StartV1();
            Assert.True(IAP_Initialize("shop-key").IsSuccessful());
        }

        /// <summary>
        /// Needs no separate store call, because the V3 start opens the store with the shop key it
        /// is given (see V3StoreOpensWithTheShopKeyOfTheStart).
        /// </summary>
        protected static void StartStoreV3()
        {
            UseData(Shop);
            Assert.True(StartV3().IsSuccessful);
        }

        /// <summary>
        /// RunUntil gets the stop condition and the dispatch function to call; V1 callbacks are
        /// pumped with Base_RunCallback and V3 callbacks with Caldafen_RunCallback.
        /// </summary>
        protected static void Pump(Func<bool> done) => RunUntil(done, Base.Base_RunCallback);
        protected static void Pump3(Func<bool> done) => RunUntil(done, V3Base.Caldafen_RunCallback);

        /// <summary>
        /// Builds one order line; the price must equal the catalogue's sale price and the quantity
        /// must be positive, or the whole order is refused (see
        /// BadOrdersAndUnknownTransactionsAreRefused).
        /// </summary>
        protected static CaldafenPCOrderProduct Line(long id, double price, int quantity) =>
            new CaldafenPCOrderProduct { productId = id, salePrice = price, quantity = quantity };

        /// <summary>
        /// Keeps productsSize equal to the array length and sets a fixed extraData that the
        /// purchase result echoes back. Passing no lines gives an empty order, which the store
        /// refuses with INVALID_PARAM.
        /// </summary>
        protected static CaldafenPCStartPurchaseParam Order(CaldafenPCPurchaseOperation operation, params CaldafenPCOrderProduct[] lines) =>
            new CaldafenPCStartPurchaseParam { products = lines, productsSize = (uint)lines.Length, option = new CaldafenPCPurchaseOption { operation = operation }, extraData = "order-7" };

        /// <summary>
        /// V3 counterpart of Order, taking (id, price, quantity) tuples; it needs no separate count
        /// because Products is a plain array.
        /// </summary>
        protected static V3IAP.ICaldafenStartPurchaseParam Order3(V3IAP.ECaldafenPurchaseOperation operation, params (long id, double price, int quantity)[] lines) =>
            new V3IAP.ICaldafenStartPurchaseParam
            {
                Products = lines.Select(l => new V3IAP.ICaldafenOrderProductParam { ProductId = l.id, SalePrice = l.price, Quantity = l.quantity }).ToArray(),
                PurchaseParam = new V3IAP.ICaldafenPurchaseParam { Operation = operation },
                ExtraData = "order-7"
            };

        /// <summary>
        /// Starts a V1 purchase and waits until its result callback has run, returning the code and
        /// the purchase; onDestroy, when given, runs later, when the purchase popup is closed.
        /// </summary>
        protected static (uint code, CaldafenPCPurchaseResult purchase) PurchaseV1(CaldafenPCStartPurchaseParam order, OnIAPPopupDestroyFinished onDestroy = null)
        {
            (uint, CaldafenPCPurchaseResult)? got = null;
            IAP_StartPurchaseEx(order, (r, p) => got = (r.result.resultCode, p), onDestroy);
            Pump(() => got.HasValue);
            return got.Value;
        }

        /// <summary>
        /// While a transaction is unpaid the call still returns success, with status false and
        /// empty arrays, so only status tells paid from unpaid.
        /// </summary>
        protected static (uint code, bool status, CaldafenPCPurchasedProduct[] lines, CaldafenPCChargeInfo[] charges) ConfirmV1(long master)
        {
            (uint, bool, CaldafenPCPurchasedProduct[], CaldafenPCChargeInfo[])? got = null;
            IAP_ConfirmPurchase(master, (r, ok, lines, charges) => got = (r.result.resultCode, ok, lines, charges));
            Pump(() => got.HasValue);
            return got.Value;
        }

        /// <summary>
        /// Same flow as PurchaseV1, reading the code from Result.ResultCode and pumping with the V3
        /// dispatch function.
        /// </summary>
        protected static (uint code, V3IAP.ICaldafenStartPurchaseOutcome outcome) PurchaseV3(V3IAP.ICaldafenStartPurchaseParam order, V3IAP.OnIAPPopupDestroyCallback onDestroy = null)
        {
            (uint, V3IAP.ICaldafenStartPurchaseOutcome)? got = null;
            V3IAP.Caldafen_StartPurchase(order, (r, o) => got = (r.Result.ResultCode, o), onDestroy);
            Pump3(() => got.HasValue);
            return got.Value;
        }

        /// <summary>
        /// Passes the master number inside a parameter struct; paid state comes back as
        /// outcome.IsConfirmed.
        /// </summary>
        protected static (uint code, V3IAP.ICaldafenConfirmPurchaseOutcome outcome) ConfirmV3(long master)
        {
            (uint, V3IAP.ICaldafenConfirmPurchaseOutcome)? got = null;
            V3IAP.Caldafen_ConfirmPurchase(new V3IAP.ICaldafenConfirmPurchaseParam { TxnMasterNo = master }, (r, o) => got = (r.Result.ResultCode, o));
            Pump3(() => got.HasValue);
            return got.Value;
        }
    }

    /// <summary>
    /// Checks when the store may open and what each call reports while it is closed.
    /// </summary>
    public class IAPStoreTests : StoreStandIn
    {
        [Fact]
        public void V1StoreStartAndStop()
        {
            // Before Base starts, the store reports BASE_NOT_INITIALIZED rather than
            // NOT_INITIALIZED.
            Assert.Equal(Code(IAPSDKResultCode.BASE_NOT_INITIALIZED), IAP_Initialize("shop-key").resultCode);
            StartV1();
            // An empty shop key is refused and leaves the store closed, so the stop that follows
            // reports NOT_INITIALIZED.
            Assert.Equal(Code(IAPSDKResultCode.INVALID_PARAM), IAP_Initialize("").resultCode);
            Assert.Equal(Code(IAPSDKResultCode.NOT_INITIALIZED), IAP_UnInitialize().resultCode);
            // A zero window handle is accepted.
            Assert.True(IAP_InitializeWithWndInfo("shop-key", IntPtr.Zero).IsSuccessful());
            Assert.Equal(Code(IAPSDKResultCode.ALREADY_INITIALIZED), IAP_Initialize("shop-key").resultCode);
            string version = "";
            // Fills the version string, with 64 given as the buffer size.
            Assert.True(IAP_GetVersion(ref version, 64).IsSuccessful());
            Assert.NotEmpty(version);
            // After a stop the store can be opened again.
            Assert.True(IAP_UnInitialize().IsSuccessful());
            Assert.True(IAP_Initialize("shop-key").IsSuccessful());
        }

        [Fact]
        public void StoreCallsNeedTheStoreStarted()
        {
            // The callback writes the code into this nullable, and the pump runs until it is set;
            // it is reset to null before each later call so a stale value cannot end the wait.
            uint? code = null;
            IAP_FetchShopCategories((r, list) => code = r.result.resultCode);
            Pump(() => code.HasValue);
            Assert.Equal(Code(IAPSDKResultCode.BASE_NOT_INITIALIZED), code);

            StartV1();
            code = null;
            IAP_FetchInventory((r, list) => code = r.result.resultCode);
            Pump(() => code.HasValue);
            Assert.Equal(Code(IAPSDKResultCode.NOT_INITIALIZED), code);
            // With Base started but the store not opened, callback calls and the synchronous
            // CloseAllPopups both report NOT_INITIALIZED.
            Assert.Equal(Code(IAPSDKResultCode.NOT_INITIALIZED), IAP_CloseAllPopups().resultCode);

            // a Base stop stops the store too
            Assert.True(IAP_Initialize("shop-key").IsSuccessful());
            Base.Base_UnInitialize();
            // Restarting Base does not reopen the store; it needs IAP_Initialize again.
            StartV1();
            Assert.Equal(Code(IAPSDKResultCode.NOT_INITIALIZED), IAP_UnInitialize().resultCode);
        }

        [Fact]
        public void V3StoreOpensWithTheShopKeyOfTheStart()
        {
            uint? code = null;
            // With nothing started, V3 reports the common NotInitialized code; unlike V1, it has
            // no separate code for a Base that has not started.
            V3IAP.Caldafen_FetchShopCategories((r, list) => code = r.Result.ResultCode);
            Pump3(() => code.HasValue);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), code);

            // With an empty shop key the store stays closed even though V3 itself was started.
            StartV3(shopKey: "");
            code = null;
            V3IAP.Caldafen_FetchInventory((r, list) => code = r.Result.ResultCode);
            Pump3(() => code.HasValue);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), code);

            // Stops V3 so it can start again with StartV3's default shop key, which does open the
            // store.
            V3Base.Caldafen_Uninitialize();
            StartV3();
            code = null;
            V3IAP.Caldafen_FetchInventory((r, list) => code = r.Result.ResultCode);
            Pump3(() => code.HasValue);
            Assert.Equal(Ok, code);
        }
    }

    /// <summary>
    /// Checks that categories and products read back with the catalogue's values.
    /// </summary>
    public class IAPCatalogueTests : StoreStandIn
    {
        [Fact]
        public void V1ShopCategories()
        {
            StartStoreV1();
            CaldafenPCShopCategory[] got = null;
            IAP_FetchShopCategories((r, list) => got = list);
            Pump(() => got != null);
            // Categories come back in catalogue order, and PACKS carries its parent, display
            // number, name and depth from its record.
            Assert.Equal(new[] { "ITEMS", "PACKS" }, got.Select(c => c.categoryId));
            Assert.Equal(("ITEMS", 2, "Packs", 2), (got[1].parentCategoryId, got[1].displayNumber, got[1].name, got[1].depth));
        }

        [Fact]
        public void V3ShopCategories()
        {
            StartStoreV3();
            V3IAP.ICaldafenShopCategoryList? got = null;
            V3IAP.Caldafen_FetchShopCategories((r, list) => got = list);
            Pump3(() => got.HasValue);
            Assert.Equal(new[] { "ITEMS", "PACKS" }, got.Value.Select(c => c.CategoryId));
            // V3 names the same fields differently and has no display number.
            Assert.Equal(("ITEMS", "Packs", 2), (got.Value[1].CategoryParentId, got.Value[1].CategoryName, got.Value[1].CategoryDepth));
        }

        [Fact]
        public void V1ProductsOfACategoryByPage()
        {
            StartStoreV1();
            CaldafenPCProduct[] page2 = null;
            // Pages are numbered from 1, so page 2 with size 1 holds only the second ITEMS
            // product, 1002. Only the second request is waited for, so reading page2 relies on
            // callbacks arriving in request order.
            IAP_FetchProducts(new CaldafenPCFetchProductParam { categoryId = "ITEMS", pageNumber = 2, pageSize = 1 }, (r, list) => page2 = list);
            CaldafenPCProductEx[] all = null;
            IAP_FetchProductsEx(new CaldafenPCFetchProductParam { categoryId = "ITEMS", pageNumber = 1, pageSize = 10 }, (r, list) => all = list);
            Pump(() => all != null);
            Assert.Equal(1002, Assert.Single(page2).productId);
            // 2001 is missing: a category query does not take in products of its child categories.
            Assert.Equal(new long[] { 1001, 1002 }, all.Select(p => p.productId));
            var gem = all[0];
            // type=2 comes back as IN_GAME_ITEM, and categoryName is taken from the category
            // record, not the product line.
            Assert.Equal(("gem", "Gems", 100, ProductTypeCode.IN_GAME_ITEM, "Items", "KRW"), (gem.gameItemId, gem.name, gem.quantity, gem.productTypeCode, gem.categoryName, gem.currencyCode));
            // isDiscount is true because sale_price 1000 is below price 1200; availability=3
            // arrives as a short.
            Assert.Equal((1200.0, 1000.0, true, "gem.png", (short)3), (gem.price, gem.salePrice, gem.isDiscount, gem.thumbnailUrl, gem.purchaseAvailabilityCode));
        }

        [Fact]
        public void V3ProductsOfACategoryByPage()
        {
            StartStoreV3();
            V3IAP.ICaldafenProductList? got = null;
            // V3 PageIndex also starts at 1: index 1 with size 1 yields only 1001.
            V3IAP.Caldafen_FetchProducts(new V3IAP.ICaldafenFetchProductsParam { CategoryId = "ITEMS", PageIndex = 1, PageSize = 1 }, (r, list) => got = list);
            Pump3(() => got.HasValue);
            var gem = Assert.Single(got.Value);
            Assert.Equal((1001L, "Gems", "ITEMS", 1200.0, 1000.0, true), (gem.ProductId, gem.ProductName, gem.CategoryId, gem.Price, gem.SalePrice, gem.IsDiscounted));
            Assert.Equal((V3IAP.ECaldafenProductTypeCode.k_ECaldafenProductTypeCode_InGameItem, (short)3), (gem.ProductTypeCode, gem.PurchaseAvailabilityCode));
        }

        [Fact]
        public void ProductQueriesRefuseBadPagesAndEmptyCategories()
        {
            // Each tuple is (category, page, size). Page 0, size 0 and an empty category are
            // refused with an empty list; an unknown category is no error and simply has no
            // products.
            var queries = new[] { ("ITEMS", 0, 5), ("ITEMS", 1, 0), ("", 1, 5), ("NO_SUCH", 1, 5) };
            var invalid = (Code(IAPSDKResultCode.INVALID_PARAM), 0);
            var expected = new[] { invalid, invalid, invalid, (Ok, 0) };
            // Callbacks append here, so the comparison expects the callbacks to arrive in the
            // order of the queries.
            var codes = new System.Collections.Generic.List<(uint, int)>();
            StartStoreV1();
            foreach (var (category, page, size) in queries)
                IAP_FetchProducts(new CaldafenPCFetchProductParam { categoryId = category, pageNumber = page, pageSize = size }, (r, list) => codes.Add((r.result.resultCode, list.Length)));
            Pump(() => codes.Count == 4);
            Assert.Equal(expected, codes);

            // Stops V1 so the same queries run against a V3 start in the same test; V3 must give
            // the same codes and list sizes.
            Base.Base_UnInitialize();
            StartStoreV3();
            codes.Clear();
            foreach (var (category, page, size) in queries)
                V3IAP.Caldafen_FetchProducts(new V3IAP.ICaldafenFetchProductsParam { CategoryId = category, PageIndex = (uint)page, PageSize = (uint)size }, (r, list) => codes.Add((r.Result.ResultCode, list.Count)));
            Pump3(() => codes.Count == 4);
            Assert.Equal(expected, codes);
        }
    }

    /// <summary>
    /// Follows orders from purchase through payment to confirmation, and checks the inventory that
    /// paid orders produce.
    /// </summary>
    public class IAPPurchaseTests : StoreStandIn
    {
        [Fact]
        public void V1PurchaseStaysUnpaidUntilTheBuyerPays()
        {
            StartStoreV1();
            // Orders 2 x 1001 at its sale price 1000 and 1 x 1002 at 500, for a total of 2 x 1000
            // + 1 x 500 = 2500.
            var (code, p) = PurchaseV1(Order(CaldafenPCPurchaseOperation.DEFAULT, Line(1001, 1000, 2), Line(1002, 500, 1)));
            Assert.Equal(Ok, code);
            // The order ends unpaid, waiting for the payment window, and gives back the order's
            // extraData.
            Assert.Equal((false, PurchaseProgress.NEED_PAYMENT_WINDOW, "order-7"), (p.purchased, p.purchaseProgress, p.extraData));
            Assert.StartsWith("https://pay.invalid", p.oneTimePaymentUrl);
            // transactionDetailNumbers holds one number per line, in line order, matching each
            // purchased product's own detail number.
            Assert.Equal(p.transactionDetailNumbers, p.purchasedProducts.Select(l => l.transactionDetailNumber));
            Assert.Equal(new[] { (1001L, "ITEMS", 2), (1002L, "ITEMS", 1) }, p.purchasedProducts.Select(l => (l.productId, l.categoryId, l.totalQuantity)));
            // All lines are charged together as one charge of 2500, with the type and name from
            // the payment record.
            Assert.Equal((2500.0, 1, "Cash"), p.chargeInfos.Select(c => (c.chargeDeductVal, c.chargeType, c.chargeTypeName)).Single());

            // Confirming before payment still succeeds; unpaid shows only as a false status with
            // no lines and no charges.
            var unpaid = ConfirmV1(p.transactionMasterNumber);
            Assert.Equal((Ok, false, 0, 0), (unpaid.code, unpaid.status, unpaid.lines.Length, unpaid.charges.Length));

            // Paying returns true for a known master number.
            Assert.True(CaldafenStub_PayTransaction(p.transactionMasterNumber));
            var paid = ConfirmV1(p.transactionMasterNumber);
            Assert.True(paid.status);
            // Once paid, confirm returns the same detail numbers and the same single 2500 charge.
            Assert.Equal(p.transactionDetailNumbers, paid.lines.Select(l => l.transactionDetailNumber));
            Assert.Equal(2500.0, Assert.Single(paid.charges).chargeDeductVal);

            CaldafenPCPurchaseResult? plain = null;
            // The non-Ex start takes no destroy handler; each purchase gets a new master number
            // and starts unpaid.
            IAP_StartPurchase(Order(CaldafenPCPurchaseOperation.DEFAULT, Line(2001, 9900, 1)), (r, q) => plain = q);
            Pump(() => plain.HasValue);
            Assert.NotEqual(p.transactionMasterNumber, plain.Value.transactionMasterNumber);
            Assert.False(plain.Value.purchased);
        }

        [Fact]
        public void V3PurchaseStaysUnpaidUntilTheBuyerPays()
        {
            StartStoreV3();
            var (code, o) = PurchaseV3(Order3(V3IAP.ECaldafenPurchaseOperation.k_ECaldafenPurchaseOperation_Default, (1001, 1000, 2), (1002, 500, 1)));
            Assert.Equal(Ok, code);
            // IsPopupCreated is false because the Default operation opens no popup.
            Assert.Equal((false, V3IAP.ECaldafenPurchaseProgress.k_ECaldafenPurchaseProgress_NeedPaymentWindow, "order-7", false), (o.IsPurchased, o.PurchaseProgress, o.ExtraData, o.IsPopupCreated));
            Assert.StartsWith("https://pay.invalid", o.TempPaymentUrl);
            Assert.Equal(o.TxnDetailNos, o.PurchasedProducts.Select(l => l.TxnDetailNo));
            Assert.Equal(new[] { 1001L, 1002L }, o.PurchasedProducts.Select(l => l.ProductId));
            Assert.Equal(2500.0, Assert.Single(o.ChargeInfos).ChargeDeductVal);

            // As in V1, an unpaid confirm succeeds with IsConfirmed false and no products.
            var unpaid = ConfirmV3(o.TxnMasterNo);
            Assert.Equal((Ok, false, 0), (unpaid.code, unpaid.outcome.IsConfirmed, unpaid.outcome.PurchasedProducts.Length));

            Assert.True(CaldafenStub_PayTransaction(o.TxnMasterNo));
            var paid = ConfirmV3(o.TxnMasterNo);
            Assert.True(paid.outcome.IsConfirmed);
            Assert.Equal(o.TxnDetailNos, paid.outcome.PurchasedProducts.Select(l => l.TxnDetailNo));
            Assert.Equal(("Cash", 2500.0), paid.outcome.ChargeInfos.Select(c => (c.ChargeTypeName, c.ChargeDeductVal)).Single());
        }

        [Fact]
        public void BadOrdersAndUnknownTransactionsAreRefused()
        {
            StartStoreV1();
            // Each order differs from a valid one in a single way.
            var bad = Code(IAPSDKResultCode.INVALID_ORDER_PRODUCT_INFORMATION);
            // 9999 is not in the catalogue.
            Assert.Equal(bad, PurchaseV1(Order(CaldafenPCPurchaseOperation.DEFAULT, Line(9999, 1000, 1))).code);
            // A price of 1 does not match 1001's sale price of 1000.
            Assert.Equal(bad, PurchaseV1(Order(CaldafenPCPurchaseOperation.DEFAULT, Line(1001, 1, 1))).code);
            // One bad line, quantity 0, refuses the whole order even though the 1002 line is
            // valid.
            Assert.Equal(bad, PurchaseV1(Order(CaldafenPCPurchaseOperation.DEFAULT, Line(1002, 500, 1), Line(1001, 1000, 0))).code);
            // An order with no lines is a parameter error, not a product error.
            Assert.Equal(Code(IAPSDKResultCode.INVALID_PARAM), PurchaseV1(Order(CaldafenPCPurchaseOperation.DEFAULT)).code);
            // An unknown master number is refused by confirm and cannot be paid.
            Assert.Equal(Code(IAPSDKResultCode.INVALID_PARAM), ConfirmV1(12345).code);
            Assert.False(CaldafenStub_PayTransaction(12345));

            Base.Base_UnInitialize();
            StartStoreV3();
            // Even with the web-view operation, an order refused for its price (999 against 1000)
            // opens no popup.
            var refused = PurchaseV3(Order3(V3IAP.ECaldafenPurchaseOperation.k_ECaldafenPurchaseOperation_WithWebView, (1001, 999, 1)));
            // V3 reports this refusal through ECaldafenResultCode, not the common code enum.
            Assert.Equal((uint)V3Base.ECaldafenResultCode.k_ECaldafenResultCode_InvalidOrderProductInformation, refused.code);
            Assert.False(refused.outcome.IsPopupCreated);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam), ConfirmV3(12345).code);
        }

        [Fact]
        public void V1InventoryHoldsPaidPurchasesOnly()
        {
            StartStoreV1();
            // Fetches the inventory and pumps until it arrives.
            CaldafenPCInventoryItem[] Inventory()
            {
                CaldafenPCInventoryItem[] got = null;
                IAP_FetchInventory((r, list) => got = list);
                Pump(() => got != null);
                return got;
            }
            Assert.Empty(Inventory());
            var p = PurchaseV1(Order(CaldafenPCPurchaseOperation.DEFAULT, Line(1001, 1000, 3))).purchase;
            // Makes a second, unpaid purchase whose product must stay out of the inventory.
            PurchaseV1(Order(CaldafenPCPurchaseOperation.DEFAULT, Line(1002, 500, 1)));
            Assert.Empty(Inventory());
            CaldafenStub_PayTransaction(p.transactionMasterNumber);
            // Only the paid transaction shows up, as one item with its master number, its first
            // detail number and the quantity 3 ordered, plus the game item id, name and thumbnail
            // from the catalogue.
            var item = Assert.Single(Inventory());
            Assert.Equal((p.transactionMasterNumber, p.transactionDetailNumbers[0], 1001L, "gem", "Gems", 3, "gem.png"),
                (item.transactionMasterNumber, item.transactionDetailNumber, item.productId, item.gameItemId, item.productName, item.quantity, item.thumbnailUrl));

            CaldafenPCProduct[] products = null;
            IAP_FetchProducts(new CaldafenPCFetchProductParam { categoryId = "ITEMS", pageNumber = 1, pageSize = 10 }, (r, list) => products = list);
            Pump(() => products != null);
            // purchasedAtLeastOnce is true only for 1001, since 1002 was ordered but never paid.
            Assert.Equal(new[] { true, false }, products.Select(x => x.purchasedAtLeastOnce));
        }

        [Fact]
        public void V3InventoryHoldsPaidPurchasesOnly()
        {
            StartStoreV3();
            V3IAP.ICaldafenInventoryList Inventory()
            {
                V3IAP.ICaldafenInventoryList? got = null;
                V3IAP.Caldafen_FetchInventory((r, list) => got = list);
                Pump3(() => got.HasValue);
                return got.Value;
            }
            Assert.Empty(Inventory());
            // Runs the same check as V1 with one unpaid purchase of the PACKS product.
            var o = PurchaseV3(Order3(V3IAP.ECaldafenPurchaseOperation.k_ECaldafenPurchaseOperation_Default, (2001, 9900, 1))).outcome;
            Assert.Empty(Inventory());
            CaldafenStub_PayTransaction(o.TxnMasterNo);
            var item = Assert.Single(Inventory());
            Assert.Equal((o.TxnMasterNo, o.TxnDetailNos[0], 2001L, "Pack", 1), (item.TxnMasterNo, item.TxnDetailNo, item.ProductId, item.ProductName, item.Quantity));
        }
    }

    /// <summary>
    /// Checks the terms, payment, voided-purchase and withdraw calls and the popups they open.
    /// </summary>
    public class IAPPageTests : StoreStandIn
    {
        [Fact]
        public void V1TermsAgreement()
        {
            StartStoreV1();
            (bool, string)? plain = null, ex = null;
            IAP_FetchTermsAgreement(new CaldafenPCTermsOption(), (r, agreed, url) => plain = (agreed, url));
            IAP_FetchTermsAgreementEx(new CaldafenPCTermsOption { operation = CaldafenPCTermsOperation.WITH_WEBVIEW }, (r, agreed, url) => ex = (agreed, url), null);
            Pump(() => ex.HasValue);
            // The catalogue's agreed=1 comes back as true, and the Ex call with WITH_WEBVIEW
            // returns the same agreement and URL.
            Assert.Equal((true, "https://terms.invalid"), plain);
            Assert.Equal(plain, ex);
        }

        [Fact]
        public void V3TermsAgreement()
        {
            StartStoreV3();
            V3IAP.ICaldafenTermsAgreementOutcome? got = null;
            V3IAP.Caldafen_FetchTermsAgreement(new V3IAP.ICaldafenFetchTermsAgreementParam(), (r, o) => got = o, null);
            Pump3(() => got.HasValue);
            // The default parameter opens no popup.
            Assert.Equal((true, "https://terms.invalid", false), (got.Value.IsAgreed, got.Value.Url, got.Value.IsPopupCreated));
        }

        [Fact]
        public void V1PaymentPage()
        {
            StartStoreV1();
            string plain = null, ex = null;
            IAP_StartPayment(new CaldafenPCPaymentOption(), (r, url) => plain = url);
            IAP_StartPaymentEx(new CaldafenPCPaymentOption { operation = CaldafenPCPaymentOperation.WITH_WEBVIEW }, (r, url) => ex = url, r => { });
            Pump(() => ex != null);
            // Both the plain and the WITH_WEBVIEW call return the payment record's URL unchanged.
            Assert.Equal("https://pay.invalid", plain);
            Assert.Equal(plain, ex);
        }

        [Fact]
        public void V1VoidedPurchasesComeFromTheServerData()
        {
            StartStoreV1();
            CaldafenPCVoidedPurchase[] got = null;
            IAP_FetchVoidedPurchases((r, list) => got = list);
            Pump(() => got != null);
            var v = Assert.Single(got);
            // The fields come straight from the shop_voided record; productId and userId come back
            // as strings.
            Assert.Equal((5001L, "MK", "1001", "42", 1700000000000L), (v.tid, v.marketCode, v.productId, v.userId, v.voidedMillis));
        }

        [Fact]
        public void V1WithdrawGame()
        {
            StartStoreV1();
            (uint, bool)? got = null;
            bool closed = false;
            // The withdraw popup opens even with the default option; the call succeeds with
            // withdrawn false, and its destroy handler runs only once the popups are closed.
            IAP_WithdrawGame(new CaldafenPCWithdrawGameOption(), (r, withdrawn) => got = (r.result.resultCode, withdrawn), r => closed = true);
            Pump(() => got.HasValue);
            Assert.Equal((Ok, false), got);
            Assert.False(closed);
            // CloseAllPopups returns at once; the destroy callback still has to be pumped.
            Assert.True(IAP_CloseAllPopups().IsSuccessful());
            Pump(() => closed);
        }

        [Fact]
        public void V3WithdrawGame()
        {
            StartStoreV3();
            V3IAP.ICaldafenWithdrawGameOutcome? got = null;
            uint? closed = null;
            // The destroy callback reports, through MethodCode, which method opened the popup.
            V3IAP.Caldafen_WithdrawGame(new V3IAP.ICaldafenWithdrawGameParam(), (r, o) => got = o, r => closed = r.Result.MethodCode);
            Pump3(() => got.HasValue);
            // Unlike a Default purchase, withdraw reports a created popup.
            Assert.Equal((false, true), (got.Value.IsGameWithdrawn, got.Value.IsPopupCreated));
            Assert.True(V3Base.Caldafen_CloseAllPopups().IsSuccessful);
            Pump3(() => closed.HasValue);
            Assert.Equal((uint)V3IAP.ECaldafenIAPMethodCode.k_ECaldafenIAPMethodCode_WithdrawGame, closed);
        }

        [Fact]
        public void OnlyWebViewOperationsOpenPopupsAndClosingThemFiresTheirDestroyCallbacks()
        {
            StartStoreV1();
            var destroyed = new System.Collections.Generic.List<string>();
            // Makes three purchases: a DEFAULT one whose handler must never run, a web-view one
            // whose handler records its result code, and a web-view one with no handler.
            PurchaseV1(Order(CaldafenPCPurchaseOperation.DEFAULT, Line(1002, 500, 1)), r => destroyed.Add("no web view"));
            PurchaseV1(Order(CaldafenPCPurchaseOperation.WITH_WEBVIEW, Line(1002, 500, 1)), r => destroyed.Add("purchase:" + r.result.resultCode));
            PurchaseV1(Order(CaldafenPCPurchaseOperation.WITH_WEBVIEW, Line(1002, 500, 1))); // no destroy handler

            // a pending destroy wrapper without a handler leaves other registrations working
            Base.CallbackResult? renewed = null;
            // Registers a token-renewal callback to show that unrelated callbacks still arrive
            // while those popups are pending.
            Base.Base_AccessTokenRenewed((r, token) => renewed = r);
            Assert.True(CaldafenStub_PushNotice(0));
            Pump(() => renewed.HasValue);
            Assert.Equal(Ok, renewed.Value.result.resultCode);
            // Nothing is destroyed before the popups are closed.
            Assert.Empty(destroyed);
            Assert.True(IAP_CloseAllPopups().IsSuccessful());
            Pump(() => destroyed.Count == 1);
            // Closing fires only the handler of the web-view purchase, with code 0; the DEFAULT
            // purchase opened no popup and the handlerless popup adds nothing.
            Assert.Equal(new[] { "purchase:0" }, destroyed);

            Base.Base_UnInitialize();
            StartStoreV3();
            var (code, outcome) = PurchaseV3(Order3(V3IAP.ECaldafenPurchaseOperation.k_ECaldafenPurchaseOperation_WithWebView, (1002, 500, 1)), r => destroyed.Add("v3 purchase"));
            Assert.True(outcome.IsPopupCreated);
            Assert.True(V3Base.Caldafen_CloseAllPopups().IsSuccessful);
            // The V3 web-view purchase reports a created popup, and its handler adds the second
            // entry.
            Pump3(() => destroyed.Count == 2);
        }
    }
}
