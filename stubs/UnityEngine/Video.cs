// Stand-in for Unity's VideoPlayer (UnityEngine.Video): holds its settings; no video is decoded or played.
namespace UnityEngine.Video
{
    public enum VideoSource { Url }

    public enum VideoRenderMode { RenderTexture }

    public enum VideoAspectRatio { FitInside }

    public enum VideoAudioOutputMode { None }

    public class VideoPlayer : Behaviour
    {
        public VideoSource source { get; set; }

        public string url { get; set; }

        public bool playOnAwake { get; set; }

        public bool waitForFirstFrame { get; set; }

        /// <summary>
        /// Starts at 0 in this stub, whereas Unity's VideoPlayer starts at 1.
        /// </summary>
        public float playbackSpeed { get; set; }

        public VideoRenderMode renderMode { get; set; }

        public RenderTexture targetTexture { get; set; }

        public VideoAspectRatio aspectRatio { get; set; }

        public VideoAudioOutputMode audioOutputMode { get; set; }

        public bool isLooping { get; set; }
    }
}
