/*
 * A Unity component whose constructor, Start and Update all have empty bodies.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class JobBattlefieldInfoHandler : MonoBehaviour
{
    public JobBattlefieldInfoHandler ()
    {
    }

    void Start ()
    {
    }

    void Update ()
    {
    }
}
