/*
 * A Unity component whose constructor, Start and Update all have empty bodies.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class JobBattlefieldAbandonHandler : MonoBehaviour
{
    public JobBattlefieldAbandonHandler ()
    {
    }

    void Start ()
    {
    }

    void Update ()
    {
    }
}
