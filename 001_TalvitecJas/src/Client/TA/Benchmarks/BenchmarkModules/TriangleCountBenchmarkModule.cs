/*
 * Collects rendering statistics from two sources. When the work period opens, OnStartExecute takes
 * a snapshot of the scene's renderers, finds the renderers under objects on layer 8, and starts
 * thirteen render profiler recorders. While the window is open, OnExecute recounts the visible
 * models and their mesh vertices once per second of unscaled time. When the window closes,
 * OnStopExecute stores the highest sample of each recorder and stops the recorders. The stored
 * numbers feed a formatted display block and a semicolon data row whose columns follow GetTitle.
 * The values that come from recorders stay 0 until a work period with a finite duration has ended.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace Talvitec.Jas.Client.TA.Benchmarks.BenchmarkModules
{
    public class TriangleCountBenchmarkModule : BaseBenchmarkModule
    {
        /// <summary>
        /// Seconds of unscaled time between vertex recounts in OnExecute.
        /// </summary>
        private const float UpdateRate = 1f;

        /// <summary>
        /// Taken from the "Vertices Count" recorder. The two vertex fields below are different:
        /// they are summed from mesh data.
        /// </summary>
        private int _overallVertexesProfiler;
        /// <summary>
        /// Both are sums over visible renderers only. The environment sum counts static objects
        /// from the full scene snapshot, and the character sum counts the layer-8 subset, so a
        /// static renderer under a layer-8 root adds to both.
        /// </summary>
        private int _environmentVertexes;
        private int _charactersVertexes;
        private int _overallTriangles;
        private int _modelsCount;
        
        /// <summary>
        /// Maxima from the profiler recorders, written only in OnStopExecute. The byte fields are
        /// long and go through FormatBytes for display.
        /// </summary>
        private int _batchCount;
        private int _shadowCastersCount;
        private int _renderTextureCount;
        private long _renderTextureBytes;
        private int _renderTexturesChangesCount;
        private int _usedBuffersCount;
        private long _usedBuffersBytes;
        private int _vertexBufferUploadInFrameCount;
        private long _vertexBufferUploadInFrameBytes;
        private int _indexBufferUploadInFrameCount;
        private long _indexBufferUploadInFrameBytes;

        /// <summary>
        /// Separate from the base class timer; it paces UpdateTriangles.
        /// </summary>
        private float _timer;

        /// <summary>
        /// Both arrays are filled only in OnStartExecute, which the base class calls only when a
        /// work period is set. Renderers created after the snapshot are not counted, and destroyed
        /// ones are skipped by the null checks in UpdateTriangles.
        /// </summary>
        private Renderer[] _renderers;
        private Renderer[] _characterRenderers;
        private IFormatProvider _formatProvider; 
       
        /// <summary>
        /// Each recorder keeps the last 16 frame samples of one render counter. OnStopExecute reads
        /// the maximum of whatever is in the buffer at that moment.
        /// </summary>
        private Unity.Profiling.ProfilerRecorder _batchesRecorder;
        private Unity.Profiling.ProfilerRecorder _shadowCastersRecorder;
        private Unity.Profiling.ProfilerRecorder _trianglesRecorder;
        private Unity.Profiling.ProfilerRecorder _vertexesRecorder;
        private Unity.Profiling.ProfilerRecorder _renderTextureCountRecorder;
        private Unity.Profiling.ProfilerRecorder _renderTextureBytesRecorder;
        private Unity.Profiling.ProfilerRecorder _renderTexturesChangesCountRecorder;
        private Unity.Profiling.ProfilerRecorder _usedBuffersCountRecorder;
        private Unity.Profiling.ProfilerRecorder _usedBuffersBytesRecorder;
        private Unity.Profiling.ProfilerRecorder _vertexBufferUploadInFrameCountRecorder;
        private Unity.Profiling.ProfilerRecorder _vertexBufferUploadInFrameBytesRecorder;
        private Unity.Profiling.ProfilerRecorder _indexBufferUploadInFrameCountRecorder;
        private Unity.Profiling.ProfilerRecorder _indexBufferUploadInFrameBytesRecorder;

        protected override void OnInit()
        {
            _timer = 0f;
            
            // A clone is needed because the invariant culture's NumberFormatInfo is read-only.
            // Replacing the group separator with a space makes N0 print 1234567 as "1 234 567".
            var numberFormatInfo = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            numberFormatInfo.NumberGroupSeparator = " ";
            
            _formatProvider = numberFormatInfo;
        }
        
        public override void GetInfoTo(System.Text.StringBuilder output)
        {
            // Counts use the space-grouped invariant format. Byte sizes go through FormatBytes,
            // which formats with the current culture instead.
            output.AppendLine()
                .AppendLine("<b>Frame Stat:</b>")
                .Append("Models count: ").AppendLine(_modelsCount.ToString("N0", _formatProvider))
                .Append("Batches: ").AppendLine(_batchCount.ToString("N0", _formatProvider))
                .Append("Shadow casters: ").AppendLine(_shadowCastersCount.ToString("N0", _formatProvider))
                .Append("Overall triangles: ").AppendLine(_overallTriangles.ToString("N0", _formatProvider))
                .Append("Overall vertexes: ").AppendLine(_overallVertexesProfiler.ToString("N0", _formatProvider))
                .Append("Environment vertexes: ").AppendLine(_environmentVertexes.ToString("N0", _formatProvider))
                .Append("Characters vertexes: ").AppendLine(_charactersVertexes.ToString("N0", _formatProvider))
                .AppendLine()
                .Append("Render textures: ").Append(_renderTextureCount.ToString("N1", _formatProvider))
                .Append("/").AppendLine(FormatBytes(_renderTextureBytes))
                .Append("Render textures changes count: ").AppendLine(_renderTexturesChangesCount.ToString("N0", _formatProvider))
                .Append("Used buffers: ").Append(_usedBuffersCount.ToString("N0", _formatProvider))
                .Append("/").AppendLine(FormatBytes(_usedBuffersBytes))
                .Append("Vertex buffer upload in frame: ").Append(_vertexBufferUploadInFrameCount.ToString("N0", _formatProvider))
                .Append("/").AppendLine(FormatBytes(_vertexBufferUploadInFrameBytes))
                .Append("Index buffer upload in frame: ").Append(_indexBufferUploadInFrameCount.ToString("N0", _formatProvider))
                .Append("/").AppendLine(FormatBytes(_indexBufferUploadInFrameBytes));
        }

        public override string GetTitle()
        {
            // Twelve columns in the same order as GetPureInfo. Each count/bytes pair fills one
            // column.
            return "Models count;Batches;Shadow casters;Overall triangles;Overall vertexes;Environment vertexes;Characters vertexes;Render textures;Render textures changes count;Used buffers;Vertex buffer upload in frame;Index buffer upload in frame;";
        }
        
        public override string GetPureInfo()
        {
            // Counts are written without formatting. The four paired columns put a count and a
            // FormatBytes size into one cell, such as "12 / 3.50 MB".
            return $"{_modelsCount};" +
                   $"{_batchCount};" + 
                   $"{_shadowCastersCount};" + 
                   $"{_overallTriangles};" + 
                   $"{_overallVertexesProfiler};" + 
                   $"{_environmentVertexes};" + 
                   $"{_charactersVertexes};" + 
                   $"{_renderTextureCount} / {FormatBytes(_renderTextureBytes)};" + 
                   $"{_renderTexturesChangesCount};" + 
                   $"{_usedBuffersCount} / {FormatBytes(_usedBuffersBytes)};" + 
                   $"{_vertexBufferUploadInFrameCount} / {FormatBytes(_vertexBufferUploadInFrameBytes)};" + 
                   $"{_indexBufferUploadInFrameCount} / {FormatBytes(_indexBufferUploadInFrameBytes)};";
        }
        
        protected override void OnStartExecute()
        {
            // FindObjectsOfType returns renderers on active objects only, as they exist at this
            // moment.
            _renderers = FindObjectsOfType<Renderer>();
            // Gets the topmost layer-8 objects in every loaded scene. GetComponentsInChildren then
            // collects the renderers on and below each of them. Because nested layer-8 objects are
            // never separate roots, no renderer is gathered twice.
            var characterRoots = GetAllRootsWithLayer(8);
            _characterRenderers = characterRoots.SelectMany(e => e.GetComponentsInChildren<Renderer>()).ToArray();

            // Each StartNew begins recording at once and keeps up to 16 frame samples.
            // OnStopExecute checks Valid and IsRunning before it reads a recorder.
            _batchesRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Batches Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _shadowCastersRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Shadow Casters Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _trianglesRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Triangles Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _vertexesRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Vertices Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _renderTextureCountRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Render Textures Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _renderTextureBytesRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Render Textures Bytes", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _renderTexturesChangesCountRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Render Textures Changes Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _usedBuffersCountRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Used Buffers Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _usedBuffersBytesRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Used Buffers Bytes", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _vertexBufferUploadInFrameCountRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Vertex Buffer Upload In Frame Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _vertexBufferUploadInFrameBytesRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Vertex Buffer Upload In Frame Bytes", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _indexBufferUploadInFrameCountRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Index Buffer Upload In Frame Count", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
            _indexBufferUploadInFrameBytesRecorder = Unity.Profiling.ProfilerRecorder.StartNew(Unity.Profiling.ProfilerCategory.Render, 
                "Index Buffer Upload In Frame Bytes", 16, Unity.Profiling.ProfilerRecorderOptions.Default);
        }

        protected override void OnStopExecute()
        {
            // All reads happen before any Stop call, so every recorder is still running when it is
            // checked. A recorder that is not valid, or not running, leaves its field at the
            // previous value.
            if (_batchesRecorder.Valid && _batchesRecorder.IsRunning)
            {
                _batchCount = (int)GetRecorderFrameMax(_batchesRecorder);
            }

            if (_shadowCastersRecorder.Valid && _shadowCastersRecorder.IsRunning)
            {
                _shadowCastersCount = (int)GetRecorderFrameMax(_shadowCastersRecorder);
            }

            if (_trianglesRecorder.Valid && _trianglesRecorder.IsRunning)
            {
                _overallTriangles = (int)GetRecorderFrameMax(_trianglesRecorder);
            }

            if (_vertexesRecorder.Valid && _vertexesRecorder.IsRunning)
            {
                _overallVertexesProfiler = (int)GetRecorderFrameMax(_vertexesRecorder);
            }

            if (_renderTextureCountRecorder.Valid && _renderTextureCountRecorder.IsRunning)
            {
                _renderTextureCount = (int)GetRecorderFrameMax(_renderTextureCountRecorder);
            }

            if (_renderTextureBytesRecorder.Valid && _renderTextureBytesRecorder.IsRunning)
            {
                _renderTextureBytes = GetRecorderFrameMax(_renderTextureBytesRecorder);
            }

            if (_renderTexturesChangesCountRecorder.Valid && _renderTexturesChangesCountRecorder.IsRunning)
            {
                _renderTexturesChangesCount = (int)GetRecorderFrameMax(_renderTexturesChangesCountRecorder);
            }

            if (_usedBuffersCountRecorder.Valid && _usedBuffersCountRecorder.IsRunning)
            {
                _usedBuffersCount = (int)GetRecorderFrameMax(_usedBuffersCountRecorder);
            }

            if (_usedBuffersBytesRecorder.Valid && _usedBuffersBytesRecorder.IsRunning)
            {
                _usedBuffersBytes = GetRecorderFrameMax(_usedBuffersBytesRecorder);
            }

            if (_vertexBufferUploadInFrameCountRecorder.Valid && _vertexBufferUploadInFrameCountRecorder.IsRunning)
            {
                _vertexBufferUploadInFrameCount = (int)GetRecorderFrameMax(_vertexBufferUploadInFrameCountRecorder);
            }

            if (_vertexBufferUploadInFrameBytesRecorder.Valid && _vertexBufferUploadInFrameBytesRecorder.IsRunning)
            {
                _vertexBufferUploadInFrameBytes = GetRecorderFrameMax(_vertexBufferUploadInFrameBytesRecorder);
            }

            if (_indexBufferUploadInFrameCountRecorder.Valid && _indexBufferUploadInFrameCountRecorder.IsRunning)
            {
                _indexBufferUploadInFrameCount = (int)GetRecorderFrameMax(_indexBufferUploadInFrameCountRecorder);
            }

            if (_indexBufferUploadInFrameBytesRecorder.Valid && _indexBufferUploadInFrameBytesRecorder.IsRunning)
            {
                _indexBufferUploadInFrameBytes = GetRecorderFrameMax(_indexBufferUploadInFrameBytesRecorder);
            }

            // After the recorders stop, the fields above keep the captured maxima until the next
            // window closes.
            _batchesRecorder.Stop();
            _shadowCastersRecorder.Stop();
            _trianglesRecorder.Stop();
            _vertexesRecorder.Stop();
            _renderTextureCountRecorder.Stop();
            _renderTextureBytesRecorder.Stop();
            _renderTexturesChangesCountRecorder.Stop();
            _usedBuffersCountRecorder.Stop();
            _usedBuffersBytesRecorder.Stop();
            _vertexBufferUploadInFrameCountRecorder.Stop();
            _vertexBufferUploadInFrameBytesRecorder.Stop();
            _indexBufferUploadInFrameCountRecorder.Stop();
            _indexBufferUploadInFrameBytesRecorder.Stop();
        }
        
        /// <summary>
        /// The parameter gets whatever Execute is given; SceneBenchmark passes
        /// Time.unscaledDeltaTime.
        /// </summary>
        protected override void OnExecute(float unscaledDeltaTime)
        {
            _timer += unscaledDeltaTime;
            
            if (_timer < UpdateRate)
            {
                return;
            }
            
            // Setting the timer to zero instead of subtracting UpdateRate drops any overshoot.
            // Example: with 0.3 s frames the timer reaches 1.2 s, the recount runs and the extra
            // 0.2 s is lost, so recounts drift slightly later each time.
            _timer = 0f;
            
            UpdateTriangles();
        }
        
        /// <summary>
        /// The counters are zeroed first, so each pass reports the current visible set rather than
        /// a running total.
        /// </summary>
        private void UpdateTriangles()
        {
            _environmentVertexes = 0;
            _charactersVertexes = 0;
            _modelsCount = 0;

            foreach (var r in _renderers)
            {
                // The == null check uses Unity's overloaded comparison, so it also skips renderers
                // whose objects were destroyed after the snapshot. isVisible skips renderers that
                // no camera currently draws.
                if (r == null || !r.isVisible)
                {
                    continue;
                }

                // Counts every visible renderer, static or not, including particle and other
                // renderers that add no vertices.
                _modelsCount++;
                var verts = GetVertexCount(r);
                // Only static GameObjects add to the environment vertex count. A visible
                // non-static model adds only to _modelsCount.
                if (r.gameObject.isStatic)
                {
                    _environmentVertexes += verts;
                }
            }

            foreach (var r in _characterRenderers)
            {
                if (r == null || !r.isVisible)
                {
                    continue;
                }

                var verts = GetVertexCount(r);
                _charactersVertexes += verts;
            }
        }

        /// <summary>
        /// Looks for mesh data on the renderer's own GameObject: first a MeshFilter, then a
        /// SkinnedMeshRenderer. A missing shared mesh counts as 0 vertices.
        /// </summary>
        private int GetVertexCount(Renderer rendererComponent)
        {
            if (rendererComponent.TryGetComponent(out MeshFilter meshFilter))
            {
                return meshFilter.sharedMesh == null ? 0 : meshFilter.sharedMesh.vertexCount;
            }

            if (rendererComponent.TryGetComponent(out SkinnedMeshRenderer skinMesh))
            {
                return skinMesh.sharedMesh == null ? 0 : skinMesh.sharedMesh.vertexCount;
            }
            
            // A MeshRenderer without a MeshFilter, or a ParticleSystemRenderer, counts as 0 with
            // no log. Any other renderer type, such as a SpriteRenderer or LineRenderer, logs an
            // error and counts as 0. That error repeats on every recount while the renderer stays
            // visible.
            if (rendererComponent.TryGetComponent(out MeshRenderer _) ||
                rendererComponent.TryGetComponent(out ParticleSystemRenderer _))
            {
                return 0;
            }
            
            Debug.LogError("Can't find mesh in " + rendererComponent.gameObject.name);
            return 0;
        }
        
        /// <summary>
        /// Chooses the unit by size: 1023 gives "1023 bytes", 1536 gives "1.50 KB" and 5,242,880
        /// gives "5.00 MB". The N format uses the current culture, so separators and the number of
        /// decimals follow the device locale; these examples assume an English locale.
        /// </summary>
        private string FormatBytes(long bytes)
        {
            string result;
            if (bytes < 1024)
            {
                result = $"{bytes} bytes";
            }
            else if (bytes < 1024 * 1024)
            {
                result = $"{bytes / 1024.0f:N} KB";
            }
            else
            {
                result = $"{bytes / (1024.0f * 1024.0f):N} MB";
            }

            return result;
        }
        
        /// <summary>
        /// Walks the hierarchy of every loaded scene depth-first, using an explicit stack instead
        /// of recursion. When an object is on the layer, it is added and its children are not
        /// pushed, so each branch returns only its topmost match. Inactive objects are walked as
        /// well.
        /// </summary>
        private static List<GameObject> GetAllRootsWithLayer(int layer)
        {
            var results = new List<GameObject>();
            var stack = new Stack<GameObject>();
            
            for (var sceneId = 0; sceneId < SceneManager.sceneCount; sceneId++)
            {
                var scene = SceneManager.GetSceneAt(sceneId);
                // Scenes that are not loaded are skipped before their root objects are read.
                if (!scene.isLoaded) continue;
                foreach (var go in scene.GetRootGameObjects())
                {
                    stack.Push(go);
                }
            }

            while (stack.Count > 0)
            {
                var current = stack.Pop();

                if (current.layer == layer)
                {
                    results.Add(current);
                    continue;
                }

                for (var c = 0; c < current.transform.childCount; c++)
                {
                    stack.Push(current.transform.GetChild(c).gameObject);
                }
            }

            return results;
        }
        
        /// <summary>
        /// Returns the largest sample in the buffer, starting from 0, so an empty buffer or
        /// all-negative samples give 0. Example: samples 120, 340 and 95 give 340.
        /// </summary>
        private static long GetRecorderFrameMax(Unity.Profiling.ProfilerRecorder recorder)
        {
            if (recorder.Count == 0)
            {
                return 0;
            }

            var max = 0L;
            for (var i = 0; i < recorder.Count; i++)
            {
                var val = recorder.GetSample(i).Value;
                if (val > max)
                {
                    max = val;
                }
            }

            return max;
        }
    }
}
