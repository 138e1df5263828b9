// Stand-in for the Spine runtime (Spine, Spine.Unity), a renderer runtime: nothing is drawn. It keeps the
// skeleton JSON's animations and their durations (the last key time under "animations"/name) so that
// SetAnimation refuses a missing animation and Complete fires when an animation has played through.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class TrackEntry
    {
        public bool Loop { get; internal set; }

        public float Duration { get; internal set; }

        public float TrackTime { get; internal set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly Dictionary<string, float> m_Durations;

        readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        internal AnimationState(Dictionary<string, float> durations)
        {
            m_Durations = durations;
        }

        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (!m_Durations.TryGetValue(animationName, out float duration))
            {
                throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            }
            TrackEntry entry = new TrackEntry { Loop = loop, Duration = duration };
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        // Complete fires once for a non-looping track, at each loop's end for a looping one.
        public void Update(float delta)
        {
            // Complete is fired from inside Update here. In spine-csharp, Update only advances
            // time, and Complete is queued and dispatched by Apply.
            foreach (TrackEntry entry in new List<TrackEntry>(m_Tracks.Values))
            {
                float before = entry.TrackTime;
                entry.TrackTime += delta;
                if (entry.Duration <= 0 || delta <= 0)
                {
                    continue;
                }
                int completions = entry.Loop ? (int)(entry.TrackTime / entry.Duration) - (int)(before / entry.Duration) : (before < entry.Duration && entry.TrackTime >= entry.Duration ? 1 : 0);
                for (int i = 0; i < completions; i++)
                {
                    Complete?.Invoke(entry);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class AtlasAsset
    {
        public Material[] materials;

        /// <summary>
        /// The atlas text and the initialize flag are ignored: the asset holds one material
        /// carrying the texture, where the Spine runtime parses the atlas into regions.
        /// </summary>
        public static AtlasAsset CreateRuntimeInstance(string atlasText, Texture2D atlasTexture, Shader shader, bool initialize)
        {
            Material material = new Material(shader) { name = atlasTexture.name, mainTexture = atlasTexture };
            return new AtlasAsset { materials = new Material[] { material } };
        }
    }

    public class SkeletonDataAsset
    {
        public AtlasAsset[] atlasAssets;

        internal Dictionary<string, float> m_Durations = new Dictionary<string, float>();

        /// <summary>
        /// The scale argument is ignored and only animation durations are read, where the runtime
        /// builds the whole skeleton data at that scale.
        /// </summary>
        public static SkeletonDataAsset CreateRuntimeInstance(string skeletonDataFile, AtlasAsset atlasAsset, bool initialize, float scale = 0.01f)
        {
            SkeletonDataAsset asset = new SkeletonDataAsset { atlasAssets = new AtlasAsset[] { atlasAsset } };
            using (JsonDocument document = JsonDocument.Parse(skeletonDataFile))
            {
                if (document.RootElement.TryGetProperty("animations", out JsonElement animations))
                {
                    foreach (JsonProperty animation in animations.EnumerateObject())
                    {
                        asset.m_Durations[animation.Name] = LastKeyTime(animation.Value);
                    }
                }
            }
            return asset;
        }

        static float LastKeyTime(JsonElement element)
        {
            float last = 0;
            if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    last = Math.Max(last, property.Name == "time" && property.Value.ValueKind == JsonValueKind.Number ? property.Value.GetSingle() : LastKeyTime(property.Value));
                }
            }
            else if (element.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement item in element.EnumerateArray())
                {
                    last = Math.Max(last, LastKeyTime(item));
                }
            }
            return last;
        }
    }

    public class SkeletonGraphic : Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        public Spine.AnimationState AnimationState { get; private set; }

        public void Initialize(bool overwrite)
        {
            if (AnimationState == null || overwrite)
            {
                AnimationState = new Spine.AnimationState(skeletonDataAsset.m_Durations);
            }
        }

        public void Update(float deltaTime)
        {
            AnimationState?.Update(deltaTime);
        }

        void Update()
        {
            Update(Time.deltaTime);
        }
    }
}
