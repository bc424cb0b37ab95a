/*
 * Declares NendAdManager, a MonoBehaviour with no members.
 */
using UnityEngine;

public class NendAdManager : MonoBehaviour {


}
