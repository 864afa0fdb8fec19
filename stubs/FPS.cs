// Stand-in for the outside first-person asset: only the fields that the game's scripts use.
using UnityEngine;

public class WeaponBehavior : MonoBehaviour
{
    public bool haveWeapon;
    public float damage;
    public float reloadTime;
    public float kickUp;
}

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints;
}
