/*
 * Records 16-bit mono PCM at 30000 samples per second from a chosen input device into an in-memory
 * buffer, and passes each captured chunk's peak level to a callback from the caller. Start begins
 * capture. Stop ends capture and writes the gathered bytes to a WAV file in the same format.
 */
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.IO;

namespace ObvoRio.App.Helpers
{
    public class AudioRecordHelper
    {
        WaveInEvent wave = new WaveInEvent();
        WaveStream waveStream = null;
        /// <summary>
        /// Holds every recorded byte across callbacks. Stop rewinds it, copies it into the WAV
        /// writer and then disposes it.
        /// </summary>
        MemoryStream memoryStream = new MemoryStream();

        public AudioRecordHelper(int device, Action<float> dataAvailableHandler)
        {
            int rate = 30000;

            int channelCount = 1;

            // Checks only that at least one input device exists, not that the given device index
            // is valid.
            if (WaveIn.DeviceCount < 1)
            {
                throw new Exception("Cihazınızda mikrofon algılanamadı.");
            }
            wave.DeviceNumber = device;
            // At 16 bits and one channel each sample takes two bytes, so one second of audio is
            // 60000 bytes.
            wave.WaveFormat = new WaveFormat(rate, 16, channelCount);
            waveStream = new RawSourceWaveStream(memoryStream, wave.WaveFormat);
            wave.DataAvailable += (sender, e) =>
            {
                waveMaxSample(e, dataAvailableHandler);
            };
        }
        public void Start()
        {
            wave.StartRecording();
        }
        public void Stop(string saveFilePath)
        {
            wave.StopRecording();
            
            string directory = Path.GetDirectoryName(saveFilePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // The old file is deleted first so the writer creates a fresh one. A failed delete is
            // ignored, and the writer's own create attempt decides the outcome.
            try
            {
                File.Delete(saveFilePath);
            }
            catch
            {
            }
            // Any failure while writing is swallowed, so the caller gets no signal that the file
            // was not produced.
            try
            {
                memoryStream.Position = 0;
                using (var waveFileWriter = new WaveFileWriter(saveFilePath, wave.WaveFormat))
                {
                    memoryStream.Position = 0;
                    memoryStream.CopyTo(waveFileWriter);
                }
                memoryStream.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends the chunk to the buffer, then reads it two bytes at a time as 16-bit samples and
        /// passes the largest absolute value, scaled to 0..1, to the handler. For example, a sample
        /// of -16384 becomes -0.5 and then 0.5.
        /// </summary>
        private void waveMaxSample(WaveInEventArgs e, Action<float> handler)
        {
            memoryStream.Write(e.Buffer, 0, e.BytesRecorded);
            float maxSample = 0;
            for (int i = 0; i < e.BytesRecorded; i += 2)
            {
                var sample = BitConverter.ToInt16(e.Buffer, i) / 32768f;
                if (sample < 0) sample = -sample;
                if (sample > maxSample) maxSample = sample;
            }
            handler.Invoke(maxSample);
        }
    }
}
