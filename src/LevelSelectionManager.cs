/*
 * ScreenManager subclass whose Awake, Initialize and Update have empty bodies.
 */
using UnityEngine;

public class LevelSelectionManager : ScreenManager 
{
    private void Awake()
    {
    }

    public void Initialize()
    {
    }

    public void Update()
    {
    }
}
