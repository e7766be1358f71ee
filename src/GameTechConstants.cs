using System.Collections.Generic;

/// <summary>
/// Sprite names the GUI looks up: the death picture for each cause of death and the gallery
/// thumbnails.
/// </summary>
public class GameTechConstants {

    public static IDictionary<DeathType, string> DEATH_DICTIONARY = new Dictionary<DeathType, string>() {
        {DeathType.RifleShot, "death_rifle_shot"},
        {DeathType.Slimer, "death_slimer"},
        {DeathType.ZombieMelee, "death_zombie_melee"},
        {DeathType.BearMelee, "death_bear_melee"},
        {DeathType.BossMelee, "death_boss_melee"},
        {DeathType.BossFightMachine, "death_boss_fight_machine"},
        {DeathType.Lightning, "death_lightning"},
        {DeathType.Fireball, "death_fireball"},
        {DeathType.Lava, "death_lava"},
        {DeathType.Spikes, "death_spikes"}
    };

    /// <summary>
    /// Gallery texture name to its thumbnail sprite name, one entry per gallery image.
    /// </summary>
    public static IDictionary<string, string> GALLERY_TEXTURE_MINI_SPRITE_MAP = new Dictionary<string, string>() {
        {"gallery_1", "gallery_mini_1"},
        {"gallery_2", "gallery_mini_2"},
        {"gallery_3", "gallery_mini_3"},
        {"gallery_4", "gallery_mini_4"},
        {"gallery_5", "gallery_mini_5"},
        {"gallery_6", "gallery_mini_6"},
        {"gallery_7", "gallery_mini_7"},
        {"gallery_8", "gallery_mini_8"}
    };
}
