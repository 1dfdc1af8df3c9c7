// Stands in for the Plugin.Maui.Audio package (not served): AddAudio, IAudioManager, IAudioPlayer.
// There is no sound card: Play only counts that it played (AudioManager.PlayCount), so a beep can be seen.
namespace Plugin.Maui.Audio
{
    public interface IAudioManager
    {
        IAudioPlayer CreatePlayer(Stream audioStream);
    }

    public interface IAudioPlayer
    {
        void Play();
    }

    public sealed class AudioManager : IAudioManager
    {
        private int _playCount;

        public static AudioManager Current { get; } = new();

        /// <summary>How many times a player of this manager played.</summary>
        public int PlayCount => _playCount;

        public IAudioPlayer CreatePlayer(Stream audioStream) => new AudioPlayer(this);

        private sealed class AudioPlayer(AudioManager manager) : IAudioPlayer
        {
            public void Play() => Interlocked.Increment(ref manager._playCount);
        }
    }

    public static class AudioMauiAppBuilderExtensions
    {
        public static MauiAppBuilder AddAudio(this MauiAppBuilder builder)
        {
            builder.Services.AddSingleton<IAudioManager>(AudioManager.Current);
            return builder;
        }
    }
}
