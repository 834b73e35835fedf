/*
 * Holds the data a client sends to join a game as a pooled network message. It covers game
 * identity and mode, the player, room size and timing limits, an optional team, bot and scenario
 * flags, a drop-team name and a checksum. WriteTo and ReadFrom handle the fields in the same fixed
 * order. Strings and ints go directly, and TeamId goes as a bool presence flag optionally followed
 * by an int. Instances are drawn from and returned to a per-thread stack through Get, Clone and
 * Recycle.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class JoinRequest : INetworkMessage, INetworkObject, IRecyclable
    {
        [ThreadStatic]
        static Stack<JoinRequest> _pool;

        bool _recycled;

        public static JoinRequest Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        JoinRequest(){}

        public String GameId { get; set; }
        public String GameMode { get; set; }
        public String GameMap { get; set; }
        public Int32 GameConfigVersion { get; set; }
        public String PlayerId { get; set; }
        public String PlayerName { get; set; }
        public Int32 MinPlayersInRoom { get; set; }
        public Int32 MaxPlayersInRoom { get; set; }
        public Int32 WaitPlayersTime { get; set; }
        public Int32 OpenToJoinTime { get; set; }
        /// <summary>
        /// This is optional. Only a present value puts an int on the wire; absence costs just the
        /// flag.
        /// </summary>
        public Maybe<Int32> TeamId { get; set; }
        public Boolean Bot { get; set; }
        public Boolean Scenario { get; set; }
        public String DropTeam { get; set; }
        public String CheckSum { get; set; }

        /// <summary>
        /// All fields are strings, ints, bools or the Maybe wrapper, so they are copied by
        /// assignment. No nested pooled objects need cloning.
        /// </summary>
        public JoinRequest Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            m.GameId = this.GameId;
            m.GameMode = this.GameMode;
            m.GameMap = this.GameMap;
            m.GameConfigVersion = this.GameConfigVersion;
            m.PlayerId = this.PlayerId;
            m.PlayerName = this.PlayerName;
            m.MinPlayersInRoom = this.MinPlayersInRoom;
            m.MaxPlayersInRoom = this.MaxPlayersInRoom;
            m.WaitPlayersTime = this.WaitPlayersTime;
            m.OpenToJoinTime = this.OpenToJoinTime;
            m.TeamId = this.TeamId;
            m.Bot = this.Bot;
            m.Scenario = this.Scenario;
            m.DropTeam = this.DropTeam;
            m.CheckSum = this.CheckSum;
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        /// <summary>
        /// The read order must match WriteTo exactly. Reordering a line in one method without the
        /// other shifts every later field.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            GameId = reader.ReadString();
            GameMode = reader.ReadString();
            GameMap = reader.ReadString();
            GameConfigVersion = reader.ReadInt();
            PlayerId = reader.ReadString();
            PlayerName = reader.ReadString();
            MinPlayersInRoom = reader.ReadInt();
            MaxPlayersInRoom = reader.ReadInt();
            WaitPlayersTime = reader.ReadInt();
            OpenToJoinTime = reader.ReadInt();
            {Maybe<int> temp;
            // For TeamId the flag is read first. With true the next int becomes Some(value), for
            // example true then 3 gives Some(3). With false no int is read and the value is None.
            if (reader.ReadBool())
            {
                temp = Maybe<int>.Some(reader.ReadInt());
            }
            else
            {
                temp = Maybe<int>.None;
            }
            TeamId = temp;}
            Bot = reader.ReadBool();
            Scenario = reader.ReadBool();
            DropTeam = reader.ReadString();
            CheckSum = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer)
        {
            // The three game strings come first, then the config version int, so a reader can
            // check them before the rest.
            writer.WriteString(GameId);
            writer.WriteString(GameMode);
            writer.WriteString(GameMap);
            {int temp = GameConfigVersion;
            writer.WriteInt(temp);}
            writer.WriteString(PlayerId);
            writer.WriteString(PlayerName);
            {int temp = MinPlayersInRoom;
            writer.WriteInt(temp);}
            {int temp = MaxPlayersInRoom;
            writer.WriteInt(temp);}
            {int temp = WaitPlayersTime;
            writer.WriteInt(temp);}
            {int temp = OpenToJoinTime;
            writer.WriteInt(temp);}
            {var temp = TeamId;
            // A present team id writes true then the int. An absent one writes only false, which
            // keeps the flag-then-value order that ReadFrom expects.
            if (temp.TryGet(out var teamId))
            {
                writer.WriteBool(true);
                writer.WriteInt(teamId);
            }
            else
            {
                writer.WriteBool(false);
            }}
            {bool temp = Bot;
            writer.WriteBool(temp);}
            {bool temp = Scenario;
            writer.WriteBool(temp);}
            writer.WriteString(DropTeam);
            writer.WriteString(CheckSum);
        }

        /// <summary>
        /// No fields are cleared. A reused instance keeps its old values until they are
        /// overwritten.
        /// </summary>
        public void Recycle()
        {
            if (_recycled)
            {
                return;
            }
            ReturnToPool(this);
            _recycled = true;
        }

        static JoinRequest GetMessageFromPool()
        {
            JoinRequest m;
            var pool = JoinRequest._pool;
            if (pool == null)
            {
                pool = new Stack<JoinRequest>();
                JoinRequest._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new JoinRequest();
            }
            return m;
        }

        static void ReturnToPool(JoinRequest obj)
        {
            var pool = JoinRequest._pool;
            // The stack is capped at 101 instances per thread. Beyond that, recycled objects are
            // not kept.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
