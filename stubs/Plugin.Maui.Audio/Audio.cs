// Stands in for the Plugin.Maui.Audio package (not served): AddAudio, IAudioManager, IAudioPlayer (Play, PlaybackEnded, Dispose).
// There is no sound card: Play only counts that it played (AudioManager.PlayCount), so a beep can be seen.
namespace Plugin.Maui.Audio
{
    public interface IAudioManager
    {
        IAudioPlayer CreatePlayer(Stream audioStream);
    }

    public interface IAudioPlayer : IDisposable
    {
        event EventHandler PlaybackEnded;
        void Play();
    }

    public sealed class AudioManager : IAudioManager
    {
        private int _playCount;

        public static AudioManager Current { get; } = new();

        /// <summary>How many times a player of this manager played.</summary>
        public int PlayCount => _playCount;

        public IAudioPlayer CreatePlayer(Stream audioStream) => new AudioPlayer(this);

        /// <summary>With no sound to play, a playback ends as soon as it starts, and there is nothing to release.</summary>
        private sealed class AudioPlayer(AudioManager manager) : IAudioPlayer
        {
            public event EventHandler? PlaybackEnded;
            public void Play()
            {
                Interlocked.Increment(ref manager._playCount);
                PlaybackEnded?.Invoke(this, EventArgs.Empty);
            }
            public void Dispose() { }
        }
    }

    public static class MauiAppBuilderExtensions
    {
        public static MauiAppBuilder AddAudio(this MauiAppBuilder builder)
        {
            builder.Services.AddSingleton<IAudioManager>(AudioManager.Current);
            return builder;
        }
    }
}
