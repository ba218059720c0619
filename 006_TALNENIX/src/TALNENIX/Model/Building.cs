/*
 * Plain holder pairing an initial id string with a 2D position.
 */
using UnityEngine;
using Welnoria;

namespace TALNENIX.Model {
public class Building {
  public string InitialId;
  public Vector2 Position;
}
}
