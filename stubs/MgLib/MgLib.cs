// Stand-in for MgLib: reads the CRC-32 of an entry of the installed package (a zip, at Application.dataPath on Android).
using System.IO;
using System.IO.Compression;

public static class MgLib
{
    // Throws when the package or the entry is missing.
    public static uint CheckCrcInAPK(string apkPath, string entryName)
    {
        using (ZipArchive zip = ZipFile.OpenRead(apkPath))
        {
            ZipArchiveEntry entry = zip.GetEntry(entryName);
            if (entry == null)
            {
                throw new FileNotFoundException(entryName + " not in " + apkPath);
            }
            return entry.Crc32;
        }
    }
}
