/*
 * An empty component: it declares no fields or methods and does nothing at runtime.
 */
using MoreMountains.Tools;
using UnityEngine;

public class IntroSpineAnimView : MonoBehaviour
{
}
