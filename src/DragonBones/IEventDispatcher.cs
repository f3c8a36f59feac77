/*
 * String-typed event contract: each listener is a ListenerDelegate<T> that receives the event type
 * name and the payload, and listeners are added or removed per type.
 */
namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);
    public interface IEventDispatcher<T>
    {
        void DispatchEvent(string type, T eventObject);
        bool HasEventListener(string type);
        void AddEventListener(string type, ListenerDelegate<T> listener);
        void RemoveEventListener(string type, ListenerDelegate<T> listener);
    }
}
