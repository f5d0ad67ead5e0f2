/*
 * An empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using RalbeVex.Utils;

public class AppDebug : MonoBehaviour {
}
