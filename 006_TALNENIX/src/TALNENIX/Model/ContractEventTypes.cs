/*
 * Contract events; OnContract is the only member, valued 0.
 */
namespace TALNENIX.Model
{
    public enum ContractEventTypes
    {
        OnContract,
    }
}
