using UnityEngine;

/// <summary>
/// The hero power token. A turn whose start action does not deactivate the hero power shows it again.
/// </summary>
public class HeroPower : MonoBehaviour
{
    public void EnableHeroPower()
    {
        gameObject.SetActive(true);
    }
}
