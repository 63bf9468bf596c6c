// Stand-in for the maker's utility library DevFsFunctions (not published): an event argument
// carrying one value.
namespace DevFsFunctions.Events
{
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T argument)
        {
            theArgument = argument;
        }

        public T theArgument { get; }
    }
}
