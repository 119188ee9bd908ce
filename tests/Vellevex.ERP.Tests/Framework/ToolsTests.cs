/*
 * Checks the zip and file helpers against real files in a temporary folder: that compressed files
 * come back with their names and subfolders, that folders are emptied with or without an age
 * limit, that free names are picked, that sizes are summed, and that files are rebuilt from
 * chunks. Each test writes its own inputs and then checks the results on disk.
 */
using System.IO.Compression;
using Fenvanex.Framework.Net.Tools;
using Xunit;

namespace Vellevex.ERP.Tests.Framework;

public class ToolsTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own temporary subdirectory
    /// and the tests cannot see each other's files.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;

    [Fact]
    public void Compressed_files_extract_again_with_their_names_and_missing_ones_are_skipped()
    {
        Directory.CreateDirectory(Path.Combine(_dir, "src", "sous"));
        File.WriteAllText(Path.Combine(_dir, "src", "devis é.txt"), "devis");
        File.WriteAllText(Path.Combine(_dir, "src", "sous", "facture.txt"), "facture");
        var zip = Path.Combine(_dir, "archive.zip");

        // Four names go in, but the missing file and the empty name produce no entry, so only two
        // entries should exist; the subfolder file keeps its relative path inside the archive.
        ZipTools.CompressFiles(Path.Combine(_dir, "src"), new[] { "devis é.txt", Path.Combine("sous", "facture.txt"), "absent.txt", "" }, zip);
        using (var archive = ZipFile.Open(zip, ZipArchiveMode.Update))
        {
            Assert.Equal(2, archive.Entries.Count);
            // An entry name ending in a slash is a directory entry, added here so that extraction
            // must also recreate an empty folder.
            archive.CreateEntry("vide/");
        }

        ZipTools.ExtractZipFile(zip, Path.Combine(_dir, "out"));
        Assert.Equal("devis", File.ReadAllText(Path.Combine(_dir, "out", "devis é.txt")));
        Assert.Equal("facture", File.ReadAllText(Path.Combine(_dir, "out", "sous", "facture.txt")));
        Assert.True(Directory.Exists(Path.Combine(_dir, "out", "vide")));
    }

    [Fact]
    public void DeletePath_with_an_age_limit_keeps_the_recent_files_of_subfolders_and_without_one_empties_the_folder()
    {
        Directory.CreateDirectory(Path.Combine(_dir, "temp", "sous"));
        var old = Path.Combine(_dir, "temp", "sous", "ancien.txt");
        var recent = Path.Combine(_dir, "temp", "sous", "récent.txt");
        File.WriteAllText(old, "a");
        File.WriteAllText(recent, "b");
        // Backdated two days, so it is older than the one-day limit used below, while the other
        // file stays newer.
        File.SetLastWriteTime(old, DateTime.Now.AddDays(-2));

        FileTools.DeletePath(Path.Combine(_dir, "temp"), false, TimeSpan.FromDays(1));
        Assert.False(File.Exists(old));
        Assert.True(File.Exists(recent));
        // without an age limit the folder is emptied and kept
        Assert.True(FileTools.DeletePath(Path.Combine(_dir, "temp"), false));
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(_dir, "temp")));
    }

    [Fact]
    public void NewFileInDirectory_numbers_a_taken_name_and_uses_the_guid_otherwise()
    {
        var first = FileTools.NewFileInDirectory(_dir, "devis", ".pdf", out var name);
        Assert.Equal("devis.pdf", name);
        File.WriteAllText(first, "x");
        // Once the plain name exists on disk, the next call returns a numbered name rather than
        // overwriting it.
        Assert.Equal(Path.Combine(_dir, "devis(1).pdf"), FileTools.NewFileInDirectory(_dir, "devis", ".pdf", out name));

        var id = Guid.NewGuid();
        // The Guid overload builds the path from the Guid's string alone, with no extension added.
        Assert.Equal(Path.Combine(_dir, id.ToString()), FileTools.NewFileInDirectory(_dir, id, out name));
    }

    [Fact]
    public void GetSize_counts_a_file_and_a_whole_folder()
    {
        File.WriteAllBytes(Path.Combine(_dir, "a.bin"), new byte[10]);
        Directory.CreateDirectory(Path.Combine(_dir, "sub"));
        File.WriteAllBytes(Path.Combine(_dir, "sub", "b.bin"), new byte[5]);
        Assert.Equal(10, FileTools.GetSize(Path.Combine(_dir, "a.bin")));
        // The folder size includes files in subfolders: 10 + 5 = 15.
        Assert.Equal(15, FileTools.GetSize(_dir));
    }

    [Fact]
    public void Chunks_appended_then_read_back_rebuild_the_file()
    {
        var path = Path.Combine(_dir, "chunks.bin");
        var data = Enumerable.Range(0, 25).Select(i => (byte)i).ToArray();
        // Offsets 0, 10 and 20 write chunks of 10, 10 and 5 bytes, making 25 in total.
        for (var offset = 0; offset < data.Length; offset += 10)
            FileTools.AppendChunk(path, data.Skip(offset).Take(10).ToArray(), offset);
        Assert.Equal(data, File.ReadAllBytes(path));

        Assert.Equal(data.Skip(20).ToArray(), FileTools.GetChunk(path, 20, 10));
        // A request at offset 20 returns the 5 remaining bytes even though 10 were asked for,
        // while offset 30 lies past the end and gives null.
        Assert.Null(FileTools.GetChunk(path, 30, 10));

        // Appending at offset 0 starts the file over instead of writing into it, leaving only the
        // single new byte.
        FileTools.AppendChunk(path, new byte[] { 9 }, 0);
        Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(path));
    }
}
