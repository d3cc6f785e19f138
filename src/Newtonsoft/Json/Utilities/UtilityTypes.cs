/*
 * Delegates for creating objects and calling methods, plus wrapper interfaces that expose list and
 * dictionary members together with the object they wrap.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();

    public delegate object D1();

    internal interface IWrappedCollection : IList, ICollection, IEnumerable
    {
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : IList, ICollection, IEnumerable
    {
        object UnderlyingList { get; }
    }

    /// <summary>
    /// The target comes first, and the call arguments follow as a params array.
    /// </summary>
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
