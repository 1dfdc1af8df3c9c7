using Plugin.Maui.Audio;
using System.Text.Json;

namespace SOLRELIO.GalreVik.Mobile.Common.Audio
{
    /// <summary>
    /// Implémentation de <see cref="IAudioService"/> via IAudioManager.
    /// </summary>
    internal class NatifAudioService : IAudioService
    {
        private readonly IAudioManager _audioManager;

        public NatifAudioService(IAudioManager audioManager) => _audioManager = audioManager;

        /// <summary>
        /// Émet un beep.
        /// </summary>
        public bool Beep()
        {
            // Reopens the packaged error.mp3 on each call and blocks until the stream is open.
            var stream = FileSystem.OpenAppPackageFileAsync("error.mp3").Result;
            var player = _audioManager.CreatePlayer(stream);
            // The player and its stream are released once the beep has played.
            player.PlaybackEnded += (s, e) => { player.Dispose(); stream.Dispose(); };
            player.Play();
            return true;
        }
    }
}
