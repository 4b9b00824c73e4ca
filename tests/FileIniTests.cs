/*
 * Tests FileIni's INI reading and writing against one temporary file. The constructor deletes that
 * file, so each test, run on a fresh instance by xUnit, starts without it.
 */
using System.IO;
using BaseFunction;
using Xunit;

namespace Tests
{
    public class FileIniTests
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), "fileini-test.ini");

        public FileIniTests()
        {
            File.Delete(path);
        }

        [Fact]
        public void EachTypeWrittenReadsBackAndTheFileLooksAsWindowsWritesIt()
        {
            FileIni.WriteString(path, "Main", "Name", "cell 1");
            FileIni.WriteInt(path, "Main", "Count", 42);
            FileIni.WriteDouble(path, "Limits", "Max", 2.5);
            FileIni.WriteBool(path, "Limits", "On", true);
            // Section and key match regardless of case: this overwrites Count under [Main] and
            // keeps the first spelling, as the expected text shows.
            FileIni.WriteInt(path, "main", "COUNT", 43);

            Assert.Equal("[Main]\r\nName=cell 1\r\nCount=43\r\n[Limits]\r\nMax=2.5\r\nOn=1\r\n", File.ReadAllText(path));
            Assert.Equal("cell 1", FileIni.ReadString(path, "Main", "Name"));
            Assert.Equal(43, FileIni.ReadInt(path, "MAIN", "count"));
            Assert.Equal(2.5, FileIni.ReadDouble(path, "Limits", "Max"));
            Assert.True(FileIni.ReadBool(path, "Limits", "On"));
        }

        [Fact]
        public void MissingKeysGiveDefaultsAndCommentsAreSplitOff()
        {
            // Text after a semicolon is a comment, so x reads 5 with its spaces trimmed, but name
            // keeps the space before its comment and reads "abc ".
            File.WriteAllText(path, "; header\n[A]\n x = 5;max 10 \n;y=1\nname = abc ;note\n");
            Assert.Equal(5, FileIni.ReadInt(path, "A", "x"));
            Assert.Equal("abc ", FileIni.ReadString(path, "A", "name"));
            // y is commented out, so the given default 7 comes back.
            Assert.Equal(7, FileIni.ReadInt(path, "A", "y", 7));
            Assert.Equal(1.5, FileIni.ReadDouble(path, "B", "x", 1.5));
            Assert.Equal("", FileIni.ReadString(path, "A", "none"));
            Assert.False(FileIni.ReadBool(path, "A", "name"));
            Assert.False(FileIni.isFileOccupied(path));
            // A file that doesn't exist counts as occupied.
            Assert.True(FileIni.isFileOccupied(path + ".missing"));
            // A running program's own file can't be opened for writing: it is in use.
            Assert.True(FileIni.isFileOccupied("/proc/self/exe"));
        }
    }
}
