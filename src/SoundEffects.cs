/*
 * Enumerates the game's sound effects, from pickups and vehicles to menu, score and missile cues,
 * with implicit values counting up from 0.
 */
using UnityEngine;

public enum SoundEffects
{
    /// <summary>
    /// As the first member, ScreamPickup has value 0 and is what an unset SoundEffects field holds.
    /// </summary>
    ScreamPickup,
    RingBoostSound,
    RingChimeSound,
    EnemyPooSounds,
    ShootPooSounds,
    DeathCrySounds,
    PowCollectSounds,
    DaredevilCrySounds,
    WhooshSounds,
    KnockBackSounds,
    BurgerPickup,
    LollyPickup,
    TunaPickup,
    BalloonPickup,
    HealthPickup,
    CoinPickup,
    BalloonPopSounds,
    SmallVehicleSound,
    LargeVehicleSound,
    MissionChime,
    BurstThroughSound,
    ScreenSlideOut,
    ScreenSlideIn,
    ResetButtonSound,
    MusicMute,
    SoundMute,
    GameOverMenu,
    GameOverRetry,
    BuyPowerUpSound,
    UnableToPurchaseSound,
    ScoreCount,
    SteveLowScore,
    SteveMidScore,
    SteveHiScore,
    DeathJingleSound,
    MissileZoomBy,
    MissileLockBeep,
    SlowOnSound,
    ScreechSound,
    BoostOnSound,
    BoostOffSound,
    BoomSound,
    DestructionProjectileSound,
    /// <summary>
    /// Inserting a member anywhere but the end renumbers all that follow, shifting any stored
    /// integer values.
    /// </summary>
    LetterSound
}
