/*
 * Persists the game config and chunked config data on disk, in one folder per environment kind
 * under the persist path. Configs are written as LZ4-compressed MessagePack files named by
 * version. Reads try that file first and fall back to a deflate-compressed JSON file of the same
 * version, which this class reads but never writes. Chunk data lives in a chunks subfolder,
 * alongside a meta.json that gives the version, split id and expected count. Writes go to a .tmp
 * file that is then moved, so each final name only receives fully written data.
 */
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;
using MessagePack.Resolvers;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Meta
{
    public sealed class GameConfigCache : IGatewayClientConfigCache
    {
        private const string ConfigFile = "GameConfig";

        private static readonly ILog Log = LogManager.CreateLog<GameConfigCache>();

        private readonly string                   _persistPath;
        private readonly GameEnvironmentKind _environmentKind;
        private readonly MessagePackSerializerOptions _serializerOptions;

        public GameConfigCache(string persistPath, GameEnvironmentKind environmentKind)
        {
            _persistPath = Ensure.NotBlank(persistPath, nameof(persistPath));
            _environmentKind = environmentKind;
            // Save and Find share these options, so the .msgpacklz4 file is read with the same
            // resolver and LZ4 block-array compression it was written with.
            _serializerOptions = MessagePackSerializerOptions.Standard
                .WithResolver(StaticCompositeResolver.Instance)
                .WithCompression(MessagePackCompression.Lz4BlockArray);
        }

        public void Clear()
        {
            // Recursively deletes the whole environment folder, including every cached config
            // version and the chunks subfolder.
            var directory = EnvironmentDirectory;
            Debug.Log($"Remove folder: {directory}");
            if (Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        public async Task<Maybe<GameConfigDto>> FindGameConfig(Version configVersion)
        {
            Log.Debug($"Try to find game config (version={configVersion.Value})");

            var path = GetConfigFilePath(configVersion, false);
            // If the MessagePack file exists but fails to read, None comes back at once and the
            // JSON file is not tried.
            if (File.Exists(path))
            {
                try
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        var config =
                            await MessagePackSerializer.DeserializeAsync<GameConfigDto>(stream, _serializerOptions).ConfigureAwait(false);
                        Log.Debug($"Game config found (version={configVersion.Value})");
                        return Maybe<GameConfigDto>.Some(config);
                    }
                }
                catch (System.Exception exception)
                {
                    Log.Error(exception, "Unexpected error on read game config");
                    return Maybe<GameConfigDto>.None;
                }
            }
            
            // Reached only when no MessagePack file exists for this version.
            path = GetConfigFilePath(configVersion, true);
            if (!File.Exists(path))
            {
                Log.Debug($"Game config not found (version={configVersion.Value})");
                return Maybe<GameConfigDto>.None;
            }

            try
            {
                // The layers are file, deflate decompression, text reader and JSON token reader,
                // and the using blocks dispose them innermost first.
                using (FileStream stream = File.OpenRead(path))
                using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(deflateStream))
                using (JsonTextReader jsonReader = new JsonTextReader(reader))
                {
                    var serializer = JsonSerializer.CreateDefault();
                    GameConfigDto config = serializer.Deserialize<GameConfigDto>(jsonReader);
                    Log.Debug($"Game config found (version={configVersion.Value})");
                    return Maybe<GameConfigDto>.Some(config);
                }
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "Unexpected error on read game config");
                return Maybe<GameConfigDto>.None;
            }
        }

        public async Task SaveGameConfig(Versioned<GameConfigDto> config)
        {
            Log.Debug($"Save game config (version={config.Version.Value})");

            var directory = EnvironmentDirectory;
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            
            var gameConfigPath = GetConfigFilePath(config.Version, false);
            var gameConfigPathTemp = gameConfigPath + ".tmp";

            try
            {
                // File.Move throws when the target exists, so the old file is deleted first. If
                // the write then fails, this version has no cached file until the next save.
                if (File.Exists(gameConfigPath))
                {
                    Log.Debug($"Remove previous file (version={config.Version.Value})");
                    File.Delete(gameConfigPath);
                }
                
                if (File.Exists(gameConfigPathTemp))
                {
                    Log.Debug($"Remove previous temp file (version={config.Version.Value})");
                    File.Delete(gameConfigPathTemp);
                }

                Log.Debug($"Write to temp file (version={config.Version.Value})");
                using (FileStream fs = File.Create(gameConfigPathTemp))
                    await MessagePackSerializer.SerializeAsync(fs, config.Value, _serializerOptions).ConfigureAwait(false);
                    
                Log.Debug($"Move temp file to final (version={config.Version.Value})");
                // Both paths are in the same folder, so the move is a rename.
                File.Move(gameConfigPathTemp, gameConfigPath);
            }
            catch (System.Exception exception)
            {
                // Errors are logged and swallowed, so the returned task completes either way; the
                // temp file is removed so it does not linger.
                Log.Error(exception, "Unexpected error on save game config");
                if (File.Exists(gameConfigPathTemp))
                    File.Delete(gameConfigPathTemp);
            }
        }

        /// <summary>
        /// meta.json records which config version and split the stored chunks belong to and how
        /// many are expected; FindChunks reads it back.
        /// </summary>
        public async Task SaveChunksMetaInfo(Version version, string splitId, int chunksCount)
        {
            var chunksDir = ChunksDirectory;
            if (!Directory.Exists(chunksDir))
                Directory.CreateDirectory(chunksDir);

            var metaFile = Path.Combine(chunksDir, "meta.json");
            var tmpMetaFile = metaFile + ".tmp";
            
            var metaJson = JsonConvert.SerializeObject(new ChunksMeta
            {
                Version = version.Value,
                SplitId = splitId,
                ChunksCount = chunksCount
            });
            
            await File.WriteAllTextAsync(tmpMetaFile, metaJson).ConfigureAwait(false);
            // File.Delete does nothing when the file is absent, so this also works on the first
            // save. The delete is still needed because File.Move won't overwrite.
            File.Delete(metaFile);
            File.Move(tmpMetaFile, metaFile);
        }

        public async Task SaveChunk(int chunkIndex, byte[] chunkData)
        {
            var chunksDir = ChunksDirectory;
            if (!Directory.Exists(chunksDir))
                Directory.CreateDirectory(chunksDir);

            // Chunks are named by zero-based index, matching the loop in FindChunks.
            var chunkFile = Path.Combine(chunksDir, $"{chunkIndex}.chunk");
            var tmpChunkFile = chunkFile + ".tmp";
            
            await File.WriteAllBytesAsync(tmpChunkFile, chunkData).ConfigureAwait(false);
            File.Delete(chunkFile);
            File.Move(tmpChunkFile, chunkFile);
        }

        public async Task<Maybe<StoredChunks>> FindChunks()
        {
            var chunksDir = ChunksDirectory;
            if (!Directory.Exists(chunksDir))
                return Maybe<StoredChunks>.None;

            var metaFile = Path.Combine(chunksDir, "meta.json");
            if (!File.Exists(metaFile))
                return Maybe<StoredChunks>.None;

            try
            {
                var metaJson = await File.ReadAllTextAsync(metaFile).ConfigureAwait(false);
                var meta = JsonConvert.DeserializeObject<ChunksMeta>(metaJson);

                var chunks = new List<byte[]>();
                // Stops at the first missing index, so the list can be shorter than ChunksCount.
                // With a count of 4 and files 0, 1 and 3 present, two chunks come back because the
                // gap at 2 ends the read.
                for (int chunkIndex = 0; chunkIndex < meta.ChunksCount; chunkIndex++)
                {
                    var chunkFile = Path.Combine(chunksDir, $"{chunkIndex}.chunk");
                    if (!File.Exists(chunkFile)) 
                        break;
                    
                    var chunkData = await File.ReadAllBytesAsync(chunkFile).ConfigureAwait(false);
                    chunks.Add(chunkData);
                }

                // The count returned is the one from meta.json, not chunks.Count, so comparing the
                // two shows whether the stored set is complete.
                return Maybe<StoredChunks>.Some(new StoredChunks(
                    new Version(meta.Version),
                    meta.SplitId,
                    meta.ChunksCount,
                    chunks));
            }
            catch (System.Exception)
            {
                // Any read or parse failure, including a malformed meta.json, is reported as no
                // stored chunks.
                return Maybe<StoredChunks>.None;
            }
        }

        /// <summary>
        /// Deletes the whole chunks folder synchronously and returns an already completed task.
        /// </summary>
        public Task RemoveChunks()
        {
            var chunksDir = ChunksDirectory;
            if (Directory.Exists(chunksDir))
                Directory.Delete(chunksDir, true);
            return Task.CompletedTask;
        }

        private string EnvironmentDirectory => Path.Combine(_persistPath, _environmentKind.ToString());
        private string ChunksDirectory => Path.Combine(EnvironmentDirectory, "chunks");

        /// <summary>
        /// For version 7 the paths are GameConfig_V7.msgpacklz4 and, for JSON, GameConfig_V7 with
        /// no extension, both in the environment folder.
        /// </summary>
        private string GetConfigFilePath(Version gameConfigVersion, bool jsonFormat)
        {
            var envDirectory = EnvironmentDirectory;
            if (jsonFormat)
                return Path.Combine(envDirectory, $"GameConfig_V{gameConfigVersion.Value}");
            return Path.Combine(envDirectory, $"GameConfig_V{gameConfigVersion.Value}.msgpacklz4");
        }

        /// <summary>
        /// JSON shape of meta.json; Version holds the raw Version.Value.
        /// </summary>
        private class ChunksMeta
        {
            public int    Version     { get; set; }
            public string SplitId     { get; set; }
            public int    ChunksCount { get; set; }
        }
    }
}
