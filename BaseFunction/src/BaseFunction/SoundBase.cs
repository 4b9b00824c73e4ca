/*
 * Plays sounds three ways: a WAV file through SoundPlayer, a file's text through SAPI speech, or a
 * console beep.
 */
using SpeechLib;
using System;
using System.IO;
using System.Windows.Forms;

namespace BaseFunction
{
    public class SoundBase
    {
        #region sndPlayerPlay
        public static void sndPlayerPlay(string FileName)
        {
            if (!File.Exists(FileName))
           {
               MessageBox.Show("File does not exist!");
           }
           else
           {
               System.Media.SoundPlayer SingStar = new System.Media.SoundPlayer(FileName);
               SingStar.Load();
               // Load reads the file and blocks; Play then runs on another thread and returns at
               // once.
               SingStar.Play();
           }
       }

        #endregion

        public static void SpVoicePlay(string FileName)
        {
            new SpVoice().Speak(FileName, SpeechVoiceSpeakFlags.SVSFIsFilename);
        }
        public static void Beep(int frequency,int duration)//声音提示
        {
            Console.Beep(frequency, duration);
        }
    }
}
