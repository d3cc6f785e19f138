/*
 * Declares two XML node interfaces, one for declarations and one for elements, and both extend
 * IXmlNode. A four-member date-time mode enum follows, with Local at zero.
 */
namespace Newtonsoft.Json.Converters
{
    internal interface IXmlDeclaration : IXmlNode
    {
        /// <summary>
        /// Version has only a getter, while Encoding and Standalone can also be set.
        /// </summary>
        string Version { get; }
        string Encoding { get; set; }
        string Standalone { get; set; }
    }

    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);
        string GetPrefixOfNamespace(string namespaceURI);
    }

    public enum JsonDateTimeSerializationMode
    {
        Local = 0,
        Utc = 1,
        Unspecified = 2,
        RoundtripKind = 3,
    }
}
