/*
 * Decodes NetSyncState messages into a working ShadowServerContext and returns that context inside
 * a ServerStateDelta. A deltaFrame of 0 means the bytes hold the whole state. Any other value
 * names an earlier frame, and that frame's stored context serves as the base for the delta. After
 * each successful decode, the working context is filed into a ring of past frames and a spare
 * context takes its place. The returned delta therefore points at the filed snapshot until the
 * ring wraps back to that slot, and failures log and return None without changing the ring.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using NetStack.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression
{
    /// <summary>
    /// Stores client state history to decode delta's. Keeps up to 100 entries in history.
    /// </summary>
    public sealed class ShadowServerState
    {
        /// <summary>
        /// A delta whose base frame has dropped out of this many stored frames cannot be decoded.
        /// </summary>
        private const int HistorySize = 100;
        
        private static readonly ILog Log = LogManager.CreateLog<ShadowServerState>();

        /// <summary>
        /// One ring slot; an unused slot has frame 0 and a null context.
        /// </summary>
        private struct StateHolder
        {
            public uint frame;
            public ShadowServerContext context;
        }
        
        private readonly ComponentsPool _componentsPool;
        private readonly StateHolder[] _states = new StateHolder[HistorySize];
        
        /// <summary>
        /// Message bytes are copied here before the bit buffer reads them, so a payload longer than
        /// this array makes Array.Copy throw.
        /// </summary>
        private readonly byte[] _bufferBytes = new byte[1024 * 1024];
        private readonly BitBufferSerializer _buffer = new BitBufferSerializer(new BitBuffer(64 * 1024));
        
        private ShadowServerContext _context;
        private int _nextStateIndex;

        public ShadowServerState()
        {
            _componentsPool = new ComponentsPool();
            _context = new ShadowServerContext(_componentsPool);
        }
        
        public Maybe<ServerStateDelta> UpdateWith(NetSyncState message)
        {
            var version = message.currentFrame;
            _buffer.BitBuffer.Clear();
            var bufferLength = message.entitiesStateLength;
            Array.Copy(
                sourceArray: message.entitiesStateBytes,
                destinationArray: _bufferBytes,
                length: bufferLength
            );
            _buffer.BitBuffer.FromArray(
                _bufferBytes,
                0,
                bufferLength
            );

            if (message.deltaFrame == 0)
            {
                if (!ReplaceWholeContext(message, version).TryGet(out var delta))
                    return Maybe<ServerStateDelta>.None;

                AddContextToHistory(version);

                return Maybe.Some(delta);
            }

            var baseContext = FindBaseStateContext(message.deltaFrame);
            if (baseContext == null)
            {
                Log.Error($"Base state not found (base_frame={message.deltaFrame})");
                return Maybe<ServerStateDelta>.None;
            }

            if (!ApplyDelta(message, baseContext, version).TryGet(out var delta_))
                return Maybe<ServerStateDelta>.None;

            AddContextToHistory(version);

            return Maybe.Some(delta_);
        }

        private Maybe<ServerStateDelta> ReplaceWholeContext(NetSyncState message, uint version)
        {
            var entitiesCount = (int) message.entitiesCount;
            // Zero or negative counts are treated as a bad message, so a state with no entities is
            // rejected.
            if (entitiesCount <= 0)
            {
                Log.Warn($"Unexpected entities count was received: {entitiesCount}");
                return Maybe<ServerStateDelta>.None;
            }
            
            var delta = ServerStateDelta.Get();
            delta.version = version;

            IDataReader reader = _buffer;
            if (!_context.ReadWholeState(reader, entitiesCount, version))
            {
                delta.Recycle();
                return Maybe<ServerStateDelta>.None;
            }
            delta.context = _context;
            
            return Maybe.Some(delta);
        }
        
        private Maybe<ServerStateDelta> ApplyDelta(NetSyncState message, ShadowServerContext baseContext, uint version)
        {
            var entitiesCount = (int) message.entitiesCount;
            if (entitiesCount <= 0)
            {
                Log.Warn($"Unexpected entities count was received: {entitiesCount}");
                return Maybe<ServerStateDelta>.None;
            }
            
            var delta = ServerStateDelta.Get();
            delta.version = version;
            delta.context = _context;

            IDataReader reader = _buffer;
            if (!_context.ReadDelta(baseContext, reader, entitiesCount, version))
            {
                delta.Recycle();
                return Maybe<ServerStateDelta>.None;
            }
            
            return Maybe.Some(delta);
        }

        /// <summary>
        /// Scans every slot and returns the first one whose frame matches. Frame 0 is never
        /// searched, because deltaFrame 0 takes the whole-state path.
        /// </summary>
        private ShadowServerContext FindBaseStateContext(uint frame)
        {
            for (var i = 0; i < _states.Length; ++i)
            {
                var state = _states[i];
                if (state.frame == frame)
                    return state.context;
            }

            return null;
        }
        
        /// <summary>
        /// Files the working context under frame and makes the slot's previous context, or a new
        /// one for an empty slot, the next working context. Example: when _nextStateIndex is 99,
        /// slot 99 is filled and the index wraps to 0. The context taken out of the ring is not
        /// cleared here; the next read resets it first.
        /// </summary>
        private void AddContextToHistory(uint frame)
        {
            var nextStateIndex = _nextStateIndex;
            _nextStateIndex = (nextStateIndex + 1) % HistorySize;

            if (_states[nextStateIndex].context == null)
                _states[nextStateIndex].context = new ShadowServerContext(_componentsPool);

            _states[nextStateIndex].frame = frame;
            
            var nextContext = _states[nextStateIndex].context;
            _states[nextStateIndex].context = _context;
            _context = nextContext;
        }
    }
}
