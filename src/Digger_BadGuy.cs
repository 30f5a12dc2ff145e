/*
 * A MonoBehaviour that only stores which BadGuyType its object is.
 */
using UnityEngine;

public class Digger_BadGuy : MonoBehaviour
{
	public BadGuyType badGuyType;
}
