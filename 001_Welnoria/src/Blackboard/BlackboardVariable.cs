/*
 * Non-generic blackboard base that holds the event typed variables raise on change.
 */
using Welnoria.Events;

namespace Welnoria.Blackboard
{
    public class BlackboardVariable : DataObject
    {
        public BlackboardEvent onValueChanged;
    }
}
