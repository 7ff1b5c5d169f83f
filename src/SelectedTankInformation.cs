/*
 * An empty MonoBehaviour that other components reference through stInfo fields.
 */
using UnityEngine;

public class SelectedTankInformation : MonoBehaviour 
{
}
