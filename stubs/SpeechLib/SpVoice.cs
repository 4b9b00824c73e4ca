// Stand-in for SAPI's SpVoice, a Windows component that is not here: hands the speaking on to
// espeak-ng. These machines have no speaker, so the sound goes to a wave file: FileName + ".wav"
// when the text is a file, SpVoice.wav in the working directory for plain text.
using System;
using System.Diagnostics;
using System.IO;

namespace SpeechLib
{
    public enum SpeechVoiceSpeakFlags
    {
        SVSFIsFilename = 4,
    }

    public class SpVoice
    {
        private int streamNumber;

        /// <summary> Speaks the text, or the text of the file it names; returns the stream number. </summary>
        public int Speak(string Text, SpeechVoiceSpeakFlags Flags)
        {
            bool isFile = (Flags & SpeechVoiceSpeakFlags.SVSFIsFilename) != 0;
            // A missing file throws here, as SAPI fails on it.
            string words = isFile ? File.ReadAllText(Text) : Text;
            string wave = isFile ? Text + ".wav" : Path.Combine(Directory.GetCurrentDirectory(), "SpVoice.wav");

            ProcessStartInfo start = new ProcessStartInfo("espeak-ng", "--stdin -w \"" + wave + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
            };
            using (Process espeak = Process.Start(start))
            {
                espeak.StandardInput.Write(words);
                espeak.StandardInput.Close();
                espeak.WaitForExit();
                if (espeak.ExitCode != 0)
                    throw new InvalidOperationException("espeak-ng failed with exit code " + espeak.ExitCode);
            }
            return ++streamNumber;
        }
    }
}
