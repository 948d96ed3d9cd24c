/*
 * Empty scene component whose Start does nothing.
 */
using GooglePlayGames;
using UnityEngine;

public class InitialScene : MonoBehaviour
{
    private void Start()
    {
    }
}
