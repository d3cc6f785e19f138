/*
 * Reads and writes game files, either under Application.persistentDataPath or under the fixed
 * Assets/06.Data folder, using XML serialization that is optionally wrapped in DES encryption. All
 * encrypted calls share one provider, created on first use. Load_Secret decrypts a file to a UTF-8
 * string with LoadXmlFromEncryptFile and hands it to DeserializeObject. Save_Secret serializes
 * directly into an encrypting stream, and Save_Secret_String encrypts raw text. Unzip extracts an
 * archive into persistent storage, refuses entries that resolve outside the target folder, deletes
 * the archive and appends its name to unziplist.txt. CreateXML, SerializeObject and
 * DeserializeObject handle plain, unencrypted XML.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Text;
using System.Xml;
using System;
using JsonFx.Json;

public class Manager_File
{
    /// <summary>
    /// Shared by every encrypted load and save. Whichever method runs first creates it, and each
    /// creator configures Key and IV identically, so the call order does not matter.
    /// </summary>
    static System.Security.Cryptography.DESCryptoServiceProvider mCryptoProvider = null;
    public static T Load_Secret<T>(string fileName,bool isData) 
    {
        if (mCryptoProvider == null)
        {
            mCryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();                       
            mCryptoProvider.Key = Encoding.ASCII.GetBytes("<DESKEY>");
            mCryptoProvider.IV = Encoding.ASCII.GetBytes("<DESKEY>");
            
        }   
        // isData picks a path relative to Assets/06.Data; otherwise the name is placed under
        // persistentDataPath.
        if (isData) fileName = string.Format("Assets/06.Data/{0}", fileName);
        else fileName = string.Format("{0}/{1}", Application.persistentDataPath, fileName);              
       
        Debug.LogWarning("Load_Secret File : " + fileName);

        // A missing or unreadable file comes back as an empty string, and XmlSerializer throws on
        // empty input. Such a failure therefore surfaces as an exception here, not as a default T.
        return (T)DeserializeObject(LoadXmlFromEncryptFile(fileName, mCryptoProvider), typeof(T));
    }
    /// <summary>
    /// Reads through Resources (isResource true), so fileName is a Resources path, not a file
    /// system path. The text is not decrypted.
    /// </summary>
    public static T Load_XMLFile<T>(string fileName) {
        return (T)DeserializeObject(LoadXMLString(fileName, true), typeof(T));
    }
    public static T Load_Secret<T>(string fileName) 
    {
        // This overload always reads from persistentDataPath.
        return Load_Secret<T>(fileName,false);
    }


    /// <summary>
    /// Encrypts the string as given, with no XML serialization. When isResource is true, fileName
    /// is used as a full path unchanged.
    /// </summary>
    public static void Save_Secret_String(string fileName, string data, bool isResource)
    {
        if (mCryptoProvider == null) 
        {
            mCryptoProvider = new DESCryptoServiceProvider();                       
            mCryptoProvider.Key = Encoding.ASCII.GetBytes("<DESKEY>");
            mCryptoProvider.IV = Encoding.ASCII.GetBytes("<DESKEY>");
            
        }      
        if (isResource == false)
            fileName = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
        WriteEncryptString(fileName, data, mCryptoProvider);       
    }

    /// <summary>
    /// Returns false if SerializeEncryptObject throws; that method logs the error first and then
    /// rethrows. When isResource is true, fileName is used unchanged.
    /// </summary>
    public static bool  Save_Secret(string fileName, object data, System.Type type, bool isResource,bool addXml = true)
    {    
        if (mCryptoProvider == null) 
        {
            mCryptoProvider = new System.Security.Cryptography.DESCryptoServiceProvider();                       
            mCryptoProvider.Key = Encoding.ASCII.GetBytes("<DESKEY>");
            mCryptoProvider.IV = Encoding.ASCII.GetBytes("<DESKEY>");
            
        }

         if (isResource == false)
             fileName = string.Format("{0}/{1}", Application.persistentDataPath, fileName);

        try
        {
            SerializeEncryptObject(fileName, data, type, mCryptoProvider);
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the decrypted UTF-8 text. It returns an empty string when the file does not exist,
    /// or when reading fails, for example on a bad padding block raised during ReadToEnd; that
    /// error is logged.
    /// </summary>
    public static string LoadXmlFromEncryptFile(string fileName, SymmetricAlgorithm key) 
    {
		string err = string.Empty;
		if (File.Exists(fileName) == false) 
        {
            Debug.Log("파일 없어");
			err = string.Format("File({0}) does not exists",fileName);
			return string.Empty;
		}        
        using (System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open))
        {
            // The stream chain is file, then decrypting CryptoStream, then UTF-8 reader, so
            // ReadToEnd yields plaintext.
            using (CryptoStream crs = new System.Security.Cryptography.CryptoStream(fs,key.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Read))
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(crs, System.Text.Encoding.UTF8))
                {
                    try
                    {
                        return sr.ReadToEnd();
						
                    }
					catch(System.Exception e)
					{
						err = e.ToString();
						Debug.LogError(err);
					}					
					finally
					{
                        sr.Close();
                        crs.Close();
                        fs.Close();
					}
                }
            }
        }
		return string.Empty;        
	}	

    /// <summary>
    /// With isResource true, the text comes from a TextAsset loaded through Resources. Otherwise a
    /// plain file is read from persistentDataPath, and StreamReader throws if that file is missing.
    /// </summary>
    public static string LoadXMLString(string fileName, bool isResource) {
        if (isResource)
        {
            TextAsset textAsset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
            
            if (textAsset == null)
            {
                Debug.LogError("Xml data Not Find");
            }
            System.IO.TextReader tr = new StringReader(textAsset.text);
            string ret = tr.ReadToEnd();
            tr.Close();
            return ret;
        }
        else
        {
            using (StreamReader sr = new StreamReader(string.Format("{0}/{1}", Application.persistentDataPath, fileName)))
            {
                return sr.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// Without directoryName, entries go straight into persistentDataPath. With it, a subfolder is
    /// created first and becomes the containment root.
    /// </summary>
    public static void Unzip(string unzipFile, string zipName, string directoryName = null)
    {
        Debug.Log("unzipFile : " + unzipFile);
        using (ZipInputStream s = new ZipInputStream(File.OpenRead(unzipFile)))
        {
            ZipEntry entry;
            while ((entry = s.GetNextEntry()) != null)
            {
                string data = string.Empty;
                string baseFolder = Application.persistentDataPath;
                if (string.IsNullOrEmpty(directoryName))
                    data = string.Format("{0}/{1}", Application.persistentDataPath, entry.Name);
                else
                {
                    baseFolder = string.Format("{0}/{1}", Application.persistentDataPath, directoryName);
                    Directory.CreateDirectory(baseFolder);
                    data = string.Format("{0}/{1}/{2}", Application.persistentDataPath, directoryName, entry.Name);
                }
                // Rejects entries whose resolved path leaves the root. For example, root /p/data
                // with entry "../x.txt" resolves to /p/x.txt, which does not start with
                // "/p/data/", so the entry is skipped.
                if (IsInsideFolder(data, baseFolder) == false)
                {
                    Debug.LogWarning("Skip zip entry outside target folder : " + entry.Name);
                    continue;
                }
                if (entry.IsDirectory)
                {
                    if (Directory.Exists(data) == false)
                    {
                        Debug.Log("디렉토리 생성 : " + data);
                        Directory.CreateDirectory(data);
                    }
                }
                else if (data != string.Empty)
                {
                    // Parent folders are created per file because an archive need not list
                    // directory entries before the files inside them.
                    Directory.CreateDirectory(Path.GetDirectoryName(data));
                    FileStream fs = new FileStream(data, FileMode.Create, FileAccess.Write, FileShare.Write);
                    byte[] buffer = new byte[4 * 1024];
                    int bufferCnt = 0;
                    // Copies in 4 KB chunks. ZipInputStream.Read returns 0 at the end of the
                    // current entry, which ends the loop for that file.
                    while ((bufferCnt = s.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fs.Write(buffer, 0, bufferCnt);
                    }
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }
            entry = null;
            s.Close();
            s.Dispose();
        }

        // Runs only after every entry has been processed. If extraction throws, the archive is
        // left in place and its name is not recorded.
        File.Delete(unzipFile);

        // The writer opens in append mode, so each successful extraction adds one line with
        // zipName, and the file is created on first use.
        using (TextWriter writer = new StreamWriter(Application.persistentDataPath + "/unziplist.txt", true))
        {
            writer.WriteLine(zipName);
            writer.Close();
            writer.Dispose();
        }
    }

    /// <summary>
    /// A separator is appended to the folder so that a sibling sharing its prefix does not pass.
    /// For example, "/p/data2/x" does not start with "/p/data/". The comparison is ordinal and
    /// case-sensitive.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
        string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.Ordinal);
    }

    /// <summary>
    /// FileMode.Create truncates any existing file. Write errors are logged but not rethrown, so
    /// the caller cannot tell that the write failed. Closing the CryptoStream writes the final
    /// padded block, which is needed for the file to decrypt.
    /// </summary>
    public static void WriteEncryptString(string fileName, string data, SymmetricAlgorithm key)
    {
        byte[] result = null;

        using (System.IO.FileStream fs = System.IO.File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            using (CryptoStream crs = new System.Security.Cryptography.CryptoStream(fs,key.CreateEncryptor(),System.Security.Cryptography.CryptoStreamMode.Write))
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(crs, System.Text.Encoding.UTF8))
                {
                    try
                    {     
                        sw.Write(data);                        
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e.ToString());                    
                    }
                    finally
                    {
                        sw.Close();
                        crs.Close();
                        fs.Close();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Serializes obj as type straight into the encrypting stream, so no plaintext copy is written.
    /// Errors are logged and then rethrown, which is what lets Save_Secret return false.
    /// </summary>
    public static void SerializeEncryptObject(string fileName, object obj,System.Type type, SymmetricAlgorithm key)
    {
        byte[] result = null;

        using (System.IO.FileStream fs = System.IO.File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            using (System.Security.Cryptography.CryptoStream crs = new System.Security.Cryptography.CryptoStream(fs, key.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(crs,System.Text.Encoding.UTF8))
                {
                    try
                    {
                        System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();   
                        // An empty prefix-to-namespace mapping stops XmlSerializer from adding the
                        // xsi and xsd namespace declarations to the root element.
                        ns.Add(string.Empty, string.Empty);
                        System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(type);
                        xmlSerializer.Serialize(sw, obj,ns);                        
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e.ToString());
                        throw;
                    }
                    finally
                    {
                        // Closing writer, then crypto stream, then file flushes the final
                        // encrypted block before the file handle closes.
                        sw.Close();
                        crs.Close();
                        fs.Close();
                    }
                }
            }
        }
    }
            
    /// <summary>
    /// 파일의 내용을 byte[] 배열 형태로 읽어들임
    /// </summary>
    /// <param name="fs"></param>
    /// <returns></returns>
    public static byte[] GetByteArray(FileStream fs)
    {
        // Takes ownership of fs and disposes it. The array is sized to the stream length and
        // filled by one Read call. Returns null if an IOException occurs.
        byte[] bytes = null;
        try
        {
            using (FileStream fileStream = fs)
            {
                bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, bytes.Length);
            }
        }
        catch (IOException ioe)
        {
            Debug.Log(ioe);
        }
        return bytes;
    }

    /// <summary>
    /// Writes unencrypted XML to fileName exactly as given, with no persistentDataPath prefix.
    /// </summary>
    public static void CreateXML(string fileName, object data, Type type)
    {
        WriteXml(fileName, SerializeObject(data,type));
    }

    /// <summary>
    /// Any existing file is deleted before FileInfo.CreateText opens a fresh UTF-8 writer.
    /// </summary>
    private static void WriteXml(string fileName, string strData)
    {
        StreamWriter writer;

        FileInfo info = new FileInfo(fileName);

        if (File.Exists(fileName))
        {
            File.Delete(info.FullName);
            writer = info.CreateText();
        }
        else
        {
            writer = info.CreateText();
        }
        writer.Write(strData);
        writer.Close();
    }
    /// <summary>
    /// Serializes into an in-memory UTF-8 XML writer and then decodes the buffer back to a string.
    /// </summary>
    public static string SerializeObject(object pObject, Type type)
    {
        string XmlizedString = null;
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(type);
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

        xs.Serialize(xmlTextWriter, pObject);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
        return XmlizedString;
    }

    /// <summary>
    /// This function automatically generates unique instance of object of given data type. The instance
    /// is generated by passing in an XML string of that object data.
    /// </summary>
    /// <param name="pXmlizedString">XML string representing object data.</param>
    /// <returns>Unique instance of generated object.</returns>
    public static object DeserializeObject(string pXmlizedString, Type type)
    {
        XmlSerializer xs = new XmlSerializer(type);
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;
        return xs.Deserialize(XmlReader.Create(memoryStream, settings));
    }

    /// <summary>
    /// Decode UTF-8 byte array to string.
    /// </summary>
    /// <param name="characters">UTF-8 bytes to be decoded.</param>
    /// <returns>Decoded string.</returns>
    private static string UTF8ByteArrayToString(byte[] characters)
    {

        UTF8Encoding encoding = new UTF8Encoding();
        string constructedString = encoding.GetString(characters);
        return (constructedString);
    }

    /// <summary>
    /// Encode string to UTF-8 byte array.
    /// </summary>
    /// <param name="pXmlString">String to be encoded to UTF-8.</param>
    /// <returns>String encoded into UTF-8 byte array.</returns>
    private static Byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        Byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }
}
