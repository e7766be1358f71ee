/*
 * Shared tuning values for ammo, kickback, speech bubbles, rising numbers, enemy harm and jump
 * multipliers, plus a time format string; each is a compile-time constant.
 */
using UnityEngine;

public class GameConstants {

    public const int MAX_AMMO = 5;

    // Kickback force on kicked enemies
    public const float KICKBACK_POWER = 10f;

    public const float SPEECH_BUBBLE_VISIBLE_TIME = 2.0f;
    public const float SPEECH_BUBBLE_MULTILINE_INTERVAL = 2.1f;

    public const float RISING_NUM_LIFETIME = 2.0f;
    public const float RISING_NUM_SPEED = 0.2f;

    public const float ZOMBIE_HARM = 100.0f;
    public const float SLIMER_HARM = 100.0f;
    
    public const float ACTOR_JUMP_MUL_NORMAL = 1.0f;
    /// <summary>
    /// Twice the normal multiplier.
    /// </summary>
    public const float ACTOR_JUMP_MUL_JUMPER = 2.0f;

    public const string TIME_FORMAT = "{0:[hh:]mm:ss}";
}
