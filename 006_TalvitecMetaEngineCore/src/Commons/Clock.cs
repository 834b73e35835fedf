/*
 * Lets code substitute a fixed time for the current UTC time within a scope. OverrideWith pushes a
 * value onto a process-wide stack and returns a handle; Now returns the top value, or
 * DateTime.UtcNow when there is no stack; disposing the handle pops it. Handles must be disposed
 * in reverse order of creation, as nested using blocks do.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public sealed class Clock
    {
        class ClockOverride: IDisposable
        {
            public readonly DateTime Value;

            public ClockOverride(DateTime value)
            {
                Value = value;
            }

            public void Dispose()
            {
                // The pop happens before the check, so a handle disposed out of order still
                // removes the top entry and then throws.
                var oldClock = _overrides.Pop();
                if (!ReferenceEquals(this, oldClock))
                {
                    throw new InvalidOperationException(
                          "Unexpected closed clock period ("
                        + $"expected={Value:yyyy-MM-dd HH:mm:ss}," 
                        + $"found={oldClock.Value:yyyy-MM-dd HH:mm:ss})"
                    );
                }
                if (_overrides.Count == 0)
                {
                    // Dropping the empty stack makes Now fall back to real time; the next
                    // OverrideWith creates a new stack.
                    _overrides = null;
                }
            }
        }

        static volatile Stack<ClockOverride> _overrides; 
        
        public static DateTime Now 
        {
            get
            {
                // Read once into a local so the null check and Peek use the same stack.
                var overrides = _overrides;
                
                if (overrides == null)
                {
                    return DateTime.UtcNow;
                }

                return overrides.Peek().Value;
            }
        }

        public static IDisposable OverrideWith(DateTime time)
        {
            _overrides ??= new Stack<ClockOverride>();
            
            var vr = new ClockOverride(time);
            _overrides.Push(vr);
            return vr;
        }
    }
}
