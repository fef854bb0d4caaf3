/*
 * Declares the managed side of a native in-app purchase library: sequential structs that mirror
 * native memory, callback delegate types with one static handler each, and DllImport entry points
 * into "IAPSDK". A request is built with ToNative on an input struct, passed by ref to a
 * CaldafenAPI_ function along with a static delegate field and a userData value. When native code
 * calls back, the handler reads the callback result, finds the user's wrapper in
 * ICallbackObject.callbackContainer by that userData, converts native data through ToExtern,
 * invokes the user delegate and disposes the wrapper. Every handler checks the shared
 * ICallbackObject.discardingCallbacks flag first.
 */
using System;
using System.Runtime.InteropServices;

namespace Caldafen.PCSDK.Interop
{
    using static BaseCommon;

    /// <summary>
    /// Holds no instance state. Its only runtime state is the static readonly delegate fields,
    /// which live for the lifetime of the type.
    /// </summary>
    internal static class IAPInteropV1
    {
        
        #region 구조체 타입

        /// <summary>
        /// Pack = 4 caps field alignment at 4 bytes. On a 64-bit process the offsets are
        /// caldafenDeleter 0, categoryId 8, parentCategoryId 16, displayNumber 24, name 28 and
        /// depth 36, for a size of 40. Without the cap, name would move to 32. On 32-bit the
        /// offsets are 0, 4, 8, 12, 16 and 20, for a size of 24.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenShopCategoryNative : IFromCpp<IAP.CaldafenPCShopCategory>
        {
            /// <summary>
            /// ToExtern never reads this pointer-sized field. It still has to stay, because it
            /// takes up the first slot, and removing it would shift every later field one pointer
            /// lower than native code writes it.
            /// </summary>
            public IntPtr caldafenDeleter; //hidden
            
            /// <summary>
            /// String fields are kept as raw IntPtr so that marshaling the struct copies only the
            /// pointer. The text is read later by BaseUtil.NativePtrToManagedStr in ToExtern, while
            /// the native memory is still valid.
            /// </summary>
            public IntPtr categoryId;//CaldafenString
            public IntPtr parentCategoryId;//CaldafenString
            /// <summary>
            /// UnmanagedType.I4 matches the default for Int32. It is kept explicit so that the
            /// 4-byte width is visible next to the native layout.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 displayNumber;
            public IntPtr name;//CaldafenString;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 depth;

            /// <summary>
            /// Copies the two Int32 values directly and reads the three string pointers into
            /// managed strings. The handlers call it from inside the native callback, before
            /// returning to native code, so the strings are read while their memory is still owned
            /// and valid there.
            /// </summary>
            public IAP.CaldafenPCShopCategory ToExtern()
            {
                return new IAP.CaldafenPCShopCategory
                {
                    categoryId = BaseUtil.NativePtrToManagedStr(categoryId),
                    parentCategoryId = BaseUtil.NativePtrToManagedStr(parentCategoryId),
                    displayNumber = displayNumber,
                    name = BaseUtil.NativePtrToManagedStr(name),
                    depth = depth
                };
            }
        }

        /// <summary>
        /// Input struct built for a single native call. It has no hidden leading pointer, unlike
        /// the structs read back from native code. Dispose it only after CaldafenAPI_FetchProducts or
        /// CaldafenAPI_FetchProductsEx has returned.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenFetchProductParamNative : IToCpp<CaldafenFetchProductParamNative, IAP.CaldafenPCFetchProductParam>, IDisposable
        {
            /// <summary>
            /// Owned pointer, set by ToNative and released by Dispose. Until ToNative runs it is
            /// IntPtr.Zero in a default-constructed struct.
            /// </summary>
            public IntPtr categoryId;//CaldafenString
            [MarshalAs(UnmanagedType.I4)]
            public Int32 pageNumber;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 pageSize;

            /// <summary>
            /// ToNative fills this struct and returns it. Allocating categoryId
            /// here makes Dispose responsible for freeing it.
            /// </summary>
            public CaldafenFetchProductParamNative ToNative(IAP.CaldafenPCFetchProductParam externStruct)
            {
                // Assigns into the receiver itself, so the variable ToNative is called on and the
                // copy it returns both hold the same categoryId pointer. Only one of them should
                // be passed to Dispose.
                categoryId = BaseUtil.ManagedStrToNativePtr(externStruct.categoryId);
                pageNumber = externStruct.pageNumber;
                pageSize = externStruct.pageSize;
                // Returning this hands back a copy of the struct. That allows the pattern new
                // CaldafenFetchProductParamNative().ToNative(x), where the temporary receiver is
                // discarded and only the returned copy carries the pointer.
                return this;
            }
            public void Dispose()
            {
                // Frees only the string allocated in ToNative. pageNumber and pageSize are plain
                // values and need no cleanup.
                BaseUtil.FreeNativePtrFromManagedData(categoryId);
            }
        }

        /// <summary>
        /// Field order and widths must match native memory exactly. On 64-bit, isDiscount sits at
        /// offset 120 and discountType at 124, after three padding bytes. discountBeginDate starts
        /// at 132 rather than 136 because Pack = 4 stops 8-byte alignment. The struct ends at 200
        /// bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenProductNative : IFromCpp<IAP.CaldafenPCProduct>
        {
            public IntPtr caldafenDeleter; //hidden

            [MarshalAs(UnmanagedType.I8)]
            public Int64 productId;
            public IntPtr gameItemId;//CaldafenString
            public IntPtr name;//CaldafenString
            public IntPtr description;//CaldafenString
            [MarshalAs(UnmanagedType.I4)]
            public Int32 quantity;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 productTypeCode;
            public IntPtr categoryId;//CaldafenString
            public IntPtr categoryName;//CaldafenString
            public IntPtr currencyCode;//CaldafenString
            [MarshalAs(UnmanagedType.R8)]
            public double price;
            [MarshalAs(UnmanagedType.R8)]
            public double displayPrice;
            public IntPtr displayPriceString;//CaldafenString
            [MarshalAs(UnmanagedType.R8)]
            public double salePrice;
            [MarshalAs(UnmanagedType.R8)]
            public double displaySalePrice;
            public IntPtr displaySalePriceString;//CaldafenString
            /// <summary>
            /// UnmanagedType.I1 makes this bool a single byte. The default bool marshaling is a
            /// 4-byte value, which would shift every later field by three bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool isDiscount;
            /// <summary>
            /// Padding rules put this Int32 on the next 4-byte boundary, so the three bytes after
            /// isDiscount are skipped.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 discountType;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 discountTypeValue;
            /// <summary>
            /// These Int64 date values are copied through unchanged. No unit or epoch conversion is
            /// done on this side.
            /// </summary>
            [MarshalAs(UnmanagedType.I8)]
            public Int64 discountBeginDate;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 discountEndDate;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 totalQuantity;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 memberQuantity;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 guidQuantity;
            public IntPtr thumbnailUrl;//CaldafenString
            /// <summary>
            /// canWithdraw and purchasedAtLeastOnce are adjacent single bytes. Two padding bytes
            /// follow them before purchaseLimitTypeCode.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool canWithdraw;
            [MarshalAs(UnmanagedType.I1)]
            public bool purchasedAtLeastOnce;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 purchaseLimitTypeCode;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 purchaseLimitCount;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 saleLimitCount;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 saleBeginDate;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 saleEndDate;

            /// <summary>
            /// The integer codes are cast straight to their enums. A C# enum cast accepts any
            /// integer, so a code with no named member still converts without error and reaches the
            /// caller as a bare numeric enum value.
            /// </summary>
            public IAP.CaldafenPCProduct ToExtern()
            {
                return new IAP.CaldafenPCProduct
                {
                    productId = productId,
                    gameItemId = BaseUtil.NativePtrToManagedStr(gameItemId),
                    name = BaseUtil.NativePtrToManagedStr(name),
                    description = BaseUtil.NativePtrToManagedStr(description),
                    quantity = quantity,
                    productTypeCode = (IAP.ProductTypeCode) productTypeCode,
                    categoryId = BaseUtil.NativePtrToManagedStr(categoryId),
                    categoryName = BaseUtil.NativePtrToManagedStr(categoryName),
                    currencyCode = BaseUtil.NativePtrToManagedStr(currencyCode),
                    price = price,
                    displayPrice = displayPrice,
                    displayPriceString = BaseUtil.NativePtrToManagedStr(displayPriceString),
                    salePrice = salePrice,
                    displaySalePrice = displaySalePrice,
                    displaySalePriceString = BaseUtil.NativePtrToManagedStr(displaySalePriceString),
                    isDiscount = isDiscount,
                    discountType = (IAP.DiscountType) discountType,
                    discountTypeValue = discountTypeValue,
                    discountBeginDate = discountBeginDate,
                    discountEndDate = discountEndDate,
                    totalQuantity = totalQuantity,
                    memberQuantity = memberQuantity,
                    guidQuantity = guidQuantity,
                    thumbnailUrl = BaseUtil.NativePtrToManagedStr(thumbnailUrl),
                    canWithdraw = canWithdraw,
                    purchasedAtLeastOnce = purchasedAtLeastOnce,
                    purchaseLimitTypeCode = (IAP.PurchaseLimitTypeCode) purchaseLimitTypeCode,
                    purchaseLimitCount = purchaseLimitCount,
                    saleLimitCount = saleLimitCount,
                    saleBeginDate = saleBeginDate,
                    saleEndDate = saleEndDate
                };
            }
        }

        /// <summary>
        /// Same layout as CaldafenProductNative with purchaseAvailabilityCode appended last. The
        /// shared prefix must stay identical in both structs and match the native order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenProductExNative : IFromCpp<IAP.CaldafenPCProductEx>
        {
            /// <summary>
            /// Must be kept in step with CaldafenProductNative. Any field added, removed or retyped
            /// there has to be changed here in the same position too.
            /// </summary>
            public IntPtr caldafenDeleter; //hidden

            [MarshalAs(UnmanagedType.I8)]
            public Int64 productId;
            public IntPtr gameItemId;//CaldafenString
            public IntPtr name;//CaldafenString
            public IntPtr description;//CaldafenString
            [MarshalAs(UnmanagedType.I4)]
            public Int32 quantity;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 productTypeCode;
            public IntPtr categoryId;//CaldafenString
            public IntPtr categoryName;//CaldafenString
            public IntPtr currencyCode;//CaldafenString
            [MarshalAs(UnmanagedType.R8)]
            public double price;
            [MarshalAs(UnmanagedType.R8)]
            public double displayPrice;
            public IntPtr displayPriceString;//CaldafenString
            [MarshalAs(UnmanagedType.R8)]
            public double salePrice;
            [MarshalAs(UnmanagedType.R8)]
            public double displaySalePrice;
            public IntPtr displaySalePriceString;//CaldafenString
            [MarshalAs(UnmanagedType.I1)]
            public bool isDiscount;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 discountType;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 discountTypeValue;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 discountBeginDate;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 discountEndDate;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 totalQuantity;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 memberQuantity;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 guidQuantity;
            public IntPtr thumbnailUrl;//CaldafenString
            [MarshalAs(UnmanagedType.I1)]
            public bool canWithdraw;
            [MarshalAs(UnmanagedType.I1)]
            public bool purchasedAtLeastOnce;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 purchaseLimitTypeCode;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 purchaseLimitCount;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 saleLimitCount;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 saleBeginDate;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 saleEndDate;
            /// <summary>
            /// A 2-byte Int16 placed after saleEndDate. On 64-bit it sits at offset 200. Pack = 4
            /// rounds the struct size up to 204, so Marshal.SizeOf includes two trailing padding
            /// bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.I2)]
            public Int16 purchaseAvailabilityCode;

            /// <summary>
            /// Same conversion as CaldafenProductNative.ToExtern. The only addition is
            /// purchaseAvailabilityCode, which is copied as a raw Int16 with no enum cast.
            /// </summary>
            public IAP.CaldafenPCProductEx ToExtern()
            {
                return new IAP.CaldafenPCProductEx
                {
                    productId = productId,
                    gameItemId = BaseUtil.NativePtrToManagedStr(gameItemId),
                    name = BaseUtil.NativePtrToManagedStr(name),
                    description = BaseUtil.NativePtrToManagedStr(description),
                    quantity = quantity,
                    productTypeCode = (IAP.ProductTypeCode) productTypeCode,
                    categoryId = BaseUtil.NativePtrToManagedStr(categoryId),
                    categoryName = BaseUtil.NativePtrToManagedStr(categoryName),
                    currencyCode = BaseUtil.NativePtrToManagedStr(currencyCode),
                    price = price,
                    displayPrice = displayPrice,
                    displayPriceString = BaseUtil.NativePtrToManagedStr(displayPriceString),
                    salePrice = salePrice,
                    displaySalePrice = displaySalePrice,
                    displaySalePriceString = BaseUtil.NativePtrToManagedStr(displaySalePriceString),
                    isDiscount = isDiscount,
                    discountType = (IAP.DiscountType) discountType,
                    discountTypeValue = discountTypeValue,
                    discountBeginDate = discountBeginDate,
                    discountEndDate = discountEndDate,
                    totalQuantity = totalQuantity,
                    memberQuantity = memberQuantity,
                    guidQuantity = guidQuantity,
                    thumbnailUrl = BaseUtil.NativePtrToManagedStr(thumbnailUrl),
                    canWithdraw = canWithdraw,
                    purchasedAtLeastOnce = purchasedAtLeastOnce,
                    purchaseLimitTypeCode = (IAP.PurchaseLimitTypeCode) purchaseLimitTypeCode,
                    purchaseLimitCount = purchaseLimitCount,
                    saleLimitCount = saleLimitCount,
                    saleBeginDate = saleBeginDate,
                    saleEndDate = saleEndDate,
                    purchaseAvailabilityCode = purchaseAvailabilityCode,
                };
            }
        }

        /// <summary>
        /// Plain value struct with no hidden pointer and no owned memory, so it needs no Dispose.
        /// It is copied by value into the products array built by CaldafenStartPurchaseParamNative.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenOrderProductNative : IToCpp<CaldafenOrderProductNative, IAP.CaldafenPCOrderProduct>
        {
            /// <summary>
            /// With Pack = 4 the layout is productId at 0, salePrice at 8 and quantity at 16. Each
            /// element is therefore 20 bytes, and that is the stride of the contiguous array native
            /// code receives.
            /// </summary>
            [MarshalAs(UnmanagedType.I8)]
            public Int64 productId;
            [MarshalAs(UnmanagedType.R8)]
            public double salePrice;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 quantity;

            /// <summary>
            /// Copies three values, so no native memory is allocated and no Dispose is needed. It
            /// mutates and returns this, like the other ToNative methods.
            /// </summary>
            public CaldafenOrderProductNative ToNative(IAP.CaldafenPCOrderProduct externStruct)
            {
                productId = externStruct.productId;
                salePrice = externStruct.salePrice;
                quantity = externStruct.quantity;
                return this;
            }
        }

        /// <summary>
        /// Embedded by value in CaldafenStartPurchaseParamNative, so its size, including the hidden
        /// leading pointer, changes the offsets of serviceTxnNo and extraData that follow it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenPurchaseOptionNative : IToCpp<CaldafenPurchaseOptionNative, IAP.CaldafenPCPurchaseOption>
        {
            /// <summary>
            /// ToNative never assigns this field. A value built through new
            /// CaldafenPurchaseOptionNative().ToNative(...) therefore carries IntPtr.Zero here.
            /// </summary>
            public IntPtr caldafenDeleter; //hidden
            
            /// <summary>
            /// Marshaled as I4 here. The terms and payment options declare their operation as U4,
            /// which has the same 4-byte width.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public IAP.CaldafenPCPurchaseOperation operation;
            [MarshalAs(UnmanagedType.I4)]
            public Base.WebViewMode webviewMode;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewPosX;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewPosY;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewWidth;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewHeight;

            /// <summary>
            /// Only plain values are copied, so the embedded option owns nothing.
            /// CaldafenStartPurchaseParamNative.Dispose has nothing to free for it.
            /// </summary>
            public CaldafenPurchaseOptionNative ToNative(IAP.CaldafenPCPurchaseOption externStruct)
            {
                operation = externStruct.operation;
                webviewMode = externStruct.webviewMode;
                webviewPosX = externStruct.webviewPosX;
                webviewPosY = externStruct.webviewPosY;
                webviewWidth = externStruct.webviewWidth;
                webviewHeight = externStruct.webviewHeight;
                return this;
            }
        }

        /// <summary>
        /// Parameter for CaldafenAPI_StartPurchase and CaldafenAPI_StartPurchaseEx. It owns three native
        /// allocations: the products array, serviceTxnNo and extraData. Dispose frees them, and
        /// must only be called after the native call returns.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenStartPurchaseParamNative : IToCpp<CaldafenStartPurchaseParamNative, IAP.CaldafenPCStartPurchaseParam>, IDisposable
        {
            /// <summary>
            /// Points to a native block holding productsSize CaldafenOrderProductNative elements
            /// placed end to end. It is allocated in ToNative and freed in Dispose.
            /// </summary>
            public IntPtr products;
            /// <summary>
            /// Element count, not byte count. Native code pairs it with products to know how many
            /// 20-byte elements to read.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 productsSize;
            /// <summary>
            /// Embedded by value, not by pointer. On 64-bit it spans offsets 12 to 44: its hidden
            /// pointer is 8 bytes and its six 4-byte fields add 24.
            /// </summary>
            public CaldafenPurchaseOptionNative option;
            /// <summary>
            /// On 64-bit this string pointer lands at offset 44 and extraData at 52, for a struct
            /// size of 60. Changing the option struct moves both.
            /// </summary>
            public IntPtr serviceTxnNo;//CaldafenString
            public IntPtr extraData;//CaldafenString
            
            /// <summary>
            /// Converts the products first, then the option, then the two strings. Each pointer
            /// stored here must later be released through Dispose on the same value that is passed
            /// to the native call.
            /// </summary>
            public CaldafenStartPurchaseParamNative ToNative(IAP.CaldafenPCStartPurchaseParam externStruct)
            {
                // The array length takes precedence over the declared size. For example, with
                // three products and productsSize set to 5, productsSize becomes 3. Only three
                // elements are converted, and 3 is sent to native code.
                if (externStruct.products.Length != externStruct.productsSize)
                {
                    externStruct.productsSize = (UInt32)externStruct.products.Length;
                }
                
                // The elements are converted first into a managed array and then copied to native
                // memory in one block, so native code receives a contiguous array of
                // CaldafenOrderProductNative.
                var productsNative = new CaldafenOrderProductNative[(int)externStruct.productsSize];
                // Loops over the corrected size, so the index never passes the end of
                // externStruct.products.
                for (UInt32 i = 0; i < externStruct.productsSize; i++)
                {
                    // Each element is converted on a fresh temporary. Since
                    // CaldafenOrderProductNative holds no pointers, the array slot keeps a full,
                    // independent copy.
                    productsNative[i] = new CaldafenOrderProductNative().ToNative(externStruct.products[i]);
                }
                // The whole managed array is handed to BaseUtil.ManagedArrToNativePtr in one call,
                // and the returned pointer becomes the owned products field.
                products = BaseUtil.ManagedArrToNativePtr(productsNative);
                productsSize = externStruct.productsSize;

                // The option is stored by value inside this struct, so it is sent within the same
                // block as the rest of the parameter.
                option = new CaldafenPurchaseOptionNative().ToNative(externStruct.option);
                
                // serviceTxnNo and extraData are each allocated here, and each must be freed by
                // Dispose after the native call returns.
                serviceTxnNo = BaseUtil.ManagedStrToNativePtr(externStruct.serviceTxnNo);
                extraData = BaseUtil.ManagedStrToNativePtr(externStruct.extraData);
                return this;
            }

            /// <summary>
            /// Frees the three owned pointers in order: the products array, serviceTxnNo, then
            /// extraData. The embedded option is left alone because it holds no allocation of its
            /// own.
            /// </summary>
            public void Dispose()
            {
                BaseUtil.FreeNativePtrFromManagedData(products);
                BaseUtil.FreeNativePtrFromManagedData(serviceTxnNo);
                BaseUtil.FreeNativePtrFromManagedData(extraData);
            }
        }

        #region ConfirmPurchase
        /// <summary>
        /// Read from native arrays both in CaldafenPurchaseResultNative.ToExtern and in
        /// OnConfirmPurchaseNativeImpl. Its layout is therefore shared by two conversion paths.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenPurchasedProductNative : IFromCpp<IAP.CaldafenPCPurchasedProduct>
        {
            public IntPtr caldafenDeleter; //hidden

            [MarshalAs(UnmanagedType.I8)]
            public Int64 transactionDetailNumber;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 productId;
            public IntPtr categoryId;//CaldafenString
            [MarshalAs(UnmanagedType.I4)]
            public Int32 totalQuantity;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 memberQuantity;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 guidQuantity;

            /// <summary>
            /// Copies five numeric fields and reads one string pointer. No enum casts are needed
            /// here.
            /// </summary>
            public IAP.CaldafenPCPurchasedProduct ToExtern()
            {
                return new IAP.CaldafenPCPurchasedProduct
                {
                    transactionDetailNumber = transactionDetailNumber,
                    productId = productId,
                    categoryId = BaseUtil.NativePtrToManagedStr(categoryId),
                    totalQuantity = totalQuantity,
                    memberQuantity = memberQuantity,
                    guidQuantity = guidQuantity,
                };
            }
        }

        /// <summary>
        /// On 64-bit the offsets are caldafenDeleter 0, chargeDeductVal 8, chargeDisplayDeductVal
        /// 16, chargeType 24 and chargeTypeName 28, for a size of 36 under Pack = 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenChargeInfoNative : IFromCpp<IAP.CaldafenPCChargeInfo>
        {
            public IntPtr caldafenDeleter; //hidden

            [MarshalAs(UnmanagedType.R8)]
            public double chargeDeductVal;
            [MarshalAs(UnmanagedType.R8)]
            public double chargeDisplayDeductVal;
            /// <summary>
            /// Kept as a plain Int32 both here and in the managed result. No enum cast is applied
            /// to it.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 chargeType;
            public IntPtr chargeTypeName;//CaldafenString

            /// <summary>
            /// Two doubles and one int are copied directly. Only chargeTypeName is read from native
            /// memory.
            /// </summary>
            public IAP.CaldafenPCChargeInfo ToExtern()
            {
                return new IAP.CaldafenPCChargeInfo
                {
                    chargeDeductVal = chargeDeductVal,
                    chargeDisplayDeductVal = chargeDisplayDeductVal,
                    chargeType = chargeType,
                    chargeTypeName = BaseUtil.NativePtrToManagedStr(chargeTypeName),
                };
            }
        }
        #endregion
        
        /// <summary>
        /// Declared internal, unlike the public structs around it. It is only used inside
        /// OnStartPurchaseNativeImpl. On 64-bit its size is 76 bytes under Pack = 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        internal struct CaldafenPurchaseResultNative : IFromCpp<IAP.CaldafenPCPurchaseResult>
        {

            public IntPtr caldafenDeleter; //hidden

            [MarshalAs(UnmanagedType.I8)]
            public Int64 transactionMasterNumber;
            /// <summary>
            /// A pointer to transactionDetailNumberSize consecutive Int64 values. ToExtern copies
            /// them into a managed long[] using that count.
            /// </summary>
            public IntPtr transactionDetailNumbers;//Int64 array;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 transactionDetailNumberSize;
            public IntPtr oneTimePaymentUrl;//CaldafenString
            /// <summary>
            /// The enum is marshaled as an unsigned 4-byte value. It is copied into the managed
            /// result without any extra cast.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public IAP.PurchaseProgress purchaseProgress;
            /// <summary>
            /// A single byte, so extraData that follows starts three bytes later, on the next
            /// 4-byte boundary.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool purchased;
            public IntPtr extraData;//CaldafenString;
            /// <summary>
            /// Two pointer-and-count pairs follow. Each pointer is read as an array of the matching
            /// native struct, with the count that directly follows it.
            /// </summary>
            public IntPtr purchasedProducts;//CaldafenPCPurchasedProduct array;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 purchasedProductCount;
            public IntPtr chargeInfos;//CaldafenPCChargeInfo array;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 chargeInfoCount;

            /// <summary>
            /// Builds the managed result in three steps: the scalar fields and strings first, then
            /// the purchased products, then the charge infos. Each nested array element runs
            /// through its own ToExtern, so its strings are read while the native result is still
            /// alive.
            /// </summary>
            public IAP.CaldafenPCPurchaseResult ToExtern()
            {
                var item = new IAP.CaldafenPCPurchaseResult
                {
                    transactionMasterNumber = transactionMasterNumber,
                    transactionDetailNumbers = BaseUtil.NativePtrToManagedArr<Int64>(transactionDetailNumbers, transactionDetailNumberSize),
                    oneTimePaymentUrl = BaseUtil.NativePtrToManagedStr(oneTimePaymentUrl),
                    purchaseProgress = purchaseProgress,
                    purchased = purchased,
                    extraData = BaseUtil.NativePtrToManagedStr(extraData)
                };

                // The native products are first copied into a managed array of
                // CaldafenPurchasedProductNative. Their pointers are only dereferenced by the
                // ToExtern loop below.
                var purchasedProductsNative = BaseUtil.NativePtrToManagedArr<CaldafenPurchasedProductNative>(purchasedProducts, purchasedProductCount);
                item.purchasedProducts = new IAP.CaldafenPCPurchasedProduct[purchasedProductsNative.Length];
                for (int i = 0; i < purchasedProductsNative.Length; i++)
                {
                    item.purchasedProducts[i] = purchasedProductsNative[i].ToExtern();
                }

                // Same two-step read as for the products, driven by chargeInfoCount. The size of
                // the managed array follows the length returned, not the raw count.
                CaldafenChargeInfoNative[] chargeInfoArrNative = BaseUtil.NativePtrToManagedArr<CaldafenChargeInfoNative>(chargeInfos, chargeInfoCount);
                item.chargeInfos = new IAP.CaldafenPCChargeInfo[chargeInfoArrNative.Length];
                for (int i = 0; i < chargeInfoArrNative.Length; i++)
                {
                    item.chargeInfos[i] = chargeInfoArrNative[i].ToExtern();
                }
                return item;
            }
        }
        
        /// <summary>
        /// On 64-bit the layout is caldafenDeleter 0, the three Int64 numbers at 8, 16 and 24,
        /// gameItemId 32, productName 40, quantity 48 and thumbnailUrl 52, for a size of 60.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenInventoryItemNative : IFromCpp<IAP.CaldafenPCInventoryItem>
        {
            public IntPtr caldafenDeleter; //hidden

            [MarshalAs(UnmanagedType.I8)]
            public Int64 transactionMasterNumber;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 transactionDetailNumber;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 productId;
            public IntPtr gameItemId;//CaldafenString
            public IntPtr productName;//CaldafenString
            [MarshalAs(UnmanagedType.I4)]
            public Int32 quantity;
            public IntPtr thumbnailUrl;//CaldafenString

            /// <summary>
            /// Copies the three Int64 numbers and quantity directly, and reads three string
            /// pointers.
            /// </summary>
            public IAP.CaldafenPCInventoryItem ToExtern()
            {
                return new IAP.CaldafenPCInventoryItem
                {
                    transactionMasterNumber = transactionMasterNumber,
                    transactionDetailNumber = transactionDetailNumber,
                    productId = productId,
                    gameItemId = BaseUtil.NativePtrToManagedStr(gameItemId),
                    productName = BaseUtil.NativePtrToManagedStr(productName),
                    quantity = quantity,
                    thumbnailUrl = BaseUtil.NativePtrToManagedStr(thumbnailUrl)
                };
            }
        }
        
        /// <summary>
        /// Unlike CaldafenPurchaseOptionNative, both the operation and webviewMode are marshaled as
        /// U4. The hidden pointer is not set by ToNative, so it stays zero on a fresh value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenTermsOptionNative : IToCpp<CaldafenTermsOptionNative, IAP.CaldafenPCTermsOption>
        {
            public IntPtr caldafenDeleter; //hidden
            
            [MarshalAs(UnmanagedType.U4)]
            public IAP.CaldafenPCTermsOperation operation;
            [MarshalAs(UnmanagedType.U4)]
            public Base.WebViewMode webviewMode;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewPosX;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewPosY;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewWidth;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewHeight;
            
            /// <summary>
            /// Only value fields are copied, so the struct owns no native memory. It can be passed
            /// by ref without any Dispose afterwards.
            /// </summary>
            public CaldafenTermsOptionNative ToNative(IAP.CaldafenPCTermsOption externStruct)
            {
                operation = externStruct.operation;
                webviewMode = externStruct.webviewMode;
                webviewPosX = externStruct.webviewPosX;
                webviewPosY = externStruct.webviewPosY;
                webviewWidth = externStruct.webviewWidth;
                webviewHeight = externStruct.webviewHeight;
                return this;
            }
        }
        
        /// <summary>
        /// Same shape as CaldafenTermsOptionNative, differing only in the operation enum type. Both
        /// are passed by ref to their native entry points.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenPaymentOptionNative : IToCpp<CaldafenPaymentOptionNative, IAP.CaldafenPCPaymentOption>
        {
            public IntPtr caldafenDeleter; //hidden
            
            [MarshalAs(UnmanagedType.U4)]
            public IAP.CaldafenPCPaymentOperation operation;
            [MarshalAs(UnmanagedType.U4)]
            public Base.WebViewMode webviewMode;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewPosX;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewPosY;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewWidth;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewHeight;
            
            /// <summary>
            /// Mirrors CaldafenTermsOptionNative.ToNative field for field. If a webview field is
            /// added to one option, the other is not updated automatically.
            /// </summary>
            public CaldafenPaymentOptionNative ToNative(IAP.CaldafenPCPaymentOption externStruct)
            {
                operation = externStruct.operation;
                webviewMode = externStruct.webviewMode;
                webviewPosX = externStruct.webviewPosX;
                webviewPosY = externStruct.webviewPosY;
                webviewWidth = externStruct.webviewWidth;
                webviewHeight = externStruct.webviewHeight;
                return this;
            }
        }
        
        /// <summary>
        /// On 64-bit the layout is caldafenDeleter 0, tid 8, the four string pointers at 16, 24, 32
        /// and 40, characterNo 48, purchaseMillis 56 and voidedMillis 64, for a size of 72.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenVoidedPurchaseNative : IFromCpp<IAP.CaldafenPCVoidedPurchase>
        {
            public IntPtr caldafenDeleter; //hidden
            
            [MarshalAs(UnmanagedType.I8)]
            public Int64 tid;
            public IntPtr marketCode;//CaldafenString
            /// <summary>
            /// Here productId is a string pointer, while in the product, order and inventory
            /// structs it is an Int64. The two must not be mixed when mapping between them.
            /// </summary>
            public IntPtr productId;//CaldafenString
            public IntPtr marketProductId;//CaldafenString
            public IntPtr userId;//CaldafenString
            [MarshalAs(UnmanagedType.I8)]
            public Int64 characterNo;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 purchaseMillis;
            [MarshalAs(UnmanagedType.I8)]
            public Int64 voidedMillis;
            
            /// <summary>
            /// The three Int64 values are copied unchanged, and the four strings are read from
            /// native memory.
            /// </summary>
            public IAP.CaldafenPCVoidedPurchase ToExtern()
            {
                return new IAP.CaldafenPCVoidedPurchase
                {
                    tid = tid,
                    marketCode = BaseUtil.NativePtrToManagedStr(marketCode),
                    productId = BaseUtil.NativePtrToManagedStr(productId),
                    marketProductId = BaseUtil.NativePtrToManagedStr(marketProductId),
                    userId = BaseUtil.NativePtrToManagedStr(userId),
                    characterNo = characterNo,
                    purchaseMillis = purchaseMillis,
                    voidedMillis = voidedMillis
                };
            }
        }
        
        /// <summary>
        /// Has no hidden leading pointer and no CharSet. None of its fields are strings or chars,
        /// so leaving CharSet out does not change the layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct CaldafenPCWithdrawGameOptionNative : IToCpp<CaldafenPCWithdrawGameOptionNative, IAP.CaldafenPCWithdrawGameOption>
        {
            [MarshalAs(UnmanagedType.U4)]
            public Base.WebViewMode webviewMode;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewPosX;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewPosY;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewWidth;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 webviewHeight;
            
            /// <summary>
            /// Copies five plain values and returns a copy. It is passed by ref to
            /// CaldafenAPI_WithdrawGame with nothing to free afterwards.
            /// </summary>
            public CaldafenPCWithdrawGameOptionNative ToNative(IAP.CaldafenPCWithdrawGameOption externStruct)
            {
                webviewMode = externStruct.webviewMode;
                webviewPosX = externStruct.webviewPosX;
                webviewPosY = externStruct.webviewPosY;
                webviewWidth = externStruct.webviewWidth;
                webviewHeight = externStruct.webviewHeight;
                return this;
            }
        }
        
        #endregion

        #region 콜백 타입

        #region 코어 IAP 관련
        /// <summary>
        /// Arrays arrive as a pointer plus an element count. Every native delegate here uses Cdecl,
        /// matching the calling convention of the DllImport declarations below.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnFetchShopCategoriesNative(IntPtr callbackResultNativePtr, IntPtr shopCategoryNativeArr, UInt32 size);
        /// <summary>
        /// The wrapper passes the user delegate to its base class. The handler looks it up by
        /// callback id and invokes it through ManagedCallback.
        /// </summary>
        internal class OnFetchShopCategoriesFinishedWrapper : ICallbackWrapper<IAP.OnFetchShopCategoriesFinished>
        {
            public OnFetchShopCategoriesFinishedWrapper(IAP.OnFetchShopCategoriesFinished cb) : base(cb) { }
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnFetchProductsNative(IntPtr callbackResultNativePtr, IntPtr productNativeArr, UInt32 size);
        internal class OnFetchProductsFinishedWrapper : ICallbackWrapper<IAP.OnFetchProductsFinished>
        {
            public OnFetchProductsFinishedWrapper(IAP.OnFetchProductsFinished cb) : base(cb) { }
        }

        /// <summary>
        /// Has the same signature as OnFetchProductsNative, but it is a distinct type. That gives
        /// it its own handler, which reads each element as the larger CaldafenProductExNative.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnFetchProductsExNative(IntPtr callbackResultNativePtr, IntPtr productNativeArr, UInt32 size);
        internal class OnFetchProductsExFinishedWrapper : ICallbackWrapper<IAP.OnFetchProductsExFinished>
        {
            public OnFetchProductsExFinishedWrapper(IAP.OnFetchProductsExFinished cb) : base(cb) { }
        }

        /// <summary>
        /// Receives a single pointer to a CaldafenPurchaseResultNative rather than an array and
        /// count.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnStartPurchaseNative(IntPtr callbackResultNativePtr, IntPtr purchaseResultNativePtr);
        internal class OnStartPurchaseFinishedWrapper : ICallbackWrapper<IAP.OnStartPurchaseFinished>
        {
            public OnStartPurchaseFinishedWrapper(IAP.OnStartPurchaseFinished cb) : base(cb) { }
        }

        /// <summary>
        /// The status flag is a 1-byte bool. It is followed by two independent pointer-and-count
        /// pairs, one for purchased products and one for charge infos.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnConfirmPurchaseNative(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.I1)] bool status, IntPtr purchasedProductNativeArr, UInt32 purchasedProductSize, IntPtr chargeInfoNativeArr, UInt32 chargeInfoSize);
        internal class OnConfirmPurchaseFinishedWrapper : ICallbackWrapper<IAP.OnConfirmPurchaseFinished>
        {
            public OnConfirmPurchaseFinishedWrapper(IAP.OnConfirmPurchaseFinished cb) : base(cb) { }
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnFetchInventoryNative(IntPtr callbackResultNativePtr, IntPtr inventoryItemNativeArr, UInt32 size);
        internal class OnFetchInventoryFinishedWrapper : ICallbackWrapper<IAP.OnFetchInventoryFinished>
        {
            public OnFetchInventoryFinishedWrapper(IAP.OnFetchInventoryFinished cb) : base(cb) { }
        }

        /// <summary>
        /// The url is marshaled from a native UTF-16 pointer to a managed string before the handler
        /// runs. It is passed on to the user unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnFetchTermsAgreementNative(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.I1)] bool agreed, [MarshalAs(UnmanagedType.LPWStr)] string url);
        internal class OnFetchTermsAgreementFinishedWrapper : ICallbackWrapper<IAP.OnFetchTermsAgreementFinished>
        {
            public OnFetchTermsAgreementFinishedWrapper(IAP.OnFetchTermsAgreementFinished cb) : base(cb) { }
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnStartPaymentNative(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.LPWStr)] string url);
        internal class OnStartPaymentFinishedWrapper : ICallbackWrapper<IAP.OnStartPaymentFinished>
        {
            public OnStartPaymentFinishedWrapper(IAP.OnStartPaymentFinished cb) : base(cb) { }
        }
        
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnFetchVoidedPurchasesNative(IntPtr callbackResultNativePtr, IntPtr voidedPurchaseNativeArr, UInt32 size);
        internal class OnFetchVoidedPurchasesFinishedWrapper : ICallbackWrapper<IAP.OnFetchVoidedPurchasesFinished>
        {
            public OnFetchVoidedPurchasesFinishedWrapper(IAP.OnFetchVoidedPurchasesFinished cb) : base(cb) { }
        }
        
        /// <summary>
        /// No CharSet is given, since the only parameter is a pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnIAPPopupDestroyNative(IntPtr callbackResultNativePtr);
        internal class OnIAPPopupDestroyFinishedWrapper : ICallbackWrapper<IAP.OnIAPPopupDestroyFinished>
        {
            public OnIAPPopupDestroyFinishedWrapper(IAP.OnIAPPopupDestroyFinished cb) : base(cb) { }
        }
        
        /// <summary>
        /// gameWithdrawal is marshaled as a 1-byte bool, the same as the other bool callback
        /// parameters here.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnWithdrawGameNative(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.I1)] bool gameWithdrawal);
        internal class OnWithdrawGameFinishedWrapper : ICallbackWrapper<IAP.OnWithdrawGameFinished>
        {
            public OnWithdrawGameFinishedWrapper(IAP.OnWithdrawGameFinished cb) : base(cb) { }
        }
        
        /// <summary>
        /// Storing the delegate in a static readonly field keeps it referenced for the lifetime of
        /// the type. The function pointer handed to native code therefore stays valid for later
        /// callbacks.
        /// </summary>
        internal static readonly OnFetchShopCategoriesNative s_onFetchShopCategoriesNative = OnFetchShopCategoriesNativeImpl;
        /// <summary>
        /// The attribute marks this static method as a target for native callbacks under
        /// ahead-of-time Mono runtimes. The typeof argument names the delegate type whose signature
        /// it matches.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnFetchShopCategoriesNative))]
        internal static void OnFetchShopCategoriesNativeImpl(IntPtr callbackResultNativePtr, IntPtr shopCategoryNativeArr, UInt32 size)
        {
            // If no callback result is supplied, the call is dropped before any lookup. No wrapper
            // is found or disposed in that case.
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            // Copies the native callback result into a managed struct. Its userData value is what
            // the original request passed as the userData argument.
            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            // Casts userData to CallbackId and looks up a wrapper of the expected delegate type. A
            // null result means nothing is registered under that id for this type, and the
            // callback is ignored.
            ICallbackWrapper<IAP.OnFetchShopCategoriesFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnFetchShopCategoriesFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            // When the shared discard flag is set, the wrapper is disposed without calling the
            // user or reading any native data.
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            // These defaults are what the user receives if the conversion inside TryCatchExecute
            // does not complete. The categories start as an empty array, not null.
            var result = new Base.CallbackResult();
            IAP.CaldafenPCShopCategory[] shopCategoriesExtern = Array.Empty<IAP.CaldafenPCShopCategory>();

            // result is passed by ref, so the value TryCatchExecute leaves in it is what the user
            // callback receives. Its own conversion, the wrapper lookup and the discard check all
            // happen before this point.
            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();

                // The native array is copied using the count supplied by native code. A size of 0
                // leads to an empty array and an empty loop.
                CaldafenShopCategoryNative[] shopCategoriesNative = BaseUtil.NativePtrToManagedArr<CaldafenShopCategoryNative>(shopCategoryNativeArr, size);
                shopCategoriesExtern = new IAP.CaldafenPCShopCategory[shopCategoriesNative.Length];
                for (int i = 0; i < shopCategoriesExtern.Length; i++)
                {
                    shopCategoriesExtern[i] = shopCategoriesNative[i].ToExtern();
                }
            }, ref result);

            // Runs after the conversion, outside TryCatchExecute. The ?. skips the call when
            // ManagedCallback is null, and the wrapper is disposed either way.
            userCb.ManagedCallback?.Invoke(result, shopCategoriesExtern);
            // The wrapper is disposed after each completed callback, so each request receives at
            // most one callback through it.
            userCb.Dispose();
        }
        
        /// <summary>
        /// Same flow as the shop category handler. Each element is read as CaldafenProductNative.
        /// </summary>
        internal static readonly OnFetchProductsNative s_onFetchProductsNative = OnFetchProductsNativeImpl;
        [MonoPInvokeCallback(typeof(OnFetchProductsNative))]
        internal static void OnFetchProductsNativeImpl(IntPtr callbackResultNativePtr, IntPtr productNativeArr, UInt32 size)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnFetchProductsFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnFetchProductsFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();
            IAP.CaldafenPCProduct[] productsExtern = Array.Empty<IAP.CaldafenPCProduct>();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();

                // The element type must match what the native side wrote. Reading these as
                // CaldafenProductExNative would step past the end of each element.
                CaldafenProductNative[] productsNative = BaseUtil.NativePtrToManagedArr<CaldafenProductNative>(productNativeArr, size);
                productsExtern = new IAP.CaldafenPCProduct[productsNative.Length];
                for (int i = 0; i < productsExtern.Length; i++)
                {
                    productsExtern[i] = productsNative[i].ToExtern();
                }
            }, ref result);

            userCb.ManagedCallback?.Invoke(result, productsExtern);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Same flow as OnFetchProductsNativeImpl. The only difference is the element type,
        /// CaldafenProductExNative, which is two bytes of data longer per element.
        /// </summary>
        internal static readonly OnFetchProductsExNative s_onFetchProductsExNative = OnFetchProductsExNativeImpl;
        [MonoPInvokeCallback(typeof(OnFetchProductsExNative))]
        internal static void OnFetchProductsExNativeImpl(IntPtr callbackResultNativePtr, IntPtr productNativeArr, UInt32 size)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnFetchProductsExFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnFetchProductsExFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();
            IAP.CaldafenPCProductEx[] productsExtern = Array.Empty<IAP.CaldafenPCProductEx>();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();

                // Each element is read as CaldafenProductExNative, which includes the trailing
                // purchaseAvailabilityCode.
                CaldafenProductExNative[] productsNative = BaseUtil.NativePtrToManagedArr<CaldafenProductExNative>(productNativeArr, size);
                productsExtern = new IAP.CaldafenPCProductEx[productsNative.Length];
                for (int i = 0; i < productsExtern.Length; i++)
                {
                    productsExtern[i] = productsNative[i].ToExtern();
                }
            }, ref result);

            userCb.ManagedCallback?.Invoke(result, productsExtern);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Handles the single purchase result that follows a purchase request.
        /// </summary>
        internal static readonly OnStartPurchaseNative s_onStartPurchaseNative = OnStartPurchaseNativeImpl;
        [MonoPInvokeCallback(typeof(OnStartPurchaseNative))]
        internal static void OnStartPurchaseNativeImpl(IntPtr callbackResultNativePtr, IntPtr purchaseResultNativePtr)
        {
            // Returns if either pointer is zero. In that case no wrapper lookup or dispose
            // happens, and the user callback is not invoked.
            if (callbackResultNativePtr == IntPtr.Zero || purchaseResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            // The purchase result is copied out before the wrapper lookup. Its nested pointers are
            // only followed later, inside ToExtern.
            CaldafenPurchaseResultNative purchaseResultNative = (CaldafenPurchaseResultNative)Marshal.PtrToStructure(purchaseResultNativePtr, typeof(CaldafenPurchaseResultNative));

            ICallbackWrapper<IAP.OnStartPurchaseFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnStartPurchaseFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();
            // Starts as an empty result object. If the conversion does not complete, the user
            // receives this object rather than null.
            IAP.CaldafenPCPurchaseResult purchaseResultExtern = new IAP.CaldafenPCPurchaseResult();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();
                // ToExtern walks all three nested arrays while native memory is still valid,
                // within this callback.
                purchaseResultExtern = purchaseResultNative.ToExtern();
            }, ref result);

            userCb.ManagedCallback?.Invoke(result, purchaseResultExtern);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Handles confirmation results, which carry a status flag and two arrays, purchased
        /// products and charge infos, converted one after the other.
        /// </summary>
        internal static readonly OnConfirmPurchaseNative s_onConfirmPurchaseNative = OnConfirmPurchaseNativeImpl;
        [MonoPInvokeCallback(typeof(OnConfirmPurchaseNative))]
        internal static void OnConfirmPurchaseNativeImpl(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.I1)] bool status, IntPtr purchasedProductNativeArr, UInt32 purchasedProductSize, IntPtr chargeInfoNativeArr, UInt32 chargeInfoSize)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnConfirmPurchaseFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnConfirmPurchaseFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();
            IAP.CaldafenPCPurchasedProduct[] purchaseProductsExtern = Array.Empty<IAP.CaldafenPCPurchasedProduct>();
            IAP.CaldafenPCChargeInfo[] chargeInfoExtern = Array.Empty<IAP.CaldafenPCChargeInfo>();
            
            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();

                CaldafenPurchasedProductNative[] purchaseProductsNative = BaseUtil.NativePtrToManagedArr<CaldafenPurchasedProductNative>(purchasedProductNativeArr, purchasedProductSize);
                purchaseProductsExtern = new IAP.CaldafenPCPurchasedProduct[purchaseProductsNative.Length];
                for (int i = 0; i < purchaseProductsExtern.Length; i++)
                {
                    purchaseProductsExtern[i] = purchaseProductsNative[i].ToExtern();
                }
                
                // The charge info array is read with its own count, chargeInfoSize. It is
                // independent of purchasedProductSize.
                CaldafenChargeInfoNative[] chargeInfoNative = BaseUtil.NativePtrToManagedArr<CaldafenChargeInfoNative>(chargeInfoNativeArr, chargeInfoSize);
                chargeInfoExtern = new IAP.CaldafenPCChargeInfo[chargeInfoNative.Length];
                for (int i = 0; i < chargeInfoExtern.Length; i++)
                {
                    chargeInfoExtern[i] = chargeInfoNative[i].ToExtern();
                }
            }, ref result);

            // status comes straight from the native argument and is not part of the
            // TryCatchExecute conversion.
            userCb.ManagedCallback?.Invoke(result, status, purchaseProductsExtern, chargeInfoExtern);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Same flow as the other array handlers. Each element is read as
        /// CaldafenInventoryItemNative.
        /// </summary>
        internal static readonly OnFetchInventoryNative s_onFetchInventoryNative = OnFetchInventoryNativeImpl;
        [MonoPInvokeCallback(typeof(OnFetchInventoryNative))]
        internal static void OnFetchInventoryNativeImpl(IntPtr callbackResultNativePtr, IntPtr inventoryItemNativeArr, UInt32 size)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnFetchInventoryFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnFetchInventoryFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();
            IAP.CaldafenPCInventoryItem[] inventoryItemsExtern = Array.Empty<IAP.CaldafenPCInventoryItem>();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();

                CaldafenInventoryItemNative[] inventoryItemsNative = BaseUtil.NativePtrToManagedArr<CaldafenInventoryItemNative>(inventoryItemNativeArr, size);
                inventoryItemsExtern = new IAP.CaldafenPCInventoryItem[inventoryItemsNative.Length];
                for (int i = 0; i < inventoryItemsExtern.Length; i++)
                {
                    inventoryItemsExtern[i] = inventoryItemsNative[i].ToExtern();
                }
            }, ref result);

            userCb.ManagedCallback?.Invoke(result, inventoryItemsExtern);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Carries no arrays, so only the callback result goes through TryCatchExecute.
        /// </summary>
        internal static readonly OnFetchTermsAgreementNative s_onFetchTermsAgreementNative = OnFetchTermsAgreementNativeImpl;
        [MonoPInvokeCallback(typeof(OnFetchTermsAgreementNative))]
        internal static void OnFetchTermsAgreementNativeImpl(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.I1)] bool agreed, [MarshalAs(UnmanagedType.LPWStr)] string url)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnFetchTermsAgreementFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnFetchTermsAgreementFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();
            }, ref result);

            // agreed and url are passed exactly as the marshaler produced them, with no further
            // conversion.
            userCb.ManagedCallback?.Invoke(result, agreed, url);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Like the terms handler, it converts only the callback result and forwards the url string
        /// unchanged.
        /// </summary>
        internal static readonly OnStartPaymentNative s_onStartPaymentNative = OnStartPaymentNativeImpl;
        [MonoPInvokeCallback(typeof(OnStartPaymentNative))]
        internal static void OnStartPaymentNativeImpl(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.LPWStr)] string url)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnStartPaymentFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnStartPaymentFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();
            }, ref result);

            userCb.ManagedCallback?.Invoke(result, url);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Same flow as the other array handlers. Each element is read as
        /// CaldafenVoidedPurchaseNative.
        /// </summary>
        internal static readonly OnFetchVoidedPurchasesNative s_onFetchVoidedPurchasesNative = OnFetchVoidedPurchasesNativeImpl;
        [MonoPInvokeCallback(typeof(OnFetchVoidedPurchasesNative))]
        internal static void OnFetchVoidedPurchasesNativeImpl(IntPtr callbackResultNativePtr, IntPtr voidedPurchaseNativeArr, UInt32 size)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnFetchVoidedPurchasesFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnFetchVoidedPurchasesFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();
            IAP.CaldafenPCVoidedPurchase[] voidedPurchaseExtern = Array.Empty<IAP.CaldafenPCVoidedPurchase>();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();

                CaldafenVoidedPurchaseNative[] voidedPurchaseNative = BaseUtil.NativePtrToManagedArr<CaldafenVoidedPurchaseNative>(voidedPurchaseNativeArr, size);
                voidedPurchaseExtern = new IAP.CaldafenPCVoidedPurchase[voidedPurchaseNative.Length];
                for (int i = 0; i < voidedPurchaseExtern.Length; i++)
                {
                    voidedPurchaseExtern[i] = voidedPurchaseNative[i].ToExtern();
                }
            }, ref result);

            userCb.ManagedCallback?.Invoke(result, voidedPurchaseExtern);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Shared by the Ex entry points and CaldafenAPI_WithdrawGame as their onDestroy callback.
        /// It is looked up through its own userData.
        /// </summary>
        internal static readonly OnIAPPopupDestroyNative s_onIAPPopupDestroyNative = OnIAPPopupDestroyNativeImpl;
        [MonoPInvokeCallback(typeof(OnIAPPopupDestroyNative))]
        internal static void OnIAPPopupDestroyNativeImpl(IntPtr callbackResultNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnIAPPopupDestroyFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnIAPPopupDestroyFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            // For POPUP_NOT_CREATED the wrapper is released without calling the user's destroy
            // handler. Other codes, including errors, reach the handler.
            if (callbackResultNative.result.resultCode == (uint)Base.BaseSDKResultCode.POPUP_NOT_CREATED)
            {
                // Disposing here still releases the wrapper, so a later callback with the same id
                // will not find it.
                userCb.Dispose();
                return;
            }

            var result = new Base.CallbackResult();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();
            }, ref result);

            // The user handler receives only the converted result. The destroy callback carries no
            // payload.
            userCb.ManagedCallback?.Invoke(result);
            userCb.Dispose();
        }
        
        /// <summary>
        /// Forwards the gameWithdrawal flag alongside the converted callback result.
        /// </summary>
        internal static readonly OnWithdrawGameNative s_onWithdrawGameNative = OnWithdrawGameNativeImpl;
        [MonoPInvokeCallback(typeof(OnWithdrawGameNative))]
        internal static void OnWithdrawGameNativeImpl(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.I1)] bool gameWithdrawal)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
                return;

            BaseInteropV1.CaldafenAPICallbackResultNative callbackResultNative = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));

            ICallbackWrapper<IAP.OnWithdrawGameFinished> userCb = ICallbackObject.callbackContainer.Find<IAP.OnWithdrawGameFinished>((CallbackId)callbackResultNative.userData);
            if (userCb == null)
                return;
                
            if (ICallbackObject.discardingCallbacks)
            {
                userCb.Dispose();
                return;
            }
            
            var result = new Base.CallbackResult();

            TryCatchExecute(() =>
            {
                result = callbackResultNative.ToExtern();
            }, ref result);

            userCb.ManagedCallback?.Invoke(result, gameWithdrawal);
            userCb.Dispose();
        }
        #endregion
        #endregion
        
        #region 코어 함수 관련
        #region 코어 IAP 관련
        /// <summary>
        /// Only this import sets CharSet.Unicode. The others mark their string parameters with
        /// LPWStr directly, which gives the same UTF-16 marshaling.
        /// </summary>
        [DllImport("IAPSDK", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_IAPInitialize([MarshalAs(UnmanagedType.LPWStr)] string shopKey);
        
        /// <summary>
        /// Takes a window handle as a raw IntPtr. It is passed through as is, with no conversion on
        /// this side.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_IAPInitializeWithWndInfo([MarshalAs(UnmanagedType.LPWStr)] string shopKey, IntPtr mainWndHandle);
        
        /// <summary>
        /// Returns the shared result struct by value, like the other synchronous calls here.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_IAPUnInitialize();

        /// <summary>
        /// Asynchronous calls return void. The outcome arrives through onFinished, with the given
        /// userData echoed in the callback result and used for the wrapper lookup.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchShopCategories([MarshalAs(UnmanagedType.FunctionPtr)] OnFetchShopCategoriesNative onFinished, IntPtr userData);

        /// <summary>
        /// The param is passed by ref, so native code receives a pointer to it. Its categoryId
        /// string must still be allocated during the call.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchProducts(ref CaldafenFetchProductParamNative fetchProductParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchProductsNative onFinished, IntPtr userData);
        
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchProductsEx(ref CaldafenFetchProductParamNative fetchProductParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchProductsExNative onFinished, IntPtr userData);
        
        /// <summary>
        /// The param is passed by ref along with the static handler. After the call returns, the
        /// caller releases the param's allocations through Dispose.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_StartPurchase(ref CaldafenStartPurchaseParamNative startPurchaseParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnStartPurchaseNative onFinished, IntPtr userData);
        
        /// <summary>
        /// Takes two callbacks and two userData values. One id is expected to find the purchase
        /// wrapper and the other the popup destroy wrapper.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_StartPurchaseEx(ref CaldafenStartPurchaseParamNative startPurchaseParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnStartPurchaseNative onFinished, [MarshalAs(UnmanagedType.FunctionPtr)] OnIAPPopupDestroyNative onDestroy, IntPtr userData, IntPtr userData2);

        /// <summary>
        /// The only input besides the callback is a 64-bit transaction master number.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_ConfirmPurchase([MarshalAs(UnmanagedType.I8)] Int64 transactionMasterNo, [MarshalAs(UnmanagedType.FunctionPtr)] OnConfirmPurchaseNative onFinished, IntPtr userData);

        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchInventory([MarshalAs(UnmanagedType.FunctionPtr)] OnFetchInventoryNative onFinished, IntPtr userData);
        
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchTermsAgreement(ref CaldafenTermsOptionNative options, [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchTermsAgreementNative onFinished, IntPtr userData);
        
        /// <summary>
        /// Takes the same options and finished callback as CaldafenAPI_FetchTermsAgreement, with an
        /// added onDestroy callback and a second userData value.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchTermsAgreementEx(ref CaldafenTermsOptionNative options, [MarshalAs(UnmanagedType.FunctionPtr)] OnFetchTermsAgreementNative onFinished, [MarshalAs(UnmanagedType.FunctionPtr)] OnIAPPopupDestroyNative onDestroy, IntPtr userData, IntPtr userData2);

        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_StartPayment(ref CaldafenPaymentOptionNative options, [MarshalAs(UnmanagedType.FunctionPtr)] OnStartPaymentNative onFinished, IntPtr userData);
        
        /// <summary>
        /// Takes the same options and finished callback as CaldafenAPI_StartPayment, with an added
        /// onDestroy callback and a second userData value.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_StartPaymentEx(ref CaldafenPaymentOptionNative options, [MarshalAs(UnmanagedType.FunctionPtr)] OnStartPaymentNative onFinished, [MarshalAs(UnmanagedType.FunctionPtr)] OnIAPPopupDestroyNative onDestroy, IntPtr userData, IntPtr userData2);
        
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchVoidedPurchases([MarshalAs(UnmanagedType.FunctionPtr)] OnFetchVoidedPurchasesNative onFinished, IntPtr userData);
        
        /// <summary>
        /// A synchronous call returning the shared result struct. It takes no callback and no
        /// userData.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_IAPCloseAllPopups();
        
        /// <summary>
        /// The withdraw option owns no allocations, so the ref argument needs no cleanup after the
        /// call.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_WithdrawGame(ref CaldafenPCWithdrawGameOptionNative options, [MarshalAs(UnmanagedType.FunctionPtr)] OnWithdrawGameNative onFinished, [MarshalAs(UnmanagedType.FunctionPtr)] OnIAPPopupDestroyNative onDestroy, IntPtr userData, IntPtr userData2);
        
        /// <summary>
        /// The caller supplies a buffer pointer and its size, and native code writes the version
        /// into it. The buffer must stay allocated until the call returns.
        /// </summary>
        [DllImport("IAPSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_IAPGetVersion(IntPtr version, [MarshalAs(UnmanagedType.U4)] UInt32 size);

        #endregion

        #endregion
    }
}
