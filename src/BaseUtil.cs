/*
 * Helpers for moving data across the native boundary. They build managed-exception results in the
 * V1 and V3 shapes, copy structs, arrays and strings out of native memory, and allocate HGlobal
 * memory for data sent to native code. Memory allocated here belongs to the caller, who releases
 * it through FreeNativePtrFromManagedData, which ignores zero pointers. Array copies step through
 * memory by Marshal.SizeOf of the element type.
 */
using System;
using System.Runtime.InteropServices;
namespace Caldafen.PCSDK
{
    static class BaseUtil
    {
        /// <summary>
        /// The message carried is the exception's type name, not e.Message. The caller's code is
        /// passed through, and the result code is always the managed-exception code.
        /// </summary>
        public static Base.Result CreateManagedExceptionV1(string dllName, uint code, Exception e)
        {
            var type = e.GetType();
            var msg = type != null ? type.ToString() : e.StackTrace;
            return new Base.Result(
                dllName,
                code,
                Convert.ToUInt32(Base.BaseSDKResultCode.MANAGED_EXCEPTION),
                msg);
        }
        /// <summary>
        /// Same as the V1 form but for the V3 result type, which takes no library name, so dllName
        /// is not passed on.
        /// </summary>
        public static V3.Base.ICaldafenResult CreateManagedExceptionV2(string dllName, uint code, Exception e)
        {
            var type = e.GetType();
            var msg = type != null ? type.ToString() : e.StackTrace;
            return new V3.Base.ICaldafenResult(
                code,
                Convert.ToUInt32(Base.BaseSDKResultCode.MANAGED_EXCEPTION),
                msg);
        }
        /// <summary>
        /// Wraps the V1 result and copies its message into errorMessage, with externalError set to
        /// 0.
        /// </summary>
        public static Base.CallbackResult CreateManagedCallbackResultV1(string dllName, uint code, Exception e)
        {
            var result = CreateManagedExceptionV1(dllName, code, e);
            return new Base.CallbackResult(
                result: result,
                errorMessage: result.exceptionMessage,
                externalError: 0);
        }
        public static V3.Base.ICaldafenCallbackResult CreateManagedCallbackResultV2(string dllName, uint code, Exception e)
        {
            var result = CreateManagedExceptionV2(dllName, code, e);
            return new V3.Base.ICaldafenCallbackResult(
                result: result,
                errorMessage: result.ExceptionMessage,
                externalError: 0);
        }
        /// <summary>
        /// A zero pointer yields default(TNativeStruct) instead of an exception.
        /// </summary>
        public static TNativeStruct NativePtrToManagedStruct<TNativeStruct>(IntPtr nativePtr) where TNativeStruct : new()
        {
            if (nativePtr == IntPtr.Zero)
            {
                return default(TNativeStruct);
            }
            TNativeStruct managedStructure;
            try
            {
                managedStructure = (TNativeStruct)Marshal.PtrToStructure(nativePtr, typeof(TNativeStruct));
            }
            catch (Exception)
            {
                throw;
            }
            return managedStructure;
        }
        /// <summary>
        /// Reads size consecutive elements. With a 24-byte element and i = 2, the item is read at
        /// the base address plus 48. A zero pointer or a size of 0 returns an empty array.
        /// </summary>
        public static TNativeStruct[] NativePtrToManagedArr<TNativeStruct>(IntPtr nativePtr, uint size)
        {
            if (size == 0 || nativePtr == IntPtr.Zero)
            {
                return Array.Empty<TNativeStruct>();
            }
            try
            {
                var target = new TNativeStruct[size];
                int typeSize = Marshal.SizeOf(typeof(TNativeStruct));

                long baseAddress = Is64BitPtr() ? nativePtr.ToInt64() : nativePtr.ToInt32();

                for (int i = 0; i < (int)size; i++)
                {
                    IntPtr itemPtr = new IntPtr(baseAddress + typeSize * i);
                    target[i] = (TNativeStruct)Marshal.PtrToStructure(itemPtr, typeof(TNativeStruct));
                }
                return target;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// len counts characters, not bytes; with len 0 the text is read up to the first null
        /// terminator. A null pointer yields an empty string. With freeNativeDatas the native
        /// string is freed once it is read.
        /// </summary>
        public static string NativePtrToManagedStr(IntPtr nativePtr, bool isUni = true, uint len = 0, bool freeNativeDatas = false)
        {
            try
            {
                if (nativePtr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                IntPtr ptr = Is64BitPtr() ? new IntPtr(nativePtr.ToInt64()) : new IntPtr(nativePtr.ToInt32());
                string str;
                if (len == 0)
                    str = isUni ? Marshal.PtrToStringUni(ptr) : Marshal.PtrToStringAnsi(ptr);
                else
                    str = isUni ? Marshal.PtrToStringUni(ptr, (int)len) : Marshal.PtrToStringAnsi(ptr, (int)len);
                // Freeing uses FreeHGlobal, so this flag suits only strings allocated with
                // AllocHGlobal or StringToHGlobal*.
                if (freeNativeDatas)
                    FreeNativePtrFromManagedData(nativePtr);
                return str;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Allocates a buffer of size characters, which is size * 2 bytes for Unicode, so 64 gives
        /// 128 bytes. nativeAPIWrapper fills it, the text is copied up to the first null
        /// terminator, and the buffer is freed before the wrapper's result is returned. The text is
        /// read whatever that result is, so the native side must leave a terminated string within
        /// size characters.
        /// </summary>
        public static R NativePtrToManagedStr<R>(ref string managedStr,
                                                 Func<IntPtr, uint, R> nativeAPIWrapper,
                                                 uint size,
                                                 bool isUni = true)
        {
            var ptr = Marshal.AllocHGlobal((int)(isUni ? size * 2 : size));
            var result = nativeAPIWrapper(ptr, size);
            managedStr = isUni ? Marshal.PtrToStringUni(ptr) : Marshal.PtrToStringAnsi(ptr);
            Marshal.FreeHGlobal(ptr);
            return result;
        }
        /// <summary>
        /// Returns one HGlobal block of Marshal.SizeOf times Length bytes that the caller must
        /// free; a null array returns zero. fDeleteOld is false because the block is freshly
        /// allocated and holds no earlier structures.
        /// </summary>
        public static IntPtr ManagedArrToNativePtr<TNativeStruct>(TNativeStruct[] arr)
        {
            if (arr == null)
            {
                return IntPtr.Zero;
            }
            int typeSize = Marshal.SizeOf(typeof(TNativeStruct));
            IntPtr dstPtr = Marshal.AllocHGlobal(typeSize * arr.Length);

            long baseAddress = Is64BitPtr() ? dstPtr.ToInt64() : dstPtr.ToInt32();

            for (int i = 0; i < arr.Length; i++)
            {
                IntPtr itemPtr = new IntPtr(baseAddress + i * typeSize);
                Marshal.StructureToPtr(arr[i], itemPtr, false);
            }
            return dstPtr;
        }
        /// <summary>
        /// Allocates uninitialized memory the size of one TNativeStruct and returns zero instead of
        /// throwing if allocation fails.
        /// </summary>
        public static IntPtr ManagedStructToNativePtr<TNativeStruct>() where TNativeStruct : new()
        {
            try
            {
                return Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TNativeStruct)));
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }
        /// <summary>
        /// A null string yields a zero pointer, which FreeNativePtrFromManagedData later skips.
        /// </summary>
        public static IntPtr ManagedStrToNativePtr(string managedStr, bool isUni = true)
        {
            return isUni ? Marshal.StringToHGlobalUni(managedStr) : Marshal.StringToHGlobalAnsi(managedStr);
        }
        public static void FreeNativePtrFromManagedData(IntPtr nativePtr)
        {
            if (nativePtr == IntPtr.Zero)
            {
                return;
            }
            Marshal.FreeHGlobal(nativePtr);
        }
        public static bool Is32BitPtr()
        {
            return IntPtr.Size == 4;
        }
        public static bool Is64BitPtr()
        {
            return IntPtr.Size == 8;
        }
    }
}
