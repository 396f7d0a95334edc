/*
 * Plays one MP3 file through NAudio's ASIO output. InitSound opens the device, wraps the MP3
 * reader in a WaveChannel32 that is kept as both the output stream and the volume stream, and
 * starts playback. If creating the ASIO device throws, it returns early, and the later calls see a
 * null device and skip their work.
 */
using System;
using NAudio.Wave;

namespace FastIntroFramework
{
    class SoundTest
    {
        private IWavePlayer waveOutDevice;
        private WaveStream mainOutputStream;
        private WaveChannel32 volumeStream;
        private string fileName;

        public void InitSound()
        {
            try
            {
                // Any exception here, for example when no ASIO driver is present, silently
                // disables sound.
                waveOutDevice = new AsioOut();
            }
            catch (Exception)
            {
                return;
            }
            fileName = "Sound/intro.mp3";
            mainOutputStream = CreateInputStream(fileName);
            waveOutDevice.Init(mainOutputStream);
            waveOutDevice.Play();
        }

        public void playSound()
        {
            if (waveOutDevice != null)
            {
                // Resets the volume to full and calls Play again on every call; Program calls this
                // on every update.
                volumeStream.Volume = 1f;
                waveOutDevice.Play();
            }
        }

        private WaveStream CreateInputStream(string fileName)
        {
            WaveChannel32 inputStream;
            // Only names ending in .mp3 are accepted, and any other extension throws.
            if (fileName.EndsWith(".mp3"))
            {
                WaveStream mp3Reader = new Mp3FileReader(fileName);
                inputStream = new WaveChannel32(mp3Reader);
            }
            else
            {
                throw new InvalidOperationException("Unsupported extension");
            }
            // Keeping the WaveChannel32 here lets playSound set its volume later.
            volumeStream = inputStream;
            return inputStream;
        }

        public void CloseWaveOut()
        {
            if (waveOutDevice != null)
            {
                waveOutDevice.Stop();
            }
            if (mainOutputStream != null)
            {
                // this one really closes the file and ACM conversion
                volumeStream.Close();
                volumeStream = null;
                mainOutputStream.Close();
                mainOutputStream = null;
            }
            if (waveOutDevice != null)
            {
                waveOutDevice.Dispose();
                waveOutDevice = null;
            }
        }
    }
}
