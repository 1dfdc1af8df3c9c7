// Stands in for the Plugin.Maui.Audio package (not served): AddAudio, IAudioManager, IAudioPlayer.
// There is no sound card: a player keeps the sound it was given and Play only records that it
// played (AudioManager.PlayCount, AudioManager.Played), so a beep can be seen.
namespace Plugin.Maui.Audio
{
    public interface IAudioManager
    {
        IAudioPlayer CreatePlayer(Stream audioStream);
    }

    public interface IAudioPlayer : IDisposable
    {
        void Play();
    }

    public sealed class AudioManager : IAudioManager
    {
        private int _playCount;

        public static AudioManager Current { get; } = new();

        /// <summary>How many times a player of this manager played.</summary>
        public int PlayCount => _playCount;

        /// <summary>Raised each time a player of this manager plays.</summary>
        public event EventHandler? Played;

        public IAudioPlayer CreatePlayer(Stream audioStream)
        {
            // Like the real plugin, the player reads the whole sound when it is created.
            audioStream.CopyTo(Stream.Null);
            return new AudioPlayer(this);
        }

        private void OnPlayed()
        {
            Interlocked.Increment(ref _playCount);
            Played?.Invoke(this, EventArgs.Empty);
        }

        private sealed class AudioPlayer(AudioManager manager) : IAudioPlayer
        {
            public void Play() => manager.OnPlayed();

            public void Dispose()
            {
            }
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
