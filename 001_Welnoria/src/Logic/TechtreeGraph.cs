/*
 * Graph data type for techtrees that adds no members to GraphData.
 */
using Welnoria.Techtree;

namespace Welnoria.Logic
{
    public class TechtreeGraph : GraphData
    {
    }
}
