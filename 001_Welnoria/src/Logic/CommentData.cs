/*
 * Holds the data of one comment box on a graph: its title and text, colour, placement, size,
 * identifier, and the library and graph it belongs to.
 */
using UnityEngine;

namespace Welnoria.Logic
{
    public class CommentData : ScriptableObject
    {
        public string title;
        public string comment;
        public Vector2 position;
        public Vector2 worldPosition;
        public Color color;
        public Vector2 size;
        public string guid = "";
        public DataLibrary relatedLibraryObject;
        public GraphData graphData;
    }
}
