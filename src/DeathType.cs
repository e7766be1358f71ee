/// <summary>
/// The cause of a death; the death menus show a sprite for each (GameTechConstants.DEATH_DICTIONARY).
/// </summary>
public enum DeathType {
    RifleShot,
    Slimer,
    ZombieMelee,
    BearMelee,
    BossMelee,
    BossFightMachine,
    Lightning,
    Fireball,
    Lava,
    Spikes
}
