using UnityEngine;

/// <summary>
/// Trigger tagué "CheckPoint" : ses deux points deviennent les spawns des personnages.
/// </summary>
public class CheckPoint : MonoBehaviour
{
    [SerializeField] private Transform pointA;
    [SerializeField] private Transform pointB;

    /// <summary>
    /// Le prochain restart ramène chaque personnage à son point.
    /// </summary>
    public void activeCP()
    {
        GameManager.PersoA.spawn = pointA;
        GameManager.PersoB.spawn = pointB;
    }
}
