/*
 * An empty behaviour: it holds no fields and handles no messages.
 */
using UnityEngine;

public class TimeerScript : MonoBehaviour {
}
