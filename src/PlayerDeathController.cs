using UnityEngine;

/// <summary>
/// Hands the player's death on to the game controller, which pauses and opens the death menu.
/// </summary>
public class PlayerDeathController : MonoBehaviour {

    public void OnDeath(DeathType type) {
        GameController.getInstance().PauseOnDeath(type);
    }
}
