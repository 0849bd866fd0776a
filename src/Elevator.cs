using UnityEngine;

/// <summary>
/// Trigger tagué "Elevator" : le personnage qui y entre est propulsé à cette hauteur.
/// </summary>
public class Elevator : MonoBehaviour
{
    public float elevatorHeight = 2f;
}
