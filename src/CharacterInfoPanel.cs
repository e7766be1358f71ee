using UnityEngine;

/// <summary>
/// The panel that follows the player, holding its speech bubble and death handling.
/// </summary>
public class CharacterInfoPanel : MonoBehaviour {

    public PlayerSpeechController speechController;
    public PlayerDeathController deathController;
}
