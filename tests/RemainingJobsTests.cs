/*
 * Covers smaller helpers: hex parsing, INI writes, speech into a wave file, ping outcome text and
 * sound playback.
 */
using System;
using System.IO;
using System.Linq;
using BaseFunction;
using Xunit;

namespace Tests
{
    public class RemainingJobsTests
    {
        [Fact]
        public void XtoDReadsHexadecimal()
        {
            // 1F4 is 1×256 + 15×16 + 4 = 500.
            Assert.Equal(500, ConvertBase.MyConvert.XtoD("1F4"));
            Assert.Throws<FormatException>(() => ConvertBase.MyConvert.XtoD("XYZ"));
        }

        [Fact]
        public void WritesKeepTheCommentAfterTheValue()
        {
            string path = Path.Combine(Path.GetTempPath(), "fileini-comments.ini");
            File.WriteAllText(path, "[S]\r\ni=5;max 10;min 0\r\nd=1.5;unit mm\r\nb=0;\r\nplain=3\r\n");
            FileIni.WriteInt(path, "S", "i", 7);
            FileIni.WriteDouble(path, "S", "d", 2.5);
            FileIni.WriteBool(path, "S", "b", true);
            FileIni.WriteInt(path, "S", "plain", 4);
            // Each write replaces only the text between = and the first ;, and keeps the rest of
            // the line. True is stored as 1.
            Assert.Equal("[S]\r\ni=7;max 10;min 0\r\nd=2.5;unit mm\r\nb=1;\r\nplain=4\r\n", File.ReadAllText(path));
        }

        [Fact]
        public void SpVoicePlaySpeaksATextFileIntoAWaveFile()
        {
            string text = Path.Combine(Path.GetTempPath(), "speech.txt");
            File.WriteAllText(text, "PLC connected");
            File.Delete(text + ".wav");
            SoundBase.SpVoicePlay(text);
            byte[] wave = File.ReadAllBytes(text + ".wav");
            // The output path is the text path plus .wav. More than 1000 non-zero bytes after the
            // 44-byte header show that sound, not silence, was written.
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wave, 0, 4));
            Assert.True(wave.Skip(44).Count(b => b != 0) > 1000);
            Assert.ThrowsAny<Exception>(() => SoundBase.SpVoicePlay(text + ".missing"));
        }

        [Fact]
        public void CmdPingReportsTheOutcome()
        {
            // Three different texts come back: one for a reachable address, one for an unknown
            // host, and one for an argument with text after the address.
            Assert.Equal("连接", TcpBase.CmdPing("127.0.0.1"));
            Assert.Equal("请求找不到主机", TcpBase.CmdPing("no-such-host.invalid"));
            Assert.Equal("无法解析主机", TcpBase.CmdPing("127.0.0.1 & exit"));
        }

        [Fact]
        public void SoundPlaysAndBeeps()
        {
            string wave = Path.Combine(Path.GetTempPath(), "beep.wav");
            File.WriteAllBytes(wave, Wave());
            SoundBase.sndPlayerPlay(wave);
            SoundBase.Beep(800, 50);
            bool warned = false;
            Dialogs.Answer(box => { warned = true; box.Close(); });
            // A missing file makes sndPlayerPlay show a box.
            SoundBase.sndPlayerPlay(wave + ".missing");
            Assert.True(warned);
        }

        /// <summary> A tenth of a second of 8 kHz 8-bit mono sound. </summary>
        private static byte[] Wave()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            // Writes a 44-byte PCM header: chunk size 36 plus 800 data bytes, a 16-byte format
            // chunk, format 1, one channel, 8000 samples and bytes per second, block align 1, 8
            // bits.
            w.Write("RIFF".ToCharArray()); w.Write(36 + 800); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
            w.Write("data".ToCharArray()); w.Write(800);
            // Eight samples at 96 then eight at 160, around the 8-bit midpoint of 128, form a
            // 16-sample square wave: 500 Hz at 8000 samples per second.
            for (int i = 0; i < 800; i++) w.Write((byte)(i % 16 < 8 ? 96 : 160));
            return stream.ToArray();
        }
    }
}
