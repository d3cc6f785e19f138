// Stand-in for the old Newtonsoft.Json port's types that src/Newtonsoft's fragment names and the NuGet package does not expose.
namespace Newtonsoft.Json.Converters
{
    internal interface IXmlNode { }
}

namespace Newtonsoft.Json.ObservableSupport
{
    public class AddingNewEventArgs : System.EventArgs { }

    public class NotifyCollectionChangedEventArgs : System.EventArgs { }

    public class PropertyChangingEventArgs : System.EventArgs { }
}
