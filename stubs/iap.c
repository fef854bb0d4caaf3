/* Stand-in for the platform's native SDK: IAP module (the in-game store), V1 (CaldafenAPI_*, IAPSDK)
 * and V3 (Caldafen_*), and the shop and billing servers behind it. Not the real SDK; see stub.h.
 * The catalogue (shop_category, shop_product rows), the terms (shop_terms), the payment page
 * (shop_payment) and the voided purchases (shop_voided) come from the data file. The billing server
 * here takes no payment: a transaction stays unpaid unless a test calls CaldafenStub_PayTransaction,
 * which stands for the buyer paying on the payment page. Transactions last for the Base session.
 * A purchase, terms or payment call with a web view operation (and every withdraw call) opens a
 * popup whose destroy callback fires when popups close; the web view mode is not looked at. */
#define _GNU_SOURCE
#include "stub.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SDK "IAPSDK"
/* V1 method codes (IAP.IAPSDKMethod) and V3 method codes (V3.IAP.ECaldafenIAPMethodCode) */
enum {
    M1_INITIALIZE = 1, M1_FETCH_SHOP_CATEGORIES = 80, M1_FETCH_PRODUCTS = 81,
    M1_START_PURCHASE = 82, M1_CONFIRM_PURCHASE = 83, M1_FETCH_INVENTORY = 84, M1_FETCH_TERMS_AGREEMENT = 85,
    M1_START_PAYMENT = 86, M1_FETCH_VOIDED_PURCHASES = 87, M1_CLOSE_ALL_POPUPS = 88, M1_WITHDRAW_GAME = 89
};
enum {
    M3_FETCH_SHOP_CATEGORIES = 2000, M3_FETCH_PRODUCTS = 2001, M3_START_PURCHASE = 2002, M3_CONFIRM_PURCHASE = 2003,
    M3_FETCH_INVENTORY = 2004, M3_FETCH_TERMS_AGREEMENT = 2005, M3_WITHDRAW_GAME = 2006
};
/* V3 kinds (V3.IAP.ECaldafenIAPTypeKind); the voided purchase kind is the stand-in's own (V1 only) */
enum {
    K_SHOP_CATEGORY = 2000, K_PRODUCT = 2001, K_START_PURCHASE_OUTCOME = 2002, K_PURCHASED_PRODUCT = 2003,
    K_CHARGE_INFO = 2004, K_INVENTORY_ITEM = 2005, K_CONFIRM_OUTCOME = 2008, K_WITHDRAW_OUTCOME = 2009,
    K_TERMS_OUTCOME = 2010, K_SHOP_CATEGORY_LIST = 2011, K_PRODUCT_LIST = 2012, K_INVENTORY_LIST = 2013,
    K_ORDER_PRODUCT_PARAM = 2501, K_VOIDED = 2900
};
enum { RC1_INVALID_ORDER = 88, RC3_INVALID_ORDER = 503, NEED_PAYMENT_WINDOW = 1 };

/* g_txns: the billing server's transactions, one StartPurchaseOutcome object each (slots below) */
static struct { bool v1Started; Obj *txns; long long serial; } g_iap;

static void iap_reset(void) { obj_free(g_iap.txns); memset(&g_iap, 0, sizeof g_iap); }
__attribute__((constructor)) static void reg(void) { register_reset(iap_reset); }

static uint32_t v1_ready(void) { return module_ready(g_iap.v1Started); }
/* V3 has no store start of its own: the shop key given to Caldafen_Initialize opens the store. */
static uint32_t v3_ready(void) { return g_base.initialized && !u16empty(g_base.shopKey) ? RC_SUCCESS : RC_NOT_INITIALIZED; }

static Obj *obj_clone(const Obj *o)
{
    Obj *c = obj_new(o->kind, false);
    memcpy(c->i, o->i, sizeof c->i);
    memcpy(c->f, o->f, sizeof c->f);
    for (int k = 0; k < 12; k++) c->s[k] = u16dup(o->s[k]);
    for (int k = 0; k < 4; k++) c->o[k] = o->o[k] ? obj_clone(o->o[k]) : NULL;
    for (uint32_t k = 0; k < o->count; k++) obj_add(c, obj_clone(o->items[k]));
    for (uint32_t k = 0; k < o->count2; k++) obj_add2(c, obj_clone(o->items2[k]));
    if (o->nnums) { c->nums = malloc(o->nnums * sizeof *c->nums); memcpy(c->nums, o->nums, o->nnums * sizeof *c->nums); c->nnums = o->nnums; }
    return c;
}

/* ---- the shop server: catalogue, terms, voided purchases ----
 * V3 object slots: ShopCategory s0 id s1 parent s2 name i0 display no i1 depth. Product i0 id s0 game
 * item id s1 name s2 description i1 quantity i2 type s3 category id s4 category name s5 currency
 * f0 price (also the display price) s6 price text f1 sale price (also the display sale price) s7
 * sale price text i3 discounted i4 discount type i5 discount value f2/f3 discount begin/end i6 total
 * i7 member i8 guid quantity s8 thumbnail i9 withdrawable i10 purchased once i11 limit type i12 limit
 * count i13 sale limit f4/f5 sale begin/end i14 availability (dates are millisecond numbers).
 * PurchasedProduct i0 detail no i1 product id s0 category id i2 total i3 member i4 guid quantity.
 * ChargeInfo f0 amount (also the display amount) i0 type s0 type name. InventoryItem i0 master no
 * i1 detail no i2 product id s0 game item id s1 product name i3 quantity s2 thumbnail.
 * StartPurchaseOutcome i0 master no, nums detail nos, s0 payment page, i1 progress, i2 purchased (paid),
 * s1 extra data, items purchased products, items2 charges, i3 popup created. ConfirmPurchaseOutcome
 * i0 confirmed, items, items2. TermsAgreementOutcome i0 agreed s0 url i1 popup. WithdrawGameOutcome
 * i0 withdrawn i1 popup. Lists: items. Voided (V1 only) i0 tid s0 market s1 product id s2 market
 * product id s3 user id i1 character no i2 purchase ms i3 voided ms. */
static const Row *category_row(const char *id)
{
    for (const Row *r = data_first("shop_category"); r; r = data_next(r)) if (!strcmp(row_get(r, "id") ? row_get(r, "id") : "", id)) return r;
    return NULL;
}
static const Row *product_row(long long id)
{
    for (const Row *r = data_first("shop_product"); r; r = data_next(r)) if (row_int(r, "id", 0) == id) return r;
    return NULL;
}
static double sale_price(const Row *r) { return row_num(r, "sale_price", row_num(r, "price", 0)); }

static Obj *txn(long long master)
{
    for (uint32_t k = 0; g_iap.txns && k < g_iap.txns->count; k++) if (g_iap.txns->items[k]->i[0] == master) return g_iap.txns->items[k];
    return NULL;
}
static bool purchased_once(long long productId)
{
    for (uint32_t k = 0; g_iap.txns && k < g_iap.txns->count; k++)
        for (uint32_t l = 0; g_iap.txns->items[k]->i[2] && l < g_iap.txns->items[k]->count; l++)
            if (g_iap.txns->items[k]->items[l]->i[1] == productId) return true;
    return false;
}

static Obj *categories(uint32_t rc)
{
    Obj *list = obj_new(K_SHOP_CATEGORY_LIST, false);
    for (const Row *r = rc ? NULL : data_first("shop_category"); r; r = data_next(r)) {
        Obj *c = obj_new(K_SHOP_CATEGORY, false);
        c->s[0] = row_u16(r, "id"); c->s[1] = row_u16(r, "parent"); c->s[2] = row_u16(r, "name");
        c->i[0] = row_int(r, "display_no", 0); c->i[1] = row_int(r, "depth", 0);
        obj_add(list, c);
    }
    return list;
}

static Obj *product(const Row *r)
{
    Obj *p = obj_new(K_PRODUCT, false);
    const char *cat = row_get(r, "category"), *cur = row_get(r, "currency");
    p->i[0] = row_int(r, "id", 0);
    p->s[0] = row_u16(r, "game_item_id"); p->s[1] = row_u16(r, "name"); p->s[2] = row_u16(r, "description");
    p->i[1] = row_int(r, "quantity", 1); p->i[2] = row_int(r, "type", 0);
    p->s[3] = u16from(cat); p->s[4] = row_u16(category_row(cat ? cat : ""), "name"); p->s[5] = u16from(cur);
    p->f[0] = row_num(r, "price", 0); p->f[1] = sale_price(r);
    p->s[6] = u16fmt("%g %s", p->f[0], cur ? cur : ""); p->s[7] = u16fmt("%g %s", p->f[1], cur ? cur : "");
    p->i[3] = p->f[1] < p->f[0]; p->i[4] = row_int(r, "discount_type", 0); p->i[5] = row_int(r, "discount_value", 0);
    p->f[2] = row_num(r, "discount_begin", 0); p->f[3] = row_num(r, "discount_end", 0);
    p->i[6] = row_int(r, "total_quantity", 0); p->i[7] = row_int(r, "member_quantity", 0); p->i[8] = row_int(r, "guid_quantity", 0);
    p->s[8] = row_u16(r, "thumbnail"); p->i[9] = row_int(r, "can_withdraw", 0) != 0; p->i[10] = purchased_once(p->i[0]);
    p->i[11] = row_int(r, "limit_type", 0); p->i[12] = row_int(r, "limit_count", 0); p->i[13] = row_int(r, "sale_limit", 0);
    p->f[4] = row_num(r, "sale_begin", 0); p->f[5] = row_num(r, "sale_end", 0); p->i[14] = row_int(r, "availability", 0);
    return p;
}

/* Products of one category, one page (pages count from 1); an empty category id or a bad page is
 * refused, an unknown category has no products. */
static Obj *products(const u16 *category, long long page, long long size, uint32_t *rc)
{
    Obj *list = obj_new(K_PRODUCT_LIST, false);
    if (!*rc && (u16empty(category) || page < 1 || size < 1)) *rc = RC_INVALID_PARAM;
    if (*rc) return list;
    char *cat = u8from(category);
    unsigned long long skip = (unsigned long long)(page - 1) * (unsigned long long)size;
    for (const Row *r = data_first("shop_product"); r && list->count < size; r = data_next(r)) {
        if (strcmp(row_get(r, "category") ? row_get(r, "category") : "", cat)) continue;
        if (skip) skip--;
        else obj_add(list, product(r));
    }
    free(cat);
    return list;
}

/* Only paid transactions are credited. */
static Obj *inventory(uint32_t rc)
{
    Obj *list = obj_new(K_INVENTORY_LIST, false);
    for (uint32_t k = 0; !rc && g_iap.txns && k < g_iap.txns->count; k++) {
        Obj *t = g_iap.txns->items[k];
        for (uint32_t l = 0; t->i[2] && l < t->count; l++) {
            Obj *line = t->items[l], *it = obj_new(K_INVENTORY_ITEM, false);
            const Row *r = product_row(line->i[1]);
            it->i[0] = t->i[0]; it->i[1] = line->i[0]; it->i[2] = line->i[1]; it->i[3] = line->i[2];
            it->s[0] = row_u16(r, "game_item_id"); it->s[1] = row_u16(r, "name"); it->s[2] = row_u16(r, "thumbnail");
            obj_add(list, it);
        }
    }
    return list;
}

static Obj *terms(uint32_t rc, bool popup)
{
    Obj *o = obj_new(K_TERMS_OUTCOME, false);
    const Row *r = data_first("shop_terms");
    if (!rc) { o->i[0] = row_int(r, "agreed", 0) != 0; o->s[0] = row_u16(r, "url"); o->i[1] = popup; }
    return o;
}

static Obj *voided(uint32_t rc)
{
    Obj *list = obj_new(K_VOIDED, false);
    for (const Row *r = rc ? NULL : data_first("shop_voided"); r; r = data_next(r)) {
        Obj *v = obj_new(K_VOIDED, false);
        v->i[0] = row_int(r, "tid", 0); v->s[0] = row_u16(r, "market_code"); v->s[1] = row_u16(r, "product_id");
        v->s[2] = row_u16(r, "market_product_id"); v->s[3] = row_u16(r, "user_id"); v->i[1] = row_int(r, "character_no", 0);
        v->i[2] = row_int(r, "purchase_millis", 0); v->i[3] = row_int(r, "voided_millis", 0);
        obj_add(list, v);
    }
    return list;
}

/* ---- the billing server ----
 * A good order has at least one line, and every line names a catalogue product at its sale price in
 * a quantity of at least 1; a bad line refuses the whole order with badOrder. A good order opens an
 * unpaid transaction with one charge of the summed sale prices. Returns a copy for the caller. */
static Obj *open_txn(Obj **lines, uint32_t n, const u16 *extraData, uint32_t *rc, uint32_t badOrder)
{
    if (!*rc && !n) *rc = RC_INVALID_PARAM;
    for (uint32_t k = 0; !*rc && k < n; k++) {
        const Row *r = product_row(lines[k]->i[0]);
        double diff = r ? lines[k]->f[0] - sale_price(r) : 1;
        if (!r || lines[k]->i[1] < 1 || diff > 0.005 || diff < -0.005) *rc = badOrder;
    }
    Obj *t = obj_new(K_START_PURCHASE_OUTCOME, false), *charge;
    if (*rc) return t;
    const Row *pay = data_first("shop_payment");
    t->i[0] = 7000000000LL + ++g_iap.serial;
    t->nums = calloc(n, sizeof *t->nums);
    t->nnums = n;
    obj_add2(t, charge = obj_new(K_CHARGE_INFO, false));
    for (uint32_t k = 0; k < n; k++) {
        Obj *line = obj_new(K_PURCHASED_PRODUCT, false);
        line->i[0] = t->nums[k] = 8000000000LL + ++g_iap.serial;
        line->i[1] = lines[k]->i[0];
        line->s[0] = row_u16(product_row(lines[k]->i[0]), "category");
        line->i[2] = line->i[3] = line->i[4] = lines[k]->i[1];
        charge->f[0] += lines[k]->f[0] * (double)lines[k]->i[1];
        obj_add(t, line);
    }
    charge->i[0] = row_int(pay, "charge_type", 0);
    charge->s[0] = row_u16(pay, "charge_type_name");
    t->s[0] = u16fmt("%s?txn=%lld", row_get(pay, "url") ? row_get(pay, "url") : "", (long long)t->i[0]);
    t->i[1] = NEED_PAYMENT_WINDOW;
    t->s[1] = u16dup(extraData ? extraData : U16_EMPTY);
    if (!g_iap.txns) g_iap.txns = obj_new(0, false);
    obj_add(g_iap.txns, t);
    return obj_clone(t);
}

/* An unknown transaction is refused; an unpaid one is not confirmed and carries nothing. */
static Obj *confirm(long long master, uint32_t *rc)
{
    Obj *c = obj_new(K_CONFIRM_OUTCOME, false), *t = *rc ? NULL : txn(master);
    if (!*rc && !t) *rc = RC_INVALID_PARAM;
    if (*rc || !t->i[2]) return c;
    c->i[0] = true;
    for (uint32_t k = 0; k < t->count; k++) obj_add(c, obj_clone(t->items[k]));
    for (uint32_t k = 0; k < t->count2; k++) obj_add2(c, obj_clone(t->items2[k]));
    return c;
}

/* Test-only: the buyer pays transaction `master` on the payment page, so the billing server marks
 * it paid. Returns false when the SDK is not started or the transaction is unknown. */
EXPORT bool CaldafenStub_PayTransaction(long long master)
{
    Obj *t = g_base.initialized ? txn(master) : NULL;
    if (t) t->i[2] = true;
    return t != NULL;
}

/* ================= V1 ================= */
#pragma pack(push, 4)
typedef struct { u16 *categoryId; int32_t pageNumber, pageSize; } FetchProductParamV1;
typedef struct { int64_t productId; double salePrice; int32_t quantity; } OrderProductV1;
typedef struct { void *deleter; int32_t operation, webviewMode, posX, posY, width, height; } OptionV1; /* purchase, terms, payment */
typedef struct { OrderProductV1 *products; uint32_t productsSize; OptionV1 option; u16 *serviceTxnNo, *extraData; } StartPurchaseParamV1;
typedef struct { int32_t webviewMode, posX, posY, width, height; } WithdrawOptionV1;
typedef struct { void (*deleter)(void *); u16 *categoryId, *parentCategoryId; int32_t displayNumber; u16 *name; int32_t depth; } CategoryV1;
typedef struct {
    void (*deleter)(void *); int64_t productId; u16 *gameItemId, *name, *description; int32_t quantity, productTypeCode;
    u16 *categoryId, *categoryName, *currencyCode; double price, displayPrice; u16 *displayPriceString;
    double salePrice, displaySalePrice; u16 *displaySalePriceString; bool isDiscount; int32_t discountType, discountTypeValue;
    int64_t discountBeginDate, discountEndDate; int32_t totalQuantity, memberQuantity, guidQuantity; u16 *thumbnailUrl;
    bool canWithdraw, purchasedAtLeastOnce; int32_t purchaseLimitTypeCode, purchaseLimitCount, saleLimitCount;
    int64_t saleBeginDate, saleEndDate;
} ProductV1;
typedef struct { ProductV1 p; int16_t purchaseAvailabilityCode; } ProductExV1;
typedef struct { void (*deleter)(void *); int64_t transactionDetailNumber, productId; u16 *categoryId; int32_t totalQuantity, memberQuantity, guidQuantity; } PurchasedProductV1;
typedef struct { void (*deleter)(void *); double chargeDeductVal, chargeDisplayDeductVal; int32_t chargeType; u16 *chargeTypeName; } ChargeInfoV1;
typedef struct {
    void (*deleter)(void *); int64_t transactionMasterNumber; int64_t *transactionDetailNumbers; uint32_t transactionDetailNumberSize;
    u16 *oneTimePaymentUrl; uint32_t purchaseProgress; bool purchased; u16 *extraData;
    PurchasedProductV1 *purchasedProducts; uint32_t purchasedProductCount; ChargeInfoV1 *chargeInfos; uint32_t chargeInfoCount;
} PurchaseResultV1;
typedef struct { void (*deleter)(void *); int64_t transactionMasterNumber, transactionDetailNumber, productId; u16 *gameItemId, *productName; int32_t quantity; u16 *thumbnailUrl; } InventoryItemV1;
typedef struct { void (*deleter)(void *); int64_t tid; u16 *marketCode, *productId, *marketProductId, *userId; int64_t characterNo, purchaseMillis, voidedMillis; } VoidedPurchaseV1;
#pragma pack(pop)

static void free_category(void *p) { CategoryV1 *c = p; free(c->categoryId); free(c->parentCategoryId); free(c->name); c->deleter = NULL; }
static void free_product(void *p)
{
    ProductV1 *o = p;
    u16 *s[] = { o->gameItemId, o->name, o->description, o->categoryId, o->categoryName, o->currencyCode, o->displayPriceString, o->displaySalePriceString, o->thumbnailUrl };
    for (size_t k = 0; k < sizeof s / sizeof *s; k++) free(s[k]);
    o->deleter = NULL;
}
static void free_purchased(void *p) { PurchasedProductV1 *o = p; free(o->categoryId); o->deleter = NULL; }
static void free_charge(void *p) { ChargeInfoV1 *o = p; free(o->chargeTypeName); o->deleter = NULL; }
static void free_inventory(void *p) { InventoryItemV1 *o = p; free(o->gameItemId); free(o->productName); free(o->thumbnailUrl); o->deleter = NULL; }
static void free_voided(void *p) { VoidedPurchaseV1 *o = p; free(o->marketCode); free(o->productId); free(o->marketProductId); free(o->userId); o->deleter = NULL; }

static void fill_category(void *d, const Obj *o)
{
    CategoryV1 *c = d;
    c->deleter = free_category; c->categoryId = u16dup(o->s[0]); c->parentCategoryId = u16dup(o->s[1]);
    c->displayNumber = (int32_t)o->i[0]; c->name = u16dup(o->s[2]); c->depth = (int32_t)o->i[1];
}
static void fill_product(void *d, const Obj *o)
{
    ProductV1 *p = d;
    p->deleter = free_product; p->productId = o->i[0];
    p->gameItemId = u16dup(o->s[0]); p->name = u16dup(o->s[1]); p->description = u16dup(o->s[2]);
    p->quantity = (int32_t)o->i[1]; p->productTypeCode = (int32_t)o->i[2];
    p->categoryId = u16dup(o->s[3]); p->categoryName = u16dup(o->s[4]); p->currencyCode = u16dup(o->s[5]);
    p->price = p->displayPrice = o->f[0]; p->displayPriceString = u16dup(o->s[6]);
    p->salePrice = p->displaySalePrice = o->f[1]; p->displaySalePriceString = u16dup(o->s[7]);
    p->isDiscount = o->i[3]; p->discountType = (int32_t)o->i[4]; p->discountTypeValue = (int32_t)o->i[5];
    p->discountBeginDate = (int64_t)o->f[2]; p->discountEndDate = (int64_t)o->f[3];
    p->totalQuantity = (int32_t)o->i[6]; p->memberQuantity = (int32_t)o->i[7]; p->guidQuantity = (int32_t)o->i[8];
    p->thumbnailUrl = u16dup(o->s[8]); p->canWithdraw = o->i[9]; p->purchasedAtLeastOnce = o->i[10];
    p->purchaseLimitTypeCode = (int32_t)o->i[11]; p->purchaseLimitCount = (int32_t)o->i[12]; p->saleLimitCount = (int32_t)o->i[13];
    p->saleBeginDate = (int64_t)o->f[4]; p->saleEndDate = (int64_t)o->f[5];
}
static void fill_product_ex(void *d, const Obj *o) { fill_product(d, o); ((ProductExV1 *)d)->purchaseAvailabilityCode = (int16_t)o->i[14]; }
static void fill_purchased(void *d, const Obj *o)
{
    PurchasedProductV1 *p = d;
    p->deleter = free_purchased; p->transactionDetailNumber = o->i[0]; p->productId = o->i[1]; p->categoryId = u16dup(o->s[0]);
    p->totalQuantity = (int32_t)o->i[2]; p->memberQuantity = (int32_t)o->i[3]; p->guidQuantity = (int32_t)o->i[4];
}
static void fill_charge(void *d, const Obj *o)
{
    ChargeInfoV1 *c = d;
    c->deleter = free_charge; c->chargeDeductVal = c->chargeDisplayDeductVal = o->f[0]; c->chargeType = (int32_t)o->i[0]; c->chargeTypeName = u16dup(o->s[0]);
}
static void fill_inventory(void *d, const Obj *o)
{
    InventoryItemV1 *it = d;
    it->deleter = free_inventory; it->transactionMasterNumber = o->i[0]; it->transactionDetailNumber = o->i[1]; it->productId = o->i[2];
    it->gameItemId = u16dup(o->s[0]); it->productName = u16dup(o->s[1]); it->quantity = (int32_t)o->i[3]; it->thumbnailUrl = u16dup(o->s[2]);
}
static void fill_voided(void *d, const Obj *o)
{
    VoidedPurchaseV1 *v = d;
    v->deleter = free_voided; v->tid = o->i[0]; v->marketCode = u16dup(o->s[0]); v->productId = u16dup(o->s[1]);
    v->marketProductId = u16dup(o->s[2]); v->userId = u16dup(o->s[3]); v->characterNo = o->i[1];
    v->purchaseMillis = o->i[2]; v->voidedMillis = o->i[3];
}

/* arrays of V1 structs that start with their deleter */
static void *structs_from(Obj **items, uint32_t n, size_t size, void (*fill)(void *, const Obj *))
{
    char *a = calloc(n ? n : 1, size);
    for (uint32_t k = 0; k < n; k++) fill(a + k * size, items[k]);
    return a;
}
static void structs_free(void *a, uint32_t n, size_t size)
{
    for (uint32_t k = 0; k < n; k++) CaldafenAPI_FreeStruct((char *)a + k * size);
    free(a);
}
static void free_purchase_result(void *p)
{
    PurchaseResultV1 *r = p;
    free(r->transactionDetailNumbers); free(r->oneTimePaymentUrl); free(r->extraData);
    structs_free(r->purchasedProducts, r->purchasedProductCount, sizeof(PurchasedProductV1));
    structs_free(r->chargeInfos, r->chargeInfoCount, sizeof(ChargeInfoV1));
    r->deleter = NULL;
}
typedef struct { void *data; uint32_t n; size_t size; } Arr;
static void release_arr(void *p) { Arr *a = p; structs_free(a->data, a->n, a->size); free(a); }
static void release_v1(void *p) { CaldafenAPI_FreeStruct(p); free(p); }

/* Calls fn(callbackResult, array, count) with the list's items as V1 structs; frees the list. */
static void push_v1_list(void *fn, uint32_t method, uint32_t rc, void *userData, Obj *list, size_t size, void (*fill)(void *, const Obj *))
{
    Arr *a = calloc(1, sizeof *a);
    a->data = structs_from(list->items, list->count, size, fill);
    a->n = list->count;
    a->size = size;
    obj_free(list);
    Job *j = v1_job(fn, 3, SDK, method, rc, userData, (intptr_t)a->data, a->n, 0);
    job_own(j, a, release_arr);
    job_push(j);
}

/* A popup stays open until popups close, then its destroy callback fires; an operation without one
 * answers its destroy callback POPUP_NOT_CREATED at once. */
static void v1_popup(bool popup, uint32_t method, void *onDestroy, void *userData2)
{
    Job *j = v1_job(onDestroy, 1, SDK, method, popup ? RC_SUCCESS : RC_POPUP_NOT_CREATED, userData2, 0, 0, 0);
    if (popup) popup_open(j);
    else job_push(j);
}

static uint32_t v1_start(const u16 *shopKey)
{
    if (u16empty(shopKey)) return RC_INVALID_PARAM;
    if (!g_base.initialized) return RC_BASE_NOT_INITIALIZED;
    if (g_iap.v1Started) return RC_ALREADY_INITIALIZED;
    g_iap.v1Started = true;
    return RC_SUCCESS;
}
EXPORT V1Result CaldafenAPI_IAPInitialize(const u16 *shopKey) { return v1_result(SDK, M1_INITIALIZE, v1_start(shopKey)); }
EXPORT V1Result CaldafenAPI_IAPInitializeWithWndInfo(const u16 *shopKey, void *mainWnd) { (void)mainWnd; return v1_result(SDK, M1_INITIALIZE, v1_start(shopKey)); }
EXPORT V1Result CaldafenAPI_IAPUnInitialize(void) { return module_stop(SDK, &g_iap.v1Started); }
EXPORT V1Result CaldafenAPI_IAPGetVersion(u16 *buf, uint32_t size) { return module_version(SDK, buf, size); }

EXPORT void CaldafenAPI_FetchShopCategories(void *fn, void *userData)
{
    uint32_t rc = v1_ready();
    push_v1_list(fn, M1_FETCH_SHOP_CATEGORIES, rc, userData, categories(rc), sizeof(CategoryV1), fill_category);
}

EXPORT void CaldafenAPI_FetchProducts(FetchProductParamV1 *p, void *fn, void *userData)
{
    uint32_t rc = v1_ready();
    Obj *list = products(p->categoryId, p->pageNumber, p->pageSize, &rc);
    push_v1_list(fn, M1_FETCH_PRODUCTS, rc, userData, list, sizeof(ProductV1), fill_product);
}
EXPORT void CaldafenAPI_FetchProductsEx(FetchProductParamV1 *p, void *fn, void *userData)
{
    uint32_t rc = v1_ready();
    Obj *list = products(p->categoryId, p->pageNumber, p->pageSize, &rc);
    push_v1_list(fn, M1_FETCH_PRODUCTS, rc, userData, list, sizeof(ProductExV1), fill_product_ex);
}

static void start_purchase(StartPurchaseParamV1 *p, void *fn, void *onDestroy, void *userData, void *userData2)
{
    uint32_t rc = v1_ready();
    Obj *order = obj_new(0, false);
    for (uint32_t k = 0; k < p->productsSize; k++) {
        Obj *line = obj_new(K_ORDER_PRODUCT_PARAM, false);
        line->i[0] = p->products[k].productId; line->f[0] = p->products[k].salePrice; line->i[1] = p->products[k].quantity;
        obj_add(order, line);
    }
    Obj *t = open_txn(order->items, order->count, p->extraData, &rc, RC1_INVALID_ORDER);
    obj_free(order);
    PurchaseResultV1 *r = calloc(1, sizeof *r);
    r->deleter = free_purchase_result;
    r->transactionMasterNumber = t->i[0];
    r->transactionDetailNumbers = calloc(t->nnums ? t->nnums : 1, sizeof(int64_t));
    if (t->nnums) memcpy(r->transactionDetailNumbers, t->nums, t->nnums * sizeof(int64_t));
    r->transactionDetailNumberSize = t->nnums;
    r->oneTimePaymentUrl = u16dup(t->s[0]);
    r->purchaseProgress = (uint32_t)t->i[1];
    r->purchased = t->i[2];
    r->extraData = u16dup(t->s[1]);
    r->purchasedProducts = structs_from(t->items, t->count, sizeof(PurchasedProductV1), fill_purchased);
    r->purchasedProductCount = t->count;
    r->chargeInfos = structs_from(t->items2, t->count2, sizeof(ChargeInfoV1), fill_charge);
    r->chargeInfoCount = t->count2;
    obj_free(t);
    Job *j = v1_job(fn, 2, SDK, M1_START_PURCHASE, rc, userData, (intptr_t)r, 0, 0);
    job_own(j, r, release_v1);
    job_push(j);
    v1_popup(!rc && p->option.operation != 0, M1_START_PURCHASE, onDestroy, userData2);
}
EXPORT void CaldafenAPI_StartPurchase(StartPurchaseParamV1 *p, void *fn, void *userData) { start_purchase(p, fn, NULL, userData, NULL); }
EXPORT void CaldafenAPI_StartPurchaseEx(StartPurchaseParamV1 *p, void *fn, void *onDestroy, void *userData, void *userData2) { start_purchase(p, fn, onDestroy, userData, userData2); }

/* The confirm callback takes six arguments, more than a job carries: a job calls confirm_call,
 * which calls the game's callback with the status and the two arrays. */
typedef struct { void *fn; bool status; void *products; uint32_t nproducts; void *charges; uint32_t ncharges; } ConfirmCall;
static void confirm_call(intptr_t cb, intptr_t call, intptr_t unused1, intptr_t unused2)
{
    (void)unused1; (void)unused2;
    ConfirmCall *c = (ConfirmCall *)call;
    ((void (*)(intptr_t, bool, void *, uint32_t, void *, uint32_t))c->fn)(cb, c->status, c->products, c->nproducts, c->charges, c->ncharges);
}
static void release_confirm(void *p)
{
    ConfirmCall *c = p;
    structs_free(c->products, c->nproducts, sizeof(PurchasedProductV1));
    structs_free(c->charges, c->ncharges, sizeof(ChargeInfoV1));
    free(c);
}
EXPORT void CaldafenAPI_ConfirmPurchase(int64_t master, void *fn, void *userData)
{
    uint32_t rc = v1_ready();
    Obj *o = confirm(master, &rc);
    ConfirmCall *c = calloc(1, sizeof *c);
    c->fn = fn; c->status = o->i[0];
    c->products = structs_from(o->items, o->count, sizeof(PurchasedProductV1), fill_purchased); c->nproducts = o->count;
    c->charges = structs_from(o->items2, o->count2, sizeof(ChargeInfoV1), fill_charge); c->ncharges = o->count2;
    obj_free(o);
    Job *j = v1_job(fn ? (void *)confirm_call : NULL, 2, SDK, M1_CONFIRM_PURCHASE, rc, userData, (intptr_t)c, 0, 0);
    job_own(j, c, release_confirm);
    job_push(j);
}

EXPORT void CaldafenAPI_FetchInventory(void *fn, void *userData)
{
    uint32_t rc = v1_ready();
    push_v1_list(fn, M1_FETCH_INVENTORY, rc, userData, inventory(rc), sizeof(InventoryItemV1), fill_inventory);
}

static void fetch_terms(OptionV1 *option, void *fn, void *onDestroy, void *userData, void *userData2)
{
    uint32_t rc = v1_ready();
    bool popup = !rc && option->operation != 0;
    Obj *o = terms(rc, popup);
    Job *j = v1_job(fn, 3, SDK, M1_FETCH_TERMS_AGREEMENT, rc, userData, (intptr_t)o->i[0], (intptr_t)o->s[0], 0);
    job_own(j, o, release_obj);
    job_push(j);
    v1_popup(popup, M1_FETCH_TERMS_AGREEMENT, onDestroy, userData2);
}
EXPORT void CaldafenAPI_FetchTermsAgreement(OptionV1 *option, void *fn, void *userData) { fetch_terms(option, fn, NULL, userData, NULL); }
EXPORT void CaldafenAPI_FetchTermsAgreementEx(OptionV1 *option, void *fn, void *onDestroy, void *userData, void *userData2) { fetch_terms(option, fn, onDestroy, userData, userData2); }

/* The payment page address from the data file. */
static void start_payment(OptionV1 *option, void *fn, void *onDestroy, void *userData, void *userData2)
{
    uint32_t rc = v1_ready();
    u16 *url = rc ? NULL : row_u16(data_first("shop_payment"), "url");
    Job *j = v1_job(fn, 2, SDK, M1_START_PAYMENT, rc, userData, (intptr_t)url, 0, 0);
    job_own(j, url, free);
    job_push(j);
    v1_popup(!rc && option->operation != 0, M1_START_PAYMENT, onDestroy, userData2);
}
EXPORT void CaldafenAPI_StartPayment(OptionV1 *option, void *fn, void *userData) { start_payment(option, fn, NULL, userData, NULL); }
EXPORT void CaldafenAPI_StartPaymentEx(OptionV1 *option, void *fn, void *onDestroy, void *userData, void *userData2) { start_payment(option, fn, onDestroy, userData, userData2); }

EXPORT void CaldafenAPI_FetchVoidedPurchases(void *fn, void *userData)
{
    uint32_t rc = v1_ready();
    push_v1_list(fn, M1_FETCH_VOIDED_PURCHASES, rc, userData, voided(rc), sizeof(VoidedPurchaseV1), fill_voided);
}

EXPORT V1Result CaldafenAPI_IAPCloseAllPopups(void)
{
    uint32_t rc = v1_ready();
    if (!rc) popups_close_all();
    return v1_result(SDK, M1_CLOSE_ALL_POPUPS, rc);
}

/* The withdraw page always opens as a popup; no buyer acts on it here, so the game is not withdrawn. */
EXPORT void CaldafenAPI_WithdrawGame(WithdrawOptionV1 *option, void *fn, void *onDestroy, void *userData, void *userData2)
{
    (void)option;
    uint32_t rc = v1_ready();
    job_push(v1_job(fn, 2, SDK, M1_WITHDRAW_GAME, rc, userData, false, 0, 0));
    v1_popup(!rc, M1_WITHDRAW_GAME, onDestroy, userData2);
}

/* ================= V3 ================= */
/* params: FetchProductsParam s0 category i0 page i1 page size; OrderProductParam i0 product id f0 sale
 * price i1 quantity; PurchaseParam and FetchTermsAgreementParam i0 operation i1 web view mode i2 x
 * i3 y i4 width i5 height; WithdrawGameParam i1..i5 as those; ConfirmPurchaseParam i0 master no;
 * StartPurchaseParam items copies of the order lines, o0 a copy of the purchase param, s0 service
 * transaction no, s1 extra data. */
V3_GET_S(ICaldafenFetchProductsParam, GetCategoryId, 0)
V3_SET_S(ICaldafenFetchProductsParam, SetCategoryId, 0)
V3_GET_I(ICaldafenFetchProductsParam, GetPageIndex, uint32_t, 0)
V3_SET_I(ICaldafenFetchProductsParam, SetPageIndex, uint32_t, 0)
V3_GET_I(ICaldafenFetchProductsParam, GetPageSize, uint32_t, 1)
V3_SET_I(ICaldafenFetchProductsParam, SetPageSize, uint32_t, 1)
V3_GET_I(ICaldafenOrderProductParam, GetProductId, long long, 0)
V3_SET_I(ICaldafenOrderProductParam, SetProductId, long long, 0)
V3_GET_F(ICaldafenOrderProductParam, GetSalePrice, double, 0)
V3_SET_F(ICaldafenOrderProductParam, SetSalePrice, double, 0)
V3_GET_I(ICaldafenOrderProductParam, GetQuantity, int32_t, 1)
V3_SET_I(ICaldafenOrderProductParam, SetQuantity, int32_t, 1)
#define V3_VIEW_PARAM(T) \
    V3_GET_I(T, GetWebViewMode, int32_t, 1) V3_SET_I(T, SetWebViewMode, int32_t, 1) \
    V3_GET_I(T, GetWebViewPosX, int32_t, 2) V3_SET_I(T, SetWebViewPosX, int32_t, 2) \
    V3_GET_I(T, GetWebViewPosY, int32_t, 3) V3_SET_I(T, SetWebViewPosY, int32_t, 3) \
    V3_GET_I(T, GetWebViewWidth, int32_t, 4) V3_SET_I(T, SetWebViewWidth, int32_t, 4) \
    V3_GET_I(T, GetWebViewHeight, int32_t, 5) V3_SET_I(T, SetWebViewHeight, int32_t, 5)
V3_VIEW_PARAM(ICaldafenPurchaseParam)
V3_GET_I(ICaldafenPurchaseParam, GetOperation, int32_t, 0)
V3_SET_I(ICaldafenPurchaseParam, SetOperation, int32_t, 0)
V3_VIEW_PARAM(ICaldafenFetchTermsAgreementParam)
V3_GET_I(ICaldafenFetchTermsAgreementParam, GetOperation, int32_t, 0)
V3_SET_I(ICaldafenFetchTermsAgreementParam, SetOperation, int32_t, 0)
V3_VIEW_PARAM(ICaldafenWithdrawGameParam)
V3_GET_I(ICaldafenConfirmPurchaseParam, GetTxnMasterNo, long long, 0)
V3_SET_I(ICaldafenConfirmPurchaseParam, SetTxnMasterNo, long long, 0)
EXPORT Obj **Caldafen_ICaldafenStartPurchaseParam_GetProducts(Obj *o) { return o ? o->items : NULL; }
V3_COUNT(ICaldafenStartPurchaseParam, GetProductsCount)
EXPORT void Caldafen_ICaldafenStartPurchaseParam_SetProducts(Obj *o, Obj **products, uint32_t count)
{
    if (!o) return;
    for (uint32_t k = 0; k < o->count; k++) obj_free(o->items[k]);
    o->count = 0;
    for (uint32_t k = 0; products && k < count; k++) if (products[k]) obj_add(o, obj_clone(products[k]));
}
V3_GET_O(ICaldafenStartPurchaseParam, GetPurchaseParam, 0)
EXPORT void Caldafen_ICaldafenStartPurchaseParam_SetPurchaseParam(Obj *o, Obj *param)
{
    if (!o) return;
    obj_free(o->o[0]);
    o->o[0] = param ? obj_clone(param) : NULL;
}
V3_GET_S(ICaldafenStartPurchaseParam, GetServiceTxnNo, 0)
V3_SET_S(ICaldafenStartPurchaseParam, SetServiceTxnNo, 0)
V3_GET_S(ICaldafenStartPurchaseParam, GetExtraData, 1)
V3_SET_S(ICaldafenStartPurchaseParam, SetExtraData, 1)

/* returned objects: slots in the comment of the shop server above */
V3_GET_S(ICaldafenShopCategory, GetCategoryId, 0)
V3_GET_S(ICaldafenShopCategory, GetCategoryParentId, 1)
V3_GET_I(ICaldafenShopCategory, GetCategoryDisplayNo, int32_t, 0)
V3_GET_S(ICaldafenShopCategory, GetCategoryName, 2)
V3_GET_I(ICaldafenShopCategory, GetCategoryDepth, int32_t, 1)
V3_GET_I(ICaldafenProduct, GetProductId, long long, 0)
V3_GET_S(ICaldafenProduct, GetInserviceItemId, 0)
V3_GET_S(ICaldafenProduct, GetProductName, 1)
V3_GET_S(ICaldafenProduct, GetProductDescription, 2)
V3_GET_I(ICaldafenProduct, GetQuantity, int32_t, 1)
V3_GET_I(ICaldafenProduct, GetProductTypeCode, int32_t, 2)
V3_GET_S(ICaldafenProduct, GetCategoryId, 3)
V3_GET_S(ICaldafenProduct, GetCategoryName, 4)
V3_GET_S(ICaldafenProduct, GetCurrencyCode, 5)
V3_GET_F(ICaldafenProduct, GetPrice, double, 0)
V3_GET_F(ICaldafenProduct, GetDisplayPrice, double, 0)
V3_GET_S(ICaldafenProduct, GetStrDisplayPrice, 6)
V3_GET_F(ICaldafenProduct, GetSalePrice, double, 1)
V3_GET_F(ICaldafenProduct, GetDisplaySalePrice, double, 1)
V3_GET_S(ICaldafenProduct, GetStrDisplaySalePrice, 7)
V3_GET_I(ICaldafenProduct, IsDiscounted, bool, 3)
V3_GET_I(ICaldafenProduct, GetDiscountType, int32_t, 4)
V3_GET_I(ICaldafenProduct, GetDiscountTypeValue, int32_t, 5)
V3_GET_F(ICaldafenProduct, GetDiscountStartDate, long long, 2)
V3_GET_F(ICaldafenProduct, GetDiscountEndDate, long long, 3)
V3_GET_I(ICaldafenProduct, GetTotalQuantity, int32_t, 6)
V3_GET_I(ICaldafenProduct, GetMemberQuantity, int32_t, 7)
V3_GET_I(ICaldafenProduct, GetGuidQuantity, int32_t, 8)
V3_GET_S(ICaldafenProduct, GetThumbnailUrl, 8)
V3_GET_I(ICaldafenProduct, IsWithdrawable, bool, 9)
V3_GET_I(ICaldafenProduct, HasPurchased, bool, 10)
V3_GET_I(ICaldafenProduct, GetPurchaseLimitTypeCode, int32_t, 11)
V3_GET_I(ICaldafenProduct, GetPurchaseLimitCount, int32_t, 12)
V3_GET_I(ICaldafenProduct, GetSaleLimitCount, int32_t, 13)
V3_GET_F(ICaldafenProduct, GetSalesStartDate, long long, 4)
V3_GET_F(ICaldafenProduct, GetSalesEndDate, long long, 5)
V3_GET_I(ICaldafenProduct, GetPurchaseAvailabilityCode, int16_t, 14)
V3_GET_I(ICaldafenPurchasedProduct, GetTxnDetailNo, long long, 0)
V3_GET_I(ICaldafenPurchasedProduct, GetProductId, long long, 1)
V3_GET_S(ICaldafenPurchasedProduct, GetCategoryId, 0)
V3_GET_I(ICaldafenPurchasedProduct, GetTotalQuantity, int32_t, 2)
V3_GET_I(ICaldafenPurchasedProduct, GetMemberQuantity, int32_t, 3)
V3_GET_I(ICaldafenPurchasedProduct, GetGuidQuantity, int32_t, 4)
V3_GET_F(ICaldafenChargeInfo, GetChargeDeductVal, double, 0)
V3_GET_F(ICaldafenChargeInfo, GetChargeDisplayDeductVal, double, 0)
V3_GET_I(ICaldafenChargeInfo, GetChargeType, int32_t, 0)
V3_GET_S(ICaldafenChargeInfo, GetChargeTypeName, 0)
V3_GET_I(ICaldafenStartPurchaseOutcome, GetTxnMasterNo, long long, 0)
EXPORT int64_t *Caldafen_ICaldafenStartPurchaseOutcome_GetTxnDetailNos(Obj *o) { return o ? o->nums : NULL; }
EXPORT uint32_t Caldafen_ICaldafenStartPurchaseOutcome_GetTxnDetailNosCount(Obj *o) { return o ? o->nnums : 0; }
V3_GET_S(ICaldafenStartPurchaseOutcome, GetTempPaymentUrl, 0)
V3_GET_I(ICaldafenStartPurchaseOutcome, GetPurchaseProgress, int32_t, 1)
V3_GET_I(ICaldafenStartPurchaseOutcome, IsPurchased, bool, 2)
V3_GET_S(ICaldafenStartPurchaseOutcome, GetExtraData, 1)
V3_COUNT(ICaldafenStartPurchaseOutcome, GetPurchasedProductCount)
V3_AT(ICaldafenStartPurchaseOutcome, GetPurchasedProductAt)
V3_COUNT2(ICaldafenStartPurchaseOutcome, GetChargeInfoCount)
V3_AT2(ICaldafenStartPurchaseOutcome, GetChargeInfoAt)
V3_GET_I(ICaldafenStartPurchaseOutcome, IsPopupCreated, bool, 3)
V3_GET_I(ICaldafenConfirmPurchaseOutcome, IsConfirmed, bool, 0)
V3_COUNT(ICaldafenConfirmPurchaseOutcome, GetPurchasedProductCount)
V3_AT(ICaldafenConfirmPurchaseOutcome, GetPurchasedProductAt)
V3_COUNT2(ICaldafenConfirmPurchaseOutcome, GetChargeInfoCount)
V3_AT2(ICaldafenConfirmPurchaseOutcome, GetChargeInfoAt)
V3_GET_I(ICaldafenWithdrawGameOutcome, IsGameWithdrawn, bool, 0)
V3_GET_I(ICaldafenWithdrawGameOutcome, IsPopupCreated, bool, 1)
V3_GET_I(ICaldafenTermsAgreementOutcome, IsAgreed, bool, 0)
V3_GET_S(ICaldafenTermsAgreementOutcome, GetUrl, 0)
V3_GET_I(ICaldafenTermsAgreementOutcome, IsPopupCreated, bool, 1)
V3_COUNT(ICaldafenShopCategoryList, GetCount)
V3_AT(ICaldafenShopCategoryList, GetAt)
V3_COUNT(ICaldafenProductList, GetCount)
V3_AT(ICaldafenProductList, GetAt)
V3_COUNT(ICaldafenInventoryList, GetCount)
V3_AT(ICaldafenInventoryList, GetAt)
V3_GET_I(ICaldafenInventoryItem, GetTxnMasterNo, long long, 0)
V3_GET_I(ICaldafenInventoryItem, GetTxnDetailNo, long long, 1)
V3_GET_I(ICaldafenInventoryItem, GetProductId, long long, 2)
V3_GET_S(ICaldafenInventoryItem, GetInserviceItemId, 0)
V3_GET_S(ICaldafenInventoryItem, GetProductName, 1)
V3_GET_I(ICaldafenInventoryItem, GetQuantity, int32_t, 3)
V3_GET_S(ICaldafenInventoryItem, GetThumbnailUrl, 2)

/* The payload lives only during the callback (the managed side reads it and does not destroy it). */
static void push_v3(void *fn, uint32_t method, uint32_t rc, void *userData, Obj *payload)
{
    Job *j = v3_job(fn, 2, method, rc, userData, (intptr_t)payload, 0, 0);
    job_own(j, payload, release_obj);
    job_push(j);
}
/* A popup stays open until popups close, then its destroy callback fires; without one, nothing. */
static void v3_popup(bool popup, uint32_t method, void *onDestroy, void *userData2)
{
    if (popup) popup_open(v3_job(onDestroy, 2, method, RC_SUCCESS, userData2, 0, 0, 0));
}

EXPORT void Caldafen_FetchShopCategories(void *param, void *fn, void *userData)
{
    (void)param;
    uint32_t rc = v3_ready();
    push_v3(fn, M3_FETCH_SHOP_CATEGORIES, rc, userData, categories(rc));
}

EXPORT void Caldafen_FetchProducts(Obj *p, void *fn, void *userData)
{
    uint32_t rc = v3_ready();
    Obj *list = products(p ? p->s[0] : NULL, p ? p->i[0] : 0, p ? p->i[1] : 0, &rc);
    push_v3(fn, M3_FETCH_PRODUCTS, rc, userData, list);
}

EXPORT void Caldafen_StartPurchase(Obj *p, void *fn, void *onDestroy, void *userData, void *userData2)
{
    uint32_t rc = v3_ready();
    Obj *t = open_txn(p ? p->items : NULL, p ? p->count : 0, p ? p->s[1] : NULL, &rc, RC3_INVALID_ORDER);
    bool popup = !rc && p->o[0] && p->o[0]->i[0] != 0;
    t->i[3] = popup;
    push_v3(fn, M3_START_PURCHASE, rc, userData, t);
    v3_popup(popup, M3_START_PURCHASE, onDestroy, userData2);
}

EXPORT void Caldafen_ConfirmPurchase(Obj *p, void *fn, void *userData)
{
    uint32_t rc = v3_ready();
    Obj *o = confirm(p ? p->i[0] : 0, &rc);
    push_v3(fn, M3_CONFIRM_PURCHASE, rc, userData, o);
}

EXPORT void Caldafen_FetchInventory(void *param, void *fn, void *userData)
{
    (void)param;
    uint32_t rc = v3_ready();
    push_v3(fn, M3_FETCH_INVENTORY, rc, userData, inventory(rc));
}

EXPORT void Caldafen_FetchTermsAgreement(Obj *p, void *fn, void *onDestroy, void *userData, void *userData2)
{
    uint32_t rc = v3_ready();
    bool popup = !rc && p && p->i[0] != 0;
    push_v3(fn, M3_FETCH_TERMS_AGREEMENT, rc, userData, terms(rc, popup));
    v3_popup(popup, M3_FETCH_TERMS_AGREEMENT, onDestroy, userData2);
}

/* The withdraw page always opens as a popup; no buyer acts on it here, so the game is not withdrawn. */
EXPORT void Caldafen_WithdrawGame(Obj *p, void *fn, void *onDestroy, void *userData, void *userData2)
{
    (void)p;
    uint32_t rc = v3_ready();
    Obj *o = obj_new(K_WITHDRAW_OUTCOME, false);
    o->i[1] = !rc;
    push_v3(fn, M3_WITHDRAW_GAME, rc, userData, o);
    v3_popup(!rc, M3_WITHDRAW_GAME, onDestroy, userData2);
}
