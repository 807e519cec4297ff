using UnityEngine;

/// <summary>
/// The holder of an enemy's aiming laser: WeaponData.CreateLaser builds the laser below it, and
/// SetLaserScope then keeps it hidden until the AI shows it (Shooter.ShowLaser).
/// </summary>
public class LaserOwer : MonoBehaviour
{
    public void SetLaserScope()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
        gameObject.SetActive(false);
    }
}
