/*
 * MonoBehaviour holding only a private static flag that starts false.
 */
using UnityEngine;

public class Kongregate : MonoBehaviour{
    
	static bool isKongregate = false;
}
