/*
 * Supplies the shared callback plumbing for the native SDK bindings. Each callback wrapper takes a
 * fresh nonzero CallbackId when it is constructed and registers itself in one static
 * CallbackContainer, and disposing it removes that entry again. Native handlers look a wrapper up
 * by id and delegate type, invoke it and then dispose it, or only dispose it while
 * discardingCallbacks is set. The TryCatchExecute overloads turn exceptions thrown during result
 * conversion into a managed-exception result instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using static Caldafen.PCSDK.BaseUtil;
namespace Caldafen.PCSDK
{
    static class BaseCommon
    {
        static int counter;
        /// <summary>
        /// Runs callback and, if it throws, records the message and the managed-exception code in
        /// outResult instead of letting the exception escape into native code.
        /// </summary>
        public static void TryCatchExecute(Action callback, ref Base.CallbackResult outResult)
        {
            try
            {
                callback();
            }
            catch(Exception e)
            {
                outResult.result.exceptionMessage = e.Message;
                outResult.result.resultCode = Convert.ToUInt32(Base.BaseSDKResultCode.MANAGED_EXCEPTION);
            }
        }
        /// <summary>
        /// Same guard for the V3 result type, but here callbackResult is not edited in place. On an
        /// exception it is replaced by the value that WithManagedExceptionMsgAndCode returns for
        /// the message.
        /// </summary>
        public static void TryCatchExecute(System.Action task, ref V3.Base.ICaldafenCallbackResult callbackResult)
        {
            try
            {
                task();
            }
            catch (Exception e)
            {
                callbackResult = callbackResult.WithManagedExceptionMsgAndCode(e.Message);
            }
        }
        public static void DebugLog(string message)
        {
        }
        /// <summary>
        /// Marks static methods that are handed to native code as callbacks. The constructor
        /// accepts the native delegate type but stores nothing, so the attribute carries only its
        /// presence.
        /// </summary>
        [System.AttributeUsage(System.AttributeTargets.Method)]
        internal class MonoPInvokeCallbackAttribute : Attribute
        {
            public MonoPInvokeCallbackAttribute(Type type)
            {
            }
        }
        /// <summary>
        /// Wraps the pointer-sized value that native results carry back as userData. Zero is
        /// reserved for Invalid. Equality and hashing follow the raw value, so the id can key the
        /// container dictionary.
        /// </summary>
        public readonly struct CallbackId : IEquatable<CallbackId>
        {
            readonly IntPtr _value;
            public bool IsValid => this._value != IntPtr.Zero;
            public static CallbackId Invalid => new CallbackId(IntPtr.Zero);
            CallbackId(IntPtr value)
            {
                this._value = value;
            }
            public IntPtr ToIntPtr()
            {
                return this._value;
            }

            public static CallbackId FromIntPtr(IntPtr ptr)
            {
                return new CallbackId(ptr);
            }

            public static implicit operator IntPtr(CallbackId id)
            {
                return id._value;
            }

            public static implicit operator CallbackId(IntPtr ptr)
            {
                return new CallbackId(ptr);
            }

            public bool Equals(CallbackId other)
            {
                return this._value == other._value;
            }

            public override bool Equals(object? obj)
            {
                return obj is CallbackId other && Equals(other);
            }

            public override int GetHashCode()
            {
                return this._value.GetHashCode();
            }

            public static bool operator ==(CallbackId lhs, CallbackId rhs) => lhs._value == rhs._value;
            public static bool operator !=(CallbackId lhs, CallbackId rhs) => lhs._value != rhs._value;

            public override string ToString()
            {
                return $"CallbackId(0x{this._value:X})";
            }
            internal static class Generator
            {
                public static CallbackId Next()
                {
                    lock (_lock)
                    {
                        long result = _next;
                        _next++;
                        // Ids start at 1, are issued under a lock and never include zero. On
                        // 32-bit the value must fit an IntPtr: after int.MaxValue is returned,
                        // _next becomes int.MaxValue + 1, which resets it to 1. On 64-bit the
                        // reset happens when _next reaches long.MaxValue, so that value is never
                        // returned.
                        if (IntPtr.Size == 4)
                        {
                            if (_next > int.MaxValue)
                            {
                                _next = 1;
                            }
                        }
                        else
                        {
                            if (_next == long.MaxValue)
                            {
                                _next = 1;
                            }
                        }
                        return new CallbackId(new IntPtr(result));
                    }
                }

                static long _next = 1;
                static readonly System.Object _lock = new System.Object();
            }
        }
        internal class CallbackContainer
        {
            readonly Dictionary<CallbackId, ICallbackObject> callbackDict = new Dictionary<CallbackId, ICallbackObject>();
            public void Add(ICallbackObject obj)
            {
                // Dictionary.Add throws ArgumentException on a duplicate key, so an id can be
                // registered only once at a time.
                callbackDict.Add(obj.CallerIdentifier, obj);
            }
            public void Remove(CallbackId id)
            {
                callbackDict.Remove(id);
            }
            /// <summary>
            /// Returns null both when the id is unknown and when the stored wrapper is not an
            /// ICallbackWrapper of the requested delegate type, so a handler never invokes a
            /// wrapper of another kind.
            /// </summary>
            public ICallbackWrapper<TManagedCallback>? Find<TManagedCallback>(CallbackId callbackId) where TManagedCallback : Delegate
            {
                if (callbackDict.TryGetValue(callbackId, out var obj))
                {
                    return obj as ICallbackWrapper<TManagedCallback>;
                }
                return null;
            }
            public ICallbackWrapper<TManagedCallback>[] FindCallbacks<TManagedCallback>() where TManagedCallback : Delegate
            {
                var arr = new List<ICallbackWrapper<TManagedCallback>>();
                foreach (var obj in callbackDict.Values)
                {
                    if (obj.GetManagedCallbackType() == typeof(TManagedCallback))
                    {
                        arr.Add(obj as ICallbackWrapper<TManagedCallback>);
                    }
                }
                return arr.ToArray();
            }
            public void DisposeIfRegistered(CallbackId id)
            {
                if (id.IsValid && callbackDict.TryGetValue(id, out var obj))
                    obj.Dispose();
            }
            /// <summary>
            /// Removes entries without calling Dispose on them. Iterating the array snapshot from
            /// FindCallbacks avoids changing the dictionary while it is being enumerated.
            /// </summary>
            public void RemoveByType<TManagedCallback>() where TManagedCallback : Delegate
            {
                foreach (var item in FindCallbacks<TManagedCallback>())
                {
                    callbackDict.Remove(item.CallerIdentifier);
                }
            }
            public void Clear()
            {
                callbackDict.Clear();
            }
            public int Size()
            {
                return callbackDict.Count;
            }
        }
        /// <summary>
        /// Base of all callback wrappers. Construction has a side effect: the object registers
        /// itself in the shared static container and stays reachable there until it is disposed.
        /// </summary>
        internal abstract class ICallbackObject : IDisposable
        {
            CallbackId? _pairedDestroyId;
            public abstract void Dispose();
            public abstract Type GetManagedCallbackType();
            public CallbackId CallerIdentifier { get; protected set; }
            public ICallbackObject()
            {
                CallerIdentifier = CallbackId.Generator.Next();
                callbackContainer.Add(this);
            }
            public void PairDestroy(ICallbackObject onDestroyWrapper)
            {
                _pairedDestroyId = onDestroyWrapper.CallerIdentifier;
            }
            /// <summary>
            /// When the popup was not created, the paired wrapper is disposed as well. When it was
            /// created, the paired wrapper stays registered for its own callback. This wrapper is
            /// disposed in both cases.
            /// </summary>
            public void DisposeAsPopupFinished(bool popupCreated)
            {
                if (!popupCreated && _pairedDestroyId.HasValue)
                {
                    callbackContainer.DisposeIfRegistered(_pairedDestroyId.Value);
                }
                Dispose();
            }
            public static readonly CallbackContainer callbackContainer = new CallbackContainer();
            /// <summary>
            /// Read by the native callback handlers: while it is true, they dispose a found wrapper
            /// without invoking its managed callback. It is volatile so that a change made on one
            /// thread is seen by handlers running on others.
            /// </summary>
            public static volatile bool discardingCallbacks = false;
        }
        internal class ICallbackWrapper<TManagedCallback> : ICallbackObject where TManagedCallback : Delegate
        {
            public TManagedCallback ManagedCallback { get; private set; }
            public ICallbackWrapper(TManagedCallback managedCallback)
            {
                ManagedCallback = managedCallback;
            }
            /// <summary>
            /// Removing an id that is already gone does nothing, so repeated Dispose calls have no
            /// further effect.
            /// </summary>
            public override void Dispose()
            {
                ICallbackObject.callbackContainer.Remove(CallerIdentifier);
            }
            public override Type GetManagedCallbackType()
            {
                return typeof(TManagedCallback);
            }
        }
        public interface IFromCpp<Managed>
        {
            Managed ToExtern();
        }
        public interface IToCpp<Native, Managed>
        {
            Native ToNative(Managed externStruct);
        }
    }
}
