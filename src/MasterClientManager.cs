/*
 * Empty component deriving from Bs, with no members of its own.
 */
using UnityEngine;

public class MasterClientManager : Bs {

}
