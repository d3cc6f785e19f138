// Stand-in for the game server: the CDN resource version (download list and text-data zip) built at start-up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace GameServerStandIn
{
    /// <summary>Resource version 1000 as Manager_Downloader fetches it: assetbundle/{platform}/1000/downloadlist.txt
    /// ("count" then "name,size" lines) names one zip; Manager_File.Unzip puts its entries in persistentDataPath,
    /// where Document.Make_TextData reads them with Manager_File.Load_Secret&lt;string&gt;.</summary>
    public static class Cdn_Resources
    {
        public const int Version = 1000;                // cdn/assetbundle/{platform}/bundlelist.xml carries the same Version
        public const string Platform = "Android";       // Util.Get_Platform() for the Android markets
        public const string ZipName = "textdata.zip";

        /// <summary>Zip entry name (the file the game reads) -> plain source file under textdata/.</summary>
        static readonly string[,] TextFiles =
        {
            { "TextData_Name_KOR.dat", "TextData_Name.txt" },
            { "TextData_Description_TW.dat", "TextData_Description.txt" },
        };

        /// <summary>The generated files keyed by their path under cdn/.</summary>
        public static Dictionary<string, byte[]> Build(string dataDir)
        {
            byte[] zip;
            string tmp = Path.Combine(Path.GetTempPath(), "gameserver_cdn_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tmp);
            try
            {
                var ms = new MemoryStream();
                using (var zs = new ZipOutputStream(ms) { IsStreamOwner = false })
                {
                    for (int i = 0; i < TextFiles.GetLength(0); i++)
                    {
                        // Lines "NNNNN text" joined by '\n', the separator Make_TextData splits on.
                        string text = File.ReadAllText(Path.Combine(dataDir, "textdata", TextFiles[i, 1]), Encoding.UTF8).Replace("\r\n", "\n");
                        string file = Path.Combine(tmp, TextFiles[i, 0]);
                        // isResource = true: the path is used as given (false would put it under persistentDataPath).
                        Manager_File.Save_Secret(file, text, typeof(string), true);
                        byte[] bytes = File.ReadAllBytes(file);
                        zs.PutNextEntry(new ZipEntry(TextFiles[i, 0]) { Size = bytes.Length, DateTime = DateTime.Now });
                        zs.Write(bytes, 0, bytes.Length);
                        zs.CloseEntry();
                    }
                }
                zip = ms.ToArray();
            }
            finally
            {
                Directory.Delete(tmp, true);
            }

            string dir = string.Format("assetbundle/{0}/{1:0000}/", Platform, Version);
            return new Dictionary<string, byte[]>
            {
                { dir + ZipName, zip },
                { dir + "downloadlist.txt", new UTF8Encoding(false).GetBytes(string.Format("1\n{0},{1}\n", ZipName, zip.Length)) },
            };
        }
    }
}
